/*
 * A plain data carrier with no logic of its own: strings, two lists of Hotel, a list of strings,
 * an int and a long run of bool flags. Every member is an auto-property without an initializer, so
 * strings and lists start null, bools start false and iFPreis starts at 0 until a caller sets
 * them. Most bF flags carry a Display attribute whose Name is a key looked up on
 * IxneDex.Translation.Portal.Beschriftung, so their labels come from that resource class and not
 * from the property names.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Portal
{
    /// <summary>
    /// Nothing here validates members or links them to each other, and no constructor creates the
    /// lists, so any consumer reading L_H, L_HF or L_Orte must handle null.
    /// </summary>
    public class Home
    {
        public string sSprache { get; set; }
        public string sPortal { get; set; }
        public string sOrt { get; set; }
        /// <summary>
        /// Paired by name with sOrt, as sAnreiseVorher and sAbreiseVorher are with their
        /// counterparts; this class never copies one into the other, so keeping each pair in step
        /// is up to the caller.
        /// </summary>
        public string sOrtVorher { get; set; }
        public string sAnreise { get; set; }
        public string sAnreiseVorher { get; set; }
        public string sAbreise { get; set; }
        public string sAbreiseVorher { get; set; }
        /// <summary>
        /// Coordinates and zoom are held as strings, unlike the double values on HotelKoordinaten;
        /// no parsing happens here, so a caller that computes with them must convert them and
        /// handle text that does not parse.
        /// </summary>
        public string sLat { get; set; }
        public string sLong { get; set; }
        public string sZoom { get; set; }
        public bool bKarte { get; set; }
        /// <summary>
        /// L_H and L_HF are both lists of Hotel with no relation enforced here; if a caller assigns
        /// the same list instance to both, a change through one shows in the other.
        /// </summary>
        public List<Hotel> L_H { get; set; }
        public List<Hotel> L_HF { get; set; }
        /// <summary>
        /// L_Orte is a separate list of strings and is not built from the sOrt values of the Hotel
        /// entries, so the two can differ.
        /// </summary>
        public List<string> L_Orte { get; set; }
        public bool bFAktualisieren { get; set; }
        /// <summary>
        /// An int, while Hotel.dPreis is a double, so any price comparison mixes types; 0 is both
        /// the default and a plausible value, so an unset filter cannot be told apart from an
        /// explicit 0 here.
        /// </summary>
        public int iFPreis { get; set; }
        /// <summary>
        /// The five star flags and bFAktualisieren carry no Display attribute, so label helpers
        /// that read DataAnnotations metadata fall back to the property name for them.
        /// </summary>
        public bool bF1Stern { get; set; }
        public bool bF2Sterne { get; set; }
        public bool bF3Sterne { get; set; }
        public bool bF4Sterne { get; set; }
        public bool bF5Sterne { get; set; }
        /// <summary>
        /// With ResourceType set, DisplayAttribute resolves Name as a public static string property
        /// on Beschriftung when the label is requested; a key missing there makes that lookup throw
        /// InvalidOperationException at run time, not at compile time.
        /// </summary>
        [Display(Name = "Garten", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFGarten { get; set; }
        [Display(Name = "Klimaanlage", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFKlimaanlage { get; set; }
        [Display(Name = "Meerblick", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFMeerblick { get; set; }
        [Display(Name = "Spielplatz", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFSpielplatz { get; set; }
        [Display(Name = "Pool", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFPool { get; set; }
        [Display(Name = "Wlan", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFWlan { get; set; }
        [Display(Name = "Internet", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFInternet { get; set; }
        [Display(Name = "Tv", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFTv { get; set; }
        [Display(Name = "Haustiere", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFHaustiere { get; set; }
        [Display(Name = "Auto", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFAuto { get; set; }
        [Display(Name = "Bus", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFBus { get; set; }
        [Display(Name = "Zug", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFZug { get; set; }
        [Display(Name = "Barzahlung", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFBarzahlung { get; set; }
        [Display(Name = "Ueberweisung", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFUeberweisung { get; set; }
        [Display(Name = "Kreditkarte", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFKreditkarte { get; set; }
        [Display(Name = "ECKarte", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFECKarte { get; set; }
        [Display(Name = "Deutsch", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFDeutsch { get; set; }
        [Display(Name = "Englisch", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFEnglisch { get; set; }
        [Display(Name = "Franzoesisch", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFFranzoesisch { get; set; }
        [Display(Name = "Spanisch", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFSpanisch { get; set; }
        [Display(Name = "Italienisch", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFItalienisch { get; set; }
        /// <summary>
        /// Here the key differs from the property name (AmBerg for bFBerg), as with AmSee, AmMeer,
        /// Fruehstueck, Uebernachtung, Babysitter and Wandern below; renaming such a property
        /// leaves its label unchanged, and renaming the key needs a matching resource entry.
        /// </summary>
        [Display(Name = "AmBerg", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFBerg { get; set; }
        [Display(Name = "AmSee", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFSee { get; set; }
        [Display(Name = "Zentrum", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFZentrum { get; set; }
        [Display(Name = "AmMeer", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFMeer { get; set; }
        [Display(Name = "Parkplatz", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFParkplatz { get; set; }
        [Display(Name = "Tiefgarage", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFTiefgarage { get; set; }
        [Display(Name = "Restaurant", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFRestaurant { get; set; }
        [Display(Name = "Cafe", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFCafe { get; set; }
        /// <summary>
        /// The five bFUebernachtung flags are independent bools, so nothing here stops more than
        /// one of them being true at the same time.
        /// </summary>
        [Display(Name = "Fruehstueck", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFUebernachtungFruehstueck { get; set; }
        [Display(Name = "Halbpension", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFUebernachtungHalbpension { get; set; }
        [Display(Name = "Vollpension", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFUebernachtungVollpension { get; set; }
        [Display(Name = "AllInclusive", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFUebernachtungAllInclusive { get; set; }
        [Display(Name = "Uebernachtung", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFUebernachtungOhne { get; set; }
        [Display(Name = "Babysitter", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFBabysitterservice { get; set; }
        /// <summary>
        /// bFTransfer sits beside three more specific transfer flags; the class neither derives it
        /// from them nor checks it against them.
        /// </summary>
        [Display(Name = "Transfer", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFTransfer { get; set; }
        [Display(Name = "TransferBahnhof", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFTransferBahnhof { get; set; }
        [Display(Name = "TransferFlughafen", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFTransferFlughafen { get; set; }
        [Display(Name = "TransferSkilift", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFTransferSkilift { get; set; }
        [Display(Name = "Willkommensgetraenk", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFWillkommensgetraenk { get; set; }
        [Display(Name = "Gepaecktransport", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFGepaecktransport { get; set; }
        [Display(Name = "Kinderbetreuung", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFKinderbetreuung { get; set; }
        [Display(Name = "Fitnesscenter", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFFitnesscenter { get; set; }
        [Display(Name = "Golf", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFGolf { get; set; }
        [Display(Name = "Bar", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFBar { get; set; }
        [Display(Name = "Club", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFClub { get; set; }
        [Display(Name = "Skifahren", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFSkifahren { get; set; }
        [Display(Name = "Tennis", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFTennis { get; set; }
        [Display(Name = "Wandern", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFWandermoeglichkeit { get; set; }
        [Display(Name = "Fahrradverleih", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFFahrradverleih { get; set; }
        [Display(Name = "Bootsverleih", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFBootsverleih { get; set; }
        [Display(Name = "Sauna", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFSauna { get; set; }
        [Display(Name = "Massage", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFMassage { get; set; }
        [Display(Name = "Gesichtsbehandlung", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFGesichtsbehandlung { get; set; }
        [Display(Name = "Solarium", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFSolarium { get; set; }
        [Display(Name = "HotStone", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFHotStone { get; set; }
        /// <summary>
        /// Adding a new flag means adding a property here and, if it gets a Display attribute, a
        /// matching static property on Beschriftung.
        /// </summary>
        [Display(Name = "Whirlpool", ResourceType = typeof(IxneDex.Translation.Portal.Beschriftung))]
        public bool bFWhirlpool { get; set; }
    }
}
