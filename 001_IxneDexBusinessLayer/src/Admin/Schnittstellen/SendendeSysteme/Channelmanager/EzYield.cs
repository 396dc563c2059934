/*
 * Settings model for one hotel's EzYield interface: row Id, hotel id, active flag, interface
 * password and automatic-availability flag. Mapping lists are inherited from MappingListen, and
 * the Display labels come from the Beschriftung resources.
 */
using IxneDex.Translation.Admin;
using System;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Channelmanager
{
    public class EzYield : MappingListen
    {
        public Guid Id { get; set; }
        public string sHotelId { get; set; }
        [Display(Name = nameof(Beschriftung.SchnittstelleAktiv), ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }
        [Display(Name = nameof(Beschriftung.Schnittstellenpasswort), ResourceType = typeof(Beschriftung))]
        public string sKennwort { get; set; }
        [Display(Name = nameof(Beschriftung.VerfuegbarkeitAutomatisch), ResourceType = typeof(Beschriftung))]
        public bool bVerfuegbarkeitAutomatisch { get; set; }
    }
}
