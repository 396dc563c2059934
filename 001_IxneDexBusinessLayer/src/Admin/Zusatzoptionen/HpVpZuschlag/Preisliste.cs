using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.Translation.Admin;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag
{
    /// <summary>
    /// Elternklasse
    /// </summary>
    public class Preisliste : Ausfuellhilfe
    {
        /// <summary>
        /// Liste mit den Preisen
        /// </summary>
        [Display(Name = "Preise", ResourceType = typeof(Beschriftung))]
        public List<Preise> L_P { get; set; }

        /// <summary>
        /// Währung 
        /// </summary>
        public EnumWaehrung enumWaehrung { get; set; }

        /// <summary>
        /// Jahr
        /// </summary>
        public int iJahr { get; set; }

        /// <summary>
        /// Liste mit den Kinderpreisstufen
        /// </summary>
        public List<Kinderpreisstufen> L_Kps { get; set; }
    }

    /// <summary>
    /// Preise
    /// </summary>
    public class Preise
    {

        /// <summary>
        /// ID
        /// </summary>
        [Key]
        public Guid Id { get; set; }

        /// <summary>
        /// HotelID aus db-admin
        /// </summary>
        public string sHotelId { get; set; }
            
        /// <summary>
        ///VID
        /// </summary>
        [Required]
        public Guid VId { get; set; }

        /// <summary>
        ///Bezeichnung
        /// </summary>
        public string sBez { get; set; }

        /// <summary>
        ///Preiszuordnung
        /// </summary>
        public string sPreis { get; set; }

        /// <summary>
        /// Liste mit den Preisdaten
        /// </summary>
        public List<PreisDatum> L_PD { get; set; }

        /// <summary>
        /// Liste mit den Kinderpreisstufen
        /// </summary>
        public List<Kinderpreisstufe> L_Kps { get; set; }
    }

    /// <summary>
    /// Preisstufe
    /// </summary>
    public class Kinderpreisstufe
    {
        /// <summary>
        /// ID
        /// </summary>
        [Key]
        public Guid Id { get; set; }

        /// <summary>
        /// HotelID aus db-admin
        /// </summary>
        public string sHotelId { get; set; }
            
        /// <summary>
        ///Kps-ID
        /// </summary>
        [Required]
        public Guid KpsId { get; set; }

        /// <summary>
        ///Preisstufe von
        /// </summary>
        public int iVon { get; set; }

        /// <summary>
        /// Preisstufe bis
        /// </summary>
        public int iBis { get; set; }

        /// <summary>
        /// Preiszuordnung
        /// </summary>
        public string sPreis { get; set; }

        /// <summary>
        /// Liste mit den Preisdaten
        /// </summary>
        public List<PreisDatum> L_PD { get; set; }
    }

    /// <summary>
    /// Preis mit Datum
    /// </summary>
    public class PreisDatum
    {
        /// <summary>
        ///Datum
        /// </summary>
        [Required]
        public DateTime Datum { get; set; }

        /// <summary>
        /// Preis
        /// </summary>
        [Required]
        public double dPreis { get; set; }
    }
}//Ende Namespace
