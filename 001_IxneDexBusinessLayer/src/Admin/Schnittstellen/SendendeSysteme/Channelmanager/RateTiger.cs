/*
 * Defines the RateTiger settings model with the same fields as the other models in this namespace:
 * row Id, hotel id, active flag, interface password and automatic-availability flag.
 */
using IxneDex.Database;
using System;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Channelmanager
{
    /// <summary>
    /// Inherits MappingListen; the Display attributes take labels from
    /// Translation.Admin.Beschriftung resources.
    /// </summary>
    public class RateTiger : MappingListen
    {
        public System.Guid Id { get; set; }
        public string sHotelId { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public bool bAktiv { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstellenpasswort", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sKennwort { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "VerfuegbarkeitAutomatisch", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public bool bVerfuegbarkeitAutomatisch { get; set; }
    }
}
