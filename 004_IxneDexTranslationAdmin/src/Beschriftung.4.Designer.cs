namespace IxneDex.Translation.Admin {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder erstellen Sie Ihr VS-Projekt neu.
    public partial class Beschriftung {
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mappingcode ähnelt.
        /// </summary>
        public static string Mappingcode {
            get {
                return ResourceManager.GetString("Mappingcode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dreibettzimmer ähnelt.
        /// </summary>
        public static string MappingDreibettzimmer {
            get {
                return ResourceManager.GetString("MappingDreibettzimmer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dreiviertelpension ähnelt.
        /// </summary>
        public static string MappingDreiviertelpension {
            get {
                return ResourceManager.GetString("MappingDreiviertelpension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Economyzimmer ähnelt.
        /// </summary>
        public static string MappingEconomyZimmer {
            get {
                return ResourceManager.GetString("MappingEconomyZimmer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Extrabett ähnelt.
        /// </summary>
        public static string MappingExtrabett {
            get {
                return ResourceManager.GetString("MappingExtrabett", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Extraleistung ähnelt.
        /// </summary>
        public static string MappingExtraleistung {
            get {
                return ResourceManager.GetString("MappingExtraleistung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Familie - Amerikanisch ähnelt.
        /// </summary>
        public static string MappingFamilieAmerikanisch {
            get {
                return ResourceManager.GetString("MappingFamilieAmerikanisch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Familientarif ähnelt.
        /// </summary>
        public static string MappingFamilienplan {
            get {
                return ResourceManager.GetString("MappingFamilienplan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Familienzimmer ähnelt.
        /// </summary>
        public static string MappingFamilienzimmer {
            get {
                return ResourceManager.GetString("MappingFamilienzimmer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Frühstück ähnelt.
        /// </summary>
        public static string MappingFruehstueck {
            get {
                return ResourceManager.GetString("MappingFruehstueck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Frühstück - Amerikanisch ähnelt.
        /// </summary>
        public static string MappingFruehstueckAmerikanisch {
            get {
                return ResourceManager.GetString("MappingFruehstueckAmerikanisch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Frühstück - Buffet ähnelt.
        /// </summary>
        public static string MappingFruehstueckBuffet {
            get {
                return ResourceManager.GetString("MappingFruehstueckBuffet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Frühstück - Englisch ähnelt.
        /// </summary>
        public static string MappingFruehstueckEnglisch {
            get {
                return ResourceManager.GetString("MappingFruehstueckEnglisch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Frühstück - Europäisch ähnelt.
        /// </summary>
        public static string MappingFruehstueckEuropaeisch {
            get {
                return ResourceManager.GetString("MappingFruehstueckEuropaeisch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Frühstück - Karibisch ähnelt.
        /// </summary>
        public static string MappingFruehstueckKaribisch {
            get {
                return ResourceManager.GetString("MappingFruehstueckKaribisch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kinderfrühstück ähnelt.
        /// </summary>
        public static string MappingFruehstueckKinder {
            get {
                return ResourceManager.GetString("MappingFruehstueckKinder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kinderfrühstück - Amerikanisch ähnelt.
        /// </summary>
        public static string MappingFruehstueckKinderAmerikanisch {
            get {
                return ResourceManager.GetString("MappingFruehstueckKinderAmerikanisch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kinderfrühstück - Buffet ähnelt.
        /// </summary>
        public static string MappingFruehstueckKinderBuffet {
            get {
                return ResourceManager.GetString("MappingFruehstueckKinderBuffet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kinderfrühstück - Englisch ähnelt.
        /// </summary>
        public static string MappingFruehstueckKinderEnglisch {
            get {
                return ResourceManager.GetString("MappingFruehstueckKinderEnglisch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kinderfrühstück - Kontinental ähnelt.
        /// </summary>
        public static string MappingFruehstueckKinderKontinental {
            get {
                return ResourceManager.GetString("MappingFruehstueckKinderKontinental", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Frühstück - Komplett ähnelt.
        /// </summary>
        public static string MappingFruehstueckKomplett {
            get {
                return ResourceManager.GetString("MappingFruehstueckKomplett", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Frühstück - Kontinental ähnelt.
        /// </summary>
        public static string MappingFruehstueckKontinental {
            get {
                return ResourceManager.GetString("MappingFruehstueckKontinental", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Frühstück - Mittagessen ähnelt.
        /// </summary>
        public static string MappingFruehstueckMittagessen {
            get {
                return ResourceManager.GetString("MappingFruehstueckMittagessen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Halbpension ähnelt.
        /// </summary>
        public static string MappingHalbpension {
            get {
                return ResourceManager.GetString("MappingHalbpension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Halbpension ähnelt.
        /// </summary>
        public static string MappingHalbpensionKinder {
            get {
                return ResourceManager.GetString("MappingHalbpensionKinder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HV/VP Zuschlag ähnelt.
        /// </summary>
        public static string MappingHpVpZuschlag {
            get {
                return ResourceManager.GetString("MappingHpVpZuschlag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Internet ähnelt.
        /// </summary>
        public static string MappingInternet {
            get {
                return ResourceManager.GetString("MappingInternet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Juniorsuite ähnelt.
        /// </summary>
        public static string MappingJuniorSuite {
            get {
                return ResourceManager.GetString("MappingJuniorSuite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kategorie ähnelt.
        /// </summary>
        public static string MappingKategorie {
            get {
                return ResourceManager.GetString("MappingKategorie", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kategorie-Raten ähnelt.
        /// </summary>
        public static string MappingKategorieRaten {
            get {
                return ResourceManager.GetString("MappingKategorieRaten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Komfortzimmer ähnelt.
        /// </summary>
        public static string MappingKomfortzimmer {
            get {
                return ResourceManager.GetString("MappingKomfortzimmer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mittagessen ähnelt.
        /// </summary>
        public static string MappingMittagessen {
            get {
                return ResourceManager.GetString("MappingMittagessen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kinder-Mittagessen ähnelt.
        /// </summary>
        public static string MappingMittagessenKinder {
            get {
                return ResourceManager.GetString("MappingMittagessenKinder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nur Übernachtung ähnelt.
        /// </summary>
        public static string MappingNurUebernachtung {
            get {
                return ResourceManager.GetString("MappingNurUebernachtung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Parkplatz ähnelt.
        /// </summary>
        public static string MappingParkplatz {
            get {
                return ResourceManager.GetString("MappingParkplatz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Raten ähnelt.
        /// </summary>
        public static string MappingRaten {
            get {
                return ResourceManager.GetString("MappingRaten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Selbstverpflegung ähnelt.
        /// </summary>
        public static string MappingSelbstverpflegung {
            get {
                return ResourceManager.GetString("MappingSelbstverpflegung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Standard DZ ähnelt.
        /// </summary>
        public static string MappingStandardDZ {
            get {
                return ResourceManager.GetString("MappingStandardDZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Standard EZ ähnelt.
        /// </summary>
        public static string MappingStandardEZ {
            get {
                return ResourceManager.GetString("MappingStandardEZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Suite ähnelt.
        /// </summary>
        public static string MappingSuite {
            get {
                return ResourceManager.GetString("MappingSuite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Als System betrachten ähnelt.
        /// </summary>
        public static string MappingSystem {
            get {
                return ResourceManager.GetString("MappingSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vierbettzimmer ähnelt.
        /// </summary>
        public static string MappingVierbettzimmer {
            get {
                return ResourceManager.GetString("MappingVierbettzimmer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vollpension ähnelt.
        /// </summary>
        public static string MappingVollpension {
            get {
                return ResourceManager.GetString("MappingVollpension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vollpension - Kinder ähnelt.
        /// </summary>
        public static string MappingVollpensionKinder {
            get {
                return ResourceManager.GetString("MappingVollpensionKinder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die WiFi ähnelt.
        /// </summary>
        public static string MappingWiFi {
            get {
                return ResourceManager.GetString("MappingWiFi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zahlart ähnelt.
        /// </summary>
        public static string MappingZahlart {
            get {
                return ResourceManager.GetString("MappingZahlart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zimmer mit Balkon ähnelt.
        /// </summary>
        public static string MappingZimmerMitBalkon {
            get {
                return ResourceManager.GetString("MappingZimmerMitBalkon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zimmer mit Bergblick ähnelt.
        /// </summary>
        public static string MappingZimmerMitBergblick {
            get {
                return ResourceManager.GetString("MappingZimmerMitBergblick", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zimmer mit Flussblick ähnelt.
        /// </summary>
        public static string MappingZimmerMitFlussblick {
            get {
                return ResourceManager.GetString("MappingZimmerMitFlussblick", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zimmer mit Meerblick ähnelt.
        /// </summary>
        public static string MappingZimmerMitMeerblick {
            get {
                return ResourceManager.GetString("MappingZimmerMitMeerblick", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zimmer mit Poolblick ähnelt.
        /// </summary>
        public static string MappingZimmerMitPoolblick {
            get {
                return ResourceManager.GetString("MappingZimmerMitPoolblick", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zimmer mit Seeblick ähnelt.
        /// </summary>
        public static string MappingZimmerMitSeeblick {
            get {
                return ResourceManager.GetString("MappingZimmerMitSeeblick", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zimmer mit Terrasse ähnelt.
        /// </summary>
        public static string MappingZimmerMitTerrasse {
            get {
                return ResourceManager.GetString("MappingZimmerMitTerrasse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die März ähnelt.
        /// </summary>
        public static string März {
            get {
                return ResourceManager.GetString("März", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Massage ähnelt.
        /// </summary>
        public static string Massage {
            get {
                return ResourceManager.GetString("Massage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mastercard ähnelt.
        /// </summary>
        public static string Mastercard {
            get {
                return ResourceManager.GetString("Mastercard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anmeldung Administrationsseite ähnelt.
        /// </summary>
        public static string MasterLogin {
            get {
                return ResourceManager.GetString("MasterLogin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MC ähnelt.
        /// </summary>
        public static string MC {
            get {
                return ResourceManager.GetString("MC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MD ähnelt.
        /// </summary>
        public static string MD {
            get {
                return ResourceManager.GetString("MD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ME ähnelt.
        /// </summary>
        public static string ME {
            get {
                return ResourceManager.GetString("ME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Meerblick ähnelt.
        /// </summary>
        public static string Meerblick {
            get {
                return ResourceManager.GetString("Meerblick", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mehrfachauswahl erlaubt ähnelt.
        /// </summary>
        public static string MehrfachauswahlErlaubtGeschenk {
            get {
                return ResourceManager.GetString("MehrfachauswahlErlaubtGeschenk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mehrfachauswahl erlaubt ähnelt.
        /// </summary>
        public static string MehrfachauswahlErlaubtWunsch {
            get {
                return ResourceManager.GetString("MehrfachauswahlErlaubtWunsch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bezeichnung ähnelt.
        /// </summary>
        public static string MeldungBezeichnung {
            get {
                return ResourceManager.GetString("MeldungBezeichnung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Händler-ID ähnelt.
        /// </summary>
        public static string MerchantId {
            get {
                return ResourceManager.GetString("MerchantId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MessagePasswort ähnelt.
        /// </summary>
        public static string MessagePasswort {
            get {
                return ResourceManager.GetString("MessagePasswort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Meter ähnelt.
        /// </summary>
        public static string Meter {
            get {
                return ResourceManager.GetString("Meter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MF ähnelt.
        /// </summary>
        public static string MF {
            get {
                return ResourceManager.GetString("MF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MG ähnelt.
        /// </summary>
        public static string MG {
            get {
                return ResourceManager.GetString("MG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MH ähnelt.
        /// </summary>
        public static string MH {
            get {
                return ResourceManager.GetString("MH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mikrowelle ähnelt.
        /// </summary>
        public static string Mikrowelle {
            get {
                return ResourceManager.GetString("Mikrowelle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mindestaufenthalt ähnelt.
        /// </summary>
        public static string Mindestaufenthalt {
            get {
                return ResourceManager.GetString("Mindestaufenthalt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mindestaufenthalt bearbeiten ähnelt.
        /// </summary>
        public static string MindestaufenthaltBearbeiten {
            get {
                return ResourceManager.GetString("MindestaufenthaltBearbeiten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gültigkeit ähnelt.
        /// </summary>
        public static string MindestaufenthaltGueltigkeit {
            get {
                return ResourceManager.GetString("MindestaufenthaltGueltigkeit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gültigkeit nach Anreisetag ähnelt.
        /// </summary>
        public static string MindestaufenthaltGueltigkeitAnreisetag {
            get {
                return ResourceManager.GetString("MindestaufenthaltGueltigkeitAnreisetag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gültigkeit bei Anreise ähnelt.
        /// </summary>
        public static string MindestaufenthaltGueltigkeitZeitraum {
            get {
                return ResourceManager.GetString("MindestaufenthaltGueltigkeitZeitraum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Minibar ähnelt.
        /// </summary>
        public static string Minibar {
            get {
                return ResourceManager.GetString("Minibar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mittwoch ähnelt.
        /// </summary>
        public static string Mittwoch {
            get {
                return ResourceManager.GetString("Mittwoch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mi. ähnelt.
        /// </summary>
        public static string MittwochKurz {
            get {
                return ResourceManager.GetString("MittwochKurz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MK ähnelt.
        /// </summary>
        public static string MK {
            get {
                return ResourceManager.GetString("MK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ML ähnelt.
        /// </summary>
        public static string ML {
            get {
                return ResourceManager.GetString("ML", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MM ähnelt.
        /// </summary>
        public static string MM {
            get {
                return ResourceManager.GetString("MM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MN ähnelt.
        /// </summary>
        public static string MN {
            get {
                return ResourceManager.GetString("MN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MO ähnelt.
        /// </summary>
        public static string MO {
            get {
                return ResourceManager.GetString("MO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Montag ähnelt.
        /// </summary>
        public static string Montag {
            get {
                return ResourceManager.GetString("Montag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mo. ähnelt.
        /// </summary>
        public static string MontagKurz {
            get {
                return ResourceManager.GetString("MontagKurz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MP ähnelt.
        /// </summary>
        public static string MP {
            get {
                return ResourceManager.GetString("MP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MQ ähnelt.
        /// </summary>
        public static string MQ {
            get {
                return ResourceManager.GetString("MQ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MR ähnelt.
        /// </summary>
        public static string MR {
            get {
                return ResourceManager.GetString("MR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MS ähnelt.
        /// </summary>
        public static string MS {
            get {
                return ResourceManager.GetString("MS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MT ähnelt.
        /// </summary>
        public static string MT {
            get {
                return ResourceManager.GetString("MT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MU ähnelt.
        /// </summary>
        public static string MU {
            get {
                return ResourceManager.GetString("MU", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MV ähnelt.
        /// </summary>
        public static string MV {
            get {
                return ResourceManager.GetString("MV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MW ähnelt.
        /// </summary>
        public static string MW {
            get {
                return ResourceManager.GetString("MW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MX ähnelt.
        /// </summary>
        public static string MX {
            get {
                return ResourceManager.GetString("MX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MY ähnelt.
        /// </summary>
        public static string MY {
            get {
                return ResourceManager.GetString("MY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die myhotelshop.de ähnelt.
        /// </summary>
        public static string Myhotelshop {
            get {
                return ResourceManager.GetString("Myhotelshop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die myHotelShop Id ähnelt.
        /// </summary>
        public static string MyHotelShopId {
            get {
                return ResourceManager.GetString("MyHotelShopId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die myHotelShop Schlüssel ähnelt.
        /// </summary>
        public static string MyHotelShopKey {
            get {
                return ResourceManager.GetString("MyHotelShopKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MZ ähnelt.
        /// </summary>
        public static string MZ {
            get {
                return ResourceManager.GetString("MZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NA ähnelt.
        /// </summary>
        public static string NA {
            get {
                return ResourceManager.GetString("NA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nach Abreise ähnelt.
        /// </summary>
        public static string NachAbreise {
            get {
                return ResourceManager.GetString("NachAbreise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nach Anfrage ähnelt.
        /// </summary>
        public static string NachAnfrage {
            get {
                return ResourceManager.GetString("NachAnfrage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nach Anreise ähnelt.
        /// </summary>
        public static string NachAnreise {
            get {
                return ResourceManager.GetString("NachAnreise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nach Buchung ähnelt.
        /// </summary>
        public static string NachBuchung {
            get {
                return ResourceManager.GetString("NachBuchung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nach Freihalten ähnelt.
        /// </summary>
        public static string NachFreihalten {
            get {
                return ResourceManager.GetString("NachFreihalten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nachlass ähnelt.
        /// </summary>
        public static string Nachlass {
            get {
                return ResourceManager.GetString("Nachlass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nachname ähnelt.
        /// </summary>
        public static string Nachname {
            get {
                return ResourceManager.GetString("Nachname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nächte ähnelt.
        /// </summary>
        public static string Naechte {
            get {
                return ResourceManager.GetString("Naechte", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Name ähnelt.
        /// </summary>
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NC ähnelt.
        /// </summary>
        public static string NC {
            get {
                return ResourceManager.GetString("NC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NE ähnelt.
        /// </summary>
        public static string NE {
            get {
                return ResourceManager.GetString("NE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Newsletter ähnelt.
        /// </summary>
        public static string Newsletter {
            get {
                return ResourceManager.GetString("Newsletter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Newsletteranmeldung sichtbar ähnelt.
        /// </summary>
        public static string NewsletterSichtbar {
            get {
                return ResourceManager.GetString("NewsletterSichtbar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wenn im Setting Schritt1 für den Block Newsletter &quot;Newsletteranmeldung sichtbar&quot; aktiviert ist, sind das Checkfeld per Vorgabe auf der Schritt1 Seite aktiviert; der Gast muss dann aktiv auf der Seite für Schritt1 das Newsletterfeld deaktivieren, falls er keinen Newsletter möchte.
        ///Wenn im Setting Schritt1 für den Block Newsletter &quot;Newsletteranmeldung sichtbar&quot; deaktiviert ist, ist das Checkfeld per [gesperrt] ebenfalls auf der Schritt1-Seite gesperrt; der Gast kann dann das Newsletterfeld nicht ändern.ähnelt.
        /// </summary>
        public static string NewsletterSichtbarErklärung {
            get {
                return ResourceManager.GetString("NewsletterSichtbarErklärung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NG ähnelt.
        /// </summary>
        public static string NG {
            get {
                return ResourceManager.GetString("NG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NI ähnelt.
        /// </summary>
        public static string NI {
            get {
                return ResourceManager.GetString("NI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nicht aktiv ähnelt.
        /// </summary>
        public static string NichtAktiv {
            get {
                return ResourceManager.GetString("NichtAktiv", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nichtraucherzimmer ähnelt.
        /// </summary>
        public static string Nichtraucherzimmer {
            get {
                return ResourceManager.GetString("Nichtraucherzimmer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nicht vorhanden ähnelt.
        /// </summary>
        public static string NichtVorhanden {
            get {
                return ResourceManager.GetString("NichtVorhanden", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nie ähnelt.
        /// </summary>
        public static string Nie {
            get {
                return ResourceManager.GetString("Nie", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Niederländisch ähnelt.
        /// </summary>
        public static string Niederlaendisch {
            get {
                return ResourceManager.GetString("Niederlaendisch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NL ähnelt.
        /// </summary>
        public static string NL {
            get {
                return ResourceManager.GetString("NL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NO ähnelt.
        /// </summary>
        public static string NO {
            get {
                return ResourceManager.GetString("NO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die November ähnelt.
        /// </summary>
        public static string November {
            get {
                return ResourceManager.GetString("November", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nov. ähnelt.
        /// </summary>
        public static string NovemberKurz {
            get {
                return ResourceManager.GetString("NovemberKurz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NP ähnelt.
        /// </summary>
        public static string NP {
            get {
                return ResourceManager.GetString("NP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NR ähnelt.
        /// </summary>
        public static string NR {
            get {
                return ResourceManager.GetString("NR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NU ähnelt.
        /// </summary>
        public static string NU {
            get {
                return ResourceManager.GetString("NU", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die nur Anfragen ähnelt.
        /// </summary>
        public static string NurAnfragen {
            get {
                return ResourceManager.GetString("NurAnfragen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nur Erwachsene ähnelt.
        /// </summary>
        public static string NurErwachsene {
            get {
                return ResourceManager.GetString("NurErwachsene", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nur Firmenpreis ähnelt.
        /// </summary>
        public static string NurFirmenpreis {
            get {
                return ResourceManager.GetString("NurFirmenpreis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NZ ähnelt.
        /// </summary>
        public static string NZ {
            get {
                return ResourceManager.GetString("NZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Oktober ähnelt.
        /// </summary>
        public static string Oktober {
            get {
                return ResourceManager.GetString("Oktober", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Okt. ähnelt.
        /// </summary>
        public static string OktoberKurz {
            get {
                return ResourceManager.GetString("OktoberKurz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OM ähnelt.
        /// </summary>
        public static string OM {
            get {
                return ResourceManager.GetString("OM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 1-Seiter ähnelt.
        /// </summary>
        public static string OnePage {
            get {
                return ResourceManager.GetString("OnePage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OnePager ähnelt.
        /// </summary>
        public static string OnePager {
            get {
                return ResourceManager.GetString("OnePager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ort ähnelt.
        /// </summary>
        public static string Ort {
            get {
                return ResourceManager.GetString("Ort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ort ähnelt.
        /// </summary>
        public static string Ort1 {
            get {
                return ResourceManager.GetString("Ort1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Laden ähnelt.
        /// </summary>
        public static string OverlayLaden {
            get {
                return ResourceManager.GetString("OverlayLaden", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speichern ähnelt.
        /// </summary>
        public static string OverlaySpeichern {
            get {
                return ResourceManager.GetString("OverlaySpeichern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PA ähnelt.
        /// </summary>
        public static string PA {
            get {
                return ResourceManager.GetString("PA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Parameter ähnelt.
        /// </summary>
        public static string Parameter {
            get {
                return ResourceManager.GetString("Parameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Parityrate ähnelt.
        /// </summary>
        public static string Parityrate {
            get {
                return ResourceManager.GetString("Parityrate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Parkplatz ähnelt.
        /// </summary>
        public static string Parkplatz {
            get {
                return ResourceManager.GetString("Parkplatz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Partner-ID ähnelt.
        /// </summary>
        public static string PartnerId {
            get {
                return ResourceManager.GetString("PartnerId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Passwort ähnelt.
        /// </summary>
        public static string Passwort {
            get {
                return ResourceManager.GetString("Passwort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Passwort wird geändert ähnelt.
        /// </summary>
        public static string Passwort_Aendern {
            get {
                return ResourceManager.GetString("Passwort_Aendern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das neue Passwort ist bestätigt ähnelt.
        /// </summary>
        public static string Passwort_Bestaetigen {
            get {
                return ResourceManager.GetString("Passwort_Bestaetigen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aktuelles Passwort ähnelt.
        /// </summary>
        public static string PasswortAktuell {
            get {
                return ResourceManager.GetString("PasswortAktuell", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Eine gültige Passwort-Länge beträgt 8-15 Zeichen ähnelt.
        /// </summary>
        public static string PasswortLaenge {
            get {
                return ResourceManager.GetString("PasswortLaenge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ungültige Passwort-Länge. Das neue Passwort muss mindestens 8 und maximal 15 Zeichen haben. ähnelt.
        /// </summary>
        public static string PasswortLaengeInfo {
            get {
                return ResourceManager.GetString("PasswortLaengeInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neues Passwort ähnelt.
        /// </summary>
        public static string PasswortNeu {
            get {
                return ResourceManager.GetString("PasswortNeu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neues Passwort wiederholen ähnelt.
        /// </summary>
        public static string PasswortNeuWiederholen {
            get {
                return ResourceManager.GetString("PasswortNeuWiederholen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &apos;Neues Passwort&apos; muss sich von &apos;Aktuelles Passwort&apos; unterschieden ist ungültig ähnelt.
        /// </summary>
        public static string PasswortUebereinstimmung {
            get {
                return ResourceManager.GetString("PasswortUebereinstimmung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Patch-Protokoll ähnelt.
        /// </summary>
        public static string PatchHistory {
            get {
                return ResourceManager.GetString("PatchHistory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PE ähnelt.
        /// </summary>
        public static string PE {
            get {
                return ResourceManager.GetString("PE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erstelltes Angebot per EMail an dem Gast und Reservierungsbenachrichtigungs-Kontakte senden ähnelt.
        /// </summary>
        public static string PerMailSenden {
            get {
                return ResourceManager.GetString("PerMailSenden", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Person 1 ähnelt.
        /// </summary>
        public static string Person1 {
            get {
                return ResourceManager.GetString("Person1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Person 2 ähnelt.
        /// </summary>
        public static string Person2 {
            get {
                return ResourceManager.GetString("Person2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Person 3 ähnelt.
        /// </summary>
        public static string Person3 {
            get {
                return ResourceManager.GetString("Person3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Person 4 ähnelt.
        /// </summary>
        public static string Person4 {
            get {
                return ResourceManager.GetString("Person4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Personen ähnelt.
        /// </summary>
        public static string PersonPersonen {
            get {
                return ResourceManager.GetString("PersonPersonen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PF ähnelt.
        /// </summary>
        public static string PF {
            get {
                return ResourceManager.GetString("PF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pflichtfeld ähnelt.
        /// </summary>
        public static string Pflichtfeld {
            get {
                return ResourceManager.GetString("Pflichtfeld", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PG ähnelt.
        /// </summary>
        public static string PG {
            get {
                return ResourceManager.GetString("PG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PH ähnelt.
        /// </summary>
        public static string PH {
            get {
                return ResourceManager.GetString("PH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PK ähnelt.
        /// </summary>
        public static string PK {
            get {
                return ResourceManager.GetString("PK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PL ähnelt.
        /// </summary>
        public static string PL {
            get {
                return ResourceManager.GetString("PL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Platzhalter ähnelt.
        /// </summary>
        public static string Platzhalter {
            get {
                return ResourceManager.GetString("Platzhalter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Briefanrede ähnelt.
        /// </summary>
        public static string PlatzhalterBriefanrede {
            get {
                return ResourceManager.GetString("PlatzhalterBriefanrede", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hotelname ähnelt.
        /// </summary>
        public static string PlatzhalterHotelname {
            get {
                return ResourceManager.GetString("PlatzhalterHotelname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Name ähnelt.
        /// </summary>
        public static string PlatzhalterName {
            get {
                return ResourceManager.GetString("PlatzhalterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Plz ähnelt.
        /// </summary>
        public static string Plz {
            get {
                return ResourceManager.GetString("Plz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PM ähnelt.
        /// </summary>
        public static string PM {
            get {
                return ResourceManager.GetString("PM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pms ähnelt.
        /// </summary>
        public static string Pms {
            get {
                return ResourceManager.GetString("Pms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PN ähnelt.
        /// </summary>
        public static string PN {
            get {
                return ResourceManager.GetString("PN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Polnisch ähnelt.
        /// </summary>
        public static string Polnisch {
            get {
                return ResourceManager.GetString("Polnisch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pool ähnelt.
        /// </summary>
        public static string Pool {
            get {
                return ResourceManager.GetString("Pool", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Portal ähnelt.
        /// </summary>
        public static string Portal {
            get {
                return ResourceManager.GetString("Portal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Portugiesisch ähnelt.
        /// </summary>
        public static string Portugiesisch {
            get {
                return ResourceManager.GetString("Portugiesisch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PR ähnelt.
        /// </summary>
        public static string PR {
            get {
                return ResourceManager.GetString("PR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Preis ähnelt.
        /// </summary>
        public static string Preis {
            get {
                return ResourceManager.GetString("Preis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufpreis ähnelt.
        /// </summary>
        public static string PreisartAufpreis {
            get {
                return ResourceManager.GetString("PreisartAufpreis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rabatt ähnelt.
        /// </summary>
        public static string PreisartRabatt {
            get {
                return ResourceManager.GetString("PreisartRabatt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Preisbelegung ähnelt.
        /// </summary>
        public static string PreisBelegung {
            get {
                return ResourceManager.GetString("PreisBelegung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Preise ähnelt.
        /// </summary>
        public static string Preise {
            get {
                return ResourceManager.GetString("Preise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Preise &amp; Verfügbarkeiten ähnelt.
        /// </summary>
        public static string Preise_Verfuegbarkeiten {
            get {
                return ResourceManager.GetString("Preise_Verfuegbarkeiten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Preise &amp; Verfügbarkeiten bearbeiten ähnelt.
        /// </summary>
        public static string Preise_VerfuegbarkeitenBearbeiten {
            get {
                return ResourceManager.GetString("Preise_VerfuegbarkeitenBearbeiten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Preise Rate + Hotel : Anreise 19.03.2019 - 08.04.2019 ähnelt.
        /// </summary>
        public static string PreiseImportieren {
            get {
                return ResourceManager.GetString("PreiseImportieren", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Preise Aufpreis Leistung ähnelt.
        /// </summary>
        public static string PreiseImportierenAufpreis {
            get {
                return ResourceManager.GetString("PreiseImportierenAufpreis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Grundpreis ähnelt.
        /// </summary>
        public static string PreisErwachsener {
            get {
                return ResourceManager.GetString("PreisErwachsener", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Preise senden ähnelt.
        /// </summary>
        public static string PreiseSenden {
            get {
                return ResourceManager.GetString("PreiseSenden", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Preis Extraleistung ähnelt.
        /// </summary>
        public static string PreisExtraleistung {
            get {
                return ResourceManager.GetString("PreisExtraleistung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Preis für ähnelt.
        /// </summary>
        public static string PreisFuer {
            get {
                return ResourceManager.GetString("PreisFuer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Preisgestaltung ähnelt.
        /// </summary>
        public static string Preisgestaltung {
            get {
                return ResourceManager.GetString("Preisgestaltung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Preisinformation ähnelt.
        /// </summary>
        public static string Preisinformation {
            get {
                return ResourceManager.GetString("Preisinformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Preis pro Person ähnelt.
        /// </summary>
        public static string PreisProPerson {
            get {
                return ResourceManager.GetString("PreisProPerson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Preis pro Person pro Tag ähnelt.
        /// </summary>
        public static string PreisProPersonProTag {
            get {
                return ResourceManager.GetString("PreisProPersonProTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Preis pro Stück ähnelt.
        /// </summary>
        public static string PreisProStueck {
            get {
                return ResourceManager.GetString("PreisProStueck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Preis pro Stück pro Tag ähnelt.
        /// </summary>
        public static string PreisProStueckProTag {
            get {
                return ResourceManager.GetString("PreisProStueckProTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Preis in Prozent ähnelt.
        /// </summary>
        public static string PreisProzentLogis {
            get {
                return ResourceManager.GetString("PreisProzentLogis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pauschalpreis ähnelt.
        /// </summary>
        public static string PreisProZimmer {
            get {
                return ResourceManager.GetString("PreisProZimmer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Übernachtung ähnelt.
        /// </summary>
        public static string PreisUebernachtung {
            get {
                return ResourceManager.GetString("PreisUebernachtung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Preis Verpflegung ähnelt.
        /// </summary>
        public static string PreisVerpflegung {
            get {
                return ResourceManager.GetString("PreisVerpflegung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Preis pro weitere Person ähnelt.
        /// </summary>
        public static string PreisWeiterePerson {
            get {
                return ResourceManager.GetString("PreisWeiterePerson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Programmname ähnelt.
        /// </summary>
        public static string Programmname {
            get {
                return ResourceManager.GetString("Programmname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Protel ähnelt.
        /// </summary>
        public static string Protel {
            get {
                return ResourceManager.GetString("Protel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Administration ähnelt.
        /// </summary>
        public static string ProtokollAdmin {
            get {
                return ResourceManager.GetString("ProtokollAdmin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schnittstelle ähnelt.
        /// </summary>
        public static string ProtokollSchnittstelle {
            get {
                return ResourceManager.GetString("ProtokollSchnittstelle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PS ähnelt.
        /// </summary>
        public static string PS {
            get {
                return ResourceManager.GetString("PS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PT ähnelt.
        /// </summary>
        public static string PT {
            get {
                return ResourceManager.GetString("PT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PW ähnelt.
        /// </summary>
        public static string PW {
            get {
                return ResourceManager.GetString("PW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PY ähnelt.
        /// </summary>
        public static string PY {
            get {
                return ResourceManager.GetString("PY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die QA ähnelt.
        /// </summary>
        public static string QA {
            get {
                return ResourceManager.GetString("QA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Quelle ähnelt.
        /// </summary>
        public static string Quelle {
            get {
                return ResourceManager.GetString("Quelle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Querformat ähnelt.
        /// </summary>
        public static string Querformat {
            get {
                return ResourceManager.GetString("Querformat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rabatte ähnelt.
        /// </summary>
        public static string Rabatt {
            get {
                return ResourceManager.GetString("Rabatt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rabatt Betrag ähnelt.
        /// </summary>
        public static string RabattBetrag {
            get {
                return ResourceManager.GetString("RabattBetrag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rabatt Betrag pro Person ähnelt.
        /// </summary>
        public static string RabattBetragProPerson {
            get {
                return ResourceManager.GetString("RabattBetragProPerson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rabatte ähnelt.
        /// </summary>
        public static string Rabatte {
            get {
                return ResourceManager.GetString("Rabatte", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rabatt Prozent ähnelt.
        /// </summary>
        public static string RabattProzent {
            get {
                return ResourceManager.GetString("RabattProzent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rabatt Prozent pro Person ähnelt.
        /// </summary>
        public static string RabattProzentProPerson {
            get {
                return ResourceManager.GetString("RabattProzentProPerson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rahmen ähnelt.
        /// </summary>
        public static string Rahmen {
            get {
                return ResourceManager.GetString("Rahmen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rahmen für Eingabe ähnelt.
        /// </summary>
        public static string RahmenEingabe {
            get {
                return ResourceManager.GetString("RahmenEingabe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rahmen für Zusatzleistungen ähnelt.
        /// </summary>
        public static string RahmenZusatzleistungen {
            get {
                return ResourceManager.GetString("RahmenZusatzleistungen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Langtext ähnelt.
        /// </summary>
        public static string RateBezeichnung {
            get {
                return ResourceManager.GetString("RateBezeichnung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Standardrate ähnelt.
        /// </summary>
        public static string RateCodeStandard {
            get {
                return ResourceManager.GetString("RateCodeStandard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Messerate ähnelt.
        /// </summary>
        public static string RateCodeTradeshow {
            get {
                return ResourceManager.GetString("RateCodeTradeshow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Typ ähnelt.
        /// </summary>
        public static string RatenTyp {
            get {
                return ResourceManager.GetString("RatenTyp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kurztext ähnelt.
        /// </summary>
        public static string RateTiger {
            get {
                return ResourceManager.GetString("RateTiger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Raucherzimmer ähnelt.
        /// </summary>
        public static string Raucherzimmer {
            get {
                return ResourceManager.GetString("Raucherzimmer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die RE ähnelt.
        /// </summary>
        public static string RE {
            get {
                return ResourceManager.GetString("RE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rechnungsadresse ähnelt.
        /// </summary>
        public static string Rechnungsadresse {
            get {
                return ResourceManager.GetString("Rechnungsadresse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sichtbare Felder ähnelt.
        /// </summary>
        public static string RechnungsadresseSichtbareFelder {
            get {
                return ResourceManager.GetString("RechnungsadresseSichtbareFelder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Referenzzeitraum ähnelt.
        /// </summary>
        public static string Referenzzeitraum {
            get {
                return ResourceManager.GetString("Referenzzeitraum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Automatische Erstellung von Bestätigungs-PDF ähnelt.
        /// </summary>
        public static string RegistrierungBestaetigung {
            get {
                return ResourceManager.GetString("RegistrierungBestaetigung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reihenfolge ähnelt.
        /// </summary>
        public static string Reihenfolge {
            get {
                return ResourceManager.GetString("Reihenfolge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reihenfolge ähnelt.
        /// </summary>
        public static string ReihenfolgeBuchungsvorgang {
            get {
                return ResourceManager.GetString("ReihenfolgeBuchungsvorgang", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reihenfolge ähnelt.
        /// </summary>
        public static string ReihenfolgeBuchungsvorgang1 {
            get {
                return ResourceManager.GetString("ReihenfolgeBuchungsvorgang1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reihenfolge ähnelt.
        /// </summary>
        public static string ReihenfolgeBuchungsvorgang2 {
            get {
                return ResourceManager.GetString("ReihenfolgeBuchungsvorgang2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Requestor-ID ähnelt.
        /// </summary>
        public static string RequestorId {
            get {
                return ResourceManager.GetString("RequestorId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reservierung ähnelt.
        /// </summary>
        public static string Reservierung {
            get {
                return ResourceManager.GetString("Reservierung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reservierungen ähnelt.
        /// </summary>
        public static string Reservierungen {
            get {
                return ResourceManager.GetString("Reservierungen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reservierungsart ähnelt.
        /// </summary>
        public static string Reservierungsart {
            get {
                return ResourceManager.GetString("Reservierungsart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reservierungsart: Bei &quot;Buchungsvorgang&quot; werden alle Reservierungsmöglichkeiten angeboten und der Gast kann direkt über die Homepage eine Reservierung tätigen. Bei &quot;Hotelanfrage&quot; wird ein Anfrageformular angeboten. ähnelt.
        /// </summary>
        public static string ReservierungsartErklärungTeil1 {
            get {
                return ResourceManager.GetString("ReservierungsartErklärungTeil1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &quot;Buchungsvorgang&quot; ist nur möglich, wenn ein kompatibles Buchungstool verwendet wird. Reservierungen möchten wir aber dennoch anbieten durch &quot;Hotelanfrage&quot; ein Anfrageformular anzubieten. Bitte nehmen Sie im Zweifelsfall Kontakt zu unserem Interneteam auf. ähnelt.
        /// </summary>
        public static string ReservierungsartErklärungTeil2 {
            get {
                return ResourceManager.GetString("ReservierungsartErklärungTeil2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reservierungscode ähnelt.
        /// </summary>
        public static string Reservierungscode {
            get {
                return ResourceManager.GetString("Reservierungscode", resourceCulture);
            }
        }
    }
}
