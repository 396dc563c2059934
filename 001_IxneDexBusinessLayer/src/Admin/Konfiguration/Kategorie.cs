/*
 * Data model for one category's settings within a hotel, keyed by a Guid. It holds unit counts,
 * occupancy bounds, a pricing mode, a block of boolean feature flags, and lists of included board
 * entries and images. The Display attributes give resource keys that are looked up in the
 * Beschriftung resource type. Verpflegungen is the element type of the L_V list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using IxneDex.Translation.Admin;

namespace IxneDex.BusinessLayer.Admin.Konfiguration
{
  public class Kategorie : Beschreibung
  {
    /// <summary>
    /// Marks Id as the entity key for code that reads DataAnnotations, such as scaffolding or
    /// model-based persistence.
    /// </summary>
    [Key]
    public Guid Id { get; set; }

    public string sHotelId { get; set; }

    public string sArrayIds { get; set; }
    public int iSortierung { get; set; }

    /// <summary>
    /// With ResourceType set, Name is a key into Beschriftung that is resolved at runtime, not the
    /// label text itself.
    /// </summary>
    [Display(Name = "Mappingcode", ResourceType = typeof(Beschriftung))]
    public string sMapping { get; set; }

    [Display(Name = "AnzahlZimmerKategorie", ResourceType = typeof(Beschriftung))]
    public int iAnzZimmer { get; set; }

    /// <summary>
    /// iMin, iStd and iMax carry no Range or comparison attribute, so nothing in this class
    /// constrains their values or their order.
    /// </summary>
    [Display(Name = "BelegungMinKategorie", ResourceType = typeof(Beschriftung))]
    public int iMin { get; set; }

    [Display(Name = "BelegungStdKategorie", ResourceType = typeof(Beschriftung))]
    public int iStd { get; set; }

    [Display(Name = "BelegungMaxKategorie", ResourceType = typeof(Beschriftung))]
    public int iMax { get; set; }

    [Display(Name = "KinderMaxKategorie", ResourceType = typeof(Beschriftung))]
    public int iKinderMax { get; set; }

    /// <summary>
    /// Explicit values pin each member to a fixed int (ProPerson 0, ProZimmer 1), so numeric
    /// storage or binding keeps meaning if members are reordered.
    /// </summary>
    public enum EnumPreisArt
    {
      [Display(Name = "PreisProPerson", ResourceType = typeof(Beschriftung))]
      ProPerson = 0,
      [Display(Name = "PreisProZimmer", ResourceType = typeof(Beschriftung))]
      ProZimmer = 1
    }

    [Display(Name = "Preisgestaltung", ResourceType = typeof(Beschriftung))]
    public EnumPreisArt enumPreisArt { get; set; }

    /// <summary>
    /// A single-space Name with no ResourceType yields a blank label instead of the property name;
    /// every flag below uses the same pattern.
    /// </summary>
    [Display(Name = " ")]
    public bool bEinzelbett { get; set; }

    [Display(Name = " ")]
    public bool bDoppelbett { get; set; }

    [Display(Name = " ")]
    public bool bKingSizeBett { get; set; }

    [Display(Name = " ")]
    public bool bAllergikerbettwaesche { get; set; }

    [Display(Name = " ")]
    public bool bDusche { get; set; }

    [Display(Name = " ")]
    public bool bBadewanne { get; set; }

    [Display(Name = " ")]
    public bool bWhirlpool { get; set; }

    [Display(Name = " ")]
    public bool bBalkon { get; set; }

    [Display(Name = " ")]
    public bool bTerrasse { get; set; }

    [Display(Name = " ")]
    public bool bRaucherzimmer { get; set; }

    [Display(Name = " ")]
    public bool bNichtraucherzimmer { get; set; }

    [Display(Name = " ")]
    public bool bSitzbereich { get; set; }

    [Display(Name = " ")]
    public bool bFernseher { get; set; }

    [Display(Name = " ")]
    public bool bInternet { get; set; }

    [Display(Name = " ")]
    public bool bKlimaanlage { get; set; }

    [Display(Name = " ")]
    public bool bSafe { get; set; }

    [Display(Name = " ")]
    public bool bMinibar { get; set; }

    [Display(Name = " ")]
    public bool bKaffeemaschine { get; set; }

    [Display(Name = " ")]
    public bool bWasserkocher { get; set; }

    [Display(Name = " ")]
    public bool bKueche { get; set; }

    [Display(Name=" ")]
    public bool bKuehlschrank { get; set; }

    [Display(Name = " ")]
    public bool bWaschmaschine { get; set; }

    [Display(Name = " ")]
    public bool bSpuelmaschine { get; set; }

    [Display(Name = " ")]
    public bool bMikrowelle { get; set; }

    [Display(Name = " ")]
    public bool bBarrierefrei { get; set; }

    [Display(Name = " ")]
    public bool bFoehn { get; set; }

    [Display(Name = " ")]
    public bool bSauna { get; set; }

    /// <summary>
    /// Neither list has an initializer, so both stay null until a caller assigns them.
    /// </summary>
    [Display(Name = "VerpflegungInklusive", ResourceType = typeof(Beschriftung))]
    public List<Verpflegungen> L_V { get; set; }

    [Display(Name = "Bilder", ResourceType = typeof(Beschriftung))]
    public List<Bild> L_B { get; set; }

    public bool bHotlineV4Aktiv { get; set; }
  }

  public class Verpflegungen
  {
    /// <summary>
    /// AutoGenerateField = false keeps the key out of automatically generated fields and columns,
    /// while Key still marks it as the identifier.
    /// </summary>
    [Key]
    [Display(AutoGenerateField = false)]
    public Guid Id { get; set; }

    [Display(Name = "HotelId", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
    public string sHotelId { get; set; }

    /// <summary>
    /// VId is a separate Guid from Id; this class does not show what it references.
    /// </summary>
    public Guid VId { get; set; }
    public string sBez { get; set; }
    public bool bAktiv { get; set; }
    public string sMapping { get; set; }
  }
}
