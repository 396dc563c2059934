namespace IxneDex.Translation.Admin {
    public partial class Beschriftung {
        
        public static string InfoBesteller {
            get {
                return ResourceManager.GetString("InfoBesteller", resourceCulture);
            }
        }
        
        public static string InfoBuchung {
            get {
                return ResourceManager.GetString("InfoBuchung", resourceCulture);
            }
        }
        
        public static string InfoExtraleistung {
            get {
                return ResourceManager.GetString("InfoExtraleistung", resourceCulture);
            }
        }
        
        public static string InfoGast {
            get {
                return ResourceManager.GetString("InfoGast", resourceCulture);
            }
        }
        
        public static string InfoHotel {
            get {
                return ResourceManager.GetString("InfoHotel", resourceCulture);
            }
        }
        
        public static string InfoRechnungsempfaenger {
            get {
                return ResourceManager.GetString("InfoRechnungsempfaenger", resourceCulture);
            }
        }
        
        public static string Informationsblatt {
            get {
                return ResourceManager.GetString("Informationsblatt", resourceCulture);
            }
        }
        
        public static string Inklusive {
            get {
                return ResourceManager.GetString("Inklusive", resourceCulture);
            }
        }
        
        public static string Innerhalb {
            get {
                return ResourceManager.GetString("Innerhalb", resourceCulture);
            }
        }
        
        public static string Internet {
            get {
                return ResourceManager.GetString("Internet", resourceCulture);
            }
        }
        
        public static string IO {
            get {
                return ResourceManager.GetString("IO", resourceCulture);
            }
        }
        
        public static string IQ {
            get {
                return ResourceManager.GetString("IQ", resourceCulture);
            }
        }
        
        public static string IR {
            get {
                return ResourceManager.GetString("IR", resourceCulture);
            }
        }
        
        public static string Irisch {
            get {
                return ResourceManager.GetString("Irisch", resourceCulture);
            }
        }
        
        public static string IS {
            get {
                return ResourceManager.GetString("IS", resourceCulture);
            }
        }
        
        public static string IT {
            get {
                return ResourceManager.GetString("IT", resourceCulture);
            }
        }
        
        public static string Italienisch {
            get {
                return ResourceManager.GetString("Italienisch", resourceCulture);
            }
        }
        
        public static string Jahr {
            get {
                return ResourceManager.GetString("Jahr", resourceCulture);
            }
        }
        
        public static string Januar {
            get {
                return ResourceManager.GetString("Januar", resourceCulture);
            }
        }
        
        public static string JanuarKurz {
            get {
                return ResourceManager.GetString("JanuarKurz", resourceCulture);
            }
        }
        
        public static string Jcb {
            get {
                return ResourceManager.GetString("Jcb", resourceCulture);
            }
        }
        
        public static string JE {
            get {
                return ResourceManager.GetString("JE", resourceCulture);
            }
        }
        
        public static string JM {
            get {
                return ResourceManager.GetString("JM", resourceCulture);
            }
        }
        
        public static string JO {
            get {
                return ResourceManager.GetString("JO", resourceCulture);
            }
        }
        
        public static string JP {
            get {
                return ResourceManager.GetString("JP", resourceCulture);
            }
        }
        
        public static string Juli {
            get {
                return ResourceManager.GetString("Juli", resourceCulture);
            }
        }
        
        public static string JuliKurz {
            get {
                return ResourceManager.GetString("JuliKurz", resourceCulture);
            }
        }
        
        public static string Juni {
            get {
                return ResourceManager.GetString("Juni", resourceCulture);
            }
        }
        
        public static string JuniKurz {
            get {
                return ResourceManager.GetString("JuniKurz", resourceCulture);
            }
        }
        
        public static string Kacheln {
            get {
                return ResourceManager.GetString("Kacheln", resourceCulture);
            }
        }
        
        public static string Kaffeemaschine {
            get {
                return ResourceManager.GetString("Kaffeemaschine", resourceCulture);
            }
        }
        
        public static string Kategorie {
            get {
                return ResourceManager.GetString("Kategorie", resourceCulture);
            }
        }
        
        public static string KategorieBearbeiten {
            get {
                return ResourceManager.GetString("KategorieBearbeiten", resourceCulture);
            }
        }
        
        public static string KategorieBeschreibung {
            get {
                return ResourceManager.GetString("KategorieBeschreibung", resourceCulture);
            }
        }
        
        public static string KategorieBezeichnung {
            get {
                return ResourceManager.GetString("KategorieBezeichnung", resourceCulture);
            }
        }
        
        public static string KategorieFehlt {
            get {
                return ResourceManager.GetString("KategorieFehlt", resourceCulture);
            }
        }
        
        public static string KategorieHinzufuegen {
            get {
                return ResourceManager.GetString("KategorieHinzufuegen", resourceCulture);
            }
        }
        
        public static string KategorieHinzufuegenNeu {
            get {
                return ResourceManager.GetString("KategorieHinzufuegenNeu", resourceCulture);
            }
        }
        
        public static string KategorieLoeschen {
            get {
                return ResourceManager.GetString("KategorieLoeschen", resourceCulture);
            }
        }
        
        public static string KategorieReservierung {
            get {
                return ResourceManager.GetString("KategorieReservierung", resourceCulture);
            }
        }
        
        public static string KategorieVerpflegungInfo {
            get {
                return ResourceManager.GetString("KategorieVerpflegungInfo", resourceCulture);
            }
        }
        
        public static string KE {
            get {
                return ResourceManager.GetString("KE", resourceCulture);
            }
        }
        
        public static string Keine {
            get {
                return ResourceManager.GetString("Keine", resourceCulture);
            }
        }
        
        public static string KeineAngeboteSenden {
            get {
                return ResourceManager.GetString("KeineAngeboteSenden", resourceCulture);
            }
        }
        
        public static string KeineKinder {
            get {
                return ResourceManager.GetString("KeineKinder", resourceCulture);
            }
        }
        
        public static string KeineVerpflegung {
            get {
                return ResourceManager.GetString("KeineVerpflegung", resourceCulture);
            }
        }
        
        public static string KG {
            get {
                return ResourceManager.GetString("KG", resourceCulture);
            }
        }
        
        public static string KH {
            get {
                return ResourceManager.GetString("KH", resourceCulture);
            }
        }
        
        public static string KI {
            get {
                return ResourceManager.GetString("KI", resourceCulture);
            }
        }
        
        public static string Kilometer {
            get {
                return ResourceManager.GetString("Kilometer", resourceCulture);
            }
        }
        
        public static string Kinder {
            get {
                return ResourceManager.GetString("Kinder", resourceCulture);
            }
        }
        
        public static string Kinderbetreuung {
            get {
                return ResourceManager.GetString("Kinderbetreuung", resourceCulture);
            }
        }
        
        public static string KinderMaxKategorie {
            get {
                return ResourceManager.GetString("KinderMaxKategorie", resourceCulture);
            }
        }
        
        public static string Kinderpreise {
            get {
                return ResourceManager.GetString("Kinderpreise", resourceCulture);
            }
        }
        
        public static string KinderpreiseAnzahl {
            get {
                return ResourceManager.GetString("KinderpreiseAnzahl", resourceCulture);
            }
        }
        
        public static string Kinderpreisstufe {
            get {
                return ResourceManager.GetString("Kinderpreisstufe", resourceCulture);
            }
        }
        
        public static string Kinderpreisstufe_Differenz {
            get {
                return ResourceManager.GetString("Kinderpreisstufe_Differenz", resourceCulture);
            }
        }
        
        public static string Kinderpreisstufe_StartEndeUngleich {
            get {
                return ResourceManager.GetString("Kinderpreisstufe_StartEndeUngleich", resourceCulture);
            }
        }
        
        public static string KinderpreisstufeBearbeiten {
            get {
                return ResourceManager.GetString("KinderpreisstufeBearbeiten", resourceCulture);
            }
        }
        
        public static string KinderpreisstufeHinzufuegen {
            get {
                return ResourceManager.GetString("KinderpreisstufeHinzufuegen", resourceCulture);
            }
        }
        
        public static string KinderpreisstufeHinzufuegenNeu {
            get {
                return ResourceManager.GetString("KinderpreisstufeHinzufuegenNeu", resourceCulture);
            }
        }
        
        public static string KinderpreisstufeLoeschen {
            get {
                return ResourceManager.GetString("KinderpreisstufeLoeschen", resourceCulture);
            }
        }
        
        public static string KinderZusaetzlichZurMaxBelegung {
            get {
                return ResourceManager.GetString("KinderZusaetzlichZurMaxBelegung", resourceCulture);
            }
        }
        
        public static string KingSizeBett {
            get {
                return ResourceManager.GetString("KingSizeBett", resourceCulture);
            }
        }
        
        public static string Klimaanlage {
            get {
                return ResourceManager.GetString("Klimaanlage", resourceCulture);
            }
        }
        
        public static string KM {
            get {
                return ResourceManager.GetString("KM", resourceCulture);
            }
        }
        
        public static string KN {
            get {
                return ResourceManager.GetString("KN", resourceCulture);
            }
        }
        
        public static string Komplettauslastung {
            get {
                return ResourceManager.GetString("Komplettauslastung", resourceCulture);
            }
        }
        
        public static string Komplettauslastung_Anfrage {
            get {
                return ResourceManager.GetString("Komplettauslastung_Anfrage", resourceCulture);
            }
        }
        
        public static string Komplettauslastung_Beides {
            get {
                return ResourceManager.GetString("Komplettauslastung_Beides", resourceCulture);
            }
        }
        
        public static string Komplettauslastung_Kalender {
            get {
                return ResourceManager.GetString("Komplettauslastung_Kalender", resourceCulture);
            }
        }
        
        public static string Komplettauslastung_KalenderInklPreise {
            get {
                return ResourceManager.GetString("Komplettauslastung_KalenderInklPreise", resourceCulture);
            }
        }
        
        public static string Komplettauslastung_Keine {
            get {
                return ResourceManager.GetString("Komplettauslastung_Keine", resourceCulture);
            }
        }
        
        public static string Konfiguration {
            get {
                return ResourceManager.GetString("Konfiguration", resourceCulture);
            }
        }
        
        public static string Kontakt {
            get {
                return ResourceManager.GetString("Kontakt", resourceCulture);
            }
        }
        
        public static string Kontingent {
            get {
                return ResourceManager.GetString("Kontingent", resourceCulture);
            }
        }
        
        public static string KontingentBearbeiten {
            get {
                return ResourceManager.GetString("KontingentBearbeiten", resourceCulture);
            }
        }
        
        public static string KontingentFehlt {
            get {
                return ResourceManager.GetString("KontingentFehlt", resourceCulture);
            }
        }
        
        public static string KontingentHinzufuegen {
            get {
                return ResourceManager.GetString("KontingentHinzufuegen", resourceCulture);
            }
        }
        
        public static string KontingentHinzufuegenNeu {
            get {
                return ResourceManager.GetString("KontingentHinzufuegenNeu", resourceCulture);
            }
        }
        
        public static string KontingentLoeschen {
            get {
                return ResourceManager.GetString("KontingentLoeschen", resourceCulture);
            }
        }
        
        public static string KontingentVerfuegbarkeiten {
            get {
                return ResourceManager.GetString("KontingentVerfuegbarkeiten", resourceCulture);
            }
        }
        
        public static string KontingentVerfuegbarkeitenBearbeiten {
            get {
                return ResourceManager.GetString("KontingentVerfuegbarkeitenBearbeiten", resourceCulture);
            }
        }
        
        public static string KP {
            get {
                return ResourceManager.GetString("KP", resourceCulture);
            }
        }
        
        public static string KR {
            get {
                return ResourceManager.GetString("KR", resourceCulture);
            }
        }
        
        public static string Kreditkarte {
            get {
                return ResourceManager.GetString("Kreditkarte", resourceCulture);
            }
        }
        
        public static string KreditkarteGueltigBis {
            get {
                return ResourceManager.GetString("KreditkarteGueltigBis", resourceCulture);
            }
        }
        
        public static string KreditkarteInhaber {
            get {
                return ResourceManager.GetString("KreditkarteInhaber", resourceCulture);
            }
        }
        
        public static string KreditkarteLizenz {
            get {
                return ResourceManager.GetString("KreditkarteLizenz", resourceCulture);
            }
        }
        
        public static string KreditkarteLizenzFehlt {
            get {
                return ResourceManager.GetString("KreditkarteLizenzFehlt", resourceCulture);
            }
        }
        
        public static string KreditkartenAkzeptiert {
            get {
                return ResourceManager.GetString("KreditkartenAkzeptiert", resourceCulture);
            }
        }
        
        public static string KreditkartendatenAbrufen {
            get {
                return ResourceManager.GetString("KreditkartendatenAbrufen", resourceCulture);
            }
        }
        
        public static string KreditkartennummerSicherheitscode {
            get {
                return ResourceManager.GetString("KreditkartennummerSicherheitscode", resourceCulture);
            }
        }
        
        public static string Kroatisch {
            get {
                return ResourceManager.GetString("Kroatisch", resourceCulture);
            }
        }
        
        public static string Kueche {
            get {
                return ResourceManager.GetString("Kueche", resourceCulture);
            }
        }
        
        public static string Kuehlschrank {
            get {
                return ResourceManager.GetString("Kuehlschrank", resourceCulture);
            }
        }
        
        public static string Kurzmalweg {
            get {
                return ResourceManager.GetString("Kurzmalweg", resourceCulture);
            }
        }
        
        public static string KurzmalwegHinzufuegenNeu {
            get {
                return ResourceManager.GetString("KurzmalwegHinzufuegenNeu", resourceCulture);
            }
        }
        
        public static string KurzmalwegLoeschen {
            get {
                return ResourceManager.GetString("KurzmalwegLoeschen", resourceCulture);
            }
        }
        
        public static string Kurzurlaub {
            get {
                return ResourceManager.GetString("Kurzurlaub", resourceCulture);
            }
        }
        
        public static string KurzurlaubHinzufuegenNeu {
            get {
                return ResourceManager.GetString("KurzurlaubHinzufuegenNeu", resourceCulture);
            }
        }
        
        public static string KurzurlaubLoeschen {
            get {
                return ResourceManager.GetString("KurzurlaubLoeschen", resourceCulture);
            }
        }
        
        public static string KurzzeitBearbeiten {
            get {
                return ResourceManager.GetString("KurzzeitBearbeiten", resourceCulture);
            }
        }
        
        public static string Kurzzeitbuchung {
            get {
                return ResourceManager.GetString("Kurzzeitbuchung", resourceCulture);
            }
        }
        
        public static string KurzzeitErstSpeichern {
            get {
                return ResourceManager.GetString("KurzzeitErstSpeichern", resourceCulture);
            }
        }
        
        public static string KurzzeitHinzufuegen {
            get {
                return ResourceManager.GetString("KurzzeitHinzufuegen", resourceCulture);
            }
        }
        
        public static string KurzzeitHinzufuegenNeu {
            get {
                return ResourceManager.GetString("KurzzeitHinzufuegenNeu", resourceCulture);
            }
        }
        
        public static string KurzzeitLoeschen {
            get {
                return ResourceManager.GetString("KurzzeitLoeschen", resourceCulture);
            }
        }
        
        public static string KW {
            get {
                return ResourceManager.GetString("KW", resourceCulture);
            }
        }
        
        public static string KY {
            get {
                return ResourceManager.GetString("KY", resourceCulture);
            }
        }
        
        public static string KZ {
            get {
                return ResourceManager.GetString("KZ", resourceCulture);
            }
        }
        
        public static string LA {
            get {
                return ResourceManager.GetString("LA", resourceCulture);
            }
        }
        
        public static string Land {
            get {
                return ResourceManager.GetString("Land", resourceCulture);
            }
        }
        
        public static string LB {
            get {
                return ResourceManager.GetString("LB", resourceCulture);
            }
        }
        
        public static string LC {
            get {
                return ResourceManager.GetString("LC", resourceCulture);
            }
        }
        
        public static string Lettisch {
            get {
                return ResourceManager.GetString("Lettisch", resourceCulture);
            }
        }
        
        public static string LI {
            get {
                return ResourceManager.GetString("LI", resourceCulture);
            }
        }
        
        public static string Link {
            get {
                return ResourceManager.GetString("Link", resourceCulture);
            }
        }
        
        public static string Link_EigeneSeite {
            get {
                return ResourceManager.GetString("Link_EigeneSeite", resourceCulture);
            }
        }
        
        public static string Link_Iframe {
            get {
                return ResourceManager.GetString("Link_Iframe", resourceCulture);
            }
        }
        
        public static string LinkAgb {
            get {
                return ResourceManager.GetString("LinkAgb", resourceCulture);
            }
        }
        
        public static string LinkAngebote {
            get {
                return ResourceManager.GetString("LinkAngebote", resourceCulture);
            }
        }
        
        public static string LinkBuchungsbedingungen {
            get {
                return ResourceManager.GetString("LinkBuchungsbedingungen", resourceCulture);
            }
        }
        
        public static string LinkChat {
            get {
                return ResourceManager.GetString("LinkChat", resourceCulture);
            }
        }
        
        public static string LinkDatenschutz {
            get {
                return ResourceManager.GetString("LinkDatenschutz", resourceCulture);
            }
        }
        
        public static string LinkImpressum {
            get {
                return ResourceManager.GetString("LinkImpressum", resourceCulture);
            }
        }
        
        public static string LinkInformationsblatt {
            get {
                return ResourceManager.GetString("LinkInformationsblatt", resourceCulture);
            }
        }
        
        public static string LinkOnlineBereich {
            get {
                return ResourceManager.GetString("LinkOnlineBereich", resourceCulture);
            }
        }
        
        public static string LinkPortal {
            get {
                return ResourceManager.GetString("LinkPortal", resourceCulture);
            }
        }
        
        public static string Links {
            get {
                return ResourceManager.GetString("Links", resourceCulture);
            }
        }
        
        public static string Links_Arrangement {
            get {
                return ResourceManager.GetString("Links_Arrangement", resourceCulture);
            }
        }
        
        public static string Links_Arrangement_Teil1 {
            get {
                return ResourceManager.GetString("Links_Arrangement_Teil1", resourceCulture);
            }
        }
        
        public static string Links_ArrangementEinzeln {
            get {
                return ResourceManager.GetString("Links_ArrangementEinzeln", resourceCulture);
            }
        }
        
        public static string Links_ArrangementEinzeln_Teil1 {
            get {
                return ResourceManager.GetString("Links_ArrangementEinzeln_Teil1", resourceCulture);
            }
        }
        
        public static string Links_ArrangementEinzeln_Teil2 {
            get {
                return ResourceManager.GetString("Links_ArrangementEinzeln_Teil2", resourceCulture);
            }
        }
        
        public static string Links_ArrangementEinzeln_Teil3 {
            get {
                return ResourceManager.GetString("Links_ArrangementEinzeln_Teil3", resourceCulture);
            }
        }
        
        public static string Links_Buchungskalender {
            get {
                return ResourceManager.GetString("Links_Buchungskalender", resourceCulture);
            }
        }
        
        public static string Links_Buchungskalender_Teil1 {
            get {
                return ResourceManager.GetString("Links_Buchungskalender_Teil1", resourceCulture);
            }
        }
        
        public static string Links_IbeParameter_Arrangement {
            get {
                return ResourceManager.GetString("Links_IbeParameter_Arrangement", resourceCulture);
            }
        }
        
        public static string Links_IbeParameter_Kategorie {
            get {
                return ResourceManager.GetString("Links_IbeParameter_Kategorie", resourceCulture);
            }
        }
        
        public static string Links_IbeParameter_KategorieArrangement {
            get {
                return ResourceManager.GetString("Links_IbeParameter_KategorieArrangement", resourceCulture);
            }
        }
        
        public static string Links_IbeParameter_Teil1 {
            get {
                return ResourceManager.GetString("Links_IbeParameter_Teil1", resourceCulture);
            }
        }
        
        public static string Links_IbeParameter_Teil2 {
            get {
                return ResourceManager.GetString("Links_IbeParameter_Teil2", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck {
            get {
                return ResourceManager.GetString("Links_QuickCheck", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Anleitung {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Anleitung", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Gross {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Gross", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_HinweisKinder {
            get {
                return ResourceManager.GetString("Links_QuickCheck_HinweisKinder", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Klein {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Klein", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Normal {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Normal", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Parameter1 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Parameter1", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Parameter10 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Parameter10", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Parameter11 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Parameter11", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Parameter12 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Parameter12", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Parameter13 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Parameter13", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Parameter14 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Parameter14", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Parameter15 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Parameter15", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Parameter16 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Parameter16", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Parameter17 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Parameter17", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Parameter18 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Parameter18", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Parameter19 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Parameter19", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Parameter2 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Parameter2", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Parameter3 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Parameter3", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Parameter4 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Parameter4", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Parameter5 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Parameter5", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Parameter6 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Parameter6", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Parameter7 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Parameter7", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Parameter8 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Parameter8", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Parameter9 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Parameter9", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Teil1 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Teil1", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Teil2 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Teil2", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Teil3 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Teil3", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Teil4 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Teil4", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Teil5 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Teil5", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Teil6 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Teil6", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Teil7 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Teil7", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Teil8 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Teil8", resourceCulture);
            }
        }
        
        public static string Links_QuickCheck_Teil9 {
            get {
                return ResourceManager.GetString("Links_QuickCheck_Teil9", resourceCulture);
            }
        }
        
        public static string Links_QuickcheckParameter_Beispiel1 {
            get {
                return ResourceManager.GetString("Links_QuickcheckParameter_Beispiel1", resourceCulture);
            }
        }
        
        public static string Links_QuickcheckParameter_Beispiel2 {
            get {
                return ResourceManager.GetString("Links_QuickcheckParameter_Beispiel2", resourceCulture);
            }
        }
        
        public static string Links_QuickcheckParameter_Beispiel3 {
            get {
                return ResourceManager.GetString("Links_QuickcheckParameter_Beispiel3", resourceCulture);
            }
        }
        
        public static string Links_QuickcheckParameter_Beispiel4 {
            get {
                return ResourceManager.GetString("Links_QuickcheckParameter_Beispiel4", resourceCulture);
            }
        }
        
        public static string Links_QuickcheckParameter_Beispiel5 {
            get {
                return ResourceManager.GetString("Links_QuickcheckParameter_Beispiel5", resourceCulture);
            }
        }
        
        public static string Links_QuickcheckParameter_Beispiel6 {
            get {
                return ResourceManager.GetString("Links_QuickcheckParameter_Beispiel6", resourceCulture);
            }
        }
        
        public static string Links_QuickcheckParameter_Beispiel7 {
            get {
                return ResourceManager.GetString("Links_QuickcheckParameter_Beispiel7", resourceCulture);
            }
        }
        
        public static string Links_QuickcheckParameter_Beispiel8 {
            get {
                return ResourceManager.GetString("Links_QuickcheckParameter_Beispiel8", resourceCulture);
            }
        }
        
        public static string Links_QuickcheckParameter_Teil1 {
            get {
                return ResourceManager.GetString("Links_QuickcheckParameter_Teil1", resourceCulture);
            }
        }
        
        public static string Links_Storno {
            get {
                return ResourceManager.GetString("Links_Storno", resourceCulture);
            }
        }
        
        public static string Links_Storno_Teil1 {
            get {
                return ResourceManager.GetString("Links_Storno_Teil1", resourceCulture);
            }
        }
        
        public static string Links_Storno_Teil2 {
            get {
                return ResourceManager.GetString("Links_Storno_Teil2", resourceCulture);
            }
        }
        
        public static string Links_Storno_Teil3 {
            get {
                return ResourceManager.GetString("Links_Storno_Teil3", resourceCulture);
            }
        }
        
        public static string Links_Verlinkung {
            get {
                return ResourceManager.GetString("Links_Verlinkung", resourceCulture);
            }
        }
        
        public static string Links_Verlinkung_AnleitungIframe {
            get {
                return ResourceManager.GetString("Links_Verlinkung_AnleitungIframe", resourceCulture);
            }
        }
        
        public static string Links_Verlinkung_AnleitungPopup {
            get {
                return ResourceManager.GetString("Links_Verlinkung_AnleitungPopup", resourceCulture);
            }
        }
        
        public static string Links_Verlinkung_Teil1 {
            get {
                return ResourceManager.GetString("Links_Verlinkung_Teil1", resourceCulture);
            }
        }
        
        public static string Links_Verlinkung_Teil2 {
            get {
                return ResourceManager.GetString("Links_Verlinkung_Teil2", resourceCulture);
            }
        }
        
        public static string Links_Verlinkung_Teil2_V5 {
            get {
                return ResourceManager.GetString("Links_Verlinkung_Teil2_V5", resourceCulture);
            }
        }
        
        public static string LinkStornobedingungen {
            get {
                return ResourceManager.GetString("LinkStornobedingungen", resourceCulture);
            }
        }
        
        public static string Litauisch {
            get {
                return ResourceManager.GetString("Litauisch", resourceCulture);
            }
        }
        
        public static string Liverate {
            get {
                return ResourceManager.GetString("Liverate", resourceCulture);
            }
        }
        
        public static string LizenzNichtVorhanden {
            get {
                return ResourceManager.GetString("LizenzNichtVorhanden", resourceCulture);
            }
        }
        
        public static string LK {
            get {
                return ResourceManager.GetString("LK", resourceCulture);
            }
        }
        
        public static string Loeschen {
            get {
                return ResourceManager.GetString("Loeschen", resourceCulture);
            }
        }
        
        public static string Logo {
            get {
                return ResourceManager.GetString("Logo", resourceCulture);
            }
        }
        
        public static string Bridetec {
            get {
                return ResourceManager.GetString("Bridetec", resourceCulture);
            }
        }
        
        public static string Logout {
            get {
                return ResourceManager.GetString("Logout", resourceCulture);
            }
        }
        
        public static string LR {
            get {
                return ResourceManager.GetString("LR", resourceCulture);
            }
        }
        
        public static string LS {
            get {
                return ResourceManager.GetString("LS", resourceCulture);
            }
        }
        
        public static string LT {
            get {
                return ResourceManager.GetString("LT", resourceCulture);
            }
        }
        
        public static string LU {
            get {
                return ResourceManager.GetString("LU", resourceCulture);
            }
        }
        
        public static string LV {
            get {
                return ResourceManager.GetString("LV", resourceCulture);
            }
        }
        
        public static string LY {
            get {
                return ResourceManager.GetString("LY", resourceCulture);
            }
        }
        
        public static string MA {
            get {
                return ResourceManager.GetString("MA", resourceCulture);
            }
        }
        
        public static string Maerz {
            get {
                return ResourceManager.GetString("Maerz", resourceCulture);
            }
        }
        
        public static string MaerzKurz {
            get {
                return ResourceManager.GetString("MaerzKurz", resourceCulture);
            }
        }
        
        public static string Maestro {
            get {
                return ResourceManager.GetString("Maestro", resourceCulture);
            }
        }
        
        public static string Mai {
            get {
                return ResourceManager.GetString("Mai", resourceCulture);
            }
        }
        
        public static string MaiKurz {
            get {
                return ResourceManager.GetString("MaiKurz", resourceCulture);
            }
        }
        
        public static string MappingAbbildung {
            get {
                return ResourceManager.GetString("MappingAbbildung", resourceCulture);
            }
        }
        
        public static string MappingAbendessen {
            get {
                return ResourceManager.GetString("MappingAbendessen", resourceCulture);
            }
        }
        
        public static string MappingAbendessenKinder {
            get {
                return ResourceManager.GetString("MappingAbendessenKinder", resourceCulture);
            }
        }
        
        public static string MappingAbendessenUebernachtungFruehstueck {
            get {
                return ResourceManager.GetString("MappingAbendessenUebernachtungFruehstueck", resourceCulture);
            }
        }
        
        public static string MappingAllInclusive {
            get {
                return ResourceManager.GetString("MappingAllInclusive", resourceCulture);
            }
        }
        
        public static string MappingAppartement {
            get {
                return ResourceManager.GetString("MappingAppartement", resourceCulture);
            }
        }
        
        public static string MappingArrangement {
            get {
                return ResourceManager.GetString("MappingArrangement", resourceCulture);
            }
        }
        
        public static string MappingBabybett {
            get {
                return ResourceManager.GetString("MappingBabybett", resourceCulture);
            }
        }
        
        public static string MappingBermuda {
            get {
                return ResourceManager.GetString("MappingBermuda", resourceCulture);
            }
        }
        
        public static string MappingBusinessZimmer {
            get {
                return ResourceManager.GetString("MappingBusinessZimmer", resourceCulture);
            }
        }
        
        public static string MappingIxneDex {
            get {
                return ResourceManager.GetString("MappingIxneDex", resourceCulture);
            }
        }
    }
}
