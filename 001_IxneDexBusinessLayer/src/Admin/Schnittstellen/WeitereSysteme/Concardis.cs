/*
 * Defines the data object for the Concardis interface of one hotel: a row Id, the hotel id, an
 * active flag, a ZahlungPflicht flag, and a merchant id and API key. The two text fields carry
 * Required, so DataAnnotations validation rejects the object when either is missing. Their labels
 * come from the Beschriftung resources.
 */
using IxneDex.Database;
using System;
using System.ComponentModel.DataAnnotations;
using System.Transactions;
using System.Xml.Serialization;
using IxneDex.Translation.Admin;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme
{
    public class Concardis
    {
        public Guid Id { get; set; }
        public string sHotelId { get; set; }

        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }

        [Display(Name = "ZahlungPflicht", ResourceType = typeof(Beschriftung))]
        public bool bZahlungPflicht { get; set; }

        [Required]
        [Display(Name = "MerchantId", ResourceType = typeof(Beschriftung))]
        public string sMerchantId { get; set; }

        /// <summary>
        /// Like sMerchantId, sApiKey must be filled in to pass validation.
        /// </summary>
        [Required]
        [Display(Name = "ApiKey", ResourceType = typeof(Beschriftung))]
        public string sApiKey { get; set; }
    }
}
