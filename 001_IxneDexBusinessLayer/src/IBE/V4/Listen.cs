/*
 * Declares the plain data classes that IBE's lists hold and that nest inside one another.
 * BuchbareZimmer holds lists of Zimmer, Extraleistung, Verpflegung and Gast, and each Zimmer holds
 * Preis and Bild lists. ZimmerDatenbank holds Datum entries, each with PreisPerson and PreisKind
 * prices, while Monat holds Tag entries. No class has behaviour: lists start null, and the only
 * initializers set BuchbareZimmer's booking date to DateTime.MinValue and Gast's salutation to
 * KeineAngabe. Properties marked [AllowHtml] let MVC model binding accept markup that request
 * validation would otherwise reject.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using static IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.BusinessLayer.Admin.Verwaltung;

namespace IxneDex.BusinessLayer.IBE.V4
{
  /// <summary>
  /// iMin, iStd and iMax are three unrelated ints, so nothing here keeps iMin ≤ iStd ≤ iMax.
  /// </summary>
  public class Arrangement
  {
    /// <summary>
    /// ProPerson is the first member and so has value 0. A new Arrangement therefore has
    /// enumPreisgestaltung == ProPerson until it is set.
    /// </summary>
    public enum EnumPreisgestaltungMin
    {
      ProPerson,
      ProZimmer
    }

    public Guid Id { get; set; }
    public int iSortierung { get; set; }
    public string sBez { get; set; }
    /// <summary>
    /// Without [AllowHtml], a posted description containing tags would be rejected by ASP.NET
    /// request validation during binding.
    /// </summary>
    [AllowHtml]
    public string sBes { get; set; }
    public int iMin { get; set; }
    public int iStd { get; set; }
    public int iMax { get; set; }
    public string sMap { get; set; }
    public EnumPreisgestaltungMin enumPreisgestaltung { get; set; }
    /// <summary>
    /// There are seven separate day flags, all false by default. An Arrangement whose flags are
    /// never set has every one of them false.
    /// </summary>
    public bool bMo { get; set; }
    public bool bDi { get; set; }
    public bool bMi { get; set; }
    public bool bDo { get; set; }
    public bool bFr { get; set; }
    public bool bSa { get; set; }
    public bool bSo { get; set; }
    public int iAnzNaechte { get; set; }
    /// <summary>
    /// bVerlaengerbar and iAnzVerlaengerung are not linked, so a count can be non-zero while the
    /// flag is false.
    /// </summary>
    public bool bVerlaengerbar { get; set; }
    public int iAnzVerlaengerung { get; set; }
    public string sGueltigkeit { get; set; }
    public DateTime DateTime_Anreise { get; set; }
    public bool bOhneKinder { get; set; }
    public List<Bild> L_B { get; set; }
  }


  public class BuchbareZimmer
  {
    public Guid KontingentId { get; set; }
    public bool bAktiv { get; set; }
    public string sResNr { get; set; }
    public string sResCode { get; set; }
    /// <summary>
    /// Arrival and departure dates are stored as strings, so any date comparison must parse them
    /// first.
    /// </summary>
    public string sAnreise { get; set; }
    public string sAbreise { get; set; }
    public int iAnzErwachsene { get; set; }
    public int iAnzKinder { get; set; }
    public string sBuCode { get; set; }
    public bool bBuCodeVorhanden { get; set; }
    /// <summary>
    /// Ten fixed slots, iAltK1 to iAltK10, each 0 by default. They are separate from iAnzKinder, so
    /// the count is not tied to how many slots are filled, and a 0 cannot be told apart from an
    /// unset slot.
    /// </summary>
    public int iAltK1 { get; set; }
    public int iAltK2 { get; set; }
    public int iAltK3 { get; set; }
    public int iAltK4 { get; set; }
    public int iAltK5 { get; set; }
    public int iAltK6 { get; set; }
    public int iAltK7 { get; set; }
    public int iAltK8 { get; set; }
    public int iAltK9 { get; set; }
    public int iAltK10 { get; set; }
    public int iNrZi { get; set; }
    public string sZiAuswahl { get; set; }
    public string sSonderwuensche { get; set; }
    // Buchungswert
    public double dGesamtpreis { get; set; }
    /// <summary>
    /// Equals default(DateTime), so comparing with DateTime.MinValue shows whether a booking date
    /// was ever set.
    /// </summary>
    public DateTime DateTime_Buchungsdatum { get; set; } = DateTime.MinValue;
    public List<Zimmer> L_Z { get; set; }
    public List<Extraleistung> L_E { get; set; }
    public List<Verpflegung> L_V { get; set; }
    public List<Gast> L_G { get; set; }
    public string sStornoVersLink { get; set; }
    public string sKKBetrag { get; set; }
  }


  /// <summary>
  /// One offered room, with its arrangement text, occupancy limits, prices, cancellation data and
  /// feature flags.
  /// </summary>
  public class Zimmer
  {
    public Guid Id { get; set; }
    public Guid ArrId { get; set; }
    public EnumAngebotArt enumAngebotArt { get; set; }
    public bool bAngebotHotDeal { get; set; }
    public string sBez { get; set; }
    [AllowHtml]
    public string sBes { get; set; }
    public string sMap { get; set; }
    public string sArrBez { get; set; }
    [AllowHtml]
    public string sArrBes { get; set; }
    public string sArrMap { get; set; }
    /// <summary>
    /// Total, adult and child occupancy are three separate ints, so iBelGes is not computed from
    /// the other two.
    /// </summary>
    public int iBelGes { get; set; }
    public int iBelErw { get; set; }
    public int iBelKind { get; set; }
    public int iMin { get; set; }
    public int iStd { get; set; }
    public int iMax { get; set; }
    public EnumPreisArt enumPreisArt { get; set; }
    public int iAnzBuchen { get; set; }
    public int iAnzBezahlen { get; set; }
    public double dGesamtpreis { get; set; }
    public double dGesamtpreisRabatt { get; set; }
    public double dAnzahlung { get; set; }
    public int iVerfuegbarkeit { get; set; }
    public bool bGarantie { get; set; }
    /// <summary>
    /// The deadline is held twice, once as a DateTime and once as text in sStornofrist, and the two
    /// are set independently.
    /// </summary>
    public DateTime Stornofrist { get; set; }
    public string sBuchungsgarantie { get; set; }
    public string sVorauszahlung { get; set; }
    public string sStornofrist { get; set; }
    public bool bStornoVersAnz { get; set; }
    public string sMeldung { get; set; }
    /// <summary>
    /// Zimmer has 27 short flags from bEB to bSau, the same count as the long-named flags on
    /// ZimmerDatenbank. No code here copies values between the two sets.
    /// </summary>
    public bool bEB { get; set; }
    public bool bDB { get; set; }
    public bool bKSB { get; set; }
    public bool bAB { get; set; }
    public bool bDu { get; set; }
    public bool bBW { get; set; }
    public bool bWp { get; set; }
    public bool bBa { get; set; }
    public bool bTe { get; set; }
    public bool bRZ { get; set; }
    public bool bNRZ { get; set; }
    public bool bSB { get; set; }
    public bool bTv { get; set; }
    public bool bIn { get; set; }
    public bool bKA { get; set; }
    public bool bSa { get; set; }
    public bool bMB { get; set; }
    public bool bKM { get; set; }
    public bool bWK { get; set; }
    public bool bKu { get; set; }
    public bool bKS { get; set; }
    public bool bWM { get; set; }
    public bool bSM { get; set; }
    public bool bMW { get; set; }
    public bool bBf { get; set; }
    public bool bFo { get; set; }
    public bool bSau { get; set; }
    public string sVerpflegung { get; set; }
    /// <summary>
    /// Kept as a plain int, while Verpflegung and Verpflegungen carry the same kind of value as
    /// EnumZuschlagTyp.
    /// </summary>
    public int iZuschlagTyp { get; set; }
    public string sBuCodes { get; set; }
    public string sRabatt { get; set; }
    public List<Preis> L_P { get; set; }
    public List<Bild> L_B { get; set; }
    public string sPfadBilder { get; set; }
  }


  /// <summary>
  /// Prices for one date. dPreis is a stored value: nothing in this class derives it from the
  /// adult, child, discount, surcharge or extra components.
  /// </summary>
  public class Preis
  {
    public DateTime Datum { get; set; }
    public double dPreis { get; set; }
    public double dPreisNormal { get; set; }
    public double dPreisErw { get; set; }
    public double dPreisKind { get; set; }
    public double dPreisRabatt { get; set; }
    public double dPreisAufpreis { get; set; }
    public double dPreisExtraleistung { get; set; }
    public string sNameRabatt { get; set; }
    public string sNameAufpreis { get; set; }
    public string sNameExtraleistung { get; set; }
  }


  /// <summary>
  /// A room record whose prices are stored per date in ListDatum. Each Datum holds prices by person
  /// count and by child price band.
  /// </summary>
  public class ZimmerDatenbank
  {
    public Guid Id { get; set; }
    public string sBezeichnung { get; set; }
    public string sBeschreibung { get; set; }
    public string sMapping { get; set; }
    public int iBelegungMax { get; set; }
    public int iBelegungStd { get; set; }
    public int iBelegungMin { get; set; }
    public int iKinderMax { get; set; }
    public EnumPreisArt enumPreisArt { get; set; }
    public bool bEinzelbett { get; set; }
    public bool bDoppelbett { get; set; }
    public bool bKingSizeBett { get; set; }
    public bool bAllergikerbettwaesche { get; set; }
    public bool bDusche { get; set; }
    public bool bBadewanne { get; set; }
    public bool bWhirlpool { get; set; }
    public bool bBalkon { get; set; }
    public bool bTerrasse { get; set; }
    public bool bRaucherzimmer { get; set; }
    public bool bNichtraucherzimmer { get; set; }
    public bool bSitzbereich { get; set; }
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
    public bool bBarrierefrei { get; set; }
    public bool bFoehn { get; set; }
    public bool bSauna { get; set; }
    public string sMeldung { get; set; }
    public List<Datum> ListDatum { get; set; }
    public List<Verpflegungen> ListVerpflegungen { get; set; }
    public bool bHotlineV4Aktiv { get; set; }
  }

  /// <summary>
  /// Has a shape close to Verpflegung but adds sHotelId and HpVpZuschlagId. EnumZuschlagTyp comes
  /// from the HpVpZuschlag namespace.
  /// </summary>
  public class Verpflegungen
  {
    public Guid Id { get; set; }
    public string sHotelId { get; set; }
    public Guid HpVpZuschlagId { get; set; }
    public string sBezeichnung { get; set; }
    public string sMapping { get; set; }
    public bool bAktiv { get; set; }
    public bool bPflicht { get; set; }
    public EnumZuschlagTyp enumZuschlagTyp { get; set; }
  }

  public class Datum
  {
    public DateTime DateTime_Datum { get; set; }
    public int iVerfuegbarkeit { get; set; }
    public List<PreisPerson> ListPreisPerson { get; set; }
    public List<PreisKind> ListPreisKind { get; set; }

  }
  /// <summary>
  /// One price for a given person count. Nothing stops two entries with the same iPersonenzahl in
  /// one list.
  /// </summary>
  public class PreisPerson
  {
    public int iPersonenzahl { get; set; }
    public double dPreis { get; set; }
  }

  /// <summary>
  /// iAlterVon and iAlterBis bound a price band, but nothing checks that From ≤ To or that bands in
  /// one list do not overlap.
  /// </summary>
  public class PreisKind
  {
    public Guid KinderpreisstufeId { get; set; }
    public int iAlterVon { get; set; }
    public int iAlterBis { get; set; }
    public double dPreis { get; set; }
  }


  public class Ausstattung
  {
    public string sBez { get; set; }
    public string sName { get; set; }
  }


  public class Bild
  {
    public string sPfad { get; set; }
  }


  /// <summary>
  /// iMenge is not bounded by iMengeMax here. dPreis, dEinzelpreis and the text sEinzelpreise are
  /// three separately stored values.
  /// </summary>
  public class Extraleistung
  {
    public Guid Id { get; set; }
    public string sBez { get; set; }
    [AllowHtml]
    public string sBes { get; set; }
    public string sMap { get; set; }
    public bool bBuchungPflicht { get; set; }
    public int iMengeMax { get; set; }
    public int iMenge { get; set; }
    public double dPreis { get; set; }
    public double dEinzelpreis { get; set; }
    public string sEinzelpreise { get; set; }
    /// <summary>
    /// This EnumPreisgestaltung comes from the static import of ExtraleistungDaten and is a
    /// different type from Arrangement's nested EnumPreisgestaltungMin.
    /// </summary>
    public EnumPreisgestaltung enumPreisgestaltung { get; set; }
    public List<Bild> L_B { get; set; }
  }


  public class Verpflegung
  {
    public Guid Id { get; set; }
    public string sBez { get; set; }
    public string sMap { get; set; }
    public bool bBuchungPflicht { get; set; }
    public bool bAktiv { get; set; }
    public double dPreis { get; set; }
    public string sEinzelpreise { get; set; }
    public EnumZuschlagTyp enumZuschlagTyp { get; set; }
  }


  public class Gast
  {
    public string sVorname { get; set; }
    public string sNachname { get; set; }
    /// <summary>
    /// The birth date is kept as text, so callers must parse it before comparing or computing with
    /// it.
    /// </summary>
    public string sGeburtsdatum { get; set; }
    public int iNummer { get; set; }

    /// <summary>
    /// Starts at KeineAngabe, so a guest created without a salutation has that value rather than
    /// the enum's default.
    /// </summary>
    public EnumAnrede enumAnrede { get; set; } = EnumAnrede.KeineAngabe;
  }


  /// <summary>
  /// One calendar month, with iMonat and iJahr as plain ints and L_T as its days. Nothing checks
  /// that L_T matches the month's length.
  /// </summary>
  public class Monat
  {
    public int iMonat { get; set; }
    public int iJahr { get; set; }
    public List<Tag> L_T { get; set; }
  }


  /// <summary>
  /// One calendar day, with four independent flags and a minimum value. iTag is a day number that
  /// nothing here checks against the enclosing Monat.
  /// </summary>
  public class Tag
  {
    public int iTag { get; set; }
    public bool bVer { get; set; }
    public bool bArr { get; set; }
    public bool bAn { get; set; }
    public bool bAb { get; set; }
    public int iMin { get; set; }
  }
}
