/*
 * Builds rate-level mapping entries for a hotel from two sources: its category list and its
 * HpVpZuschlag records. For each source record a Mapping is filled with the record's Id, mapping
 * code and description. If List_Mapping already holds a matching rate-level entry, that entry's Id
 * and sMapSys are reused. Otherwise the mapping gets a new Guid and an empty sMapSys and is
 * inserted through MappingFunctions_Temp. Every mapping is then appended to Klasse_Temp.L_R. Any
 * exception is logged through Write_ProtokollFehler and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Schnittstellen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;

namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {
        /// <summary>
        /// Klasse_Temp is dynamic, so it must provide an Id (stringified for the insert) and an L_R
        /// list that accepts Mapping; if a member is missing, the binder fails at runtime and the
        /// catch block logs and rethrows. The same object is returned after being mutated.
        /// </summary>
        public dynamic Get_MappingKategorieRaten(dynamic Klasse_Temp, List<Admin.Schnittstellen.Mapping> List_Mapping, Admin.Schnittstellen.MappingFunctions MappingFunctions_Temp, string sHotelId, string sUser, string sSystem)
        {
            try
            {
                var KategorieFunctions_Temp = new Admin.Konfiguration.KategorieFunctions();
                var List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");

                for (var iKategorie = 0; iKategorie < List_Kategorie.Count; iKategorie++)
                {
                    var Mapping_Temp = new Admin.Schnittstellen.Mapping
                                           {
                                               RId = List_Kategorie[iKategorie].Id,
                                               sMapCD = List_Kategorie[iKategorie].sMapping,
                                               sBez = List_Kategorie[iKategorie].sBezDe,
                                               sHotelId = sHotelId
                                           };

                    // A stored mapping counts as the rate-level entry only if its RId equals the
                    // category Id, all eight other reference ids are Guid.Empty and ZId is null or
                    // whitespace. A mapping with the same RId but, say, a non-empty VId does not
                    // match, and a new entry is inserted instead. If several mappings match,
                    // FirstOrDefault takes the first.
                    var Mapping_Existiert = List_Mapping.FirstOrDefault(
                        o =>
                            {
                                return
                                    o.RId == List_Kategorie[iKategorie].Id &&
                                    o.VId == Guid.Empty &&
                                    o.HdId == Guid.Empty &&
                                    o.FId == Guid.Empty &&
                                    o.BId == Guid.Empty &&
                                    o.KzId == Guid.Empty &&
                                    o.AId == Guid.Empty &&
                                    o.EId == Guid.Empty &&
                                    o.KId == Guid.Empty &&
                                    string.IsNullOrWhiteSpace(o.ZId);
                            });

                    // Only Id and sMapSys come from the stored mapping; sMapCD and sBez stay as
                    // read from the current category, and nothing is written back for existing
                    // entries.
                    if (Mapping_Existiert != null)
                    {
                        Mapping_Temp.Id = Mapping_Existiert.Id;
                        Mapping_Temp.sMapSys = Mapping_Existiert.sMapSys;
                    }
                    else
                    {
                        // A new mapping is persisted before it is added to L_R. List_Mapping
                        // itself is not extended, so later lookups in this call still see only the
                        // entries passed in.
                        var Guid_Temp = Guid.NewGuid();

                        Mapping_Temp.Id = Guid_Temp;
                        Mapping_Temp.sMapSys = "";

                        MappingFunctions_Temp.Insert_Mapping(Mapping_Temp, sUser, Klasse_Temp.Id.ToString(), sSystem);
                    }

                    // Matched and newly inserted mappings are both appended, so L_R grows by
                    // exactly List_Kategorie.Count entries; entries already in L_R stay as they
                    // are.
                    Klasse_Temp.L_R.Add(Mapping_Temp);
                }




                return Klasse_Temp;
            }
            catch (Exception ex)
            {
                // The log entry records the hotel, the assembly label, the runtime type and the
                // method name; the bare throw then rethrows the exception with its original stack
                // trace.
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Same flow as Get_MappingKategorieRaten, but the records come from Get_HpVpZuschlaege for
        /// the hotel.
        /// </summary>
        public dynamic Get_MappingVerpflegungRaten(dynamic Klasse_Temp, List<Admin.Schnittstellen.Mapping> List_Mapping, Admin.Schnittstellen.MappingFunctions MappingFunctions_Temp, string sHotelId, string sUser, string sSystem)
        {
            try
            {
                var HpVpZuschlagDatenFunctions_Temp = new Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDatenFunctions();
                var List_HpVpZuschlagDaten = HpVpZuschlagDatenFunctions_Temp.Get_HpVpZuschlaege(sHotelId);

                for (var iZuschlag = 0; iZuschlag < List_HpVpZuschlagDaten.Count; iZuschlag++)
                {
                    var Mapping_Temp = new Admin.Schnittstellen.Mapping
                                           {
                                               RId = List_HpVpZuschlagDaten[iZuschlag].Id,
                                               sMapCD = List_HpVpZuschlagDaten[iZuschlag].sMapping,
                                               sBez = List_HpVpZuschlagDaten[iZuschlag].sBezDe,
                                               sHotelId = sHotelId
                                           };

                    // The matching rule matches the category case exactly, keyed on the surcharge
                    // record's Id in RId.
                    var Mapping_Existiert = List_Mapping.FirstOrDefault(
                        o =>
                        {
                            return
                                o.RId == List_HpVpZuschlagDaten[iZuschlag].Id &&
                                o.VId == Guid.Empty &&
                                o.HdId == Guid.Empty &&
                                o.FId == Guid.Empty &&
                                o.BId == Guid.Empty &&
                                o.KzId == Guid.Empty &&
                                o.AId == Guid.Empty &&
                                o.EId == Guid.Empty &&
                                o.KId == Guid.Empty &&
                                string.IsNullOrWhiteSpace(o.ZId);
                        });

                    if (Mapping_Existiert != null)
                    {
                        Mapping_Temp.Id = Mapping_Existiert.Id;
                        Mapping_Temp.sMapSys = Mapping_Existiert.sMapSys;
                    }
                    else
                    {
                        var Guid_Temp = Guid.NewGuid();

                        Mapping_Temp.Id = Guid_Temp;
                        Mapping_Temp.sMapSys = "";

                        MappingFunctions_Temp.Insert_Mapping(Mapping_Temp, sUser, Klasse_Temp.Id.ToString(), sSystem);
                    }

                    // L_R receives one entry per surcharge record, appended after any entries
                    // already there, such as those added by Get_MappingKategorieRaten on the same
                    // object.
                    Klasse_Temp.L_R.Add(Mapping_Temp);
                }

                return Klasse_Temp;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        



    }
}
