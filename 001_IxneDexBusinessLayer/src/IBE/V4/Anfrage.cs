/*
 * Form model for a free-text e-mail booking request. AnfrageFunctions.Get_Anfrage fills the hotel
 * context and a prefilled text, the guest adds name and address, and Send_Anfrage sets bGesendet.
 */
using System;
using System.Web;
using System.ComponentModel.DataAnnotations;

using PortalBusinessLayer = IxneDex.BusinessLayer.Admin.Konfiguration;

namespace IxneDex.BusinessLayer.IBE.V4
{
	public class Anfrage
	{
		public string sHotelId { get; set; }
		public string sUser { get; set; }
		public string sSprache { get; set; }
		public string sEmailHotel { get; set; }
		public string sTelefon { get; set; }
		public PortalBusinessLayer.Allgemein.EnumSprache enumSprache { get; set; }
		public string sLogo { get; set; }
		public string sHomepage { get; set; }

		[Required(ErrorMessage = "Bitte Namen eintragen")]
		public string sName { get; set; }

		[Required(ErrorMessage = "Bitte E-Mail Adresse eintragen")]
		public string sEmailAdresse { get; set; }

		[Required(ErrorMessage = "Bitte E-Mail Text eintragen")]
		public string sEmailText { get; set; }

		/// <summary>
		/// A range from true to true makes validation fail unless the privacy box is ticked.
		/// </summary>
		[Required]
		[Range(typeof(bool), "true", "true", ErrorMessage = "You gotta tick the box!")]
		public bool bDatenschutz { get; set; }

		public bool bGesendet { get; set; }
	}
}
