/*
 * Holds one hotel's Siteminder interface settings: record ID, hotel ID, activation flag, interface
 * password, a flag for sending availabilities automatically, and a hotel name. Labels for the five
 * attributed properties come from the Beschriftung resources. The category mapping list L_K is
 * inherited from MappingListen, which SiteminderFunctions fills when it loads an object.
 */
using System;
using System.ComponentModel.DataAnnotations;
using IxneDex.Translation.Admin;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Channelmanager
{
    public class Siteminder : MappingListen
    {
        /// <summary>Datensatz-ID</summary>
        public Guid Id { get; set; }
        /// <summary>Hotel-ID</summary>
        public String sHotelId { get; set; }
        /// <summary>Schnittstelle aktiviert</summary>
        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Beschriftung))]
        public Boolean bAktiv { get; set; }
        /// <summary>Schnittstellenkennwort</summary>
        [Display(Name = "Schnittstellenpasswort", ResourceType = typeof(Beschriftung))]
        public String sKennwort { get; set; }
        /// <summary>Verfügbarkeiten automatisch senden</summary>
        [Display(Name = "VerfuegbarkeitAutomatisch", ResourceType = typeof(Beschriftung))]
        public Boolean bVerfuegbarkeitAutomatisch { get; set; }
        /// <summary>Hotelname</summary>
        [Display(Name = "Hotelname", ResourceType = typeof(Beschriftung))]
        public String sHotelname { get; set; }
    }
}
