namespace IxneDex.Translation.Admin {
    public partial class Beschriftung {
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einstellungen [Buchungsvorgang] ähnelt.
        /// </summary>
        public static string Einstellungen_Buchungsvorgang {
            get {
                return ResourceManager.GetString("Einstellungen_Buchungsvorgang", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Einstellungen wurden erfolgreich gelöscht ähnelt.
        /// </summary>
        public static string EinstellungenGeloescht {
            get {
                return ResourceManager.GetString("EinstellungenGeloescht", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Einstellungen wurden erfolgreich gespeichert ähnelt.
        /// </summary>
        public static string EinstellungenGespeichert {
            get {
                return ResourceManager.GetString("EinstellungenGespeichert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einstellungen wurden nicht gelöscht ähnelt.
        /// </summary>
        public static string EinstellungenNichtGeloescht {
            get {
                return ResourceManager.GetString("EinstellungenNichtGeloescht", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einstellungen wurden nicht gespeichert ähnelt.
        /// </summary>
        public static string EinstellungenNichtGespeichert {
            get {
                return ResourceManager.GetString("EinstellungenNichtGespeichert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einstellungen auf Standardwert zurücksetzen ähnelt.
        /// </summary>
        public static string EinstellungenZuruecksetzen {
            get {
                return ResourceManager.GetString("EinstellungenZuruecksetzen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einzelbett ähnelt.
        /// </summary>
        public static string Einzelbett {
            get {
                return ResourceManager.GetString("Einzelbett", resourceCulture);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die E-Mail 2 ähnelt.
        /// </summary>
        public static string Email2 {
            get {
                return ResourceManager.GetString("Email2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Empfangende Systeme ähnelt.
        /// </summary>
        public static string EmpfangendeSysteme {
            get {
                return ResourceManager.GetString("EmpfangendeSysteme", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ende Bereich Gastnamen ähnelt.
        /// </summary>
        public static string EndeBereichGastnamen {
            get {
                return ResourceManager.GetString("EndeBereichGastnamen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ende Bereich Gebuchte Extraleistungen ähnelt.
        /// </summary>
        public static string EndeBereichGebuchteExtraleistungen {
            get {
                return ResourceManager.GetString("EndeBereichGebuchteExtraleistungen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ende Bereich Gebuchte Zimmer ähnelt.
        /// </summary>
        public static string EndeBereichGebuchteZimmer {
            get {
                return ResourceManager.GetString("EndeBereichGebuchteZimmer", resourceCulture);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die Entfernung ähnelt.
        /// </summary>
        public static string Entfernung {
            get {
                return ResourceManager.GetString("Entfernung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EntityID ähnelt.
        /// </summary>
        public static string EntityId {
            get {
                return ResourceManager.GetString("EntityId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ER ähnelt.
        /// </summary>
        public static string ER {
            get {
                return ResourceManager.GetString("ER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die At-Erv ähnelt.
        /// </summary>
        public static string ErvAt {
            get {
                return ResourceManager.GetString("ErvAt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die De-Erv ähnelt.
        /// </summary>
        public static string ErvDe {
            get {
                return ResourceManager.GetString("ErvDe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ES ähnelt.
        /// </summary>
        public static string ES {
            get {
                return ResourceManager.GetString("ES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ET ähnelt.
        /// </summary>
        public static string ET {
            get {
                return ResourceManager.GetString("ET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Etracker ähnelt.
        /// </summary>
        public static string Etracker {
            get {
                return ResourceManager.GetString("Etracker", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ETracker-Key ähnelt.
        /// </summary>
        public static string EtrackerKey {
            get {
                return ResourceManager.GetString("EtrackerKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Euro ähnelt.
        /// </summary>
        public static string Euro {
            get {
                return ResourceManager.GetString("Euro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die €-Zeichen ähnelt.
        /// </summary>
        public static string EuroZeichen {
            get {
                return ResourceManager.GetString("EuroZeichen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Exklusive ähnelt.
        /// </summary>
        public static string Exklusive {
            get {
                return ResourceManager.GetString("Exklusive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Expedia ähnelt.
        /// </summary>
        public static string Expedia {
            get {
                return ResourceManager.GetString("Expedia", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Expedia Preisart ähnelt.
        /// </summary>
        public static string ExpediaPreisart {
            get {
                return ResourceManager.GetString("ExpediaPreisart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Expedia Preis pro Belegung ähnelt.
        /// </summary>
        public static string ExpediaPreisProBelegung {
            get {
                return ResourceManager.GetString("ExpediaPreisProBelegung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Expedia Preis pro Tag ähnelt.
        /// </summary>
        public static string ExpediaPreisProTag {
            get {
                return ResourceManager.GetString("ExpediaPreisProTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Extraleistung bearbeiten ähnelt.
        /// </summary>
        public static string ExtraleistungBearbeiten {
            get {
                return ResourceManager.GetString("ExtraleistungBearbeiten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Extraleistung Beschreibung ähnelt.
        /// </summary>
        public static string ExtraleistungBeschreibung {
            get {
                return ResourceManager.GetString("ExtraleistungBeschreibung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Extraleistung Bezeichnung ähnelt.
        /// </summary>
        public static string ExtraleistungBezeichnung {
            get {
                return ResourceManager.GetString("ExtraleistungBezeichnung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Extraleistung ist Pflicht zur Buchung ähnelt.
        /// </summary>
        public static string ExtraleistungBuchungPflicht {
            get {
                return ResourceManager.GetString("ExtraleistungBuchungPflicht", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Extraleistung Buchung Zimmerpreis ähnelt.
        /// </summary>
        public static string ExtraleistungBuchungZimmerpreis {
            get {
                return ResourceManager.GetString("ExtraleistungBuchungZimmerpreis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Extraleistungen ähnelt.
        /// </summary>
        public static string Extraleistungen {
            get {
                return ResourceManager.GetString("Extraleistungen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Extraleistung erst speichern ähnelt.
        /// </summary>
        public static string ExtraleistungErstSpeichern {
            get {
                return ResourceManager.GetString("ExtraleistungErstSpeichern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Extraleistung fehlt ähnelt.
        /// </summary>
        public static string ExtraleistungFehlt {
            get {
                return ResourceManager.GetString("ExtraleistungFehlt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Extraleistung Gruppe ähnelt.
        /// </summary>
        public static string ExtraleistungGruppe {
            get {
                return ResourceManager.GetString("ExtraleistungGruppe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Extraleistung Gruppe bearbeiten ähnelt.
        /// </summary>
        public static string ExtraleistungGruppeBearbeiten {
            get {
                return ResourceManager.GetString("ExtraleistungGruppeBearbeiten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Extraleistung Gruppe Bezeichnung ähnelt.
        /// </summary>
        public static string ExtraleistungGruppeBezeichnung {
            get {
                return ResourceManager.GetString("ExtraleistungGruppeBezeichnung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Extraleistung Gruppe hinzufügen ähnelt.
        /// </summary>
        public static string ExtraleistungGruppeHinzufuegen {
            get {
                return ResourceManager.GetString("ExtraleistungGruppeHinzufuegen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Extraleistung Gruppe hinzufügen (neu) ähnelt.
        /// </summary>
        public static string ExtraleistungGruppeHinzufuegenNeu {
            get {
                return ResourceManager.GetString("ExtraleistungGruppeHinzufuegenNeu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Extraleistung Gruppe löschen ähnelt.
        /// </summary>
        public static string ExtraleistungGruppeLoeschen {
            get {
                return ResourceManager.GetString("ExtraleistungGruppeLoeschen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Extraleistung Gruppen ähnelt.
        /// </summary>
        public static string ExtraleistungGruppen {
            get {
                return ResourceManager.GetString("ExtraleistungGruppen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Extraleistung hinzufügen ähnelt.
        /// </summary>
        public static string ExtraleistungHinzufuegen {
            get {
                return ResourceManager.GetString("ExtraleistungHinzufuegen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Extraleistung hinzufügen (neu) ähnelt.
        /// </summary>
        public static string ExtraleistungHinzufuegenNeu {
            get {
                return ResourceManager.GetString("ExtraleistungHinzufuegenNeu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Extraleistung löschen ähnelt.
        /// </summary>
        public static string ExtraleistungLoeschen {
            get {
                return ResourceManager.GetString("ExtraleistungLoeschen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Extraleistung Maximale Anzahl ähnelt.
        /// </summary>
        public static string ExtraleistungMaxAnzahl {
            get {
                return ResourceManager.GetString("ExtraleistungMaxAnzahl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Extraleistung Preise ähnelt.
        /// </summary>
        public static string ExtraleistungPreise {
            get {
                return ResourceManager.GetString("ExtraleistungPreise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Extraleistung Preise bearbeiten ähnelt.
        /// </summary>
        public static string ExtraleistungPreiseBearbeiten {
            get {
                return ResourceManager.GetString("ExtraleistungPreiseBearbeiten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EzYield ähnelt.
        /// </summary>
        public static string EzYield {
            get {
                return ResourceManager.GetString("EzYield", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Facebook ähnelt.
        /// </summary>
        public static string Facebook {
            get {
                return ResourceManager.GetString("Facebook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Facebook Pixel ähnelt.
        /// </summary>
        public static string FacebookPixel {
            get {
                return ResourceManager.GetString("FacebookPixel", resourceCulture);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die Fahrstuhl ähnelt.
        /// </summary>
        public static string Fahrstuhl {
            get {
                return ResourceManager.GetString("Fahrstuhl", resourceCulture);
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
        
        public static string Februar {
            get {
                return ResourceManager.GetString("Februar", resourceCulture);
            }
        }
        
        public static string FebruarKurz {
            get {
                return ResourceManager.GetString("FebruarKurz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehler ähnelt.
        /// </summary>
        public static string Fehler {
            get {
                return ResourceManager.GetString("Fehler", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Feratel ähnelt.
        /// </summary>
        public static string Feratel {
            get {
                return ResourceManager.GetString("Feratel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Feratel hinzufügen (neu) ähnelt.
        /// </summary>
        public static string FeratelHinzufuegenNeu {
            get {
                return ResourceManager.GetString("FeratelHinzufuegenNeu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Feratel löschen ähnelt.
        /// </summary>
        public static string FeratelLoeschen {
            get {
                return ResourceManager.GetString("FeratelLoeschen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Feratel Verpflegungspreis ähnelt.
        /// </summary>
        public static string FeratelVerpflegungPreis {
            get {
                return ResourceManager.GetString("FeratelVerpflegungPreis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fernseher ähnelt.
        /// </summary>
        public static string Fernseher {
            get {
                return ResourceManager.GetString("Fernseher", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die FI ähnelt.
        /// </summary>
        public static string FI {
            get {
                return ResourceManager.GetString("FI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fidelio ähnelt.
        /// </summary>
        public static string Fidelio {
            get {
                return ResourceManager.GetString("Fidelio", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Figaro ähnelt.
        /// </summary>
        public static string Figaro {
            get {
                return ResourceManager.GetString("Figaro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Finnisch ähnelt.
        /// </summary>
        public static string Finnisch {
            get {
                return ResourceManager.GetString("Finnisch", resourceCulture);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die Firma erst speichern ähnelt.
        /// </summary>
        public static string FirmaErstSpeichern {
            get {
                return ResourceManager.GetString("FirmaErstSpeichern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Firmen-Name ähnelt.
        /// </summary>
        public static string FirmaName {
            get {
                return ResourceManager.GetString("FirmaName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Firmen bearbeiten ähnelt.
        /// </summary>
        public static string FirmenBearbeiten {
            get {
                return ResourceManager.GetString("FirmenBearbeiten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Firmencodes ähnelt.
        /// </summary>
        public static string Firmencodes {
            get {
                return ResourceManager.GetString("Firmencodes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Firmen hinzufügen ähnelt.
        /// </summary>
        public static string FirmenHinzfuegen {
            get {
                return ResourceManager.GetString("FirmenHinzfuegen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Firmen hinzufügen (neu) ähnelt.
        /// </summary>
        public static string FirmenHinzufuegenNeu {
            get {
                return ResourceManager.GetString("FirmenHinzufuegenNeu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Firmen löschen ähnelt.
        /// </summary>
        public static string FirmenLoeschen {
            get {
                return ResourceManager.GetString("FirmenLoeschen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Firmenpreise ähnelt.
        /// </summary>
        public static string Firmenpreise {
            get {
                return ResourceManager.GetString("Firmenpreise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Firmenpreis und günstiger ähnelt.
        /// </summary>
        public static string FirmenpreisUndGuenstiger {
            get {
                return ResourceManager.GetString("FirmenpreisUndGuenstiger", resourceCulture);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die FJ ähnelt.
        /// </summary>
        public static string FJ {
            get {
                return ResourceManager.GetString("FJ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die FK ähnelt.
        /// </summary>
        public static string FK {
            get {
                return ResourceManager.GetString("FK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die FM ähnelt.
        /// </summary>
        public static string FM {
            get {
                return ResourceManager.GetString("FM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die FO ähnelt.
        /// </summary>
        public static string FO {
            get {
                return ResourceManager.GetString("FO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fön ähnelt.
        /// </summary>
        public static string Foehn {
            get {
                return ResourceManager.GetString("Foehn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die FR ähnelt.
        /// </summary>
        public static string FR {
            get {
                return ResourceManager.GetString("FR", resourceCulture);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die Freitag ähnelt.
        /// </summary>
        public static string Freitag {
            get {
                return ResourceManager.GetString("Freitag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fr ähnelt.
        /// </summary>
        public static string FreitagKurz {
            get {
                return ResourceManager.GetString("FreitagKurz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fremdsystem ID ähnelt.
        /// </summary>
        public static string FremdsystemId {
            get {
                return ResourceManager.GetString("FremdsystemId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fremdsystem Nummer ähnelt.
        /// </summary>
        public static string FremdsystemNummer {
            get {
                return ResourceManager.GetString("FremdsystemNummer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fristen ähnelt.
        /// </summary>
        public static string Fristen {
            get {
                return ResourceManager.GetString("Fristen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Frontmanager ähnelt.
        /// </summary>
        public static string Frontmanager {
            get {
                return ResourceManager.GetString("Frontmanager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Frühbucher/ Last Minute ähnelt.
        /// </summary>
        public static string Fruehbucher_LastMinute {
            get {
                return ResourceManager.GetString("Fruehbucher_LastMinute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Frühbucher/ Last Minute bearbeiten ähnelt.
        /// </summary>
        public static string FruehbucherLastMinuteBearbeiten {
            get {
                return ResourceManager.GetString("FruehbucherLastMinuteBearbeiten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Frühbucher/ Last Minute erst speichern ähnelt.
        /// </summary>
        public static string FruehbucherLastMinuteErstSpeichern {
            get {
                return ResourceManager.GetString("FruehbucherLastMinuteErstSpeichern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Frühbucher/ Last Minute hinzufügen ähnelt.
        /// </summary>
        public static string FruehbucherLastMinuteHinzufuegen {
            get {
                return ResourceManager.GetString("FruehbucherLastMinuteHinzufuegen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Frühbucher/ Last Minute hinzufügen (neu) ähnelt.
        /// </summary>
        public static string FruehbucherLastMinuteHinzufuegenNeu {
            get {
                return ResourceManager.GetString("FruehbucherLastMinuteHinzufuegenNeu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Frühbucher/ Last Minute löschen ähnelt.
        /// </summary>
        public static string FruehbucherLastMinuteLoeschen {
            get {
                return ResourceManager.GetString("FruehbucherLastMinuteLoeschen", resourceCulture);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die FX ähnelt.
        /// </summary>
        public static string FX {
            get {
                return ResourceManager.GetString("FX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GA ähnelt.
        /// </summary>
        public static string GA {
            get {
                return ResourceManager.GetString("GA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gäste ähnelt.
        /// </summary>
        public static string Gaeste {
            get {
                return ResourceManager.GetString("Gaeste", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gästenamen ähnelt.
        /// </summary>
        public static string GaesteNamen {
            get {
                return ResourceManager.GetString("GaesteNamen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Garantie ähnelt.
        /// </summary>
        public static string Garantie {
            get {
                return ResourceManager.GetString("Garantie", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Garantieart ähnelt.
        /// </summary>
        public static string GarantieArt {
            get {
                return ResourceManager.GetString("GarantieArt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzahlung ähnelt.
        /// </summary>
        public static string GarantieArt_Anzahlung {
            get {
                return ResourceManager.GetString("GarantieArt_Anzahlung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kreditkarte ähnelt.
        /// </summary>
        public static string GarantieArt_Kreditkarte {
            get {
                return ResourceManager.GetString("GarantieArt_Kreditkarte", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kreditkarte oder Anzahlung ähnelt.
        /// </summary>
        public static string GarantieArt_KreditkarteAnzahlung {
            get {
                return ResourceManager.GetString("GarantieArt_KreditkarteAnzahlung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kreditkarte oder Online-Zahlung ähnelt.
        /// </summary>
        public static string GarantieArt_KreditkarteOderOnlineZahlung {
            get {
                return ResourceManager.GetString("GarantieArt_KreditkarteOderOnlineZahlung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Online-Zahlung ähnelt.
        /// </summary>
        public static string GarantieArt_OnlineZahlung {
            get {
                return ResourceManager.GetString("GarantieArt_OnlineZahlung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Garantie bearbeiten ähnelt.
        /// </summary>
        public static string GarantieBearbeiten {
            get {
                return ResourceManager.GetString("GarantieBearbeiten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ja Anzahlung ähnelt.
        /// </summary>
        public static string GarantieJaAnzahlung {
            get {
                return ResourceManager.GetString("GarantieJaAnzahlung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ja beides ähnelt.
        /// </summary>
        public static string GarantieJaBeides {
            get {
                return ResourceManager.GetString("GarantieJaBeides", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ja Kreditkarte ähnelt.
        /// </summary>
        public static string GarantieJaKreditkarte {
            get {
                return ResourceManager.GetString("GarantieJaKreditkarte", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nein ähnelt.
        /// </summary>
        public static string GarantieNein {
            get {
                return ResourceManager.GetString("GarantieNein", resourceCulture);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die Gastrodat ähnelt.
        /// </summary>
        public static string Gastrodat {
            get {
                return ResourceManager.GetString("Gastrodat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gast sichtbare Felder ähnelt.
        /// </summary>
        public static string GastSichtbareFelder {
            get {
                return ResourceManager.GetString("GastSichtbareFelder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GB ähnelt.
        /// </summary>
        public static string GB {
            get {
                return ResourceManager.GetString("GB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GD ähnelt.
        /// </summary>
        public static string GD {
            get {
                return ResourceManager.GetString("GD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GE ähnelt.
        /// </summary>
        public static string GE {
            get {
                return ResourceManager.GetString("GE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geburtsdatum ähnelt.
        /// </summary>
        public static string Geburtsdatum {
            get {
                return ResourceManager.GetString("Geburtsdatum", resourceCulture);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die Gesamt ähnelt.
        /// </summary>
        public static string Gesamt {
            get {
                return ResourceManager.GetString("Gesamt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gesamtpreis ähnelt.
        /// </summary>
        public static string Gesamtpreis {
            get {
                return ResourceManager.GetString("Gesamtpreis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geschenk bearbeiten ähnelt.
        /// </summary>
        public static string GeschenkBearbeiten {
            get {
                return ResourceManager.GetString("GeschenkBearbeiten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geschenk Bezeichnung ähnelt.
        /// </summary>
        public static string GeschenkBezeichnung {
            get {
                return ResourceManager.GetString("GeschenkBezeichnung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geschenke ähnelt.
        /// </summary>
        public static string Geschenke {
            get {
                return ResourceManager.GetString("Geschenke", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geschenk erst speichern ähnelt.
        /// </summary>
        public static string GeschenkErstSpeichern {
            get {
                return ResourceManager.GetString("GeschenkErstSpeichern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geschenk hinzufügen ähnelt.
        /// </summary>
        public static string GeschenkHinzufuegen {
            get {
                return ResourceManager.GetString("GeschenkHinzufuegen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geschenk hinzufügen (neu) ähnelt.
        /// </summary>
        public static string GeschenkHinzufuegenNeu {
            get {
                return ResourceManager.GetString("GeschenkHinzufuegenNeu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geschenk löschen ähnelt.
        /// </summary>
        public static string GeschenkLoeschen {
            get {
                return ResourceManager.GetString("GeschenkLoeschen", resourceCulture);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die Gesperrte Abreisetage ähnelt.
        /// </summary>
        public static string GesperrteAbreisetage {
            get {
                return ResourceManager.GetString("GesperrteAbreisetage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gesperrte Abreisetage bearbeiten ähnelt.
        /// </summary>
        public static string GesperrteAbreisetageBearbeiten {
            get {
                return ResourceManager.GetString("GesperrteAbreisetageBearbeiten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gesperrte Anreisetage ähnelt.
        /// </summary>
        public static string GesperrteAnreisetage {
            get {
                return ResourceManager.GetString("GesperrteAnreisetage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gesperrte Anreisetage bearbeiten ähnelt.
        /// </summary>
        public static string GesperrteAnreisetageBearbeiten {
            get {
                return ResourceManager.GetString("GesperrteAnreisetageBearbeiten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GF ähnelt.
        /// </summary>
        public static string GF {
            get {
                return ResourceManager.GetString("GF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GG ähnelt.
        /// </summary>
        public static string GG {
            get {
                return ResourceManager.GetString("GG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GH ähnelt.
        /// </summary>
        public static string GH {
            get {
                return ResourceManager.GetString("GH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GI ähnelt.
        /// </summary>
        public static string GI {
            get {
                return ResourceManager.GetString("GI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GL ähnelt.
        /// </summary>
        public static string GL {
            get {
                return ResourceManager.GetString("GL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GM ähnelt.
        /// </summary>
        public static string GM {
            get {
                return ResourceManager.GetString("GM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GN ähnelt.
        /// </summary>
        public static string GN {
            get {
                return ResourceManager.GetString("GN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GNÄS ähnelt.
        /// </summary>
        public static string Gnaes {
            get {
                return ResourceManager.GetString("Gnaes", resourceCulture);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die Google ähnelt.
        /// </summary>
        public static string Google {
            get {
                return ResourceManager.GetString("Google", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Google ID ähnelt.
        /// </summary>
        public static string GoogleId {
            get {
                return ResourceManager.GetString("GoogleId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Google Infos ähnelt.
        /// </summary>
        public static string GoogleInfo {
            get {
                return ResourceManager.GetString("GoogleInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Google Werbung ähnelt.
        /// </summary>
        public static string GoogleWerbung {
            get {
                return ResourceManager.GetString("GoogleWerbung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GP ähnelt.
        /// </summary>
        public static string GP {
            get {
                return ResourceManager.GetString("GP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GPS-Daten ähnelt.
        /// </summary>
        public static string GpsDaten {
            get {
                return ResourceManager.GetString("GpsDaten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GQ ähnelt.
        /// </summary>
        public static string GQ {
            get {
                return ResourceManager.GetString("GQ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GR ähnelt.
        /// </summary>
        public static string GR {
            get {
                return ResourceManager.GetString("GR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die grau ähnelt.
        /// </summary>
        public static string Grau {
            get {
                return ResourceManager.GetString("Grau", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Griechisch ähnelt.
        /// </summary>
        public static string Griechisch {
            get {
                return ResourceManager.GetString("Griechisch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GT ähnelt.
        /// </summary>
        public static string GT {
            get {
                return ResourceManager.GetString("GT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GU ähnelt.
        /// </summary>
        public static string GU {
            get {
                return ResourceManager.GetString("GU", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gültigkeitszeitraum ähnelt.
        /// </summary>
        public static string Gueltigkeitszeitraum {
            get {
                return ResourceManager.GetString("Gueltigkeitszeitraum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gutschein Betrag ähnelt.
        /// </summary>
        public static string GutscheinBetrag {
            get {
                return ResourceManager.GetString("GutscheinBetrag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gutschein-Nummer ähnelt.
        /// </summary>
        public static string GutscheinNummer {
            get {
                return ResourceManager.GetString("GutscheinNummer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GW ähnelt.
        /// </summary>
        public static string GW {
            get {
                return ResourceManager.GetString("GW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GY ähnelt.
        /// </summary>
        public static string GY {
            get {
                return ResourceManager.GetString("GY", resourceCulture);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die Hauptbild Cleo ähnelt.
        /// </summary>
        public static string HauptbildCleo {
            get {
                return ResourceManager.GetString("HauptbildCleo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hauptbild IBE ähnelt.
        /// </summary>
        public static string HauptbildIBE {
            get {
                return ResourceManager.GetString("HauptbildIBE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hausnummer ähnelt.
        /// </summary>
        public static string Hausnummer {
            get {
                return ResourceManager.GetString("Hausnummer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hausregeln ähnelt.
        /// </summary>
        public static string Hausregeln {
            get {
                return ResourceManager.GetString("Hausregeln", resourceCulture);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die Herr ähnelt.
        /// </summary>
        public static string Herr {
            get {
                return ResourceManager.GetString("Herr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hilfe ähnelt.
        /// </summary>
        public static string Hilfe {
            get {
                return ResourceManager.GetString("Hilfe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hintergrundfarbe ähnelt.
        /// </summary>
        public static string Hintergrundfarbe {
            get {
                return ResourceManager.GetString("Hintergrundfarbe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hintergrundfarbe Absage ähnelt.
        /// </summary>
        public static string HintergrundfarbeAbsage {
            get {
                return ResourceManager.GetString("HintergrundfarbeAbsage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hintergrundfarbe Absage Monat ähnelt.
        /// </summary>
        public static string HintergrundfarbeAbsageMonat {
            get {
                return ResourceManager.GetString("HintergrundfarbeAbsageMonat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hintergrundfarbe Button aktiv ähnelt.
        /// </summary>
        public static string HintergrundfarbeButtonAktiv {
            get {
                return ResourceManager.GetString("HintergrundfarbeButtonAktiv", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hintergrundfarbe Button inaktiv ähnelt.
        /// </summary>
        public static string HintergrundfarbeButtonInaktiv {
            get {
                return ResourceManager.GetString("HintergrundfarbeButtonInaktiv", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hintergrundfarbe Position aktiv ähnelt.
        /// </summary>
        public static string HintergrundfarbePositionAktiv {
            get {
                return ResourceManager.GetString("HintergrundfarbePositionAktiv", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hintergrundgrafik ähnelt.
        /// </summary>
        public static string Hintergrundgrafik {
            get {
                return ResourceManager.GetString("Hintergrundgrafik", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HK ähnelt.
        /// </summary>
        public static string HK {
            get {
                return ResourceManager.GetString("HK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HN ähnelt.
        /// </summary>
        public static string HN {
            get {
                return ResourceManager.GetString("HN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hobex ähnelt.
        /// </summary>
        public static string Hobex {
            get {
                return ResourceManager.GetString("Hobex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hochformat ähnelt.
        /// </summary>
        public static string Hochformat {
            get {
                return ResourceManager.GetString("Hochformat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hogasys ähnelt.
        /// </summary>
        public static string Hogasys {
            get {
                return ResourceManager.GetString("Hogasys", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Homepage ähnelt.
        /// </summary>
        public static string Homepage {
            get {
                return ResourceManager.GetString("Homepage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hope ähnelt.
        /// </summary>
        public static string Hope {
            get {
                return ResourceManager.GetString("Hope", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hores ähnelt.
        /// </summary>
        public static string Hores {
            get {
                return ResourceManager.GetString("Hores", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hot Deal ähnelt.
        /// </summary>
        public static string HotDeal {
            get {
                return ResourceManager.GetString("HotDeal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hot Deal bearbeiten ähnelt.
        /// </summary>
        public static string HotDealBearbeiten {
            get {
                return ResourceManager.GetString("HotDealBearbeiten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hot Deal erst speichern ähnelt.
        /// </summary>
        public static string HotDealErstSpeichern {
            get {
                return ResourceManager.GetString("HotDealErstSpeichern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hot Deal hinzufügen ähnelt.
        /// </summary>
        public static string HotDealHinzufuegen {
            get {
                return ResourceManager.GetString("HotDealHinzufuegen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hot Deal hinzufügen (neu) ähnelt.
        /// </summary>
        public static string HotDealHinzufuegenNeu {
            get {
                return ResourceManager.GetString("HotDealHinzufuegenNeu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Um Hot Deals im Ibe zu verwenden, benötigen Sie ein Lizenzpaket. Bei Bedarf kontaktieren Sie bitte unseren Vertrieb. ähnelt.
        /// </summary>
        public static string HotDealLizenzFehlt {
            get {
                return ResourceManager.GetString("HotDealLizenzFehlt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hot Deal löschen ähnelt.
        /// </summary>
        public static string HotDealLoeschen {
            get {
                return ResourceManager.GetString("HotDealLoeschen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hotelbeschreibung ähnelt.
        /// </summary>
        public static string Hotelbeschreibung {
            get {
                return ResourceManager.GetString("Hotelbeschreibung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hotelbild ähnelt.
        /// </summary>
        public static string Hotelbild {
            get {
                return ResourceManager.GetString("Hotelbild", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hotel-Id ähnelt.
        /// </summary>
        public static string HotelId {
            get {
                return ResourceManager.GetString("HotelId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hotelkette ähnelt.
        /// </summary>
        public static string Hotelkette {
            get {
                return ResourceManager.GetString("Hotelkette", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hotelname ähnelt.
        /// </summary>
        public static string Hotelname {
            get {
                return ResourceManager.GetString("Hotelname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HotelNetSolutions ähnelt.
        /// </summary>
        public static string HotelNetSolutions {
            get {
                return ResourceManager.GetString("HotelNetSolutions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hotelpartner ähnelt.
        /// </summary>
        public static string Hotelpartner {
            get {
                return ResourceManager.GetString("Hotelpartner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hoteltyp ähnelt.
        /// </summary>
        public static string Hoteltyp {
            get {
                return ResourceManager.GetString("Hoteltyp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HoteltypCity ähnelt.
        /// </summary>
        public static string HoteltypCity {
            get {
                return ResourceManager.GetString("HoteltypCity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HoteltypHolday ähnelt.
        /// </summary>
        public static string HoteltypHoliday {
            get {
                return ResourceManager.GetString("HoteltypHoliday", resourceCulture);
            }
        }
        
        public static string hotline {
            get {
                return ResourceManager.GetString("hotline", resourceCulture);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die HP/ VP Zuschlag ähnelt.
        /// </summary>
        public static string HpVpZuschlag {
            get {
                return ResourceManager.GetString("HpVpZuschlag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HP/ VP Zuschlag bearbeiten ähnelt.
        /// </summary>
        public static string HpVpZuschlagBearbeiten {
            get {
                return ResourceManager.GetString("HpVpZuschlagBearbeiten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HP/ VP Zuschlag Bezeichnung ähnelt.
        /// </summary>
        public static string HpVpZuschlagBezeichnung {
            get {
                return ResourceManager.GetString("HpVpZuschlagBezeichnung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HP/ VP Zuschlag ist Pflicht zur Buchung ähnelt.
        /// </summary>
        public static string HpVpZuschlagBuchungPflicht {
            get {
                return ResourceManager.GetString("HpVpZuschlagBuchungPflicht", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HP/ VP Zuschlag erst speichern ähnelt.
        /// </summary>
        public static string HpVpZuschlagErstSpeichern {
            get {
                return ResourceManager.GetString("HpVpZuschlagErstSpeichern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HP/ VP Zuschlag fehlt ähnelt.
        /// </summary>
        public static string HpVpZuschlagFehlt {
            get {
                return ResourceManager.GetString("HpVpZuschlagFehlt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HP/ VP Zuschlag hinzufügen ähnelt.
        /// </summary>
        public static string HpVpZuschlagHinzufuegen {
            get {
                return ResourceManager.GetString("HpVpZuschlagHinzufuegen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HP/ VP Zuschlag hinzufügen (neu) ähnelt.
        /// </summary>
        public static string HpVpZuschlagHinzufuegenNeu {
            get {
                return ResourceManager.GetString("HpVpZuschlagHinzufuegenNeu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HP/ VP Zuschlag löschen ähnelt.
        /// </summary>
        public static string HpVpZuschlagLoeschen {
            get {
                return ResourceManager.GetString("HpVpZuschlagLoeschen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HP/ VP Zuschlag Preise ähnelt.
        /// </summary>
        public static string HpVpZuschlagPreise {
            get {
                return ResourceManager.GetString("HpVpZuschlagPreise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HP/ VP Zuschlag Preise bearbeiten ähnelt.
        /// </summary>
        public static string HpVpZuschlagPreiseBearbeiten {
            get {
                return ResourceManager.GetString("HpVpZuschlagPreiseBearbeiten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HR ähnelt.
        /// </summary>
        public static string HR {
            get {
                return ResourceManager.GetString("HR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hrs ähnelt.
        /// </summary>
        public static string Hrs {
            get {
                return ResourceManager.GetString("Hrs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hrs Aufteilung Prozent ähnelt.
        /// </summary>
        public static string HrsAufteilungProzent {
            get {
                return ResourceManager.GetString("HrsAufteilungProzent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hrs Raten Info ähnelt.
        /// </summary>
        public static string HrsRatenInfo {
            get {
                return ResourceManager.GetString("HrsRatenInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hrs Stornofrist Info ähnelt.
        /// </summary>
        public static string HrsStornofristInfo {
            get {
                return ResourceManager.GetString("HrsStornofristInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hrs Verfuegbarkeiten Info ähnelt.
        /// </summary>
        public static string HrsVerfuegbarkeitenInfo {
            get {
                return ResourceManager.GetString("HrsVerfuegbarkeitenInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hrs Vollmeldung Info ähnelt.
        /// </summary>
        public static string HrsVollmeldungInfo {
            get {
                return ResourceManager.GetString("HrsVollmeldungInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HS3 ähnelt.
        /// </summary>
        public static string Hs3 {
            get {
                return ResourceManager.GetString("Hs3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HT ähnelt.
        /// </summary>
        public static string HT {
            get {
                return ResourceManager.GetString("HT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HU ähnelt.
        /// </summary>
        public static string HU {
            get {
                return ResourceManager.GetString("HU", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die IBAN ähnelt.
        /// </summary>
        public static string IBAN {
            get {
                return ResourceManager.GetString("IBAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die IBE ähnelt.
        /// </summary>
        public static string Ibe {
            get {
                return ResourceManager.GetString("Ibe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die IBEV5 ähnelt.
        /// </summary>
        public static string IbeV5 {
            get {
                return ResourceManager.GetString("IbeV5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Icons ähnelt.
        /// </summary>
        public static string Icons {
            get {
                return ResourceManager.GetString("Icons", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Icons aktiv ähnelt.
        /// </summary>
        public static string IconsAktiv {
            get {
                return ResourceManager.GetString("IconsAktiv", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ID ähnelt.
        /// </summary>
        public static string ID {
            get {
                return ResourceManager.GetString("ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die IE ähnelt.
        /// </summary>
        public static string IE {
            get {
                return ResourceManager.GetString("IE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die IL ähnelt.
        /// </summary>
        public static string IL {
            get {
                return ResourceManager.GetString("IL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die IM ähnelt.
        /// </summary>
        public static string IM {
            get {
                return ResourceManager.GetString("IM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Immer ähnelt.
        /// </summary>
        public static string Immer {
            get {
                return ResourceManager.GetString("Immer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Impressum ähnelt.
        /// </summary>
        public static string Impressum {
            get {
                return ResourceManager.GetString("Impressum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Im-Web ähnelt.
        /// </summary>
        public static string ImWeb {
            get {
                return ResourceManager.GetString("ImWeb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die IN ähnelt.
        /// </summary>
        public static string IN {
            get {
                return ResourceManager.GetString("IN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Inaktiv ähnelt.
        /// </summary>
        public static string Inaktiv {
            get {
                return ResourceManager.GetString("Inaktiv", resourceCulture);
            }
        }
    }
}
