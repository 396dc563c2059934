namespace IxneDex.Translation.Admin {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Hilfe {
        
        /// <summary>
        /// Holds the single ResourceManager that every property reads through. It stays null until
        /// ResourceManager is first read.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// While this is null, each lookup uses the current thread's CurrentUICulture. Once set, it
        /// is used for every lookup from every thread, because the field is static.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// The constructor is internal and has no body, because every member is static and is used
        /// without an instance.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Hilfe() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            // Always read the manager through this getter rather than the field, because the field
            // is null until the first access.
            get {
                // The manager is created lazily on first access and then reused for every
                // property. No lock is taken, so two threads arriving together may each build one.
                // The last assignment wins, and both read the same embedded resources.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the root namespace plus the .resx file name,
                    // because that is how the embedded resource is named in the assembly. If the
                    // file or namespace is renamed without regenerating, the first lookup throws
                    // MissingManifestResourceException, not this constructor.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("IxneDex.Translation.Admin.Hilfe", typeof(Hilfe).Assembly);
                    resourceMan = temp;
                }
                // The same instance is returned on every later call, so cached resource sets are
                // shared by all properties.
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            // Returns null unless a culture has been set explicitly. Null means the thread culture
            // applies.
            get {
                return resourceCulture;
            }
            set {
                // Setting this changes the language of all texts in this class at once,
                // process-wide. Assigning null restores per-thread CurrentUICulture. A culture
                // without its own resources falls back through parent cultures to the neutral
                // resources.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte wählen Sie den / die Abreisetag(e), für den die Buchung durchgeführt werden soll ähnelt.
        /// </summary>
        public static string Abreisetage1 {
            get {
                // The key string must match the .resx entry name exactly, including case, because
                // the manager ignores case by default. If no culture in the fallback chain holds
                // the key, GetString returns null rather than throwing, so callers can receive
                // null.
                return ResourceManager.GetString("Abreisetage1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Haken Sie die erste Position an, um einen Abreisetag auszuwählen. Klicken Sie dann, um den letzten Abreisetag auszuwählen, der für die Buchung gewünscht wird. Alle Abreisetage, die im Zeitraum zwischen dem ersten und dem letzten Abreisetag liegen, werden automatisch markiert. ähnelt.
        /// </summary>
        public static string Abreisetage2 {
            get {
                return ResourceManager.GetString("Abreisetage2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Möchten Sie nur einen Abreisetag buchen, drücken Sie lange auf die gewünschte Position und ziehen Sie den Finger nach oben oder unten ähnelt.
        /// </summary>
        public static string Abreisetage3 {
            get {
                return ResourceManager.GetString("Abreisetage3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hier erfahren Sie, welche Hinweise Sie bei der Eingabe von Vorname, Nachname, E-Mail in den Stammdaten ähnelt.
        /// </summary>
        public static string Allgemein_Buchungsmaske1 {
            get {
                return ResourceManager.GetString("Allgemein_Buchungsmaske1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wo finden Sie eigentlich die Felder Buchungsreferenz, Betreff und Information? ähnelt.
        /// </summary>
        public static string Allgemein_Buchungsmaske2 {
            get {
                return ResourceManager.GetString("Allgemein_Buchungsmaske2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Allgemeine Hinweise zum Buchungsvorgang ähnelt.
        /// </summary>
        public static string Allgemein_Buchungsvorgang1 {
            get {
                return ResourceManager.GetString("Allgemein_Buchungsvorgang1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Stand-by-Status ähnelt.
        /// </summary>
        public static string Allgemein_Buchungsvorgang2 {
            get {
                return ResourceManager.GetString("Allgemein_Buchungsvorgang2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Eingabe von Vorname, Nachname und E-Mail sowie aller weiteren möglichen Gästedaten ähnelt.
        /// </summary>
        public static string Allgemein_Stammdaten1 {
            get {
                return ResourceManager.GetString("Allgemein_Stammdaten1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zeigt dem Gast bei der Angebotsanzeige / Buchungsmaske genau an, worum genau es sich bei diesem Angebot handelt ähnelt.
        /// </summary>
        public static string AngeboteDaten_Allgemein1 {
            get {
                // This text is also stored under Kategorie1, and the next two entries match
                // Kategorie2 and Kategorie3. They are independent entries.
                return ResourceManager.GetString("AngeboteDaten_Allgemein1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Eine fachkundige Beschreibung des Angebots ähnelt.
        /// </summary>
        public static string AngeboteDaten_Allgemein2 {
            get {
                return ResourceManager.GetString("AngeboteDaten_Allgemein2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Falls es in den Einstellungen aktiviert ist, können zugehörige Bilder bei der Angebotsanzeige angezeigt werden. Es werden höchstens vier Bilder angezeigt. ähnelt.
        /// </summary>
        public static string AngeboteDaten_Bilder1 {
            get {
                return ResourceManager.GetString("AngeboteDaten_Bilder1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bilder mit rechteckigen Maßen sind empfehlenswert ähnelt.
        /// </summary>
        public static string AngeboteDaten_Bilder2 {
            get {
                return ResourceManager.GetString("AngeboteDaten_Bilder2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Legen Sie fest, für welche Zeiträume das Angebot gültig sein soll ähnelt.
        /// </summary>
        public static string AngeboteDaten_Gueltigkeit1 {
            get {
                // Several keys in this class hold identical text, for example the validity texts.
                // Each key is a separate .resx entry, so editing one never changes the others.
                return ResourceManager.GetString("AngeboteDaten_Gueltigkeit1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wir wissen, dass Sie es vielleicht kaum erwarten können endlich Preise für Angebote eintragen zu können. Leider ist diese Funktion jedoch nicht in diesem Special Offers Admin integriert. Damit Sie dieses Fenster verlassen können, beschreiben wir jedoch natürlich trotzdem, wie Sie vorgehen müssen, wenn Sie eines Tages Preise für Angebote setzen wollen. Die Funktionalität befindet sich in der Toolbox. Bitte melden Sie sich in der Toolbox mit zwei Doppelpunkten (::) an und folgen Sie in der angezeigten Liste dem Punkt 13. Dort finden Sie alle weiteren Anleitungen. ähnelt.
        /// </summary>
        public static string AngebotePreise1 {
            get {
                // This text is also stored under ExtraleistungPreise1 and VerpflegungPreise1. A
                // wording change must be made in each entry.
                return ResourceManager.GetString("AngebotePreise1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Preise für Arrangements können Sie hier leider nicht hinterlegen, da dies nur für Unterkünfte möglich ist. Um Unterkünfte mit Arrangements zu buchen, können Sie übergeordnete Angebote erstellen, die für diese bestimmten Buchungen im Vordergrund stehen und die Unterkünfte vor Buchung ausblenden. Informationen zum erstellen übergeordneter Angebote finden Sie im Reiter Allgemein. ähnelt.
        /// </summary>
        public static string AngebotePreise2 {
            get {
                return ResourceManager.GetString("AngebotePreise2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte wählen Sie den / die Anreisetag(e), für den die Buchung durchgeführt werden soll ähnelt.
        /// </summary>
        public static string Anreisetage1 {
            get {
                return ResourceManager.GetString("Anreisetage1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Haken Sie die erste Position an, um einen Anreisetag auszuwählen. Klicken Sie dann, um den letzten Anreisetag auszuwählen, der für die Buchung gewünscht wird. Alle Anreisetage, die im Zeitraum zwischen dem ersten und dem letzten Anreisetag liegen, werden automatisch markiert. ähnelt.
        /// </summary>
        public static string Anreisetage2 {
            get {
                return ResourceManager.GetString("Anreisetage2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Möchten Sie nur einen Anreisetag buchen, drücken Sie lange auf die gewünschte Position und ziehen Sie den Finger nach oben oder unten ähnelt.
        /// </summary>
        public static string Anreisetage3 {
            get {
                return ResourceManager.GetString("Anreisetage3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Weist der zusätzlichen Leistung einen Code zu. Für mehr Informationen zu zusätzlichen Leistungen kontaktieren Sie bitte Ihren Kundenbetreuer. ähnelt.
        /// </summary>
        public static string Bonusprogramm_Allgemein1 {
            get {
                return ResourceManager.GetString("Bonusprogramm_Allgemein1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Gast kann einen Code angeben, die Unterkunft sperren und die Angebotsbesonderheiten in der Buchungsbestätigung und im Buchungsabschluss anzeigen ähnelt.
        /// </summary>
        public static string Bonusprogramm_Allgemein2 {
            get {
                return ResourceManager.GetString("Bonusprogramm_Allgemein2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kundencode freigeschalten ähnelt.
        /// </summary>
        public static string Bonusprogramm_Allgemein3 {
            get {
                return ResourceManager.GetString("Bonusprogramm_Allgemein3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wenn der Gast während der Buchung den Sondercode angibt, kann für die Buchung dieses Angebot gewählt werden, wenn er an den Angebotsbesonderheiten interessiert ist. ähnelt.
        /// </summary>
        public static string Bonusprogramm_Allgemein4 {
            get {
                return ResourceManager.GetString("Bonusprogramm_Allgemein4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Gast braucht für dieses Angebot keinen Code. ähnelt.
        /// </summary>
        public static string Bonusprogramm_Allgemein5 {
            get {
                return ResourceManager.GetString("Bonusprogramm_Allgemein5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bestimmt, für welche Zeiträume das Angebot gültig ist. ähnelt.
        /// </summary>
        public static string Bonusprogramm_Gueltigkeit1 {
            get {
                return ResourceManager.GetString("Bonusprogramm_Gueltigkeit1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hier wird die Buchung bestätigt und zum Einkaufswarenkorb hinzugefügt ähnelt.
        /// </summary>
        public static string Buchungsbestaetigung1 {
            get {
                return ResourceManager.GetString("Buchungsbestaetigung1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dies ist die letzte Station eines Buchungsvorgangs. ähnelt.
        /// </summary>
        public static string Buchungsbestaetigung2 {
            get {
                return ResourceManager.GetString("Buchungsbestaetigung2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gibt das Anbieten einer Zusatzleistung an Gäste frei. Entweder als wählbare Extraleistung zum Angebotspreis [1] oder als Zusatzleistung mit Modulen die Feiertage von Wochentagen differenziert unterscheiden können. ähnelt.
        /// </summary>
        public static string ExtraleistungDaten_Allgemein1 {
            get {
                return ResourceManager.GetString("ExtraleistungDaten_Allgemein1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bieten Sie zusätzliche Optionen zur Auswahl an oder komponieren Sie ein Arrangement aus wählbaren und feststehenden [2] Leistungen oder Vorteilen. ähnelt.
        /// </summary>
        public static string ExtraleistungDaten_Allgemein2 {
            get {
                return ResourceManager.GetString("ExtraleistungDaten_Allgemein2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  [1] Für weitere Informationen hierzu kontaktieren Sie bitte Ihren Kundenbetreuer. ähnelt.
        /// </summary>
        public static string ExtraleistungDaten_Allgemein3 {
            get {
                // The bracketed markers such as [1] and [2] are plain text within the string and
                // point to footnote texts stored under neighbouring keys. Nothing here resolves
                // them.
                return ResourceManager.GetString("ExtraleistungDaten_Allgemein3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  [2] Feststehende Leistungen, die im Preis von Unterkunftsangeboten [3] inkludiert sind, können zum Beispiel exklusiv von der oben ausgewählten Verpflegung oder dem Parkplatz angeboten werden. ähnelt.
        /// </summary>
        public static string ExtraleistungDaten_Allgemein4 {
            get {
                return ResourceManager.GetString("ExtraleistungDaten_Allgemein4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bestimmt, für welche Zeiträume das Angebot gültig ist. ähnelt.
        /// </summary>
        public static string ExtraleistungDaten_Gueltigkeit1 {
            get {
                return ResourceManager.GetString("ExtraleistungDaten_Gueltigkeit1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wir wissen, dass Sie es vielleicht kaum erwarten können endlich Preise für Angebote eintragen zu können. Leider ist diese Funktion jedoch nicht in diesem Special Offers Admin integriert. Damit Sie dieses Fenster verlassen können, beschreiben wir jedoch natürlich trotzdem, wie Sie vorgehen müssen, wenn Sie eines Tages Preise für Angebote setzen wollen. Die Funktionalität befindet sich in der Toolbox. Bitte melden Sie sich in der Toolbox mit zwei Doppelpunkten (::) an und folgen Sie in der angezeigten Liste dem Punkt 13. Dort finden Sie alle weiteren Anleitungen. ähnelt.
        /// </summary>
        public static string ExtraleistungPreise1 {
            get {
                return ResourceManager.GetString("ExtraleistungPreise1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Preise für feststehende Leistungen und Vorteile, die im Angebotspreis inkludiert sind, können Sie hier leider nicht hinterlegen, da dies nur für wählbare Leistungen möglich ist. Sie können es übernehmen, die Preise für feststehende Leistungen so zu setzen, dass sie den Angebotspreis um dieselbe Summe erhöhen, die sie den Wert der Leistung beibemessen. ähnelt.
        /// </summary>
        public static string ExtraleistungPreise2 {
            get {
                return ResourceManager.GetString("ExtraleistungPreise2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Weist der zusätzlichen Leistung einen Code zu. ähnelt.
        /// </summary>
        public static string Firmencodes_Allgemein1 {
            get {
                return ResourceManager.GetString("Firmencodes_Allgemein1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Gast kann einen Code angeben, die Unterkunft sperren und die Angebotsbesonderheiten in der Buchungsbestätigung und im Buchungsabschluss anzeigen ähnelt.
        /// </summary>
        public static string Firmencodes_Allgemein2 {
            // This text is also stored under Bonusprogramm_Allgemein2 and Staypay_Allgemein2. Each
            // is a separate key.
            get {
                return ResourceManager.GetString("Firmencodes_Allgemein2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wenn der Gast während der Buchung den Sondercode angibt, kann für die Buchung dieses Angebot gewählt werden, wenn er an den Angebotsbesonderheiten interessiert ist. ähnelt.
        /// </summary>
        public static string Firmencodes_Allgemein3 {
            get {
                return ResourceManager.GetString("Firmencodes_Allgemein3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bestimmt, für welche Zeiträume das Angebot gültig ist. ähnelt.
        /// </summary>
        public static string Firmencodes_Gueltigkeit1 {
            get {
                return ResourceManager.GetString("Firmencodes_Gueltigkeit1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gewährt einen Preisnachlass pro Person wenn ein einstellbares Minimum an Tagen im Voraus gebucht wird. ähnelt.
        /// </summary>
        public static string Fruehbucherrabatt_Allgemein1 {
            get {
                return ResourceManager.GetString("Fruehbucherrabatt_Allgemein1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die angebotsbesondere Leistung liegt im Angebotspreis nicht enthalten. Gästen wird diese angezeigt. Es wird auch angezeigt, ob die fragliche Leistung im jeweils gebuchten Angebot im Preis inbegriffen ist oder nicht. ähnelt.
        /// </summary>
        public static string Fruehbucherrabatt_Allgemein2 {
            get {
                // This text is also stored under Kurzzeitbuchung_Allgemein2. The next entry
                // matches Kurzzeitbuchung_Allgemein3.
                return ResourceManager.GetString("Fruehbucherrabatt_Allgemein2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die angebotsbesondere Leistung liegt im Angebotspreis bereits enthalten. Gästen wird diese angezeigt. ähnelt.
        /// </summary>
        public static string Fruehbucherrabatt_Allgemein3 {
            get {
                return ResourceManager.GetString("Fruehbucherrabatt_Allgemein3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bestimmt, für welche Zeiträume das Angebot gültig ist. ähnelt.
        /// </summary>
        public static string Fruehbucherrabatt_Gueltigkeit1 {
            get {
                return ResourceManager.GetString("Fruehbucherrabatt_Gueltigkeit1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Preisnachlass auf Abruf, je nach Verfügbarkeit ähnelt.
        /// </summary>
        public static string Hotdeal_Allgemein1 {
            get {
                return ResourceManager.GetString("Hotdeal_Allgemein1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die angebotsbesondere Leistung liegt im Angebotspreis bereits enthalten, und wird bei der Anzeige des gültigen Hotdeals extra hervorgehoben. ähnelt.
        /// </summary>
        public static string Hotdeal_Allgemein2 {
            get {
                return ResourceManager.GetString("Hotdeal_Allgemein2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die angebotsbesondere Leistung liegt im Angebotspreis nicht enthalten. Sie wird bei der Anzeige des gültigen Hotdeals extra hervorgehoben. ähnelt.
        /// </summary>
        public static string Hotdeal_Allgemein3 {
            get {
                return ResourceManager.GetString("Hotdeal_Allgemein3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bestimmt, für welche Zeiträume das Angebot gültig ist. ähnelt.
        /// </summary>
        public static string Hotdeal_Gueltigkeit1 {
            get {
                return ResourceManager.GetString("Hotdeal_Gueltigkeit1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zeigt dem Gast bei der Angebotsanzeige / Buchungsmaske genau an, worum genau es sich bei diesem Angebot handelt ähnelt.
        /// </summary>
        public static string Kategorie1 {
            get {
                return ResourceManager.GetString("Kategorie1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Eine fachkundige Beschreibung des Angebots ähnelt.
        /// </summary>
        public static string Kategorie2 {
            get {
                return ResourceManager.GetString("Kategorie2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Falls es in den Einstellungen aktiviert ist, können zugehörige Bilder bei der Angebotsanzeige angezeigt werden. Es werden höchstens vier Bilder angezeigt. ähnelt.
        /// </summary>
        public static string Kategorie3 {
            get {
                return ResourceManager.GetString("Kategorie3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gibt die Abrechnungsart für Kinderpreise in Abhängigkeit von der Kinder-Preisstufe an ähnelt.
        /// </summary>
        public static string Kinderpreisstufen1 {
            get {
                return ResourceManager.GetString("Kinderpreisstufen1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gewährt einen Preisnachlass pro Person, wenn weniger kurzfristig als das einstellbare Minimum an Tagen im Voraus gebucht wird. ähnelt.
        /// </summary>
        public static string Kurzzeitbuchung_Allgemein1 {
            get {
                return ResourceManager.GetString("Kurzzeitbuchung_Allgemein1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die angebotsbesondere Leistung liegt im Angebotspreis nicht enthalten. Gästen wird diese angezeigt. Es wird auch angezeigt, ob die fragliche Leistung im jeweils gebuchten Angebot im Preis inbegriffen ist oder nicht. ähnelt.
        /// </summary>
        public static string Kurzzeitbuchung_Allgemein2 {
            get {
                return ResourceManager.GetString("Kurzzeitbuchung_Allgemein2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die angebotsbesondere Leistung liegt im Angebotspreis bereits enthalten. Gästen wird diese angezeigt. ähnelt.
        /// </summary>
        public static string Kurzzeitbuchung_Allgemein3 {
            get {
                return ResourceManager.GetString("Kurzzeitbuchung_Allgemein3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bestimmt, für welche Zeiträume das Angebot gültig ist. ähnelt.
        /// </summary>
        public static string Kurzzeitbuchung_Gueltigkeit1 {
            get {
                return ResourceManager.GetString("Kurzzeitbuchung_Gueltigkeit1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte wählen Sie die Mindestanzahl der Übernachtungstage für das Angebot ähnelt.
        /// </summary>
        public static string Mindestaufenthalt1 {
            get {
                return ResourceManager.GetString("Mindestaufenthalt1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Mindestanzahl der Übernachtungen an, die der Gast für diesen Angebotsaufenthalt bestellen muss. ähnelt.
        /// </summary>
        public static string Mindestaufenthalt2 {
            get {
                return ResourceManager.GetString("Mindestaufenthalt2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Den Zeitraum wählen, für den Sie Preise für bestehende Angebote eintragen wollen ähnelt.
        /// </summary>
        public static string NurAngebote1 {
            get {
                return ResourceManager.GetString("NurAngebote1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Automatischer Volltext funktioniert derzeit leider noch nicht. Auf diese Weise können Sie zur Zeit nur für bestehende Angebote Preise eintragen, die nur für den gewählten Zeitraum gültig sind. Das ist in den meisten Fällen ausreichend, da Angebote zumeist einen bestimmten Zeitraum betreffen. ähnelt.
        /// </summary>
        public static string NurAngebote2 {
            get {
                return ResourceManager.GetString("NurAngebote2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 1. Wählen Sie den übergeordneten Volltext. Im folgenden Beispiel verwenden wir Apartment econ. ähnelt.
        /// </summary>
        public static string PreiseVerfuegbarkeiten1 {
            get {
                // The PreiseVerfuegbarkeiten entries are numbered steps meant to be shown in order
                // 1 to 4. Their numbering is part of the text, not derived from the key.
                return ResourceManager.GetString("PreiseVerfuegbarkeiten1", resourceCulture);
            }
        }
        
        /// <summary>
        /// This property follows the same lookup as the others, with the key
        /// "PreiseVerfuegbarkeiten2", and returns null if that entry is absent.
        /// </summary>
        public static string PreiseVerfuegbarkeiten2 {
            get {
                return ResourceManager.GetString("PreiseVerfuegbarkeiten2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 3. Klicken Sie auf einen schwarzen Pfeil um in die Ansicht aller Preise zu gelangen, die für Sie im Bereich Apartment econ sichtbar sind. Links sind Buchungszeiträume angegeben, für die Sie Preise oder Verfügbarkeiten eintragen können. ähnelt.
        /// </summary>
        public static string PreiseVerfuegbarkeiten3 {
            get {
                return ResourceManager.GetString("PreiseVerfuegbarkeiten3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 4. Wählen Sie einen der Zeiträume an den linken Rändern der einzelnen Spezifikationen. Im folgenden Beispiel haben wir 18.1.2014-18.1.2015 gewählt. ähnelt.
        /// </summary>
        public static string PreiseVerfuegbarkeiten4 {
            get {
                return ResourceManager.GetString("PreiseVerfuegbarkeiten4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Weist der zusätzlichen Leistung einen Code zu. Für mehr Informationen zu zusätzlichen Leistungen kontaktieren Sie bitte Ihren Kundenbetreuer. ähnelt.
        /// </summary>
        public static string Staypay_Allgemein1 {
            get {
                return ResourceManager.GetString("Staypay_Allgemein1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Gast kann einen Code angeben, die Unterkunft sperren und die Angebotsbesonderheiten in der Buchungsbestätigung und im Buchungsabschluss anzeigen ähnelt.
        /// </summary>
        public static string Staypay_Allgemein2 {
            get {
                return ResourceManager.GetString("Staypay_Allgemein2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Code freigeschalten ähnelt.
        /// </summary>
        public static string Staypay_Allgemein3 {
            get {
                return ResourceManager.GetString("Staypay_Allgemein3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bestimmt, für welche Zeiträume das Angebot gültig ist. ähnelt.
        /// </summary>
        public static string Staypay_Gueltigkeit1 {
            get {
                return ResourceManager.GetString("Staypay_Gueltigkeit1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vereinbart einen Stornorabatt der gleichen Höhe, welcher für den Fall gewährt wird, dass eine Stornierung bis zu einem einstellbaren Zeitpunkt vor dem Anreisedatum kostenlos ist. ähnelt.
        /// </summary>
        public static string Stornofrist_Allgemein1 {
            get {
                return ResourceManager.GetString("Stornofrist_Allgemein1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die angebotsbesondere Leistung liegt im Angebotspreis bereits enthalten, und wird bei der Anzeige des gültigen Stornorabatts extra hervorgehoben. ähnelt.
        /// </summary>
        public static string Stornofrist_Allgemein2 {
            get {
                return ResourceManager.GetString("Stornofrist_Allgemein2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bestimmt, für welche Zeiträume das Angebot gültig ist. ähnelt.
        /// </summary>
        public static string Stornofrist_Gueltigkeit1 {
            get {
                return ResourceManager.GetString("Stornofrist_Gueltigkeit1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bietet die ausgewählte Verpflegungsart an. ähnelt.
        /// </summary>
        public static string VerpflegungDaten_Allgemein1 {
            get {
                return ResourceManager.GetString("VerpflegungDaten_Allgemein1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verpflegung oder Content des Hotels, der im Angebotspreis inkludiert ist. ähnelt.
        /// </summary>
        public static string VerpflegungDaten_Allgemein2 {
            get {
                return ResourceManager.GetString("VerpflegungDaten_Allgemein2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bestimmt, für welche Zeiträume das Angebot gültig ist. ähnelt.
        /// </summary>
        public static string VerpflegungDaten_Gueltigkeit1 {
            get {
                return ResourceManager.GetString("VerpflegungDaten_Gueltigkeit1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wir wissen, dass Sie es vielleicht kaum erwarten können endlich Preise für Angebote eintragen zu können. Leider ist diese Funktion jedoch nicht in diesem Special Offers Admin integriert. Damit Sie dieses Fenster verlassen können, beschreiben wir jedoch natürlich trotzdem, wie Sie vorgehen müssen, wenn Sie eines Tages Preise für Angebote setzen wollen. Die Funktionalität befindet sich in der Toolbox. Bitte melden Sie sich in der Toolbox mit zwei Doppelpunkten (::) an und folgen Sie in der angezeigten Liste dem Punkt 13. Dort finden Sie alle weiteren Anleitungen. ähnelt.
        /// </summary>
        public static string VerpflegungPreise1 {
            get {
                return ResourceManager.GetString("VerpflegungPreise1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Preise für feststehende Leistungen und Vorteile, die im Angebotspreis inkludiert sind, können Sie hier leider nicht hinterlegen, da dies nur für wählbare Leistungen möglich ist. Sie können es übernehmen, die Preise für feststehende Leistungen so zu setzen, dass sie den Angebotspreis um dieselbe Summe erhöhen, die sie den Wert der Leistung beibemessen. ähnelt.
        /// </summary>
        public static string VerpflegungPreise2 {
            get {
                return ResourceManager.GetString("VerpflegungPreise2", resourceCulture);
            }
        }
    }
}
