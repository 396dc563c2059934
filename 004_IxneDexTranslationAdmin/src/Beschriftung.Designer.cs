namespace IxneDex.Translation.Admin {
    public partial class Beschriftung {
        
        public static string AutomatischeNachrichtLoeschen {
            get {
                return ResourceManager.GetString("AutomatischeNachrichtLoeschen", resourceCulture);
            }
        }
        
        public static string AutomatischeNachrichtZeitpunkt {
            get {
                return ResourceManager.GetString("AutomatischeNachrichtZeitpunkt", resourceCulture);
            }
        }
        
        public static string AW {
            get {
                return ResourceManager.GetString("AW", resourceCulture);
            }
        }
        
        public static string AZ {
            get {
                return ResourceManager.GetString("AZ", resourceCulture);
            }
        }
        
        public static string BA {
            get {
                return ResourceManager.GetString("BA", resourceCulture);
            }
        }
        
        public static string Babysitter {
            get {
                return ResourceManager.GetString("Babysitter", resourceCulture);
            }
        }
        
        public static string Badewanne {
            get {
                return ResourceManager.GetString("Badewanne", resourceCulture);
            }
        }
        
        public static string Balkon {
            get {
                return ResourceManager.GetString("Balkon", resourceCulture);
            }
        }
        
        public static string Bancontact {
            get {
                return ResourceManager.GetString("Bancontact", resourceCulture);
            }
        }
        
        public static string Bankverbindung {
            get {
                return ResourceManager.GetString("Bankverbindung", resourceCulture);
            }
        }
        
        public static string Bar {
            get {
                return ResourceManager.GetString("Bar", resourceCulture);
            }
        }
        
        public static string Barzahlung {
            get {
                return ResourceManager.GetString("Barzahlung", resourceCulture);
            }
        }
        
        public static string BB {
            get {
                return ResourceManager.GetString("BB", resourceCulture);
            }
        }
        
        public static string BD {
            get {
                return ResourceManager.GetString("BD", resourceCulture);
            }
        }
        
        public static string BE {
            get {
                return ResourceManager.GetString("BE", resourceCulture);
            }
        }
        
        public static string Bearbeiten {
            get {
                return ResourceManager.GetString("Bearbeiten", resourceCulture);
            }
        }
        
        public static string Bearer {
            get {
                return ResourceManager.GetString("Bearer", resourceCulture);
            }
        }
        
        public static string Behindertengerecht {
            get {
                return ResourceManager.GetString("Behindertengerecht", resourceCulture);
            }
        }
        
        public static string Beispiel {
            get {
                return ResourceManager.GetString("Beispiel", resourceCulture);
            }
        }
        
        public static string BelegungMaxArrangement {
            get {
                return ResourceManager.GetString("BelegungMaxArrangement", resourceCulture);
            }
        }
        
        public static string BelegungMaxKategorie {
            get {
                return ResourceManager.GetString("BelegungMaxKategorie", resourceCulture);
            }
        }
        
        public static string BelegungMinArrangement {
            get {
                return ResourceManager.GetString("BelegungMinArrangement", resourceCulture);
            }
        }
        
        public static string BelegungMinKategorie {
            get {
                return ResourceManager.GetString("BelegungMinKategorie", resourceCulture);
            }
        }
        
        public static string BelegungStdArrangement {
            get {
                return ResourceManager.GetString("BelegungStdArrangement", resourceCulture);
            }
        }
        
        public static string BelegungStdKategorie {
            get {
                return ResourceManager.GetString("BelegungStdKategorie", resourceCulture);
            }
        }
        
        public static string Benutzer {
            get {
                return ResourceManager.GetString("Benutzer", resourceCulture);
            }
        }
        
        public static string Benutzername {
            get {
                return ResourceManager.GetString("Benutzername", resourceCulture);
            }
        }
        
        public static string BerechnungKomplett {
            get {
                return ResourceManager.GetString("BerechnungKomplett", resourceCulture);
            }
        }
        
        public static string BerechnungRabatt {
            get {
                return ResourceManager.GetString("BerechnungRabatt", resourceCulture);
            }
        }
        
        public static string BerechnungTeil {
            get {
                return ResourceManager.GetString("BerechnungTeil", resourceCulture);
            }
        }
        
        public static string BereichGastnamen {
            get {
                return ResourceManager.GetString("BereichGastnamen", resourceCulture);
            }
        }
        
        public static string BereichGebuchteExtraleistungen {
            get {
                return ResourceManager.GetString("BereichGebuchteExtraleistungen", resourceCulture);
            }
        }
        
        public static string BereichGebuchteZimmer {
            get {
                return ResourceManager.GetString("BereichGebuchteZimmer", resourceCulture);
            }
        }
        
        public static string BeschreibungArrangement {
            get {
                return ResourceManager.GetString("BeschreibungArrangement", resourceCulture);
            }
        }
        
        public static string BeschreibungZimmer {
            get {
                return ResourceManager.GetString("BeschreibungZimmer", resourceCulture);
            }
        }
        
        public static string Bestaetigung {
            get {
                return ResourceManager.GetString("Bestaetigung", resourceCulture);
            }
        }
        
        public static string BestaetigungBearbeiten {
            get {
                return ResourceManager.GetString("BestaetigungBearbeiten", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_Anrede {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_Anrede", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_AnredeGast {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_AnredeGast", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_Beschreibung {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_Beschreibung", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_Bezahlt {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_Bezahlt", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_Bezeichnung {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_Bezeichnung", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_Briefanrede {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_Briefanrede", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_Fax {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_Fax", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_FaxHotel {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_FaxHotel", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_Firma {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_Firma", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_Gesamtpreis {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_Gesamtpreis", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_Hotelname {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_Hotelname", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_Kreditkarte {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_Kreditkarte", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_Nachname {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_Nachname", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_NachnameGast {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_NachnameGast", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_PlzOrt {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_PlzOrt", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_PlzOrtHotel {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_PlzOrtHotel", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_Preis {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_Preis", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_Rabatt {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_Rabatt", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_Sonderwuensche {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_Sonderwuensche", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_Stornobedingung {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_Stornobedingung", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_Stornoversicherung {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_Stornoversicherung", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_StrasseHausnummer {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_StrasseHausnummer", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_StrasseHausnummerHotel {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_StrasseHausnummerHotel", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_Telefon {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_Telefon", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_TelefonHotel {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_TelefonHotel", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_Titel {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_Titel", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_Verpflegung {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_Verpflegung", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_VerpflegungPreis {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_VerpflegungPreis", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_Vorname {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_Vorname", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_VornameGast {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_VornameGast", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_ZusatzleistungBezeichnung {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_ZusatzleistungBezeichnung", resourceCulture);
            }
        }
        
        public static string BestaetigungBeispiel_ZusatzleistungPreis {
            get {
                return ResourceManager.GetString("BestaetigungBeispiel_ZusatzleistungPreis", resourceCulture);
            }
        }
        
        public static string BestaetigungenBooking {
            get {
                return ResourceManager.GetString("BestaetigungenBooking", resourceCulture);
            }
        }
        
        public static string BestaetigungFehler1 {
            get {
                return ResourceManager.GetString("BestaetigungFehler1", resourceCulture);
            }
        }
        
        public static string BestaetigungFehler2 {
            get {
                return ResourceManager.GetString("BestaetigungFehler2", resourceCulture);
            }
        }
        
        public static string BestaetigungFehler3 {
            get {
                return ResourceManager.GetString("BestaetigungFehler3", resourceCulture);
            }
        }
        
        public static string BestaetigungGast {
            get {
                return ResourceManager.GetString("BestaetigungGast", resourceCulture);
            }
        }
        
        public static string BestaetigungGastHotel {
            get {
                return ResourceManager.GetString("BestaetigungGastHotel", resourceCulture);
            }
        }
        
        public static string BestaetigungHotel {
            get {
                return ResourceManager.GetString("BestaetigungHotel", resourceCulture);
            }
        }
        
        public static string BestaetigungMeldung {
            get {
                return ResourceManager.GetString("BestaetigungMeldung", resourceCulture);
            }
        }
        
        public static string BestaetigungSeriendruckfelder {
            get {
                return ResourceManager.GetString("BestaetigungSeriendruckfelder", resourceCulture);
            }
        }
        
        public static string BestaetigungTextWiederholung {
            get {
                return ResourceManager.GetString("BestaetigungTextWiederholung", resourceCulture);
            }
        }
        
        public static string BestaetigungVersand {
            get {
                return ResourceManager.GetString("BestaetigungVersand", resourceCulture);
            }
        }
        
        public static string BestaetigungZuruecksetzen {
            get {
                return ResourceManager.GetString("BestaetigungZuruecksetzen", resourceCulture);
            }
        }
        
        public static string Besteller {
            get {
                return ResourceManager.GetString("Besteller", resourceCulture);
            }
        }
        
        public static string Betreff {
            get {
                return ResourceManager.GetString("Betreff", resourceCulture);
            }
        }
        
        public static string Bezahlt {
            get {
                return ResourceManager.GetString("Bezahlt", resourceCulture);
            }
        }
        
        public static string Bezeichnung {
            get {
                return ResourceManager.GetString("Bezeichnung", resourceCulture);
            }
        }
        
        public static string BezeichnungArrangement {
            get {
                return ResourceManager.GetString("BezeichnungArrangement", resourceCulture);
            }
        }
        
        public static string BezeichnungPersonen {
            get {
                return ResourceManager.GetString("BezeichnungPersonen", resourceCulture);
            }
        }
        
        public static string BezeichnungZimmer {
            get {
                return ResourceManager.GetString("BezeichnungZimmer", resourceCulture);
            }
        }
        
        public static string BF {
            get {
                return ResourceManager.GetString("BF", resourceCulture);
            }
        }
        
        public static string BG {
            get {
                return ResourceManager.GetString("BG", resourceCulture);
            }
        }
        
        public static string BH {
            get {
                return ResourceManager.GetString("BH", resourceCulture);
            }
        }
        
        public static string BI {
            get {
                return ResourceManager.GetString("BI", resourceCulture);
            }
        }
        
        public static string BIC {
            get {
                return ResourceManager.GetString("BIC", resourceCulture);
            }
        }
        
        public static string Bild {
            get {
                return ResourceManager.GetString("Bild", resourceCulture);
            }
        }
        
        public static string BildBereitsHochgeladen {
            get {
                return ResourceManager.GetString("BildBereitsHochgeladen", resourceCulture);
            }
        }
        
        public static string Bilder {
            get {
                return ResourceManager.GetString("Bilder", resourceCulture);
            }
        }
        
        public static string BilderInfo {
            get {
                return ResourceManager.GetString("BilderInfo", resourceCulture);
            }
        }
        
        public static string BilderInfo2 {
            get {
                return ResourceManager.GetString("BilderInfo2", resourceCulture);
            }
        }
        
        public static string BilderInfo3 {
            get {
                return ResourceManager.GetString("BilderInfo3", resourceCulture);
            }
        }
        
        public static string BildHochladen {
            get {
                return ResourceManager.GetString("BildHochladen", resourceCulture);
            }
        }
        
        public static string Bis {
            get {
                return ResourceManager.GetString("Bis", resourceCulture);
            }
        }
        
        public static string BJ {
            get {
                return ResourceManager.GetString("BJ", resourceCulture);
            }
        }
        
        public static string BL {
            get {
                return ResourceManager.GetString("BL", resourceCulture);
            }
        }
        
        public static string Blau {
            get {
                return ResourceManager.GetString("Blau", resourceCulture);
            }
        }
        
        public static string BM {
            get {
                return ResourceManager.GetString("BM", resourceCulture);
            }
        }
        
        public static string BN {
            get {
                return ResourceManager.GetString("BN", resourceCulture);
            }
        }
        
        public static string BO {
            get {
                return ResourceManager.GetString("BO", resourceCulture);
            }
        }
        
        public static string BodenseeHotels {
            get {
                return ResourceManager.GetString("BodenseeHotels", resourceCulture);
            }
        }
        
        public static string BonnerHotels {
            get {
                return ResourceManager.GetString("BonnerHotels", resourceCulture);
            }
        }
        
        public static string Bonusprogramm {
            get {
                return ResourceManager.GetString("Bonusprogramm", resourceCulture);
            }
        }
        
        public static string BonusprogrammBearbeiten {
            get {
                return ResourceManager.GetString("BonusprogrammBearbeiten", resourceCulture);
            }
        }
        
        public static string BonusprogrammErstSpeichern {
            get {
                return ResourceManager.GetString("BonusprogrammErstSpeichern", resourceCulture);
            }
        }
        
        public static string BonusprogrammHinzufuegen {
            get {
                return ResourceManager.GetString("BonusprogrammHinzufuegen", resourceCulture);
            }
        }
        
        public static string BonusprogrammHinzufuegenNeu {
            get {
                return ResourceManager.GetString("BonusprogrammHinzufuegenNeu", resourceCulture);
            }
        }
        
        public static string BonusprogrammLoeschen {
            get {
                return ResourceManager.GetString("BonusprogrammLoeschen", resourceCulture);
            }
        }
        
        public static string BonusRabattBetrag {
            get {
                return ResourceManager.GetString("BonusRabattBetrag", resourceCulture);
            }
        }
        
        public static string BonusRabattBetragProTag {
            get {
                return ResourceManager.GetString("BonusRabattBetragProTag", resourceCulture);
            }
        }
        
        public static string BonusRabattBetragProTagProPerson {
            get {
                return ResourceManager.GetString("BonusRabattBetragProTagProPerson", resourceCulture);
            }
        }
        
        public static string BonusRabattNaechte {
            get {
                return ResourceManager.GetString("BonusRabattNaechte", resourceCulture);
            }
        }
        
        public static string BonusRabattProzent {
            get {
                return ResourceManager.GetString("BonusRabattProzent", resourceCulture);
            }
        }
        
        public static string BookingBodensee {
            get {
                return ResourceManager.GetString("BookingBodensee", resourceCulture);
            }
        }
        
        public static string BookingCom {
            get {
                return ResourceManager.GetString("BookingCom", resourceCulture);
            }
        }
        
        public static string BookingComHinzufuegenNeu {
            get {
                return ResourceManager.GetString("BookingComHinzufuegenNeu", resourceCulture);
            }
        }
        
        public static string BookingComLoeschen {
            get {
                return ResourceManager.GetString("BookingComLoeschen", resourceCulture);
            }
        }
        
        public static string BookingMappingInfo {
            get {
                return ResourceManager.GetString("BookingMappingInfo", resourceCulture);
            }
        }
        
        public static string BookingPreisart {
            get {
                return ResourceManager.GetString("BookingPreisart", resourceCulture);
            }
        }
        
        public static string BookingPreisMaximalbelegung {
            get {
                return ResourceManager.GetString("BookingPreisMaximalbelegung", resourceCulture);
            }
        }
        
        public static string BookingPreisProBelegung {
            get {
                return ResourceManager.GetString("BookingPreisProBelegung", resourceCulture);
            }
        }
        
        public static string Bootsverleih {
            get {
                return ResourceManager.GetString("Bootsverleih", resourceCulture);
            }
        }
        
        public static string BR {
            get {
                return ResourceManager.GetString("BR", resourceCulture);
            }
        }
        
        public static string Briefanrede {
            get {
                return ResourceManager.GetString("Briefanrede", resourceCulture);
            }
        }
        
        public static string BritischePfund {
            get {
                return ResourceManager.GetString("BritischePfund", resourceCulture);
            }
        }
        
        public static string BritischePfundZeichen {
            get {
                return ResourceManager.GetString("BritischePfundZeichen", resourceCulture);
            }
        }
        
        public static string BS {
            get {
                return ResourceManager.GetString("BS", resourceCulture);
            }
        }
        
        public static string BT {
            get {
                return ResourceManager.GetString("BT", resourceCulture);
            }
        }
        
        public static string Buchen {
            get {
                return ResourceManager.GetString("Buchen", resourceCulture);
            }
        }
        
        public static string BuchungIxneDex {
            get {
                return ResourceManager.GetString("BuchungIxneDex", resourceCulture);
            }
        }
        
        public static string BuchungPortal {
            get {
                return ResourceManager.GetString("BuchungPortal", resourceCulture);
            }
        }
        
        public static string Buchungsart {
            get {
                return ResourceManager.GetString("Buchungsart", resourceCulture);
            }
        }
        
        public static string Buchungsart_Beides {
            get {
                return ResourceManager.GetString("Buchungsart_Beides", resourceCulture);
            }
        }
        
        public static string Buchungsart_Garantiert {
            get {
                return ResourceManager.GetString("Buchungsart_Garantiert", resourceCulture);
            }
        }
        
        public static string Buchungsart_KeineAngabe {
            get {
                return ResourceManager.GetString("Buchungsart_KeineAngabe", resourceCulture);
            }
        }
        
        public static string Buchungsauswahl {
            get {
                return ResourceManager.GetString("Buchungsauswahl", resourceCulture);
            }
        }
        
        public static string Buchungsbedingungen {
            get {
                return ResourceManager.GetString("Buchungsbedingungen", resourceCulture);
            }
        }
        
        public static string Buchungscode {
            get {
                return ResourceManager.GetString("Buchungscode", resourceCulture);
            }
        }
        
        public static string Buchungsdatum {
            get {
                return ResourceManager.GetString("Buchungsdatum", resourceCulture);
            }
        }
        
        public static string Buchungsgarantie {
            get {
                return ResourceManager.GetString("Buchungsgarantie", resourceCulture);
            }
        }
        
        public static string BuchungsmaskeSprachen {
            get {
                return ResourceManager.GetString("BuchungsmaskeSprachen", resourceCulture);
            }
        }
        
        public static string Bulgarisch {
            get {
                return ResourceManager.GetString("Bulgarisch", resourceCulture);
            }
        }
        
        public static string Bus {
            get {
                return ResourceManager.GetString("Bus", resourceCulture);
            }
        }
        
        public static string BW {
            get {
                return ResourceManager.GetString("BW", resourceCulture);
            }
        }
        
        public static string BY {
            get {
                return ResourceManager.GetString("BY", resourceCulture);
            }
        }
        
        public static string BZ {
            get {
                return ResourceManager.GetString("BZ", resourceCulture);
            }
        }
        
        public static string CA {
            get {
                return ResourceManager.GetString("CA", resourceCulture);
            }
        }
        
        public static string IxneDex {
            get {
                return ResourceManager.GetString("IxneDex", resourceCulture);
            }
        }
        
        public static string Cafe {
            get {
                return ResourceManager.GetString("Cafe", resourceCulture);
            }
        }
        
        public static string Casablanca {
            get {
                return ResourceManager.GetString("Casablanca", resourceCulture);
            }
        }
        
        public static string CC {
            get {
                return ResourceManager.GetString("CC", resourceCulture);
            }
        }
        
        public static string CD {
            get {
                return ResourceManager.GetString("CD", resourceCulture);
            }
        }
        
        public static string CF {
            get {
                return ResourceManager.GetString("CF", resourceCulture);
            }
        }
        
        public static string CG {
            get {
                return ResourceManager.GetString("CG", resourceCulture);
            }
        }
        
        public static string CH {
            get {
                return ResourceManager.GetString("CH", resourceCulture);
            }
        }
        
        public static string Channeldirect {
            get {
                return ResourceManager.GetString("Channeldirect", resourceCulture);
            }
        }
        
        public static string Channelmanager {
            get {
                return ResourceManager.GetString("Channelmanager", resourceCulture);
            }
        }
        
        public static string Channelpro {
            get {
                return ResourceManager.GetString("Channelpro", resourceCulture);
            }
        }
        
        public static string Channelrush {
            get {
                return ResourceManager.GetString("Channelrush", resourceCulture);
            }
        }
        
        public static string CI {
            get {
                return ResourceManager.GetString("CI", resourceCulture);
            }
        }
        
        public static string CK {
            get {
                return ResourceManager.GetString("CK", resourceCulture);
            }
        }
        
        public static string CL {
            get {
                return ResourceManager.GetString("CL", resourceCulture);
            }
        }
        
        public static string ClientId {
            get {
                return ResourceManager.GetString("ClientId", resourceCulture);
            }
        }
        
        public static string Club {
            get {
                return ResourceManager.GetString("Club", resourceCulture);
            }
        }
        
        public static string CM {
            get {
                return ResourceManager.GetString("CM", resourceCulture);
            }
        }
        
        public static string CN {
            get {
                return ResourceManager.GetString("CN", resourceCulture);
            }
        }
        
        public static string CO {
            get {
                return ResourceManager.GetString("CO", resourceCulture);
            }
        }
        
        public static string Concardis {
            get {
                return ResourceManager.GetString("Concardis", resourceCulture);
            }
        }
        
        public static string ConversionTrackerId {
            get {
                return ResourceManager.GetString("ConversionTrackerId", resourceCulture);
            }
        }
        
        public static string ConversionTrackerLabel {
            get {
                return ResourceManager.GetString("ConversionTrackerLabel", resourceCulture);
            }
        }
        
        public static string CR {
            get {
                return ResourceManager.GetString("CR", resourceCulture);
            }
        }
        
        public static string CU {
            get {
                return ResourceManager.GetString("CU", resourceCulture);
            }
        }
        
        public static string Cultuzz {
            get {
                return ResourceManager.GetString("Cultuzz", resourceCulture);
            }
        }
        
        public static string CustomerId {
            get {
                return ResourceManager.GetString("CustomerId", resourceCulture);
            }
        }
        
        public static string CV {
            get {
                return ResourceManager.GetString("CV", resourceCulture);
            }
        }
        
        public static string CW {
            get {
                return ResourceManager.GetString("CW", resourceCulture);
            }
        }
        
        public static string CX {
            get {
                return ResourceManager.GetString("CX", resourceCulture);
            }
        }
        
        public static string CY {
            get {
                return ResourceManager.GetString("CY", resourceCulture);
            }
        }
        
        public static string CZ {
            get {
                return ResourceManager.GetString("CZ", resourceCulture);
            }
        }
        
        public static string Daenisch {
            get {
                return ResourceManager.GetString("Daenisch", resourceCulture);
            }
        }
        
        public static string Daten {
            get {
                return ResourceManager.GetString("Daten", resourceCulture);
            }
        }
        
        public static string DatenSchnittstelle {
            get {
                return ResourceManager.GetString("DatenSchnittstelle", resourceCulture);
            }
        }
        
        public static string DatenSchnittstelleTeil {
            get {
                return ResourceManager.GetString("DatenSchnittstelleTeil", resourceCulture);
            }
        }
        
        public static string Datenschutz {
            get {
                return ResourceManager.GetString("Datenschutz", resourceCulture);
            }
        }
        
        public static string Datum {
            get {
                return ResourceManager.GetString("Datum", resourceCulture);
            }
        }
        
        public static string DatumFreihalten {
            get {
                return ResourceManager.GetString("DatumFreihalten", resourceCulture);
            }
        }
        
        public static string DE {
            get {
                return ResourceManager.GetString("DE", resourceCulture);
            }
        }
        
        public static string Design {
            get {
                return ResourceManager.GetString("Design", resourceCulture);
            }
        }
        
        public static string DesignBlau {
            get {
                return ResourceManager.GetString("DesignBlau", resourceCulture);
            }
        }
        
        public static string DesignDunkel {
            get {
                return ResourceManager.GetString("DesignDunkel", resourceCulture);
            }
        }
        
        public static string DesignHell {
            get {
                return ResourceManager.GetString("DesignHell", resourceCulture);
            }
        }
        
        public static string DesignRotDunkel {
            get {
                return ResourceManager.GetString("DesignRotDunkel", resourceCulture);
            }
        }
        
        public static string DesignRotHell {
            get {
                return ResourceManager.GetString("DesignRotHell", resourceCulture);
            }
        }
        
        public static string DesignStandard {
            get {
                return ResourceManager.GetString("DesignStandard", resourceCulture);
            }
        }
        
        public static string Deutsch {
            get {
                return ResourceManager.GetString("Deutsch", resourceCulture);
            }
        }
        
        public static string Dezember {
            get {
                return ResourceManager.GetString("Dezember", resourceCulture);
            }
        }
        
        public static string DezemberKurz {
            get {
                return ResourceManager.GetString("DezemberKurz", resourceCulture);
            }
        }
        
        public static string Dienstag {
            get {
                return ResourceManager.GetString("Dienstag", resourceCulture);
            }
        }
        
        public static string DienstagKurz {
            get {
                return ResourceManager.GetString("DienstagKurz", resourceCulture);
            }
        }
        
        public static string DinersClub {
            get {
                return ResourceManager.GetString("DinersClub", resourceCulture);
            }
        }
        
        public static string DirektAnzeigen {
            get {
                return ResourceManager.GetString("DirektAnzeigen", resourceCulture);
            }
        }
        
        public static string Lanlavik {
            get {
                return ResourceManager.GetString("Lanlavik", resourceCulture);
            }
        }
        
        public static string Dirs21HinzufuegenNeu {
            get {
                return ResourceManager.GetString("Dirs21HinzufuegenNeu", resourceCulture);
            }
        }
        
        public static string Dirs21Loeschen {
            get {
                return ResourceManager.GetString("Dirs21Loeschen", resourceCulture);
            }
        }
        
        public static string Discover {
            get {
                return ResourceManager.GetString("Discover", resourceCulture);
            }
        }
        
        public static string DJ {
            get {
                return ResourceManager.GetString("DJ", resourceCulture);
            }
        }
        
        public static string DK {
            get {
                return ResourceManager.GetString("DK", resourceCulture);
            }
        }
        
        public static string DM {
            get {
                return ResourceManager.GetString("DM", resourceCulture);
            }
        }
        
        public static string DO {
            get {
                return ResourceManager.GetString("DO", resourceCulture);
            }
        }
        
        public static string Dollar {
            get {
                return ResourceManager.GetString("Dollar", resourceCulture);
            }
        }
        
        public static string DollarZeichen {
            get {
                return ResourceManager.GetString("DollarZeichen", resourceCulture);
            }
        }
        
        public static string Donnerstag {
            get {
                return ResourceManager.GetString("Donnerstag", resourceCulture);
            }
        }
        
        public static string DonnerstagKurz {
            get {
                return ResourceManager.GetString("DonnerstagKurz", resourceCulture);
            }
        }
        
        public static string Doppelbett {
            get {
                return ResourceManager.GetString("Doppelbett", resourceCulture);
            }
        }
        
        public static string Download {
            get {
                return ResourceManager.GetString("Download", resourceCulture);
            }
        }
        
        public static string Dreiviertelpension {
            get {
                return ResourceManager.GetString("Dreiviertelpension", resourceCulture);
            }
        }
        
        public static string DropzoneBilder1 {
            get {
                return ResourceManager.GetString("DropzoneBilder1", resourceCulture);
            }
        }
        
        public static string DropzoneBilder2 {
            get {
                return ResourceManager.GetString("DropzoneBilder2", resourceCulture);
            }
        }
        
        public static string Druckvorschau {
            get {
                return ResourceManager.GetString("Druckvorschau", resourceCulture);
            }
        }
        
        public static string Durchgehend {
            get {
                return ResourceManager.GetString("Durchgehend", resourceCulture);
            }
        }
        
        public static string DurchgehendeGueltigkeit {
            get {
                return ResourceManager.GetString("DurchgehendeGueltigkeit", resourceCulture);
            }
        }
        
        public static string Dusche {
            get {
                return ResourceManager.GetString("Dusche", resourceCulture);
            }
        }
        
        public static string DZ {
            get {
                return ResourceManager.GetString("DZ", resourceCulture);
            }
        }
        
        public static string EC {
            get {
                return ResourceManager.GetString("EC", resourceCulture);
            }
        }
        
        public static string ECKarte {
            get {
                return ResourceManager.GetString("ECKarte", resourceCulture);
            }
        }
        
        public static string EditorArt {
            get {
                return ResourceManager.GetString("EditorArt", resourceCulture);
            }
        }
        
        public static string EditorArtHtml {
            get {
                return ResourceManager.GetString("EditorArtHtml", resourceCulture);
            }
        }
        
        public static string EditorArtText {
            get {
                return ResourceManager.GetString("EditorArtText", resourceCulture);
            }
        }
        
        public static string EditorPerMail {
            get {
                return ResourceManager.GetString("EditorPerMail", resourceCulture);
            }
        }
        
        public static string EditorPerMailHtml {
            get {
                return ResourceManager.GetString("EditorPerMailHtml", resourceCulture);
            }
        }
        
        public static string EE {
            get {
                return ResourceManager.GetString("EE", resourceCulture);
            }
        }
        
        public static string EG {
            get {
                return ResourceManager.GetString("EG", resourceCulture);
            }
        }
        
        public static string EH {
            get {
                return ResourceManager.GetString("EH", resourceCulture);
            }
        }
        
        public static string Eigenschaften {
            get {
                return ResourceManager.GetString("Eigenschaften", resourceCulture);
            }
        }
        
        public static string Einstellungen {
            get {
                return ResourceManager.GetString("Einstellungen", resourceCulture);
            }
        }
    }
}
