/*
 * Holds one hotel's Aida interface settings (row id, hotel id, active flag, password and
 * automatic-availability flag) plus the mapping lists inherited from MappingListen. The Display
 * attributes take their labels from Beschriftung resources.
 */
using IxneDex.Translation.Admin;
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware
{
    public class Aida : MappingListen
    {
        #region Properties

        /// <summary>
        /// Guid.Empty until a row exists, and InsertOrUpdateData updates the row that matches this
        /// value.
        /// </summary>
        public Guid Id { get; set; }
        public string sHotelId { get; set; }
        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }
        [Display(Name = "Schnittstellenpasswort", ResourceType = typeof(Beschriftung))]
        public string sKennwort { get; set; }
        [Display(Name = "VerfuegbarkeitAutomatisch", ResourceType = typeof(Beschriftung))]
        public bool bVerfuegbarkeitAutomatisch { get; set; }

        #endregion

        #region Methoden

        #endregion
    }
}
