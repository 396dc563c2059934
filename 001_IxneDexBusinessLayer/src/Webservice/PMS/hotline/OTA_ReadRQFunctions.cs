/*
 * Answers an ota_readrq request with the hotel's pending reservations as an OTA_HotelResNotifRQ
 * document. Get_Reservierungen deserializes the request and then checks the system credentials,
 * the hotel, the interface and, for V4 interfaces, the hotel password. At the first failed check
 * it returns an error document from OTA_ErrorRSFunctions. When all checks pass, it loads four
 * reservation lists and concatenates their XML fragments in this order: prebooked, Reserved,
 * Modify, then cancellations. sHotelId and sSystem are ref parameters written as soon as they are
 * read, so the caller has them even when an error reply or an exception follows.
 */
using static IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware.Hotline;
using IxneDex.BusinessLayer.Admin.Verwaltung;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.PMS.hotline
{
    using IxneDex = global::IxneDex;
    public class OTA_ReadRQFunctions
    {
        #region Reservierungen Exportieren
        /// <summary>
        /// Reservierungen exportieren
        /// </summary>
        public string Get_Reservierungen(ref string sHotelId, ref string sSystem, List<Systeme> List_Systeme, string sXml)
        {
            // Created before the try block so that the catch block can log through it.
            Functions Func = new Functions();
            try
            {
                string sId = "";
                string sPasswort = "";
                string sFirma = "";
                string sHotelPasswort = "";
                // A failed check returns Create_Error's result directly instead of throwing, so
                // only unexpected failures reach the catch block.
                OTA_ErrorRSFunctions Error = new OTA_ErrorRSFunctions();

                #region Prüfe Verbindung
                // Malformed XML or a wrong root element throws here and ends in the catch block,
                // not in an error reply.
                XmlSerializer oSerializer = new XmlSerializer(typeof(OTA_ReadRQ.AnfrageBuchungenHotel), "http://www.opentravel.org/ota/2003/05"); OTA_ReadRQ.AnfrageBuchungenHotel oDateien = (OTA_ReadRQ.AnfrageBuchungenHotel)oSerializer.Deserialize(new System.IO.StringReader(sXml));
                if (oDateien != null)
                {
                    if (oDateien.Informationen != null && oDateien.Informationen.Quelle != null && oDateien.Informationen.Quelle.Id != null)
                    {
                        if (oDateien.Informationen.Quelle.Id.sPasswort != null)
                        {
                            sPasswort = oDateien.Informationen.Quelle.Id.sPasswort;
                        }
                        if (oDateien.Informationen.Quelle.Id.sSystemId != null)
                        {
                            sId = oDateien.Informationen.Quelle.Id.sSystemId;
                            sSystem = sId;
                        }
                        if (oDateien.Informationen.Quelle.Id.Firma != null && oDateien.Informationen.Quelle.Id.Firma.sText != null)
                        {
                            sFirma = oDateien.Informationen.Quelle.Id.Firma.sText;
                        }
                    }
                    if (oDateien.Anfragen != null && oDateien.Anfragen.Anfrage != null)
                    {
                        if (oDateien.Anfragen.Anfrage.sHotelId != null)
                        {
                            sHotelId = oDateien.Anfragen.Anfrage.sHotelId;
                        }
                        if (oDateien.Anfragen.Anfrage.sHotelPasswort != null)
                        {
                            sHotelPasswort = oDateien.Anfragen.Anfrage.sHotelPasswort;
                        }
                    }
                }
                else
                {
                    // sHotelId and sFirma are still empty here because nothing was read from the
                    // request.
                    return Error.Create_Error("No action identified", sHotelId, sFirma);
                }
                // Credentials are compared trimmed and case-insensitively. A blank id or password
                // gives the same error text as a failed match.
                if (!string.IsNullOrWhiteSpace(sId) && !string.IsNullOrWhiteSpace(sPasswort))
                {
                    var oSoftware = List_Systeme.Where(o => o.sRequestorId.Trim().ToUpper() == sId.Trim().ToUpper() && o.sPasswort.Trim().ToUpper() == sPasswort.Trim().ToUpper()).FirstOrDefault();
                    if (oSoftware == null)
                    {
                        return Error.Create_Error("PMS (" + sId + ") and/or PMS-ID (" + sPasswort + ") do not match", sHotelId, sFirma);
                    }
                }
                else
                {
                    return Error.Create_Error("PMS (" + sId + ") and/or PMS-ID (" + sPasswort + ") do not match", sHotelId, sFirma);
                }
                if (!string.IsNullOrWhiteSpace(sHotelId))
                {
                    if (!Func.Check_HotelId(sHotelId))
                    {
                        return Error.Create_Error("Could not find the hotel with the ID " + sHotelId
                            + " PMS=" + sId
                            + " PW=" + sPasswort, sHotelId, sFirma);
                    }
                    // sId cannot be blank at this point because the credential check has already
                    // returned on a blank id. The else branch therefore depends on the order of
                    // the checks.
                    if (!string.IsNullOrWhiteSpace(sId))
                    {
                        if (!Func.Check_Schnittstelle(sHotelId, sId, "", false))
                        {
                            return Error.Create_Error("Interface not activated for user-ID " + sHotelId, sHotelId, sFirma);
                        }
                    }
                    else
                    {
                        return Error.Create_Error("PMS missing", sHotelId, sFirma);
                    }
                }
                else
                {
                    return Error.Create_Error("Hotel-ID missing", sHotelId, sFirma);
                }

                // The name is built from the trimmed, upper-cased companyname: " abc " gives
                // "SCHNITTSTELLE_ABC", and with no companyname it is just "SCHNITTSTELLE_".
                DataTable dsError = Func.Get_DatenAusDatenbank(sHotelId, "SCHNITTSTELLE_" + sFirma.Trim().ToUpper(), "");

                // V3 stays in effect when no table or no row comes back.
                EnumVersion iVersion = EnumVersion.V3;

                if (dsError != null)
                {
                    if (dsError.Rows.Count > 0)
                    {
                        // Only the first row counts. C# casts any integer to an enum, so every
                        // VERSION value other than V4's leaves the hotel password unchecked.
                        iVersion = (EnumVersion)Func.Check_NullValues(dsError.Rows[0]["VERSION"], "INT");
                    }
                }

                if (iVersion == EnumVersion.V4)
                {
                    // Only V4 interfaces require hotelpassword. Check_HotelIdKennwort also
                    // receives the company name.
                    if (!Func.Check_HotelIdKennwort(sHotelId, sHotelPasswort, sFirma))
                    {
                        return Error.Create_Error("Hotel-ID and Password not valid", sHotelId, sFirma);
                    }
                }
                #endregion
                IxneDex.BusinessLayer.Admin.Verwaltung.ReservierungenFunctions ReservierungFuncs = new IxneDex.BusinessLayer.Admin.Verwaltung.ReservierungenFunctions();
                HotelReservationNeuFunctions ReservierungFuncs_Neu = new HotelReservationNeuFunctions();
                HotelReservationStornoFunctions ReservierungFuncs_Storno = new HotelReservationStornoFunctions();

                // All four lists are loaded before any XML is written. Each is read through its
                // L_R entries.
                IxneDex.BusinessLayer.Admin.Verwaltung.ReservierungListe Reservierungngliste = ReservierungFuncs.Get_ReservierunglisteConnect(sHotelId);
                IxneDex.BusinessLayer.Admin.Verwaltung.ReservierungListe ReservierungngListe_Aenderung = ReservierungFuncs.Get_ReservierunglisteAenderungConnect(sHotelId);
                IxneDex.BusinessLayer.Admin.Verwaltung.ReservierungListe ReservierungngListe_Storno = ReservierungFuncs.Get_ReservierunglisteStornoConnect(sHotelId);
                IxneDex.BusinessLayer.Admin.Verwaltung.ReservierungListe ReservierungngListe_Vormerkung = ReservierungFuncs.Get_ReservierunglisteVormerkungConnect(sHotelId);

                StringBuilder fPost;
                fPost = new StringBuilder();
                // The header and root are written as literal text, so no serializer checks them.
                // TimeStamp is UTC in the round-trip "o" format, with fractional seconds and a Z
                // suffix.
                fPost.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                // This root writes "OTA" in capitals in its namespace URI, while the request types
                // bind the lowercase "ota" URI. Namespace URIs compare exactly, so these are two
                // different namespaces.
                fPost.Append("<OTA_HotelResNotifRQ Target=\"Production\" TimeStamp=\"" + DateTime.UtcNow.ToString("o") + "\" Version=\"1.000\" PrimaryLangID=\"en\" xmlns=\"http://www.opentravel.org/OTA/2003/05\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"http://www.opentravel.org/OTA/2003/05 OTA_HotelResNotifRQ.xsd\">");
                // Success is always written before the list, even when every list is empty and
                // HotelReservations ends up empty.
                fPost.Append("<Success/>");
                fPost.Append("<HotelReservations>");
                // Prebooked entries come first, then Reserved and Modify. All three are built by
                // HotelReservationNeuFunctions.Get_Xml with the status word as its second
                // argument.
                if (ReservierungngListe_Vormerkung.L_R.Count > 0)
                {
                    for (int i = 0; i < ReservierungngListe_Vormerkung.L_R.Count; i++)
                    {
                        fPost.Append(ReservierungFuncs_Neu.Get_Xml(ReservierungngListe_Vormerkung.L_R[i], "Prebooked"));
                    }
                }
                if (Reservierungngliste.L_R.Count > 0)
                {
                    for (int i = 0; i < Reservierungngliste.L_R.Count; i++)
                    {
                        fPost.Append(ReservierungFuncs_Neu.Get_Xml(Reservierungngliste.L_R[i], "Reserved"));
                    }
                }
                if (ReservierungngListe_Aenderung.L_R.Count > 0)
                {
                    for (int i = 0; i < ReservierungngListe_Aenderung.L_R.Count; i++)
                    {
                        fPost.Append(ReservierungFuncs_Neu.Get_Xml(ReservierungngListe_Aenderung.L_R[i], "Modify"));
                    }
                }
                // Cancellations come last. They use HotelReservationStornoFunctions.Get_Xml, which
                // takes no status word.
                if (ReservierungngListe_Storno.L_R.Count > 0)
                {
                    for (int i = 0; i < ReservierungngListe_Storno.L_R.Count; i++)
                    {
                        // Fragments are appended unchanged, so the document is well-formed only if
                        // each returned fragment is.
                        fPost.Append(ReservierungFuncs_Storno.Get_Xml(ReservierungngListe_Storno.L_R[i]));
                    }
                }
                fPost.Append("</HotelReservations>");
                fPost.Append("</OTA_HotelResNotifRQ>");

                // The built string is returned directly. Unlike Delete_Reservierungen, this path
                // does not go through Get_ResponseXml.
                return fPost.ToString();
            }
            #region Fehler abfangen die noch nicht behandelt wurden
            catch (Exception e)
            {
                // The error is logged and mailed with the current sHotelId, then rethrown with
                // throw; so the original stack trace is kept.
                Func.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                Func.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
            #endregion
        }
        #endregion
    }
}
