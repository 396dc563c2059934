/*
 * Handles an inbound availability update. The XML is deserialized, its hotel code is checked and
 * the hotel's permission for this interface confirmed. Every AvailStatusMessage is then turned
 * into entries for up to four lists: availability, minimum stay, closed to arrival and closed to
 * departure. Messages failing the category or date checks are skipped without any error in the
 * reply. After the loop each non-empty list is saved, save failures are joined into one error, and
 * the SOAP reply string comes from OTA_HotelAvailNotifRSFunctions. Exceptions are logged, emailed
 * and rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.siteminder
{
    public class OTA_HotelAvailNotifRQFunctions
    {
        #region Save_Verfuegbarkeiten
        /// <summary>
        /// sHotelId is passed by reference and replaced by the HotelCode from the XML, so the
        /// caller learns which hotel was addressed; List_Systeme must not be null, since Find is
        /// called on it.
        /// </summary>
        public string Save_Verfuegbarkeiten(ref string sHotelId, List<Systeme> List_Systeme, string sXml)
        {
            Functions Functions = new Functions();

            try
            {
                string s_System = "siteminder";
                // Find returns null when no entry carries the expected requestor ID; the reply
                // builders then return an empty string instead of an envelope.
                Systeme Systeme_Temp = List_Systeme.Find(o => o.sRequestorId == "siteminder");

                VerfuegbarkeitFunctions Verfuegbarkeit_Hotel = new VerfuegbarkeitFunctions();
                MindestaufenthaltFunctions Mindestaufenthalt_Hotel = new MindestaufenthaltFunctions();
                AnreisetageFunctions Anreisetage_Hotel = new AnreisetageFunctions();
                AbreisetageFunctions Abreisetage_Hotel = new AbreisetageFunctions();

                List<Verfuegbarkeit> List_Verfuegbarkeit = new List<Verfuegbarkeit>();
                List<Mindestaufenthalt> List_Mindestaufenthalt = new List<Mindestaufenthalt>();
                List<Anreisetage> List_Anreisetage = new List<Anreisetage>();
                List<Abreisetage> List_Abreisetage = new List<Abreisetage>();

                OTA_HotelAvailNotifRSFunctions HotelAvailNotifRSFunctions = new OTA_HotelAvailNotifRSFunctions();

                XmlSerializer xmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelAvailNotifRQ.AnfrageVerfuegbarkeitenHotel));
                // Malformed XML makes Deserialize throw InvalidOperationException, and a null sXml
                // makes the StringReader constructor throw; both end in the catch block.
                OTA_HotelAvailNotifRQ.AnfrageVerfuegbarkeitenHotel AnfrageVerfuegbarkeitenHotel_Temp = (OTA_HotelAvailNotifRQ.AnfrageVerfuegbarkeitenHotel)xmlSerializer_Temp.Deserialize(new StringReader(sXml));

                // If the root or AvailStatusMessages is missing, no hotel check runs and every
                // list stays empty, so control falls through to a success reply for the incoming
                // sHotelId.
                if (AnfrageVerfuegbarkeitenHotel_Temp != null && AnfrageVerfuegbarkeitenHotel_Temp.Verfuegbarkeiten != null)
                {
                    if (AnfrageVerfuegbarkeitenHotel_Temp.Verfuegbarkeiten.sHotelId != null)
                    {
                        // The caller's value is overwritten before validation, so even a rejected
                        // request leaves the unknown code in the ref parameter.
                        sHotelId = AnfrageVerfuegbarkeitenHotel_Temp.Verfuegbarkeiten.sHotelId;
                        if (!Functions.Check_HotelId(sHotelId))
                        {
                            return HotelAvailNotifRSFunctions.Create_Error("6", "392", "Cannot find hotelier with code " + sHotelId, sHotelId, s_System, Systeme_Temp);
                        }

                        if (!Functions.Check_Schnittstelle(sHotelId, "siteminder", "", false))
                        {
                            return HotelAvailNotifRSFunctions.Create_Error("6", "180", "Hotelier with code " + sHotelId + " does not allow siteminder to alter data", sHotelId, s_System, Systeme_Temp);
                        }
                    }
                    else
                    {
                        // With no HotelCode the message names the caller's original sHotelId,
                        // because it has not been overwritten on this path.
                        return HotelAvailNotifRSFunctions.Create_Error("6", "392", "Cannot find hotelier with code " + sHotelId, sHotelId, s_System, Systeme_Temp);
                    }

                    // The account ID found for this interface is passed as text to each room type
                    // lookup below.
                    Guid Id_Temp = Functions.Get_SchnittstelleAccountId(sHotelId, false, "siteminder");

                    if (AnfrageVerfuegbarkeitenHotel_Temp.Verfuegbarkeiten.List_Verfuegbarkeit != null)
                    {
                        for (int i = 0; i < AnfrageVerfuegbarkeitenHotel_Temp.Verfuegbarkeiten.List_Verfuegbarkeit.Count; i++)
                        {
                            // These are reset for every message. Without a
                            // StatusApplicationControl the category stays Guid.Empty and both
                            // dates stay empty, so the message only proceeds if Check_Kategorie
                            // and Check_Datum accept those values.
                            string s_Kategorie = "";
                            Guid Id_Kategorie = Guid.Empty;
                            string dt_Start = "";
                            string dt_Ende = "";

                            if (AnfrageVerfuegbarkeitenHotel_Temp.Verfuegbarkeiten.List_Verfuegbarkeit[i].Zeitraum != null)
                            {
                                if (AnfrageVerfuegbarkeitenHotel_Temp.Verfuegbarkeiten.List_Verfuegbarkeit[i].Zeitraum.sEnde != null)
                                {
                                    dt_Ende = AnfrageVerfuegbarkeitenHotel_Temp.Verfuegbarkeiten.List_Verfuegbarkeit[i].Zeitraum.sEnde;
                                }
                                if (AnfrageVerfuegbarkeitenHotel_Temp.Verfuegbarkeiten.List_Verfuegbarkeit[i].Zeitraum.sKategorie != null)
                                {
                                    s_Kategorie = AnfrageVerfuegbarkeitenHotel_Temp.Verfuegbarkeiten.List_Verfuegbarkeit[i].Zeitraum.sKategorie;
                                    // Translates the channel's room type code into the internal
                                    // category ID for this hotel and account; the hotel check just
                                    // below decides whether that ID is usable.
                                    Id_Kategorie = Functions.Get_IdZumMappingIxneDex(sHotelId, s_Kategorie, "SITEMINDER", "KATEGORIE_ID", "KATEGORIE", Id_Temp.ToString());
                                }
                                if (AnfrageVerfuegbarkeitenHotel_Temp.Verfuegbarkeiten.List_Verfuegbarkeit[i].Zeitraum.sStart != null)
                                {
                                    dt_Start = AnfrageVerfuegbarkeitenHotel_Temp.Verfuegbarkeiten.List_Verfuegbarkeit[i].Zeitraum.sStart;
                                }
                            }

                            // A category that the hotel check rejects drops the whole message, and
                            // the loop moves on without reporting it.
                            if (Functions.Check_Kategorie(sHotelId, Id_Kategorie))
                            {
                                // Check_Datum may rewrite the date strings through ref, and &&
                                // short-circuits, so the range check only sees dates that both
                                // passed the first check.
                                if (Functions.Check_Datum(ref dt_Start) && Functions.Check_Datum(ref dt_Ende) && Functions.Check_DatumVergangenheit(ref dt_Start, ref dt_Ende))
                                {
                                    if (AnfrageVerfuegbarkeitenHotel_Temp.Verfuegbarkeiten.List_Verfuegbarkeit[i].sVerfuegbarkeit != null)
                                    {
                                        string s_Verfuegbarkeit = AnfrageVerfuegbarkeitenHotel_Temp.Verfuegbarkeiten.List_Verfuegbarkeit[i].sVerfuegbarkeit;
                                        // A blank BookingLimit skips only the availability entry;
                                        // the minimum stay and restrictions of the same message
                                        // are still read.
                                        if (!string.IsNullOrWhiteSpace(s_Verfuegbarkeit))
                                        {
                                            if (!Functions.Check_Integer(s_Verfuegbarkeit))
                                            {
                                                // continue leaves the message entirely: with
                                                // BookingLimit 'abc' and a SetMinLOS of 3, neither
                                                // the stay length nor any restriction is stored for
                                                // it.
                                                continue;
                                            }
                                            // All four lists get the same category and the same
                                            // date strings taken above for this message.
                                            Verfuegbarkeit_Hotel.Add_VerfuegbarkeitZurListe(ref List_Verfuegbarkeit, Id_Kategorie, dt_Start, dt_Ende, s_Verfuegbarkeit, true, true, true, true, true, true, true);
                                        }
                                    }

                                    if (AnfrageVerfuegbarkeitenHotel_Temp.Verfuegbarkeiten.List_Verfuegbarkeit[i].List_Mindestaufenthalt != null)
                                    {
                                        for (int l = 0; l < AnfrageVerfuegbarkeitenHotel_Temp.Verfuegbarkeiten.List_Verfuegbarkeit[i].List_Mindestaufenthalt.Count; l++)
                                        {
                                            if (AnfrageVerfuegbarkeitenHotel_Temp.Verfuegbarkeiten.List_Verfuegbarkeit[i].List_Mindestaufenthalt[l].sTyp != null)
                                            {
                                                // Other MinMaxMessageType values are ignored, as are
                                                // entries without a Time value.
                                                if (AnfrageVerfuegbarkeitenHotel_Temp.Verfuegbarkeiten.List_Verfuegbarkeit[i].List_Mindestaufenthalt[l].sTyp.Trim().ToUpper() == "SETMINLOS" &&
                                                    AnfrageVerfuegbarkeitenHotel_Temp.Verfuegbarkeiten.List_Verfuegbarkeit[i].List_Mindestaufenthalt[l].sMindestaufenthalt != null)
                                                {
                                                    string s_Mindestaufenthalt = AnfrageVerfuegbarkeitenHotel_Temp.Verfuegbarkeiten.List_Verfuegbarkeit[i].List_Mindestaufenthalt[l].sMindestaufenthalt;
                                                    // A non-integer Time skips just this stay entry,
                                                    // unlike BookingLimit, which ends the whole message.
                                                    if (Functions.Check_Integer(s_Mindestaufenthalt))
                                                    {
                                                        Mindestaufenthalt_Hotel.Add_MindestaufenthaltZurListe(ref List_Mindestaufenthalt, Id_Kategorie, dt_Start, dt_Ende, s_Mindestaufenthalt, true, true, true, true, true, true, true);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    if (AnfrageVerfuegbarkeitenHotel_Temp.Verfuegbarkeiten.List_Verfuegbarkeit[i].Status != null)
                                    {
                                        if (AnfrageVerfuegbarkeitenHotel_Temp.Verfuegbarkeiten.List_Verfuegbarkeit[i].Status.sStatus != null)
                                        {
                                            // The status text is passed on as given; its
                                            // interpretation is left to the list helpers.
                                            string b_Status = AnfrageVerfuegbarkeitenHotel_Temp.Verfuegbarkeiten.List_Verfuegbarkeit[i].Status.sStatus;

                                            if (AnfrageVerfuegbarkeitenHotel_Temp.Verfuegbarkeiten.List_Verfuegbarkeit[i].Status.sArt != null)
                                            {
                                                // Arrival restrictions feed the arrival-day list and
                                                // Departure restrictions the departure-day list; any
                                                // other Restriction value is dropped.
                                                if (AnfrageVerfuegbarkeitenHotel_Temp.Verfuegbarkeiten.List_Verfuegbarkeit[i].Status.sArt.Trim().ToUpper() == "ARRIVAL")
                                                {
                                                    Anreisetage_Hotel.Add_AnreisetageZurListe(ref List_Anreisetage, Id_Kategorie, dt_Start, dt_Ende, b_Status, true, true, true, true, true, true, true);
                                                }
                                                else if (AnfrageVerfuegbarkeitenHotel_Temp.Verfuegbarkeiten.List_Verfuegbarkeit[i].Status.sArt.Trim().ToUpper() == "DEPARTURE")
                                                {
                                                    Abreisetage_Hotel.Add_AbreisetageZurListe(ref List_Abreisetage, Id_Kategorie, dt_Start, dt_Ende, b_Status, true, true, true, true, true, true, true);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Each failed save appends its text followed by a comma and a space. Saves
                // continue after a failure, in the order availability, MinLOS, CTD, CTA.
                string s_Fehlermeldung = "";
                // Update methods run only for non-empty lists, so a request with nothing valid
                // saves nothing and returns success.
                if (List_Verfuegbarkeit.Count > 0)
                {
                    if (!Verfuegbarkeit_Hotel.Update_Verfuegbarkeit(List_Verfuegbarkeit, sHotelId, s_System))
                    {
                        s_Fehlermeldung = "Error when saving availabilities, ";
                    }
                }
                if (List_Mindestaufenthalt.Count > 0)
                {
                    if (!Mindestaufenthalt_Hotel.Update_Mindestaufenthalt(List_Mindestaufenthalt, sHotelId, s_System))
                    {
                        s_Fehlermeldung += "Error when saving MinLOS, ";
                    }
                }
                if (List_Abreisetage.Count > 0)
                {
                    if (!Abreisetage_Hotel.Update_Abreisetage(List_Abreisetage, sHotelId, s_System))
                    {
                        s_Fehlermeldung += "Error when saving CTD, ";
                    }
                }
                if (List_Anreisetage.Count > 0)
                {
                    if (!Anreisetage_Hotel.Update_Anreisetage(List_Anreisetage, sHotelId, s_System))
                    {
                        s_Fehlermeldung += "Error when saving CTA, ";
                    }
                }

                if (!string.IsNullOrWhiteSpace(s_Fehlermeldung))
                {
                    // Cuts the trailing comma and space: if only the MinLOS save fails, 'Error
                    // when saving MinLOS, ' becomes 'Error when saving MinLOS'.
                    s_Fehlermeldung = s_Fehlermeldung.Substring(0, s_Fehlermeldung.Length - 2);
                    // One error reply names all failed saves; saves that succeeded before or after
                    // are not undone here.
                    return HotelAvailNotifRSFunctions.Create_Error("13", "448", s_Fehlermeldung, sHotelId, s_System, Systeme_Temp);
                }
                else
                {
                    return HotelAvailNotifRSFunctions.Create_Success(sHotelId, s_System, Systeme_Temp);
                }
            }
            catch (Exception ex)
            {
                // sHotelId in the log may already hold the code read from the XML rather than the
                // caller's value.
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion
    }
}
