/*
 * Plain data classes for prices, with no logic of their own. A Preise entry belongs to one KId and
 * holds bounds, a price kind and three lists: daily availabilities, prices per number of persons
 * and child price tiers. Both of the last two carry their prices per date as PreisDatum.
 * DataAnnotations attributes mark keys and required members, and nothing here checks that the
 * lists agree with each other.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Preise
{
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    public class Preise
    {
        /// <summary>
        /// Id is the key, and KId is the only other member of Preise marked as required.
        /// </summary>
        [Key]
        public Guid Id { get; set; }
        public string sHotelId { get; set; }
        [Required]
        public Guid KId { get; set; }
        public string sBez { get; set; }
        public int iMin { get; set; }
        public int iStd { get; set; }
        public int iMax { get; set; }
        public Kategorie.EnumPreisArt enumPreisArt { get; set; }
        public string sAnz { get; set; }
        public List<Verfuegbarkeit> L_V { get; set; }
        public List<Person> L_P { get; set; }
        public List<Kinderpreisstufe> L_Kps { get; set; }

        /// <summary>
        /// Value of PREISTYP in PREISE: 0 a price per number of persons, 1 a child price tier.
        /// </summary>
        public enum EnumPreisTyp
        {
            Person = 0,
            Kind = 1
        }
    }

    /// <summary>
    /// One date with its available count.
    /// </summary>
    public class Verfuegbarkeit
    {
        [Required]
        public DateTime Datum { get; set; }
        [Required]
        public int iAnz { get; set; }
    }

    public class Person
    {
        [Key]
        public Guid Id { get; set; }
        public string sHotelId { get; set; }
        [Required]
        public int iAnz { get; set; }
        /// <summary>
        /// The price is kept here as text, while the dated prices in L_PD are numeric.
        /// </summary>
        public string sPreis { get; set; }
        public List<PreisDatum> L_PD { get; set; }
    }

    public class Kinderpreisstufe
    {
        [Display(AutoGenerateField = false)]
        [Key]
        public Guid Id { get; set; }
        [MaxLength(50), Display(ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung), Name = "HotelId")]
        public string sHotelId { get; set; }
        [Required]
        public Guid KId { get; set; }
        /// <summary>
        /// iVon and iBis give the lower and upper bound of this tier.
        /// </summary>
        public int iVon { get; set; }
        public int iBis { get; set; }
        public string sPreis { get; set; }
        public List<PreisDatum> L_PD { get; set; }
    }

    /// <summary>
    /// A single price as a double, tied to one date.
    /// </summary>
    public class PreisDatum
    {
        [Required]
        public DateTime Datum { get; set; }
        [Required]
        public double dPreis { get; set; }
    }
}
