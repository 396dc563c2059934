using System;
using System.ComponentModel.DataAnnotations;
using System.Data.SqlClient;
using System.Web.UI;
using System.Xml.Serialization;
using IxneDex.Database;
using IxneDex.Translation.Admin;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme
{
    /// <summary>
    /// Definiert die Schnittstelle zu Voucher
    /// </summary>
    public class Voucher
    {
        /// <summary>
        /// GUID-Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// HotelId wird der Hotellogin genannt
        /// </summary>
        public string sHotelId { get; set; }

        /// <summary>
        /// gibt an ob die Schnittstelle aktiv ist
        /// </summary>
        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }

        /// <summary>
        /// gibt die Partner-Id der Schnittstelle an
        /// </summary>
        [Display(Name = "PartnerId", ResourceType = typeof(Beschriftung))]
        public string sHotelIdVoucher { get; set; }
    }
}
