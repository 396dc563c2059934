/*
 * Turns a hotel's settings, sent by the web service as two positional string arrays, into the
 * general configuration object of the admin layer and stores it. Update_Allgemein loads the
 * hotel's existing configuration using the id at index 2 of sKonfiguration. It overwrites most
 * fields, either from fixed positions in the two arrays or with fixed values, and saves the result
 * through the admin-layer Update_Allgemein in "Update" mode. Each private Get_ helper turns one
 * trimmed, upper-cased code string into an enum value and falls back to a default for unknown
 * codes. On an exception a helper logs and rethrows, so the public method's catch reports it a
 * second time and returns an error text instead of throwing.
 */
using System;
using System.Web;
using System.Web.Security;

namespace IxneDex.BusinessLayer.Webservice.Konfiguration
{
    using IxneDex = global::IxneDex;
    using Database = global::IxneDex.BusinessLayer;
    /// <summary>
    /// Keeps no fields; each call creates its own Database.Functions and admin-layer helper, so an
    /// instance carries nothing from one call to the next.
    /// </summary>
    public class AllgemeinFunctions
    {
        #region Public Methoden
        public AllgemeinFunctions()
        {
        }

        /// <summary>Update_Allgemein</summary>
        /// <param name="sKonfiguration">Array der Daten</param>
        /// <param name="sHotelInfo">Hotelinfo Array der Daten</param>
        /// <returns>string</returns>
        public string Update_Allgemein(string[] sKonfiguration, string[] sHotelInfo, string sPfadGoogle)
        {
            // The hotel id is read by direct indexing before the try block. A null sKonfiguration
            // or one with fewer than three entries therefore throws to the caller instead of
            // producing the error text below. All later reads go through Get_Daten inside the try.
            string sHotelId = sKonfiguration[2];
            // Created before the try because the same instance is needed in the catch to report
            // errors.
            Database.Functions uFunctions = new Database.Functions();
            try
            {
                // The stored configuration is loaded first, so any property this method does not
                // assign keeps its saved value; the same helper instance saves the object at the
                // end.
                Admin.Konfiguration.AllgemeinFunctions uKonfigurationAllgFunctions = new Admin.Konfiguration.AllgemeinFunctions();
                IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein uKonfigAllg = uKonfigurationAllgFunctions.Get_Allgemein(sKonfiguration[2]);

                // Field 44 of the hotel info is read as a boolean and inverted. When it reads as
                // true, bAnredeTitel is false and the optional address and salutation flags
                // assigned from it below are switched off.
                bool bAnredeTitel = !uFunctions.Get_Boolean(uFunctions.Get_Daten(sHotelInfo, 44));

                // The country is fixed to Deutschland on every update, whatever the arrays
                // contain.
                uKonfigAllg.enumLand = IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumLand.Deutschland;

                // Every value is taken from a fixed position in one of the two arrays, so the
                // sender's array layout and these indices must change together. Phone and fax are
                // positions 1 and 2 of sHotelInfo; the two e-mail addresses are positions 22 and
                // 30 of sKonfiguration.
                uKonfigAllg.sTelefon = uFunctions.Get_Daten(sHotelInfo, 1);
                uKonfigAllg.sFax = uFunctions.Get_Daten(sHotelInfo, 2);
                uKonfigAllg.sEmail1 = uFunctions.Get_Daten(sKonfiguration, 22);
                uKonfigAllg.sEmail2 = uFunctions.Get_Daten(sKonfiguration, 30);

                // Homepage comes from the configuration array (27), while GPS data (28) and the
                // terms link (5) come from the hotel info array.
                uKonfigAllg.sHomepage = uFunctions.Get_Daten(sKonfiguration, 27);
                uKonfigAllg.sGpsDaten = uFunctions.Get_Daten(sHotelInfo, 28);
                uKonfigAllg.sLinkAgb = uFunctions.Get_Daten(sHotelInfo, 5);
                // The booking-conditions and imprint links, hotel picture, logo and background
                // graphic are set to empty strings on every update, replacing whatever
                // Get_Allgemein loaded.
                uKonfigAllg.sLinkBuchBed = "";
                uKonfigAllg.sLinkImpressum = "";
                uKonfigAllg.sHotelbild = "";
                uKonfigAllg.sLogo = "";
                uKonfigAllg.sHintergrundgrafik = "";

                // Each of these three flags is true exactly when its source field is empty; any
                // non-empty text, for example "N", makes it false.
                uKonfigAllg.bArrangements = uFunctions.Get_Daten(sKonfiguration, 31) == "";
                uKonfigAllg.bStornierung = uFunctions.Get_Daten(sKonfiguration, 40) == "";
                uKonfigAllg.bNewsletter = uFunctions.Get_Daten(sHotelInfo, 40) == "";
                // Language switches are fixed: only German and English are enabled. They do not
                // depend on the booking language mapped through Get_Sprache further down.
                uKonfigAllg.bDk = false;
                uKonfigAllg.bDe = true;
                uKonfigAllg.bEn = true;
                uKonfigAllg.bFr = false;
                uKonfigAllg.bIt = false;
                uKonfigAllg.bNl = false;
                uKonfigAllg.bPl = false;
                uKonfigAllg.bEs = false;
                // Each contact field has an SB and a PF flag. Vorname, Nachname, Telefon and Email
                // are true on both. Anrede, Titel, Firma and Fax follow bAnredeTitel on SB and are
                // false on PF. Strasse, Plz, Ort and Land follow bAnredeTitel on both. If field 44
                // reads as true, only the four always-true fields stay enabled.
                uKonfigAllg.bAnredeSB = bAnredeTitel;
                uKonfigAllg.bAnredePF = false;
                uKonfigAllg.bTitelSB = bAnredeTitel;
                uKonfigAllg.bTitelPF = false;
                uKonfigAllg.bVornameSB = true;
                uKonfigAllg.bVornamePF = true;
                uKonfigAllg.bNachnameSB = true;
                uKonfigAllg.bNachnamePF = true;
                uKonfigAllg.bFirmaSB = bAnredeTitel;
                uKonfigAllg.bFirmaPF = false;
                uKonfigAllg.bStrasseSB = bAnredeTitel;
                uKonfigAllg.bStrassePF = bAnredeTitel;
                uKonfigAllg.bPlzSB = bAnredeTitel;
                uKonfigAllg.bPlzPF = bAnredeTitel;
                uKonfigAllg.bOrtSB = bAnredeTitel;
                uKonfigAllg.bOrtPF = bAnredeTitel;
                uKonfigAllg.bLandSB = bAnredeTitel;
                uKonfigAllg.bLandPF = bAnredeTitel;
                uKonfigAllg.bTelefonSB = true;
                uKonfigAllg.bTelefonPF = true;
                uKonfigAllg.bFaxSB = bAnredeTitel;
                uKonfigAllg.bFaxPF = false;
                uKonfigAllg.bEmailSB = true;
                uKonfigAllg.bEmailPF = true;
                // The deposit amount is parsed from field 10 of the hotel info; its type (Prozent
                // or Euro) is set separately from field 16 through Get_AnzahlungArt.
                uKonfigAllg.dAnzahlungHoehe = uFunctions.Get_Double(uFunctions.Get_Daten(sHotelInfo, 10), false);

                // Each enum comes from one private mapper. A mapper exception is logged there and
                // rethrown into this method's catch, so one failing value aborts the whole update
                // before anything is saved.
                uKonfigAllg.enumWaehrung = this.Get_Waehrung(uFunctions.Get_Daten(sKonfiguration, 32));
                // The booking language is a short code from field 3 of the configuration array,
                // such as "D" or "E".
                uKonfigAllg.enumSprache = this.Get_Sprache(uFunctions.Get_Daten(sKonfiguration, 3));
                uKonfigAllg.enumZeitzone = this.Get_Zeitzone(uFunctions.Get_Daten(sKonfiguration, 44));
                // Design and the room message value are fixed, not read from the arrays.
                uKonfigAllg.enumDesign = Admin.Konfiguration.Allgemein.EnumDesign.Standard;
                // The room code comes from field 24; anything other than "1" to "5" becomes fuenf.
                uKonfigAllg.enumZimmer = this.Get_Zimmer(uFunctions.Get_Daten(sKonfiguration, 24));
                uKonfigAllg.enumZimmerMeldung = Admin.Konfiguration.Allgemein.EnumZimmer.drei;
                // Field 23 carries either a day count or an hour; Get_Vorausbuchungsfrist decides
                // which by the number.
                uKonfigAllg.enumVBuchFrist = this.Get_Vorausbuchungsfrist(uFunctions.Get_Daten(sKonfiguration, 23));
                // This time value is read from the hotel info array (26), not the configuration
                // array, and must have the "HH:00" form to match.
                uKonfigAllg.enumFristNGarantBuchung = this.Get_FristNichtGarantierteBuchung(uFunctions.Get_Daten(sHotelInfo, 26));
                // The booking type comes from configuration field 15, while the guarantee and
                // deposit type below come from hotel info fields 9 and 16.
                uKonfigAllg.enumBuchungsart = this.Get_Buchungsart(uFunctions.Get_Daten(sKonfiguration, 15));
                uKonfigAllg.enumGarantie = this.Get_Buchungsgarantie(uFunctions.Get_Daten(sHotelInfo, 9));
                uKonfigAllg.enumAnzahlungArt = this.Get_AnzahlungArt(uFunctions.Get_Daten(sHotelInfo, 16));
                // Full-occupancy handling comes from configuration field 42 and result sorting
                // from hotel info field 31.
                uKonfigAllg.enumKomplettauslastung = this.Get_Komplettauslastung(uFunctions.Get_Daten(sKonfiguration, 42));
                uKonfigAllg.enumSortierung = this.Get_Sortierung(uFunctions.Get_Daten(sHotelInfo, 31));

                // The main and responsive picture entries and their file names are cleared on
                // every update as well.
                uKonfigAllg.sHauptbildIBE = "";
                uKonfigAllg.sHauptbildIBEDateiname = "";
                uKonfigAllg.sHauptbildCleo = "";
                uKonfigAllg.sHauptbildCleoDateiname = "";

                uKonfigAllg.sResponsivesBildIBE = "";
                uKonfigAllg.sResponsivesBildIBEDateiname = "";
                uKonfigAllg.sResponsivesBildCleo = "";
                uKonfigAllg.sResponsivesBildCleoDateiname = "";

                // Saving happens only after every property has been assigned; the empty string and
                // sPfadGoogle are passed through unchanged.
                uKonfigurationAllgFunctions.Update_Allgemein(uKonfigAllg, "Update", "", sPfadGoogle);
                // The success text is fixed and says nothing about which values changed.
                return "Update_Allgemein erfolgreich";
            }
            catch (Exception excep)
            {
                // Errors are written to the log and sent by e-mail with the hotel id read at the
                // start. A failure inside a mapper is therefore reported twice: once there with an
                // empty hotel id, once here with the id.
                uFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, excep.Message, excep.StackTrace);
                uFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, excep.Message, excep.StackTrace);
                // The method returns the same text for every cause (bad value, failed load or
                // failed save), so callers must inspect the returned string to tell failure from
                // success.
                return "Fehler bei Update_Allgemein, bitte Daten überprüfen!";
            }
        }
        #endregion

        #region Private Methoden
        /// <summary>Get_Waehrung</summary>
        /// <returns>EnumWaehrung</returns>
        private IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung Get_Waehrung(string sWert)
        {
            try
            {
                // Both branches return Euro, so every non-null input, including "EUR", "usd" or an
                // empty string, maps to Euro.
                if (sWert.Trim().ToUpper() == "EUR")
                {
                    return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.Euro;
                }
                else
                {
                    return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.Euro;
                }
            }
            catch (Exception excep)
            {
                // The mapper has no hotel id, so it logs and e-mails with an empty one. A null
                // sWert reaches this path because Trim throws.
                Database.Functions uFunctions = new Database.Functions();
                uFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, excep.Message, excep.StackTrace);
                uFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, excep.Message, excep.StackTrace);
                // The bare throw keeps the original stack trace for the second report made by
                // Update_Allgemein.
                throw;
            }
        }

        /// <summary>Get_Sprache</summary>
        /// <returns>EnumSprache</returns>
        private IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumSprache Get_Sprache(string sWert)
        {
            try
            {
                // Codes are compared after trimming and upper-casing, so " dk " gives daenisch.
                // Unknown codes and the empty string fall back to deutsch, the same result as "D".
                switch (sWert.Trim().ToUpper())
                {
                    case "D":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumSprache.deutsch;
                    case "DK":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumSprache.daenisch;
                    case "E":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumSprache.englisch;
                    case "I":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumSprache.italienisch;
                    case "H":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumSprache.niederlaendisch;
                    case "S":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumSprache.spanisch;
                    default:
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumSprache.deutsch;
                }
            }
            catch (Exception excep)
            {
                Database.Functions uFunctions = new Database.Functions();
                // Logs and e-mails with an empty hotel id, then rethrows to Update_Allgemein.
                uFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, excep.Message, excep.StackTrace);
                uFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, excep.Message, excep.StackTrace);
                throw;
            }
        }

        /// <summary>Get_Zeitzone</summary>
        /// <returns>EnumZeitzone</returns>
        private IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone Get_Zeitzone(string sWert)
        {
            try
            {
                // Input is matched as exact text, so "+1" or "1.00" does not match "+1.00" and
                // falls to the default. Each label selects the member one hour above it in the
                // naming. For example, "0" gives UTCP0100, "-1.00" gives UTC, "+5.30" gives
                // UTCP0630, "+4.45" gives UTCP0545 and "-13.00" gives UTCM1200.
                switch (sWert.Trim().ToUpper())
                {
                    case "-13.00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM1200;
                    case "-12.00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM1100;
                    case "-11.00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM1000;
                    case "-10.00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0900;
                    case "-9.00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0800;
                    case "-8.00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0700;
                    case "-7.00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0600;
                    case "-6.00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0500;
                    case "-5.00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0400;
                    case "-4.30":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0330;
                    case "-4.00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0300;
                    case "-3.00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0200;
                    case "-2.00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCM0100;
                    case "-1.00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTC;
                    // Zero is written without decimals, unlike every other label, so "0.00" or
                    // "+0.00" falls to the default.
                    case "0":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0100;
                    case "+1.00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0200;
                    case "+2.00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0300;
                    case "+2.30":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0330;
                    case "+3.00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0400;
                    case "+3.30":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0430;
                    case "+4.00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0500;
                    case "+4.30":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0530;
                    case "+4.45":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0545;
                    case "+5.00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0600;
                    case "+5.30":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0630;
                    case "+6.00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0700;
                    case "+7.00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0800;
                    case "+8.00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0900;
                    case "+8.30":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP0930;
                    case "+9.00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP1000;
                    case "+10.00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP1100;
                    case "+11.00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP1200;
                    case "+12.00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTCP1300;
                    // Unknown or empty values give UTC, the same member "-1.00" selects.
                    default:
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZeitzone.UTC;
                }
            }
            catch (Exception excep)
            {
                Database.Functions uFunctions = new Database.Functions();
                // Logs and e-mails with an empty hotel id, then rethrows to Update_Allgemein.
                uFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, excep.Message, excep.StackTrace);
                uFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, excep.Message, excep.StackTrace);
                throw;
            }
        }

        /// <summary>Get_Zimmer</summary>
        /// <returns>EnumZimmer</returns>
        private IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZimmer Get_Zimmer(string sWert)
        {
            try
            {
                // Only "1" to "5" are recognised; upper-casing has no effect on these digit
                // labels. The default is fuenf, so "0", "6", "05" or an empty field yield the same
                // value as "5".
                switch (sWert.Trim().ToUpper())
                {
                    case "1":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZimmer.eins;
                    case "2":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZimmer.zwei;
                    case "3":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZimmer.drei;
                    case "4":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZimmer.vier;
                    case "5":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZimmer.fuenf;
                    default:
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZimmer.fuenf;
                }
            }
            catch (Exception excep)
            {
                Database.Functions uFunctions = new Database.Functions();
                // Logs and e-mails with an empty hotel id, then rethrows to Update_Allgemein.
                uFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, excep.Message, excep.StackTrace);
                uFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, excep.Message, excep.StackTrace);
                throw;
            }
        }

        /// <summary>Get_Vorausbuchungsfrist</summary>
        /// <returns>EnumVorausbuchungsfrist</returns>
        private IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist Get_Vorausbuchungsfrist(string sWert)
        {
            try
            {
                // One field holds two kinds of values. "1" to "10" select the VorAnk…Tage member
                // with the same number, and "11" to "24" select the AmAnk…Uhr member with the same
                // number. For example, "3" gives VorAnk3Tage and "18" gives AmAnk18Uhr; "0", "25",
                // "03" or an empty field fall to AmAnk15Uhr.
                switch (sWert.Trim().ToUpper())
                {
                    case "10":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk10Tage;
                    case "9":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk9Tage;
                    case "8":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk8Tage;
                    case "7":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk7Tage;
                    case "6":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk6Tage;
                    case "5":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk5Tage;
                    case "4":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk4Tage;
                    case "3":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk3Tage;
                    case "2":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk2Tage;
                    case "1":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk1Tage;
                    case "11":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk11Uhr;
                    case "12":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk12Uhr;
                    case "13":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk13Uhr;
                    case "14":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk14Uhr;
                    case "15":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk15Uhr;
                    case "16":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk16Uhr;
                    case "17":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk17Uhr;
                    case "18":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk18Uhr;
                    case "19":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk19Uhr;
                    case "20":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk20Uhr;
                    case "21":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk21Uhr;
                    case "22":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk22Uhr;
                    case "23":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk23Uhr;
                    case "24":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk24Uhr;
                    default:
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk15Uhr;
                }
            }
            catch (Exception excep)
            {
                Database.Functions uFunctions = new Database.Functions();
                // Logs and e-mails with an empty hotel id, then rethrows to Update_Allgemein.
                uFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, excep.Message, excep.StackTrace);
                uFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, excep.Message, excep.StackTrace);
                throw;
            }
        }

        /// <summary>Get_FristNichtGarantierteBuchung</summary>
        /// <returns>EnumFristNichtGarantierteBuchung</returns>
        private IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumFristNichtGarantierteBuchung Get_FristNichtGarantierteBuchung(string sWert)
        {
            try
            {
                // Only full hours from "10:00" to "20:00", written exactly in this form, are
                // recognised. "9:00", "16:30", "16" or an empty field fall to Bis16, the same
                // result as "16:00".
                switch (sWert.Trim().ToUpper())
                {
                    case "10:00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumFristNichtGarantierteBuchung.Bis10;
                    case "11:00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumFristNichtGarantierteBuchung.Bis11;
                    case "12:00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumFristNichtGarantierteBuchung.Bis12;
                    case "13:00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumFristNichtGarantierteBuchung.Bis13;
                    case "14:00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumFristNichtGarantierteBuchung.Bis14;
                    case "15:00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumFristNichtGarantierteBuchung.Bis15;
                    case "16:00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumFristNichtGarantierteBuchung.Bis16;
                    case "17:00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumFristNichtGarantierteBuchung.Bis17;
                    case "18:00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumFristNichtGarantierteBuchung.Bis18;
                    case "19:00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumFristNichtGarantierteBuchung.Bis19;
                    case "20:00":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumFristNichtGarantierteBuchung.Bis20;
                    default:
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumFristNichtGarantierteBuchung.Bis16;
                }
            }
            catch (Exception excep)
            {
                Database.Functions uFunctions = new Database.Functions();
                // Logs and e-mails with an empty hotel id, then rethrows to Update_Allgemein.
                uFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, excep.Message, excep.StackTrace);
                uFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, excep.Message, excep.StackTrace);
                throw;
            }
        }

        /// <summary>Get_Buchungsart</summary>
        /// <returns>EnumBuchungsart</returns>
        private IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumBuchungsart Get_Buchungsart(string sWert)
        {
            try
            {
                // "JN", "DE" and "EU" all map to Beides, and "J" alone gives Garantiert. "N" gives
                // KeineAngabe, exactly like any unknown or empty code. Matching is
                // case-insensitive because of ToUpper, so "jn" also gives Beides.
                switch (sWert.Trim().ToUpper())
                {
                    case "JN":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumBuchungsart.Beides;
                    case "DE":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumBuchungsart.Beides;
                    case "EU":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumBuchungsart.Beides;
                    case "J":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumBuchungsart.Garantiert;
                    case "N":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumBuchungsart.KeineAngabe;
                    default:
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumBuchungsart.KeineAngabe;
                }
            }
            catch (Exception excep)
            {
                Database.Functions uFunctions = new Database.Functions();
                // Unlike Get_Sprache or Get_Zeitzone, this mapper only writes the log entry and
                // sends no e-mail before rethrowing.
                uFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, excep.Message, excep.StackTrace);
                throw;
            }
        }

        /// <summary>Get_Buchungsgarantie</summary>
        /// <returns>EnumBuchungsgarantie</returns>
        private IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumBuchungsgarantie Get_Buchungsgarantie(string sWert)
        {
            try
            {
                // Only "BANK" and the two codes "CC_BANK" and "CC_CHARGE_BANK" are recognised.
                // Anything else, including an empty field, yields Kreditkarte.
                switch (sWert.Trim().ToUpper())
                {
                    case "BANK":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumBuchungsgarantie.Anzahlung;
                    case "CC_BANK":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumBuchungsgarantie.KreditkarteOderAnzahlung;
                    case "CC_CHARGE_BANK":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumBuchungsgarantie.KreditkarteOderAnzahlung;
                    default:
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumBuchungsgarantie.Kreditkarte;
                }
            }
            catch (Exception excep)
            {
                Database.Functions uFunctions = new Database.Functions();
                // Only the log entry is written here, no e-mail, before rethrowing.
                uFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, excep.Message, excep.StackTrace);
                throw;
            }
        }

        /// <summary>Get_AnzahlungArt</summary>
        /// <returns>EnumAnzahlungArt</returns>
        private IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumAnzahlungArt Get_AnzahlungArt(string sWert)
        {
            try
            {
                // Only "PROZENT", in any casing, yields Prozent; "J", an empty field and every
                // other value yield Euro.
                switch (sWert.Trim().ToUpper())
                {
                    case "PROZENT":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumAnzahlungArt.Prozent;
                    case "J":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumAnzahlungArt.Euro;
                    default:
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumAnzahlungArt.Euro;
                }
            }
            catch (Exception excep)
            {
                Database.Functions uFunctions = new Database.Functions();
                // Only the log entry is written here, no e-mail, before rethrowing.
                uFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, excep.Message, excep.StackTrace);
                throw;
            }
        }

        /// <summary>Get_Komplettauslastung</summary>
        /// <returns>EnumKomplettauslastung</returns>
        private IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumKomplettauslastung Get_Komplettauslastung(string sWert)
        {
            try
            {
                // "J" gives Anfrage and "2" gives Beides; an empty field, "N" or any other value
                // gives Plan.
                switch (sWert.Trim().ToUpper())
                {
                    case "J":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumKomplettauslastung.Anfrage;
                    case "2":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumKomplettauslastung.Beides;
                    default:
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumKomplettauslastung.Plan;
                }
            }
            catch (Exception excep)
            {
                Database.Functions uFunctions = new Database.Functions();
                // Logs and e-mails with an empty hotel id, then rethrows to Update_Allgemein.
                uFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, excep.Message, excep.StackTrace);
                uFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, excep.Message, excep.StackTrace);
                throw;
            }
        }

        /// <summary>Get_Sortierung</summary>
        /// <returns>EnumSortierung</returns>
        private IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumSortierung Get_Sortierung(string sWert)
        {
            try
            {
                // "ABSTEIGEND" gives Teuerste and "KEINE" gives Keine; an empty or unknown value
                // gives Guenstigste.
                switch (sWert.Trim().ToUpper())
                {
                    case "ABSTEIGEND":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumSortierung.Teuerste;
                    case "KEINE":
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumSortierung.Keine;
                    default:
                        return IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumSortierung.Guenstigste;
                }
            }
            catch (Exception excep)
            {
                Database.Functions uFunctions = new Database.Functions();
                // Logs and e-mails with an empty hotel id, then rethrows to Update_Allgemein.
                uFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, excep.Message, excep.StackTrace);
                uFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, excep.Message, excep.StackTrace);
                throw;
            }
        }
        #endregion
    }
}
