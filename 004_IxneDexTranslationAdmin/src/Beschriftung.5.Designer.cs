namespace IxneDex.Translation.Admin {
    public partial class Beschriftung {
        
        public static string Reservierungsnummer {
            get {
                return ResourceManager.GetString("Reservierungsnummer", resourceCulture);
            }
        }

        public static string ResponsivesBildCleo {
            get {
                return ResourceManager.GetString("ResponsivesBildCleo", resourceCulture);
            }
        }

        public static string ResponsivesBildIBE {
            get {
                return ResourceManager.GetString("ResponsivesBildIBE", resourceCulture);
            }
        }

        public static string Restaurant {
            get {
                return ResourceManager.GetString("Restaurant", resourceCulture);
            }
        }

        public static string RO {
            get {
                return ResourceManager.GetString("RO", resourceCulture);
            }
        }

        public static string RohFunktion {
            get {
                return ResourceManager.GetString("RohFunktion", resourceCulture);
            }
        }

        public static string RS {
            get {
                return ResourceManager.GetString("RS", resourceCulture);
            }
        }

        public static string RU {
            get {
                return ResourceManager.GetString("RU", resourceCulture);
            }
        }

        public static string Rumaenisch {
            get {
                return ResourceManager.GetString("Rumaenisch", resourceCulture);
            }
        }

        public static string RW {
            get {
                return ResourceManager.GetString("RW", resourceCulture);
            }
        }

        public static string SA {
            get {
                return ResourceManager.GetString("SA", resourceCulture);
            }
        }

        public static string Safe {
            get {
                return ResourceManager.GetString("Safe", resourceCulture);
            }
        }

        public static string Samstag {
            get {
                return ResourceManager.GetString("Samstag", resourceCulture);
            }
        }

        public static string SamstagKurz {
            get {
                return ResourceManager.GetString("SamstagKurz", resourceCulture);
            }
        }

        public static string Sauna {
            get {
                return ResourceManager.GetString("Sauna", resourceCulture);
            }
        }

        public static string SB {
            get {
                return ResourceManager.GetString("SB", resourceCulture);
            }
        }

        public static string SC {
            get {
                return ResourceManager.GetString("SC", resourceCulture);
            }
        }

        public static string Schnellzugriffe {
            get {
                return ResourceManager.GetString("Schnellzugriffe", resourceCulture);
            }
        }

        public static string SchnellzugriffHinzufuegenEntfernen {
            get {
                return ResourceManager.GetString("SchnellzugriffHinzufuegenEntfernen", resourceCulture);
            }
        }

        public static string SchnittstelleAktiv {
            get {
                return ResourceManager.GetString("SchnittstelleAktiv", resourceCulture);
            }
        }

        public static string Schnittstellen {
            get {
                return ResourceManager.GetString("Schnittstellen", resourceCulture);
            }
        }

        public static string Schnittstellenpasswort {
            get {
                return ResourceManager.GetString("Schnittstellenpasswort", resourceCulture);
            }
        }

        public static string SchnittstelleVersion {
            get {
                return ResourceManager.GetString("SchnittstelleVersion", resourceCulture);
            }
        }

        public static string Schriftart {
            get {
                return ResourceManager.GetString("Schriftart", resourceCulture);
            }
        }

        public static string Schriftfarbe {
            get {
                return ResourceManager.GetString("Schriftfarbe", resourceCulture);
            }
        }
        
        public static string SchriftfarbeButtonAktiv {
            get {
                return ResourceManager.GetString("SchriftfarbeButtonAktiv", resourceCulture);
            }
        }

        public static string SchriftfarbeErfolg {
            get {
                return ResourceManager.GetString("SchriftfarbeErfolg", resourceCulture);
            }
        }

        public static string SchriftfarbeFehler {
            get {
                return ResourceManager.GetString("SchriftfarbeFehler", resourceCulture);
            }
        }

        public static string SchriftfarbeUeberschrift {
            get {
                return ResourceManager.GetString("SchriftfarbeUeberschrift", resourceCulture);
            }
        }

        public static string Schriftgroesse {
            get {
                return ResourceManager.GetString("Schriftgroesse", resourceCulture);
            }
        }

        public static string SchriftgroesseAbsage {
            get {
                return ResourceManager.GetString("SchriftgroesseAbsage", resourceCulture);
            }
        }
        
        public static string SchriftgroesseHinweis {
            get {
                return ResourceManager.GetString("SchriftgroesseHinweis", resourceCulture);
            }
        }

        public static string SchriftgroesseLegende {
            get {
                return ResourceManager.GetString("SchriftgroesseLegende", resourceCulture);
            }
        }
        
        public static string SchriftgroesseText {
            get {
                return ResourceManager.GetString("SchriftgroesseText", resourceCulture);
            }
        }

        public static string SchriftgroesseUeberschrift {
            get {
                return ResourceManager.GetString("SchriftgroesseUeberschrift", resourceCulture);
            }
        }
        
        public static string Schwarz {
            get {
                return ResourceManager.GetString("Schwarz", resourceCulture);
            }
        }
        
        public static string Schwedisch {
            get {
                return ResourceManager.GetString("Schwedisch", resourceCulture);
            }
        }

        public static string SchweizerFranken {
            get {
                return ResourceManager.GetString("SchweizerFranken", resourceCulture);
            }
        }

        public static string SchweizerFrankenZeichen {
            get {
                return ResourceManager.GetString("SchweizerFrankenZeichen", resourceCulture);
            }
        }

        public static string SD {
            get {
                return ResourceManager.GetString("SD", resourceCulture);
            }
        }

        public static string SE {
            get {
                return ResourceManager.GetString("SE", resourceCulture);
            }
        }

        public static string Seekda {
            get {
                return ResourceManager.GetString("Seekda", resourceCulture);
            }
        }

        public static string SeekdaHinzufuegenNeu {
            get {
                return ResourceManager.GetString("SeekdaHinzufuegenNeu", resourceCulture);
            }
        }

        public static string SeekdaLoeschen {
            get {
                return ResourceManager.GetString("SeekdaLoeschen", resourceCulture);
            }
        }

        public static string SelectJahrDateneingabe {
            get {
                return ResourceManager.GetString("SelectJahrDateneingabe", resourceCulture);
            }
        }

        public static string SelectKategorieDateneingabe {
            get {
                return ResourceManager.GetString("SelectKategorieDateneingabe", resourceCulture);
            }
        }

        public static string SelectSpracheBestaetigung {
            get {
                return ResourceManager.GetString("SelectSpracheBestaetigung", resourceCulture);
            }
        }

        public static string SelectVerpflegungDateneingabe {
            get {
                return ResourceManager.GetString("SelectVerpflegungDateneingabe", resourceCulture);
            }
        }

        public static string SendendeSysteme {
            get {
                return ResourceManager.GetString("SendendeSysteme", resourceCulture);
            }
        }

        public static string September {
            get {
                return ResourceManager.GetString("September", resourceCulture);
            }
        }

        public static string SeptemberKurz {
            get {
                return ResourceManager.GetString("SeptemberKurz", resourceCulture);
            }
        }

        public static string SG {
            get {
                return ResourceManager.GetString("SG", resourceCulture);
            }
        }

        public static string SH {
            get {
                return ResourceManager.GetString("SH", resourceCulture);
            }
        }

        public static string SI {
            get {
                return ResourceManager.GetString("SI", resourceCulture);
            }
        }

        public static string Sichtbar {
            get {
                return ResourceManager.GetString("Sichtbar", resourceCulture);
            }
        }

        public static string Sichtbarkeit {
            get {
                return ResourceManager.GetString("Sichtbarkeit", resourceCulture);
            }
        }

        public static string Sihot {
            get {
                return ResourceManager.GetString("Sihot", resourceCulture);
            }
        }

        public static string Siteminder {
            get {
                return ResourceManager.GetString("Siteminder", resourceCulture);
            }
        }

        public static string Sitzbereich {
            get {
                return ResourceManager.GetString("Sitzbereich", resourceCulture);
            }
        }

        public static string Six {
            get {
                return ResourceManager.GetString("Six", resourceCulture);
            }
        }

        public static string SJ {
            get {
                return ResourceManager.GetString("SJ", resourceCulture);
            }
        }

        public static string SK {
            get {
                return ResourceManager.GetString("SK", resourceCulture);
            }
        }

        public static string Skifahren {
            get {
                return ResourceManager.GetString("Skifahren", resourceCulture);
            }
        }

        public static string SL {
            get {
                return ResourceManager.GetString("SL", resourceCulture);
            }
        }

        public static string Slowakisch {
            get {
                return ResourceManager.GetString("Slowakisch", resourceCulture);
            }
        }

        public static string Slowenisch {
            get {
                return ResourceManager.GetString("Slowenisch", resourceCulture);
            }
        }

        public static string SM {
            get {
                return ResourceManager.GetString("SM", resourceCulture);
            }
        }

        public static string Smarthotel {
            get {
                return ResourceManager.GetString("Smarthotel", resourceCulture);
            }
        }

        public static string SN {
            get {
                return ResourceManager.GetString("SN", resourceCulture);
            }
        }

        public static string SO {
            get {
                return ResourceManager.GetString("SO", resourceCulture);
            }
        }

        public static string Solarium {
            get {
                return ResourceManager.GetString("Solarium", resourceCulture);
            }
        }

        public static string Sonderwuensche {
            get {
                return ResourceManager.GetString("Sonderwuensche", resourceCulture);
            }
        }

        public static string Sonntag {
            get {
                return ResourceManager.GetString("Sonntag", resourceCulture);
            }
        }

        public static string SonntagKurz {
            get {
                return ResourceManager.GetString("SonntagKurz", resourceCulture);
            }
        }

        public static string Sortierung {
            get {
                return ResourceManager.GetString("Sortierung", resourceCulture);
            }
        }

        public static string SortierungVerfuegbarkeiten {
            get {
                return ResourceManager.GetString("SortierungVerfuegbarkeiten", resourceCulture);
            }
        }
        
        public static string SortierungVerfuegbarkeiten_Guenstig {
            get {
                return ResourceManager.GetString("SortierungVerfuegbarkeiten_Guenstig", resourceCulture);
            }
        }
        
        public static string SortierungVerfuegbarkeiten_Keine {
            get {
                return ResourceManager.GetString("SortierungVerfuegbarkeiten_Keine", resourceCulture);
            }
        }

        public static string SortierungVerfuegbarkeiten_Teuer {
            get {
                return ResourceManager.GetString("SortierungVerfuegbarkeiten_Teuer", resourceCulture);
            }
        }
        
        public static string Spanisch {
            get {
                return ResourceManager.GetString("Spanisch", resourceCulture);
            }
        }

        public static string Speichern {
            get {
                return ResourceManager.GetString("Speichern", resourceCulture);
            }
        }

        public static string Spider {
            get {
                return ResourceManager.GetString("Spider", resourceCulture);
            }
        }

        public static string Spielplatz {
            get {
                return ResourceManager.GetString("Spielplatz", resourceCulture);
            }
        }

        public static string Sprache {
            get {
                return ResourceManager.GetString("Sprache", resourceCulture);
            }
        }

        public static string Spuelmaschine {
            get {
                return ResourceManager.GetString("Spuelmaschine", resourceCulture);
            }
        }

        public static string SR {
            get {
                return ResourceManager.GetString("SR", resourceCulture);
            }
        }

        public static string SS {
            get {
                return ResourceManager.GetString("SS", resourceCulture);
            }
        }

        public static string ST {
            get {
                return ResourceManager.GetString("ST", resourceCulture);
            }
        }
        
        public static string Stammdaten {
            get {
                return ResourceManager.GetString("Stammdaten", resourceCulture);
            }
        }

        public static string Standard {
            get {
                return ResourceManager.GetString("Standard", resourceCulture);
            }
        }

        public static string Startseite {
            get {
                return ResourceManager.GetString("Startseite", resourceCulture);
            }
        }

        public static string Statistik {
            get {
                return ResourceManager.GetString("Statistik", resourceCulture);
            }
        }

        public static string Statistik_AnzahlBuchungen {
            get {
                return ResourceManager.GetString("Statistik_AnzahlBuchungen", resourceCulture);
            }
        }
        
        public static string Statistik_AnzahlBuchungenStorno {
            get {
                return ResourceManager.GetString("Statistik_AnzahlBuchungenStorno", resourceCulture);
            }
        }
        
        public static string Statistik_AnzahlUebernachtungen {
            get {
                return ResourceManager.GetString("Statistik_AnzahlUebernachtungen", resourceCulture);
            }
        }

        public static string Statistik_AnzahlUebernachtungenStorno {
            get {
                return ResourceManager.GetString("Statistik_AnzahlUebernachtungenStorno", resourceCulture);
            }
        }

        public static string Statistik_Umsatz {
            get {
                return ResourceManager.GetString("Statistik_Umsatz", resourceCulture);
            }
        }

        public static string Statistik_UmsatzGesamt {
            get {
                return ResourceManager.GetString("Statistik_UmsatzGesamt", resourceCulture);
            }
        }

        public static string Statistik_UmsatzStorno {
            get {
                return ResourceManager.GetString("Statistik_UmsatzStorno", resourceCulture);
            }
        }

        public static string StatistikBuchungsart {
            get {
                return ResourceManager.GetString("StatistikBuchungsart", resourceCulture);
            }
        }
        
        public static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }

        public static string StayPay {
            get {
                return ResourceManager.GetString("StayPay", resourceCulture);
            }
        }

        public static string StayPayBearbeiten {
            get {
                return ResourceManager.GetString("StayPayBearbeiten", resourceCulture);
            }
        }

        public static string StayPayHinzfuegen {
            get {
                return ResourceManager.GetString("StayPayHinzfuegen", resourceCulture);
            }
        }

        public static string StayPayHinzufuegenNeu {
            get {
                return ResourceManager.GetString("StayPayHinzufuegenNeu", resourceCulture);
            }
        }

        public static string StayPayLoeschen {
            get {
                return ResourceManager.GetString("StayPayLoeschen", resourceCulture);
            }
        }

        public static string SterneDrei {
            get {
                return ResourceManager.GetString("SterneDrei", resourceCulture);
            }
        }

        public static string SterneEin {
            get {
                return ResourceManager.GetString("SterneEin", resourceCulture);
            }
        }

        public static string SterneFuenf {
            get {
                return ResourceManager.GetString("SterneFuenf", resourceCulture);
            }
        }

        public static string SterneKeine {
            get {
                return ResourceManager.GetString("SterneKeine", resourceCulture);
            }
        }

        public static string SterneVier {
            get {
                return ResourceManager.GetString("SterneVier", resourceCulture);
            }
        }

        public static string SterneZwei {
            get {
                return ResourceManager.GetString("SterneZwei", resourceCulture);
            }
        }
        
        public static string StornierbarJa {
            get {
                return ResourceManager.GetString("StornierbarJa", resourceCulture);
            }
        }
        
        public static string StornierbarNein {
            get {
                return ResourceManager.GetString("StornierbarNein", resourceCulture);
            }
        }

        public static string Storniert {
            get {
                return ResourceManager.GetString("Storniert", resourceCulture);
            }
        }

        public static string Stornierungen {
            get {
                return ResourceManager.GetString("Stornierungen", resourceCulture);
            }
        }
        
        public static string StornierungHoehe {
            get {
                return ResourceManager.GetString("StornierungHoehe", resourceCulture);
            }
        }
        
        public static string StornierungSichtbar {
            get {
                return ResourceManager.GetString("StornierungSichtbar", resourceCulture);
            }
        }
        
        public static string Stornobedingung {
            get {
                return ResourceManager.GetString("Stornobedingung", resourceCulture);
            }
        }

        public static string Stornobedingungen {
            get {
                return ResourceManager.GetString("Stornobedingungen", resourceCulture);
            }
        }

        public static string StornoDatum {
            get {
                return ResourceManager.GetString("StornoDatum", resourceCulture);
            }
        }
        
        public static string Stornofrist {
            get {
                return ResourceManager.GetString("Stornofrist", resourceCulture);
            }
        }

        public static string Stornofrist1_Teil1 {
            get {
                return ResourceManager.GetString("Stornofrist1_Teil1", resourceCulture);
            }
        }

        public static string Stornofrist2_Teil1 {
            get {
                return ResourceManager.GetString("Stornofrist2_Teil1", resourceCulture);
            }
        }

        public static string Stornofrist2_Teil2 {
            get {
                return ResourceManager.GetString("Stornofrist2_Teil2", resourceCulture);
            }
        }

        public static string Stornofrist2_Teil3 {
            get {
                return ResourceManager.GetString("Stornofrist2_Teil3", resourceCulture);
            }
        }
        
        public static string Stornofrist3_Teil1 {
            get {
                return ResourceManager.GetString("Stornofrist3_Teil1", resourceCulture);
            }
        }

        public static string StornofristAktiv {
            get {
                return ResourceManager.GetString("StornofristAktiv", resourceCulture);
            }
        }

        public static string StornofristBearbeiten {
            get {
                return ResourceManager.GetString("StornofristBearbeiten", resourceCulture);
            }
        }
        
        public static string StornofristErstSpeichern {
            get {
                return ResourceManager.GetString("StornofristErstSpeichern", resourceCulture);
            }
        }

        public static string StornofristHinzufuegen {
            get {
                return ResourceManager.GetString("StornofristHinzufuegen", resourceCulture);
            }
        }

        public static string StornofristHinzufuegenNeu {
            get {
                return ResourceManager.GetString("StornofristHinzufuegenNeu", resourceCulture);
            }
        }
        
        public static string StornofristLoeschen {
            get {
                return ResourceManager.GetString("StornofristLoeschen", resourceCulture);
            }
        }

        public static string Stornoversicherung {
            get {
                return ResourceManager.GetString("Stornoversicherung", resourceCulture);
            }
        }

        public static string Straße {
            get {
                return ResourceManager.GetString("Straße", resourceCulture);
            }
        }

        public static string Stunden {
            get {
                return ResourceManager.GetString("Stunden", resourceCulture);
            }
        }

        public static string Style {
            get {
                return ResourceManager.GetString("Style", resourceCulture);
            }
        }
        
        public static string StyleAllgemein {
            get {
                return ResourceManager.GetString("StyleAllgemein", resourceCulture);
            }
        }
        
        public static string StyleFarben {
            get {
                return ResourceManager.GetString("StyleFarben", resourceCulture);
            }
        }
        
        public static string StyleHintergrundfarben {
            get {
                return ResourceManager.GetString("StyleHintergrundfarben", resourceCulture);
            }
        }

        public static string StyleIcons {
            get {
                return ResourceManager.GetString("StyleIcons", resourceCulture);
            }
        }
        
        public static string StyleRahmen {
            get {
                return ResourceManager.GetString("StyleRahmen", resourceCulture);
            }
        }

        public static string StyleSchriftgroesse {
            get {
                return ResourceManager.GetString("StyleSchriftgroesse", resourceCulture);
            }
        }
        
        public static string Suchen {
            get {
                return ResourceManager.GetString("Suchen", resourceCulture);
            }
        }

        public static string SV {
            get {
                return ResourceManager.GetString("SV", resourceCulture);
            }
        }

        public static string SX {
            get {
                return ResourceManager.GetString("SX", resourceCulture);
            }
        }

        public static string SY {
            get {
                return ResourceManager.GetString("SY", resourceCulture);
            }
        }

        public static string System {
            get {
                return ResourceManager.GetString("System", resourceCulture);
            }
        }

        public static string SZ {
            get {
                return ResourceManager.GetString("SZ", resourceCulture);
            }
        }
        
        public static string Tage {
            get {
                return ResourceManager.GetString("Tage", resourceCulture);
            }
        }
        
        public static string Tagespreis {
            get {
                return ResourceManager.GetString("Tagespreis", resourceCulture);
            }
        }

        public static string TagespreisBestaetigung {
            get {
                return ResourceManager.GetString("TagespreisBestaetigung", resourceCulture);
            }
        }

        public static string TagManager {
            get {
                return ResourceManager.GetString("TagManager", resourceCulture);
            }
        }

        public static string TC {
            get {
                return ResourceManager.GetString("TC", resourceCulture);
            }
        }

        public static string TD {
            get {
                return ResourceManager.GetString("TD", resourceCulture);
            }
        }

        public static string Teamviewer {
            get {
                return ResourceManager.GetString("Teamviewer", resourceCulture);
            }
        }

        public static string Tekowin {
            get {
                return ResourceManager.GetString("Tekowin", resourceCulture);
            }
        }
        
        public static string Telefon {
            get {
                return ResourceManager.GetString("Telefon", resourceCulture);
            }
        }
        
        public static string Tennis {
            get {
                return ResourceManager.GetString("Tennis", resourceCulture);
            }
        }
        
        public static string TerminalId {
            get {
                return ResourceManager.GetString("TerminalId", resourceCulture);
            }
        }
        
        public static string Terrasse {
            get {
                return ResourceManager.GetString("Terrasse", resourceCulture);
            }
        }

        public static string Text {
            get {
                return ResourceManager.GetString("Text", resourceCulture);
            }
        }

        public static string Textvorlage {
            get {
                return ResourceManager.GetString("Textvorlage", resourceCulture);
            }
        }

        public static string TextvorlageBearbeiten {
            get {
                return ResourceManager.GetString("TextvorlageBearbeiten", resourceCulture);
            }
        }
        
        public static string TextvorlageHinzufuegen {
            get {
                return ResourceManager.GetString("TextvorlageHinzufuegen", resourceCulture);
            }
        }

        public static string TextvorlageHinzufuegenNeu {
            get {
                return ResourceManager.GetString("TextvorlageHinzufuegenNeu", resourceCulture);
            }
        }

        public static string TextvorlageImChat {
            get {
                return ResourceManager.GetString("TextvorlageImChat", resourceCulture);
            }
        }

        public static string TextvorlageLoeschen {
            get {
                return ResourceManager.GetString("TextvorlageLoeschen", resourceCulture);
            }
        }

        public static string Textvorlagen {
            get {
                return ResourceManager.GetString("Textvorlagen", resourceCulture);
            }
        }

        public static string TG {
            get {
                return ResourceManager.GetString("TG", resourceCulture);
            }
        }

        public static string TH {
            get {
                return ResourceManager.GetString("TH", resourceCulture);
            }
        }

        public static string Tiefgarage {
            get {
                return ResourceManager.GetString("Tiefgarage", resourceCulture);
            }
        }

        public static string Tiptop {
            get {
                return ResourceManager.GetString("Tiptop", resourceCulture);
            }
        }

        public static string Titel {
            get {
                return ResourceManager.GetString("Titel", resourceCulture);
            }
        }

        public static string TJ {
            get {
                return ResourceManager.GetString("TJ", resourceCulture);
            }
        }

        public static string TK {
            get {
                return ResourceManager.GetString("TK", resourceCulture);
            }
        }

        public static string TL {
            get {
                return ResourceManager.GetString("TL", resourceCulture);
            }
        }

        public static string TM {
            get {
                return ResourceManager.GetString("TM", resourceCulture);
            }
        }

        public static string TN {
            get {
                return ResourceManager.GetString("TN", resourceCulture);
            }
        }

        public static string TO {
            get {
                return ResourceManager.GetString("TO", resourceCulture);
            }
        }

        public static string Tomas {
            get {
                return ResourceManager.GetString("Tomas", resourceCulture);
            }
        }

        public static string TomasHinzufuegenNeu {
            get {
                return ResourceManager.GetString("TomasHinzufuegenNeu", resourceCulture);
            }
        }

        public static string TomasLoeschen {
            get {
                return ResourceManager.GetString("TomasLoeschen", resourceCulture);
            }
        }

        public static string TR {
            get {
                return ResourceManager.GetString("TR", resourceCulture);
            }
        }

        public static string Transfer {
            get {
                return ResourceManager.GetString("Transfer", resourceCulture);
            }
        }
        
        public static string TransferBahnhof {
            get {
                return ResourceManager.GetString("TransferBahnhof", resourceCulture);
            }
        }

        public static string TransferFlughafen {
            get {
                return ResourceManager.GetString("TransferFlughafen", resourceCulture);
            }
        }

        public static string TransferSkilift {
            get {
                return ResourceManager.GetString("TransferSkilift", resourceCulture);
            }
        }

        public static string Travelseller {
            get {
                return ResourceManager.GetString("Travelseller", resourceCulture);
            }
        }

        public static string Trivago {
            get {
                return ResourceManager.GetString("Trivago", resourceCulture);
            }
        }

        public static string Tschechisch {
            get {
                return ResourceManager.GetString("Tschechisch", resourceCulture);
            }
        }

        public static string TT {
            get {
                return ResourceManager.GetString("TT", resourceCulture);
            }
        }

        public static string Tv {
            get {
                return ResourceManager.GetString("Tv", resourceCulture);
            }
        }

        public static string TV1 {
            get {
                return ResourceManager.GetString("TV1", resourceCulture);
            }
        }

        public static string TW {
            get {
                return ResourceManager.GetString("TW", resourceCulture);
            }
        }

        public static string TZ {
            get {
                return ResourceManager.GetString("TZ", resourceCulture);
            }
        }

        public static string UA {
            get {
                return ResourceManager.GetString("UA", resourceCulture);
            }
        }

        public static string Uebernachtung {
            get {
                return ResourceManager.GetString("Uebernachtung", resourceCulture);
            }
        }
        
        public static string UebernachtungAllInclusive {
            get {
                return ResourceManager.GetString("UebernachtungAllInclusive", resourceCulture);
            }
        }

        public static string UebernachtungDreiviertelpension {
            get {
                return ResourceManager.GetString("UebernachtungDreiviertelpension", resourceCulture);
            }
        }

        public static string Uebernachtungen {
            get {
                return ResourceManager.GetString("Uebernachtungen", resourceCulture);
            }
        }
        
        public static string UebernachtungFruehstueck {
            get {
                return ResourceManager.GetString("UebernachtungFruehstueck", resourceCulture);
            }
        }

        public static string UebernachtungHalbpension {
            get {
                return ResourceManager.GetString("UebernachtungHalbpension", resourceCulture);
            }
        }

        public static string UebernachtungVollpension {
            get {
                return ResourceManager.GetString("UebernachtungVollpension", resourceCulture);
            }
        }
        
        public static string Uebernehmen {
            get {
                return ResourceManager.GetString("Uebernehmen", resourceCulture);
            }
        }
        
        public static string Ueberschrift {
            get {
                return ResourceManager.GetString("Ueberschrift", resourceCulture);
            }
        }
        
        public static string UebersichtVerfuegbarkeit {
            get {
                return ResourceManager.GetString("UebersichtVerfuegbarkeit", resourceCulture);
            }
        }

        public static string Ueberweisung {
            get {
                return ResourceManager.GetString("Ueberweisung", resourceCulture);
            }
        }

        public static string UG {
            get {
                return ResourceManager.GetString("UG", resourceCulture);
            }
        }
        
        public static string Uhrzeit {
            get {
                return ResourceManager.GetString("Uhrzeit", resourceCulture);
            }
        }

        public static string Uhrzeit0000 {
            get {
                return ResourceManager.GetString("Uhrzeit0000", resourceCulture);
            }
        }

        public static string Uhrzeit0100 {
            get {
                return ResourceManager.GetString("Uhrzeit0100", resourceCulture);
            }
        }

        public static string Uhrzeit0200 {
            get {
                return ResourceManager.GetString("Uhrzeit0200", resourceCulture);
            }
        }

        public static string Uhrzeit0300 {
            get {
                return ResourceManager.GetString("Uhrzeit0300", resourceCulture);
            }
        }

        public static string Uhrzeit0400 {
            get {
                return ResourceManager.GetString("Uhrzeit0400", resourceCulture);
            }
        }

        public static string Uhrzeit0500 {
            get {
                return ResourceManager.GetString("Uhrzeit0500", resourceCulture);
            }
        }

        public static string Uhrzeit0600 {
            get {
                return ResourceManager.GetString("Uhrzeit0600", resourceCulture);
            }
        }

        public static string Uhrzeit0700 {
            get {
                return ResourceManager.GetString("Uhrzeit0700", resourceCulture);
            }
        }

        public static string Uhrzeit0800 {
            get {
                return ResourceManager.GetString("Uhrzeit0800", resourceCulture);
            }
        }

        public static string Uhrzeit0900 {
            get {
                return ResourceManager.GetString("Uhrzeit0900", resourceCulture);
            }
        }

        public static string Uhrzeit1000 {
            get {
                return ResourceManager.GetString("Uhrzeit1000", resourceCulture);
            }
        }

        public static string Uhrzeit1100 {
            get {
                return ResourceManager.GetString("Uhrzeit1100", resourceCulture);
            }
        }

        public static string Uhrzeit1200 {
            get {
                return ResourceManager.GetString("Uhrzeit1200", resourceCulture);
            }
        }

        public static string Uhrzeit1300 {
            get {
                return ResourceManager.GetString("Uhrzeit1300", resourceCulture);
            }
        }

        public static string Uhrzeit1400 {
            get {
                return ResourceManager.GetString("Uhrzeit1400", resourceCulture);
            }
        }

        public static string Uhrzeit1500 {
            get {
                return ResourceManager.GetString("Uhrzeit1500", resourceCulture);
            }
        }

        public static string Uhrzeit1600 {
            get {
                return ResourceManager.GetString("Uhrzeit1600", resourceCulture);
            }
        }

        public static string Uhrzeit1700 {
            get {
                return ResourceManager.GetString("Uhrzeit1700", resourceCulture);
            }
        }

        public static string Uhrzeit1800 {
            get {
                return ResourceManager.GetString("Uhrzeit1800", resourceCulture);
            }
        }

        public static string Uhrzeit1900 {
            get {
                return ResourceManager.GetString("Uhrzeit1900", resourceCulture);
            }
        }

        public static string Uhrzeit2000 {
            get {
                return ResourceManager.GetString("Uhrzeit2000", resourceCulture);
            }
        }

        public static string Uhrzeit2100 {
            get {
                return ResourceManager.GetString("Uhrzeit2100", resourceCulture);
            }
        }

        public static string Uhrzeit2200 {
            get {
                return ResourceManager.GetString("Uhrzeit2200", resourceCulture);
            }
        }

        public static string Uhrzeit2300 {
            get {
                return ResourceManager.GetString("Uhrzeit2300", resourceCulture);
            }
        }

        public static string UmsatzIxneDex {
            get {
                return ResourceManager.GetString("UmsatzIxneDex", resourceCulture);
            }
        }

        public static string UmsatzPortale {
            get {
                return ResourceManager.GetString("UmsatzPortale", resourceCulture);
            }
        }

        public static string Und {
            get {
                return ResourceManager.GetString("Und", resourceCulture);
            }
        }
        
        public static string Ungarisch {
            get {
                return ResourceManager.GetString("Ungarisch", resourceCulture);
            }
        }

        public static string UnionPay {
            get {
                return ResourceManager.GetString("UnionPay", resourceCulture);
            }
        }

        public static string UniversalAnalytics {
            get {
                return ResourceManager.GetString("UniversalAnalytics", resourceCulture);
            }
        }

        public static string US {
            get {
                return ResourceManager.GetString("US", resourceCulture);
            }
        }

        public static string UserId {
            get {
                return ResourceManager.GetString("UserId", resourceCulture);
            }
        }

        public static string UTC {
            get {
                return ResourceManager.GetString("UTC", resourceCulture);
            }
        }

        public static string UTCM0100 {
            get {
                return ResourceManager.GetString("UTCM0100", resourceCulture);
            }
        }

        public static string UTCM0200 {
            get {
                return ResourceManager.GetString("UTCM0200", resourceCulture);
            }
        }

        public static string UTCM0300 {
            get {
                return ResourceManager.GetString("UTCM0300", resourceCulture);
            }
        }

        public static string UTCM0330 {
            get {
                return ResourceManager.GetString("UTCM0330", resourceCulture);
            }
        }

        public static string UTCM0400 {
            get {
                return ResourceManager.GetString("UTCM0400", resourceCulture);
            }
        }

        public static string UTCM0500 {
            get {
                return ResourceManager.GetString("UTCM0500", resourceCulture);
            }
        }

        public static string UTCM0600 {
            get {
                return ResourceManager.GetString("UTCM0600", resourceCulture);
            }
        }
    }
}
