/*
 * Handles an incoming availability notice. The XML is deserialized into OTA_HotelInvCountNotifRQ
 * types, and the sender is checked against the known systems. The hotel and its permission for
 * that system are verified, and each inventory entry is mapped to an internal category, validated
 * and collected. All collected entries are saved in one Update_Verfuegbarkeit call, and
 * OTA_HotelInvCountNotifRSFunctions builds either an error or a success response. The hotel and
 * system read from the message are passed back through ref parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme;
using IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware;
using IxneDex.BusinessLayer.Admin.Verwaltung;

namespace IxneDex.BusinessLayer.Webservice.PMS.hotline
{
    public class OTA_HotelInvCountNotifRQFunctions
    {
        public OTA_HotelInvCountNotifRQFunctions()
        {
        }



        /// <summary>
        /// sHotelId and sSystem are ref, so the caller sees the hotel code and requestor ID taken
        /// from the message; sHotelId also names the hotel in error responses and the error log.
        /// Each path that does not throw returns the string from Create_Error or Create_Success.
        /// </summary>
        public string Save_Verfuegbarkeiten(ref string sHotelId, ref string sSystem, List<Systeme> List_Systeme, string sXml)
        {
            Functions hf = new Functions();

            try
            {
                string sHotelIdKennwort = "";
                string sSystemId = "";
                string sSystemPasswort = "";

                VerfuegbarkeitFunctions hbf = new VerfuegbarkeitFunctions();
                List<Verfuegbarkeit> List_Verfuegbarkeiten = new List<Verfuegbarkeit>();
                OTA_HotelInvCountNotifRSFunctions hariof = new OTA_HotelInvCountNotifRSFunctions();

                XmlSerializer SerializeObj = new XmlSerializer(typeof(OTA_HotelInvCountNotifRQ.AnfrageVerfuegbarkeitenHotel));
                // Deserialize throws InvalidOperationException for XML that does not match the
                // OTA_HotelInvCountNotifRQ root; that lands in the catch and is rethrown.
                OTA_HotelInvCountNotifRQ.AnfrageVerfuegbarkeitenHotel sData = (OTA_HotelInvCountNotifRQ.AnfrageVerfuegbarkeitenHotel)SerializeObj.Deserialize(new StringReader(sXml));

                if (sData != null)
                {
                    if ((sData.Informationen != null) && (sData.Informationen.Quelle != null) && (sData.Informationen.Quelle.ID != null))
                    {
                        if (sData.Informationen.Quelle.ID.sID != null)
                        {
                            sSystemId = sData.Informationen.Quelle.ID.sID;
                            // sSystem is updated only when the ID attribute is present.
                            sSystem = sSystemId;
                        }

                        if (sData.Informationen.Quelle.ID.sPasswort != null)
                        {
                            sSystemPasswort = sData.Informationen.Quelle.ID.sPasswort;
                        }
                    }

                    // Both requestor ID and password must be non-blank. The match against
                    // List_Systeme trims both sides and ignores case, e.g. " hotline " with
                    // password "abc" matches "HOTLINE"/"ABC". A missing or unmatched pair gets
                    // error 4/175.
                    if (!(String.IsNullOrWhiteSpace(sSystemId)) && !(String.IsNullOrWhiteSpace(sSystemPasswort)))
                    {
                        Systeme System = List_Systeme.FirstOrDefault(o => o.sRequestorId.Trim().ToUpper() == sSystemId.Trim().ToUpper() && o.sPasswort.Trim().ToUpper() == sSystemPasswort.Trim().ToUpper());

                        if (System == null)
                        {
                            return hariof.Create_Error("4", "175", "username (" + sSystemId + ") or password are not authenticated", sHotelId, sSystemId);
                        }
                    }
                    else
                    {
                        return hariof.Create_Error("4", "175", "username (" + sSystemId + ") or password are not authenticated", sHotelId, sSystemId);
                    }

                    if (sData.VerfuegbarkeitenListe != null)
                    {
                        if (sData.VerfuegbarkeitenListe.sHotelPasswort != null)
                        {
                            sHotelIdKennwort = sData.VerfuegbarkeitenListe.sHotelPasswort;
                        }

                        if (sData.VerfuegbarkeitenListe.sHotelId != null)
                        {
                            sHotelId = sData.VerfuegbarkeitenListe.sHotelId;
                        }
                        else
                        {
                            // With no HotelCode attribute, the message names the incoming
                            // sHotelId, since none was read from the XML.
                            return hariof.Create_Error("6", "392", "Cannot find hotelier with code " + sHotelId, sHotelId, sSystemId);
                        }

                        // The checks run in order: the hotel exists, the hotel allows this system,
                        // and for V4 the hotel password is valid. The first failure returns its
                        // error.
                        if (!(hf.Check_HotelId(sHotelId)))
                        {
                            return hariof.Create_Error("6", "392", "Cannot find hotelier with code " + sHotelId, sHotelId, sSystemId);
                        }

                        if (!(hf.Check_Schnittstelle(sHotelId, sSystemId, "", false)))
                        {
                            return hariof.Create_Error("6", "180", "Hotelier with code " + sHotelId + " does not allow " + sSystemId + " to alter data", sHotelId, sSystemId);
                        }

                        // The settings table name is built from the requestor ID, e.g. " hotline "
                        // gives "SCHNITTSTELLE_HOTLINE". With no row the version is V3, where the
                        // hotel password is not checked.
                        DataTable dt = hf.Get_DatenAusDatenbank(sHotelId, "SCHNITTSTELLE_" + sSystemId.Trim().ToUpper(), "");
                        Hotline.EnumVersion enumSchnittstelleVersion = Hotline.EnumVersion.V3;
                        if ((dt != null) && (dt.Rows.Count > 0))
                        {
                            enumSchnittstelleVersion = (Hotline.EnumVersion)hf.Check_NullValues(dt.Rows[0]["VERSION"], "INT");
                        }

                        if ((enumSchnittstelleVersion == Hotline.EnumVersion.V4) && (!(hf.Check_HotelIdKennwort(sHotelId, sHotelIdKennwort, sSystemId))))
                        {
                            return hariof.Create_Error("6", "180", "Hotel-ID and Password not valid", sHotelId, sSystemId);
                        }

                        // The interface account ID scopes the category mapping lookup below.
                        Guid guid_AccountId = hf.Get_SchnittstelleAccountId(sHotelId, false, sSystemId);

                        if (sData.VerfuegbarkeitenListe.List_VerfuegbarkeitListe != null)
                        {
                            for (int i = 0; i < sData.VerfuegbarkeitenListe.List_VerfuegbarkeitListe.Count; i++)
                            {
                                // These start fresh for each entry; a missing attribute leaves ""
                                // or Guid.Empty, and that is what the checks below receive.
                                string sKategorieMapping = "";
                                Guid guid_KId = Guid.Empty;
                                string sVon = "";
                                string sBis = "";

                                string sAnzahl = "";

                                if (sData.VerfuegbarkeitenListe.List_VerfuegbarkeitListe[i].Zeitraum != null)
                                {
                                    if (sData.VerfuegbarkeitenListe.List_VerfuegbarkeitListe[i].Zeitraum.sKategorie != null)
                                    {
                                        sKategorieMapping = sData.VerfuegbarkeitenListe.List_VerfuegbarkeitListe[i].Zeitraum.sKategorie;
                                        // InvCode is the hotel's HOTLINE category code;
                                        // Get_IdZumMappingIxneDex turns it into the internal
                                        // category ID.
                                        guid_KId = hf.Get_IdZumMappingIxneDex(sHotelId, sKategorieMapping, "HOTLINE", "KATEGORIE_ID", "KATEGORIE", guid_AccountId.ToString());
                                    }

                                    if (sData.VerfuegbarkeitenListe.List_VerfuegbarkeitListe[i].Zeitraum.sStart != null)
                                    {
                                        sVon = sData.VerfuegbarkeitenListe.List_VerfuegbarkeitListe[i].Zeitraum.sStart;
                                    }

                                    if (sData.VerfuegbarkeitenListe.List_VerfuegbarkeitListe[i].Zeitraum.sEnde != null)
                                    {
                                        sBis = sData.VerfuegbarkeitenListe.List_VerfuegbarkeitListe[i].Zeitraum.sEnde;
                                    }
                                }

                                if (sData.VerfuegbarkeitenListe.List_VerfuegbarkeitListe[i].Verfuegbarkeiten != null)
                                {
                                    if (sData.VerfuegbarkeitenListe.List_VerfuegbarkeitListe[i].Verfuegbarkeiten.Verfuegbarkeit != null)
                                    {
                                        if (sData.VerfuegbarkeitenListe.List_VerfuegbarkeitListe[i].Verfuegbarkeiten.Verfuegbarkeit.sAnzahl != null)
                                        {
                                            sAnzahl = sData.VerfuegbarkeitenListe.List_VerfuegbarkeitListe[i].Verfuegbarkeiten.Verfuegbarkeit.sAnzahl;
                                        }
                                    }
                                }

                                // "&&" short-circuits, so the first failing check ends the test
                                // and the entry is left out without an error response. Check_Datum
                                // and Check_DatumVergangenheit take the dates by ref, so the
                                // strings stored are the ones those checks leave behind.
                                if (hf.Check_Kategorie(sHotelId, guid_KId) && hf.Check_Datum(ref sVon) && hf.Check_Datum(ref sBis) && hf.Check_Integer(sAnzahl) && hf.Check_DatumVergangenheit(ref sVon, ref sBis))
                                {
                                    // The seven true flags are passed unchanged for every entry.
                                    hbf.Add_VerfuegbarkeitZurListe(
                                        ref List_Verfuegbarkeiten,
                                        guid_KId,
                                        sVon,
                                        sBis,
                                        sAnzahl,
                                        true, true, true, true, true, true, true);                                
                                }
                            }
                        }
                    }
                }

                // Saves only when at least one entry passed. If that one save for all entries
                // fails, error 13/448 is returned; otherwise the response is a success.
                if (List_Verfuegbarkeiten.Count > 0)
                {
                    if (!(hbf.Update_Verfuegbarkeit(List_Verfuegbarkeiten, sHotelId, sSystemId)))
                    {
                        return hariof.Create_Error("13", "448", "Error when saving availabilities", sHotelId, sSystemId);
                    }
                }

                return hariof.Create_Success(sHotelId, sSystemId);
            }
            catch (Exception ex)
            {
                // Logs under the hotel code as updated so far, then rethrows with the original
                // stack trace.
                hf.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                hf.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
