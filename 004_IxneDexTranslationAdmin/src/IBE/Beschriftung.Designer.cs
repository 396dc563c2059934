namespace IxneDex.Translation.IBE {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("IxneDex.Translation.IBE.Beschriftung", typeof(Beschriftung).Assembly);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die Arrangement ähnelt.
        /// </summary>
        public static string ArrangementReservierung {
            get {
                return ResourceManager.GetString("ArrangementReservierung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Buchungsbestätigung *#* - Reservierungsnummer +#+ ähnelt.
        /// </summary>
        public static string BetreffBestaetigung {
            get {
                return ResourceManager.GetString("BetreffBestaetigung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anfragebestätigung *#* - Reservierungsnummer +#+ ähnelt.
        /// </summary>
        public static string BetreffBestaetigungAnfrage {
            get {
                return ResourceManager.GetString("BetreffBestaetigungAnfrage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bezahlt: *#* per +#+ ähnelt.
        /// </summary>
        public static string Bezahlt {
            get {
                return ResourceManager.GetString("Bezahlt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bezahlt ähnelt.
        /// </summary>
        public static string Bezahlt1 {
            get {
                return ResourceManager.GetString("Bezahlt1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die £ ähnelt.
        /// </summary>
        public static string BritischePfundZeichen {
            get {
                return ResourceManager.GetString("BritischePfundZeichen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Buchungsdatum ähnelt.
        /// </summary>
        public static string Buchungsdatum {
            get {
                return ResourceManager.GetString("Buchungsdatum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Divers ähnelt.
        /// </summary>
        public static string Divers {
            get {
                return ResourceManager.GetString("Divers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die $ ähnelt.
        /// </summary>
        public static string DollarZeichen {
            get {
                return ResourceManager.GetString("DollarZeichen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Kreditkartendaten wurden eingegeben. ähnelt.
        /// </summary>
        public static string EingabeKreditkarteJa {
            get {
                return ResourceManager.GetString("EingabeKreditkarteJa", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Es wurden keine Kreditkartendaten eingegeben. ähnelt.
        /// </summary>
        public static string EingabeKreditkarteNein {
            get {
                return ResourceManager.GetString("EingabeKreditkarteNein", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einzelpreis ähnelt.
        /// </summary>
        public static string Einzelpreis {
            get {
                return ResourceManager.GetString("Einzelpreis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die E-Mail ähnelt.
        /// </summary>
        public static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erwachsene ähnelt.
        /// </summary>
        public static string Erwachsene {
            get {
                return ResourceManager.GetString("Erwachsene", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die € ähnelt.
        /// </summary>
        public static string EuroZeichen {
            get {
                return ResourceManager.GetString("EuroZeichen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fax ähnelt.
        /// </summary>
        public static string Fax {
            get {
                return ResourceManager.GetString("Fax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Firma ähnelt.
        /// </summary>
        public static string Firma {
            get {
                return ResourceManager.GetString("Firma", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Frau ähnelt.
        /// </summary>
        public static string Frau {
            get {
                return ResourceManager.GetString("Frau", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Gutschein wurde noch nicht bezahlt. ähnelt.
        /// </summary>
        public static string GutscheinFehlerBezahlt {
            get {
                return ResourceManager.GetString("GutscheinFehlerBezahlt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Gutschein wurde bereits vollständig eingelöst. ähnelt.
        /// </summary>
        public static string GutscheinFehlerEingeloest {
            get {
                return ResourceManager.GetString("GutscheinFehlerEingeloest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Gutschein wurde storniert. ähnelt.
        /// </summary>
        public static string GutscheinFehlerStorniert {
            get {
                return ResourceManager.GetString("GutscheinFehlerStorniert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Herr ähnelt.
        /// </summary>
        public static string Herr {
            get {
                return ResourceManager.GetString("Herr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Jahre ähnelt.
        /// </summary>
        public static string Jahre {
            get {
                return ResourceManager.GetString("Jahre", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kategorie ähnelt.
        /// </summary>
        public static string KategorieReservierung {
            get {
                return ResourceManager.GetString("KategorieReservierung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kinder ähnelt.
        /// </summary>
        public static string Kinder {
            get {
                return ResourceManager.GetString("Kinder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Land ähnelt.
        /// </summary>
        public static string Land {
            get {
                return ResourceManager.GetString("Land", resourceCulture);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die Nicht bezahlt ähnelt.
        /// </summary>
        public static string NichtBezahlt {
            get {
                return ResourceManager.GetString("NichtBezahlt", resourceCulture);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die Plz ähnelt.
        /// </summary>
        public static string Plz {
            get {
                return ResourceManager.GetString("Plz", resourceCulture);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die Rechnungsadresse ähnelt.
        /// </summary>
        public static string Rechnungsadresse {
            get {
                return ResourceManager.GetString("Rechnungsadresse", resourceCulture);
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
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reservierungsnummer ähnelt.
        /// </summary>
        public static string Reservierungsnummer {
            get {
                return ResourceManager.GetString("Reservierungsnummer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CHF ähnelt.
        /// </summary>
        public static string SchweizerFrankenZeichen {
            get {
                return ResourceManager.GetString("SchweizerFrankenZeichen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Stornierung einer Online-Buchung ähnelt.
        /// </summary>
        public static string StornierungBetreff {
            get {
                return ResourceManager.GetString("StornierungBetreff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gastname ähnelt.
        /// </summary>
        public static string StornierungGastname {
            get {
                return ResourceManager.GetString("StornierungGastname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gesamtpreis ähnelt.
        /// </summary>
        public static string StornierungGesamtpreis {
            get {
                return ResourceManager.GetString("StornierungGesamtpreis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gebuchtes Hotel ähnelt.
        /// </summary>
        public static string StornierungHotel {
            get {
                return ResourceManager.GetString("StornierungHotel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nachfolgende Buchung wurde storniert ähnelt.
        /// </summary>
        public static string StornierungText {
            get {
                return ResourceManager.GetString("StornierungText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gebuchtes Zimmer ähnelt.
        /// </summary>
        public static string StornierungZimmer {
            get {
                return ResourceManager.GetString("StornierungZimmer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sichern Sie Ihre Buchung mit einer Reiserücktrittsversicherung ab: ähnelt.
        /// </summary>
        public static string StornoversicherungHinweis {
            get {
                return ResourceManager.GetString("StornoversicherungHinweis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zur Reiserücktrittsversicherung ähnelt.
        /// </summary>
        public static string StornoversicherungLink {
            get {
                return ResourceManager.GetString("StornoversicherungLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Straße ähnelt.
        /// </summary>
        public static string Strasse {
            get {
                return ResourceManager.GetString("Strasse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Telefon ähnelt.
        /// </summary>
        public static string Telefon {
            get {
                return ResourceManager.GetString("Telefon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Titel ähnelt.
        /// </summary>
        public static string Titel {
            get {
                return ResourceManager.GetString("Titel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verpflegung optional ähnelt.
        /// </summary>
        public static string VerpflegungOptional {
            get {
                return ResourceManager.GetString("VerpflegungOptional", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verpflegung ähnelt.
        /// </summary>
        public static string VerpflegungReservierung {
            get {
                return ResourceManager.GetString("VerpflegungReservierung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vorname ähnelt.
        /// </summary>
        public static string Vorname {
            get {
                return ResourceManager.GetString("Vorname", resourceCulture);
            }
        }
    }
}
