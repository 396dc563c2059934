/*
 * xUnit tests drive the booking engine through the fixture's HomeService and check the outcome
 * both in the returned IBE object and directly in the database over SQL. Buchen walks the booking
 * steps from initialization to the saved reservation and is reused by the cancellation test and by
 * AdminSpeichernIbeTests. The confirmation test takes a snapshot of the mail folder before
 * booking, then polls the folder for a new file and decodes it with Lesen_Mail, which unfolds and
 * decodes the header and decodes a base64 or quoted-printable body. The account test seeds its own
 * HOTEL and LIZENZEN rows and removes earlier copies first so it can run again.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using IxneDex.BusinessLayer.IBE.V5;
using Xunit;

namespace IxneDex.IBE.Tests
{
    using IBE = IxneDex.BusinessLayer.IBE.V5.IBE;

    /// <summary>
    /// The booking engine through the server's routes, driven by the client's HomeService as the
    /// client's pages (Index.razor.cs, Zimmerliste, Gastdaten, _Stornierung) drive it.
    /// </summary>
    [Collection("IBE")]
    public class BuchungTests
    {
        private readonly IbeFixture f;
        /// <summary>
        /// Buchen fills this address into the guest form, and the confirmation test uses it to pick
        /// the guest's message out of the new mails.
        /// </summary>
        private const string sGastEmail = "max.mustermann@demo-gast.example";

        public BuchungTests(IbeFixture Fixture)
        {
            f = Fixture;
            IbeFixture.Deutsch();
        }

        [Fact]
        public async Task CheckAccount_NeedsAnExistingHotelWithTheIbeV5Licence()
        {
            // a hotel that is there but lacks the licence, and one that is deleted, fail too
            using (SqlConnection sqlConnection = IbeFixture.Open_Verbindung())
            {
                // Deleting both hotel ids first lets the test rerun without duplicate rows; the
                // first hotel is active but lacks the IBEV5 flag, the second has the flag but is
                // marked deleted.
                SqlCommand sqlCommand = new SqlCommand(
                    "delete from HOTEL where HOTEL_ID in (@OHNE, @GELOESCHT); delete from LIZENZEN where HOTEL_ID in (@OHNE, @GELOESCHT); " +
                    "insert into HOTEL (ID, HOTEL_ID, GELOESCHT) values (@ID1, @OHNE, 0); insert into LIZENZEN (ID, HOTEL_ID, IBEV5) values (@ID2, @OHNE, 0); " +
                    "insert into HOTEL (ID, HOTEL_ID, GELOESCHT) values (@ID3, @GELOESCHT, 1); insert into LIZENZEN (ID, HOTEL_ID, IBEV5) values (@ID4, @GELOESCHT, 1)", sqlConnection);
                sqlCommand.Parameters.AddWithValue("@OHNE", "demo-ohne-ibev5");
                sqlCommand.Parameters.AddWithValue("@GELOESCHT", "demo-geloescht");
                sqlCommand.Parameters.AddWithValue("@ID1", Guid.NewGuid());
                sqlCommand.Parameters.AddWithValue("@ID2", Guid.NewGuid());
                sqlCommand.Parameters.AddWithValue("@ID3", Guid.NewGuid());
                sqlCommand.Parameters.AddWithValue("@ID4", Guid.NewGuid());
                sqlCommand.ExecuteNonQuery();
            }

            // A fresh Guid in N format (32 hex digits, no dashes) gives a new unknown id on every
            // run.
            Assert.False((await f.HomeService.Check_Account("unbekannt" + Guid.NewGuid().ToString("N"), "")).Value);
            Assert.False((await f.HomeService.Check_Account("demo-ohne-ibev5", "")).Value);
            Assert.False((await f.HomeService.Check_Account("demo-geloescht", "")).Value);
            Assert.True((await f.HomeService.Check_Account(IbeFixture.sHotelId, "")).Value);
        }

        [Fact]
        public async Task Buchung_EndetMitReservierungsnummerUndBestaetigungsmail()
        {
            DateTime Anreise = DateTime.Today.AddDays(30);
            // Files already present are left out later, so an older confirmation cannot satisfy
            // the wait.
            string[] Mails_Vorher = Get_Mails();

            IBE IBE_Temp = await Buchen(Anreise, 2);

            Assert.False(string.IsNullOrEmpty(IBE_Temp.sReservierungsNr));
            using (SqlConnection sqlConnection = IbeFixture.Open_Verbindung())
            {
                SqlCommand sqlCommand = new SqlCommand("select KATEGORIE_ID, ANREISE, ABREISE, RECHNUNG_EMAIL from RESERVIERUNG where HOTEL_ID = @HOTEL_ID and RESERVIERUNGSNUMMER = @NR", sqlConnection);
                sqlCommand.Parameters.AddWithValue("@HOTEL_ID", IbeFixture.sHotelId);
                sqlCommand.Parameters.AddWithValue("@NR", IBE_Temp.sReservierungsNr);
                using (SqlDataReader Reader = sqlCommand.ExecuteReader())
                {
                    Assert.True(Reader.Read(), "no RESERVIERUNG row for " + IBE_Temp.sReservierungsNr);
                    Assert.Equal(IbeFixture.DoppelzimmerId, Reader.GetGuid(0));
                    // .Date drops any stored time part, and departure must be two nights after
                    // arrival.
                    Assert.Equal(Anreise, Reader.GetDateTime(1).Date);
                    Assert.Equal(Anreise.AddDays(2), Reader.GetDateTime(2).Date);
                }
            }

            await f.HomeService.Send_Bestaetigung(IBE_Temp, IbeFixture.sHotelId);

            // the guest's confirmation: to the guest, with the reservation number in its subject
            string sMail = Warten_Mail(Mails_Vorher, o => o.Contains("To: " + sGastEmail));
            Assert.NotNull(sMail);
            // Multiline makes ^ match at each line start, so the Subject header line must contain
            // the reservation number in parentheses.
            Assert.Matches(new Regex("^Subject: .*" + Regex.Escape("(" + IBE_Temp.sReservierungsNr + ")"), RegexOptions.Multiline), sMail);
            // the hotel's text (BESTAETIGUNG) with every placeholder filled, the booked room's among them
            string sText = sMail.Substring(sMail.IndexOf("\n\n", StringComparison.Ordinal));
            // The \b stops a longer number that merely begins with this one from matching.
            Assert.Matches("Reservierungsnummer: " + Regex.Escape(IBE_Temp.sReservierungsNr) + "\\b", sText);
            // The trailing < requires the code to end exactly where a markup tag begins.
            Assert.Contains("Reservierungscode: " + IBE_Temp.List_BuchbareZimmer[0].sReservierungsCode + "<", sText);
            Assert.Contains("Anreise: " + Anreise.ToString("dd.MM.yyyy"), sText);
            // A leftover {= would be a placeholder that was not filled.
            Assert.DoesNotContain("{=", sText);
        }

        [Fact]
        public async Task Stornierung_FindetDieBuchungUndStorniertSie()
        {
            IBE IBE_Temp = await Buchen(DateTime.Today.AddDays(40), 3);
            Assert.False(string.IsNullOrEmpty(IBE_Temp.sReservierungsNr));
            // The lookup uses the reservation number and code, the two values given for a
            // cancellation.
            Stornierung Stornierung_Temp = new Stornierung { sHotelId = IbeFixture.sHotelId, sResNr = IBE_Temp.sReservierungsNr, sResCode = IBE_Temp.sReservierungsCode };

            Reservierung Reservierung_Temp = (await f.HomeService.Get_Reservierung(Stornierung_Temp)).Value;
            Assert.NotEqual(Guid.Empty, Reservierung_Temp.Id);
            Assert.Equal(IBE_Temp.sReservierungsNr, Reservierung_Temp.sResNr);
            Assert.Equal(IbeFixture.DoppelzimmerId, Reservierung_Temp.KId);

            Assert.True((await f.HomeService.Delete_Reservierung(Reservierung_Temp)).Value);

            // cancelled: the reservation is no longer found, and its row says so
            Assert.Equal(Guid.Empty, (await f.HomeService.Get_Reservierung(Stornierung_Temp)).Value.Id);
            using (SqlConnection sqlConnection = IbeFixture.Open_Verbindung())
            {
                SqlCommand sqlCommand = new SqlCommand("select STORNIERT from RESERVIERUNG where ID = @ID", sqlConnection);
                sqlCommand.Parameters.AddWithValue("@ID", Reservierung_Temp.Id);
                // The row stays in RESERVIERUNG with STORNIERT set rather than being removed.
                Assert.True(Convert.ToBoolean(sqlCommand.ExecuteScalar()));
            }
        }

        /// <summary>
        /// Books the Doppelzimmer Classic at its overnight rate for two adults, from Anreise for
        /// iNaechte nights, step by step as Index.razor.cs does (with the link's booking code, if one is
        /// given), and returns the saved booking. Auswahl, when given, is the guest's choice in the
        /// Extraleistung step.
        /// </summary>
        internal async Task<IBE> Buchen(DateTime Anreise, int iNaechte, string sBuchungsCode = null, Action<BuchbareZimmer> Auswahl = null)
        {
            // Dates are passed as dd.MM.yyyy, and departure is iNaechte days after arrival.
            IBE IBE_Temp = (await f.HomeService.Initialize_IBE(IbeFixture.sHotelId, Anreise.ToString("dd.MM.yyyy"), Anreise.AddDays(iNaechte).ToString("dd.MM.yyyy"))).Value;
            // The code is set before Get_Belegung, so every later step carries it.
            if (sBuchungsCode != null) { IBE_Temp.sBuchungsCode = sBuchungsCode; }
            Assert.Equal(Anreise, IBE_Temp.Anreise.Date);
            Assert.Equal("Demo Hotel am See", IBE_Temp.sHotelname);
            Assert.True(IBE_Temp.List_BuchbareZimmer[0].bAktiv);

            // Only the first unit gets guests, and Get_Belegung totals them to 2 adults.
            IBE_Temp.List_BuchbareZimmer[0].iAnzahlErwachsene = 2;
            IBE_Temp = (await f.HomeService.Get_Belegung(IBE_Temp, IbeFixture.sHotelId)).Value;
            Assert.Equal(2, IBE_Temp.iGesamtErwachsene);

            IBE_Temp = (await f.HomeService.Get_BuchbareZimmer(IBE_Temp, null, IbeFixture.sHotelId, IBE_Temp.sKategorieId, IBE_Temp.sArrangementId, IBE_Temp.bNoArrangement)).Value;
            BuchbareZimmer Einheit = IBE_Temp.List_BuchbareZimmer[0];
            // Both id lists are sorted before comparing, so the order in which the server lists
            // the categories does not matter.
            Assert.Equal(new[] { IbeFixture.DoppelzimmerId, IbeFixture.JuniorSuiteId }.OrderBy(o => o), Einheit.List_Zimmer.Select(o => o.Id).OrderBy(o => o));

            // the guest chooses a rate (Zimmerliste.ChangeRate): one room, rate group and rate active
            Zimmer Zimmer_Temp = Einheit.List_Zimmer.First(o => o.Id == IbeFixture.DoppelzimmerId);
            // Guid.Empty for both arrangement and board selects the overnight rate, and First
            // throws if the room has none.
            RatenArrangement RatenArrangement_Temp = Zimmer_Temp.List_RatenArrangement.First(o => o.ArrangementId == Guid.Empty && o.VerpflegungId == Guid.Empty);
            Raten Raten_Temp = RatenArrangement_Temp.List_Raten[0];
            // The chained assignment sets all three flags to true.
            Zimmer_Temp.bAktiv = RatenArrangement_Temp.bAktiv = Raten_Temp.bAktiv = true;
            // The unit's total takes the chosen rate's total, and the local copy is kept as the
            // reference for the price check below.
            Einheit.dGesamtpreis = Raten_Temp.dGesamtpreis;
            double dGesamtpreis = Raten_Temp.dGesamtpreis;
            Assert.True(dGesamtpreis > 0);

            IBE_Temp = (await f.HomeService.Get_BuchbareExtraleistung(IBE_Temp, IbeFixture.sHotelId)).Value;
            Auswahl?.Invoke(IBE_Temp.List_BuchbareZimmer[0]);
            // Extras are summed as price times quantity after Auswahl has run, so two at 12.50 add
            // 25; without Auswahl the quantities stay as the server returned them.
            double dExtraleistungen = IBE_Temp.List_BuchbareZimmer[0].List_Extraleistungen.Sum(o => o.dPreis * o.iMenge);
            IBE_Temp = (await f.HomeService.Get_Gastdaten(IBE_Temp, IbeFixture.sHotelId)).Value;
            // The booking total must equal the rate total plus the extras sum.
            Assert.Equal(dGesamtpreis + dExtraleistungen, IBE_Temp.dGesamtpreis);

            // the guest's form
            IBE_Temp.enumBestellerAnrede = IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.Herr;
            IBE_Temp.sBestellerVorname = "Max";
            IBE_Temp.sBestellerNachname = "Mustermann";
            IBE_Temp.sBestellerStrasse = "Hauptstraße 5";
            IBE_Temp.sBestellerPlz = "10115";
            IBE_Temp.sBestellerOrt = "Berlin";
            IBE_Temp.sBestellerTelefon = "+49 30 0000";
            IBE_Temp.sBestellerEmail = sGastEmail;
            IBE_Temp.bDatenschutz = true;

            // The summary step runs before saving, in the same order as the booking steps.
            IBE_Temp = (await f.HomeService.Get_Zusammenfassung(IBE_Temp, IbeFixture.sHotelId)).Value;
            IBE_Temp = (await f.HomeService.Save_Reservierung(IBE_Temp, IbeFixture.sHotelId, false)).Value;
            return IBE_Temp;
        }

        private static string sMailOrdner
        {
            // New messages are read from run/mail/new under the repository root.
            get { return Path.Combine(IbeFixture.sRepository, "run", "mail", "new"); }
        }

        internal static string[] Get_Mails()
        {
            // A missing folder yields an empty array, so the set difference in Warten_Mail still
            // works.
            return Directory.Exists(sMailOrdner) ? Directory.GetFiles(sMailOrdner) : new string[0];
        }

        /// <summary>The first new message of the mail stand-in (not in Mails_Vorher) that Bedingung accepts, decoded; null after 5 s.</summary>
        internal static string Warten_Mail(string[] Mails_Vorher, Func<string, bool> Bedingung)
        {
            string sMail = null;
            // Up to 50 polls 100 ms apart, about 5 s in total, stopping as soon as one message
            // matches.
            for (int i = 0; i < 50 && sMail == null; i++)
            {
                // File paths are compared, so a file is new only if its path was not in the
                // snapshot, and every new file is decoded again on each poll.
                sMail = Get_Mails().Except(Mails_Vorher).Select(Lesen_Mail).FirstOrDefault(Bedingung);
                if (sMail == null) { Thread.Sleep(100); }
            }
            return sMail;
        }

        /// <summary>A message of the mail stand-in as text: encoded header words and a base64 or quoted-printable body decoded.</summary>
        internal static string Lesen_Mail(string sDatei)
        {
            // Line ends become \n, so the first blank line can be found as \n\n.
            string sText = File.ReadAllText(sDatei).Replace("\r\n", "\n");
            // Header and body split at the first blank line; a file without one makes IndexOf
            // return -1 and Substring throw.
            int iTrenner = sText.IndexOf("\n\n", StringComparison.Ordinal);
            // Continuation lines that start with a space or tab are joined to their header line,
            // and whitespace between adjacent encoded words is dropped because it is not part of
            // the decoded text.
            string sKopf = Regex.Replace(sText.Substring(0, iTrenner).Replace("\n ", " ").Replace("\n\t", " "), @"\?=\s+=\?", "?==?");
            // Each =?charset?B|Q?text?= word is decoded with the named charset, B as base64 and Q
            // as quoted-printable with underscores read as spaces.
            sKopf = Regex.Replace(sKopf, @"=\?([^?]+)\?([BbQq])\?([^?]*)\?=", m => Encoding.GetEncoding(m.Groups[1].Value).GetString(
                m.Groups[2].Value.ToUpper() == "B" ? Convert.FromBase64String(m.Groups[3].Value) : Lesen_QuotedPrintable(m.Groups[3].Value.Replace('_', ' '))));
            string sKoerper = sText.Substring(iTrenner + 2);
            // The body's encoding is taken from the header lines, and any other encoding leaves
            // the body as read.
            if (Regex.IsMatch(sKopf, @"^Content-Transfer-Encoding:\s*base64", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            {
                // All whitespace, line breaks included, is removed before base64 decoding, and the
                // bytes are read as UTF-8.
                sKoerper = Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Replace(sKoerper, @"\s", "")));
            }
            else if (Regex.IsMatch(sKopf, @"^Content-Transfer-Encoding:\s*quoted-printable", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            {
                // =\n is a soft line break, removed before decoding so that split lines join up
                // again.
                sKoerper = Encoding.UTF8.GetString(Lesen_QuotedPrintable(sKoerper.Replace("=\n", "")));
            }
            return sKopf + "\n\n" + sKoerper;
        }

        private static byte[] Lesen_QuotedPrintable(string sText)
        {
            List<byte> List_Bytes = new List<byte>();
            for (int i = 0; i < sText.Length; i++)
            {
                // An = followed by two hex digits becomes one byte, so =C3=A4 gives the bytes C3
                // A4, UTF-8 for ä; an = without two hex digits after it stays a literal character.
                if (sText[i] == '=' && i + 2 < sText.Length && Uri.IsHexDigit(sText[i + 1]) && Uri.IsHexDigit(sText[i + 2]))
                {
                    List_Bytes.Add(Convert.ToByte(sText.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else
                {
                    // Every other character is added as its UTF-8 bytes, so the whole result can
                    // be decoded as one byte sequence.
                    List_Bytes.AddRange(Encoding.UTF8.GetBytes(sText[i].ToString()));
                }
            }
            return List_Bytes.ToArray();
        }
    }
}
