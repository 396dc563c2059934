/*
 * Defines Velox, the settings object for one row of table SCHNITTSTELLE_VELOX, with Id, sHotelId,
 * bAktiv, sKennwort and bVerfuegbarkeitAutomatisch.
 */
using System;
using System.Xml.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware
{
    public class Velox : MappingListen
    {
        #region Member Variables

        //--- Table: SCHNITTSTELLE_VELOX ---//
        public Guid Id { get; set; }
        public string sHotelId { get; set; }
        /// <summary>
        /// The Display names are resolved as properties of Translation.Admin.Beschriftung, which
        /// supplies each field's label.
        /// </summary>
        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public bool bAktiv { get; set; }
        [Display(Name = "Schnittstellenpasswort", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sKennwort { get; set; }
        [Display(Name = "VerfuegbarkeitAutomatisch", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public bool bVerfuegbarkeitAutomatisch { get; set; }
        #endregion
    }
}
