/*
 * Exercises admin saves through the business layer against the database, each on a hotel id of its
 * own. One test inserts a new hotel, then checks three things: the stored place coordinates, the
 * hotel name read back, and the welcome mail written to the mail folder. A second test saves the
 * offer manager's settings and reads them back. A third reads the equipment list, activates one
 * entry, saves the list and reads it again. Nothing is cleaned up afterwards, so the random id
 * keeps runs apart.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using IxneDex.BusinessLayer.Admin.Angebotmanager;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using Xunit;

namespace IxneDex.Tests
{
    /// <summary>
    /// Admin saves on hotels of their own: a new hotel with its welcome mail, the offer manager's
    /// settings, the hotel's equipment.
    /// </summary>
    [Collection("Database")]
    public class AdminSpeichernTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own id of "h13-" plus
        /// eight hex digits of a fresh GUID, e.g. "h13-3f2a9c1b".
        /// </summary>
        private readonly string sHotelId = "h13-" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public AdminSpeichernTests()
        {
            // Applies de-DE to the thread running each test, so number and date formatting inside
            // the business layer follows German rules.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        }

        [Fact]
        public void Insert_Allgemein_NeuesHotel_SendetDieWillkommensmailMitLogoUndSpeichertDieKoordinatenDesOrts()
        {
            // run/mail beside run/logs (test.sh)
            string sMailOrdner = Path.Combine(ConfigurationManager.AppSettings["LogOrdner"], "..", "mail", "new");
            // The address contains the unique hotel id, which lets the mail search below pick out
            // this test's mail among files left by other runs.
            string sEmail = sHotelId + "@neues-hotel.example";

            // Meersburg is not in GPSDATEN yet: its coordinates come from the geocoding service (stubs/Geodaten)
            Assert.True(new AllgemeinFunctions().Insert_Allgemein(sHotelId, "Hotel Seeblick", "Geheim-123", "Uferweg 2", "88709", "Meersburg", "",
                sEmail, Allgemein.EnumLand.Deutschland, "test", true, "https://www.neues-hotel.example", "+49 7532 1111"));
            // Reads GPSDATEN directly rather than through the business layer, so the test checks
            // what was actually stored.
            using (SqlConnection sqlConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["DefaultConnection"].ConnectionString))
            {
                sqlConnection.Open();
                SqlCommand sqlCommand = new SqlCommand("select LAND, LATITUDE, LONGITUDE from GPSDATEN where ORT = @ORT", sqlConnection);
                sqlCommand.Parameters.AddWithValue("@ORT", "Meersburg");
                using (SqlDataReader Reader = sqlCommand.ExecuteReader())
                {
                    Assert.True(Reader.Read());
                    Assert.Equal("DE", Reader.GetString(0));
                    // The coordinates are read as strings and compared by prefix, so extra decimal
                    // places in the stored value do not matter.
                    Assert.StartsWith("47.69", Reader.GetString(1));
                    Assert.StartsWith("9.27", Reader.GetString(2));
                }
            }

            Assert.Equal("Hotel Seeblick", new AllgemeinFunctions().Get_Allgemein(sHotelId).sHotelname);
            // Every file in the folder is read; SingleOrDefault returns null when no mail matches
            // and throws when more than one does, so exactly one mail to this address must exist.
            string sMail = Directory.GetFiles(sMailOrdner).Select(File.ReadAllText).SingleOrDefault(o => o.Contains("To: " + sEmail));
            Assert.NotNull(sMail);
            // The welcome mail must mention the small logo file, either as an embedded or a linked
            // image.
            Assert.Contains("Logo_klein.png", sMail);
        }

        [Fact]
        public void Angebotmanager_EinstellungenGespeichertUndGelesen()
        {
            AngebotmanagerFunctions cls_AngebotmanagerFunctions = new AngebotmanagerFunctions();
            Angebotmanager Angebotmanager_Temp = new Angebotmanager
            {
                sHotelId = sHotelId, bAktiv = true, enumAnzeige = Angebotmanager.EnumAnzeige.PerMailSenden, iAngeboteFreihaltenZeitraum = 4,
                iAngebotGueltigAnzahlTage = 7, iEmailVerzoegerung = 15, iAnzahlAngeboteAnzeige = 3, iAnzahlAngeboteArrangementAnzeige = 2,
                enumAktionBeiBemerkung = Angebotmanager.EnumAktionBeiBemerkung.AngeboteTrotzdemSenden
            };

            // InsertOrUpdateData returns true on success; for a fresh hotel id this is the insert
            // path.
            Assert.True(cls_AngebotmanagerFunctions.InsertOrUpdateData(Angebotmanager_Temp, "test"));

            Angebotmanager Angebotmanager_Gelesen = cls_AngebotmanagerFunctions.Get_Angebotmanager(sHotelId, "test");
            // A non-empty Id shows the row was read back from storage rather than returned as a
            // default object.
            Assert.NotEqual(Guid.Empty, Angebotmanager_Gelesen.Id);
            Assert.True(Angebotmanager_Gelesen.bAktiv);
            Assert.Equal(Angebotmanager.EnumAnzeige.PerMailSenden, Angebotmanager_Gelesen.enumAnzeige);
            Assert.Equal(7, Angebotmanager_Gelesen.iAngebotGueltigAnzahlTage);
            Assert.Equal(15, Angebotmanager_Gelesen.iEmailVerzoegerung);
            Assert.Equal(3, Angebotmanager_Gelesen.iAnzahlAngeboteAnzeige);
            Assert.Equal(2, Angebotmanager_Gelesen.iAnzahlAngeboteArrangementAnzeige);
            Assert.Equal(Angebotmanager.EnumAktionBeiBemerkung.AngeboteTrotzdemSenden, Angebotmanager_Gelesen.enumAktionBeiBemerkung);
            // the guest form's first settings: e-mail visible and required, fax neither
            Assert.True(Angebotmanager_Gelesen.bEmailSB && Angebotmanager_Gelesen.bEmailPF);
            Assert.False(Angebotmanager_Gelesen.bFaxSB || Angebotmanager_Gelesen.bFaxPF);
        }

        [Fact]
        public void Ausstattung_NeuesHotel_GelistetUndEinPunktGeaendert()
        {
            AusstattungFunctions cls_AusstattungFunctions = new AusstattungFunctions();

            // Reads the equipment list for a hotel id that nothing in this test inserted. It
            // expects an Id, a SAUNA entry and no entry active yet.
            AusstattungListe AusstattungListe_Temp = cls_AusstattungFunctions.Get_Ausstattung(sHotelId, "test");
            Assert.NotEqual(Guid.Empty, AusstattungListe_Temp.Id);
            Assert.Contains(AusstattungListe_Temp.L_A, o => o.sSpalte == "SAUNA");
            Assert.DoesNotContain(AusstattungListe_Temp.L_A, o => o.bAktiv);

            AusstattungListe_Temp.L_A.First(o => o.sSpalte == "SAUNA").bAktiv = true;
            // Saves the whole list with only SAUNA changed, so the read below shows whether that
            // single flag survived.
            cls_AusstattungFunctions.Update_Ausstattung(AusstattungListe_Temp, "test");

            AusstattungListe AusstattungListe_Gelesen = cls_AusstattungFunctions.Get_Ausstattung(sHotelId, "test");
            Assert.Equal(AusstattungListe_Temp.Id, AusstattungListe_Gelesen.Id);
            Assert.Equal(AusstattungListe_Temp.L_A.Count, AusstattungListe_Gelesen.L_A.Count);
            // Assert.Single returns the only active entry; ToUpper makes the name check ignore any
            // change of case in the column name read back.
            Assert.Equal("SAUNA", Assert.Single(AusstattungListe_Gelesen.L_A, o => o.bAktiv).sSpalte.ToUpper());
        }
    }
}
