using System;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware
{
    /// <summary>
    /// Klasse für Objekt Sihot
    /// </summary>
    public class Sihot : MappingListen
    {
        #region Klassen

        #endregion

        #region Objekte

        #endregion

        #region Membervariablen

        /// <summary>
        /// Id (GUID)
        /// </summary>
        public System.Guid Id { get; set; }

        /// <summary>
        /// HotelId
        /// </summary>
        public string sHotelId { get; set; }

        /// <summary>
        /// Aktiv
        /// </summary>
        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public bool bAktiv { get; set; }

        /// <summary>
        /// Bei lokalem Host oder IBE Kennwort im Dateinamen verwenden
        /// </summary>
        [Display(Name = "Schnittstellenpasswort", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sKennwort { get; set; }

        /// <summary>
        /// Verfügbarkeit automatisch ermitteln
        /// </summary>
        [Display(Name = "VerfuegbarkeitAutomatisch", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public bool bVerfuegbarkeitAutomatisch { get; set; }
        #endregion

        #region Properties

        #endregion

        #region Constructoren

        #endregion

        #region Methoden

        #endregion
    }
}
