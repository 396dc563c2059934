/*
 * Data carrier for a reservation cancellation: the hotel id, logo and homepage, flags for the
 * cancellation state and deadline, the reservation number and code, analytics keys, the
 * arrangement id and total price, and the billing postcode, city and country, plus domain and
 * hotel name.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.Database;
using IxneDex.Translation.IBE;
using System;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.IBE.V5
{
    public class Stornierung
    {
        #region Properties

        public string sHotelId { get; set; }

        public string sLogo { get; set; }

        public string sHomepage { get; set; }

        public bool bStornoNeu { get; set; }

        public bool bStornoErfolgreich { get; set; }

        public bool bStornofrist { get; set; }

        /// <summary>
        /// Display names are resource keys looked up in the Beschriftung resource class, so the
        /// labels follow the UI culture.
        /// </summary>
        [Display(Name = "Reservierungsnummer", ResourceType = typeof(Beschriftung))]
        public string sResNr { get; set; }

        [Display(Name = "Reservierungscode", ResourceType = typeof(Beschriftung))]
        public string sResCode { get; set; }

        #region Tracking

        public string sGoogleAnalytics { get; set; }

        public string sGoogleUniversalAnalytics { get; set; }

        public string sGoogleTagManager { get; set; }

        #endregion

        #region Reservierung

        public System.Guid ArrId { get; set; }

        public double dGesamtpreis { get; set; }

        #endregion

        #region Rechnungsadresse

        public string sRePlz { get; set; }

        public string sReStadt { get; set; }

        public Allgemein.EnumLand enumReLand { get; set; }

        public string sDomain { get; set; }

        public string sHotelname { get; set; }

        #endregion
        
        #endregion
    }

}
