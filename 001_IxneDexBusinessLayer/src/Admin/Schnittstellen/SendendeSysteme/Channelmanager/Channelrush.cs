/*
 * Holds the per-hotel Channelrush interface settings as a plain data object, with display labels
 * taken from Beschriftung resources.
 */
using System;
using System.ComponentModel.DataAnnotations;
using IxneDex.BusinessLayer.Admin.Schnittstellen;
using IxneDex.Database;
using IxneDex.Translation.Admin;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Channelmanager
{
    /// <summary>
    /// Same fields as Channeldirect and Channelpro; the mapping lists come from MappingListen.
    /// </summary>
    public class Channelrush : MappingListen
    {
        public Guid Id { get; set; }
        public string sHotelId { get; set; }
        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }
        [Display(Name = "Schnittstellenpasswort", ResourceType = typeof(Beschriftung))]
        public string sKennwort { get; set; }
        [Display(Name = "VerfuegbarkeitAutomatisch", ResourceType = typeof(Beschriftung))]
        public bool bVerfuegbarkeitAutomatisch { get; set; }
    }
}
