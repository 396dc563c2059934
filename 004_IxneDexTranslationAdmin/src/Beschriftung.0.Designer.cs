namespace IxneDex.Translation.Admin {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // The head piece of Beschriftung: the ResourceManager and Culture members, in the form of Hilfe.cs.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public partial class Beschriftung {
        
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("IxneDex.Translation.Admin.Beschriftung", typeof(Beschriftung).Assembly);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die Abreise ähnelt.
        /// </summary>
        public static string Abreise {
            get {
                return ResourceManager.GetString("Abreise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Access Token ähnelt.
        /// </summary>
        public static string AccessToken {
            get {
                return ResourceManager.GetString("AccessToken", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Acihotel ähnelt.
        /// </summary>
        public static string Acihotel {
            get {
                return ResourceManager.GetString("Acihotel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AD ähnelt.
        /// </summary>
        public static string AD {
            get {
                return ResourceManager.GetString("AD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Adyen ähnelt.
        /// </summary>
        public static string Adyen {
            get {
                return ResourceManager.GetString("Adyen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AE ähnelt.
        /// </summary>
        public static string AE {
            get {
                return ResourceManager.GetString("AE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AF ähnelt.
        /// </summary>
        public static string AF {
            get {
                return ResourceManager.GetString("AF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AG ähnelt.
        /// </summary>
        public static string AG {
            get {
                return ResourceManager.GetString("AG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Agenturnummer ähnelt.
        /// </summary>
        public static string Agenturnummer {
            get {
                return ResourceManager.GetString("Agenturnummer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AI ähnelt.
        /// </summary>
        public static string AI {
            get {
                return ResourceManager.GetString("AI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aida ähnelt.
        /// </summary>
        public static string Aida {
            get {
                return ResourceManager.GetString("Aida", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AL ähnelt.
        /// </summary>
        public static string AL {
            get {
                return ResourceManager.GetString("AL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Allianz ähnelt.
        /// </summary>
        public static string Allianz {
            get {
                return ResourceManager.GetString("Allianz", resourceCulture);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die Alter Kind 1 ähnelt.
        /// </summary>
        public static string AlterKind1 {
            get {
                return ResourceManager.GetString("AlterKind1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alter Kind 10 ähnelt.
        /// </summary>
        public static string AlterKind10 {
            get {
                return ResourceManager.GetString("AlterKind10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alter Kind 2 ähnelt.
        /// </summary>
        public static string AlterKind2 {
            get {
                return ResourceManager.GetString("AlterKind2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alter Kind 3 ähnelt.
        /// </summary>
        public static string AlterKind3 {
            get {
                return ResourceManager.GetString("AlterKind3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alter Kind 4 ähnelt.
        /// </summary>
        public static string AlterKind4 {
            get {
                return ResourceManager.GetString("AlterKind4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alter Kind 5 ähnelt.
        /// </summary>
        public static string AlterKind5 {
            get {
                return ResourceManager.GetString("AlterKind5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alter Kind 6 ähnelt.
        /// </summary>
        public static string AlterKind6 {
            get {
                return ResourceManager.GetString("AlterKind6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alter Kind 7 ähnelt.
        /// </summary>
        public static string AlterKind7 {
            get {
                return ResourceManager.GetString("AlterKind7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alter Kind 8 ähnelt.
        /// </summary>
        public static string AlterKind8 {
            get {
                return ResourceManager.GetString("AlterKind8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alter Kind 9 ähnelt.
        /// </summary>
        public static string AlterKind9 {
            get {
                return ResourceManager.GetString("AlterKind9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AM ähnelt.
        /// </summary>
        public static string AM {
            get {
                return ResourceManager.GetString("AM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Am Ankunftstag ähnelt.
        /// </summary>
        public static string AmAnk {
            get {
                return ResourceManager.GetString("AmAnk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 11 Uhr am Anreisetag ähnelt.
        /// </summary>
        public static string AmAnk11Uhr {
            get {
                return ResourceManager.GetString("AmAnk11Uhr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 12 Uhr am Anreisetag ähnelt.
        /// </summary>
        public static string AmAnk12Uhr {
            get {
                return ResourceManager.GetString("AmAnk12Uhr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 13 Uhr am Anreisetag ähnelt.
        /// </summary>
        public static string AmAnk13Uhr {
            get {
                return ResourceManager.GetString("AmAnk13Uhr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 14 Uhr am Anreisetag ähnelt.
        /// </summary>
        public static string AmAnk14Uhr {
            get {
                return ResourceManager.GetString("AmAnk14Uhr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 15 Uhr am Anreisetag ähnelt.
        /// </summary>
        public static string AmAnk15Uhr {
            get {
                return ResourceManager.GetString("AmAnk15Uhr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 16 Uhr am Anreisetag ähnelt.
        /// </summary>
        public static string AmAnk16Uhr {
            get {
                return ResourceManager.GetString("AmAnk16Uhr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 17 Uhr am Anreisetag ähnelt.
        /// </summary>
        public static string AmAnk17Uhr {
            get {
                return ResourceManager.GetString("AmAnk17Uhr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 18 Uhr am Anreisetag ähnelt.
        /// </summary>
        public static string AmAnk18Uhr {
            get {
                return ResourceManager.GetString("AmAnk18Uhr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 19 Uhr am Anreisetag ähnelt.
        /// </summary>
        public static string AmAnk19Uhr {
            get {
                return ResourceManager.GetString("AmAnk19Uhr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 20 Uhr am Anreisetag ähnelt.
        /// </summary>
        public static string AmAnk20Uhr {
            get {
                return ResourceManager.GetString("AmAnk20Uhr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 21 Uhr am Anreisetag ähnelt.
        /// </summary>
        public static string AmAnk21Uhr {
            get {
                return ResourceManager.GetString("AmAnk21Uhr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 22 Uhr am Anreisetag ähnelt.
        /// </summary>
        public static string AmAnk22Uhr {
            get {
                return ResourceManager.GetString("AmAnk22Uhr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 23 Uhr am Anreisetag ähnelt.
        /// </summary>
        public static string AmAnk23Uhr {
            get {
                return ResourceManager.GetString("AmAnk23Uhr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 24 Uhr am Anreisetag ähnelt.
        /// </summary>
        public static string AmAnk24Uhr {
            get {
                return ResourceManager.GetString("AmAnk24Uhr", resourceCulture);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die American Express ähnelt.
        /// </summary>
        public static string AmericanExpress {
            get {
                return ResourceManager.GetString("AmericanExpress", resourceCulture);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die Analytics ähnelt.
        /// </summary>
        public static string Analytics {
            get {
                return ResourceManager.GetString("Analytics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Angebot aktiv ähnelt.
        /// </summary>
        public static string AngebotAktiv {
            get {
                return ResourceManager.GetString("AngebotAktiv", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Angebotsdetails immer anzeigen ähnelt.
        /// </summary>
        public static string AngebotdetailsImmerAnzeigen {
            get {
                return ResourceManager.GetString("AngebotdetailsImmerAnzeigen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Angebote trotzdem senden ähnelt.
        /// </summary>
        public static string AngeboteTrotzdemSenden {
            get {
                return ResourceManager.GetString("AngeboteTrotzdemSenden", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Buchungsfrist in Tagen ähnelt.
        /// </summary>
        public static string AngebotFrist_Teil1 {
            get {
                return ResourceManager.GetString("AngebotFrist_Teil1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Als HotDeal anbieten ähnelt.
        /// </summary>
        public static string AngebotHotDeal {
            get {
                return ResourceManager.GetString("AngebotHotDeal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Angebot-ID ähnelt.
        /// </summary>
        public static string AngebotId {
            get {
                return ResourceManager.GetString("AngebotId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Angebotskalender ähnelt.
        /// </summary>
        public static string AngebotKalender {
            get {
                return ResourceManager.GetString("AngebotKalender", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Angebotmanager ähnelt.
        /// </summary>
        public static string Angebotmanager {
            get {
                return ResourceManager.GetString("Angebotmanager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aktion bei einer Bemerkung des Gastes ähnelt.
        /// </summary>
        public static string AngebotmanagerAktionBeiBemerkung {
            get {
                return ResourceManager.GetString("AngebotmanagerAktionBeiBemerkung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Angebotmanager aktiv ähnelt.
        /// </summary>
        public static string AngebotmanagerAktiv {
            get {
                return ResourceManager.GetString("AngebotmanagerAktiv", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Angebot automatisch auswählen ähnelt.
        /// </summary>
        public static string AngebotmanagerAngebotAutomatischAuswaehlen {
            get {
                return ResourceManager.GetString("AngebotmanagerAngebotAutomatischAuswaehlen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Angebote freihalten ähnelt.
        /// </summary>
        public static string AngebotmanagerAngeboteFreihalten {
            get {
                return ResourceManager.GetString("AngebotmanagerAngeboteFreihalten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Angebote freihalten (Tage) ähnelt.
        /// </summary>
        public static string AngebotmanagerAngeboteFreihaltenTage {
            get {
                return ResourceManager.GetString("AngebotmanagerAngeboteFreihaltenTage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gültigkeit der Angebote (Tage) ähnelt.
        /// </summary>
        public static string AngebotmanagerAngeboteGueltigkeit {
            get {
                return ResourceManager.GetString("AngebotmanagerAngeboteGueltigkeit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzahl angezeigter Angebote ähnelt.
        /// </summary>
        public static string AngebotmanagerAnzahlAngeboteAnzeige {
            get {
                return ResourceManager.GetString("AngebotmanagerAnzahlAngeboteAnzeige", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzahl angezeigter Arrangement-Angebote ähnelt.
        /// </summary>
        public static string AngebotmanagerAnzahlAngeboteArrangementAnzeige {
            get {
                return ResourceManager.GetString("AngebotmanagerAnzahlAngeboteArrangementAnzeige", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Angebote anzeigen ähnelt.
        /// </summary>
        public static string AngebotmanagerAnzeigen {
            get {
                return ResourceManager.GetString("AngebotmanagerAnzeigen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hintergrundfarbe hell ähnelt.
        /// </summary>
        public static string AngebotmanagerBackgroundColorBright {
            get {
                return ResourceManager.GetString("AngebotmanagerBackgroundColorBright", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hintergrundfarbe hell (Hover) ähnelt.
        /// </summary>
        public static string AngebotmanagerBackgroundColorBrightHover {
            get {
                return ResourceManager.GetString("AngebotmanagerBackgroundColorBrightHover", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hintergrundfarbe Button Anfragemaske ähnelt.
        /// </summary>
        public static string AngebotmanagerBackgroundColorButtonRequestMask {
            get {
                return ResourceManager.GetString("AngebotmanagerBackgroundColorButtonRequestMask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hintergrundfarbe dunkel ähnelt.
        /// </summary>
        public static string AngebotmanagerBackgroundColorDark {
            get {
                return ResourceManager.GetString("AngebotmanagerBackgroundColorDark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hintergrundfarbe dunkel (Hover) ähnelt.
        /// </summary>
        public static string AngebotmanagerBackgroundColorDarkHover {
            get {
                return ResourceManager.GetString("AngebotmanagerBackgroundColorDarkHover", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hintergrundfarbe Menü ähnelt.
        /// </summary>
        public static string AngebotmanagerBackgroundColorMenu {
            get {
                return ResourceManager.GetString("AngebotmanagerBackgroundColorMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hintergrundfarbe Anfragemaske ähnelt.
        /// </summary>
        public static string AngebotmanagerBackgroundColorRequestMask {
            get {
                return ResourceManager.GetString("AngebotmanagerBackgroundColorRequestMask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hintergrundfarbe Zimmer ähnelt.
        /// </summary>
        public static string AngebotmanagerBackgroundColorRoom {
            get {
                return ResourceManager.GetString("AngebotmanagerBackgroundColorRoom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verzögerung des E-Mail-Versands ähnelt.
        /// </summary>
        public static string AngebotmanagerEmailVerzoegerung {
            get {
                return ResourceManager.GetString("AngebotmanagerEmailVerzoegerung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schriftfarbe blau ähnelt.
        /// </summary>
        public static string AngebotmanagerFontColorBlue {
            get {
                return ResourceManager.GetString("AngebotmanagerFontColorBlue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schriftfarbe hell ähnelt.
        /// </summary>
        public static string AngebotmanagerFontColorBright {
            get {
                return ResourceManager.GetString("AngebotmanagerFontColorBright", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schriftfarbe Button Anfragemaske ähnelt.
        /// </summary>
        public static string AngebotmanagerFontColorButtonRequestMask {
            get {
                return ResourceManager.GetString("AngebotmanagerFontColorButtonRequestMask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schriftfarbe dunkel ähnelt.
        /// </summary>
        public static string AngebotmanagerFontColorDark {
            get {
                return ResourceManager.GetString("AngebotmanagerFontColorDark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schriftfarbe grau ähnelt.
        /// </summary>
        public static string AngebotmanagerFontColorGray {
            get {
                return ResourceManager.GetString("AngebotmanagerFontColorGray", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schriftfarbe Menü ähnelt.
        /// </summary>
        public static string AngebotmanagerFontColorMenu {
            get {
                return ResourceManager.GetString("AngebotmanagerFontColorMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schriftfarbe Anfragemaske ähnelt.
        /// </summary>
        public static string AngebotmanagerFontColorRequestMask {
            get {
                return ResourceManager.GetString("AngebotmanagerFontColorRequestMask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schriftfarbe Zimmer ähnelt.
        /// </summary>
        public static string AngebotmanagerFontColorRoom {
            get {
                return ResourceManager.GetString("AngebotmanagerFontColorRoom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Karte anzeigen ähnelt.
        /// </summary>
        public static string AngebotmanagerKarteAnzeigen {
            get {
                return ResourceManager.GetString("AngebotmanagerKarteAnzeigen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wetter anzeigen ähnelt.
        /// </summary>
        public static string AngebotmanagerWetterAnzeigen {
            get {
                return ResourceManager.GetString("AngebotmanagerWetterAnzeigen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wetter (HTML) ähnelt.
        /// </summary>
        public static string AngebotmanagerWetterHtml {
            get {
                return ResourceManager.GetString("AngebotmanagerWetterHtml", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mindestaufenthalt in Nächten ähnelt.
        /// </summary>
        public static string AngebotMindestaufenthalt_Teil1 {
            get {
                return ResourceManager.GetString("AngebotMindestaufenthalt_Teil1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vorausbuchungsfrist in Tagen ähnelt.
        /// </summary>
        public static string AngebotVorausbuchungsfrist {
            get {
                return ResourceManager.GetString("AngebotVorausbuchungsfrist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zimmerkategorien ähnelt.
        /// </summary>
        public static string AngebotZimmerkategorien {
            get {
                return ResourceManager.GetString("AngebotZimmerkategorien", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anrede ähnelt.
        /// </summary>
        public static string Anrede {
            get {
                return ResourceManager.GetString("Anrede", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anreise ähnelt.
        /// </summary>
        public static string Anreise {
            get {
                return ResourceManager.GetString("Anreise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ansprechpartner ähnelt.
        /// </summary>
        public static string Ansprechpartner {
            get {
                return ResourceManager.GetString("Ansprechpartner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzahl ähnelt.
        /// </summary>
        public static string Anzahl {
            get {
                return ResourceManager.GetString("Anzahl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzahl enthaltener Übernachtungen ähnelt.
        /// </summary>
        public static string AnzahlEnthalteneUebernachtungen {
            get {
                return ResourceManager.GetString("AnzahlEnthalteneUebernachtungen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzahl Erwachsene ähnelt.
        /// </summary>
        public static string AnzahlErwachsene {
            get {
                return ResourceManager.GetString("AnzahlErwachsene", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzahl Kinder ähnelt.
        /// </summary>
        public static string AnzahlKinder {
            get {
                return ResourceManager.GetString("AnzahlKinder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzahl Sterne ähnelt.
        /// </summary>
        public static string AnzahlSterne {
            get {
                return ResourceManager.GetString("AnzahlSterne", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Höhe der Anzahlung ähnelt.
        /// </summary>
        public static string AnzahlungHoehe {
            get {
                return ResourceManager.GetString("AnzahlungHoehe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzahl Zimmer im Buchungsvorgang ähnelt.
        /// </summary>
        public static string AnzahlZimmerImBuchungsvorgang {
            get {
                return ResourceManager.GetString("AnzahlZimmerImBuchungsvorgang", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzahl Zimmer der Kategorie ähnelt.
        /// </summary>
        public static string AnzahlZimmerKategorie {
            get {
                return ResourceManager.GetString("AnzahlZimmerKategorie", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AO ähnelt.
        /// </summary>
        public static string AO {
            get {
                return ResourceManager.GetString("AO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die API-Key ähnelt.
        /// </summary>
        public static string ApiKey {
            get {
                return ResourceManager.GetString("ApiKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die April ähnelt.
        /// </summary>
        public static string April {
            get {
                return ResourceManager.GetString("April", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Apr. ähnelt.
        /// </summary>
        public static string AprilKurz {
            get {
                return ResourceManager.GetString("AprilKurz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AQ ähnelt.
        /// </summary>
        public static string AQ {
            get {
                return ResourceManager.GetString("AQ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AR ähnelt.
        /// </summary>
        public static string AR {
            get {
                return ResourceManager.GetString("AR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Arrangement aktiv ähnelt.
        /// </summary>
        public static string ArrangementAktiv {
            get {
                return ResourceManager.GetString("ArrangementAktiv", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Arrangement öffentlich ähnelt.
        /// </summary>
        public static string ArrangementOeffentlich {
            get {
                return ResourceManager.GetString("ArrangementOeffentlich", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Arrangement ähnelt.
        /// </summary>
        public static string ArrangementReservierung {
            get {
                return ResourceManager.GetString("ArrangementReservierung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Arrangements ähnelt.
        /// </summary>
        public static string Arrangements {
            get {
                return ResourceManager.GetString("Arrangements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Arrangements sichtbar ähnelt.
        /// </summary>
        public static string ArrangementSichtbar {
            get {
                return ResourceManager.GetString("ArrangementSichtbar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AS ähnelt.
        /// </summary>
        public static string AS {
            get {
                return ResourceManager.GetString("AS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AT ähnelt.
        /// </summary>
        public static string AT {
            get {
                return ResourceManager.GetString("AT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AU ähnelt.
        /// </summary>
        public static string AU {
            get {
                return ResourceManager.GetString("AU", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Auf-/Abschlag ähnelt.
        /// </summary>
        public static string AufAbschlag {
            get {
                return ResourceManager.GetString("AufAbschlag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufenthalt verlängerbar ähnelt.
        /// </summary>
        public static string AufenthaltVerlaengerbar {
            get {
                return ResourceManager.GetString("AufenthaltVerlaengerbar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufpreis ähnelt.
        /// </summary>
        public static string Aufpreis {
            get {
                return ResourceManager.GetString("Aufpreis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufpreis aktiv ähnelt.
        /// </summary>
        public static string AufpreisAktiv {
            get {
                return ResourceManager.GetString("AufpreisAktiv", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufpreis bis zu einem Aufenthalt von (Nächte) ähnelt.
        /// </summary>
        public static string AufpreisMaximalAufenthalt {
            get {
                return ResourceManager.GetString("AufpreisMaximalAufenthalt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die August ähnelt.
        /// </summary>
        public static string August {
            get {
                return ResourceManager.GetString("August", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aug. ähnelt.
        /// </summary>
        public static string AugustKurz {
            get {
                return ResourceManager.GetString("AugustKurz", resourceCulture);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die Design Kacheln ähnelt.
        /// </summary>
        public static string DesignKacheln {
            get {
                return ResourceManager.GetString("DesignKacheln", resourceCulture);
            }
        }
    }
}
