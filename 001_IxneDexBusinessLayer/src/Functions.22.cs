/*
 * Fills Klasse_Temp.L_R with rate mappings for one hotel: one entry for each category and one for
 * each pair of category and board-supplement record. Each entry is matched against List_Mapping. A
 * matching entry keeps its stored Id and sMapSys. A missing entry is inserted through
 * MappingFunctions_Temp with a new Id and an empty sMapSys. The dynamic Klasse_Temp must expose
 * Id, sRateCodeStandard and a list L_R that accepts Mapping objects. Any exception is logged and
 * then rethrown.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Schnittstellen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;

namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {
        public dynamic Get_MappingKategorieVerpflegungRaten(dynamic Klasse_Temp, System.Collections.Generic.List<IxneDex.BusinessLayer.Admin.Schnittstellen.Mapping> List_Mapping, IxneDex.BusinessLayer.Admin.Schnittstellen.MappingFunctions MappingFunctions_Temp, string sHotelId, string sUser, string sSystem, DateTime DateTime_LetzteAenderung)
        {
            try
            {
                IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions Kategorie = new Admin.Konfiguration.KategorieFunctions();
                // Categories and supplements are each loaded once and then reused across the
                // nested loops.
                System.Collections.Generic.List<IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie> List_Kategorie = Kategorie.Get_Kategorieliste(sHotelId, false, "");

                IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDatenFunctions HpVpZuschlagdaten = new IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDatenFunctions();
                System.Collections.Generic.List<IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDaten> List_HpVpZuschlagDaten = HpVpZuschlagdaten.Get_HpVpZuschlaege(sHotelId);

                //Überprüfung , ob Mapping für Raten vorhanden

                for (int iKategorie = 0; iKategorie < List_Kategorie.Count; iKategorie = iKategorie + 1)
                {
                    Admin.Schnittstellen.Mapping Mapping_Temp = new Admin.Schnittstellen.Mapping();
                    Mapping_Temp.RId = List_Kategorie[iKategorie].Id;
                    Mapping_Temp.VId = System.Guid.Empty;
                    Mapping_Temp.sMapCD = List_Kategorie[iKategorie].sMapping;
                    Mapping_Temp.sBez = List_Kategorie[iKategorie].sBezDe;
                    Mapping_Temp.sHotelId = sHotelId;

                    // A stored mapping counts as the category's own row only if RId is the
                    // category and every other reference id is empty, with ZId null or whitespace.
                    // Rows for supplements or other dimensions are skipped, and the first match
                    // wins.
                    var MappingObject = List_Mapping.FirstOrDefault(o => o.RId == List_Kategorie[iKategorie].Id && o.VId == System.Guid.Empty && o.HdId == System.Guid.Empty && o.FId == System.Guid.Empty && o.BId == System.Guid.Empty && o.KzId == System.Guid.Empty && o.AId == System.Guid.Empty && o.EId == System.Guid.Empty && o.KId == System.Guid.Empty && string.IsNullOrWhiteSpace(o.ZId));

                    if (MappingObject != null)
                    {
                        Mapping_Temp.Id = MappingObject.Id;
                        Mapping_Temp.sMapSys = MappingObject.sMapSys;

                        // Only for a fixed system name and a last change before a fixed cutoff
                        // date, an empty stored code is replaced by the object's standard rate
                        // code. That replacement is made only in the returned entry, not in
                        // storage.
                        if (Mapping_Temp.sMapSys == "" && sSystem.Trim().ToUpper() == "BOOKING" && DateTime_LetzteAenderung.Date < new System.DateTime(2021, 7, 28))
                        {
                            Mapping_Temp.sMapSys = Klasse_Temp.sRateCodeStandard;
                        }

                    }
                    else
                    {
                        Mapping_Temp.Id = System.Guid.NewGuid();
                        Mapping_Temp.sMapSys = "";
                        MappingFunctions_Temp.Insert_Mapping(Mapping_Temp, sUser, Klasse_Temp.Id.ToString(), sSystem);

                    }

                    // Every category adds an entry whether it was found or created, so L_R always
                    // has one row per category plus one per category-supplement pair.
                    Klasse_Temp.L_R.Add(Mapping_Temp);

                    for (int iZuschlag = 0; iZuschlag < List_HpVpZuschlagDaten.Count; iZuschlag = iZuschlag + 1)
                    {
                        Admin.Schnittstellen.Mapping Mapping2_Temp = new Admin.Schnittstellen.Mapping();
                        Mapping2_Temp.RId = List_Kategorie[iKategorie].Id;
                        Mapping2_Temp.VId = List_HpVpZuschlagDaten[iZuschlag].Id;
                        // Codes and names are joined. For example, category code "DZ" with
                        // supplement code "HP" gives "DZHP", and the names are joined with " - ".
                        Mapping2_Temp.sMapCD = List_Kategorie[iKategorie].sMapping + List_HpVpZuschlagDaten[iZuschlag].sMapping;
                        Mapping2_Temp.sBez = List_Kategorie[iKategorie].sBezDe + " - " + List_HpVpZuschlagDaten[iZuschlag].sBezDe;
                        Mapping2_Temp.sHotelId = sHotelId;

                        // Überprüfung , ob Mapping für Raten vorhanden

                        var Mapping2Object = List_Mapping.FirstOrDefault(o => o.RId == List_Kategorie[iKategorie].Id && o.VId == List_HpVpZuschlagDaten[iZuschlag].Id && o.HdId == System.Guid.Empty && o.FId == System.Guid.Empty && o.BId == System.Guid.Empty && o.KzId == System.Guid.Empty && o.AId == System.Guid.Empty && o.EId == System.Guid.Empty && o.KId == System.Guid.Empty && string.IsNullOrWhiteSpace(o.ZId));

                        if (Mapping2Object != null)
                        {
                            Mapping2_Temp.Id = Mapping2Object.Id;
                            Mapping2_Temp.sMapSys = Mapping2Object.sMapSys;

                            if ((Mapping2_Temp.sMapSys == "" || Get_Integer(Mapping2_Temp.sMapSys) == 0) && sSystem.Trim().ToUpper() == "BOOKING" && DateTime_LetzteAenderung.Date < new System.DateTime(2021, 7, 28))
                            { 
                              // Fallback: looks up the supplement's own mapping, where RId is the
                              // supplement Id and every other id is empty. If found, its sMapSys
                              // is used for the pair. If not found, the pair keeps its stored
                              // value.
                              var Mapping3Object = List_Mapping.FirstOrDefault(o => o.RId == List_HpVpZuschlagDaten[iZuschlag].Id && o.VId == System.Guid.Empty && o.HdId == System.Guid.Empty && o.FId == System.Guid.Empty && o.BId == System.Guid.Empty && o.KzId == System.Guid.Empty && o.AId == System.Guid.Empty && o.EId == System.Guid.Empty && o.KId == System.Guid.Empty && string.IsNullOrWhiteSpace(o.ZId));
                              if (Mapping3Object != null)
                              {
                                Mapping2_Temp.sMapSys = Mapping3Object.sMapSys;
                              }
                            }

                        }
                        else
                        {
                            Mapping2_Temp.Id = System.Guid.NewGuid();
                            Mapping2_Temp.sMapSys = "";
                            MappingFunctions_Temp.Insert_Mapping(Mapping2_Temp, sUser, Klasse_Temp.Id.ToString(), sSystem);
                        }

                        Klasse_Temp.L_R.Add(Mapping2_Temp);
                    }
                }

                return Klasse_Temp;
            }
            catch (Exception ex)
            {
                // The error is logged with the hotel id and method name. The bare throw then keeps
                // the original stack trace for the caller.
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }

        }
  }
}
