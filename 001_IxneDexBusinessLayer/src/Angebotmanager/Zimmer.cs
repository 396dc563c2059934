/*
 * Data classes for one requested room and what is offered for it. Zimmer holds stay dates,
 * occupancy with up to ten child ages, the offers found and the guests. Each ZimmerAngebote offer
 * holds category, arrangement and board, prices, occupancy limits, terms and room features, plus
 * lists of day prices, extra services, board options and images. Kommunikation and
 * KommunikationEmail hold messages and addresses tied to a hotel, and for messages to an offer.
 * The constructors only create list properties so items can be added without null checks, and no
 * class computes values.
 */
using IxneDex.BusinessLayer.Admin.Verwaltung;
using System;
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.Angebotmanager
{
    public class Zimmer
    {
        #region Zimmer

        public System.DateTime DateTime_Buchungsdatum { get; set; }
        public string sReservierungsnummer { get; set; }
        public string sReservierungscode { get; set; }

        public double dGesamtpreis { get; set; }
        public string sKKBetrag { get; set; }

        /// <summary>
        /// Required on a DateTime or int never fails, since these value types cannot be null; an
        /// unset arrival reads DateTime.MinValue and an adult count of 0 still passes validation.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required]
        public System.DateTime DateTime_Anreise { get; set; }
        [System.ComponentModel.DataAnnotations.Required]
        public System.DateTime DateTime_Abreise { get; set; }
        [System.ComponentModel.DataAnnotations.Required]
        public int iAnzahlErwachsene { get; set; }

        /// <summary>
        /// Nothing here ties iAnzahlKinder to the ten age fields below. An unset age reads 0, which
        /// cannot be told apart from a child aged 0, so only the count shows how many slots hold a
        /// real age.
        /// </summary>
        public int iAnzahlKinder { get; set; }

        public int iAlterKind1 { get; set; }

        public int iAlterKind2 { get; set; }

        public int iAlterKind3 { get; set; }

        public int iAlterKind4 { get; set; }

        public int iAlterKind5 { get; set; }

        public int iAlterKind6 { get; set; }

        public int iAlterKind7 { get; set; }

        public int iAlterKind8 { get; set; }

        public int iAlterKind9 { get; set; }

        public int iAlterKind10 { get; set; }

        public List<ZimmerAngebote> List_Angebote { get; set; }

        public List<Gast> List_Gaeste { get; set; }

        /// <summary>
        /// Creates both lists empty, so offers and guests can be added without a null check.
        /// </summary>
        public Zimmer()
        {
            List_Angebote = new List<ZimmerAngebote>();
            List_Gaeste = new List<Gast>();
        }

        #endregion Zimmer
    }

    public class Gast
    {
        public EnumAnrede enumAnrede { get; set; }
        public string sVorname { get; set; }
        public string sNachname { get; set; }
        /// <summary>
        /// Nullable, so a missing birthday stays null instead of reading DateTime.MinValue as the
        /// non-nullable dates here do.
        /// </summary>
        public DateTime? DateTime_Geburtstag { get; set; }
        public int iNummer { get; set; }
    }

    public class ZimmerAngebote
    {
        /// <summary>
        /// Creates all four lists empty, so a new offer has zero day prices, extras, board options
        /// and images rather than null.
        /// </summary>
        public ZimmerAngebote()
        {
            List_Tagespreise = new List<Tagespreis>();
            List_Extraleistungen = new List<Extraleistung>();
            List_Bilder = new List<string>();
            List_Verpflegungen = new List<Verpflegung>();
        }

        public int iSortierung { get; set; }
        /// <summary>
        /// Plain int indexes for the extra and board slideshows; they are not checked against the
        /// length of List_Extraleistungen or List_Verpflegungen.
        /// </summary>
        public int iIndexSlideshowExtraleistung { get; set; }
        public int iIndexSlideshowVerpflegung { get; set; }
        public int iAngebotNummer { get; set; }
        public bool bAusgewaehlt { get; set; }
        public DateTime DateTime_Anreise { get; set; }
        public DateTime DateTime_Abreise { get; set; }
        public Guid KategorieId { get; set; }
        public Guid ArrangementId { get; set; }
        public Guid VerpflegungId { get; set; }
        public string sVerpflegungBezeichnung { get; set; }
        public string sKategorieBezeichnung { get; set; }
        public string sKategorieBeschreibung { get; set; }
        public string sArrangementBezeichnung { get; set; }
        public string sArrangementBeschreibung { get; set; }
        /// <summary>
        /// Two totals are stored side by side. Neither is computed from the other or from
        /// List_Tagespreise by this class, so a change to day prices does not update them.
        /// </summary>
        public double dGesamtpreis { get; set; }
        public double dGesamtpreisRabatt { get; set; }
        public int iBelegungGesamt { get; set; }
        public int iBelegungErwachsene { get; set; }
        public int iBelegungKinder { get; set; }
        public int iBelegungKinderZusaetzlich { get; set; }
        /// <summary>
        /// The same ten child age slots as on Zimmer, held per offer; this class does not copy them
        /// from the room.
        /// </summary>
        public int iAlterKind1 { get; set; }
        public int iAlterKind2 { get; set; }
        public int iAlterKind3 { get; set; }
        public int iAlterKind4 { get; set; }
        public int iAlterKind5 { get; set; }
        public int iAlterKind6 { get; set; }
        public int iAlterKind7 { get; set; }
        public int iAlterKind8 { get; set; }
        public int iAlterKind9 { get; set; }
        public int iAlterKind10 { get; set; }

        public int iBelegungMin { get; set; }
        public int iBelegungStd { get; set; }
        public int iBelegungMax { get; set; }

        public int iVerfuegbarkeit { get; set; }

        public EnumAngebotArt enumAngebotArt { get; set; }
        public bool bAngebotHotDeal { get; set; }

        public List<Tagespreis> List_Tagespreise { get; set; }

        public List<Extraleistung> List_Extraleistungen { get; set; }

        public List<Verpflegung> List_Verpflegungen { get; set; }

        public List<string> List_Bilder { get; set; }

        public string sVerpflegung { get; set; }

        public int iZuschlagTyp { get; set; }

        public string sRabatt { get; set; }

        public double dAnzahlung { get; set; }

        public bool bGarantie { get; set; }

        /// <summary>
        /// The deadline is stored both as a DateTime and as the text sStornofrist below, and the
        /// two are set independently.
        /// </summary>
        public DateTime Stornofrist { get; set; }

        public string sBuchungsgarantie { get; set; }

        public string sVorauszahlung { get; set; }

        public string sStornofrist { get; set; }

        public string sMeldung { get; set; }

        /* Angebotseigenschaft - Bett */
        public bool bEinzelbett { get; set; }
        public bool bDoppelbett { get; set; }
        public bool bKingSizeBett { get; set; }
        public bool bAllergikerbettwaesche { get; set; }

        /* Angebotseigenschaft - Bad */
        public bool bDusche { get; set; }
        public bool bBadewanne { get; set; }
        public bool bWhirlpool { get; set; }

        /* Angebotseigenschaft - Raum */
        public bool bBalkon { get; set; }
        public bool bTerrasse { get; set; }
        public bool bRaucherzimmer { get; set; }
        public bool bNichtraucherzimmer { get; set; }
        public bool bSitzbereich { get; set; }

        /* Angebotseigenschaft - Technische Ausstattung */
        public bool bFernseher { get; set; }
        public bool bInternet { get; set; }
        public bool bKlimaanlage { get; set; }
        public bool bSafe { get; set; }
        public bool bMinibar { get; set; }
        public bool bKaffeemaschine { get; set; }
        public bool bWasserkocher { get; set; }
        public bool bKueche { get; set; }
        public bool bKuehlschrank { get; set; }
        public bool bWaschmaschine { get; set; }
        public bool bSpuelmaschine { get; set; }
        public bool bMikrowelle { get; set; }

        /* Angebotseigenschaft - Service */
        public bool bBarrierefrei { get; set; }
        public bool bFoehn { get; set; }
        public bool bSauna { get; set; }
    }

    public class Tagespreis
    {
        public DateTime DateTime_Datum { get; set; }
        /// <summary>
        /// Three prices per day are kept separately; the class does not derive dPreis from the
        /// other two.
        /// </summary>
        public double dPreis { get; set; }
        public double dPreisLogis { get; set; }
        public double dPreisAufpreis { get; set; }
    }

    public class Extraleistung
    {
        public Extraleistung()
        {
            List_Bilder = new List<string>();
        }

        public Guid Id { get; set; }
        public string sBezeichnung { get; set; }
        public string sBeschreibung { get; set; }
        public bool bBuchungPflicht { get; set; }
        /// <summary>
        /// iMengeMax is not enforced against iMenge here, so a quantity above the maximum is stored
        /// as given.
        /// </summary>
        public int iMengeMax { get; set; }

        public int iMenge { get; set; }
        /// <summary>
        /// Total and unit price are both stored; nothing here recomputes dPreis from iMenge and
        /// dEinzelpreis.
        /// </summary>
        public double dPreis { get; set; }
        public double dEinzelpreis { get; set; }

        public Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung enumPreisgestaltung { get; set; }
        public List<string> List_Bilder { get; set; }
    }

    public class Verpflegung
    {
        public Guid Id { get; set; }
        public string sBezeichnung { get; set; }

        public bool bBuchungPflicht { get; set; }

        public bool bAktiv { get; set; }

        public double dPreis { get; set; }

        public Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp enumZuschlagTyp { get; set; }
    }

    public class Kommunikation
    {
        public System.Guid Id { get; set; }
        public string sHotelId { get; set; }
        public System.Guid AngebotId { get; set; }
        public System.Guid UserId { get; set; }
        public string sText { get; set; }
        public System.DateTime DateTime_Angebot { get; set; }
        /// <summary>
        /// bGelesen carries the read state. DateTime_Gelesen cannot be null, so for a message not
        /// yet read it reads DateTime.MinValue unless set.
        /// </summary>
        public bool bGelesen { get; set; }
        public System.DateTime DateTime_Gelesen { get; set; }
        public System.DateTime DateTime_Gesendet { get; set; }
        public string sGesendetVon { get; set; }
    }

    /// <summary>
    /// Links an email address to a hotel by sHotelId, with its own Guid key.
    /// </summary>
    public class KommunikationEmail
    {
        public System.Guid Id { get; set; }
        public string sHotelId { get; set; }
        public string sEmail { get; set; }
    }
}
