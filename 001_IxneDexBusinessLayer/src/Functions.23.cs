/*
 * Builds interface mapping entries for a hotel's Arrangement, Extraleistung and HpVpZuschlag
 * records and appends them to a caller-supplied dynamic object. Each method loads the hotel's
 * records and looks in List_Mapping for a row that references only that record. If it finds one,
 * it reuses that row's Id and sMapSys. If not, it creates a new Guid and passes the entry to
 * MappingFunctions_Temp.Insert_Mapping. Entries go into Klasse_Temp.L_A, L_E or L_V, and any
 * exception is logged through Write_ProtokollFehler and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using IxneDex;
using System.Transactions;
using IxneDex.BusinessLayer.Portal;

namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {
        /// <summary>
        /// Klasse_Temp is dynamic, so Id and L_A are resolved only at runtime; if either is
        /// missing, the binder exception is logged and rethrown like any other error. The same
        /// object is returned after it has been filled.
        /// </summary>
        public dynamic Get_MappingArrangement(dynamic Klasse_Temp, List<IxneDex.BusinessLayer.Admin.Schnittstellen.Mapping> List_Mapping, Admin.Schnittstellen.MappingFunctions MappingFunctions_Temp, string sHotelId, string sUser, string sSystem)
        {
            try
            {
                IxneDex.BusinessLayer.Admin.Arrangements.ArrangementDatenFunctions ArrangementDatenFunctions = new Admin.Arrangements.ArrangementDatenFunctions();
                List<Admin.Arrangements.ArrangementDaten> List_Arrangement = ArrangementDatenFunctions.Get_Arrangementliste(sHotelId);

                for (int iArrangement = 0; iArrangement < List_Arrangement.Count; iArrangement++)
                {
                    // Code and label are always taken fresh from the arrangement (sMapping,
                    // sBezDe), even when an existing row is reused; only Id and sMapSys come from
                    // the stored row.
                    IxneDex.BusinessLayer.Admin.Schnittstellen.Mapping myMapping = new Admin.Schnittstellen.Mapping { AId = List_Arrangement[iArrangement].Id, sMapCD = List_Arrangement[iArrangement].sMapping, sBez = List_Arrangement[iArrangement].sBezDe, sHotelId = sHotelId };
                    // A stored row counts as this arrangement's own mapping only if AId matches,
                    // every other reference Guid is empty and ZId is null or whitespace, so a row
                    // that also carries, say, a non-empty KId is ignored here. If several rows
                    // qualify, FirstOrDefault takes the first one.
                    IxneDex.BusinessLayer.Admin.Schnittstellen.Mapping myMapping_Bestand = List_Mapping.FirstOrDefault(o => o.AId == List_Arrangement[iArrangement].Id && o.VId == Guid.Empty && o.HdId == Guid.Empty && o.FId == Guid.Empty && o.BId == Guid.Empty && o.KzId == Guid.Empty && o.KId == Guid.Empty && o.EId == Guid.Empty && o.RId == Guid.Empty && string.IsNullOrWhiteSpace(o.ZId));

                    if (myMapping_Bestand != null)
                    {
                        // Reusing the stored Id keeps the entry stable, so a later call with the
                        // same List_Mapping finds this row again instead of inserting another.
                        myMapping.Id = myMapping_Bestand.Id;
                        myMapping.sMapSys = myMapping_Bestand.sMapSys;
                    }
                    else
                    {
                        // Each insert is issued as the loop reaches it, so if a later item throws,
                        // the earlier Insert_Mapping calls have already been made but Klasse_Temp
                        // is not returned.
                        var e = Guid.NewGuid();
                        myMapping.Id = e;
                        myMapping.sMapSys = "";
                        MappingFunctions_Temp.Insert_Mapping(myMapping, sUser, Klasse_Temp.Id.ToString(), sSystem);
                    }
                    // List_Mapping itself is not extended with new entries, so lookups within this
                    // call see only the rows the caller passed in.
                    Klasse_Temp.L_A.Add(myMapping);

                }
                return Klasse_Temp;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }

        }
        /// <summary>
        /// Same lookup-or-insert pattern keyed by EId, filling L_E. For the BOOKING system it also
        /// carries over the stored enumMapSBooking.
        /// </summary>
        public dynamic Get_MappingExtraleistung(dynamic Klasse_Temp, List<IxneDex.BusinessLayer.Admin.Schnittstellen.Mapping> List_Mapping, Admin.Schnittstellen.MappingFunctions MappingFunctions_Temp, string sHotelId, string sUser, string sSystem)
        {
            try
            {

                IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDatenFunctions ExtraleistungDatenFunctions = new Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDatenFunctions();
                List<Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten> List_Extraleistung = ExtraleistungDatenFunctions.Get_Extraleistungen(sHotelId);

                for (int iExtraleistung = 0; iExtraleistung < List_Extraleistung.Count; iExtraleistung++)
                {
                    IxneDex.BusinessLayer.Admin.Schnittstellen.Mapping myMapping = new Admin.Schnittstellen.Mapping { EId = List_Extraleistung[iExtraleistung].Id, sMapCD = List_Extraleistung[iExtraleistung].sMapping, sBez = List_Extraleistung[iExtraleistung].sBezDe, sHotelId = sHotelId };
                    Admin.Schnittstellen.Mapping myMapping_Bestand = List_Mapping.FirstOrDefault(o => o.EId == List_Extraleistung[iExtraleistung].Id && o.VId == Guid.Empty && o.HdId == Guid.Empty && o.FId == Guid.Empty && o.BId == Guid.Empty && o.KzId == Guid.Empty && o.AId == Guid.Empty && o.KId == Guid.Empty && o.RId == Guid.Empty && string.IsNullOrWhiteSpace(o.ZId));

                    if (myMapping_Bestand != null)
                    {
                        myMapping.Id = myMapping_Bestand.Id;
                        myMapping.sMapSys = myMapping_Bestand.sMapSys;
                        // The comparison trims and upper-cases first, so " booking " matches. A
                        // null sSystem would throw here, and that error reaches the outer catch
                        // only when a stored row exists.
                        if (sSystem.Trim().ToUpper() == "BOOKING")
                        {
                            try
                            {
                                // The empty catch swallows any failure in this copy, so the entry
                                // is still added, keeping whatever enumMapSBooking value it was
                                // initialised with.
                                myMapping.enumMapSBooking = myMapping_Bestand.enumMapSBooking;
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    else
                    {
                        var e = Guid.NewGuid();
                        myMapping.Id = e;
                        myMapping.sMapSys = "";
                        MappingFunctions_Temp.Insert_Mapping(myMapping, sUser, Klasse_Temp.Id.ToString(), sSystem);
                    }
                    Klasse_Temp.L_E.Add(myMapping);



                }
                return Klasse_Temp;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Same lookup-or-insert pattern keyed by VId, filling L_V. Stored enumMapSBooking is
        /// copied for BOOKING, and enumMapVSmarthotel for SMARTHOTEL.
        /// </summary>
        public dynamic Get_MappingHpVpZuschlag(dynamic Klasse_Temp, List<IxneDex.BusinessLayer.Admin.Schnittstellen.Mapping> List_Mapping, Admin.Schnittstellen.MappingFunctions MappingFunctions_Temp, string sHotelId, string sUser, string sSystem)
        {
            try
            {

                IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions = new Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDatenFunctions();
                List<Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDaten> List_HpVpZuschlag = HpVpZuschlagDatenFunctions.Get_HpVpZuschlaege(sHotelId);

                for (int iHpVpZuschlag = 0; iHpVpZuschlag < List_HpVpZuschlag.Count; iHpVpZuschlag++)
                {
                    IxneDex.BusinessLayer.Admin.Schnittstellen.Mapping myMapping = new Admin.Schnittstellen.Mapping { VId = List_HpVpZuschlag[iHpVpZuschlag].Id, sMapCD = List_HpVpZuschlag[iHpVpZuschlag].sMapping, sBez = List_HpVpZuschlag[iHpVpZuschlag].sBezDe, sHotelId = sHotelId };
                    Admin.Schnittstellen.Mapping myMapping_Bestand = List_Mapping.FirstOrDefault(o => o.VId == List_HpVpZuschlag[iHpVpZuschlag].Id && o.KId == Guid.Empty && o.HdId == Guid.Empty && o.FId == Guid.Empty && o.BId == Guid.Empty && o.KzId == Guid.Empty && o.AId == Guid.Empty && o.EId == Guid.Empty && o.RId == Guid.Empty && string.IsNullOrWhiteSpace(o.ZId));

                    if (myMapping_Bestand != null)
                    {
                        myMapping.Id = myMapping_Bestand.Id;
                        myMapping.sMapSys = myMapping_Bestand.sMapSys;
                        if (sSystem.Trim().ToUpper() == "BOOKING")
                        {
                            try
                            {
                                myMapping.enumMapSBooking = myMapping_Bestand.enumMapSBooking;
                            }
                            catch (Exception)
                            {
                            }
                        }
                        // This check is separate from the BOOKING one, but a trimmed, upper-cased
                        // value can match at most one of the two.
                        if (sSystem.Trim().ToUpper() == "SMARTHOTEL")
                        {
                            try
                            {
                                myMapping.enumMapVSmarthotel = myMapping_Bestand.enumMapVSmarthotel;
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    else
                    {
                        var e = Guid.NewGuid();
                        myMapping.Id = e;
                        myMapping.sMapSys = "";
                        // Newly created entries start with an empty sMapSys. Klasse_Temp.Id is
                        // passed as a string alongside the user and system.
                        MappingFunctions_Temp.Insert_Mapping(myMapping, sUser, Klasse_Temp.Id.ToString(), sSystem);
                    }
                    Klasse_Temp.L_V.Add(myMapping);

                }
                return Klasse_Temp;
            }
            catch (Exception ex)
            {
                // The method name comes from reflection at runtime, so the log entry names
                // whichever of these methods failed.
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
