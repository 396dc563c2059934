/*
 * Builds mapping records for one hotel and appends them to lists on a caller-supplied dynamic
 * object. Check_MappingMyhotelshop looks up an existing mapping by five ids, reusing its Id and
 * sMapSys or inserting a new record, then appends it to L_MHS. The two Get_MappingKategorie
 * overloads add one record per category to L_K: one only copies the category data, while the other
 * matches each category against List_Mapping and inserts missing ones the same way. Klasse_Temp
 * must expose Id and the target list at runtime. Errors are logged through Write_ProtokollFehler;
 * the private method swallows them and the public overloads rethrow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;


namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {
        #region --> Mappinglisten... <--


        #region --> Liste Import... <--      
        private void Check_MappingMyhotelshop(ref dynamic Klasse_Temp, List<Admin.Schnittstellen.Mapping> List_Mapping, Admin.Schnittstellen.MappingFunctions MappingFunctions_Temp, string sHotelId, string sUser, Guid VerpflegungId, Guid HotDealId, Guid FruehbucherId, Guid BonusId, Guid KurzzeitId, string sMapping, string sBezeichnung, string sSystem)
        {
            try
            {   //**** Objekt bauen um es in der Tabelle zu ueberprüfen
                Admin.Schnittstellen.Mapping oDapper = new Admin.Schnittstellen.Mapping();
                // KId stays Guid.Empty, so these records are never tied to a category.
                oDapper.KId = Guid.Empty;
                oDapper.VId = VerpflegungId;
                oDapper.HdId = HotDealId;
                oDapper.FId = FruehbucherId;
                oDapper.BId = BonusId;
                oDapper.KzId = KurzzeitId;
                oDapper.sMapCD = sMapping;
                oDapper.sBez = sBezeichnung;
                oDapper.sHotelId = sHotelId;

                //**** dann gucken ob es in der Tabelle schon vorhanden ist
                Admin.Schnittstellen.Mapping oMap = List_Mapping.FirstOrDefault(o => o.VId == VerpflegungId && o.HdId == HotDealId && o.FId == FruehbucherId && o.BId == BonusId && o.KzId == KurzzeitId);
                // Only the five ids are compared; KId, sMapCD, sBez and sHotelId are ignored, so
                // the first entry with the same five ids is taken even if its text differs.
                if (oMap != null)
                {   //*** wenn vorhanden Rest beschreiben
                    // Reusing Id and sMapSys keeps an existing mapping intact, while sMapCD and
                    // sBez still come from the current parameters.
                    oDapper.Id = oMap.Id;
                    oDapper.sMapSys = oMap.sMapSys;
                }
                else
                {   //*** wenn nicht neue Id erstellen und anhängen
                    Guid Id = Guid.NewGuid();
                    oDapper.Id = Id;
                    oDapper.sMapSys = "";
                    // The new record is not added to List_Mapping, so the same id combination
                    // passed twice against an unchanged list is inserted twice.
                    MappingFunctions_Temp.Insert_Mapping(oDapper, sUser, Klasse_Temp.Id.ToString(), sSystem); ;
                }
                // Runs in both branches, so each successful call adds exactly one entry to L_MHS.
                Klasse_Temp.L_MHS.Add(oDapper);            
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so the caller gets no signal and nothing is
                // appended for this call.
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }            
        }
        #endregion

        #region --> Liste Kategorien für Front End... <--
        /// <summary>
        /// Read-only variant: no lookup and no insert, so Id and sMapSys keep their defaults and
        /// the same object passed in is returned.
        /// </summary>
        public dynamic Get_MappingKategorie(dynamic Klasse_Temp, string sHotelId)
        {
            try
            {
                Admin.Konfiguration.KategorieFunctions KategorieFunctions = new Admin.Konfiguration.KategorieFunctions();
                List<Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions.Get_Kategorieliste(sHotelId, false, "");

                //*** Liste OTA Code und System Id
                for (int i = 0; i < List_Kategorie.Count; i++)
                {
                    Admin.Schnittstellen.Mapping oDapper = new Admin.Schnittstellen.Mapping();
                    oDapper.KId = List_Kategorie[i].Id;
                    oDapper.sMapCD = List_Kategorie[i].sMapping;
                    oDapper.sBez = List_Kategorie[i].sBezDe;
                    oDapper.sHotelId = sHotelId;

                    // L_K receives one entry per category, in the order Get_Kategorieliste returns
                    // them.
                    Klasse_Temp.L_K.Add(oDapper);
                }

                //*** Gib alles wieder weiter
                return Klasse_Temp;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
        }

        /// <summary>
        /// Synchronising variant: every category gets a stored mapping, and any that is missing is
        /// inserted under Klasse_Temp.Id.
        /// </summary>
        public dynamic Get_MappingKategorie(dynamic Klasse_Temp, List<Admin.Schnittstellen.Mapping> List_Mapping, Admin.Schnittstellen.MappingFunctions MappingFunctions_Temp, string sHotelId, string sUser, string sSystem="")
        {
            try
            {
                Admin.Konfiguration.KategorieFunctions KategorieFunctions = new Admin.Konfiguration.KategorieFunctions();
                List<Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions.Get_Kategorieliste(sHotelId, false, "");

                //*** Liste System Id
                for (int iKategorie = 0; iKategorie < List_Kategorie.Count; iKategorie++)
                {
                    //**** Objekt bauen um es in der Tabelle zu ueberprüfen
                    Admin.Schnittstellen.Mapping oDapper = new Admin.Schnittstellen.Mapping();
                    oDapper.KId = List_Kategorie[iKategorie].Id;
                    oDapper.sMapCD = List_Kategorie[iKategorie].sMapping;
                    oDapper.sBez = List_Kategorie[iKategorie].sBezDe;
                    oDapper.sHotelId = sHotelId;

                    //**** dann gucken ob das MappingSys in der Tabelle schon vorhanden ist
                    Admin.Schnittstellen.Mapping oMap = List_Mapping.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id && o.VId == Guid.Empty && o.HdId == Guid.Empty && o.FId == Guid.Empty && o.BId == Guid.Empty && o.KzId == Guid.Empty && o.AId == Guid.Empty && o.EId == Guid.Empty && o.RId == Guid.Empty && string.IsNullOrWhiteSpace(o.ZId));
                    // The match requires the same KId with every other id empty and a blank ZId,
                    // so mappings that combine a category with other ids never count as the
                    // category's own entry.
                    if (oMap != null)
                    {   //*** wenn vorhanden Rest beschreiben
                        oDapper.Id = oMap.Id;
                        oDapper.sMapSys = oMap.sMapSys;

                        //*** patch backward compatibility HRS
                        if (sSystem.Trim().ToUpper() == "HRS") try { oDapper.enumMapKHrs = oMap.enumMapKHrs; } catch (Exception) { }
                    }
                    else
                    {   //*** wenn nicht neue Id erstellen und anhängen
                        Guid Id = Guid.NewGuid();
                        oDapper.Id = Id;
                        oDapper.sMapSys = "";
                        // As in Check_MappingMyhotelshop, List_Mapping is not updated, so repeated
                        // categories would each be inserted.
                        MappingFunctions_Temp.Insert_Mapping(oDapper, sUser, Klasse_Temp.Id.ToString(), sSystem); ;
                    }
                    
                    Klasse_Temp.L_K.Add(oDapper);
                }
                return Klasse_Temp;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Records already appended or inserted before the failure stay in place; only the
                // exception propagates.
                throw;
            }
        }

        #endregion        
        #endregion
    }
}
