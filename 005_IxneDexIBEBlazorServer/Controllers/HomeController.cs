/*
 * Serves the /api/Home endpoints of the booking flow, from the account check through availability,
 * extras, guest data, summary, saving and confirmation to cancellation. Most endpoints either
 * build a new IBE from route and query values or take the client's IBE from the body, pass it to
 * one or two business-layer function classes, and send the result back. The only shared state is
 * the image root in sPfad, which is read from the app settings on each access. Gastdaten also
 * copies the hotel's field configuration onto the IBE before handing it on. Where one endpoint
 * makes two calls, the second works on the object the first returned.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Reflection;
using IxneDex.BusinessLayer;
using IxneDex.BusinessLayer.IBE.V5;
using Microsoft.AspNetCore.Mvc;

namespace IxneDex.IBE.Blazor.Server.Controllers
{
    using IBE = IxneDex.BusinessLayer.IBE.V5.IBE;
    using Allgemein = IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
    using AllgemeinFunctions = IxneDex.BusinessLayer.Admin.Konfiguration.AllgemeinFunctions;

    /// <summary>
    /// Die Endpunkte unter /api/Home, die der HomeService des Clients aufruft. Jeder Endpunkt reicht
    /// nur an die Klassen in IxneDex.BusinessLayer.IBE.V5 weiter; die Logik liegt dort.
    /// </summary>
    [Route("api/Home")]
    public class HomeController : ControllerBase
    {
        /// <summary>
        /// Wurzel der Bilder (sPfad + \Images\HotelId\Id) aus der Einstellung "BilderVerzeichnis"
        /// </summary>
        private static string sPfad
        {
            // The fallback to "" means callers always get a non-null string, even when the setting
            // is missing.
            get { return ConfigurationManager.AppSettings["BilderVerzeichnis"] ?? ""; }
        }

        // GET /api/Home/CheckAccount/{sHotelId}?sQuelle=
        // Das Hotel muss existieren und die Lizenz IBEV5 haben. sQuelle geht in keine Abfrage.
        [HttpGet("CheckAccount/{sHotelId}")]
        public ActionResult<bool> CheckAccount(string sHotelId, [FromQuery] string sQuelle)
        {
            Functions Functions = new Functions();
            // The && short-circuits, so the licence is only checked once the hotel id has been
            // found; either check failing gives false.
            return Functions.Check_HotelId(sHotelId) && Functions.Check_Lizenz(sHotelId, "IBEV5");
        }

        // GET /api/Home/QuickCheck/{sHotelId}?quelle=&sKategorieId=&sArrangementId=&sAnreise=&sAbreise=
        [HttpGet("QuickCheck/{sHotelId}")]
        public ActionResult<IBE> QuickCheck(string sHotelId, [FromQuery] string quelle, [FromQuery] string sKategorieId, [FromQuery] string sArrangementId, [FromQuery] string sAnreise, [FromQuery] string sAbreise)
        {
            // Missing query values become "" so the business layer never gets null for these
            // strings; unlike Initialize, no language is set here.
            IBE IBE_Temp = new IBE { sHotelId = sHotelId, sQuelle = quelle ?? "" };
            return new QuickCheckFunctions().Get_QuickCheck(IBE_Temp, sHotelId, sKategorieId ?? "", sArrangementId ?? "", sAnreise ?? "", sAbreise ?? "");
        }

        // GET /api/Home/Initialize/{sHotelId}?sAnreise=&sAbreise=&sKategorieId=&sArrangementId=&quelle=&noArrangements=&sprache=
        [HttpGet("Initialize/{sHotelId}")]
        public ActionResult<IBE> Initialize(string sHotelId, [FromQuery] string sAnreise, [FromQuery] string sAbreise, [FromQuery] string sKategorieId, [FromQuery] string sArrangementId, [FromQuery] string quelle, [FromQuery] bool noArrangements, [FromQuery] string sprache)
        {
            // sprache goes in as sent and stays null when the query omits it, while the other
            // strings are coalesced to "".
            IBE IBE_Temp = new IBE { sHotelId = sHotelId, sQuelle = quelle ?? "", sSprache = sprache };
            return new HomeFunctions().Get_Home(IBE_Temp, sHotelId, sAnreise ?? "", sAbreise ?? "", sKategorieId ?? "", sArrangementId ?? "", noArrangements);
        }

        // GET /api/Home/InitializeFromQuickCheck/{sHotelId}?iTagAnreise=..&iAlterKind10=&sBuchungscode=&sKategorieId=&sArrangementId=&quelle=&noArrangement=
        // Wie Initialize; die Daten kommen als Tag, Monat, Jahr (0 = nicht angegeben), die Belegung
        // gilt für die erste Wohneinheit.
        [HttpGet("InitializeFromQuickCheck/{sHotelId}")]
        public ActionResult<IBE> InitializeFromQuickCheck(string sHotelId, [FromQuery] int iTagAnreise, [FromQuery] int iMonatAnreise, [FromQuery] int iJahrAnreise, [FromQuery] int iTagAbreise, [FromQuery] int iMonatAbreise, [FromQuery] int iJahrAbreise,
            [FromQuery] int iAnzahlErwachsene, [FromQuery] int iAnzahlKinder, [FromQuery] int iAlterKind1, [FromQuery] int iAlterKind2, [FromQuery] int iAlterKind3, [FromQuery] int iAlterKind4, [FromQuery] int iAlterKind5,
            [FromQuery] int iAlterKind6, [FromQuery] int iAlterKind7, [FromQuery] int iAlterKind8, [FromQuery] int iAlterKind9, [FromQuery] int iAlterKind10,
            [FromQuery] string sBuchungscode, [FromQuery] string sKategorieId, [FromQuery] string sArrangementId, [FromQuery] string quelle, [FromQuery] bool noArrangement)
        {
            // Both dates stay "" unless all six parts are given; an unknown date then reaches
            // Get_Home as an empty string.
            string sAnreise = "";
            string sAbreise = "";
            // If any of the six parts is 0 or omitted, neither date is built, even when the other
            // date is complete.
            if (iTagAnreise > 0 && iMonatAnreise > 0 && iJahrAnreise > 0 && iTagAbreise > 0 && iMonatAbreise > 0 && iJahrAbreise > 0)
            {
                // For example, day 5 and month 3 format as "05.03." followed by the four-digit
                // year. A combination that is not a real date, such as day 31 in month 2, makes
                // the DateTime constructor throw ArgumentOutOfRangeException.
                sAnreise = new DateTime(iJahrAnreise, iMonatAnreise, iTagAnreise).ToString("dd.MM.yyyy");
                sAbreise = new DateTime(iJahrAbreise, iMonatAbreise, iTagAbreise).ToString("dd.MM.yyyy");
            }

            IBE IBE_Temp = new IBE { sHotelId = sHotelId, sQuelle = quelle ?? "" };
            IBE_Temp = new HomeFunctions().Get_Home(IBE_Temp, sHotelId, sAnreise, sAbreise, sKategorieId ?? "", sArrangementId ?? "", noArrangement);

            // The query occupancy only lands if Get_Home returned at least one bookable unit, and
            // it only goes to the first one; with no units it is dropped.
            if (IBE_Temp.List_BuchbareZimmer != null && IBE_Temp.List_BuchbareZimmer.Count > 0)
            {
                BuchbareZimmer BuchbareZimmer_Temp = IBE_Temp.List_BuchbareZimmer[0];
                // Adults are only overwritten when a positive count arrives, so Get_Home's default
                // stays otherwise. Children and all ten ages are always overwritten, so omitted
                // values become 0.
                if (iAnzahlErwachsene > 0) BuchbareZimmer_Temp.iAnzahlErwachsene = iAnzahlErwachsene;
                BuchbareZimmer_Temp.iAnzahlKinder = iAnzahlKinder;
                BuchbareZimmer_Temp.iAlterKind1 = iAlterKind1;
                BuchbareZimmer_Temp.iAlterKind2 = iAlterKind2;
                BuchbareZimmer_Temp.iAlterKind3 = iAlterKind3;
                BuchbareZimmer_Temp.iAlterKind4 = iAlterKind4;
                BuchbareZimmer_Temp.iAlterKind5 = iAlterKind5;
                BuchbareZimmer_Temp.iAlterKind6 = iAlterKind6;
                BuchbareZimmer_Temp.iAlterKind7 = iAlterKind7;
                BuchbareZimmer_Temp.iAlterKind8 = iAlterKind8;
                BuchbareZimmer_Temp.iAlterKind9 = iAlterKind9;
                BuchbareZimmer_Temp.iAlterKind10 = iAlterKind10;
            }
            // A blank or missing code leaves whatever booking code Get_Home set.
            if (!string.IsNullOrWhiteSpace(sBuchungscode))
            {
                IBE_Temp.sBuchungsCode = sBuchungscode;
            }
            return IBE_Temp;
        }

        // GET /api/Home/BelegungKalender/{sHotelId}/{start}/{end}[?kategorieId=][&arrangementId=]  (dd.MM.yyyy)
        [HttpGet("BelegungKalender/{sHotelId}/{start}/{end}")]
        public ActionResult<IBE> BelegungKalender(string sHotelId, string start, string end, [FromQuery] string kategorieId, [FromQuery] string arrangementId)
        {
            // Unlike most endpoints here, kategorieId and arrangementId are passed on without
            // coalescing, so they may be null.
            return new BuchbareZimmerFunctions().Get_BelegungsKalender(sHotelId, kategorieId, arrangementId, start, end);
        }

        // POST /api/Home/Kalender/{sHotelId}/{start}/{end}  Body: IBE
        [HttpPost("Kalender/{sHotelId}/{start}/{end}")]
        public ActionResult<IBE> Kalender(string sHotelId, string start, string end, [FromBody] IBE IBE_Temp)
        {
            return new BuchbareZimmerFunctions().Get_Kalender(IBE_Temp, start, end);
        }

        // POST /api/Home/Belegung/{sHotelId}  Body: IBE
        // Die Belegung der angefragten Wohneinheiten (iGesamtErwachsene, iGesamtKinder)
        [HttpPost("Belegung/{sHotelId}")]
        public ActionResult<IBE> Belegung(string sHotelId, [FromBody] IBE IBE_Temp)
        {
            return new BuchbareZimmerFunctions().Get_Belegung(IBE_Temp);
        }

        // POST /api/Home/BuchbareZimmer/{sHotelId}?sKategorieId=&sArrangementId=&noArrangement=  Body: IBE
        // Wohneinheiten mit List_Zimmer == null werden neu berechnet, die übrigen behalten ihre Liste.
        [HttpPost("BuchbareZimmer/{sHotelId}")]
        public ActionResult<IBE> BuchbareZimmer(string sHotelId, [FromQuery] string sKategorieId, [FromQuery] string sArrangementId, [FromQuery] bool noArrangement, [FromBody] IBE IBE_Temp)
        {
            // sPfad is passed as the image root, from which the image paths of the units are
            // built.
            return new BuchbareZimmerFunctions().Get_BuchbareZimmer(IBE_Temp, sPfad, sKategorieId ?? "", sArrangementId ?? "", noArrangement);
        }

        // POST /api/Home/BuchbareExtraleistung/{sHotelId}  Body: IBE
        [HttpPost("BuchbareExtraleistung/{sHotelId}")]
        public ActionResult<IBE> BuchbareExtraleistung(string sHotelId, [FromBody] IBE IBE_Temp)
        {
            // Extras are loaded first, and the wishes and gifts are then added to the IBE that
            // this call returned.
            IBE_Temp = new BuchbareExtraleistungFunctions().Get_Extraleistungen(IBE_Temp, sPfad);
            return new WuenscheGeschenkeFunctions().Get_WuenscheGeschenke(IBE_Temp);
        }

        // POST /api/Home/Gastdaten/{sHotelId}  Body: IBE
        [HttpPost("Gastdaten/{sHotelId}")]
        public ActionResult<IBE> Gastdaten(string sHotelId, [FromBody] IBE IBE_Temp)
        {
            // Welche Felder sichtbar (SB) und Pflicht (PF) sind und ihre Reihenfolge (Index) stehen in
            // der Konfiguration des Hotels unter denselben Namen (wie Functions.Get_BuchungV5 sie liest)
            Allgemein Allgemein_Temp = new AllgemeinFunctions().Get_Allgemein(sHotelId);
            // Picks every IBE property whose name ends in SB, PF or Index, and looks up the
            // property with the same name in the hotel's Allgemein configuration.
            foreach (PropertyInfo Property_IBE in typeof(IBE).GetProperties().Where(o => o.Name.EndsWith("SB") || o.Name.EndsWith("PF") || o.Name.EndsWith("Index")))
            {
                PropertyInfo Property_Allgemein = typeof(Allgemein).GetProperty(Property_IBE.Name);
                // A value is copied only when the configuration exists and has a property of that
                // name with exactly the same type. Otherwise the IBE keeps the value the client
                // sent; for example, an IBE bool property whose configuration counterpart is an
                // int is left unchanged.
                if (Allgemein_Temp != null && Property_Allgemein != null && Property_Allgemein.PropertyType == Property_IBE.PropertyType) Property_IBE.SetValue(IBE_Temp, Property_Allgemein.GetValue(Allgemein_Temp));
            }
            return new GastdatenFunctions().Get_Gastdaten(IBE_Temp);
        }

        // POST /api/Home/Zusammenfassung/{sHotelId}  Body: IBE
        [HttpPost("Zusammenfassung/{sHotelId}")]
        public ActionResult<IBE> Zusammenfassung(string sHotelId, [FromBody] IBE IBE_Temp)
        {
            ZusammenfassungFunctions ZusammenfassungFunctions = new ZusammenfassungFunctions();
            // Check_NullWerte runs first so that Check_ZahlungPflicht works on the object it
            // returned.
            IBE_Temp = ZusammenfassungFunctions.Check_NullWerte(IBE_Temp);
            return ZusammenfassungFunctions.Check_ZahlungPflicht(IBE_Temp);
        }

        // POST /api/Home/BuchungSpeichern/{sHotelId}/{bVormerkungZahlung}  Body: IBE
        // Nach dem Speichern trägt IBE_Temp die Reservierungsnummer; ohne sie gilt das Speichern
        // im Client als fehlgeschlagen.
        [HttpPost("BuchungSpeichern/{sHotelId}/{bVormerkungZahlung}")]
        public ActionResult<IBE> BuchungSpeichern(string sHotelId, bool bVormerkungZahlung, [FromBody] IBE IBE_Temp)
        {
            // IBE_Temp is passed by ref, so Insert_Buchung can replace the instance; the object
            // returned to the client is whatever the variable holds afterwards. bVormerkungZahlung
            // comes straight from the route.
            new ZusammenfassungFunctions().Insert_Buchung(ref IBE_Temp, "", "", bVormerkungZahlung, false, false, false);
            return IBE_Temp;
        }

        // POST /api/Home/Bestaetigung/{sHotelId}  Body: IBE
        [HttpPost("Bestaetigung/{sHotelId}")]
        public ActionResult<IBE> Bestaetigung(string sHotelId, [FromBody] IBE IBE_Temp)
        {
            // The body object is returned after sending, with any changes Send_Bestaetigung made
            // to it.
            new BestaetigungFunctions().Send_Bestaetigung(IBE_Temp);
            return IBE_Temp;
        }

        // GET /api/Home/Zahlung/Reservierung/{sResNr}/{sHotelId}/{sSprache}
        [HttpGet("Zahlung/Reservierung/{sResNr}/{sHotelId}/{sSprache}")]
        public ActionResult<IBE> ZahlungReservierung(string sResNr, string sHotelId, string sSprache)
        {
            // Loads the stored booking again by reservation number rather than relying on client
            // data.
            return new Functions().Get_BuchungV5(sResNr, sHotelId, sSprache);
        }

        // POST /api/Home/Stornierung/Reservierung  Body: Stornierung
        [HttpPost("Stornierung/Reservierung")]
        public ActionResult<Reservierung> StornierungReservierung([FromBody] Stornierung Stornierung_Temp)
        {
            return new StornierungFunctions().Get_Reservierung(Stornierung_Temp);
        }

        // POST /api/Home/Stornierung/Storno  Body: Reservierung; 200 heißt storniert
        // Die Statistik zählt die Stornierung im System, in dem Send_Bestaetigung die Buchung
        // gezählt hat (ixnedex); im Protokoll steht IBE als Benutzer.
        [HttpPost("Stornierung/Storno")]
        public IActionResult StornierungStorno([FromBody] Reservierung Reservierung_Temp)
        {
            // The bool result of Delete_Reservierung is the only signal: true gives an empty 200,
            // and false gives a 500 without detail.
            if (new StornierungFunctions().Delete_Reservierung(Reservierung_Temp, true, "ixnedex", "IBE"))
            {
                return Ok();
            }
            return StatusCode(500);
        }

        // POST /api/Home/Delete  Body: IBE; 200 heißt gelöscht
        [HttpPost("Delete")]
        public IActionResult Delete([FromBody] IBE IBE_Temp)
        {
            // The outcome of Delete_Buchung is not inspected here; an exception from it propagates
            // instead of the 200.
            new ZusammenfassungFunctions().Delete_Buchung(IBE_Temp);
            return Ok();
        }
    }
}
