/*
 * Loads and saves the offer-manager settings of one hotel, stored in ANGEBOTMANAGER, together with
 * its link rows for arrangements, categories and arrangement-category pairs. Get_Angebotmanager
 * reads the settings row and the HpVp surcharge list. It then runs Get_Kategorie, Get_Arrangements
 * and Get_ArrangementKategorien in that order, and each of these also inserts any link rows that
 * are missing, so a read can write to the database. InsertOrUpdateData writes the object back: it
 * updates or inserts the settings row, then updates the link rows by their Id, so those rows must
 * already exist from an earlier load. Every method creates its own helper instances and logs
 * failures through Write_ProtokollFehler.
 */
using IxneDex.Database;
using System;
using System.Data;
using System.Linq;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Angebotmanager
{
    /// <summary>
    /// Alle Aktionen in der Datenbank
    /// </summary>
    public class AngebotmanagerFunctions
    {
        /// <summary>
        /// Benutzen von Schnellzugriff aufzeichnen
        /// </summary>
        /// <param name="sHotelId">HotelId</param>
        /// <param name="sUser">Benutzer</param>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            // Only Functions is needed, because Set_Schnellzugriff writes the whole quick-access
            // record itself.
            var functions = new Functions();
            try
            {
                // Apart from the hotel id and the user, every argument is a fixed literal, so each
                // call records the same quick-access entry for the given hotel and user.
                functions.Set_Schnellzugriff(sHotelId, "AM", "Edit", "", "", sUser, "Angebotmanager", "Offer manager");
            }
            catch (Exception ex)
            {
                // The error is logged but not rethrown, so a failed recording never reaches the
                // caller. The log entry carries the hotel id, the runtime class name and the
                // method name found by reflection.
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Angebotmanager aus der Datenbank holen
        /// </summary>
        /// <param name="sHotelId">HotelId</param>
        /// <param name="sUser">Benutzer</param>
        public Angebotmanager Get_Angebotmanager(string sHotelId, string sUser)
        {
            // Each call builds its own helpers, so no state is shared between calls or between
            // instances of this class.
            var functions = new Functions();
            var sqlfunctions = new SqlFunctions();
            // This helper supplies the Verpflegung surcharge list that Get_Kategorie later uses to
            // turn each category's stored ids into HpVpZuschlagDaten objects.
            var functionsHpVp = new Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDatenFunctions();

            // The three loaders below run inside this try, so their exceptions, which they log and
            // rethrow themselves, are caught and logged here a second time.
            try
            {
                //Neue Klasse erstellen
                Angebotmanager Angebotmanager_Temp = new Angebotmanager();
                // The hotel id is set before any query, so the returned object carries the
                // requested id even when no settings row exists or the id is null.
                Angebotmanager_Temp.sHotelId = sHotelId;

                //Datenbankeintrag holen
                if (sHotelId != null)
                {
                    //Abfragen in der Datenbank
                    DataTable dt = sqlfunctions.Get_DataFromDatabase("select * from ANGEBOTMANAGER where HOTEL_ID='" + functions.Check_Eingaben(sHotelId, true, -1) + "'");
                    // With zero rows, every setting keeps its default and Id stays unset. With
                    // several rows for one hotel, each pass overwrites the one before, so the last
                    // row wins. The loop reads dt.Rows directly and expects a non-null table.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Every column goes through Check_NullValues with a type tag before it is
                        // cast or converted. The direct cast to Guid here, and to the enums below,
                        // relies on the helper returning that exact type for the tag.
                        Angebotmanager_Temp.Id = (Guid)functions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        Angebotmanager_Temp.sHotelId = functions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // The stored integer is cast straight to the enum, so a number outside the
                        // named values still produces an enum value, without an error.
                        Angebotmanager_Temp.enumAnzeige = (Angebotmanager.EnumAnzeige)functions.Check_NullValues(dt.Rows[i]["ANZEIGE"], "INT");
                        Angebotmanager_Temp.enumAktionBeiBemerkung = (Angebotmanager.EnumAktionBeiBemerkung)functions.Check_NullValues(dt.Rows[i]["AKTION_BEI_BEMERKUNG"], "INT");
                        // The flags are converted with Convert.ToBoolean, so whatever
                        // Check_NullValues returns for the BOOL tag must be convertible, or the
                        // whole load fails.
                        Angebotmanager_Temp.bAngeboteFreihalten = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["ANGEBOTE_FREIHALTEN"], "BOOL"));
                        Angebotmanager_Temp.iAngeboteFreihaltenZeitraum = Convert.ToInt32(functions.Check_NullValues(dt.Rows[i]["ANGEBOTE_FREIHALTEN_ANZAHL_TAGE"], "INT"));
                        Angebotmanager_Temp.iEmailVerzoegerung = Convert.ToInt32(functions.Check_NullValues(dt.Rows[i]["EMAIL_VERZOEGERUNG"], "INT"));
                        Angebotmanager_Temp.iAngebotGueltigAnzahlTage = Convert.ToInt32(functions.Check_NullValues(dt.Rows[i]["ANGEBOTE_GUELTIG_ANZAHL_TAGE"], "INT"));
                        Angebotmanager_Temp.iAnzahlAngeboteAnzeige = Convert.ToInt32(functions.Check_NullValues(dt.Rows[i]["ANZAHL_ANGEBOTE_ANZEIGE"], "INT"));
                        Angebotmanager_Temp.iAnzahlAngeboteArrangementAnzeige = Convert.ToInt32(functions.Check_NullValues(dt.Rows[i]["ANZAHL_ANGEBOTE_ARRANGEMENT_ANZEIGE"], "INT"));
                        Angebotmanager_Temp.bAktiv = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL"));
                        // The password is read into the object, but the update statement in
                        // InsertOrUpdateData never writes PASSWORT; only its insert sets that
                        // column, from Get_NeuesPasswort.
                        Angebotmanager_Temp.sPasswort = functions.Check_NullValues(dt.Rows[i]["PASSWORT"], "STRING").ToString();
                        Angebotmanager_Temp.bAngebotAutomatischAuswaehlen = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["ANGEBOT_AUTOMATISCH_AUSWAEHLEN"], "BOOL"));
                        Angebotmanager_Temp.bKarteAnzeigen = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["KARTE_ANZEIGEN"], "BOOL"));
                        Angebotmanager_Temp.bWetterAnzeigen = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["WETTER_ANZEIGEN"], "BOOL"));
                        // Weather markup is kept as stored. On save it passes through
                        // Check_Eingaben like the other text values.
                        Angebotmanager_Temp.sWetterHtml = functions.Check_NullValues(dt.Rows[i]["WETTER_HTML"], "STRING").ToString();
                        // The field settings come in pairs: SB maps to a _SICHTBAR column and PF
                        // to a _PFLICHTFELD column, once per form field.
                        Angebotmanager_Temp.bAnredeSB = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["ANREDE_SICHTBAR"], "BOOL"));
                        Angebotmanager_Temp.bAnredePF = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["ANREDE_PFLICHTFELD"], "BOOL"));
                        Angebotmanager_Temp.bTitelSB = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["TITEL_SICHTBAR"], "BOOL"));
                        Angebotmanager_Temp.bTitelPF = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["TITEL_PFLICHTFELD"], "BOOL"));
                        Angebotmanager_Temp.bVornameSB = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["VORNAME_SICHTBAR"], "BOOL"));
                        Angebotmanager_Temp.bVornamePF = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["VORNAME_PFLICHTFELD"], "BOOL"));
                        Angebotmanager_Temp.bNachnameSB = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["NACHNAME_SICHTBAR"], "BOOL"));
                        Angebotmanager_Temp.bNachnamePF = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["NACHNAME_PFLICHTFELD"], "BOOL"));
                        Angebotmanager_Temp.bFirmaSB = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["FIRMA_SICHTBAR"], "BOOL"));
                        Angebotmanager_Temp.bFirmaPF = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["FIRMA_PFLICHTFELD"], "BOOL"));
                        Angebotmanager_Temp.bStrasseSB = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["STRASSE_SICHTBAR"], "BOOL"));
                        Angebotmanager_Temp.bStrassePF = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["STRASSE_PFLICHTFELD"], "BOOL"));
                        Angebotmanager_Temp.bPlzSB = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["PLZ_SICHTBAR"], "BOOL"));
                        Angebotmanager_Temp.bPlzPF = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["PLZ_PFLICHTFELD"], "BOOL"));
                        Angebotmanager_Temp.bOrtSB = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["ORT_SICHTBAR"], "BOOL"));
                        Angebotmanager_Temp.bOrtPF = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["ORT_PFLICHTFELD"], "BOOL"));
                        Angebotmanager_Temp.bLandSB = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["LAND_SICHTBAR"], "BOOL"));
                        Angebotmanager_Temp.bLandPF = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["LAND_PFLICHTFELD"], "BOOL"));
                        Angebotmanager_Temp.bTelefonSB = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["TELEFON_SICHTBAR"], "BOOL"));
                        Angebotmanager_Temp.bTelefonPF = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["TELEFON_PFLICHTFELD"], "BOOL"));
                        Angebotmanager_Temp.bFaxSB = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["FAX_SICHTBAR"], "BOOL"));
                        Angebotmanager_Temp.bFaxPF = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["FAX_PFLICHTFELD"], "BOOL"));
                        Angebotmanager_Temp.bEmailSB = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["EMAIL_SICHTBAR"], "BOOL"));
                        Angebotmanager_Temp.bEmailPF = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["EMAIL_PFLICHTFELD"], "BOOL"));
                        // Each weekday has one flag plus its Von and Bis values, which stay
                        // strings exactly as stored. No time parsing happens here.
                        Angebotmanager_Temp.bBlackoutMontag = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["BLACKOUT_MONTAG"], "BOOL"));
                        Angebotmanager_Temp.sBlackoutMontagVon = functions.Check_NullValues(dt.Rows[i]["BLACKOUT_MONTAG_VON"], "STRING").ToString();
                        Angebotmanager_Temp.sBlackoutMontagBis = functions.Check_NullValues(dt.Rows[i]["BLACKOUT_MONTAG_BIS"], "STRING").ToString();
                        Angebotmanager_Temp.bBlackoutDienstag = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["BLACKOUT_DIENSTAG"], "BOOL"));
                        Angebotmanager_Temp.sBlackoutDienstagVon = functions.Check_NullValues(dt.Rows[i]["BLACKOUT_DIENSTAG_VON"], "STRING").ToString();
                        Angebotmanager_Temp.sBlackoutDienstagBis = functions.Check_NullValues(dt.Rows[i]["BLACKOUT_DIENSTAG_BIS"], "STRING").ToString();
                        Angebotmanager_Temp.bBlackoutMittwoch = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["BLACKOUT_MITTWOCH"], "BOOL"));
                        Angebotmanager_Temp.sBlackoutMittwochVon = functions.Check_NullValues(dt.Rows[i]["BLACKOUT_MITTWOCH_VON"], "STRING").ToString();
                        Angebotmanager_Temp.sBlackoutMittwochBis = functions.Check_NullValues(dt.Rows[i]["BLACKOUT_MITTWOCH_BIS"], "STRING").ToString();
                        Angebotmanager_Temp.bBlackoutDonnerstag = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["BLACKOUT_DONNERSTAG"], "BOOL"));
                        Angebotmanager_Temp.sBlackoutDonnerstagVon = functions.Check_NullValues(dt.Rows[i]["BLACKOUT_DONNERSTAG_VON"], "STRING").ToString();
                        Angebotmanager_Temp.sBlackoutDonnerstagBis = functions.Check_NullValues(dt.Rows[i]["BLACKOUT_DONNERSTAG_BIS"], "STRING").ToString();
                        Angebotmanager_Temp.bBlackoutFreitag = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["BLACKOUT_FREITAG"], "BOOL"));
                        Angebotmanager_Temp.sBlackoutFreitagVon = functions.Check_NullValues(dt.Rows[i]["BLACKOUT_FREITAG_VON"], "STRING").ToString();
                        Angebotmanager_Temp.sBlackoutFreitagBis = functions.Check_NullValues(dt.Rows[i]["BLACKOUT_FREITAG_BIS"], "STRING").ToString();
                        Angebotmanager_Temp.bBlackoutSamstag = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["BLACKOUT_SAMSTAG"], "BOOL"));
                        Angebotmanager_Temp.sBlackoutSamstagVon = functions.Check_NullValues(dt.Rows[i]["BLACKOUT_SAMSTAG_VON"], "STRING").ToString();
                        Angebotmanager_Temp.sBlackoutSamstagBis = functions.Check_NullValues(dt.Rows[i]["BLACKOUT_SAMSTAG_BIS"], "STRING").ToString();
                        Angebotmanager_Temp.bBlackoutSonntag = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["BLACKOUT_SONNTAG"], "BOOL"));
                        Angebotmanager_Temp.sBlackoutSonntagVon = functions.Check_NullValues(dt.Rows[i]["BLACKOUT_SONNTAG_VON"], "STRING").ToString();
                        Angebotmanager_Temp.sBlackoutSonntagBis = functions.Check_NullValues(dt.Rows[i]["BLACKOUT_SONNTAG_BIS"], "STRING").ToString();
                    }

                    //Verpflegungen holen
                    Angebotmanager_Temp.List_Verpflegung = functionsHpVp.Get_HpVpZuschlaege(Angebotmanager_Temp.sHotelId);
                    // The list is replaced by a new list sorted by sBezDe. It has to be loaded
                    // before Get_Kategorie runs, because that method looks up each stored
                    // Verpflegung id in it.
                    Angebotmanager_Temp.List_Verpflegung = Angebotmanager_Temp.List_Verpflegung.OrderBy(o => o.sBezDe).ToList();

                    //Kategorie holen
                    Get_Kategorie(ref Angebotmanager_Temp, sUser);

                    //Arrangements holen, wenn neu, dann gleich in der Datenbank erfassen
                    Get_Arrangements(ref Angebotmanager_Temp, sUser);

                    //ArrangementKategorie holen, wenn neu, dann gleich in der Datenbank erfassen
                    Get_ArrangementKategorien(ref Angebotmanager_Temp, sUser);

                    //Sortieren
                    Angebotmanager_Temp.List_Arrangements = Angebotmanager_Temp.List_Arrangements.OrderBy(o => o.sArrangementBezeichnung).ToList();
                    // Sorting runs only after Get_ArrangementKategorien has paired each
                    // arrangement with each category. Each arrangement's own category list
                    // therefore keeps the unsorted order of List_Kategorien from pairing time,
                    // while the two top-level lists are reordered by name. The loaders must run in
                    // the order above, because the pairing step needs both lists filled.
                    Angebotmanager_Temp.List_Kategorien = Angebotmanager_Temp.List_Kategorien.OrderBy(o => o.sKategorieBezeichnung).ToList();
                }

                // A null hotel id skips every query and loader, so the caller gets an object
                // holding only the null id and the constructor defaults.
                return Angebotmanager_Temp;
            }
            catch (Exception ex)
            {
                // The failure is logged with the requested hotel id and then rethrown.
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // A bare throw keeps the original stack trace, so the caller sees the exception
                // from where it was first raised.
                throw;            
            }
        }

        /// <summary>
        /// Neue Daten in der Datenbank erfassen
        /// </summary>
        /// <param name="Angebotmanager_Temp">Angebotmanager</param>
        /// <param name="sUser">Benutzer</param>
        /// <returns>bErfasst</returns>
        public bool InsertOrUpdateData(Angebotmanager Angebotmanager_Temp, string sUser)
        {
            // Like the loader, this method builds its own helpers for each call.
            var functions = new Functions();
            var sqlfunctions = new SqlFunctions();

            // Inside this try, every failure is logged and becomes a false return instead of an
            // exception.
            try
            {
                //Datenbankeintrag prüfen
                if (Angebotmanager_Temp != null)
                {
                    // Whether a row exists is decided by a fresh query on the hotel id, not by the
                    // object's Id. An object whose hotel has no settings row is therefore
                    // inserted, whatever Id it carries.
                    DataTable dt = sqlfunctions.Get_DataFromDatabase("select * from ANGEBOTMANAGER where HOTEL_ID='" + functions.Check_Eingaben(Angebotmanager_Temp.sHotelId, true, -1) + "'");
                    // A null table is handled like an empty one and leads to the insert branch.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        //Vorhanden, also bearbeiten
                        string sSqlInsert = "update ANGEBOTMANAGER set AKTIV='" + Angebotmanager_Temp.bAktiv + "', ANZEIGE='" + ((int)Angebotmanager_Temp.enumAnzeige) + "', AKTION_BEI_BEMERKUNG='" 
                                            + ((int)Angebotmanager_Temp.enumAktionBeiBemerkung) + "', ANGEBOTE_FREIHALTEN='" + Angebotmanager_Temp.bAngeboteFreihalten + "', ANGEBOTE_FREIHALTEN_ANZAHL_TAGE='" + Angebotmanager_Temp.iAngeboteFreihaltenZeitraum 
                                            + "', EMAIL_VERZOEGERUNG='" + Angebotmanager_Temp.iEmailVerzoegerung + "', ANGEBOTE_GUELTIG_ANZAHL_TAGE='" + Angebotmanager_Temp.iAngebotGueltigAnzahlTage 
                                            + "', ANZAHL_ANGEBOTE_ANZEIGE='" + Angebotmanager_Temp.iAnzahlAngeboteAnzeige + "', ANZAHL_ANGEBOTE_ARRANGEMENT_ANZEIGE='" + Angebotmanager_Temp.iAnzahlAngeboteArrangementAnzeige
                                            + "', ANGEBOT_AUTOMATISCH_AUSWAEHLEN='" + Angebotmanager_Temp.bAngebotAutomatischAuswaehlen + "', KARTE_ANZEIGEN='" + Angebotmanager_Temp.bKarteAnzeigen + "', WETTER_ANZEIGEN='" 
                                            + Angebotmanager_Temp.bWetterAnzeigen + "', WETTER_HTML='" + functions.Check_Eingaben(Angebotmanager_Temp.sWetterHtml, true, -1) + "', ANREDE_SICHTBAR='" + Angebotmanager_Temp.bAnredeSB
                                            + "', ANREDE_PFLICHTFELD='" + Angebotmanager_Temp.bAnredePF + "', TITEL_SICHTBAR='" + Angebotmanager_Temp.bTitelSB + "', TITEL_PFLICHTFELD='" + Angebotmanager_Temp.bTitelPF
                                            + "', VORNAME_SICHTBAR='" + Angebotmanager_Temp.bVornameSB + "', VORNAME_PFLICHTFELD='" + Angebotmanager_Temp.bVornamePF + "', NACHNAME_SICHTBAR='" + Angebotmanager_Temp.bNachnameSB 
                                            + "', NACHNAME_PFLICHTFELD='" + Angebotmanager_Temp.bNachnamePF + "', FIRMA_SICHTBAR='" + Angebotmanager_Temp.bFirmaSB + "', FIRMA_PFLICHTFELD='" + Angebotmanager_Temp.bFirmaPF
                                            + "', STRASSE_SICHTBAR='" + Angebotmanager_Temp.bStrasseSB + "', STRASSE_PFLICHTFELD='" + Angebotmanager_Temp.bStrassePF + "', PLZ_SICHTBAR='" + Angebotmanager_Temp.bPlzSB 
                                            + "', PLZ_PFLICHTFELD='" + Angebotmanager_Temp.bPlzPF + "', ORT_SICHTBAR='" + Angebotmanager_Temp.bOrtSB + "', ORT_PFLICHTFELD='" + Angebotmanager_Temp.bOrtPF 
                                            + "', LAND_SICHTBAR='" + Angebotmanager_Temp.bLandSB + "', LAND_PFLICHTFELD='" + Angebotmanager_Temp.bLandPF + "', TELEFON_SICHTBAR='" + Angebotmanager_Temp.bTelefonSB
                                            + "', TELEFON_PFLICHTFELD='" + Angebotmanager_Temp.bTelefonPF + "', FAX_SICHTBAR='" + Angebotmanager_Temp.bFaxSB + "', FAX_PFLICHTFELD='" + Angebotmanager_Temp.bFaxPF
                                            + "', EMAIL_SICHTBAR='" + Angebotmanager_Temp.bEmailSB + "', EMAIL_PFLICHTFELD='" + Angebotmanager_Temp.bEmailPF
                                            + "', BLACKOUT_MONTAG='" + Angebotmanager_Temp.bBlackoutMontag + "', BLACKOUT_MONTAG_VON='" + functions.Check_Eingaben(Angebotmanager_Temp.sBlackoutMontagVon, true, -1) 
                                            + "', BLACKOUT_MONTAG_BIS='" + functions.Check_Eingaben(Angebotmanager_Temp.sBlackoutMontagBis, true, -1) + "', BLACKOUT_DIENSTAG='" + Angebotmanager_Temp.bBlackoutDienstag 
                                            + "', BLACKOUT_DIENSTAG_VON='" + functions.Check_Eingaben(Angebotmanager_Temp.sBlackoutDienstagVon, true, -1) + "', BLACKOUT_DIENSTAG_BIS='" + functions.Check_Eingaben(Angebotmanager_Temp.sBlackoutDienstagBis, true, -1)
                                            + "', BLACKOUT_MITTWOCH='" + Angebotmanager_Temp.bBlackoutMittwoch + "', BLACKOUT_MITTWOCH_VON='" + functions.Check_Eingaben(Angebotmanager_Temp.sBlackoutMittwochVon, true, -1) 
                                            + "', BLACKOUT_MITTWOCH_BIS='" + functions.Check_Eingaben(Angebotmanager_Temp.sBlackoutMittwochBis, true, -1) + "', BLACKOUT_DONNERSTAG='" + Angebotmanager_Temp.bBlackoutDonnerstag
                                            + "', BLACKOUT_DONNERSTAG_VON='" + functions.Check_Eingaben(Angebotmanager_Temp.sBlackoutDonnerstagVon, true, -1) + "', BLACKOUT_DONNERSTAG_BIS='" + functions.Check_Eingaben(Angebotmanager_Temp.sBlackoutDonnerstagBis, true, -1) 
                                            + "', BLACKOUT_FREITAG='" + Angebotmanager_Temp.bBlackoutFreitag + "', BLACKOUT_FREITAG_VON='" + functions.Check_Eingaben(Angebotmanager_Temp.sBlackoutFreitagVon, true, -1) 
                                            + "', BLACKOUT_FREITAG_BIS='" + functions.Check_Eingaben(Angebotmanager_Temp.sBlackoutFreitagBis, true, -1) + "', BLACKOUT_SAMSTAG='" + Angebotmanager_Temp.bBlackoutSamstag 
                                            + "', BLACKOUT_SAMSTAG_VON='" + functions.Check_Eingaben(Angebotmanager_Temp.sBlackoutSamstagVon, true, -1) + "', BLACKOUT_SAMSTAG_BIS='" + functions.Check_Eingaben(Angebotmanager_Temp.sBlackoutSamstagBis, true, -1) 
                                            + "', BLACKOUT_SONNTAG='" + Angebotmanager_Temp.bBlackoutSonntag + "', BLACKOUT_SONNTAG_VON='" + functions.Check_Eingaben(Angebotmanager_Temp.sBlackoutSonntagVon, true, -1) 
                                            + "', BLACKOUT_SONNTAG_BIS='" + functions.Check_Eingaben(Angebotmanager_Temp.sBlackoutSonntagBis, true, -1) + "', GEAENDERT_VON='" + functions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now
                                            + "' where HOTEL_ID='" + functions.Check_Eingaben(Angebotmanager_Temp.sHotelId, true, -1) + "'";

                        // Flags are concatenated as True or False, enums as their integer values,
                        // and text fields through Check_Eingaben. GEAENDERT_DATUM receives
                        // DateTime.Now in its default string form, which depends on the current
                        // culture. The where clause matches on the hotel id, so every row of that
                        // hotel receives the same values.
                        sqlfunctions.Save_DataToDatabase(sSqlInsert, false);
                        // The whole object is serialized with XmlSerializer into the data protocol
                        // under BEARBEITEN, keyed by the object's Id.
                        functions.Write_ProtokollDaten(new XmlSerializer(typeof(Angebotmanager)), Angebotmanager_Temp, "BEARBEITEN",
                                                       "Angebotmanager", sUser, Angebotmanager_Temp.sHotelId, Angebotmanager_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        //Nicht vorhanden, also erfassen
                        string sSqlInsert = "insert ANGEBOTMANAGER (ID, HOTEL_ID, AKTIV, ANZEIGE, ANGEBOTE_FREIHALTEN, ANGEBOTE_FREIHALTEN_ANZAHL_TAGE, ANGEBOTE_GUELTIG_ANZAHL_TAGE"
                                            + ", EMAIL_VERZOEGERUNG, PASSWORT, ANREDE_SICHTBAR, ANREDE_PFLICHTFELD, TITEL_SICHTBAR, TITEL_PFLICHTFELD, VORNAME_SICHTBAR, VORNAME_PFLICHTFELD, NACHNAME_SICHTBAR"
                                            + ", NACHNAME_PFLICHTFELD, FIRMA_SICHTBAR, FIRMA_PFLICHTFELD, STRASSE_SICHTBAR, STRASSE_PFLICHTFELD, PLZ_SICHTBAR, PLZ_PFLICHTFELD, ORT_SICHTBAR, ORT_PFLICHTFELD"
                                            + ", TELEFON_SICHTBAR, TELEFON_PFLICHTFELD, FAX_SICHTBAR, FAX_PFLICHTFELD, EMAIL_SICHTBAR, EMAIL_PFLICHTFELD, ANZAHL_ANGEBOTE_ANZEIGE, AKTION_BEI_BEMERKUNG"
                                            + ", ANGEBOT_AUTOMATISCH_AUSWAEHLEN, KARTE_ANZEIGEN, WETTER_ANZEIGEN, WETTER_HTML, BLACKOUT_MONTAG, BLACKOUT_MONTAG_VON, BLACKOUT_MONTAG_BIS, BLACKOUT_DIENSTAG"
                                            + ", BLACKOUT_DIENSTAG_VON, BLACKOUT_DIENSTAG_BIS, BLACKOUT_MITTWOCH, BLACKOUT_MITTWOCH_VON, BLACKOUT_MITTWOCH_BIS, BLACKOUT_DONNERSTAG, BLACKOUT_DONNERSTAG_VON"
                                            + ", BLACKOUT_DONNERSTAG_BIS, BLACKOUT_FREITAG, BLACKOUT_FREITAG_VON, BLACKOUT_FREITAG_BIS, BLACKOUT_SAMSTAG, BLACKOUT_SAMSTAG_VON, BLACKOUT_SAMSTAG_BIS"
                                            + ", BLACKOUT_SONNTAG, BLACKOUT_SONNTAG_VON, BLACKOUT_SONNTAG_BIS, ANZAHL_ANGEBOTE_ARRANGEMENT_ANZEIGE, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM)"
                                            + " values('" + Guid.NewGuid().ToString() + "', '" + functions.Check_Eingaben(Angebotmanager_Temp.sHotelId, true, -1) + "', '" + Angebotmanager_Temp.bAktiv 
                                            + "', '" + ((int)Angebotmanager_Temp.enumAnzeige) + "', '" + Angebotmanager_Temp.bAngeboteFreihalten + "', '" + Angebotmanager_Temp.iAngeboteFreihaltenZeitraum
                                            + "', '" + Angebotmanager_Temp.iAngebotGueltigAnzahlTage + "', '" + Angebotmanager_Temp.iEmailVerzoegerung + "', '" + functions.Get_NeuesPasswort()
                                            + "', '" + false + "', '" + false + "', '" + false + "', '" + false + "', '" + false + "', '" + false + "', '" + false + "', '" + false
                                            + "', '" + false + "', '" + false + "', '" + false + "', '" + false + "', '" + false + "', '" + false + "', '" + false + "', '" + false + "', '" + false + "', '" + false + "', '" + false
                                            + "', '" + false + "', '" + true + "', '" + true + "', '" + Angebotmanager_Temp.iAnzahlAngeboteAnzeige + "', '" + ((int)Angebotmanager_Temp.enumAktionBeiBemerkung)
                                            + "', '" + true + "', '" + true + "', '" + false + "', '', '" + false + "', '', '', '" + false + "', '', '', '" + false + "', '', '', '" + false + "', '', '', '" + false + "', '', '', '" + false + "', '', '', '" + false + "', '', '', '" + Angebotmanager_Temp.iAnzahlAngeboteArrangementAnzeige 
                                            + "', '" + functions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now + "', '" + functions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now + "')";
                    
                        // The insert uses a new Guid for ID and a password from Get_NeuesPasswort.
                        // From the object it takes only the hotel id, active flag, display mode,
                        // hold, validity, e-mail delay, offer counts and comment action. Every
                        // other column gets a fixed literal, including empty strings for the
                        // weather markup and blackout times. ERFASST and GEAENDERT both receive
                        // sUser and the current time.
                        sqlfunctions.Save_DataToDatabase(sSqlInsert, false);
                        // This is logged under ERSTELLEN with the object's Id. The Guid generated
                        // for the new row is not copied into the object.
                        functions.Write_ProtokollDaten(new XmlSerializer(typeof(Angebotmanager)), Angebotmanager_Temp, "ERSTELLEN",
                                                       "Angebotmanager", sUser, Angebotmanager_Temp.sHotelId, Angebotmanager_Temp.Id.ToString(), "");
                    }

                    //Arrangements speichern
                    if (Angebotmanager_Temp.List_Arrangements != null)
                    {
                        // Arrangements and their categories are only updated by Id here, never
                        // inserted. An update whose Id matches no row changes nothing, so these
                        // rows must have been created during loading by Get_Arrangements and
                        // Get_ArrangementKategorien.
                        for (int i = 0; i < Angebotmanager_Temp.List_Arrangements.Count; i++)
                        {
                            // Per arrangement, only AKTIV and SORTIERUNG change, plus the change
                            // user and change time.
                            sqlfunctions.Save_DataToDatabase("update ANGEBOTMANAGER_ARRANGEMENT set AKTIV='" + Angebotmanager_Temp.List_Arrangements[i].bAktiv
                                                             + "', SORTIERUNG='" + Angebotmanager_Temp.List_Arrangements[i].iSortierung + "', GEAENDERT_VON='" + functions.Check_Eingaben(sUser, true, -1)
                                                             + "', GEAENDERT_DATUM='" + DateTime.Now + "' where ID='"
                                                             + Angebotmanager_Temp.List_Arrangements[i].Id + "'", false);

                            //Arrangements Kategorien speichern
                            if (Angebotmanager_Temp.List_Arrangements[i].List_Kategorien != null)
                            {
                                // Each arrangement-category link only gets its AKTIV flag and
                                // change stamp written.
                                for (int j = 0; j < Angebotmanager_Temp.List_Arrangements[i].List_Kategorien.Count; j++)
                                {
                                    sqlfunctions.Save_DataToDatabase("update ANGEBOTMANAGER_ARRANGEMENT_KATEGORIE set AKTIV='" + Angebotmanager_Temp.List_Arrangements[i].List_Kategorien[j].bAktiv
                                                                     + "', GEAENDERT_VON='" + functions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where ID='"
                                                                     + Angebotmanager_Temp.List_Arrangements[i].List_Kategorien[j].Id + "'", false);
                                }
                            }
                        }
                    }

                    //Kategorien speichern
                    if (Angebotmanager_Temp.List_Kategorien != null)
                    {
                        // Categories are saved after the settings row and the arrangements. A null
                        // list simply skips this step.
                        for (int i = 0; i < Angebotmanager_Temp.List_Kategorien.Count; i++)
                        {
                            // VerpflegungId is cleared and rebuilt from ListVerpflegungId, so the
                            // string loaded from the database is discarded and the list becomes
                            // the only source. This changes the caller's object.
                            Angebotmanager_Temp.List_Kategorien[i].VerpflegungId = "";
                            // If the list is null or empty, VerpflegungId stays an empty string
                            // and is stored as such.
                            if (Angebotmanager_Temp.List_Kategorien[i].ListVerpflegungId != null && Angebotmanager_Temp.List_Kategorien[i].ListVerpflegungId.Count > 0)
                            {
                                for (int j = 0; j < Angebotmanager_Temp.List_Kategorien[i].ListVerpflegungId.Count; j++)
                                {
                                    // Each id is followed by a semicolon: ids a and b give "a;"
                                    // after the first pass and "a;b;" after the second.
                                    Angebotmanager_Temp.List_Kategorien[i].VerpflegungId = Angebotmanager_Temp.List_Kategorien[i].VerpflegungId + Angebotmanager_Temp.List_Kategorien[i].ListVerpflegungId[j] + ";";
                                }
                                // This drops the trailing semicolon, so "a;b;" becomes "a;b". It
                                // is reached only when at least one id was appended, so the string
                                // is at least one character long.
                                Angebotmanager_Temp.List_Kategorien[i].VerpflegungId = Angebotmanager_Temp.List_Kategorien[i].VerpflegungId.Substring(0, Angebotmanager_Temp.List_Kategorien[i].VerpflegungId.Length - 1);
                            }

                            // This writes AKTIV, the joined ids, SORTIERUNG and VERFUEGBARKEIT. An
                            // empty string stored here splits into nothing when Get_Kategorie
                            // reads it back.
                            sqlfunctions.Save_DataToDatabase("update ANGEBOTMANAGER_KATEGORIE set AKTIV='" + Angebotmanager_Temp.List_Kategorien[i].bAktiv + "', VERPFLEGUNG_ID='" 
                                                             + functions.Check_Eingaben(Angebotmanager_Temp.List_Kategorien[i].VerpflegungId, true, -1) + "', SORTIERUNG='" + Angebotmanager_Temp.List_Kategorien[i].iSortierung + "', VERFUEGBARKEIT='" + Angebotmanager_Temp.List_Kategorien[i].iVerfuegbarkeit
                                                             + "', GEAENDERT_VON='" + functions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where ID='" + Angebotmanager_Temp.List_Kategorien[i].Id + "'", false);
                        }
                    }

                    // True means every statement ran without an exception. It does not confirm
                    // that any row actually changed.
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Reached only from inside the null check, so the object is known to be non-null
                // here.
                functions.Write_ProtokollFehler(Angebotmanager_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            // Reached for a null object, with nothing logged, and after any logged exception.
            return false;
        }

        /// <summary>
        /// ArrangementKategorien aus der Datenbank holen
        /// </summary>
        /// <param name="Angebotmanager_Temp">Angebotmanager</param>
        /// <param name="sUser">Benutzer</param>
        private void Get_ArrangementKategorien(ref Angebotmanager Angebotmanager_Temp, string sUser)
        {
            // This is called only from Get_Angebotmanager, after both Get_Kategorie and
            // Get_Arrangements have filled their lists.
            var functions = new Functions();
            var sqlfunctions = new SqlFunctions();

            try
            {
                // All link rows of the hotel are fetched once and filtered in memory for each
                // pair, instead of running one query per pair.
                DataTable dt = sqlfunctions.Get_DataFromDatabase("select * from ANGEBOTMANAGER_ARRANGEMENT_KATEGORIE where HOTEL_ID='" + functions.Check_Eingaben(Angebotmanager_Temp.sHotelId, true, -1) + "'");

                // If either list is null, nothing is paired and nothing is inserted.
                if (Angebotmanager_Temp != null && dt != null && Angebotmanager_Temp.List_Arrangements != null && Angebotmanager_Temp.List_Kategorien != null)
                {
                    // Every arrangement is paired with every category: 3 arrangements and 4
                    // categories give 12 link objects, 4 appended to each arrangement.
                    for (int i = 0; i < Angebotmanager_Temp.List_Arrangements.Count; i++)
                    {
                        // The categories include those Get_Kategorie has just inserted, so new
                        // categories get their links in the same load.
                        for (int j = 0; j < Angebotmanager_Temp.List_Kategorien.Count; j++)
                        {
                            // The link copies the category's display name, so each arrangement can
                            // show its categories without a further lookup.
                            AngebotmanagerArrangementKategorie Angebotmanager_Arrangement_Kategorie_New = new AngebotmanagerArrangementKategorie()
                            {
                                ArrangementId = Angebotmanager_Temp.List_Arrangements[i].ArrangementId,
                                KategorieId = Angebotmanager_Temp.List_Kategorien[j].KategorieId,
                                sHotelId = Angebotmanager_Temp.sHotelId,
                                sKategorieBezeichnung = Angebotmanager_Temp.List_Kategorien[j].sKategorieBezeichnung
                            };

                            // With an empty table, every pair skips the lookup and falls through
                            // to the insert below.
                            if (dt.Rows.Count > 0)
                            {
                                // DataTable.Select compares both id columns against the Guids in
                                // text form. If a pair occurs more than once, only the first match
                                // is used.
                                DataRow[] dataRow = dt.Select("ARRANGEMENT_ID='" + Angebotmanager_Temp.List_Arrangements[i].ArrangementId.ToString() + "' and KATEGORIE_ID='" + Angebotmanager_Temp.List_Kategorien[j].KategorieId.ToString() + "'");
                                if (dataRow != null && dataRow.Length != 0)
                                {
                                    // Id and AKTIV are the only values taken from the stored row.
                                    Angebotmanager_Arrangement_Kategorie_New.Id = (Guid)functions.Check_NullValues(dataRow[0]["ID"], "GUID");
                                    Angebotmanager_Arrangement_Kategorie_New.bAktiv = Convert.ToBoolean(functions.Check_NullValues(dataRow[0]["AKTIV"], "BOOL"));
                                }
                            }

                            // An Id that is still empty means no row matched, or the matched row's
                            // ID came back empty. Either way, a new Guid is assigned and a row is
                            // inserted with AKTIV false, so new pairs start out inactive.
                            if (Angebotmanager_Arrangement_Kategorie_New.Id == Guid.Empty)
                            {
                                Angebotmanager_Arrangement_Kategorie_New.Id = Guid.NewGuid();
                                sqlfunctions.Save_DataToDatabase("insert ANGEBOTMANAGER_ARRANGEMENT_KATEGORIE (ID, HOTEL_ID, ARRANGEMENT_ID, AKTIV, KATEGORIE_ID, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values ('" 
                                                                 + Angebotmanager_Arrangement_Kategorie_New.Id.ToString() + "', '" + functions.Check_Eingaben(Angebotmanager_Temp.sHotelId, true, -1) + "', '" 
                                                                 + Angebotmanager_Arrangement_Kategorie_New.ArrangementId.ToString() + "', '" + false + "', '" + Angebotmanager_Arrangement_Kategorie_New.KategorieId.ToString()
                                                                 + "', '" + functions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now + "', '" + functions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now + "')", false);
                            }

                            // Entries are appended, not replaced, so running this twice on one
                            // object would duplicate them. Get_Angebotmanager builds a fresh
                            // object for each call. Each arrangement's List_Kategorien must
                            // already exist.
                            Angebotmanager_Temp.List_Arrangements[i].List_Kategorien.Add(Angebotmanager_Arrangement_Kategorie_New);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged with the hotel id and rethrown, so Get_Angebotmanager logs the same
                // failure again and aborts the load.
                functions.Write_ProtokollFehler(Angebotmanager_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Arrangements aus der Datenbank holen
        /// </summary>
        /// <param name="Angebotmanager_Temp">Angebotmanager</param>
        /// <param name="sUser">User</param>
        private void Get_Arrangements(ref Angebotmanager Angebotmanager_Temp, string sUser)
        {
            // This fills List_Arrangements in two passes: first the stored links, then every hotel
            // arrangement that has no link yet.
            var functions = new Functions();
            var sqlfunctions = new SqlFunctions();

            try
            {
                // The left join keeps link rows even when no ARRANGEMENT_DATEN row matches. The
                // joined columns are available to Get_BezeichnungZumAnzeigen, which receives the
                // whole table and the row index.
                DataTable dt = sqlfunctions.Get_DataFromDatabase("select * from ANGEBOTMANAGER_ARRANGEMENT left join ARRANGEMENT_DATEN on ANGEBOTMANAGER_ARRANGEMENT.ARRANGEMENT_ID = ARRANGEMENT_DATEN.ID where ANGEBOTMANAGER_ARRANGEMENT.HOTEL_ID='" 
                                                                 + functions.Check_Eingaben(Angebotmanager_Temp.sHotelId, true, -1) + "'");
                //Vorhanden Arrangements holen
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // In the first pass, each stored link row becomes an entry, with its active
                    // flag and sort order taken from the database.
                    AngebotmanagerArrangement Angebotmanager_Arrangement_New = new AngebotmanagerArrangement()
                    {
                        Id = (Guid)functions.Check_NullValues(dt.Rows[i]["ID"], "GUID"),
                        sHotelId = Angebotmanager_Temp.sHotelId,
                        ArrangementId = (Guid)functions.Check_NullValues(dt.Rows[i]["ARRANGEMENT_ID"], "GUID"),
                        bAktiv = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL")),
                        sArrangementBezeichnung = functions.Get_BezeichnungZumAnzeigen(dt, i),
                        iSortierung = Convert.ToInt32(functions.Check_NullValues(dt.Rows[i]["SORTIERUNG"], "INT"))
                    };

                    // Entries are appended to whatever List_Arrangements already holds, so the
                    // list must exist before this call.
                    Angebotmanager_Temp.List_Arrangements.Add(Angebotmanager_Arrangement_New);
                }

                //Noch nicht vorhandene Arrangements holen und in die Datenbank übernehmen
                DataTable dt2 = sqlfunctions.Get_DataFromDatabase("select * from ARRANGEMENT_DATEN where HOTEL_ID='" + functions.Check_Eingaben(Angebotmanager_Temp.sHotelId, true, -1) + "'");
                // Each arrangement is checked by ArrangementId against the entries from the first
                // pass.
                for (int i = 0; i < dt2.Rows.Count; i++)
                {
                    Guid ArrangementId = (Guid)functions.Check_NullValues(dt2.Rows[i]["ID"], "GUID");
                    AngebotmanagerArrangement Angebotmanager_Arrangement_New = Angebotmanager_Temp.List_Arrangements.FirstOrDefault(o => o.ArrangementId == ArrangementId);
                    // When the arrangement is missing, or present with an empty Id, a new entry is
                    // made. In the second case the list ends up with two entries for the same
                    // ArrangementId.
                    if (Angebotmanager_Arrangement_New == null || Angebotmanager_Arrangement_New.Id == Guid.Empty)
                    {
                        // New entries start inactive. Their name is taken from the
                        // ARRANGEMENT_DATEN row, because no link row exists yet.
                        Angebotmanager_Arrangement_New = new AngebotmanagerArrangement()
                        {
                            Id = Guid.NewGuid(),
                            sHotelId = Angebotmanager_Temp.sHotelId,
                            ArrangementId = ArrangementId,
                            bAktiv = false,
                            sArrangementBezeichnung = functions.Get_BezeichnungZumAnzeigen(dt2, i)
                        };

                        Angebotmanager_Temp.List_Arrangements.Add(Angebotmanager_Arrangement_New);
                        // The row is inserted inactive with SORTIERUNG 99. The in-memory entry
                        // does not set iSortierung, and InsertOrUpdateData later writes the
                        // entry's own value to that column.
                        sqlfunctions.Save_DataToDatabase("insert ANGEBOTMANAGER_ARRANGEMENT (ID, HOTEL_ID, ARRANGEMENT_ID, AKTIV, SORTIERUNG, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values ('" 
                                                         + Angebotmanager_Arrangement_New.Id.ToString() + "', '" + functions.Check_Eingaben(Angebotmanager_Temp.sHotelId, true, -1) + "', '"
                                                         + ArrangementId.ToString() + "', '" + false + "', '99', '" + functions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now + "', '" + functions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now
                                                         + "')", false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and rethrown, so the caller's catch logs it again.
                functions.Write_ProtokollFehler(Angebotmanager_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Kategorie aus der Datenbank holen
        /// </summary>
        /// <param name="Angebotmanager_Temp">Angebotmanager</param>
        /// <param name="sUser">User</param>
        private void Get_Kategorie(ref Angebotmanager Angebotmanager_Temp, string sUser)
        {
            // This is built the same way as Get_Arrangements, with two passes, and it also
            // resolves each category's stored Verpflegung ids.
            var functions = new Functions();
            var sqlfunctions = new SqlFunctions();

            try
            {
                // The left join keeps link rows whose category no longer exists. Their display
                // name then depends on what Get_BezeichnungZumAnzeigen makes of the empty joined
                // columns.
                DataTable dt = sqlfunctions.Get_DataFromDatabase("select * from ANGEBOTMANAGER_KATEGORIE left join KATEGORIE on ANGEBOTMANAGER_KATEGORIE.KATEGORIE_ID = KATEGORIE.ID where ANGEBOTMANAGER_KATEGORIE.HOTEL_ID='" 
                                                                 + functions.Check_Eingaben(Angebotmanager_Temp.sHotelId, true, -1) + "'");
                //Vorhanden Kategorie holen
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // VerpflegungId keeps the raw stored string. ListVerpflegungId and
                    // VerpflegungSelected are filled from it below.
                    AngebotmanagerKategorie Angebotmanager_Kategorie_New = new AngebotmanagerKategorie()
                    {
                        Id = (Guid)functions.Check_NullValues(dt.Rows[i]["ID"], "GUID"),
                        sHotelId = Angebotmanager_Temp.sHotelId,
                        KategorieId = (Guid)functions.Check_NullValues(dt.Rows[i]["KATEGORIE_ID"], "GUID"),
                        VerpflegungId = functions.Check_NullValues(dt.Rows[i]["VERPFLEGUNG_ID"], "STRING").ToString(),
                        bAktiv = Convert.ToBoolean(functions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL")),
                        sKategorieBezeichnung = functions.Get_BezeichnungZumAnzeigen(dt, i),
                        iSortierung = Convert.ToInt32(functions.Check_NullValues(dt.Rows[i]["SORTIERUNG"], "INT")),
                        iVerfuegbarkeit = Convert.ToInt32(functions.Check_NullValues(dt.Rows[i]["VERFUEGBARKEIT"], "INT"))
                    };

                    // The string is split on semicolons: "g1;g2;" gives g1, g2 and an empty part,
                    // and the blank check below skips the empty one.
                    string[] strings = functions.Check_NullValues(dt.Rows[i]["VERPFLEGUNG_ID"], "STRING").ToString().Split(';');
                    foreach (string item in strings)
                    {
                        if (!string.IsNullOrWhiteSpace(item))
                        {
                            // Every non-blank part is kept as text in ListVerpflegungId, even when
                            // no matching surcharge exists.
                            Angebotmanager_Kategorie_New.ListVerpflegungId.Add(item);
                            if (Angebotmanager_Temp.List_Verpflegung != null)
                            {
                                // Guid.Parse runs only inside the lambda, once per list element,
                                // so an empty surcharge list never parses anything. When entries
                                // exist, text that is not a Guid throws a FormatException, which
                                // is logged and rethrown and makes the whole Get_Angebotmanager
                                // call fail.
                                Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDaten HpVp = Angebotmanager_Temp.List_Verpflegung.FirstOrDefault(o => o.Id == Guid.Parse(item));
                                if (HpVp != null)
                                {
                                    // Only ids found in the surcharge list become selected
                                    // entries. An id without a match stays in ListVerpflegungId
                                    // but does not appear in VerpflegungSelected.
                                    Angebotmanager_Kategorie_New.VerpflegungSelected.Add(HpVp);
                                }
                            }
                        }
                    }

                    // The entry is appended to the existing List_Kategorien, which the pairing
                    // step reads later.
                    Angebotmanager_Temp.List_Kategorien.Add(Angebotmanager_Kategorie_New);
                }

                //Noch nicht vorhandene Kategorien holen und in die Datenbank übernehmen
                DataTable dt2 = sqlfunctions.Get_DataFromDatabase("select * from KATEGORIE where HOTEL_ID='" + functions.Check_Eingaben(Angebotmanager_Temp.sHotelId, true, -1) + "'");
                // In the second pass, every category of the hotel is checked against the loaded
                // entries by KategorieId.
                for (int i = 0; i < dt2.Rows.Count; i++)
                {
                    Guid KategorieId = (Guid)functions.Check_NullValues(dt2.Rows[i]["ID"], "GUID");
                    AngebotmanagerKategorie Angebotmanager_Kategorie_New = Angebotmanager_Temp.List_Kategorien.FirstOrDefault(o => o.KategorieId == KategorieId);
                    // A missing category, or one whose link Id came back empty, gets a new entry.
                    // In the empty-Id case this leaves two entries for the same KategorieId.
                    if (Angebotmanager_Kategorie_New == null || Angebotmanager_Kategorie_New.Id == Guid.Empty)
                    {
                        // New category entries are inactive with availability 0. VerpflegungId and
                        // iSortierung are left unset.
                        Angebotmanager_Kategorie_New = new AngebotmanagerKategorie()
                        {
                            Id = Guid.NewGuid(),
                            sHotelId = Angebotmanager_Temp.sHotelId,
                            KategorieId = KategorieId,
                            bAktiv = false,
                            sKategorieBezeichnung = functions.Get_BezeichnungZumAnzeigen(dt2, i),
                            iVerfuegbarkeit = 0
                        };

                        Angebotmanager_Temp.List_Kategorien.Add(Angebotmanager_Kategorie_New);
                        // The insert stores the empty Guid's text in VERPFLEGUNG_ID and 99 in
                        // SORTIERUNG. On the next load that text is non-blank, so it lands in
                        // ListVerpflegungId and is looked up like any other id.
                        sqlfunctions.Save_DataToDatabase("insert ANGEBOTMANAGER_KATEGORIE (ID, HOTEL_ID, KATEGORIE_ID, VERPFLEGUNG_ID, AKTIV, SORTIERUNG, VERFUEGBARKEIT, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values ('" 
                                                         + Angebotmanager_Kategorie_New.Id.ToString() + "', '" + functions.Check_Eingaben(Angebotmanager_Temp.sHotelId, true, -1) + "', '"
                                                         + KategorieId.ToString() + "', '" + Guid.Empty.ToString() + "', '" + false + "', '99', '" + Angebotmanager_Kategorie_New.iVerfuegbarkeit + "', '" 
                                                         + functions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now + "', '" + functions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now + "')", false);

                    }
                }
            }
            catch (Exception ex)
            {
                // Logged with the hotel id, then rethrown to Get_Angebotmanager, which logs it
                // again.
                functions.Write_ProtokollFehler(Angebotmanager_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
