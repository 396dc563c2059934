namespace IxneDex.Translation.Admin {
    
    
    public partial class Beschriftung {
        public static string UTCM0700 {
            get {
                return ResourceManager.GetString("UTCM0700", resourceCulture);
            }
        }
        public static string UTCM0800 {
            get {
                return ResourceManager.GetString("UTCM0800", resourceCulture);
            }
        }
        public static string UTCM0900 {
            get {
                return ResourceManager.GetString("UTCM0900", resourceCulture);
            }
        }
        public static string UTCM1000 {
            get {
                return ResourceManager.GetString("UTCM1000", resourceCulture);
            }
        }
        public static string UTCM1100 {
            get {
                return ResourceManager.GetString("UTCM1100", resourceCulture);
            }
        }
        public static string UTCM1200 {
            get {
                return ResourceManager.GetString("UTCM1200", resourceCulture);
            }
        }
        public static string UTCP0100 {
            get {
                return ResourceManager.GetString("UTCP0100", resourceCulture);
            }
        }
        public static string UTCP0200 {
            get {
                return ResourceManager.GetString("UTCP0200", resourceCulture);
            }
        }
        public static string UTCP0300 {
            get {
                return ResourceManager.GetString("UTCP0300", resourceCulture);
            }
        }
        public static string UTCP0330 {
            get {
                return ResourceManager.GetString("UTCP0330", resourceCulture);
            }
        }
        public static string UTCP0400 {
            get {
                return ResourceManager.GetString("UTCP0400", resourceCulture);
            }
        }
        public static string UTCP0430 {
            get {
                return ResourceManager.GetString("UTCP0430", resourceCulture);
            }
        }
        public static string UTCP0500 {
            get {
                return ResourceManager.GetString("UTCP0500", resourceCulture);
            }
        }
        public static string UTCP0530 {
            get {
                return ResourceManager.GetString("UTCP0530", resourceCulture);
            }
        }
        public static string UTCP0545 {
            get {
                return ResourceManager.GetString("UTCP0545", resourceCulture);
            }
        }
        public static string UTCP0600 {
            get {
                return ResourceManager.GetString("UTCP0600", resourceCulture);
            }
        }
        public static string UTCP0630 {
            get {
                return ResourceManager.GetString("UTCP0630", resourceCulture);
            }
        }
        public static string UTCP0700 {
            get {
                return ResourceManager.GetString("UTCP0700", resourceCulture);
            }
        }
        public static string UTCP0800 {
            get {
                return ResourceManager.GetString("UTCP0800", resourceCulture);
            }
        }
        public static string UTCP0900 {
            get {
                return ResourceManager.GetString("UTCP0900", resourceCulture);
            }
        }
        public static string UTCP0930 {
            get {
                return ResourceManager.GetString("UTCP0930", resourceCulture);
            }
        }
        public static string UTCP1000 {
            get {
                return ResourceManager.GetString("UTCP1000", resourceCulture);
            }
        }
        public static string UTCP1100 {
            get {
                return ResourceManager.GetString("UTCP1100", resourceCulture);
            }
        }
        public static string UTCP1200 {
            get {
                return ResourceManager.GetString("UTCP1200", resourceCulture);
            }
        }
        public static string UTCP1300 {
            get {
                return ResourceManager.GetString("UTCP1300", resourceCulture);
            }
        }
        public static string UY {
            get {
                return ResourceManager.GetString("UY", resourceCulture);
            }
        }
        public static string UZ {
            get {
                return ResourceManager.GetString("UZ", resourceCulture);
            }
        }
        public static string VA {
            get {
                return ResourceManager.GetString("VA", resourceCulture);
            }
        }
        public static string VC {
            get {
                return ResourceManager.GetString("VC", resourceCulture);
            }
        }
        public static string VE {
            get {
                return ResourceManager.GetString("VE", resourceCulture);
            }
        }
        public static string Velox {
            get {
                return ResourceManager.GetString("Velox", resourceCulture);
            }
        }
        public static string Verfalldatum {
            get {
                return ResourceManager.GetString("Verfalldatum", resourceCulture);
            }
        }
        public static string Verfallsdatum {
            get {
                return ResourceManager.GetString("Verfallsdatum", resourceCulture);
            }
        }
        public static string Verfuegbarkeit {
            get {
                return ResourceManager.GetString("Verfuegbarkeit", resourceCulture);
            }
        }
        public static string VerfuegbarkeitAutomatisch {
            get {
                return ResourceManager.GetString("VerfuegbarkeitAutomatisch", resourceCulture);
            }
        }
        public static string Verfuegbarkeiten {
            get {
                return ResourceManager.GetString("Verfuegbarkeiten", resourceCulture);
            }
        }
        public static string VerfuegbarkeitMinimum {
            get {
                return ResourceManager.GetString("VerfuegbarkeitMinimum", resourceCulture);
            }
        }
        public static string Verkaufsart {
            get {
                return ResourceManager.GetString("Verkaufsart", resourceCulture);
            }
        }
        public static string Verlaengerungsnacht {
            get {
                return ResourceManager.GetString("Verlaengerungsnacht", resourceCulture);
            }
        }
        public static string Verpflegung {
            get {
                return ResourceManager.GetString("Verpflegung", resourceCulture);
            }
        }
        public static string VerpflegungBerechnen {
            get {
                return ResourceManager.GetString("VerpflegungBerechnen", resourceCulture);
            }
        }
        public static string VerpflegungInklusive {
            get {
                return ResourceManager.GetString("VerpflegungInklusive", resourceCulture);
            }
        }
        public static string VerpflegungPreis {
            get {
                return ResourceManager.GetString("VerpflegungPreis", resourceCulture);
            }
        }
        public static string VerpflegungReservierung {
            get {
                return ResourceManager.GetString("VerpflegungReservierung", resourceCulture);
            }
        }
        public static string Versandart {
            get {
                return ResourceManager.GetString("Versandart", resourceCulture);
            }
        }
        public static string Verwaltung {
            get {
                return ResourceManager.GetString("Verwaltung", resourceCulture);
            }
        }
        public static string VG {
            get {
                return ResourceManager.GetString("VG", resourceCulture);
            }
        }
        public static string VI {
            get {
                return ResourceManager.GetString("VI", resourceCulture);
            }
        }
        public static string Viato {
            get {
                return ResourceManager.GetString("Viato", resourceCulture);
            }
        }
        public static string Visa {
            get {
                return ResourceManager.GetString("Visa", resourceCulture);
            }
        }
        public static string VN {
            get {
                return ResourceManager.GetString("VN", resourceCulture);
            }
        }
        public static string Vollmeldung {
            get {
                return ResourceManager.GetString("Vollmeldung", resourceCulture);
            }
        }
        public static string Vollpension {
            get {
                return ResourceManager.GetString("Vollpension", resourceCulture);
            }
        }
        public static string Von {
            get {
                return ResourceManager.GetString("Von", resourceCulture);
            }
        }
        public static string VorAbreise {
            get {
                return ResourceManager.GetString("VorAbreise", resourceCulture);
            }
        }
        public static string VorAnk {
            get {
                return ResourceManager.GetString("VorAnk", resourceCulture);
            }
        }
        public static string VorAnk10Tage {
            get {
                return ResourceManager.GetString("VorAnk10Tage", resourceCulture);
            }
        }
        public static string VorAnk1Tag {
            get {
                return ResourceManager.GetString("VorAnk1Tag", resourceCulture);
            }
        }
        public static string VorAnk2Tage {
            get {
                return ResourceManager.GetString("VorAnk2Tage", resourceCulture);
            }
        }
        public static string VorAnk3Tage {
            get {
                return ResourceManager.GetString("VorAnk3Tage", resourceCulture);
            }
        }
        public static string VorAnk4Tage {
            get {
                return ResourceManager.GetString("VorAnk4Tage", resourceCulture);
            }
        }
        public static string VorAnk5Tage {
            get {
                return ResourceManager.GetString("VorAnk5Tage", resourceCulture);
            }
        }
        public static string VorAnk6Tage {
            get {
                return ResourceManager.GetString("VorAnk6Tage", resourceCulture);
            }
        }
        public static string VorAnk7Tage {
            get {
                return ResourceManager.GetString("VorAnk7Tage", resourceCulture);
            }
        }
        public static string VorAnk8Tage {
            get {
                return ResourceManager.GetString("VorAnk8Tage", resourceCulture);
            }
        }
        public static string VorAnk9Tage {
            get {
                return ResourceManager.GetString("VorAnk9Tage", resourceCulture);
            }
        }
        public static string VorAnreise {
            get {
                return ResourceManager.GetString("VorAnreise", resourceCulture);
            }
        }
        public static string Vorausbuchungsfrist {
            get {
                return ResourceManager.GetString("Vorausbuchungsfrist", resourceCulture);
            }
        }
        public static string VorausbuchungsfristErklärung {
            get {
                return ResourceManager.GetString("VorausbuchungsfristErklärung", resourceCulture);
            }
        }
        public static string Vorauszahlung {
            get {
                return ResourceManager.GetString("Vorauszahlung", resourceCulture);
            }
        }
        public static string VorauszahlungHoehe {
            get {
                return ResourceManager.GetString("VorauszahlungHoehe", resourceCulture);
            }
        }
        public static string VorauszahlungJa {
            get {
                return ResourceManager.GetString("VorauszahlungJa", resourceCulture);
            }
        }
        public static string VorauszahlungNein {
            get {
                return ResourceManager.GetString("VorauszahlungNein", resourceCulture);
            }
        }
        public static string VorlageBearbeiten {
            get {
                return ResourceManager.GetString("VorlageBearbeiten", resourceCulture);
            }
        }
        public static string VorlageSelectSprache {
            get {
                return ResourceManager.GetString("VorlageSelectSprache", resourceCulture);
            }
        }
        public static string VorlageSeriendruckfelder {
            get {
                return ResourceManager.GetString("VorlageSeriendruckfelder", resourceCulture);
            }
        }
        public static string VorlageZuruecksetzen {
            get {
                return ResourceManager.GetString("VorlageZuruecksetzen", resourceCulture);
            }
        }
        public static string VormerkungAngebotmanager {
            get {
                return ResourceManager.GetString("VormerkungAngebotmanager", resourceCulture);
            }
        }
        public static string Vorname {
            get {
                return ResourceManager.GetString("Vorname", resourceCulture);
            }
        }
        public static string Vorschau {
            get {
                return ResourceManager.GetString("Vorschau", resourceCulture);
            }
        }
        public static string Voucher {
            get {
                return ResourceManager.GetString("Voucher", resourceCulture);
            }
        }
        public static string VoucherLogin {
            get {
                return ResourceManager.GetString("VoucherLogin", resourceCulture);
            }
        }
        public static string VU {
            get {
                return ResourceManager.GetString("VU", resourceCulture);
            }
        }
        public static string Waehrung {
            get {
                return ResourceManager.GetString("Waehrung", resourceCulture);
            }
        }
        public static string Wandern {
            get {
                return ResourceManager.GetString("Wandern", resourceCulture);
            }
        }
        public static string Waschmaschine {
            get {
                return ResourceManager.GetString("Waschmaschine", resourceCulture);
            }
        }
        public static string Wasserkocher {
            get {
                return ResourceManager.GetString("Wasserkocher", resourceCulture);
            }
        }
        public static string Weiss {
            get {
                return ResourceManager.GetString("Weiss", resourceCulture);
            }
        }
        public static string WetterAusblenden {
            get {
                return ResourceManager.GetString("WetterAusblenden", resourceCulture);
            }
        }
        public static string WF {
            get {
                return ResourceManager.GetString("WF", resourceCulture);
            }
        }
        public static string Whirlpool {
            get {
                return ResourceManager.GetString("Whirlpool", resourceCulture);
            }
        }
        public static string WhiteLabelId {
            get {
                return ResourceManager.GetString("WhiteLabelId", resourceCulture);
            }
        }
        public static string Willkommensgetraenk {
            get {
                return ResourceManager.GetString("Willkommensgetraenk", resourceCulture);
            }
        }
        public static string Winhotel {
            get {
                return ResourceManager.GetString("Winhotel", resourceCulture);
            }
        }
        public static string Wlan {
            get {
                return ResourceManager.GetString("Wlan", resourceCulture);
            }
        }
        public static string Wochentage {
            get {
                return ResourceManager.GetString("Wochentage", resourceCulture);
            }
        }
        public static string WochentageAlle {
            get {
                return ResourceManager.GetString("WochentageAlle", resourceCulture);
            }
        }
        public static string WochentageNur {
            get {
                return ResourceManager.GetString("WochentageNur", resourceCulture);
            }
        }
        public static string WS {
            get {
                return ResourceManager.GetString("WS", resourceCulture);
            }
        }
        public static string Wuensche {
            get {
                return ResourceManager.GetString("Wuensche", resourceCulture);
            }
        }
        public static string WunschBearbeiten {
            get {
                return ResourceManager.GetString("WunschBearbeiten", resourceCulture);
            }
        }
        public static string WunschBezeichnung {
            get {
                return ResourceManager.GetString("WunschBezeichnung", resourceCulture);
            }
        }
        public static string WunschErstSpeichern {
            get {
                return ResourceManager.GetString("WunschErstSpeichern", resourceCulture);
            }
        }
        public static string WunschHinzufuegen {
            get {
                return ResourceManager.GetString("WunschHinzufuegen", resourceCulture);
            }
        }
        public static string WunschHinzufuegenNeu {
            get {
                return ResourceManager.GetString("WunschHinzufuegenNeu", resourceCulture);
            }
        }
        public static string WunschLoeschen {
            get {
                return ResourceManager.GetString("WunschLoeschen", resourceCulture);
            }
        }
        public static string XK {
            get {
                return ResourceManager.GetString("XK", resourceCulture);
            }
        }
        public static string Xsoft {
            get {
                return ResourceManager.GetString("Xsoft", resourceCulture);
            }
        }
        public static string YE {
            get {
                return ResourceManager.GetString("YE", resourceCulture);
            }
        }
        public static string YT {
            get {
                return ResourceManager.GetString("YT", resourceCulture);
            }
        }
        public static string ZA {
            get {
                return ResourceManager.GetString("ZA", resourceCulture);
            }
        }
        public static string ZahlungPflicht {
            get {
                return ResourceManager.GetString("ZahlungPflicht", resourceCulture);
            }
        }
        public static string Zeitraum {
            get {
                return ResourceManager.GetString("Zeitraum", resourceCulture);
            }
        }
        public static string Zeitzone {
            get {
                return ResourceManager.GetString("Zeitzone", resourceCulture);
            }
        }
        public static string Zentrum {
            get {
                return ResourceManager.GetString("Zentrum", resourceCulture);
            }
        }
        public static string Zimmerausstattung {
            get {
                return ResourceManager.GetString("Zimmerausstattung", resourceCulture);
            }
        }
        public static string Zimmerbuchungen {
            get {
                return ResourceManager.GetString("Zimmerbuchungen", resourceCulture);
            }
        }
        public static string ZimmerMeldung {
            get {
                return ResourceManager.GetString("ZimmerMeldung", resourceCulture);
            }
        }
        public static string ZimmerMeldungAnzeigen {
            get {
                return ResourceManager.GetString("ZimmerMeldungAnzeigen", resourceCulture);
            }
        }
        public static string ZM {
            get {
                return ResourceManager.GetString("ZM", resourceCulture);
            }
        }
        public static string Zug {
            get {
                return ResourceManager.GetString("Zug", resourceCulture);
            }
        }
        public static string Zurueck {
            get {
                return ResourceManager.GetString("Zurueck", resourceCulture);
            }
        }
        public static string ZurueckgehalteneVerfuegbarkeiten {
            get {
                return ResourceManager.GetString("ZurueckgehalteneVerfuegbarkeiten", resourceCulture);
            }
        }
        public static string Zusatzoptionen {
            get {
                return ResourceManager.GetString("Zusatzoptionen", resourceCulture);
            }
        }
        public static string ZuschlagTyp {
            get {
                return ResourceManager.GetString("ZuschlagTyp", resourceCulture);
            }
        }
        public static string ZW {
            get {
                return ResourceManager.GetString("ZW", resourceCulture);
            }
        }
        public static string Zwischen {
            get {
                return ResourceManager.GetString("Zwischen", resourceCulture);
            }
        }
    }
}
