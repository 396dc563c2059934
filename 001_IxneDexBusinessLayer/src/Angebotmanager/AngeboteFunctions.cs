/*
 * Manages stored offers and their bookings by building SQL strings and running them through
 * Database.SqlFunctions. It looks up an offer user's password by hotel and email, marks an offer's
 * reservations as processed, and stores an offer's IBE object as XML in ANGEBOTE. Delete_Buchung
 * ties these together: it flags every reservation found for the booking number, reverses a voucher
 * payment if there is one, clears the booking number on the caller's IBE and then has
 * Update_Angebot store the changed object. The other Update_Angebot overload marks a reservation
 * as booked from the offer. Errors go through Write_ProtokollFehler, and every method except
 * Delete_Buchung rethrows them afterwards.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Angebotmanager
{
    public partial class AngeboteFunctions
    {
        bool bGarantieErforderlich = false;
        string sVorauszahlung = "", sBuchungsgarantie = "";

        public AngeboteFunctions()
        {
        }

        /// <summary>
        /// Matches on both hotel id and email and takes PASSWORT from the first row only, passed
        /// through Check_NullValues with "STRING". If the query returns null or no rows, the method
        /// returns null.
        /// </summary>
        public String Get_PasswortZurEmail(String sHotelId, String sEmail)
        {
            try
            {
                Functions clsFunctions = new Functions();
                Database.SqlFunctions clsSql = new Database.SqlFunctions();
                DataTable dt = clsSql.Get_DataFromDatabase("select PASSWORT from ANGEBOTE_USER " +
                                                    "where HOTEL_ID='" + clsFunctions.Check_Eingaben(sHotelId, true, -1) + "' " +
                                                    "and EMAIL='" + clsFunctions.Check_Eingaben(sEmail, true, -1) + "'");
                if (dt != null && dt.Rows.Count > 0)
                {
                    return clsFunctions.Check_NullValues(dt.Rows[0]["PASSWORT"], "STRING").ToString();
                }
            }
            catch (Exception ex)
            {
                Functions clsFunctions = new Functions();
                clsFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer.Angebotmanager",
                                                   this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   ex.Message, ex.StackTrace);
                // Rethrowing after logging hands the original exception to the caller. The null
                // return below is reached only when no row matched.
                throw;
            }
            return null;
        }

        /// <summary>
        /// IBE_Temp is passed by ref, so clearing sReservierungsnummer below also changes the
        /// caller's object. Exceptions are logged here and not rethrown, so the caller does not
        /// learn that the call failed.
        /// </summary>
        public void Delete_Buchung(ref IBE IBE_Temp, Guid AngebotId)
        {
            try
            {
                Functions clsFunctions = new Functions();
                Database.SqlFunctions clsSql = new Database.SqlFunctions();

                IxneDex.BusinessLayer.IBE.V5.Reservierung Reservierung = clsFunctions.Get_ReservierungAltV5(IBE_Temp.sReservierungsnummer,
                                                                                      IBE_Temp.sHotelId,
                                                                                      "", "",
                                                                                      true,
                                                                                      "", false);
                if (Reservierung != null)
                {
                    // Get_ReservierungAltV5 is called again with the same arguments after each
                    // update. The loop stops only when the fetched reservation has Guid.Empty as
                    // its Id, so that lookup must eventually stop returning reservations that are
                    // already flagged.
                    while (Reservierung.Id != Guid.Empty)
                    {
                        string sSql = "update RESERVIERUNG set BEARBEITET='" + true.ToString() + "' " +
                                      "where ID='" + Reservierung.Id.ToString() + "'";
                        // Availability is adjusted for the reservation before its row is marked
                        // BEARBEITET='True', which is the text that true.ToString() gives.
                        clsFunctions.Set_VerfuegbarkeitBuchungBearbeitet(Reservierung);
                        clsSql.Save_DataToDatabase(sSql, false);

                        Reservierung = clsFunctions.Get_ReservierungAltV5(IBE_Temp.sReservierungsnummer,
                                                                                      IBE_Temp.sHotelId,
                                                                                      "", "",
                                                                                      true,
                                                                                      "", false);
                        clsFunctions.Write_ProtokollDaten(null, null, "BEARBEITEN (CLEO)", "Reservierung", this.GetType().ToString() + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name, IBE_Temp.sHotelId, Reservierung.Id.ToString(), sSql);
                    }
                }

                // A voucher payment is reversed only when a voucher number is set and the amount
                // is positive. For example, a 0 amount skips the reversal even if a number is
                // present.
                if (IBE_Temp.sGutscheinNr != null && IBE_Temp.dGutscheinBetrag > 0)
                {
                    IxneDex.BusinessLayer.IBE.V5.Konfiguration.VoucherFunctions clsVoucher = new IxneDex.BusinessLayer.IBE.V5.Konfiguration.VoucherFunctions();
                    clsVoucher.Delete_GutscheinZahlung(IBE_Temp.sHotelId,
                                                   IBE_Temp.sGutscheinNr, IBE_Temp.dGutscheinBetrag);
                }

                // The number must be cleared before Update_Angebot runs, because that call
                // serializes the whole IBE. The stored offer XML then no longer holds a booking
                // number.
                IBE_Temp.sReservierungsnummer = null;

                Update_Angebot(IBE_Temp, AngebotId);

            }
            catch (Exception ex)
            {
                Functions clsFunctions = new Functions();
                clsFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE",
                                                    this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                    ex.Message, ex.StackTrace);
            }
        }
        /// <summary>
        /// Serializes the entire IBE with XmlSerializer, reads the stream back as UTF-8 text and
        /// writes it as an N'' literal into ANGEBOTE.ANGEBOTE for the row with this offer id.
        /// </summary>
        public bool Update_Angebot(IBE IBE_Temp, Guid AngebotId)
        {
            try
            {
                Functions clsFunctions = new Functions();
                Database.SqlFunctions clsSql = new Database.SqlFunctions();

                using (MemoryStream ms = new MemoryStream())
                {
                    using (XmlWriter writer = XmlWriter.Create(ms))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(IBE));
                        serializer.Serialize(writer, IBE_Temp);
                        string sXmlAngebote = System.Text.Encoding.UTF8.GetString(ms.ToArray());
                        // If the XML is empty or whitespace, no update is made, but the method
                        // still returns true.
                        if (!string.IsNullOrWhiteSpace(sXmlAngebote))
                        {
                            string sSql = "update ANGEBOTE set ANGEBOTE=N'" + clsFunctions.Check_Eingaben(sXmlAngebote, true, -1) + "' " +
                                          "where ID='" + AngebotId.ToString() + "'";
                            clsSql.Save_DataToDatabase(sSql, false);
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Functions clsFunctions = new Functions();
                clsFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager",
                                                    this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                    ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Sets VORMERKUNG_ANGEBOT to 'False', stamps BUCHUNGSDATUM and stores the payment flag. It
        /// does this for every RESERVIERUNG row whose number matches IBE_Temp.sReservierungsnummer.
        /// </summary>
        public bool Update_Angebot(ref IBE IBE_Temp, bool bVormerkungZahlung)
        {
            bool bReturn = false;
            try
            {
                Functions clsFunctions = new Functions();
                Database.SqlFunctions clsSql = new Database.SqlFunctions();

                // DateTime.Now.ToString() and bool.ToString() give text in the current culture's
                // date format and as 'True'/'False'. For example, bVormerkungZahlung = false
                // writes VORMERKUNG_ZAHLUNG='False'.
                string sSql = "update RESERVIERUNG set VORMERKUNG_ANGEBOT='" + false.ToString() + "', " +
                              "BUCHUNGSDATUM='" + DateTime.Now.ToString() + "', " +
                              "VORMERKUNG_ZAHLUNG='" + bVormerkungZahlung.ToString() + "' " +
                              "where RESERVIERUNGSNUMMER='" + clsFunctions.Check_Eingaben(IBE_Temp.sReservierungsnummer, true, -1) + "'";
                clsSql.Save_DataToDatabase(sSql, false);
                clsFunctions.Write_ProtokollDaten(null, null, "BEARBEITEN (CLEO)", "Reservierung", this.GetType().ToString() + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name, IBE_Temp.sHotelId, IBE_Temp.sReservierungsnummer, sSql);

                bReturn = true;
            }
            catch (Exception ex)
            {
                Functions clsFunctions = new Functions();
                clsFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager",
                                                    this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                    ex.Message, ex.StackTrace);
                throw;
            }

            // This returns true whenever the update and the log entry succeed. A failure throws
            // instead of returning false.
            return bReturn;
        }

    }
}
