/*
 * Holds the state of a cancellation page: the entered reservation number and code, the flags
 * bStornoNeu, bStornoErfolgreich and bStornofrist, the total price, the Re-prefixed postcode, city
 * and country, and the hotel and Google tracking data used to render it. Only sResNr and sResCode
 * carry localized labels.
 */
using System;
using System.ComponentModel.DataAnnotations;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.Translation.IBE;

namespace IxneDex.BusinessLayer.IBE.V4
{
    public class Stornierung
    {
        public string sHotelId { get; set; }
        public string sLogo { get; set; }
        public string sHomepage { get; set; }
        public bool bStornoNeu { get; set; }
        public bool bStornoErfolgreich { get; set; }
        public bool bStornofrist { get; set; }
        [Display(Name = "Reservierungsnummer", ResourceType = typeof(Beschriftung))]
        public string sResNr { get; set; }
        [Display(Name = "Reservierungscode", ResourceType = typeof(Beschriftung))]
        public string sResCode { get; set; }
        public string sGoogleAnalytics { get; set; }
        public string sGoogleUniversalAnalytics { get; set; }
        public string sGoogleTagManager { get; set; }
        public Guid ArrId { get; set; }
        public double dGesamtpreis { get; set; }
        public string sRePlz { get; set; }
        public string sReStadt { get; set; }
        public IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumLand enumReLand { get; set; }
        public string sDomain { get; set; }
        public string sHotelname { get; set; }
    }
}
