namespace IxneDex.Translation.Portal {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Beschriftung {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Beschriftung() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("IxneDex.Translation.Portal.Beschriftung", typeof(Beschriftung).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All Inclusive ähnelt.
        /// </summary>
        public static string AllInclusive {
            get {
                return ResourceManager.GetString("AllInclusive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Am Berg ähnelt.
        /// </summary>
        public static string AmBerg {
            get {
                return ResourceManager.GetString("AmBerg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Am Meer ähnelt.
        /// </summary>
        public static string AmMeer {
            get {
                return ResourceManager.GetString("AmMeer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Am See ähnelt.
        /// </summary>
        public static string AmSee {
            get {
                return ResourceManager.GetString("AmSee", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Auto ähnelt.
        /// </summary>
        public static string Auto {
            get {
                return ResourceManager.GetString("Auto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Babysitter ähnelt.
        /// </summary>
        public static string Babysitter {
            get {
                return ResourceManager.GetString("Babysitter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bar ähnelt.
        /// </summary>
        public static string Bar {
            get {
                return ResourceManager.GetString("Bar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Barzahlung ähnelt.
        /// </summary>
        public static string Barzahlung {
            get {
                return ResourceManager.GetString("Barzahlung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bootsverleih ähnelt.
        /// </summary>
        public static string Bootsverleih {
            get {
                return ResourceManager.GetString("Bootsverleih", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bus ähnelt.
        /// </summary>
        public static string Bus {
            get {
                return ResourceManager.GetString("Bus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cafe ähnelt.
        /// </summary>
        public static string Cafe {
            get {
                return ResourceManager.GetString("Cafe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Club ähnelt.
        /// </summary>
        public static string Club {
            get {
                return ResourceManager.GetString("Club", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deutsch ähnelt.
        /// </summary>
        public static string Deutsch {
            get {
                return ResourceManager.GetString("Deutsch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EC Karte ähnelt.
        /// </summary>
        public static string ECKarte {
            get {
                return ResourceManager.GetString("ECKarte", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Englisch ähnelt.
        /// </summary>
        public static string Englisch {
            get {
                return ResourceManager.GetString("Englisch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die fahrradverleih ähnelt.
        /// </summary>
        public static string Fahrradverleih {
            get {
                return ResourceManager.GetString("Fahrradverleih", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fitnesscenter ähnelt.
        /// </summary>
        public static string Fitnesscenter {
            get {
                return ResourceManager.GetString("Fitnesscenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Französisch ähnelt.
        /// </summary>
        public static string Franzoesisch {
            get {
                return ResourceManager.GetString("Franzoesisch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Frühstück ähnelt.
        /// </summary>
        public static string Fruehstueck {
            get {
                return ResourceManager.GetString("Fruehstueck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Garten ähnelt.
        /// </summary>
        public static string Garten {
            get {
                return ResourceManager.GetString("Garten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gepäcktransport ähnelt.
        /// </summary>
        public static string Gepaecktransport {
            get {
                return ResourceManager.GetString("Gepaecktransport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gesichtsbehandlung ähnelt.
        /// </summary>
        public static string Gesichtsbehandlung {
            get {
                return ResourceManager.GetString("Gesichtsbehandlung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Golf ähnelt.
        /// </summary>
        public static string Golf {
            get {
                return ResourceManager.GetString("Golf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Halbpension ähnelt.
        /// </summary>
        public static string Halbpension {
            get {
                return ResourceManager.GetString("Halbpension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Haustiere ähnelt.
        /// </summary>
        public static string Haustiere {
            get {
                return ResourceManager.GetString("Haustiere", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HotStone ähnelt.
        /// </summary>
        public static string HotStone {
            get {
                return ResourceManager.GetString("HotStone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Internet ähnelt.
        /// </summary>
        public static string Internet {
            get {
                return ResourceManager.GetString("Internet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Italienisch ähnelt.
        /// </summary>
        public static string Italienisch {
            get {
                return ResourceManager.GetString("Italienisch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kinderbetreuung ähnelt.
        /// </summary>
        public static string Kinderbetreuung {
            get {
                return ResourceManager.GetString("Kinderbetreuung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Klimaanlage ähnelt.
        /// </summary>
        public static string Klimaanlage {
            get {
                return ResourceManager.GetString("Klimaanlage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kreditkarte ähnelt.
        /// </summary>
        public static string Kreditkarte {
            get {
                return ResourceManager.GetString("Kreditkarte", resourceCulture);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die Meerblick ähnelt.
        /// </summary>
        public static string Meerblick {
            get {
                return ResourceManager.GetString("Meerblick", resourceCulture);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die Pool ähnelt.
        /// </summary>
        public static string Pool {
            get {
                return ResourceManager.GetString("Pool", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Restaurant ähnelt.
        /// </summary>
        public static string Restaurant {
            get {
                return ResourceManager.GetString("Restaurant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sauna ähnelt.
        /// </summary>
        public static string Sauna {
            get {
                return ResourceManager.GetString("Sauna", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Skifahren ähnelt.
        /// </summary>
        public static string Skifahren {
            get {
                return ResourceManager.GetString("Skifahren", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Solarium ähnelt.
        /// </summary>
        public static string Solarium {
            get {
                return ResourceManager.GetString("Solarium", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Spanisch ähnelt.
        /// </summary>
        public static string Spanisch {
            get {
                return ResourceManager.GetString("Spanisch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Spielplatz ähnelt.
        /// </summary>
        public static string Spielplatz {
            get {
                return ResourceManager.GetString("Spielplatz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tennis ähnelt.
        /// </summary>
        public static string Tennis {
            get {
                return ResourceManager.GetString("Tennis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tiefgarage ähnelt.
        /// </summary>
        public static string Tiefgarage {
            get {
                return ResourceManager.GetString("Tiefgarage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Transfer ähnelt.
        /// </summary>
        public static string Transfer {
            get {
                return ResourceManager.GetString("Transfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Transfer Bahnhof ähnelt.
        /// </summary>
        public static string TransferBahnhof {
            get {
                return ResourceManager.GetString("TransferBahnhof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Transfer Flughafen ähnelt.
        /// </summary>
        public static string TransferFlughafen {
            get {
                return ResourceManager.GetString("TransferFlughafen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Transfer Skilift ähnelt.
        /// </summary>
        public static string TransferSkilift {
            get {
                return ResourceManager.GetString("TransferSkilift", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TV ähnelt.
        /// </summary>
        public static string Tv {
            get {
                return ResourceManager.GetString("Tv", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Uebernachtung ähnelt.
        /// </summary>
        public static string Uebernachtung {
            get {
                return ResourceManager.GetString("Uebernachtung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ueberweisung ähnelt.
        /// </summary>
        public static string Ueberweisung {
            get {
                return ResourceManager.GetString("Ueberweisung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vollpension ähnelt.
        /// </summary>
        public static string Vollpension {
            get {
                return ResourceManager.GetString("Vollpension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wandern ähnelt.
        /// </summary>
        public static string Wandern {
            get {
                return ResourceManager.GetString("Wandern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Whirlpool ähnelt.
        /// </summary>
        public static string Whirlpool {
            get {
                return ResourceManager.GetString("Whirlpool", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Willkommensgetraenk ähnelt.
        /// </summary>
        public static string Willkommensgetraenk {
            get {
                return ResourceManager.GetString("Willkommensgetraenk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die WLAN ähnelt.
        /// </summary>
        public static string Wlan {
            get {
                return ResourceManager.GetString("Wlan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zentrum ähnelt.
        /// </summary>
        public static string Zentrum {
            get {
                return ResourceManager.GetString("Zentrum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zug ähnelt.
        /// </summary>
        public static string Zug {
            get {
                return ResourceManager.GetString("Zug", resourceCulture);
            }
        }
    }
}
