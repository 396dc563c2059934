using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme
{
    /// <summary>
    /// Default-Interface-Klasse
    /// </summary>
    public class DefaultInterface
    {
        /// <summary>
        /// Id des Datensatzes
        /// </summary>
        public System.Guid Id { get; set; }

        public string sHotelId { get; set; }

        /// <summary>
        /// Bit ob die Schnittstelle aktiv ist
        /// </summary>
        [Display(Name = nameof(IxneDex.Translation.Admin.Beschriftung.SchnittstelleAktiv), ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bAktiv { get; set; }

        /// <summary>
        /// Hotelcode-an-Schnittstelle
        /// </summary>
        [Display(Name = nameof(IxneDex.Translation.Admin.Beschriftung.HotelId), ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public string sHotelIdSystem { get; set; }

        /// <summary>
        /// Bit ob Preise übergeben werden
        /// </summary>
        [Display(Name = nameof(IxneDex.Translation.Admin.Beschriftung.Preise), ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bPreise { get; set; }

        /// <summary>
        /// Bit ob Verfügbarkeiten übergeben werden
        /// </summary>
        [Display(Name = nameof(IxneDex.Translation.Admin.Beschriftung.Verfuegbarkeiten), ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bVerfuegbarkeiten { get; set; }

        /// <summary>
        /// Bit ob Mindestaufenthalt übergeben wird
        /// </summary>
        [Display(Name = nameof(IxneDex.Translation.Admin.Beschriftung.Mindestaufenthalt), ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bMindestaufenthalt { get; set; }

        /// <summary>
        /// Bit ob gesperrte Anreisetage übergeben werden
        /// </summary>
        [Display(Name = nameof(IxneDex.Translation.Admin.Beschriftung.GesperrteAnreisetage), ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bAnreise { get; set; }

        /// <summary>
        /// Bit ob gesperrte Abreisetage übergeben werden
        /// </summary>
        [Display(Name = nameof(IxneDex.Translation.Admin.Beschriftung.GesperrteAbreisetage), ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bAbreise { get; set; }

        /// <summary>
        /// Bit ob Reservierungen übergeben werden
        /// </summary>
        [Display(Name = nameof(IxneDex.Translation.Admin.Beschriftung.Reservierungen), ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bReservierungen { get; set; }

        /// <summary>
        /// Preisart der Differenz der Übergabe (wenn abweichend)
        /// </summary>
        [Display(Name = nameof(IxneDex.Translation.Admin.Beschriftung.PreisartAufpreis), ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public EnumPreisart enumPreisart { get; set; }

        /// <summary>
        /// Preisabweichung
        /// </summary>
        [Display(Name = nameof(IxneDex.Translation.Admin.Beschriftung.AufAbschlag), ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public double dAufpreis { get; set; }

        /// <summary>
        /// Liste der zurückgehaltenen Verfügbarkeiten
        /// </summary>
        [Display(Name = nameof(IxneDex.Translation.Admin.Beschriftung.ZurueckgehalteneVerfuegbarkeiten), ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public System.Collections.Generic.List<Verfuegbarkeit> List_Verfuegbarkeiten { get; set; }
    }
}
