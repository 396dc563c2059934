/*
 * Reads, creates and updates the single HOTEL row that holds a hotel's general settings, and
 * handles the side effects around that row: image files on disk, a GPSDATEN row per town name, a
 * welcome mail and a refresh through Edit_Hotelliste. Get_Allgemein maps the row's columns onto an
 * Allgemein object and fills fallback values for zero or empty fields. Update_Allgemein writes
 * such an object back, stores its base64 image payloads under a caller-given folder and logs an
 * XML copy of it. Insert_Allgemein writes a new row with fixed starting values and then calls
 * Send_Bestaetigung and Check_Koordinaten, in that order. The class keeps no fields; each method
 * creates its own Functions and SqlFunctions helpers, builds its SQL by string concatenation and
 * reports errors through Write_ProtokollFehler.
 */
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Konfiguration
{
    /// <summary>
    /// Klasse der Businesslayers mit Funktionen der allgemeinen Einstellungen
    /// </summary>
    public class AllgemeinFunctions
    {
        /// <summary>
        /// Konstruktor der Klasse AllgemeinFunctions
        /// </summary>
        public AllgemeinFunctions()
        {

        }

        /// <summary>
        /// Speichert Klick auf Menü als Schnellzugriff
        /// </summary>
        /// <param name="sHotelId">Hotel-ID</param>
        /// <param name="sUser">Benutzername</param>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            // Created outside the try so the catch block can still use it to log. Each call gets a
            // fresh helper, so nothing carries over between calls.
            Functions oFunctions = new Functions();

            try
            {
                // Only the hotel id and the user vary. The menu name, the action and the two
                // display labels are fixed here, and the two empty string slots are passed through
                // unchanged to Set_Schnellzugriff.
                oFunctions.Set_Schnellzugriff(sHotelId, "Allgemein", "Edit", "", "", sUser, "Allgemein", "General");
            }
            catch (Exception ex)
            {
                // Unlike the other public methods, the error is only logged and not rethrown. A
                // failed quick-access entry therefore never reaches the caller, and the menu
                // action that triggered it goes on as normal.
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Gibt den Datensatz des Allgemein Businesslayers zurück
        /// </summary>
        /// <param name="sHotelId">Hotel-ID</param>
        public Allgemein Get_Allgemein(string sHotelId)
        {
            // Both helpers are created before the try so that the catch block can log through
            // oFunctions, even when the failure comes from the database call.
            Functions oFunctions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();

            try
            {
                // Created before the null check. A null hotel id, or an id with no matching row,
                // therefore returns an object holding only its default field values. The license
                // check and all the fallback values further down run only inside the row loop, so
                // such an object gets none of them.
                Allgemein Allgemein_Temp = new Allgemein();

                // A null id skips the query entirely. An empty string id still runs it and
                // normally matches no row.
                if (sHotelId != null)
                {
                    // Loads every column of the hotel's row. The id goes through Check_Eingaben
                    // before it is placed between single quotes. The mapping below reads each
                    // column by name, so a renamed or dropped column makes the indexer throw; the
                    // catch block then logs that exception and rethrows it.
                    DataTable Daten_Allgemein = oSqlFunctions.Get_DataFromDatabase("select * from HOTEL where HOTEL_ID='" + oFunctions.Check_Eingaben(sHotelId) + "'");
                    // Each row overwrites the same object. If several rows match, the last row's
                    // values win, and the two license lookups and the fallback rules run once for
                    // every row.
                    for (int i = 0; i < Daten_Allgemein.Rows.Count; i++)
                    {
                        // Every value first passes through Check_NullValues with a type tag, then
                        // is cast or converted. The unboxing cast to Guid throws
                        // InvalidCastException unless the returned object really is a Guid.
                        // Update_Allgemein later uses Id as the key of its protocol entry.
                        Allgemein_Temp.Id = (Guid)oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["ID"], "GUID");
                        // sHotelId is taken from the row, not from the parameter. Update_Allgemein
                        // later uses this field as the key of its WHERE clause, so an object read
                        // here updates the same row.
                        Allgemein_Temp.sHotelId = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // PASSWORT is read into the object but Update_Allgemein never writes it
                        // back. The object can carry it, but this class offers no way to change
                        // it.
                        Allgemein_Temp.sPasswort = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["PASSWORT"], "STRING").ToString();
                        Allgemein_Temp.sHotelname = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["HOTELNAME"], "STRING").ToString();
                        Allgemein_Temp.sAnsprechpartner = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["ANSPRECHPARTNER"], "STRING").ToString();
                        Allgemein_Temp.sStrasse = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["STRASSE"], "STRING").ToString();
                        Allgemein_Temp.sPlz = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["PLZ"], "STRING").ToString();
                        Allgemein_Temp.sOrt = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["ORT"], "STRING").ToString();
                        Allgemein_Temp.sTelefon = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["TELEFON"], "STRING").ToString();
                        Allgemein_Temp.sFax = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["FAX"], "STRING").ToString();
                        Allgemein_Temp.sEmail1 = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["EMAIL1"], "STRING").ToString();
                        Allgemein_Temp.sEmail2 = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["EMAIL2"], "STRING").ToString();
                        // Column and field names do not always match, which matters when adding a
                        // column. INTERNET maps to sHomepage, GPS to sGpsDaten, HINTERGRUNDBILD to
                        // sHintergrundgrafik, and ARRANGEMENT to bArrangements.
                        Allgemein_Temp.sHomepage = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["INTERNET"], "STRING").ToString();
                        // Enum fields are set by casting the returned integer straight to the enum
                        // type. No range check happens, so a stored number that matches no defined
                        // member still arrives as that raw number and does not fail.
                        Allgemein_Temp.enumAnzahlSterne = (Allgemein.EnumSterne)oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["ANZAHL_STERNE"], "INT");
                        // Only the GPS text is trimmed when read. Update_Allgemein trims it again
                        // on write, so surrounding spaces are removed on both paths.
                        // Get_Koordinaten reads the raw column instead, untrimmed.
                        Allgemein_Temp.sGpsDaten = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["GPS"], "STRING").ToString().Trim();
                        Allgemein_Temp.sLinkAgb = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["LINK_AGB"], "STRING").ToString();
                        Allgemein_Temp.sLinkBuchBed = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["LINK_BUCHUNGSBEDINGUNGEN"], "STRING").ToString();
                        Allgemein_Temp.sLinkDatenschutz = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["LINK_DATENSCHUTZ"], "STRING").ToString();
                        Allgemein_Temp.sLinkInfoblatt = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["LINK_INFORMATIONSBLATT"], "STRING").ToString();
                        Allgemein_Temp.sLinkStornobed = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["LINK_STORNOBEDINGUNGEN"], "STRING").ToString();
                        Allgemein_Temp.sLinkImpressum = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["LINK_IMPRESSUM"], "STRING").ToString();
                        // The image columns hold the payload text itself. The file name lives in a
                        // separate *_DATEINAME column. Update_Allgemein decodes the part after the
                        // base64 marker into a file under that name.
                        Allgemein_Temp.sHotelbild = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["HOTELBILD"], "STRING").ToString();
                        Allgemein_Temp.sHotelbildDateiname = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["HOTELBILD_DATEINAME"], "STRING").ToString();
                        Allgemein_Temp.sLogo = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["LOGO"], "STRING").ToString();
                        Allgemein_Temp.sLogoDateiname = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["LOGO_DATEINAME"], "STRING").ToString();
                        // HINTERGRUNDBILD has no matching file name column. It is stored and read
                        // back as text only, and Update_Allgemein writes no file for it.
                        Allgemein_Temp.sHintergrundgrafik = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["HINTERGRUNDBILD"], "STRING").ToString();
                        Allgemein_Temp.sIban = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["IBAN"], "STRING").ToString();
                        Allgemein_Temp.sBic = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["BIC"], "STRING").ToString();
                        // DESIGN_V5 is kept as a string, while DESIGN further down is read as the
                        // integer enum EnumDesign. The two are independent columns.
                        Allgemein_Temp.sDesignV5 = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["DESIGN_V5"], "STRING").ToString();
                        // LAND holds the EnumLand number. Check_Koordinaten works on the same
                        // enum, but GPSDATEN stores a two-letter code instead.
                        Allgemein_Temp.enumLand = (Allgemein.EnumLand)oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["LAND"], "INT");
                        Allgemein_Temp.enumWaehrung = (Allgemein.EnumWaehrung)oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["WAEHRUNG"], "INT");
                        Allgemein_Temp.enumSprache = (Allgemein.EnumSprache)oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["SPRACHE"], "INT");
                        Allgemein_Temp.enumZeitzone = (Allgemein.EnumZeitzone)oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["ZEITZONE"], "INT");
                        // The CLEO and IBE image pairs follow the same payload and file name
                        // scheme as HOTELBILD and LOGO. They are written to disk by the matching
                        // blocks in Update_Allgemein and cleared by Delete_Bild.
                        Allgemein_Temp.sHauptbildCleo = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["HAUPTBILD_CLEO"], "STRING").ToString();
                        Allgemein_Temp.sHauptbildCleoDateiname = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["HAUPTBILD_CLEO_DATEINAME"], "STRING").ToString();
                        Allgemein_Temp.sHauptbildIBE = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["HAUPTBILD_IBE"], "STRING").ToString();
                        Allgemein_Temp.sHauptbildIBEDateiname = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["HAUPTBILD_IBE_DATEINAME"], "STRING").ToString();
                        Allgemein_Temp.sResponsivesBildCleo = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RESPONSIVES_BILD_CLEO"], "STRING").ToString();
                        Allgemein_Temp.sResponsivesBildCleoDateiname = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RESPONSIVES_BILD_CLEO_DATEINAME"], "STRING").ToString();
                        Allgemein_Temp.sResponsivesBildIBE = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RESPONSIVES_BILD_IBE"], "STRING").ToString();
                        Allgemein_Temp.sResponsivesBildIBEDateiname = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RESPONSIVES_BILD_IBE_DATEINAME"], "STRING").ToString();
                        // Both price notes are read as they stand here. An empty value is replaced
                        // with a fixed text only after all columns have been read.
                        Allgemein_Temp.sPreisInfoDeutsch = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["PREISINFO_DEUTSCH"], "STRING").ToString();
                        Allgemein_Temp.sPreisInfoEnglisch = oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["PREISINFO_ENGLISCH"], "STRING").ToString();
                        // Boolean columns are read with the BOOL tag and then passed to
                        // Convert.ToBoolean. That call accepts a bool, a number (any nonzero value
                        // is true) or the text True or False in any letter case. Any other text
                        // throws FormatException.
                        Allgemein_Temp.bArrangements = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["ARRANGEMENT"], "BOOL"));
                        Allgemein_Temp.bStornierung = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["STORNIERUNG"], "BOOL"));
                        Allgemein_Temp.bNewsletter = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["NEWSLETTER"], "BOOL"));
                        Allgemein_Temp.bBezeichnungPersonen = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["BEZEICHNUNG_PERSONEN"], "BOOL"));
                        Allgemein_Temp.bOnePage = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["ONEPAGE"], "BOOL"));
                        // DAENISCH is read here as bDk. Insert_Allgemein writes false into this
                        // column for every new hotel.
                        Allgemein_Temp.bDk = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["DAENISCH"], "BOOL"));
                        Allgemein_Temp.bDe = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["DEUTSCH"], "BOOL"));
                        Allgemein_Temp.bEn = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["ENGLISCH"], "BOOL"));
                        Allgemein_Temp.bFr = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["FRANZOESISCH"], "BOOL"));
                        Allgemein_Temp.bIt = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["ITALIENISCH"], "BOOL"));
                        Allgemein_Temp.bNl = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["NIEDERLAENDISCH"], "BOOL"));
                        Allgemein_Temp.bPl = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["POLNISCH"], "BOOL"));
                        Allgemein_Temp.bEs = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["SPANISCH"], "BOOL"));
                        Allgemein_Temp.enumDesign = (Allgemein.EnumDesign)oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["DESIGN"], "INT");
                        // ZIMMER_PRO_BUCHUNGSVORGANG and ZIMMER_MELDUNG share the EnumZimmer type,
                        // so the same zero-to-eins fallback below is applied to both. The separate
                        // ZIMMER_MELDUNG_ANZEIGEN flag maps to bZimmerMeldung, not to
                        // enumZimmerMeldung.
                        Allgemein_Temp.enumZimmer = (Allgemein.EnumZimmer)oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["ZIMMER_PRO_BUCHUNGSVORGANG"], "INT");
                        Allgemein_Temp.enumZimmerMeldung = (Allgemein.EnumZimmer)oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["ZIMMER_MELDUNG"], "INT");
                        // The form fields come as triples: a visible flag (SB, from *_SICHTBAR), a
                        // mandatory flag (PF, from *_PFLICHTFELD) and a position index. The
                        // triples cover a base set, a GAST_ set and a RECHNUNG_ set. Every index
                        // read as 0 is raised to 1 after the mapping.
                        Allgemein_Temp.bAnredeSB = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["ANREDE_SICHTBAR"], "BOOL"));
                        Allgemein_Temp.bAnredePF = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["ANREDE_PFLICHTFELD"], "BOOL"));
                        Allgemein_Temp.iAnredeIndex = Convert.ToInt32(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["ANREDE_INDEX"], "INT"));
                        Allgemein_Temp.bTitelSB = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["TITEL_SICHTBAR"], "BOOL"));
                        Allgemein_Temp.bTitelPF = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["TITEL_PFLICHTFELD"], "BOOL"));
                        Allgemein_Temp.iTitelIndex = Convert.ToInt32(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["TITEL_INDEX"], "INT"));
                        Allgemein_Temp.bVornameSB = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["VORNAME_SICHTBAR"], "BOOL"));
                        Allgemein_Temp.bVornamePF = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["VORNAME_PFLICHTFELD"], "BOOL"));
                        Allgemein_Temp.iVornameIndex = Convert.ToInt32(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["VORNAME_INDEX"], "INT"));
                        Allgemein_Temp.bNachnameSB = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["NACHNAME_SICHTBAR"], "BOOL"));
                        Allgemein_Temp.bNachnamePF = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["NACHNAME_PFLICHTFELD"], "BOOL"));
                        Allgemein_Temp.iNachnameIndex = Convert.ToInt32(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["NACHNAME_INDEX"], "INT"));
                        Allgemein_Temp.bFirmaSB = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["FIRMA_SICHTBAR"], "BOOL"));
                        Allgemein_Temp.bFirmaPF = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["FIRMA_PFLICHTFELD"], "BOOL"));
                        Allgemein_Temp.iFirmaIndex = Convert.ToInt32(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["FIRMA_INDEX"], "INT"));
                        Allgemein_Temp.bStrasseSB = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["STRASSE_SICHTBAR"], "BOOL"));
                        Allgemein_Temp.bStrassePF = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["STRASSE_PFLICHTFELD"], "BOOL"));
                        Allgemein_Temp.iStrasseIndex = Convert.ToInt32(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["STRASSE_INDEX"], "INT"));
                        Allgemein_Temp.bPlzSB = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["PLZ_SICHTBAR"], "BOOL"));
                        Allgemein_Temp.bPlzPF = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["PLZ_PFLICHTFELD"], "BOOL"));
                        Allgemein_Temp.iPlzIndex = Convert.ToInt32(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["PLZ_INDEX"], "INT"));
                        Allgemein_Temp.bOrtSB = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["ORT_SICHTBAR"], "BOOL"));
                        Allgemein_Temp.bOrtPF = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["ORT_PFLICHTFELD"], "BOOL"));
                        Allgemein_Temp.iOrtIndex = Convert.ToInt32(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["ORT_INDEX"], "INT"));
                        Allgemein_Temp.bLandSB = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["LAND_SICHTBAR"], "BOOL"));
                        Allgemein_Temp.bLandPF = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["LAND_PFLICHTFELD"], "BOOL"));
                        Allgemein_Temp.iLandIndex = Convert.ToInt32(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["LAND_INDEX"], "INT"));
                        Allgemein_Temp.bTelefonSB = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["TELEFON_SICHTBAR"], "BOOL"));
                        Allgemein_Temp.bTelefonPF = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["TELEFON_PFLICHTFELD"], "BOOL"));
                        Allgemein_Temp.iTelefonIndex = Convert.ToInt32(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["TELEFON_INDEX"], "INT"));
                        Allgemein_Temp.bFaxSB = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["FAX_SICHTBAR"], "BOOL"));
                        Allgemein_Temp.bFaxPF = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["FAX_PFLICHTFELD"], "BOOL"));
                        Allgemein_Temp.iFaxIndex = Convert.ToInt32(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["FAX_INDEX"], "INT"));
                        Allgemein_Temp.bEmailSB = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["EMAIL_SICHTBAR"], "BOOL"));
                        Allgemein_Temp.bEmailPF = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["EMAIL_PFLICHTFELD"], "BOOL"));
                        Allgemein_Temp.iEmailIndex = Convert.ToInt32(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["EMAIL_INDEX"], "INT"));
                        // The GAST_ set has five triples: ANREDE, VORNAME, NACHNAME, EMAIL and
                        // GEBURTSDATUM. Insert_Allgemein numbers their indexes 1, 2, 3, 5 and 4.
                        Allgemein_Temp.bGastAnredeSB = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["GAST_ANREDE_SICHTBAR"], "BOOL"));
                        Allgemein_Temp.bGastAnredePF = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["GAST_ANREDE_PFLICHTFELD"], "BOOL"));
                        Allgemein_Temp.iGastAnredeIndex = Convert.ToInt32(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["GAST_ANREDE_INDEX"], "INT"));
                        Allgemein_Temp.bGastVornameSB = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["GAST_VORNAME_SICHTBAR"], "BOOL"));
                        Allgemein_Temp.bGastVornamePF = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["GAST_VORNAME_PFLICHTFELD"], "BOOL"));
                        Allgemein_Temp.iGastVornameIndex = Convert.ToInt32(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["GAST_VORNAME_INDEX"], "INT"));
                        Allgemein_Temp.bGastNachnameSB = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["GAST_NACHNAME_SICHTBAR"], "BOOL"));
                        Allgemein_Temp.bGastNachnamePF = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["GAST_NACHNAME_PFLICHTFELD"], "BOOL"));
                        Allgemein_Temp.iGastNachnameIndex = Convert.ToInt32(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["GAST_NACHNAME_INDEX"], "INT"));
                        Allgemein_Temp.bGastEmailSB = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["GAST_EMAIL_SICHTBAR"], "BOOL"));
                        Allgemein_Temp.bGastEmailPF = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["GAST_EMAIL_PFLICHTFELD"], "BOOL"));
                        Allgemein_Temp.iGastEmailIndex = Convert.ToInt32(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["GAST_EMAIL_INDEX"], "INT"));
                        Allgemein_Temp.bGastGeburtsdatumSB = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["GAST_GEBURTSDATUM_SICHTBAR"], "BOOL"));
                        Allgemein_Temp.bGastGeburtsdatumPF = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["GAST_GEBURTSDATUM_PFLICHTFELD"], "BOOL"));
                        Allgemein_Temp.iGastGeburtsdatumIndex = Convert.ToInt32(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["GAST_GEBURTSDATUM_INDEX"], "INT"));
                        // The RECHNUNG_ set has eight triples, from ANREDE to LAND.
                        // Insert_Allgemein numbers them 1 to 7 in column order, and
                        // RECHNUNG_LAND_INDEX gets 8.
                        Allgemein_Temp.bRechnungAnredeSB = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RECHNUNG_ANREDE_SICHTBAR"], "BOOL"));
                        Allgemein_Temp.bRechnungAnredePF = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RECHNUNG_ANREDE_PFLICHTFELD"], "BOOL"));
                        Allgemein_Temp.iRechnungAnredeIndex = Convert.ToInt32(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RECHNUNG_ANREDE_INDEX"], "INT"));
                        Allgemein_Temp.bRechnungVornameSB = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RECHNUNG_VORNAME_SICHTBAR"], "BOOL"));
                        Allgemein_Temp.bRechnungVornamePF = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RECHNUNG_VORNAME_PFLICHTFELD"], "BOOL"));
                        Allgemein_Temp.iRechnungVornameIndex = Convert.ToInt32(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RECHNUNG_VORNAME_INDEX"], "INT"));
                        Allgemein_Temp.bRechnungNachnameSB = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RECHNUNG_NACHNAME_SICHTBAR"], "BOOL"));
                        Allgemein_Temp.bRechnungNachnamePF = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RECHNUNG_NACHNAME_PFLICHTFELD"], "BOOL"));
                        Allgemein_Temp.iRechnungNachnameIndex = Convert.ToInt32(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RECHNUNG_NACHNAME_INDEX"], "INT"));
                        Allgemein_Temp.bRechnungFirmaSB = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RECHNUNG_FIRMA_SICHTBAR"], "BOOL"));
                        Allgemein_Temp.bRechnungFirmaPF = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RECHNUNG_FIRMA_PFLICHTFELD"], "BOOL"));
                        Allgemein_Temp.iRechnungFirmaIndex = Convert.ToInt32(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RECHNUNG_FIRMA_INDEX"], "INT"));
                        Allgemein_Temp.bRechnungStrasseSB = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RECHNUNG_STRASSE_SICHTBAR"], "BOOL"));
                        Allgemein_Temp.bRechnungStrassePF = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RECHNUNG_STRASSE_PFLICHTFELD"], "BOOL"));
                        Allgemein_Temp.iRechnungStrasseIndex = Convert.ToInt32(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RECHNUNG_STRASSE_INDEX"], "INT"));
                        Allgemein_Temp.bRechnungPlzSB = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RECHNUNG_PLZ_SICHTBAR"], "BOOL"));
                        Allgemein_Temp.bRechnungPlzPF = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RECHNUNG_PLZ_PFLICHTFELD"], "BOOL"));
                        Allgemein_Temp.iRechnungPlzIndex = Convert.ToInt32(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RECHNUNG_PLZ_INDEX"], "INT"));
                        Allgemein_Temp.bRechnungOrtSB = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RECHNUNG_ORT_SICHTBAR"], "BOOL"));
                        Allgemein_Temp.bRechnungOrtPF = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RECHNUNG_ORT_PFLICHTFELD"], "BOOL"));
                        Allgemein_Temp.iRechnungOrtIndex = Convert.ToInt32(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RECHNUNG_ORT_INDEX"], "INT"));
                        Allgemein_Temp.bRechnungLandSB = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RECHNUNG_LAND_SICHTBAR"], "BOOL"));
                        Allgemein_Temp.bRechnungLandPF = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RECHNUNG_LAND_PFLICHTFELD"], "BOOL"));
                        Allgemein_Temp.iRechnungLandIndex = Convert.ToInt32(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["RECHNUNG_LAND_INDEX"], "INT"));
                        // The booking rule enums follow. FRIST_NICHT_GARANTIERTE_BUCHUNG has a
                        // fallback for 0 below. BUCHUNGSGARANTIE can be overridden by the license
                        // check, whatever its stored value.
                        Allgemein_Temp.enumVBuchFrist = (Allgemein.EnumVorausbuchungsfrist)oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["VORAUSBUCHUNGSFRIST"], "INT");
                        Allgemein_Temp.enumFristNGarantBuchung = (Allgemein.EnumFristNichtGarantierteBuchung)oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["FRIST_NICHT_GARANTIERTE_BUCHUNG"], "INT");
                        Allgemein_Temp.enumBuchungsart = (Allgemein.EnumBuchungsart)oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["BUCHUNGSART"], "INT");
                        Allgemein_Temp.enumGarantie = (Allgemein.EnumBuchungsgarantie)oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["BUCHUNGSGARANTIE"], "INT");
                        // ANZAHLUNG_HOEHE is read as a double through the DOUBLE tag.
                        // Update_Allgemein writes it back with a dot as the decimal separator,
                        // whatever the server culture.
                        Allgemein_Temp.dAnzahlungHoehe = Convert.ToDouble(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["ANZAHLUNG_HOEHE"], "DOUBLE"));
                        // ANZAHLUNG_ART also gets a fallback below: a stored 0 becomes Euro.
                        Allgemein_Temp.enumAnzahlungArt = (Allgemein.EnumAnzahlungArt)oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["ANZAHLUNG_ART"], "INT");
                        Allgemein_Temp.enumKomplettauslastung = (Allgemein.EnumKomplettauslastung)oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["KOMPLETTAUSLASTUNG"], "INT");
                        Allgemein_Temp.enumSortierung = (Allgemein.EnumSortierung)oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["SORTIERUNG"], "INT");
                        Allgemein_Temp.bBestaetigungGast = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["BESTAETIGUNG_GAST"], "BOOL"));
                        Allgemein_Temp.bBestaetigungHotel = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["BESTAETIGUNG_HOTEL"], "BOOL"));
                        Allgemein_Temp.bBestaetigungGastHotel = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["BESTAETIGUNG_GASTHOTEL"], "BOOL"));
                        Allgemein_Temp.bZimmerMeldung = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["ZIMMER_MELDUNG_ANZEIGEN"], "BOOL"));
                        // The nine KK_ flags, one per card scheme, are returned exactly as stored.
                        // They do not depend on the KREDITKARTEN license that is checked after the
                        // mapping.
                        Allgemein_Temp.bKK_AmericanExpress = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["KK_AMERICANEXPRESS"], "BOOL"));
                        Allgemein_Temp.bKK_Bancontact = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["KK_BANCONTACT"], "BOOL"));
                        Allgemein_Temp.bKK_DinersClub = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["KK_DINERSCLUB"], "BOOL"));
                        Allgemein_Temp.bKK_Discover = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["KK_DISCOVER"], "BOOL"));
                        Allgemein_Temp.bKK_Jcb = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["KK_JCB"], "BOOL"));
                        Allgemein_Temp.bKK_Maestro = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["KK_MAESTRO"], "BOOL"));
                        Allgemein_Temp.bKK_Mastercard = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["KK_MASTERCARD"], "BOOL"));
                        Allgemein_Temp.bKK_UnionPay = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["KK_UNIONPAY"], "BOOL"));
                        Allgemein_Temp.bKK_Visa = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["KK_VISA"], "BOOL"));
                        // The remaining flags map one to one. Note that KATEGORIE_AUSGEBUCHT_EMAIL
                        // maps to bEmailKategorieAusgebucht, with the words in a different order.
                        Allgemein_Temp.bNurAnfragen = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["NUR_ANFRAGEN"], "BOOL"));
                        Allgemein_Temp.bEmailKategorieAusgebucht = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["KATEGORIE_AUSGEBUCHT_EMAIL"], "BOOL"));
                        // REIHENFOLGE_BUCHUNGSVORGANG is cast to its enum with no fallback. A
                        // stored 0 stays 0, which is also the value Insert_Allgemein writes for
                        // new hotels.
                        Allgemein_Temp.enumReihenfolgeBuchungsvorgang = (Allgemein.EnumReihenfolgeBuchungsvorgang)oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["REIHENFOLGE_BUCHUNGSVORGANG"], "INT");
                        Allgemein_Temp.bAngebotdetailsImmerAnzeigen = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["ANGEBOT_DETAILS_IMMER_ANZEIGEN"], "BOOL"));
                        Allgemein_Temp.bWetterAusblenden = Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Allgemein.Rows[i]["WETTER_AUSBLENDEN"], "BOOL"));

                        //Lizenzen
                        Allgemein_Temp.bLizenzGarantie = oFunctions.Check_Lizenz(sHotelId, "KREDITKARTEN");
                        // The license flags do not come from the HOTEL row. Check_Lizenz is called
                        // on every read, so both flags reflect the license data at call time.
                        // bLizenzGarantie was filled just above from the KREDITKARTEN license.
                        Allgemein_Temp.bLizenzOnePage = oFunctions.Check_Lizenz(sHotelId, "ONEPAGE");

                        // Without the KREDITKARTEN license the guarantee is forced to Anzahlung,
                        // whatever the row says. Only the returned object changes here, not the
                        // database. If that object is later passed to Update_Allgemein, Anzahlung
                        // is written back into BUCHUNGSGARANTIE.
                        if (!Allgemein_Temp.bLizenzGarantie && Allgemein_Temp.enumGarantie != Allgemein.EnumBuchungsgarantie.Anzahlung)
                        {
                            Allgemein_Temp.enumGarantie = Allgemein.EnumBuchungsgarantie.Anzahlung;
                        }

                        //Standardwerte
                        if ((int)Allgemein_Temp.enumFristNGarantBuchung == 0)
                        {
                            // A stored 0 for the deadline of unguaranteed bookings is replaced by
                            // Bis18. Any other number, including one that matches no enum member,
                            // is kept as it is.
                            Allgemein_Temp.enumFristNGarantBuchung = Allgemein.EnumFristNichtGarantierteBuchung.Bis18;
                        }

                        if ((int)Allgemein_Temp.enumAnzahlungArt == 0)
                        {
                            // A deposit type of 0 becomes Euro. ANZAHLUNG_HOEHE itself is left
                            // unchanged.
                            Allgemein_Temp.enumAnzahlungArt = Allgemein.EnumAnzahlungArt.Euro;
                        }

                        if ((int)Allgemein_Temp.enumZimmer == 0)
                        {
                            // A room count enum of 0 becomes eins. The next check applies the same
                            // rule to enumZimmerMeldung, which shares the EnumZimmer type.
                            Allgemein_Temp.enumZimmer = Allgemein.EnumZimmer.eins;
                        }

                        if ((int)Allgemein_Temp.enumZimmerMeldung == 0)
                        {
                            Allgemein_Temp.enumZimmerMeldung = Allgemein.EnumZimmer.eins;
                        }

                        // Position indexes of 0 are raised to 1, and this repeats for all 25 index
                        // fields read above. Negative values pass unchanged. Several fields can
                        // therefore end up at 1 together. Example: a row with ANREDE_INDEX 0,
                        // EMAIL_INDEX 0 and TITEL_INDEX 2 returns 1, 1 and 2, so the indexes are
                        // not unique after this step.
                        if (Allgemein_Temp.iAnredeIndex == 0)
                        {
                            Allgemein_Temp.iAnredeIndex = 1;
                        }
                        if (Allgemein_Temp.iEmailIndex == 0)
                        {
                            Allgemein_Temp.iEmailIndex = 1;
                        }
                        if (Allgemein_Temp.iFaxIndex == 0)
                        {
                            Allgemein_Temp.iFaxIndex = 1;
                        }
                        if (Allgemein_Temp.iFirmaIndex == 0)
                        {
                            Allgemein_Temp.iFirmaIndex = 1;
                        }
                        // The GAST_ indexes follow the same rule. Here GAST_GEBURTSDATUM_INDEX
                        // comes before GAST_NACHNAME_INDEX, but the order of these checks has no
                        // effect on the result.
                        if (Allgemein_Temp.iGastAnredeIndex == 0)
                        {
                            Allgemein_Temp.iGastAnredeIndex = 1;
                        }
                        if (Allgemein_Temp.iGastGeburtsdatumIndex == 0)
                        {
                            Allgemein_Temp.iGastGeburtsdatumIndex = 1;
                        }
                        if (Allgemein_Temp.iGastNachnameIndex == 0)
                        {
                            Allgemein_Temp.iGastNachnameIndex = 1;
                        }
                        if (Allgemein_Temp.iGastVornameIndex == 0)
                        {
                            Allgemein_Temp.iGastVornameIndex = 1;
                        }
                        if (Allgemein_Temp.iGastEmailIndex == 0)
                        {
                            Allgemein_Temp.iGastEmailIndex = 1;
                        }
                        if (Allgemein_Temp.iLandIndex == 0)
                        {
                            Allgemein_Temp.iLandIndex = 1;
                        }
                        if (Allgemein_Temp.iNachnameIndex == 0)
                        {
                            Allgemein_Temp.iNachnameIndex = 1;
                        }
                        if (Allgemein_Temp.iOrtIndex == 0)
                        {
                            Allgemein_Temp.iOrtIndex = 1;
                        }
                        if (Allgemein_Temp.iPlzIndex == 0)
                        {
                            Allgemein_Temp.iPlzIndex = 1;
                        }
                        // The RECHNUNG_ indexes get the same 0-to-1 rule, including
                        // RECHNUNG_LAND_INDEX, which is read last among the RECHNUNG_ triples.
                        if (Allgemein_Temp.iRechnungAnredeIndex == 0)
                        {
                            Allgemein_Temp.iRechnungAnredeIndex = 1;
                        }
                        if (Allgemein_Temp.iRechnungFirmaIndex == 0)
                        {
                            Allgemein_Temp.iRechnungFirmaIndex = 1;
                        }
                        if (Allgemein_Temp.iRechnungNachnameIndex == 0)
                        {
                            Allgemein_Temp.iRechnungNachnameIndex = 1;
                        }
                        if (Allgemein_Temp.iRechnungOrtIndex == 0)
                        {
                            Allgemein_Temp.iRechnungOrtIndex = 1;
                        }
                        if (Allgemein_Temp.iRechnungLandIndex == 0)
                        {
                            Allgemein_Temp.iRechnungLandIndex = 1;
                        }
                        if (Allgemein_Temp.iRechnungPlzIndex == 0)
                        {
                            Allgemein_Temp.iRechnungPlzIndex = 1;
                        }
                        if (Allgemein_Temp.iRechnungStrasseIndex == 0)
                        {
                            Allgemein_Temp.iRechnungStrasseIndex = 1;
                        }
                        if (Allgemein_Temp.iRechnungVornameIndex == 0)
                        {
                            Allgemein_Temp.iRechnungVornameIndex = 1;
                        }
                        if (Allgemein_Temp.iStrasseIndex == 0)
                        {
                            Allgemein_Temp.iStrasseIndex = 1;
                        }
                        if (Allgemein_Temp.iTelefonIndex == 0)
                        {
                            Allgemein_Temp.iTelefonIndex = 1;
                        }
                        if (Allgemein_Temp.iTitelIndex == 0)
                        {
                            Allgemein_Temp.iTitelIndex = 1;
                        }
                        if (Allgemein_Temp.iVornameIndex == 0)
                        {
                            Allgemein_Temp.iVornameIndex = 1;
                        }
                        // An empty German price note falls back to the fixed text that
                        // Insert_Allgemein also writes into new rows. A row whose note was cleared
                        // to empty therefore reads back the same as a fresh one. A note of only
                        // spaces is not empty and is kept.
                        if (Allgemein_Temp.sPreisInfoDeutsch == "")
                        {
                            Allgemein_Temp.sPreisInfoDeutsch = "Preisangabe inkl. aller Steuern und Gebühren";
                        }
                        // Same fallback for the English note, with the English text that
                        // Insert_Allgemein uses.
                        if (Allgemein_Temp.sPreisInfoEnglisch == "")
                        {
                            Allgemein_Temp.sPreisInfoEnglisch = "Prices incl. all taxes and fees";
                        }
                    }
                }

                // Returned even when no row matched. Callers can recognise that case only by the
                // default field values, because no exception is raised.
                return Allgemein_Temp;
            }
            catch (Exception ex)
            {
                // Logged with the hotel id as given. The bare throw then rethrows the exception
                // with its stack trace intact.
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Gibt die Datentabelle des Allgemein Businesslayers zurück
        /// </summary>
        /// <param name="sHotelId">Hotel-ID</param>
        /// <param name="sSpalten">abzufragende Spalten</param>
        public DataTable Get_AllgemeinDataTable(string sHotelId, string sSpalten)
        {
            Functions oFunctions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();

            try
            {
                // The table starts empty, so a null hotel id still reaches the one-empty-row rule
                // below. It skips both the column check and the query.
                DataTable Daten_Allgemein = new DataTable();

                if (sHotelId != null)
                {
                    // sSpalten goes into the select list as it stands, so it may contain only
                    // letters, digits, underscores, commas, dots, asterisks and whitespace. Null
                    // or empty input fails because the pattern needs at least one character.
                    // Example: "HOTELNAME, WAEHRUNG" passes, while "HOTELNAME;" throws
                    // ArgumentException, which the catch logs and rethrows.
                    if (!Regex.IsMatch(sSpalten ?? "", @"^[A-Za-z0-9_,\.\*\s]+$"))
                    {
                        throw new ArgumentException("Ungültige Spaltenangabe", "sSpalten");
                    }
                    // Only the id goes through Check_Eingaben. The column list relies on the
                    // pattern check above, and a pattern-valid but unknown column name fails in
                    // the database.
                    Daten_Allgemein = oSqlFunctions.Get_DataFromDatabase("select " + sSpalten + " from HOTEL where HOTEL_ID='" + oFunctions.Check_Eingaben(sHotelId) + "'");
                }
                // The caller always gets at least one row. When nothing matched, an empty row is
                // added; its columns, if any, read as DBNull. With a null id the table has no
                // columns at all, so Rows[0] exists but has no field to index.
                if (Daten_Allgemein.Rows.Count == 0)
                {
                    Daten_Allgemein.Rows.Add();
                }

                // Returns the table filled by the query, or the table with the single empty row.
                return Daten_Allgemein;
            }
            catch (Exception ex)
            {
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Gibt Währung des Hotels zurück
        /// </summary>
        /// <param name="sHotelId">Hotel-ID</param>
        public Allgemein.EnumWaehrung Get_Waehrung(string sHotelId)
        {
            Functions oFunctions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();

            try
            {
                // A fresh empty table, so the row count check below is skipped cleanly when the id
                // is null.
                DataTable Allgemein_Temp = new DataTable();

                if (sHotelId != null)
                {
                    // Fetches only the WAEHRUNG column, not the full row that Get_Allgemein loads
                    // and maps.
                    Allgemein_Temp = oSqlFunctions.Get_DataFromDatabase("select WAEHRUNG from HOTEL where HOTEL_ID='" + oFunctions.Check_Eingaben(sHotelId) + "'");

                    if (Allgemein_Temp.Rows.Count > 0)
                    {
                        // The first row decides. The stored integer is cast to EnumWaehrung
                        // without a range check. Unlike Get_Allgemein, no license check and no
                        // fallback value apply here.
                        return (Allgemein.EnumWaehrung)oFunctions.Check_NullValues(Allgemein_Temp.Rows[0]["WAEHRUNG"], "INT");
                    }
                }

                // A null id and a hotel with no row both return Euro, not an exception. Callers
                // therefore cannot tell a missing hotel from one that is set to Euro.
                return Allgemein.EnumWaehrung.Euro;
            }
            catch (Exception ex)
            {
                // Database and conversion errors are logged with the hotel id and rethrown to the
                // caller.
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// führt insert in Allgemein Datenbank aus
        /// </summary>
        public bool Insert_Allgemein(string sHotelId, string sHotelname, string sPasswort, string sStrasse, string sPlz,
            string sOrt, string sGps, string sEmail, Allgemein.EnumLand enumLand, string sBenutzername, bool bBestaetigung,
            string sHomepage, string sTelefon)
        {
            Functions oFunctions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();
            // Both locals are declared outside the try. The result flag can then be set in either
            // branch and returned after them.
            string sql;
            bool bool_LocalRessource;

            try
            {
                // A blank GPS value, such as "   ", is stored as an empty string. A non-blank
                // value is kept untrimmed.
                if (String.IsNullOrWhiteSpace(sGps))
                {
                    sGps = "";
                }
                // The user name is written twice, as ERFASST_VON and GEAENDERT_VON, so this one
                // normalisation covers both columns.
                if (String.IsNullOrWhiteSpace(sBenutzername))
                {
                    sBenutzername = "";
                }

                // The column list and the values list below match only by position. Adding,
                // removing or reordering a column means editing both in step. If the two counts
                // differ, the database rejects the statement, and the catch turns that into false.
                sql = "insert HOTEL " +
                    "(ID, HOTEL_ID, PASSWORT, HOTELNAME, ANSPRECHPARTNER, " +
                    "STRASSE, PLZ, ORT, LAND, TELEFON, FAX, EMAIL1, EMAIL2, " +
                    "INTERNET, ANZAHL_STERNE, GPS, HOTELBILD, HOTELBILD_DATEINAME, " +
                    "LOGO, LOGO_DATEINAME, HINTERGRUNDBILD, WAEHRUNG, SPRACHE, ZEITZONE, " +
                    "ARRANGEMENT, STORNIERUNG, NEWSLETTER, DEUTSCH, ENGLISCH, FRANZOESISCH, " +
                    "ITALIENISCH, NIEDERLAENDISCH, POLNISCH, SPANISCH, " +
                    "ZIMMER_PRO_BUCHUNGSVORGANG, ANREDE_SICHTBAR, ANREDE_PFLICHTFELD, " +
                    "TITEL_SICHTBAR, TITEL_PFLICHTFELD, VORNAME_SICHTBAR, VORNAME_PFLICHTFELD, " +
                    "NACHNAME_SICHTBAR, NACHNAME_PFLICHTFELD, FIRMA_SICHTBAR, FIRMA_PFLICHTFELD, " +
                    "STRASSE_SICHTBAR, STRASSE_PFLICHTFELD, PLZ_SICHTBAR, PLZ_PFLICHTFELD, " +
                    "ORT_SICHTBAR, ORT_PFLICHTFELD, TELEFON_SICHTBAR, TELEFON_PFLICHTFELD, " +
                    "FAX_SICHTBAR, FAX_PFLICHTFELD, EMAIL_SICHTBAR, EMAIL_PFLICHTFELD, VORAUSBUCHUNGSFRIST, " +
                    "FRIST_NICHT_GARANTIERTE_BUCHUNG, BUCHUNGSART, BUCHUNGSGARANTIE, " +
                    "ANZAHLUNG_HOEHE, ANZAHLUNG_ART, KOMPLETTAUSLASTUNG, SORTIERUNG, LINK_AGB, " +
                    "LINK_IMPRESSUM, LINK_BUCHUNGSBEDINGUNGEN, ZIMMER_MELDUNG, LAND_SICHTBAR, LAND_PFLICHTFELD, " +
                    "LINK_DATENSCHUTZ, LINK_INFORMATIONSBLATT, LINK_STORNOBEDINGUNGEN, " +
                    "BESTAETIGUNG_HOTEL, BESTAETIGUNG_GAST, ZIMMER_MELDUNG_ANZEIGEN, BESTAETIGUNG_GASTHOTEL, IBAN, BIC, DAENISCH, " +
                    "GAST_ANREDE_SICHTBAR, GAST_ANREDE_PFLICHTFELD, GAST_VORNAME_SICHTBAR, GAST_VORNAME_PFLICHTFELD, " +
                    "GAST_NACHNAME_SICHTBAR, GAST_NACHNAME_PFLICHTFELD, GAST_GEBURTSDATUM_SICHTBAR, GAST_GEBURTSDATUM_PFLICHTFELD, " +
                    "KK_AMERICANEXPRESS, KK_BANCONTACT, KK_DINERSCLUB, KK_DISCOVER, KK_JCB, KK_MAESTRO, KK_MASTERCARD, KK_UNIONPAY, KK_VISA, " +
                    "NUR_ANFRAGEN, " +
                    " DESIGN, ONEPAGE, KATEGORIE_AUSGEBUCHT_EMAIL, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM, " +
                    "RECHNUNG_ANREDE_SICHTBAR, RECHNUNG_ANREDE_PFLICHTFELD, RECHNUNG_VORNAME_SICHTBAR, RECHNUNG_VORNAME_PFLICHTFELD, " +
                    "RECHNUNG_NACHNAME_SICHTBAR, RECHNUNG_NACHNAME_PFLICHTFELD, RECHNUNG_FIRMA_SICHTBAR, RECHNUNG_FIRMA_PFLICHTFELD, " +
                    "RECHNUNG_STRASSE_SICHTBAR, RECHNUNG_STRASSE_PFLICHTFELD, RECHNUNG_PLZ_SICHTBAR, RECHNUNG_PLZ_PFLICHTFELD, " +
                    "RECHNUNG_ORT_SICHTBAR, RECHNUNG_ORT_PFLICHTFELD, REIHENFOLGE_BUCHUNGSVORGANG, " +
                    "DESIGN_V5, ANREDE_INDEX, TITEL_INDEX, VORNAME_INDEX, NACHNAME_INDEX, FIRMA_INDEX, STRASSE_INDEX, PLZ_INDEX, " +
                    "ORT_INDEX, LAND_INDEX, TELEFON_INDEX, FAX_INDEX, EMAIL_INDEX, GAST_ANREDE_INDEX, GAST_VORNAME_INDEX, GAST_NACHNAME_INDEX, " +
                    "GAST_GEBURTSDATUM_INDEX, RECHNUNG_ANREDE_INDEX, RECHNUNG_VORNAME_INDEX, RECHNUNG_NACHNAME_INDEX, " +
                    "RECHNUNG_FIRMA_INDEX, RECHNUNG_STRASSE_INDEX, RECHNUNG_PLZ_INDEX, RECHNUNG_ORT_INDEX, " +
                    "GAST_EMAIL_SICHTBAR, GAST_EMAIL_PFLICHTFELD, GAST_EMAIL_INDEX, RECHNUNG_LAND_SICHTBAR, RECHNUNG_LAND_PFLICHTFELD, RECHNUNG_LAND_INDEX, " +
                    "HAUPTBILD_IBE, HAUPTBILD_IBE_DATEINAME, RESPONSIVES_BILD_IBE, RESPONSIVES_BILD_IBE_DATEINAME, " +
                    "HAUPTBILD_CLEO, HAUPTBILD_CLEO_DATEINAME, RESPONSIVES_BILD_CLEO, RESPONSIVES_BILD_CLEO_DATEINAME, " +
                    "ANGEBOT_DETAILS_IMMER_ANZEIGEN, WETTER_AUSBLENDEN, PREISINFO_DEUTSCH, PREISINFO_ENGLISCH, BEZEICHNUNG_PERSONEN" +
                    ") values('";
                // ID gets a fresh Guid, separate from HOTEL_ID, which is the caller's id;
                // ANSPRECHPARTNER follows HOTELNAME as an empty literal. Booleans are concatenated
                // and land as 'True' or 'False' text, and numbers also go in as quoted text. The
                // index columns start numbered per group: base 1 to 12, GAST_ 1 to 5, RECHNUNG_ 1
                // to 8. Both price notes get the same texts that Get_Allgemein uses as its
                // fallback.
                sql = sql + System.Guid.NewGuid().ToString() + "', '" + oFunctions.Check_Eingaben(sHotelId) + "', '" + oFunctions.Check_Eingaben(sPasswort) +
                    "', '" + oFunctions.Check_Eingaben(sHotelname) + "', '', '" + oFunctions.Check_Eingaben(sStrasse) + "', '" + oFunctions.Check_Eingaben(sPlz) + "', '" + oFunctions.Check_Eingaben(sOrt) + "', '" + (int)enumLand + "', '" + oFunctions.Check_Eingaben(sTelefon) + "', " +
                    "'', '" + oFunctions.Check_Eingaben(sEmail) + "', '', '" + oFunctions.Check_Eingaben(sHomepage) + "', '" + 0 + "', '" + oFunctions.Check_Eingaben(sGps) +
                    "', '', '', '', '', '', '" + 0 + "', '" + 0 + "', '" + 14 + "', " +
                    "'" + true + "', '" + true + "', '" + false + "', '" + true + "', '" + true + "', '" + false + "', '" + false + "', '" + false + "', '" + false + "', '" + false + "', " +
                    "'" + 1 + "', " +
                    "'" + true + "', '" + true + "', '" + false + "', '" + false + "', '" + true + "', '" + true + "', '" + true + "', '" + true + "', " +
                    "'" + false + "', '" + false + "', '" + true + "', '" + true + "', '" + true + "', '" + true + "', '" + true + "', '" + true + "', " +
                    "'" + false + "', '" + false + "', '" + false + "', '" + false + "', '" + true + "', '" + true + "', " +
                    "'" + 17 + "', '" + 9 + "', '" + 0 + "', '" + 1 + "', '" + 0 + "', '" + 2 + "', '" + 2 + "', '" + 0 + "', " +
                    "'', '', '', '" + 3 + "', '" + false + "', '" + false + "', '', '', '', " +
                    "'" + true + "', '" + true + "', '" + false + "', '" + false + "', '', '', " +
                    "'" + false + "', '" + true + "', '" + false + "', '" + true + "', '" + false + "', '" + true + "', '" + false + "', '" + true + "', '" + false + "', " +
                    "'" + false + "', '" + false + "', '" + false + "', '" + false + "', '" + false + "', '" + false + "', '" + false + "', '" + false + "', " +
                    "'" + false + "', '" + false + "', " +
                    "'" + 0 + "', '" + false + "', '" + true + "', " +
                    "'" + oFunctions.Check_Eingaben(sBenutzername) + "', '" + DateTime.Now.ToString() + "', '" + oFunctions.Check_Eingaben(sBenutzername) + "', '" + DateTime.Now.ToString() + "', " +
                    "'" + false + "', '" + false + "', '" + false + "', '" + false + "', '" + false + "', '" + false + "', " +
                    "'" + false + "', '" + false + "', '" + false + "', '" + false + "', '" + false + "', '" + false + "', '" + false + "', '" + false + "', " +
                    "'" + 0 + "', " +
                    "'', '1', '2', '3', '4', '5', '6', '7', '8', '9', '10', '11', '12', '1', " +
                    "'2', '3', '4', '1', '2', '3', '4', '5', '6', '7', '" + false + "', '" + false + "', " +
                    "'5', '" + false + "', '" + false + "', '8', '', '', '', '', '', '', '', '', '" + false + "', '" + false + "', 'Preisangabe inkl. aller Steuern und Gebühren', 'Prices incl. all taxes and fees', '" + false + "')";
                // The whole row is written by one call, before anything else happens. If it fails,
                // no hotel data is written and both follow-up steps are skipped. The two date
                // values come from DateTime.Now.ToString(), so their text format follows the
                // server culture.
                oSqlFunctions.Save_DataToDatabase(sql);

                // The welcome mail goes out only after the row is saved. Send_Bestaetigung
                // rethrows its errors, so a mail failure reaches the catch below: the method
                // returns false although the HOTEL row exists, and Check_Koordinaten is skipped.
                Send_Bestaetigung(sHotelId, sPasswort, sEmail, enumLand, bBestaetigung);
                // Makes sure a GPSDATEN row exists for the town name. Functions.Get_Koordinaten is
                // asked only when no row for that name is stored yet.
                Check_Koordinaten(sOrt, enumLand);

                // Set to true only after the insert, the mail step and the coordinate step have
                // all finished without an exception.
                bool_LocalRessource = true;
            }
            catch (Exception ex)
            {
                // Errors are logged and turned into a false return instead of being rethrown. This
                // is the only failure signal a caller of Insert_Allgemein receives.
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                bool_LocalRessource = false;
            }

            return bool_LocalRessource;
        }

        /// <summary>
        /// liest die Koordinaten eines Hotels aus der Datenbank
        /// </summary>
        /// <param name="sHotelId">Hotel-ID</param>
        public List<string> Get_Koordinaten(string sHotelId)
        {
            Functions oFunctions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();

            try
            {
                // The list stays empty unless a usable pair is found. null is returned only after
                // an exception. Callers must therefore handle three outcomes: two entries, an
                // empty list, or null.
                List<string> Daten_Gps = new List<string>();

                //voller GPS-Wert
                DataTable Daten = oSqlFunctions.Get_DataFromDatabase("select GPS from HOTEL where HOTEL_ID='" + oFunctions.Check_Eingaben(sHotelId) + "'");
                // Covers both a null table and a hotel without a row. Either case returns the
                // empty list.
                if (Daten != null && Daten.Rows.Count > 0)
                {
                    // Reads the raw GPS column, without the trimming that Get_Allgemein applies to
                    // sGpsDaten.
                    string sGPSGesamt = oFunctions.Check_NullValues(Daten.Rows[0]["GPS"], "STRING").ToString();

                    // Blank or whitespace-only values give the empty list.
                    if (!String.IsNullOrWhiteSpace(sGPSGesamt))
                    {

                        if (!sGPSGesamt.Contains(","))
                        {
                            string[] sGpsSplit = sGPSGesamt.Split('.');
                            if (sGpsSplit.Length >= 4)
                            {
                                sGPSGesamt = sGpsSplit[0] + "." + sGpsSplit[1] + "," + sGpsSplit[2] + "." + sGpsSplit[3];
                            }
                        }
                        // IndexOf > 0 rejects both a missing comma (-1) and a leading comma (0).
                        // The split happens at the first comma: "48.137, 11.575" gives "48.137"
                        // and "11.575". Only the second part is trimmed, so "48.137 ,11.575" keeps
                        // the space at the end of the first entry.
                        if (sGPSGesamt.IndexOf(',') > 0)
                        {
                            Daten_Gps.Add(sGPSGesamt.Substring(0, sGPSGesamt.IndexOf(',')));
                            Daten_Gps.Add((sGPSGesamt.Substring(sGPSGesamt.IndexOf(',') + 1)).Trim());
                        }
                    }
                }

                // Entry 0 holds the text before the comma and entry 1 the text after it. Neither
                // is parsed as a number.
                return Daten_Gps;
            }
            catch (Exception ex)
            {
                // Unlike the other readers in this class, an error here is logged and answered
                // with null instead of being rethrown.
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// prüft ob noch Koordinaten für den Ort vorliegen, wenn nicht wird der Webservice aufgerufen
        /// </summary>
        /// <param name="sOrt">Ort des Hotels</param>
        /// <param name="enumLand">Land des Hotels</param>
        private void Check_Koordinaten(string sOrt, Allgemein.EnumLand enumLand)
        {
            // Called only from Insert_Allgemein. It logs nothing itself and its catch only
            // rethrows, so Insert_Allgemein logs any failure and reports it as false.
            Functions oFunctions = new Functions();

            try
            {
                // Created inside the try, unlike the other methods here. That makes no difference,
                // since the catch uses only the bare rethrow.
                SqlFunctions oSqlFunctions = new SqlFunctions();
                // The lookup matches the town name only, not the country. Once a name is stored
                // for one country, the same name in another country finds that row and triggers no
                // new lookup.
                DataTable oDaten_Gps = oSqlFunctions.Get_DataFromDatabase("select LATITUDE, LONGITUDE from GPSDATEN where ORT='" + oFunctions.Check_Eingaben(sOrt) + "'");

                // Coordinates are fetched and stored only when no row matches the name. When a row
                // exists, the method does nothing further.
                if (oDaten_Gps.Rows.Count == 0)
                {
                    // All three values start empty and are passed by reference to Get_Koordinaten
                    // below, so that call can fill the coordinates and may also change sLand.
                    string sLatitude = "";
                    string sLongitude = "";
                    string sLand = "";

                    // Maps the enum member to the two-letter code string used for the coordinate
                    // lookup and for the LAND column of GPSDATEN. A member with no case here, or a
                    // number outside the enum, leaves sLand empty, and the lookup runs without a
                    // country code.
                    switch (enumLand)
                    {
                        case Allgemein.EnumLand.Afghanistan:
                            sLand = "AF";
                            break;
                        case Allgemein.EnumLand.Aegypten:
                            sLand = "EG";
                            break;
                        case Allgemein.EnumLand.Albanien:
                            sLand = "AL";
                            break;
                        case Allgemein.EnumLand.Algerien:
                            sLand = "DZ";
                            break;
                        case Allgemein.EnumLand.AmerikanischSamoa:
                            sLand = "AS";
                            break;
                        case Allgemein.EnumLand.AmerikanischeJungferninseln:
                            sLand = "VI";
                            break;
                        case Allgemein.EnumLand.Andorra:
                            sLand = "AD";
                            break;
                        case Allgemein.EnumLand.Angola:
                            sLand = "AO";
                            break;
                        case Allgemein.EnumLand.Anguilla:
                            sLand = "AI";
                            break;
                        case Allgemein.EnumLand.Antarktika:
                            sLand = "AQ";
                            break;
                        case Allgemein.EnumLand.AntiguaBarbuda:
                            sLand = "AG";
                            break;
                        case Allgemein.EnumLand.Aequatorialguinea:
                            sLand = "GQ";
                            break;
                        case Allgemein.EnumLand.Argentinien:
                            sLand = "AR";
                            break;
                        case Allgemein.EnumLand.Armenien:
                            sLand = "AM";
                            break;
                        case Allgemein.EnumLand.Aruba:
                            sLand = "AW";
                            break;
                        case Allgemein.EnumLand.Aserbaidschan:
                            sLand = "AZ";
                            break;
                        case Allgemein.EnumLand.Aethiopien:
                            sLand = "ET";
                            break;
                        case Allgemein.EnumLand.Australien:
                            sLand = "AU";
                            break;
                        case Allgemein.EnumLand.Bahamas:
                            sLand = "BS";
                            break;
                        case Allgemein.EnumLand.Bahrain:
                            sLand = "BH";
                            break;
                        case Allgemein.EnumLand.Bangladesch:
                            sLand = "BD";
                            break;
                        case Allgemein.EnumLand.Barbados:
                            sLand = "BB";
                            break;
                        case Allgemein.EnumLand.Belarus:
                            sLand = "BY";
                            break;
                        case Allgemein.EnumLand.Belgien:
                            sLand = "BE";
                            break;
                        case Allgemein.EnumLand.Belize:
                            sLand = "BZ";
                            break;
                        case Allgemein.EnumLand.Benin:
                            sLand = "BJ";
                            break;
                        case Allgemein.EnumLand.Bermuda:
                            sLand = "BM";
                            break;
                        case Allgemein.EnumLand.Bhutan:
                            sLand = "BT";
                            break;
                        case Allgemein.EnumLand.Bolivien:
                            sLand = "BO";
                            break;
                        case Allgemein.EnumLand.BosnienHerzogowina:
                            sLand = "BA";
                            break;
                        case Allgemein.EnumLand.Botswana:
                            sLand = "BW";
                            break;
                        case Allgemein.EnumLand.Brasilien:
                            sLand = "BR";
                            break;
                        case Allgemein.EnumLand.BritischeJungferninseln:
                            sLand = "VG";
                            break;
                        case Allgemein.EnumLand.BritischesTerritoriumIndischerOzean:
                            sLand = "IO";
                            break;
                        case Allgemein.EnumLand.BruneiDarussalam:
                            sLand = "BN";
                            break;
                        case Allgemein.EnumLand.Bulgarien:
                            sLand = "BG";
                            break;
                        case Allgemein.EnumLand.BurkinaFaso:
                            sLand = "BF";
                            break;
                        case Allgemein.EnumLand.Burundi:
                            sLand = "BI";
                            break;
                        case Allgemein.EnumLand.Chile:
                            sLand = "CL";
                            break;
                        case Allgemein.EnumLand.China:
                            sLand = "CN";
                            break;
                        case Allgemein.EnumLand.Cookinseln:
                            sLand = "CK";
                            break;
                        case Allgemein.EnumLand.CostaRica:
                            sLand = "CR";
                            break;
                        case Allgemein.EnumLand.Curacao:
                            sLand = "CW";
                            break;
                        case Allgemein.EnumLand.Daenemark:
                            sLand = "DK";
                            break;
                        case Allgemein.EnumLand.Deutschland:
                            sLand = "DE";
                            break;
                        case Allgemein.EnumLand.Dominica:
                            sLand = "DM";
                            break;
                        case Allgemein.EnumLand.DominikanischeRepublik:
                            sLand = "DO";
                            break;
                        case Allgemein.EnumLand.Dschibuti:
                            sLand = "DJ";
                            break;
                        case Allgemein.EnumLand.Ecuador:
                            sLand = "EC";
                            break;
                        case Allgemein.EnumLand.ElSalvador:
                            sLand = "SV";
                            break;
                        case Allgemein.EnumLand.Elfenbeinkueste:
                            sLand = "CI";
                            break;
                        case Allgemein.EnumLand.Eritrea:
                            sLand = "ER";
                            break;
                        case Allgemein.EnumLand.Estland:
                            sLand = "EE";
                            break;
                        case Allgemein.EnumLand.Falklandinseln:
                            sLand = "FK";
                            break;
                        case Allgemein.EnumLand.Faeroeer:
                            sLand = "FO";
                            break;
                        case Allgemein.EnumLand.Fidschi:
                            sLand = "FJ";
                            break;
                        case Allgemein.EnumLand.Finnland:
                            sLand = "FI";
                            break;
                        case Allgemein.EnumLand.Frankreich:
                            sLand = "FR";
                            break;
                        case Allgemein.EnumLand.FranzoesischesMutterland:
                            sLand = "FX";
                            break;
                        case Allgemein.EnumLand.FranzoesischGuayana:
                            sLand = "GF";
                            break;
                        case Allgemein.EnumLand.FranzoesischPolynesien:
                            sLand = "PF";
                            break;
                        case Allgemein.EnumLand.Gabun:
                            sLand = "GA";
                            break;
                        case Allgemein.EnumLand.Gambia:
                            sLand = "GM";
                            break;
                        case Allgemein.EnumLand.Georgien:
                            sLand = "GE";
                            break;
                        case Allgemein.EnumLand.Ghana:
                            sLand = "GH";
                            break;
                        case Allgemein.EnumLand.Gibraltar:
                            sLand = "GI";
                            break;
                        case Allgemein.EnumLand.Grenada:
                            sLand = "GD";
                            break;
                        case Allgemein.EnumLand.Griechenland:
                            sLand = "GR";
                            break;
                        case Allgemein.EnumLand.Grönland:
                            sLand = "GL";
                            break;
                        case Allgemein.EnumLand.Guadeloupe:
                            sLand = "GP";
                            break;
                        case Allgemein.EnumLand.Guam:
                            sLand = "GU";
                            break;
                        case Allgemein.EnumLand.Guatemala:
                            sLand = "GT";
                            break;
                        case Allgemein.EnumLand.Guernsey:
                            sLand = "GG";
                            break;
                        case Allgemein.EnumLand.Guinea:
                            sLand = "GN";
                            break;
                        case Allgemein.EnumLand.GuinesBissau:
                            sLand = "GW";
                            break;
                        case Allgemein.EnumLand.Guyana:
                            sLand = "GY";
                            break;
                        case Allgemein.EnumLand.Haiti:
                            sLand = "HT";
                            break;
                        case Allgemein.EnumLand.Honduras:
                            sLand = "HN";
                            break;
                        case Allgemein.EnumLand.Hongkong:
                            sLand = "HK";
                            break;
                        case Allgemein.EnumLand.Indien:
                            sLand = "IN";
                            break;
                        case Allgemein.EnumLand.Indonesien:
                            sLand = "ID";
                            break;
                        case Allgemein.EnumLand.InselMan:
                            sLand = "IM";
                            break;
                        case Allgemein.EnumLand.Irak:
                            sLand = "IQ";
                            break;
                        case Allgemein.EnumLand.Iran:
                            sLand = "IR";
                            break;
                        case Allgemein.EnumLand.Irland:
                            sLand = "IE";
                            break;
                        case Allgemein.EnumLand.Island:
                            sLand = "IS";
                            break;
                        case Allgemein.EnumLand.Israel:
                            sLand = "IL";
                            break;
                        case Allgemein.EnumLand.Italien:
                            sLand = "IT";
                            break;
                        case Allgemein.EnumLand.Jamaika:
                            sLand = "JM";
                            break;
                        case Allgemein.EnumLand.Japan:
                            sLand = "JP";
                            break;
                        case Allgemein.EnumLand.Jemen:
                            sLand = "YE";
                            break;
                        case Allgemein.EnumLand.Jersey:
                            sLand = "JE";
                            break;
                        case Allgemein.EnumLand.Jordanien:
                            sLand = "JO";
                            break;
                        case Allgemein.EnumLand.Kamaininseln:
                            sLand = "KY";
                            break;
                        case Allgemein.EnumLand.Kambodscha:
                            sLand = "KH";
                            break;
                        case Allgemein.EnumLand.Kamerun:
                            sLand = "CM";
                            break;
                        case Allgemein.EnumLand.Kanada:
                            sLand = "CA";
                            break;
                        case Allgemein.EnumLand.KapVerde:
                            sLand = "CV";
                            break;
                        case Allgemein.EnumLand.Kasachstan:
                            sLand = "KZ";
                            break;
                        case Allgemein.EnumLand.Katar:
                            sLand = "QA";
                            break;
                        case Allgemein.EnumLand.Kenia:
                            sLand = "KE";
                            break;
                        case Allgemein.EnumLand.Kirgisistan:
                            sLand = "KG";
                            break;
                        case Allgemein.EnumLand.Kiribati:
                            sLand = "KI";
                            break;
                        case Allgemein.EnumLand.Kokosinseln:
                            sLand = "CC";
                            break;
                        case Allgemein.EnumLand.Kolumbien:
                            sLand = "CO";
                            break;
                        case Allgemein.EnumLand.Komoren:
                            sLand = "KM";
                            break;
                        case Allgemein.EnumLand.Kongo:
                            sLand = "CG";
                            break;
                        case Allgemein.EnumLand.KongoDemokratischeRepublik:
                            sLand = "CD";
                            break;
                        case Allgemein.EnumLand.Nordkorea:
                            sLand = "KP";
                            break;
                        case Allgemein.EnumLand.Kosovo:
                            sLand = "XK";
                            break;
                        case Allgemein.EnumLand.Kroatien:
                            sLand = "HR";
                            break;
                        case Allgemein.EnumLand.Kuba:
                            sLand = "CU";
                            break;
                        case Allgemein.EnumLand.Kuweit:
                            sLand = "KW";
                            break;
                        case Allgemein.EnumLand.Laos:
                            sLand = "LA";
                            break;
                        case Allgemein.EnumLand.Lesotho:
                            sLand = "LS";
                            break;
                        case Allgemein.EnumLand.Lettland:
                            sLand = "LV";
                            break;
                        case Allgemein.EnumLand.Libanon:
                            sLand = "LB";
                            break;
                        case Allgemein.EnumLand.Liberia:
                            sLand = "LR";
                            break;
                        case Allgemein.EnumLand.Libyen:
                            sLand = "LY";
                            break;
                        case Allgemein.EnumLand.Liechtenstein:
                            sLand = "LI";
                            break;
                        case Allgemein.EnumLand.Litauen:
                            sLand = "LT";
                            break;
                        case Allgemein.EnumLand.Luxemburg:
                            sLand = "LU";
                            break;
                        case Allgemein.EnumLand.Macau:
                            sLand = "MO";
                            break;
                        case Allgemein.EnumLand.Madagaskar:
                            sLand = "MG";
                            break;
                        case Allgemein.EnumLand.Malawi:
                            sLand = "MW";
                            break;
                        case Allgemein.EnumLand.Malaysia:
                            sLand = "MY";
                            break;
                        case Allgemein.EnumLand.Malediven:
                            sLand = "MV";
                            break;
                        case Allgemein.EnumLand.Mali:
                            sLand = "ML";
                            break;
                        case Allgemein.EnumLand.Malta:
                            sLand = "MT";
                            break;
                        case Allgemein.EnumLand.Marokko:
                            sLand = "MA";
                            break;
                        case Allgemein.EnumLand.Marshallinseln:
                            sLand = "MH";
                            break;
                        case Allgemein.EnumLand.Martinique:
                            sLand = "MQ";
                            break;
                        case Allgemein.EnumLand.Mauretanien:
                            sLand = "MR";
                            break;
                        case Allgemein.EnumLand.Mauritius:
                            sLand = "MU";
                            break;
                        case Allgemein.EnumLand.Mayotte:
                            sLand = "YT";
                            break;
                        case Allgemein.EnumLand.Mazedonien:
                            sLand = "MK";
                            break;
                        case Allgemein.EnumLand.Mexiko:
                            sLand = "MX";
                            break;
                        case Allgemein.EnumLand.Mikronesien:
                            sLand = "FM";
                            break;
                        case Allgemein.EnumLand.Moldawien:
                            sLand = "MD";
                            break;
                        case Allgemein.EnumLand.Monaco:
                            sLand = "MC";
                            break;
                        case Allgemein.EnumLand.Mongolei:
                            sLand = "MN";
                            break;
                        case Allgemein.EnumLand.Montenegro:
                            sLand = "ME";
                            break;
                        case Allgemein.EnumLand.Montserrat:
                            sLand = "MS";
                            break;
                        case Allgemein.EnumLand.Mosambik:
                            sLand = "MZ";
                            break;
                        case Allgemein.EnumLand.Myanmar:
                            sLand = "MM";
                            break;
                        case Allgemein.EnumLand.Namibia:
                            sLand = "NA";
                            break;
                        case Allgemein.EnumLand.Nauru:
                            sLand = "NR";
                            break;
                        case Allgemein.EnumLand.Nepal:
                            sLand = "NP";
                            break;
                        case Allgemein.EnumLand.Neukaledonien:
                            sLand = "NC";
                            break;
                        case Allgemein.EnumLand.Neuseeland:
                            sLand = "NZ";
                            break;
                        case Allgemein.EnumLand.Nicaragua:
                            sLand = "NI";
                            break;
                        case Allgemein.EnumLand.Niederlande:
                            sLand = "NL";
                            break;
                        case Allgemein.EnumLand.Niger:
                            sLand = "NE";
                            break;
                        case Allgemein.EnumLand.Nigeria:
                            sLand = "NG";
                            break;
                        case Allgemein.EnumLand.Niue:
                            sLand = "NU";
                            break;
                        case Allgemein.EnumLand.NoerdlicheMarianen:
                            sLand = "MP";
                            break;
                        case Allgemein.EnumLand.Norwegen:
                            sLand = "NO";
                            break;
                        case Allgemein.EnumLand.Oman:
                            sLand = "OM";
                            break;
                        case Allgemein.EnumLand.Oesterreich:
                            sLand = "AT";
                            break;
                        case Allgemein.EnumLand.Osttimor:
                            sLand = "TL";
                            break;
                        case Allgemein.EnumLand.Pakistan:
                            sLand = "PK";
                            break;
                        case Allgemein.EnumLand.Palaestina:
                            sLand = "PS";
                            break;
                        case Allgemein.EnumLand.Palau:
                            sLand = "PW";
                            break;
                        case Allgemein.EnumLand.Panama:
                            sLand = "PA";
                            break;
                        case Allgemein.EnumLand.PapuaNeuguinea:
                            sLand = "PG";
                            break;
                        case Allgemein.EnumLand.Paraguay:
                            sLand = "PY";
                            break;
                        case Allgemein.EnumLand.Peru:
                            sLand = "PE";
                            break;
                        case Allgemein.EnumLand.Philippinen:
                            sLand = "PH";
                            break;
                        case Allgemein.EnumLand.Pitcairninseln:
                            sLand = "PN";
                            break;
                        case Allgemein.EnumLand.Polen:
                            sLand = "PL";
                            break;
                        case Allgemein.EnumLand.Portugal:
                            sLand = "PT";
                            break;
                        case Allgemein.EnumLand.PuertoRico:
                            sLand = "PR";
                            break;
                        case Allgemein.EnumLand.Reunion:
                            sLand = "RE";
                            break;
                        case Allgemein.EnumLand.Ruanda:
                            sLand = "RW";
                            break;
                        case Allgemein.EnumLand.Rumaenien:
                            sLand = "RO";
                            break;
                        case Allgemein.EnumLand.Russland:
                            sLand = "RU";
                            break;
                        case Allgemein.EnumLand.Salomonen:
                            sLand = "SB";
                            break;
                        case Allgemein.EnumLand.SaintBarthelemy:
                            sLand = "BL";
                            break;
                        case Allgemein.EnumLand.SaintMartin:
                            sLand = "MF";
                            break;
                        case Allgemein.EnumLand.Sambia:
                            sLand = "ZM";
                            break;
                        case Allgemein.EnumLand.Samoa:
                            sLand = "WS";
                            break;
                        case Allgemein.EnumLand.SanMarino:
                            sLand = "SM";
                            break;
                        case Allgemein.EnumLand.SaoTomePrincipe:
                            sLand = "ST";
                            break;
                        case Allgemein.EnumLand.SaudiArabien:
                            sLand = "SA";
                            break;
                        case Allgemein.EnumLand.Schweden:
                            sLand = "SE";
                            break;
                        case Allgemein.EnumLand.Schweiz:
                            sLand = "CH";
                            break;
                        case Allgemein.EnumLand.Senegal:
                            sLand = "SN";
                            break;
                        case Allgemein.EnumLand.Serbien:
                            sLand = "RS";
                            break;
                        case Allgemein.EnumLand.Seychellen:
                            sLand = "SC";
                            break;
                        case Allgemein.EnumLand.SierraLeone:
                            sLand = "SL";
                            break;
                        case Allgemein.EnumLand.Simbabwe:
                            sLand = "ZW";
                            break;
                        case Allgemein.EnumLand.Singapur:
                            sLand = "SG";
                            break;
                        case Allgemein.EnumLand.SintMaarten:
                            sLand = "SX";
                            break;
                        case Allgemein.EnumLand.Slowakei:
                            sLand = "SK";
                            break;
                        case Allgemein.EnumLand.Slowenien:
                            sLand = "SI";
                            break;
                        case Allgemein.EnumLand.Somalia:
                            sLand = "SO";
                            break;
                        case Allgemein.EnumLand.Spanien:
                            sLand = "ES";
                            break;
                        case Allgemein.EnumLand.SriLanka:
                            sLand = "LK";
                            break;
                        case Allgemein.EnumLand.StHelena:
                            sLand = "SH";
                            break;
                        case Allgemein.EnumLand.StKittsNevis:
                            sLand = "KN";
                            break;
                        case Allgemein.EnumLand.StLucia:
                            sLand = "LC";
                            break;
                        case Allgemein.EnumLand.SaintPierreMiquelon:
                            sLand = "PM";
                            break;
                        case Allgemein.EnumLand.StVincentGrenadinen:
                            sLand = "VC";
                            break;
                        case Allgemein.EnumLand.Suedafrika:
                            sLand = "ZA";
                            break;
                        case Allgemein.EnumLand.Sudan:
                            sLand = "SD";
                            break;
                        case Allgemein.EnumLand.Suedkorea:
                            sLand = "KR";
                            break;
                        case Allgemein.EnumLand.Suedsudan:
                            sLand = "SS";
                            break;
                        case Allgemein.EnumLand.Suriname:
                            sLand = "SR";
                            break;
                        case Allgemein.EnumLand.Spitzbergen:
                            sLand = "SJ";
                            break;
                        case Allgemein.EnumLand.Swasiland:
                            sLand = "SZ";
                            break;
                        case Allgemein.EnumLand.Syrien:
                            sLand = "SY";
                            break;
                        case Allgemein.EnumLand.Tadschikistan:
                            sLand = "TJ";
                            break;
                        case Allgemein.EnumLand.Taiwan:
                            sLand = "TW";
                            break;
                        case Allgemein.EnumLand.Tansania:
                            sLand = "TZ";
                            break;
                        case Allgemein.EnumLand.Thailand:
                            sLand = "TH";
                            break;
                        case Allgemein.EnumLand.Togo:
                            sLand = "TG";
                            break;
                        case Allgemein.EnumLand.Tokelau:
                            sLand = "TK";
                            break;
                        case Allgemein.EnumLand.Tonga:
                            sLand = "TO";
                            break;
                        case Allgemein.EnumLand.TrinidadTobago:
                            sLand = "TT";
                            break;
                        case Allgemein.EnumLand.Tschad:
                            sLand = "TD";
                            break;
                        case Allgemein.EnumLand.Tschechien:
                            sLand = "CZ";
                            break;
                        case Allgemein.EnumLand.Tunesien:
                            sLand = "TN";
                            break;
                        case Allgemein.EnumLand.Tuerkei:
                            sLand = "TR";
                            break;
                        case Allgemein.EnumLand.Turkmenistan:
                            sLand = "TM";
                            break;
                        case Allgemein.EnumLand.TurksCaicosinseln:
                            sLand = "TC";
                            break;
                        case Allgemein.EnumLand.Tuvalu:
                            sLand = "TV";
                            break;
                        case Allgemein.EnumLand.Uganda:
                            sLand = "UG";
                            break;
                        case Allgemein.EnumLand.Ukraine:
                            sLand = "UA";
                            break;
                        case Allgemein.EnumLand.Ungarn:
                            sLand = "HU";
                            break;
                        case Allgemein.EnumLand.Urugay:
                            sLand = "UY";
                            break;
                        case Allgemein.EnumLand.Usbekistan:
                            sLand = "UZ";
                            break;
                        case Allgemein.EnumLand.Vanuatu:
                            sLand = "VU";
                            break;
                        case Allgemein.EnumLand.Vatikanstadt:
                            sLand = "VA";
                            break;
                        case Allgemein.EnumLand.Venezuela:
                            sLand = "VE";
                            break;
                        case Allgemein.EnumLand.VereinigteArabischeEmirate:
                            sLand = "AE";
                            break;
                        case Allgemein.EnumLand.VereinigteStaatenVonAmerika:
                            sLand = "US";
                            break;
                        case Allgemein.EnumLand.VereinigtesKoenigreich:
                            sLand = "GB";
                            break;
                        case Allgemein.EnumLand.Vietnam:
                            sLand = "VN";
                            break;
                        case Allgemein.EnumLand.WallisFutuna:
                            sLand = "WF";
                            break;
                        case Allgemein.EnumLand.Weihnachtsinsel:
                            sLand = "CX";
                            break;
                        case Allgemein.EnumLand.Westsahara:
                            sLand = "EH";
                            break;
                        case Allgemein.EnumLand.ZentralafrikanischeRepublik:
                            sLand = "CF";
                            break;
                        // Last case. Any member added to EnumLand later needs its own case above,
                        // or it falls through with an empty code.
                        case Allgemein.EnumLand.Zypern:
                            sLand = "CY";
                            break;
                    }
                    // Receives the three strings by reference and the town name by value. Whatever
                    // values it leaves in the three strings are inserted below as they stand.
                    oFunctions.Get_Koordinaten(ref sLatitude, ref sLongitude, ref sLand, sOrt);

                    // Each new place gets a fresh Guid. LAND in GPSDATEN stores the code string
                    // after Get_Koordinaten returns, not the enum number that HOTEL.LAND holds.
                    string sql = "insert GPSDATEN (ID, ORT, LAND, LATITUDE, LONGITUDE) values('" + System.Guid.NewGuid().ToString() + "', '" +
                        oFunctions.Check_Eingaben(sOrt) + "', '" +
                        oFunctions.Check_Eingaben(sLand) + "', '" +
                        oFunctions.Check_Eingaben(sLatitude) + "', '" +
                        oFunctions.Check_Eingaben(sLongitude) + "')";
                    // From here on, later inserts for the same town name find this row and skip
                    // the lookup.
                    oSqlFunctions.Save_DataToDatabase(sql);
                }
            }
            catch (Exception)
            {
                // Rethrows without logging. Insert_Allgemein's catch logs the error and turns it
                // into false.
                throw;
            }
        }

        /// <summary>
        /// führt updates zu allen Allgemeindaten aus
        /// </summary>
        public void Update_Allgemein(Allgemein Allgemein_Temp, string sUser, string sPfad, string sPfadGoogle)
        {
            // Helpers are created before the try. The GoogleFunctions instance is used only when
            // the LIZENZEN row has GOOGLE_HOTELS set.
            Functions oFunctions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();
            GoogleFunctions oGoo = new GoogleFunctions();

            try
            {
                //Update aller Daten
                if (Allgemein_Temp != null)
                {
                    // Rewrites almost every HOTEL column from the object in one statement, keyed
                    // by Allgemein_Temp.sHotelId. Text goes through Check_Eingaben, enums are
                    // written as integers and booleans as True or False text. ID, HOTEL_ID and
                    // PASSWORT are not in the set list. Fields left at their defaults overwrite
                    // the stored values, so the object should come from Get_Allgemein and be
                    // edited afterwards.
                    string sql = "update HOTEL set " +
                        "HOTELNAME='" + oFunctions.Check_Eingaben(Allgemein_Temp.sHotelname) + "', " +
                        "ANSPRECHPARTNER='" + oFunctions.Check_Eingaben(Allgemein_Temp.sAnsprechpartner) + "', " +
                        "STRASSE='" + oFunctions.Check_Eingaben(Allgemein_Temp.sStrasse) + "', " +
                        "PLZ='" + oFunctions.Check_Eingaben(Allgemein_Temp.sPlz) + "', " +
                        "ORT='" + oFunctions.Check_Eingaben(Allgemein_Temp.sOrt) + "', " +
                        "LAND='" + (int)Allgemein_Temp.enumLand + "', " +
                        "TELEFON='" + oFunctions.Check_Eingaben(Allgemein_Temp.sTelefon) + "', " +
                        "FAX='" + oFunctions.Check_Eingaben(Allgemein_Temp.sFax) + "', " +
                        "EMAIL1='" + oFunctions.Check_Eingaben(Allgemein_Temp.sEmail1) + "', " +
                        "EMAIL2='" + oFunctions.Check_Eingaben(Allgemein_Temp.sEmail2) + "', " +
                        "INTERNET='" + oFunctions.Check_Eingaben(Allgemein_Temp.sHomepage) + "', " +
                        "ANZAHL_STERNE='" + (int)Allgemein_Temp.enumAnzahlSterne + "', " +
                        "GPS='" + oFunctions.Check_Eingaben(Allgemein_Temp.sGpsDaten).Trim() + "', " +
                        "LINK_AGB='" + oFunctions.Check_Eingaben(Allgemein_Temp.sLinkAgb) + "', " +
                        "LINK_BUCHUNGSBEDINGUNGEN='" + oFunctions.Check_Eingaben(Allgemein_Temp.sLinkBuchBed) + "', " +
                        "LINK_DATENSCHUTZ='" + oFunctions.Check_Eingaben(Allgemein_Temp.sLinkDatenschutz) + "', " +
                        "LINK_INFORMATIONSBLATT='" + oFunctions.Check_Eingaben(Allgemein_Temp.sLinkInfoblatt) + "', " +
                        "LINK_IMPRESSUM='" + oFunctions.Check_Eingaben(Allgemein_Temp.sLinkImpressum) + "', " +
                        "HOTELBILD='" + oFunctions.Check_Eingaben(Allgemein_Temp.sHotelbild) + "', " +
                        "LOGO='" + oFunctions.Check_Eingaben(Allgemein_Temp.sLogo) + "', " +
                        "HINTERGRUNDBILD='" + oFunctions.Check_Eingaben(Allgemein_Temp.sHintergrundgrafik) + "', " +
                        "WAEHRUNG='" + (int)Allgemein_Temp.enumWaehrung + "', " +
                        "SPRACHE='" + (int)Allgemein_Temp.enumSprache + "', " +
                        "ZEITZONE='" + (int)Allgemein_Temp.enumZeitzone + "', " +
                        "ARRANGEMENT='" + Allgemein_Temp.bArrangements + "', " +
                        "STORNIERUNG='" + Allgemein_Temp.bStornierung + "', " +
                        "NEWSLETTER='" + Allgemein_Temp.bNewsletter + "', " +
                        "BEZEICHNUNG_PERSONEN='" + Allgemein_Temp.bBezeichnungPersonen + "', " +
                        "ONEPAGE='" + Allgemein_Temp.bOnePage + "', " +
                        "DEUTSCH='" + Allgemein_Temp.bDe + "', " +
                        "ENGLISCH='" + Allgemein_Temp.bEn + "', " +
                        "FRANZOESISCH='" + Allgemein_Temp.bFr + "', " +
                        "ITALIENISCH='" + Allgemein_Temp.bIt + "', " +
                        "NIEDERLAENDISCH='" + Allgemein_Temp.bNl + "', " +
                        "POLNISCH='" + Allgemein_Temp.bPl + "', " +
                        "SPANISCH='" + Allgemein_Temp.bEs + "', " +
                        "DAENISCH='" + Allgemein_Temp.bDk + "', " +
                        "DESIGN='" + (int)Allgemein_Temp.enumDesign + "', " +
                        "DESIGN_V5='" + oFunctions.Check_Eingaben(Allgemein_Temp.sDesignV5) + "', " +
                        "ZIMMER_PRO_BUCHUNGSVORGANG='" + (int)Allgemein_Temp.enumZimmer + "', " +
                        "ZIMMER_MELDUNG='" + (int)Allgemein_Temp.enumZimmerMeldung + "', " +
                        "ANREDE_SICHTBAR='" + Allgemein_Temp.bAnredeSB + "', " +
                        "ANREDE_PFLICHTFELD='" + Allgemein_Temp.bAnredePF + "', " +
                        "ANREDE_INDEX='" + Allgemein_Temp.iAnredeIndex + "', " +
                        "TITEL_SICHTBAR='" + Allgemein_Temp.bTitelSB + "', " +
                        "TITEL_PFLICHTFELD='" + Allgemein_Temp.bTitelPF + "', " +
                        "TITEL_INDEX='" + Allgemein_Temp.iTitelIndex + "', " +
                        "VORNAME_SICHTBAR='" + Allgemein_Temp.bVornameSB + "', " +
                        "VORNAME_PFLICHTFELD='" + Allgemein_Temp.bVornamePF + "', " +
                        "VORNAME_INDEX='" + Allgemein_Temp.iVornameIndex + "', " +
                        "NACHNAME_SICHTBAR='" + Allgemein_Temp.bNachnameSB + "', " +
                        "NACHNAME_PFLICHTFELD='" + Allgemein_Temp.bNachnamePF + "', " +
                        "NACHNAME_INDEX='" + Allgemein_Temp.iNachnameIndex + "', " +
                        "FIRMA_SICHTBAR='" + Allgemein_Temp.bFirmaSB + "', " +
                        "FIRMA_PFLICHTFELD='" + Allgemein_Temp.bFirmaPF + "', " +
                        "FIRMA_INDEX='" + Allgemein_Temp.iFirmaIndex + "', " +
                        "STRASSE_SICHTBAR='" + Allgemein_Temp.bStrasseSB + "', " +
                        "STRASSE_PFLICHTFELD='" + Allgemein_Temp.bStrassePF + "', " +
                        "STRASSE_INDEX='" + Allgemein_Temp.iStrasseIndex + "', " +
                        "PLZ_SICHTBAR='" + Allgemein_Temp.bPlzSB + "', " +
                        "PLZ_PFLICHTFELD='" + Allgemein_Temp.bPlzPF + "', " +
                        "PLZ_INDEX='" + Allgemein_Temp.iPlzIndex + "', " +
                        "ORT_SICHTBAR='" + Allgemein_Temp.bOrtSB + "', " +
                        "ORT_PFLICHTFELD='" + Allgemein_Temp.bOrtPF + "', " +
                        "ORT_INDEX='" + Allgemein_Temp.iOrtIndex + "', " +
                        "LAND_SICHTBAR='" + Allgemein_Temp.bLandSB + "', " +
                        "LAND_PFLICHTFELD='" + Allgemein_Temp.bLandPF + "', " +
                        "LAND_INDEX='" + Allgemein_Temp.iLandIndex + "', " +
                        "TELEFON_SICHTBAR='" + Allgemein_Temp.bTelefonSB + "', " +
                        "TELEFON_PFLICHTFELD='" + Allgemein_Temp.bTelefonPF + "', " +
                        "TELEFON_INDEX='" + Allgemein_Temp.iTelefonIndex + "', " +
                        "FAX_SICHTBAR='" + Allgemein_Temp.bFaxSB + "', " +
                        "FAX_PFLICHTFELD='" + Allgemein_Temp.bFaxPF + "', " +
                        "FAX_INDEX='" + Allgemein_Temp.iFaxIndex + "', " +
                        "EMAIL_SICHTBAR='" + Allgemein_Temp.bEmailSB + "', " +
                        "EMAIL_PFLICHTFELD='" + Allgemein_Temp.bEmailPF + "', " +
                        "EMAIL_INDEX='" + Allgemein_Temp.iEmailIndex + "', " +
                        "GAST_ANREDE_SICHTBAR='" + Allgemein_Temp.bGastAnredeSB + "', " +
                        "GAST_ANREDE_PFLICHTFELD='" + Allgemein_Temp.bGastAnredePF + "', " +
                        "GAST_ANREDE_INDEX='" + Allgemein_Temp.iGastAnredeIndex + "', " +
                        "GAST_VORNAME_SICHTBAR='" + Allgemein_Temp.bGastVornameSB + "', " +
                        "GAST_VORNAME_PFLICHTFELD='" + Allgemein_Temp.bGastVornamePF + "', " +
                        "GAST_VORNAME_INDEX='" + Allgemein_Temp.iGastVornameIndex + "', " +
                        "GAST_NACHNAME_SICHTBAR='" + Allgemein_Temp.bGastNachnameSB + "', " +
                        "GAST_NACHNAME_PFLICHTFELD='" + Allgemein_Temp.bGastNachnamePF + "', " +
                        "GAST_NACHNAME_INDEX='" + Allgemein_Temp.iGastNachnameIndex + "', " +
                        "GAST_EMAIL_SICHTBAR='" + Allgemein_Temp.bGastEmailSB + "', " +
                        "GAST_EMAIL_PFLICHTFELD='" + Allgemein_Temp.bGastEmailPF + "', " +
                        "GAST_EMAIL_INDEX='" + Allgemein_Temp.iGastEmailIndex + "', " +
                        "GAST_GEBURTSDATUM_SICHTBAR='" + Allgemein_Temp.bGastGeburtsdatumSB + "', " +
                        "GAST_GEBURTSDATUM_PFLICHTFELD='" + Allgemein_Temp.bGastGeburtsdatumPF + "', " +
                        "GAST_GEBURTSDATUM_INDEX='" + Allgemein_Temp.iGastGeburtsdatumIndex + "', " +
                        "VORAUSBUCHUNGSFRIST='" + (int)Allgemein_Temp.enumVBuchFrist + "', " +
                        "FRIST_NICHT_GARANTIERTE_BUCHUNG='" + (int)Allgemein_Temp.enumFristNGarantBuchung + "', " +
                        "BUCHUNGSART='" + (int)Allgemein_Temp.enumBuchungsart + "', " +
                        "BUCHUNGSGARANTIE='" + (int)Allgemein_Temp.enumGarantie + "', " +
                        "ANZAHLUNG_HOEHE='" + Allgemein_Temp.dAnzahlungHoehe.ToString().Replace(",", ".") + "', " +
                        "ANZAHLUNG_ART='" + (int)Allgemein_Temp.enumAnzahlungArt + "', " +
                        "KOMPLETTAUSLASTUNG='" + (int)Allgemein_Temp.enumKomplettauslastung + "', " +
                        "SORTIERUNG='" + (int)Allgemein_Temp.enumSortierung + "', " +
                        "LINK_STORNOBEDINGUNGEN='" + oFunctions.Check_Eingaben(Allgemein_Temp.sLinkStornobed) + "', " +
                        "BESTAETIGUNG_HOTEL='" + Allgemein_Temp.bBestaetigungHotel + "', " +
                        "BESTAETIGUNG_GAST='" + Allgemein_Temp.bBestaetigungGast + "', " +
                        "ZIMMER_MELDUNG_ANZEIGEN='" + Allgemein_Temp.bZimmerMeldung + "', " +
                        "BESTAETIGUNG_GASTHOTEL='" + Allgemein_Temp.bBestaetigungGastHotel + "', " +
                        "KK_AMERICANEXPRESS='" + Allgemein_Temp.bKK_AmericanExpress + "', " +
                        "KK_BANCONTACT='" + Allgemein_Temp.bKK_Bancontact + "', " +
                        "KK_DINERSCLUB='" + Allgemein_Temp.bKK_DinersClub + "', " +
                        "KK_DISCOVER='" + Allgemein_Temp.bKK_Discover + "', " +
                        "KK_JCB='" + Allgemein_Temp.bKK_Jcb + "', " +
                        "KK_MAESTRO='" + Allgemein_Temp.bKK_Maestro + "', " +
                        "KK_MASTERCARD='" + Allgemein_Temp.bKK_Mastercard + "', " +
                        "KK_UNIONPAY='" + Allgemein_Temp.bKK_UnionPay + "', " +
                        "KK_VISA='" + Allgemein_Temp.bKK_Visa + "', " +
                        "NUR_ANFRAGEN='" + Allgemein_Temp.bNurAnfragen + "', " +
                        "KATEGORIE_AUSGEBUCHT_EMAIL='" + Allgemein_Temp.bEmailKategorieAusgebucht + "', " +
                        "IBAN='" + oFunctions.Check_Eingaben(Allgemein_Temp.sIban) + "', " +
                        "BIC='" + oFunctions.Check_Eingaben(Allgemein_Temp.sBic) + "', " +
                        "RECHNUNG_ANREDE_SICHTBAR='" + Allgemein_Temp.bRechnungAnredeSB + "', " +
                        "RECHNUNG_ANREDE_PFLICHTFELD='" + Allgemein_Temp.bRechnungAnredePF + "', " +
                        "RECHNUNG_ANREDE_INDEX='" + Allgemein_Temp.iRechnungAnredeIndex + "', " +
                        "RECHNUNG_VORNAME_SICHTBAR='" + Allgemein_Temp.bRechnungVornameSB + "', " +
                        "RECHNUNG_VORNAME_PFLICHTFELD='" + Allgemein_Temp.bRechnungVornamePF + "', " +
                        "RECHNUNG_VORNAME_INDEX='" + Allgemein_Temp.iRechnungVornameIndex + "', " +
                        "RECHNUNG_NACHNAME_SICHTBAR='" + Allgemein_Temp.bRechnungNachnameSB + "', " +
                        "RECHNUNG_NACHNAME_PFLICHTFELD='" + Allgemein_Temp.bRechnungNachnamePF + "', " +
                        "RECHNUNG_NACHNAME_INDEX='" + Allgemein_Temp.iRechnungNachnameIndex + "', " +
                        "RECHNUNG_FIRMA_SICHTBAR='" + Allgemein_Temp.bRechnungFirmaSB + "', " +
                        "RECHNUNG_FIRMA_PFLICHTFELD='" + Allgemein_Temp.bRechnungFirmaPF + "', " +
                        "RECHNUNG_FIRMA_INDEX='" + Allgemein_Temp.iRechnungFirmaIndex + "', " +
                        "RECHNUNG_STRASSE_SICHTBAR='" + Allgemein_Temp.bRechnungStrasseSB + "', " +
                        "RECHNUNG_STRASSE_PFLICHTFELD='" + Allgemein_Temp.bRechnungStrassePF + "', " +
                        "RECHNUNG_STRASSE_INDEX='" + Allgemein_Temp.iRechnungStrasseIndex + "', " +
                        "RECHNUNG_PLZ_SICHTBAR='" + Allgemein_Temp.bRechnungPlzSB + "', " +
                        "RECHNUNG_PLZ_PFLICHTFELD='" + Allgemein_Temp.bRechnungPlzPF + "', " +
                        "RECHNUNG_PLZ_INDEX='" + Allgemein_Temp.iRechnungPlzIndex + "', " +
                        "RECHNUNG_ORT_SICHTBAR='" + Allgemein_Temp.bRechnungOrtSB + "', " +
                        "RECHNUNG_ORT_PFLICHTFELD='" + Allgemein_Temp.bRechnungOrtPF + "', " +
                        "RECHNUNG_ORT_INDEX='" + Allgemein_Temp.iRechnungOrtIndex + "', " +
                        "RECHNUNG_LAND_SICHTBAR='" + Allgemein_Temp.bRechnungLandSB + "', " +
                        "RECHNUNG_LAND_PFLICHTFELD='" + Allgemein_Temp.bRechnungLandPF + "', " +
                        "RECHNUNG_LAND_INDEX='" + Allgemein_Temp.iRechnungLandIndex + "', " +
                        "REIHENFOLGE_BUCHUNGSVORGANG='" + (int)Allgemein_Temp.enumReihenfolgeBuchungsvorgang + "', " +
                        "HAUPTBILD_IBE='" + oFunctions.Check_Eingaben(Allgemein_Temp.sHauptbildIBE) + "', " +
                        "RESPONSIVES_BILD_IBE='" + oFunctions.Check_Eingaben(Allgemein_Temp.sResponsivesBildIBE) + "', " +
                        "HAUPTBILD_CLEO='" + oFunctions.Check_Eingaben(Allgemein_Temp.sHauptbildCleo) + "', " +
                        "RESPONSIVES_BILD_CLEO='" + oFunctions.Check_Eingaben(Allgemein_Temp.sResponsivesBildCleo) + "', " +
                        "ANGEBOT_DETAILS_IMMER_ANZEIGEN='" + Allgemein_Temp.bAngebotdetailsImmerAnzeigen + "', " +
                        "WETTER_AUSBLENDEN='" + Allgemein_Temp.bWetterAusblenden + "', " +
                        "PREISINFO_DEUTSCH='" + oFunctions.Check_Eingaben(Allgemein_Temp.sPreisInfoDeutsch) + "', " +
                        "PREISINFO_ENGLISCH='" + oFunctions.Check_Eingaben(Allgemein_Temp.sPreisInfoEnglisch) + "', ";
                    // Each *_DATEINAME column is set only when its new name is non-empty after
                    // Check_Eingaben, so an empty name keeps the stored one. Each clause ends in a
                    // comma because the GEAENDERT clause always follows. To clear both a payload
                    // and its name together, use Delete_Bild.
                    if (oFunctions.Check_Eingaben(Allgemein_Temp.sHotelbildDateiname) != "")
                    {
                        sql = sql + "HOTELBILD_DATEINAME='" + oFunctions.Check_Eingaben(Allgemein_Temp.sHotelbildDateiname) + "', ";
                    }
                    if (oFunctions.Check_Eingaben(Allgemein_Temp.sHauptbildCleoDateiname) != "")
                    {
                        sql = sql + "HAUPTBILD_CLEO_DATEINAME='" + oFunctions.Check_Eingaben(Allgemein_Temp.sHauptbildCleoDateiname) + "', ";
                    }
                    if (oFunctions.Check_Eingaben(Allgemein_Temp.sHauptbildIBEDateiname) != "")
                    {
                        sql = sql + "HAUPTBILD_IBE_DATEINAME='" + oFunctions.Check_Eingaben(Allgemein_Temp.sHauptbildIBEDateiname) + "', ";
                    }
                    if (oFunctions.Check_Eingaben(Allgemein_Temp.sResponsivesBildCleoDateiname) != "")
                    {
                        sql = sql + "RESPONSIVES_BILD_CLEO_DATEINAME='" + oFunctions.Check_Eingaben(Allgemein_Temp.sResponsivesBildCleoDateiname) + "', ";
                    }
                    if (oFunctions.Check_Eingaben(Allgemein_Temp.sResponsivesBildIBEDateiname) != "")
                    {
                        sql = sql + "RESPONSIVES_BILD_IBE_DATEINAME='" + oFunctions.Check_Eingaben(Allgemein_Temp.sResponsivesBildIBEDateiname) + "', ";
                    }
                    if (oFunctions.Check_Eingaben(Allgemein_Temp.sLogoDateiname) != "")
                    {
                        sql = sql + "LOGO_DATEINAME='" + oFunctions.Check_Eingaben(Allgemein_Temp.sLogoDateiname) + "', ";
                    }

                    // Closes the set list with the editor and the current time, and limits the
                    // update to the hotel's own row. As in Insert_Allgemein, the time text follows
                    // the server culture.
                    sql = sql + "GEAENDERT_VON='" + oFunctions.Check_Eingaben(sUser) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where HOTEL_ID='" + oFunctions.Check_Eingaben(Allgemein_Temp.sHotelId) + "'";

                    //Hotelbild speichern
                    if (oFunctions.Check_Eingaben(Allgemein_Temp.sHotelbild) != "" && Allgemein_Temp.sHotelbildDateiname != null)
                    {
                        // The payload is expected as a data URL, and only the text after
                        // ";base64," is decoded. Example: "data:image/png;base64,iVBO..." has the
                        // marker at index 14, so decoding starts at 22. Without the marker IndexOf
                        // returns -1 and decoding starts at index 7. Invalid base64 throws
                        // FormatException, which is logged and rethrown before the UPDATE runs.
                        byte[] bytes = Convert.FromBase64String(Allgemein_Temp.sHotelbild.Substring(Allgemein_Temp.sHotelbild.IndexOf(";base64,") + 8));
                        // CreateDirectory also creates any missing parent folders and does nothing
                        // when the folder exists. The Exists test for the subfolder below only
                        // skips a call that would do nothing anyway.
                        Directory.CreateDirectory(sPfad);
                        if (!Directory.Exists(sPfad + "\\Hotelbild\\"))
                        {
                            Directory.CreateDirectory(sPfad + "\\Hotelbild\\");
                        }
                        // Get_Bildpfad resolves the name inside the Hotelbild folder. It throws
                        // when the name points outside that folder or to the folder itself, which
                        // includes an empty name that passed the null test above.
                        string sDatei = Get_Bildpfad(sPfad + "\\Hotelbild\\", Allgemein_Temp.sHotelbildDateiname);
                        // An existing file with the same name is kept and the new bytes are
                        // dropped. Replacing an image therefore needs a new file name, although
                        // the database still receives the new payload text.
                        if (!File.Exists(sDatei))
                        {
                            // FileMode.Create inside the using block writes the bytes and closes
                            // the stream even when the write throws.
                            using (var imageFile = new FileStream(sDatei, FileMode.Create))
                            {
                                imageFile.Write(bytes, 0, bytes.Length);
                                imageFile.Flush();
                            }
                        }
                    }
                    //HauptbildCleo speichern
                    if (oFunctions.Check_Eingaben(Allgemein_Temp.sHauptbildCleo) != "" && Allgemein_Temp.sHauptbildCleoDateiname != null)
                    {
                        // Same steps as the Hotelbild block, writing into the HauptbildCleo
                        // subfolder. Each of the six image blocks runs independently, so one call
                        // can write several files.
                        byte[] bytes = Convert.FromBase64String(Allgemein_Temp.sHauptbildCleo.Substring(Allgemein_Temp.sHauptbildCleo.IndexOf(";base64,") + 8));
                        Directory.CreateDirectory(sPfad);
                        if (!Directory.Exists(sPfad + "\\HauptbildCleo\\"))
                        {
                            Directory.CreateDirectory(sPfad + "\\HauptbildCleo\\");
                        }
                        // Uses its own subfolder, so the same file name can exist once per image
                        // type without clashing.
                        string sDatei = Get_Bildpfad(sPfad + "\\HauptbildCleo\\", Allgemein_Temp.sHauptbildCleoDateiname);
                        if (!File.Exists(sDatei))
                        {
                            using (var imageFile = new FileStream(sDatei, FileMode.Create))
                            {
                                imageFile.Write(bytes, 0, bytes.Length);
                                imageFile.Flush();
                            }
                        }
                    }
                    //HauptbildIBE speichern
                    if (oFunctions.Check_Eingaben(Allgemein_Temp.sHauptbildIBE) != "" && Allgemein_Temp.sHauptbildIBEDateiname != null)
                    {
                        // Same decode-and-write steps for the IBE main image. An exception in any
                        // block stops all later blocks and the UPDATE, while files written by
                        // earlier blocks stay on disk.
                        byte[] bytes = Convert.FromBase64String(Allgemein_Temp.sHauptbildIBE.Substring(Allgemein_Temp.sHauptbildIBE.IndexOf(";base64,") + 8));
                        Directory.CreateDirectory(sPfad);
                        if (!Directory.Exists(sPfad + "\\HauptbildIBE\\"))
                        {
                            Directory.CreateDirectory(sPfad + "\\HauptbildIBE\\");
                        }
                        // The name is resolved inside the HauptbildIBE subfolder with the same
                        // containment check as the other image types.
                        string sDatei = Get_Bildpfad(sPfad + "\\HauptbildIBE\\", Allgemein_Temp.sHauptbildIBEDateiname);
                        if (!File.Exists(sDatei))
                        {
                            using (var imageFile = new FileStream(sDatei, FileMode.Create))
                            {
                                imageFile.Write(bytes, 0, bytes.Length);
                                imageFile.Flush();
                            }
                        }
                    }
                    //ResponsivesBildCleo speichern
                    if (oFunctions.Check_Eingaben(Allgemein_Temp.sResponsivesBildCleo) != "" && Allgemein_Temp.sResponsivesBildCleoDateiname != null)
                    {
                        // The responsive CLEO image follows the same rules: the payload must not
                        // be empty after Check_Eingaben and the file name must not be null.
                        byte[] bytes = Convert.FromBase64String(Allgemein_Temp.sResponsivesBildCleo.Substring(Allgemein_Temp.sResponsivesBildCleo.IndexOf(";base64,") + 8));
                        Directory.CreateDirectory(sPfad);
                        if (!Directory.Exists(sPfad + "\\ResponsivesBildCleo\\"))
                        {
                            Directory.CreateDirectory(sPfad + "\\ResponsivesBildCleo\\");
                        }
                        // An existing file under this name is left untouched by the check just
                        // below.
                        string sDatei = Get_Bildpfad(sPfad + "\\ResponsivesBildCleo\\", Allgemein_Temp.sResponsivesBildCleoDateiname);
                        if (!File.Exists(sDatei))
                        {
                            using (var imageFile = new FileStream(sDatei, FileMode.Create))
                            {
                                imageFile.Write(bytes, 0, bytes.Length);
                                imageFile.Flush();
                            }
                        }
                    }
                    //ResponsivesBildIBE speichern
                    if (oFunctions.Check_Eingaben(Allgemein_Temp.sResponsivesBildIBE) != "" && Allgemein_Temp.sResponsivesBildIBEDateiname != null)
                    {
                        // Same handling for the responsive IBE image. Its payload is cleared from
                        // the object before logging, like the other four image payloads.
                        byte[] bytes = Convert.FromBase64String(Allgemein_Temp.sResponsivesBildIBE.Substring(Allgemein_Temp.sResponsivesBildIBE.IndexOf(";base64,") + 8));
                        Directory.CreateDirectory(sPfad);
                        if (!Directory.Exists(sPfad + "\\ResponsivesBildIBE\\"))
                        {
                            Directory.CreateDirectory(sPfad + "\\ResponsivesBildIBE\\");
                        }
                        // Resolved inside the ResponsivesBildIBE subfolder, with the same
                        // containment check as the other image types.
                        string sDatei = Get_Bildpfad(sPfad + "\\ResponsivesBildIBE\\", Allgemein_Temp.sResponsivesBildIBEDateiname);
                        if (!File.Exists(sDatei))
                        {
                            using (var imageFile = new FileStream(sDatei, FileMode.Create))
                            {
                                imageFile.Write(bytes, 0, bytes.Length);
                                imageFile.Flush();
                            }
                        }
                    }
                    // The logo is written last. Unlike the five images above, sLogo is not cleared
                    // before the protocol entry below, so the logged copy still contains it.
                    if (oFunctions.Check_Eingaben(Allgemein_Temp.sLogo) != "" && Allgemein_Temp.sLogoDateiname != null)
                    {
                        // Same marker search and decoding as the other images. A logo without the
                        // data URL prefix is decoded from index 7.
                        byte[] bytes = Convert.FromBase64String(Allgemein_Temp.sLogo.Substring(Allgemein_Temp.sLogo.IndexOf(";base64,") + 8));
                        Directory.CreateDirectory(sPfad);
                        if (!Directory.Exists(sPfad + "\\Logo\\"))
                        {
                            Directory.CreateDirectory(sPfad + "\\Logo\\");
                        }
                        // Resolved inside the Logo subfolder, with the same containment check as
                        // the other images.
                        string sDatei = Get_Bildpfad(sPfad + "\\Logo\\", Allgemein_Temp.sLogoDateiname);
                        if (!File.Exists(sDatei))
                        {
                            using (var imageFile = new FileStream(sDatei, FileMode.Create))
                            {
                                imageFile.Write(bytes, 0, bytes.Length);
                                imageFile.Flush();
                            }
                        }
                    }

                    // The UPDATE runs only after every image block has finished. An invalid
                    // payload or file name therefore stops the database change, but not file
                    // writes that already happened.
                    oSqlFunctions.Save_DataToDatabase(sql);

                    // Reads the GOOGLE_HOTELS flag from LIZENZEN for this hotel. Without a
                    // LIZENZEN row, Edit_Hotelliste is not called.
                    DataTable Daten_Google = oSqlFunctions.Get_DataFromDatabase("select GOOGLE_HOTELS from LIZENZEN where HOTEL_ID='" + oFunctions.Check_Eingaben(Allgemein_Temp.sHotelId) + "'");
                    if (Daten_Google.Rows.Count > 0)
                    {
                        // The flag goes to string and back through Convert.ToBoolean, which
                        // accepts True or False in any letter case. Only true triggers
                        // Edit_Hotelliste, with true as its second argument, the given list path
                        // and the user.
                        if (Convert.ToBoolean(oFunctions.Check_NullValues(Daten_Google.Rows[0]["GOOGLE_HOTELS"],"BOOL").ToString()))
                        {
                            oGoo.Edit_Hotelliste(Allgemein_Temp.sHotelId, true, sPfadGoogle, sUser);
                        }
                    }

                    // Five image payloads are blanked on the caller's object before it is
                    // serialised, so the logged copy leaves them out. The caller's instance
                    // changes too. sLogo and sHintergrundgrafik keep their content.
                    Allgemein_Temp.sResponsivesBildCleo = "";
                    Allgemein_Temp.sResponsivesBildIBE = "";
                    Allgemein_Temp.sHauptbildCleo = "";
                    Allgemein_Temp.sHauptbildIBE = "";
                    Allgemein_Temp.sHotelbild = "";

                    // XmlSerializer writes the public fields and properties of Allgemein. That
                    // copy becomes the BEARBEITEN protocol entry, keyed by the hotel id and by the
                    // Guid that Get_Allgemein read from the ID column.
                    XmlSerializer oXmlDatentypen = new XmlSerializer(typeof(Allgemein));
                    oFunctions.Write_ProtokollDaten(oXmlDatentypen, Allgemein_Temp, "BEARBEITEN", "Allgemein", sUser, Allgemein_Temp.sHotelId, Allgemein_Temp.Id.ToString(), "");
                }
            }
            catch (Exception ex)
            {
                // With a null Allgemein_Temp the try body does nothing and cannot throw. This line
                // therefore only runs with a non-null object whose sHotelId it can read.
                oFunctions.Write_ProtokollFehler(Allgemein_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// setzt den Pfad einer Bilddatei im angegebenen Ordner zusammen
        /// </summary>
        private static string Get_Bildpfad(string sOrdner, string sDateiname)
        {
            // Turns the folder into an absolute path that ends in exactly one separator. The
            // prefix test below then cannot match a sibling folder whose name merely starts the
            // same way: C:\Bilder\Logo\ is not a prefix of C:\Bilder\Logo2\a.png.
            string sBasis = Path.GetFullPath(sOrdner).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // Path.Combine followed by GetFullPath resolves .. segments. An absolute file name
            // replaces the folder entirely, so the check below sees the real target path.
            string sVoll = Path.GetFullPath(Path.Combine(sBasis, sDateiname));
            // Rejects any target outside the folder, and one equal to the folder itself. With the
            // base C:\Bilder\Logo\, "a.png" gives C:\Bilder\Logo\a.png and is returned, "..\a.png"
            // gives C:\Bilder\a.png and throws, and "" gives the base itself (same length) and
            // throws. The comparison ignores letter case.
            if (!sVoll.StartsWith(sBasis, StringComparison.OrdinalIgnoreCase) || sVoll.Length == sBasis.Length)
            {
                throw new ArgumentException("Ungültiger Dateiname", "sDateiname");
            }
            return sVoll;
        }

        /// <summary>
        /// löscht Bilddateien aus SQL-Datenbank
        /// </summary>
        public void Delete_Bild(string sTyp, string sHotelId)
        {
            // The database changes are wrapped below so that errors are logged with the hotel id
            // before being rethrown.
            Functions oFunctions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();

            try
            {
                // sTyp is compared in upper case, so "logo" and "Logo" both match. A null sTyp
                // throws in ToUpper, which is logged and rethrown. An unknown type passes all
                // branches and changes nothing.
                if (sTyp.ToUpper() == "LOGO")
                {
                    // Empties both the payload and its file name in one statement. This method
                    // does not touch the files that Update_Allgemein wrote to disk.
                    string sql = "update HOTEL set LOGO='', LOGO_DATEINAME='' where HOTEL_ID='" + oFunctions.Check_Eingaben(sHotelId) + "'";
                    oSqlFunctions.Save_DataToDatabase(sql);
                }
                else if (sTyp.ToUpper() == "HOTELBILD")
                {
                    string sql = "update HOTEL set HOTELBILD='', HOTELBILD_DATEINAME='' where HOTEL_ID='" + oFunctions.Check_Eingaben(sHotelId) + "'";
                    oSqlFunctions.Save_DataToDatabase(sql);
                }
                else if (sTyp.ToUpper() == "HAUPTBILDIBE")
                {
                    // The type strings have no underscores ("HAUPTBILDIBE"), while the column
                    // names do (HAUPTBILD_IBE).
                    string sql = "update HOTEL set HAUPTBILD_IBE='', HAUPTBILD_IBE_DATEINAME='' where HOTEL_ID='" + oFunctions.Check_Eingaben(sHotelId) + "'";
                    oSqlFunctions.Save_DataToDatabase(sql);
                }
                else if (sTyp.ToUpper() == "HAUPTBILDCLEO")
                {
                    string sql = "update HOTEL set HAUPTBILD_CLEO='', HAUPTBILD_CLEO_DATEINAME='' where HOTEL_ID='" + oFunctions.Check_Eingaben(sHotelId) + "'";
                    oSqlFunctions.Save_DataToDatabase(sql);
                }
                else if (sTyp.ToUpper() == "RESPONSIVESBILDIBE")
                {
                    string sql = "update HOTEL set RESPONSIVES_BILD_IBE='', RESPONSIVES_BILD_IBE_DATEINAME='' where HOTEL_ID='" + oFunctions.Check_Eingaben(sHotelId) + "'";
                    oSqlFunctions.Save_DataToDatabase(sql);
                }
                else if (sTyp.ToUpper() == "RESPONSIVESBILDCLEO")
                {
                    // Six types are handled in all. HINTERGRUNDBILD has no branch, so it can only
                    // be changed through Update_Allgemein.
                    string sql = "update HOTEL set RESPONSIVES_BILD_CLEO='', RESPONSIVES_BILD_CLEO_DATEINAME='' where HOTEL_ID='" + oFunctions.Check_Eingaben(sHotelId) + "'";
                    oSqlFunctions.Save_DataToDatabase(sql);
                }
            }
            catch (Exception ex)
            {
                // Database errors are logged with the hotel id and rethrown.
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Funktion zum Senden der Bestätigungsmail an Hotels und den Betreiber nach dem Erstellen eines Hotelzugangs
        /// </summary>
        /// <param name="bBestaetigung">Gibt die Bestätigungsmail auch an das Hotel raus?</param>
        private void Send_Bestaetigung(string sHotelId, string sPasswort, string sEmail, Allgemein.EnumLand enumLand, bool bBestaetigung)
        {
            // Helper of Insert_Allgemein. It builds an HTML welcome mail in German or English,
            // attaches an inline logo, sends the mail over SMTP, and logs and rethrows any error
            // so that Insert_Allgemein returns false.
            Functions oFunctions = new Functions();

            try
            {
                //Nachricht per Email versenden
                String sEmpfaenger = sEmail;
                // This fixed sender fills both From and Sender. Replies are directed to
                // Common.sEmailNoreply further down.
                String sSender = "reservierung@hotelbooking.example";
                // The subject also serves as the bold heading at the top of the body. Each sText
                // string is one heading or paragraph of the body. These German values stay only
                // for the three countries named in the switch below.
                String sBetreff = "Herzlich Willkommen bei HotelDesk!";
                String sText = "Die Registrierung Ihres Hotels ist soeben erfolgt.";
                String sText2 = "Mit dieser E-Mail senden wir Ihnen die wichtigsten Informationen für einen erfolgreichen Start mit Ihrem neuen Online-Buchungssystem HotelDesk.";
                String sText3 = "Ihre Login - Daten";
                String sText4 = "Login - Seite:";
                // The body puts the password directly after this label, as plain text.
                String sText5 = "Passwort: ";
                String sText6 = "Erste Schritte";
                String sText7 = "Im Menü \"Konfiguration\" - \"Allgemein\" finden Sie alle Grundeinstellungen, die später den gesamten Buchungsvorgang beeinflussen. Bitte füllen Sie diese sorgfältig aus.";
                String sText8 = "Damit Sie für Ihre Gäste buchbar sind, müssen folgende Menüpunkte bearbeitet werden:";
                String sText9 = "\"Konfiguration\" - \"Kategorien\": Anlegen der Zimmerkategorien";
                String sText10 = "\"Preise & Verfügbarkeiten\": Speichern von Preisen & Verfügbarkeiten für jede der Kategorien - dieser Bearbeitungspunkt entfällt, wenn Sie eine Schnittstelle zu einer Hotelsoftware oder einem Channelmanager beauftragt haben.";
                String sText11 = "Für unsere hotline Hotelsoftware Kunden: Bitte beachten Sie, dass die Preislisten im Tagespreissystem dauerhaft für 365 Tage vollständig zugeordnet sein müssen.";
                String sText12 = "Sie brauchen Hilfe?";
                String sText13 = "In jedem der einzelnen Menüpunkte befindet sich in der Fußzeile ein Button mit der Aufschrift \"Hilfe\". Durch einen Klick öffnen sich die wichtigsten Informationen zu diesem Menü. Eine vollständige Anleitung finden Sie auch in Ihrem Selbstverwaltungsmenü links unten über den Button \"Hilfe\".";
                String sText14 = "Für Ihre Homepage";
                String sText15 = "Damit das Buchungssystem auf Ihrer Homepage zu sehen ist, muss dieses noch durch Ihren Webmaster verlinkt werden.";
                String sText16 = "Informationen zur Verlinkung erhalten Sie unter folgendem Link:";
                String sText17 = "Das war's schon!";
                String sText18 = "Wenn Sie alle oben genannten Punkte erledigt haben, dann steht Ihrer ersten Buchung über die eigene Homepage mit HotelDesk nichts mehr im Wege.";
                String sText19 = "Kontakt";
                String sText20 = "Sollten Sie Fragen haben oder unsere Hilfe benötigen, stehen wir Ihnen selbstverständlich gerne zur Verfügung.";
                String sText21 = "Unsere Supportzeiten sind Montag bis Freitag von 09:00 bis 17:00 Uhr.";
                String sText22 = "Sie erreichen uns unter:";
                String sText23 = "Telefon:";
                String sText25 = "Viel Erfolg wünscht Ihnen";
                String sText26 = "Ihr HotelDesk Team";
                // sText27 sits in the body after the bullet list, between sText11 and sText12, so
                // the numbering does not follow the body order. No sText24 is declared.
                String sText27 = "Unter dem Menüpunkt \"Zusatzoptionen\" finden Sie weitere wichtige ergänzende Einstellungen u.a. zu den Themen Extraleistungen, Verpflegungsleistungen und Ihre individuelle Stornierungsfrist.";
                
                //Sprachsteuerung (Deutschland, Schweiz, Österreich deutsch, sonst englisch)
                string sAdminSeite = "de-DE";
                // Deutschland, Oesterreich and Schweiz fall through to an empty break and keep the
                // German texts and de-DE. Every other member, and any number outside the enum,
                // takes the default branch and gets English.
                switch (enumLand)
                {
                    case Allgemein.EnumLand.Deutschland:
                    case Allgemein.EnumLand.Oesterreich:
                    case Allgemein.EnumLand.Schweiz:
                        break;
                    default:
                        // sAdminSeite becomes part of the link path in the body, so English mails
                        // link to the en-US form of the page.
                        sAdminSeite = "en-US";
                        // All German strings are replaced in this branch, including the subject,
                        // so the body below needs no language check of its own.
                        sBetreff = "Welcome to HotelDesk!";
                        sText = "Your hotel has just been registered";
                        sText2 = "With this e-mail we will send you the most important information for a successful start with your new online booking system HotelDesk.";
                        sText3 = "Your login data";
                        sText4 = "Login - Page:";
                        sText5 = "Password: ";
                        sText6 = "First Steps";
                        sText7 = "In the \"Configuration\" - \"General\" menu you will find all the basic settings that will later influence the entire booking process. Please fill them in carefully.";
                        sText8 = "In order to be bookable for your guests, the following menu items must be edited:";
                        sText9 = "\"Configuration\" - \"Categories\": Creating room categories";
                        sText10 = "\"Prices & Availabilities\": Save prices & availabilities for each of the categories - this processing point is omitted if you have ordered an interface to a hotel software or a channel manager";
                        sText11 = "For our hotline Hotelsoftware customers: Please note that the price lists in the daily price system must be permanently assigned in full for 365 days.";
                        sText12 = "You need help?";
                        sText13 = "In each of the individual menu items there is a button with the inscription \"Help\" in the footer. One click opens the most important information about this menu. You can also find complete instructions in your self-administration menu at the bottom left via the \"Help\" button.";
                        sText14 = "For your homepage";
                        sText15 = "So that the booking system can be seen on your homepage, it must still be linked by your webmaster.";
                        sText16 = "For information about linking, please use the following link:";
                        sText17 = "That's it!";
                        sText18 = "Once you have completed all the above points, nothing will stand in the way of your first booking via your own homepage with HotelDesk.";
                        sText19 = "Contact";
                        sText20 = "If you have any questions or need our help, please do not hesitate to contact us.";
                        sText21 = "Our support hours are Monday to Friday from 09:00 to 17:00 o'clock.";
                        sText22 = "You can reach us under:";
                        sText23 = "Phone:";
                        sText25 = "We wish you every success";
                        sText26 = "Your HotelDesk team";
                        sText27 = "Under the menu item \"Additional options\" you will find further important supplementary settings, among other things, on the topics of extra services, catering services and your individual cancellation period.";
                        break;
                }
                // HTML 4 markup with inline font tags. The hotel id appears three times: once as
                // the login id and twice in the link path after sAdminSeite. The closing img tag
                // refers to cid:Logo, which points to the attachment whose ContentId is set to
                // Logo below.
                String sBody = "<!DOCTYPE html PUBLIC \"-//W3C//DTD HTML 4.0 Transitional//EN\">" +
                               "<html>" +
                               "<head>" +
                               "<META http-equiv=Content-Type content=\"text/html; charset=utf-8\"><meta name=GENERATOR content=\"MSHTML 11.00.10586.962\"/>" +
                               "</head>" +
                               "<body> " +
                               "<div>&nbsp;</div>" +
                               "<div><font color=#00305e face=Verdana size=2><strong>" + sBetreff + "</strong></font></div>" +
                               "<div>&nbsp;</div>" +
                               "<div><font face=Verdana size=2>" + sText + "</font></div>" +
                               "<div><font face=Verdana size=2>" + sText2 + "</font></div>" +
                               "<div>&nbsp;</div>" +
                               "<div><font color=#00305e face=Verdana size=2><strong>" + sText3 + "</strong></font></div>" +
                               "<div><font face=Verdana size=2>" + sText4 + " <a href=\"https://admin.hotelbooking.example/\">https://admin.hotelbooking.example/</a></font></div>" +
                               "<div><font face=Verdana size=2>Hotel - ID: " + sHotelId + "</font></div>" +
                               "<div><font face=Verdana size=2>" + sText5 + sPasswort + "</font></div>" +
                               "<div>&nbsp;</div>" +
                               "<div><font color=#00305e face=Verdana size=2><strong>" + sText6 + "</strong></font></div>" +
                               "<div><font face=Verdana size=2>" + sText7 + "</font></div>" +
                               "<div>&nbsp;</div>" +
                               "<div><font face=Verdana size=2>" + sText8 + "</font></div>" +
                               "<ul><li><font face=Verdana size=2>" + sText9 + "</font></li>" +
                               "<li><font face=Verdana size=2>" + sText10 + "</font><br /><font face=Verdana size=2>" + sText11 + "</font></li></ul>" +
                               "<div><font face=Verdana size=2>" + sText27 + "</font></div>" +
                               "<div>&nbsp;</div>" +
                               "<div><font color=#00305e face=Verdana size=2><strong>" + sText12 + "</strong></font></div>" +
                               "<div><font face=Verdana size=2>" + sText13 + "</font></div>" +
                               "<div>&nbsp;</div>" +
                               "<div><font color=#00305e face=Verdana size=2><strong>" + sText14 + "</strong></font></div>" +
                               "<div><font face=Verdana size=2>" + sText15 + "</font></div>" +
                               "<div><font face=Verdana size=2>" + sText16 + "</font></div>" +
                               "<div><font face=Verdana size=2><a href=\"https://admin.hotelbooking.example/Links/Index/"
                               + sAdminSeite + "/" + sHotelId + "/" + sHotelId + "\">https://admin.hotelbooking.example/Links/Index/" 
                               + sAdminSeite + "/" + sHotelId + "/" + sHotelId + "</a></font></div>" +
                               "<div>&nbsp;</div>" +
                               "<div><font color=#00305e face=Verdana size=2><strong>" + sText17 + "</strong></font></div>" +
                               "<div><font face=Verdana size=2>" + sText18 + "</font></div>" +
                               "<div>&nbsp;</div>" +
                               "<div><font color=#00305e face=Verdana size=2><strong>" + sText19 + "</strong></font></div>" +
                               "<div><font face=Verdana size=2>" + sText20 + "</font></div>" +
                               "<div><font face=Verdana size=2>" + sText21 + "</font></div>" +
                               "<div><font face=Verdana size=2>" + sText22 + "</font></div>" +
                               "<div><font face=Verdana size=2>" + sText23 + " +49(0) 1234 56 78 90 </font></div>" +
                               "<div><font face=Verdana size=2>E-Mail: " +
                               "<a href=\"mailto:info@hoteldesk.example\" >info@hoteldesk.example</a></font></div>" +
                               "<div>&nbsp;</div>" +
                               "<div>&nbsp;</div>" +
                               "<div><font face=Verdana size=2>" + sText25 + "</font></div>" +
                               "<div>&nbsp;</div>" +
                               "<div><font face=Verdana size=2>" + sText26 + "</font></div>" +
                               "<div>&nbsp;</div>" +
                               "<div><font face=Verdana size=2><img src=\"cid:Logo\" alt=\"\"></font></div>" +
                               "</body></html>";

                // The SMTP host comes from the MailServer app setting, and the port is fixed at 25
                // in the next line.
                SmtpClient smtpClient = new SmtpClient(System.Configuration.ConfigurationManager.AppSettings["MailServer"]);
                smtpClient.Port = 25;
                MailMessage email = new MailMessage();
                email.From = new MailAddress(sSender);
                email.Sender = new MailAddress(sSender);
                // Same subject as the heading in the body, in the language chosen above.
                email.Subject = sBetreff;
                email.Body = sBody;
                email.IsBodyHtml = true;
                // The Message-ID is built from the local time in the yyyyMMddHHmmssffff format (18
                // digits) plus a fixed domain part, enclosed in angle brackets.
                email.Headers.Add("Message-ID", string.Format("<{0}@{1}>", DateTime.Now.ToString("yyyyMMddHHmmssffff"), "mail.hotelbooking.example"));

                //NoReply
                email.ReplyToList.Add(new MailAddress(Common.sEmailNoreply));

                //Empfänger
                if (bBestaetigung == true && !String.IsNullOrWhiteSpace(sEmail) && new EmailAddressAttribute().IsValid(sEmail))
                {
                    // The hotel gets the mail only when bBestaetigung is true and its address is
                    // non-blank and passes EmailAddressAttribute. In that case the in-house
                    // address is added as Bcc.
                    email.To.Add(sEmpfaenger);
                    email.Bcc.Add(new MailAddress("info@hoteldesk.example"));
                }
                else
                {
                    // In every other case the in-house address is the only recipient. Whether
                    // anything is actually sent depends on the condition before smtpClient.Send.
                    email.To.Add("info@hoteldesk.example");
                }

                //Logo
                string pathToInlineLogo = Path.Combine(System.Configuration.ConfigurationManager.AppSettings["BilderVerzeichnis"], "Icons", "Logo_klein.png");
                // The logo is read from Icons\Logo_klein.png under the BilderVerzeichnis app
                // setting, combined with Path.Combine.
                Attachment logo = new Attachment(pathToInlineLogo);
                logo.ContentDisposition.Inline = true;
                logo.ContentDisposition.DispositionType = "inline";
                // The ContentId "Logo" is what the cid:Logo reference in the body points to.
                // Renaming one requires renaming the other.
                logo.ContentId = "Logo";
                logo.ContentType.MediaType = "image/png";
                logo.ContentType.Name = Path.GetFileName(pathToInlineLogo);
                email.Attachments.Add(logo);

                // Sends when bBestaetigung is false, or when it is true and the address passes
                // EmailAddressAttribute. With true and an address that fails the check, nothing is
                // sent, not even the in-house copy. EmailAddressAttribute treats null as valid, so
                // a null address with true still goes to the in-house address alone.
                if (bBestaetigung == false || (bBestaetigung == true && new EmailAddressAttribute().IsValid(sEmail)))
                {
                    smtpClient.Send(email);
                }
            }
            catch (Exception ex)
            {
                // The error is logged with the hotel id and rethrown. Insert_Allgemein then
                // reports false, although the HOTEL row is already saved.
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
