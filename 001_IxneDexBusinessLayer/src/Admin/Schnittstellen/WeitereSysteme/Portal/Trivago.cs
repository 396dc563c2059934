using System;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme.Portal
{
    /// <summary>
    /// Klasse für Objekt Trivago
    /// </summary>
    public class Trivago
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
        /// PartnerId
        /// </summary>
        [Display(Name = "PartnerId", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sPartnerId { get; set; }

        /// <summary>
        /// ApiKey
        /// </summary>
        [Display(Name = "ApiKey", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sApiKey { get; set; }

        /// <summary>
        /// UserId
        /// </summary>
        [Display(Name = "UserId", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sUserId { get; set; }
        #endregion

        #region Properties

        #endregion

        #region Constructoren

        #endregion

        #region Methoden

        #endregion
    }
}
