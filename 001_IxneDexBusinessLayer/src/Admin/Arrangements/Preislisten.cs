using IxneDex.BusinessLayer.Admin.Konfiguration;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;

namespace IxneDex.BusinessLayer.Admin.Arrangements
{
    /// <summary>
    /// Preiseditor der Arrangements: eine Preisliste je Jahr (ARRANGEMENT_PREISE), dazu die
    /// Kategorien, Kinderpreisstufen und die Ausfüllhilfe.
    /// </summary>
    public class Preislisten : Ausfuellhilfe
    {
        public List<Preisliste> L_P { get; set; }

        public List<Kinderpreisstufen> L_Kps { get; set; }

        public List<Konfiguration.Kategorie> L_K { get; set; }

        public EnumWaehrung enumWaehrung { get; set; }

        /// <summary>
        /// Kleinste und größte Belegung über alle Kategorien
        /// </summary>
        public int iMin { get; set; }

        public int iMax { get; set; }
    }

    /// <summary>
    /// Preise aller Arrangements für ein Jahr
    /// </summary>
    public class Preisliste
    {
        public int iJahr { get; set; }

        public EnumWaehrung enumWaehrung { get; set; }

        public int iMin { get; set; }

        public int iMax { get; set; }

        public List<Kinderpreisstufen> L_Kps { get; set; }

        public List<Konfiguration.Kategorie> L_K { get; set; }

        /// <summary>
        /// Preise je Arrangement
        /// </summary>
        public List<Preise> L_PA { get; set; }
    }

    /// <summary>
    /// Preise eines Arrangements je Kategorie
    /// </summary>
    public class Preise
    {
        /// <summary>
        /// Id des Arrangements (ARRANGEMENT_DATEN.ID)
        /// </summary>
        public Guid ArrId { get; set; }

        public string sBez { get; set; }

        public string sBes { get; set; }

        public int iMin { get; set; }

        public int iMax { get; set; }

        public List<ArrangementKategorie> L_K { get; set; }
    }

    /// <summary>
    /// Preise eines Arrangements in einer Kategorie: je Personenanzahl und Kinderpreisstufe, mit
    /// den Preisen für die Verlängerungsnächte (L_PV, L_KpsV)
    /// </summary>
    public class ArrangementKategorie
    {
        [Required]
        public Guid KId { get; set; }

        public string sHotelId { get; set; }

        public string sBez { get; set; }

        public int iMin { get; set; }

        public int iStd { get; set; }

        public int iMax { get; set; }

        public List<Person> L_P { get; set; }

        public List<Person> L_PV { get; set; }

        public List<Kinderpreisstufe> L_Kps { get; set; }

        public List<Kinderpreisstufe> L_KpsV { get; set; }
    }

    public class Person
    {
        /// <summary>
        /// Id der Zeile in ARRANGEMENT_PREISE
        /// </summary>
        [Key]
        public Guid Id { get; set; }

        public string sHotelId { get; set; }

        [Required]
        public int iAnz { get; set; }

        public string sPreis { get; set; }

        public List<PreisDatum> L_PD { get; set; }
    }

    public class Kinderpreisstufe
    {
        /// <summary>
        /// Id der Zeile in ARRANGEMENT_PREISE
        /// </summary>
        [Key]
        public Guid Id { get; set; }

        public string sHotelId { get; set; }

        [Required]
        public Guid KpsId { get; set; }

        public int iVon { get; set; }

        public int iBis { get; set; }

        public string sPreis { get; set; }

        public List<PreisDatum> L_PD { get; set; }
    }

    public class PreisDatum
    {
        [Required]
        public DateTime Datum { get; set; }

        [Required]
        public double dPreis { get; set; }
    }
}
