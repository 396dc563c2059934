/*
 * Holds one hotel's Smarthotel interface settings: the row Id, the hotel id, an active flag and a
 * white-label id. The two edited properties take their display labels from the Beschriftung
 * resources.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

using System.Web;

using IxneDex.Database;

using IxneDex.Translation.Admin;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Channelmanager
{
    public class Smarthotel
    {
        #region Eigenschaften
        
        /// <summary>
        /// Get_Smarthotel leaves this at Guid.Empty when the hotel has no row yet.
        /// </summary>
        public Guid Id { get; set; }
        public string sHotelId { get; set; }

        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bAktiv { get; set; }
        

        [Display(Name = "WhiteLabelId", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public string sWhiteLabelId { get; set; }


        #endregion
    }
}
