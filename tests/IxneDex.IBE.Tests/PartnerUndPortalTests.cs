/*
 * Drives three booking paths on the demo hotel through business-layer calls and checks each result
 * in the database: an offer mailed to a guest and then booked, a V4 booking that must lower
 * availability, and a channel-manager reservation that a later modify message replaces. Each check
 * opens its own connection with IbeFixture.Open_Verbindung and reads RESERVIERUNG or
 * VERFUEGBARKEIT directly. The mail checks take a snapshot with BuchungTests.Get_Mails before an
 * action and then wait for a new mail addressed to the guest. The stays lie on different days
 * ahead of today, so the tests do not book the same nights.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using IxneDex.BusinessLayer.Admin.Angebotmanager;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Verwaltung;
using IxneDex.BusinessLayer.Angebotmanager;
using Xunit;

namespace IxneDex.IBE.Tests
{
    using V4 = IxneDex.BusinessLayer.IBE.V4;
    using AngebotIBE = IxneDex.BusinessLayer.Angebotmanager.IBE;
    using AngebotZimmer = IxneDex.BusinessLayer.Angebotmanager.Zimmer;
    using BestaetigungFunctions = IxneDex.BusinessLayer.Angebotmanager.BestaetigungFunctions;
    using SeekdaKonto = IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Seekda;
    using SeekdaReservierungen = IxneDex.BusinessLayer.Connect.Channelmanager.Seekda.OTA_ResRetrieveRSFunctions;

    /// <summary>
    /// The offer manager and the booking engine V4 on the demo hotel, through the business layer's
    /// calls as their sites make them; these paths save in a TransactionScope and read the hotel's
    /// time zone, so they run on .NET 10. Stays lie in Today+180 to Today+239.
    /// </summary>
    [Collection("IBE")]
    public class PartnerUndPortalTests
    {
        /// <summary>
        /// The fixture is not stored, but asking for it makes xUnit's "IBE" collection build
        /// IbeFixture first, which starts the server and loads the demo hotel. xUnit creates a new
        /// instance for each test, so de-DE is set again on the current thread every time.
        /// </summary>
        public PartnerUndPortalTests(IbeFixture Fixture)
        {
            IbeFixture.Deutsch();
        }

        [Fact]
        public void Angebotmanager_AngebotPerMail_GastWaehlt_Reservierung()
        {
            DateTime Anreise = DateTime.Today.AddDays(200);
            const string sGastEmail = "angebot.gast@demo-gast.example";

            // the hotel switches the offer manager on for its categories
            AngebotmanagerFunctions cls_AngebotmanagerFunctions = new AngebotmanagerFunctions();
            Angebotmanager Angebotmanager_Temp = cls_AngebotmanagerFunctions.Get_Angebotmanager(IbeFixture.sHotelId, "h18b");
            // The manager and every one of its categories are switched on and saved, and the save
            // must succeed before the offer request is sent.
            Angebotmanager_Temp.bAktiv = true;
            Angebotmanager_Temp.List_Kategorien.ForEach(o => o.bAktiv = true);
            Assert.True(cls_AngebotmanagerFunctions.InsertOrUpdateData(Angebotmanager_Temp, "h18b"));

            // a guest asks for two nights for two adults: the offers are computed and mailed
            string[] Mails_Vorher = BuchungTests.Get_Mails();
            // The mail snapshot on the line above makes Warten_Mail match only mails that arrive
            // after this request. The request holds one room from arrival to arrival+2 for two
            // adults.
            AngebotIBE Anfrage = new AngebotIBE
            {
                sHotelId = IbeFixture.sHotelId,
                sSprache = "de-DE",
                enumBestellerAnrede = EnumAnrede.Frau,
                sBestellerVorname = "Erika",
                sBestellerNachname = "Angebot",
                sBestellerEmail = sGastEmail,
                List_Zimmer = new List<AngebotZimmer> { new AngebotZimmer { DateTime_Anreise = Anreise, DateTime_Abreise = Anreise.AddDays(2), iAnzahlErwachsene = 2 } }
            };
            // The empty string, false and the two empty Guids are passed as they are. The test
            // relies only on the call returning true and on a mail reaching the guest.
            Assert.True(new BestaetigungFunctions().Send_BestaetigungAngebot(Anfrage, "", false, Guid.Empty, Guid.Empty));

            // The first new mail addressed to the guest is taken. The greeting check shows that
            // the request's salutation and last name went into the text.
            string sMail = BuchungTests.Warten_Mail(Mails_Vorher, o => o.Contains("To: " + sGastEmail));
            Assert.NotNull(sMail);
            Assert.Contains("Sehr geehrte Frau Angebot", sMail);
            // The offer id is the 36-character Guid in the mailed link after
            // /Angebote/demo/Angebot/true/. If the pattern does not match, Groups[1].Value is
            // empty and new Guid throws, so the test fails here.
            Guid AngebotId = new Guid(Regex.Match(sMail, "/Angebote/" + IbeFixture.sHotelId + "/Angebot/true/([0-9a-f-]{36})").Groups[1].Value);

            // the guest opens the link: the offer holds priced rooms of the demo hotel for the stay
            AngeboteFunctions cls_AngeboteFunctions = new AngeboteFunctions();
            // Loading the offer by that id shows that the mailed link points at a stored offer.
            Angebote Angebot = cls_AngeboteFunctions.Get_Angebot(AngebotId, IbeFixture.sHotelId);
            Assert.Equal(AngebotId, Angebot.Id);
            AngebotIBE IBE_Temp = Angebot.IBE_Temp;
            // From the first room's priced offers, the Doppelzimmer without an arrangement is
            // picked, and First throws if it is missing. Two daily prices match the two nights
            // booked.
            ZimmerAngebote Wahl = IBE_Temp.List_Zimmer[0].List_Angebote.First(o => o.KategorieId == IbeFixture.DoppelzimmerId && o.ArrangementId == Guid.Empty);
            Assert.Equal(Anreise, Wahl.DateTime_Anreise.Date);
            Assert.Equal(2, Wahl.List_Tagespreise.Count);
            Assert.True(Wahl.dGesamtpreis > 0);

            // chooses the Doppelzimmer and books it
            Wahl.bAusgewaehlt = true;
            IBE_Temp.List_Zimmer[0].List_Gaeste[0].sVorname = "Erika";
            IBE_Temp.List_Zimmer[0].List_Gaeste[0].sNachname = "Angebot";
            Mails_Vorher = BuchungTests.Get_Mails();
            // Save_Angebot takes IBE_Temp by ref and fills sReservierungsnummer. That number is
            // the key for the row check below and for the confirmation mail.
            Assert.True(cls_AngeboteFunctions.Save_Angebot(ref IBE_Temp, false));
            Assert.False(string.IsNullOrEmpty(IBE_Temp.sReservierungsnummer));
            new BestaetigungFunctions().Send_BestaetigungBuchung(IBE_Temp, AngebotId);

            using (SqlConnection sqlConnection = IbeFixture.Open_Verbindung())
            {
                // The stored row must carry the chosen category, both dates, the offer's total to
                // two decimals and the guest's address as the invoice email.
                SqlCommand sqlCommand = new SqlCommand("select KATEGORIE_ID, ANREISE, ABREISE, GESAMTPREIS_UEBERNACHTUNG, RECHNUNG_EMAIL from RESERVIERUNG where HOTEL_ID = @HOTEL_ID and RESERVIERUNGSNUMMER = @NR", sqlConnection);
                sqlCommand.Parameters.AddWithValue("@HOTEL_ID", IbeFixture.sHotelId);
                sqlCommand.Parameters.AddWithValue("@NR", IBE_Temp.sReservierungsnummer);
                using (SqlDataReader Reader = sqlCommand.ExecuteReader())
                {
                    Assert.True(Reader.Read(), "no RESERVIERUNG row for " + IBE_Temp.sReservierungsnummer);
                    Assert.Equal(IbeFixture.DoppelzimmerId, Reader.GetGuid(0));
                    Assert.Equal(Anreise, Reader.GetDateTime(1).Date);
                    Assert.Equal(Anreise.AddDays(2), Reader.GetDateTime(2).Date);
                    Assert.Equal(Wahl.dGesamtpreis, Convert.ToDouble(Reader.GetValue(3)), 2);
                    Assert.Equal(sGastEmail, Reader.GetString(4));
                }
            }
            string sMailBuchung = BuchungTests.Warten_Mail(Mails_Vorher, o => o.Contains("To: " + sGastEmail));
            Assert.NotNull(sMailBuchung);
            Assert.Contains("Ihre Buchung bei", sMailBuchung);
        }

        [Fact]
        public void V4_Buchung_SpeichertUndSenktDieVerfuegbarkeit_NurMitNachname()
        {
            DateTime Anreise = DateTime.Today.AddDays(190);
            // Get_Home takes arrival and departure as dd.MM.yyyy strings and returns the model
            // with its booking rooms in L_BZ. The first booking room must be active and carry the
            // requested arrival.
            V4.IBE IBE_Temp = new V4.HomeFunctions().Get_Home(new V4.IBE { sHotelId = IbeFixture.sHotelId, sSprache = "de-DE" }, IbeFixture.sHotelId,
                Anreise.ToString("dd.MM.yyyy"), Anreise.AddDays(2).ToString("dd.MM.yyyy"), "", "");
            Assert.Equal(Anreise.ToString("dd.MM.yyyy"), IBE_Temp.L_BZ[0].sAnreise);
            Assert.True(IBE_Temp.L_BZ[0].bAktiv);

            // the booking form as the hotel configures it, and the guest's choice: the Doppelzimmer
            Allgemein Allgemein_Temp = new AllgemeinFunctions().Get_Allgemein(IbeFixture.sHotelId);
            // The required-last-name flags come from the hotel's general settings, so the form
            // check below applies this hotel's rules.
            IBE_Temp.bNachnameSB = Allgemein_Temp.bNachnameSB;
            IBE_Temp.bNachnamePF = Allgemein_Temp.bNachnamePF;
            // The guest's choice is set directly: one Doppelzimmer at 236, selected by index "0"
            // in sZiAuswahl. Get_Gastdaten then carries the 236 onto the booking room.
            IBE_Temp.L_BZ[0].L_Z = new List<V4.Zimmer> { new V4.Zimmer { Id = IbeFixture.DoppelzimmerId, dGesamtpreis = 236 } };
            IBE_Temp.L_BZ[0].sZiAuswahl = "0";
            IBE_Temp = new V4.GastdatenFunctions().Get_Gastdaten(IBE_Temp);
            Assert.Equal(236, IBE_Temp.L_BZ[0].dGesamtpreis);
            IBE_Temp.sReVorname = "Max";
            IBE_Temp.sReEmail = "v4.gast@demo-gast.example";

            V4.ZusammenfassungFunctions cls_ZusammenfassungFunctions = new V4.ZusammenfassungFunctions();
            // Check_NullWerte runs before Check_Pflichtfelder. With a first name and an email but
            // no last name the check fails, and adding only the last name makes it pass.
            IBE_Temp = cls_ZusammenfassungFunctions.Check_NullWerte(IBE_Temp);
            Assert.False(cls_ZusammenfassungFunctions.Check_Pflichtfelder(IBE_Temp));
            IBE_Temp.sReNachname = "Vierer";
            Assert.True(cls_ZusammenfassungFunctions.Check_Pflichtfelder(IBE_Temp));

            // Availability on the arrival day, the next day and the departure day is read before
            // the insert, so the change can be compared afterwards.
            int[] Vorher = { Verfuegbarkeit(Anreise), Verfuegbarkeit(Anreise.AddDays(1)), Verfuegbarkeit(Anreise.AddDays(2)) };
            // Insert_Buchung fills sResNr by ref, and the reservation row is looked up by that
            // number.
            Assert.True(cls_ZusammenfassungFunctions.Insert_Buchung(ref IBE_Temp));

            Assert.False(string.IsNullOrEmpty(IBE_Temp.sResNr));
            using (SqlConnection sqlConnection = IbeFixture.Open_Verbindung())
            {
                SqlCommand sqlCommand = new SqlCommand("select KATEGORIE_ID, ANREISE, ABREISE, GESAMTPREIS_UEBERNACHTUNG, RECHNUNG_NACHNAME from RESERVIERUNG where HOTEL_ID = @HOTEL_ID and RESERVIERUNGSNUMMER = @NR", sqlConnection);
                sqlCommand.Parameters.AddWithValue("@HOTEL_ID", IbeFixture.sHotelId);
                sqlCommand.Parameters.AddWithValue("@NR", IBE_Temp.sResNr);
                using (SqlDataReader Reader = sqlCommand.ExecuteReader())
                {
                    Assert.True(Reader.Read(), "no RESERVIERUNG row for " + IBE_Temp.sResNr);
                    Assert.Equal(IbeFixture.DoppelzimmerId, Reader.GetGuid(0));
                    Assert.Equal(Anreise, Reader.GetDateTime(1).Date);
                    Assert.Equal(Anreise.AddDays(2), Reader.GetDateTime(2).Date);
                    Assert.Equal(236, Convert.ToDouble(Reader.GetValue(3)), 2);
                    Assert.Equal("Vierer", Reader.GetString(4));
                }
            }
            // one room fewer on both nights, the departure day untouched
            Assert.Equal(new[] { Vorher[0] - 1, Vorher[1] - 1, Vorher[2] }, new[] { Verfuegbarkeit(Anreise), Verfuegbarkeit(Anreise.AddDays(1)), Verfuegbarkeit(Anreise.AddDays(2)) });
        }

        [Fact]
        public void Seekda_Aenderung_ErsetztDieGespeicherteBuchung()
        {
            // a Seekda account of its own, its room code i29g6-DZ mapped to the Doppelzimmer; stays two years ahead
            SeekdaKonto Konto = new SeekdaKonto { Id = Guid.NewGuid() };
            // The mapping row ties this new account's id, stored as text, to the Doppelzimmer
            // under the room type code i29g6-DZ that Seekda_Xml writes into the message.
            using (SqlConnection sqlConnection = IbeFixture.Open_Verbindung())
            {
                SqlCommand sqlCommand = new SqlCommand("insert MAPPINGCODES (ID, ACCOUNT_ID, HOTEL_ID, KATEGORIE_ID, SYSTEM, MAPPING) values (@ID, @ACCOUNT_ID, @HOTEL_ID, @KATEGORIE_ID, 'SEEKDA', 'i29g6-DZ')", sqlConnection);
                sqlCommand.Parameters.AddWithValue("@ID", Guid.NewGuid());
                sqlCommand.Parameters.AddWithValue("@ACCOUNT_ID", Konto.Id.ToString());
                sqlCommand.Parameters.AddWithValue("@HOTEL_ID", IbeFixture.sHotelId);
                sqlCommand.Parameters.AddWithValue("@KATEGORIE_ID", IbeFixture.DoppelzimmerId);
                sqlCommand.ExecuteNonQuery();
            }
            // A fresh reservation number on every run keeps rows left by earlier runs from
            // matching. The arrival lies 700 days ahead.
            string sNr = "i29g6-" + Guid.NewGuid().ToString("N");
            DateTime Anreise = DateTime.Today.AddDays(700);

            // The first message, with status RESERVED, stores the booking, and reading it back by
            // its number confirms the arrival.
            new SeekdaReservierungen().Save_Reservierungen(IbeFixture.sHotelId, Seekda_Xml(sNr, Anreise), Konto, "RESERVED");
            Assert.Equal(Anreise, new IxneDex.BusinessLayer.Functions().Get_ReservierungAltV5(sNr, IbeFixture.sHotelId).Anreise.Date);

            // the guest moves the stay by two days: the booking is replaced, not only its special requests
            new SeekdaReservierungen().Save_Reservierungen(IbeFixture.sHotelId, Seekda_Xml(sNr, Anreise.AddDays(2)), Konto, "MODIFY");
            // A second message with the same number, status MODIFY and an arrival two days later
            // must leave the booking with the new arrival.
            Assert.Equal(Anreise.AddDays(2), new IxneDex.BusinessLayer.Functions().Get_ReservierungAltV5(sNr, IbeFixture.sHotelId).Anreise.Date);
        }

        /// <summary>A Seekda OTA_ResRetrieveRS with one reservation: one night from Anreise for two adults in i29g6-DZ at 90.00.</summary>
        private static string Seekda_Xml(string sNr, DateTime Anreise)
        {
            // The single rate's effective and expire dates and the TimeSpan start are all the
            // arrival day, and the end is the following day, so the stay is one night. The
            // reservation number is carried only in ResID_Value.
            string sVon = Anreise.ToString("yyyy-MM-dd");
            return "<OTA_ResRetrieveRS xmlns=\"http://www.opentravel.org/OTA/2003/05\"><ReservationsList><HotelReservation><RoomStays><RoomStay>" +
                   "<RoomRates><RoomRate RoomTypeCode=\"i29g6-DZ\"><Rates><Rate EffectiveDate=\"" + sVon + "\" ExpireDate=\"" + sVon + "\"><Base AmountAfterTax=\"90.00\"/></Rate></Rates></RoomRate></RoomRates>" +
                   "<GuestCounts><GuestCount AgeQualifyingCode=\"10\" Count=\"2\"/></GuestCounts>" +
                   "<TimeSpan Start=\"" + sVon + "\" End=\"" + Anreise.AddDays(1).ToString("yyyy-MM-dd") + "\"/></RoomStay></RoomStays>" +
                   "<ResGlobalInfo><HotelReservationIDs><HotelReservationID ResID_Value=\"" + sNr + "\"/></HotelReservationIDs></ResGlobalInfo>" +
                   "</HotelReservation></ReservationsList></OTA_ResRetrieveRS>";
        }

        /// <summary>The Doppelzimmer Classic's free rooms on a day (VERFUEGBARKEIT, column TAGnnn of its year).</summary>
        private static int Verfuegbarkeit(DateTime Datum)
        {
            // VERFUEGBARKEIT has one row per hotel, category and year, with one column per day of
            // the year. The column name is built from DayOfYear padded to three digits (5 February
            // becomes TAG036), and Datum.Year selects the row.
            using (SqlConnection sqlConnection = IbeFixture.Open_Verbindung())
            {
                SqlCommand sqlCommand = new SqlCommand("select TAG" + Datum.DayOfYear.ToString("000") + " from VERFUEGBARKEIT where HOTEL_ID = @HOTEL_ID and KATEGORIE_ID = @KATEGORIE_ID and JAHR = @JAHR", sqlConnection);
                sqlCommand.Parameters.AddWithValue("@HOTEL_ID", IbeFixture.sHotelId);
                sqlCommand.Parameters.AddWithValue("@KATEGORIE_ID", IbeFixture.DoppelzimmerId);
                sqlCommand.Parameters.AddWithValue("@JAHR", Datum.Year);
                return Convert.ToInt32(sqlCommand.ExecuteScalar());
            }
        }
    }
}
