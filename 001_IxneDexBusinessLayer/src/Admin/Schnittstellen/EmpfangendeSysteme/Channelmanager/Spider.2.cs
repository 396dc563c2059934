/*
 * Holds the settings of one channel-manager connection and the XML shapes exchanged with it. Tomas
 * carries per-hotel switches for each kind of data, credentials, a surcharge, a price layout and
 * held-back availability, and inherits its mapping lists from MappingListen. TomasMappingsRequest
 * builds an OTA_ReadRQ document, with its constructors creating the POS, Source and RequestorID
 * chain in advance. TomasMappingsResponse reads an OTA_NotifReportRQ document made of rate and
 * availability messages. TomasMappings gathers category, board and service mappings as pairs of a
 * mapping value and a name.
 */
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin;
using IxneDex.BusinessLayer.IBE;



namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager
{
    public class Tomas : MappingListen
    {
        /// <summary>
        /// Two price layouts shown in the admin form; each label is looked up in the Beschriftung
        /// resources by the Name key in its Display attribute.
        /// </summary>
        public enum EnumPreisartTomas
        {
            [Display(Name = "BookingPreisMaximalbelegung", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            MaximaleBelegung,
            [Display(Name = "BookingPreisProBelegung", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            PreiseProBelegung
        }

        [Display(Name = "RateCodeStandard", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public string sRateCodeStandard { get; set; } = "Standard";
        public Guid Id { get; set; }
        public string sHotelId { get; set; }
        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))] public bool bAktiv { get; set; }
        [Display(Name = "PartnerId", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))] public string sHotelIdTomas { get; set; }
        [Display(Name = "TerminalId", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))] public string sTerminalId { get; set; }
        [Display(Name = "Benutzer", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))] public string sBenutzer { get; set; }
        [Display(Name = "Passwort", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))] public string sPasswort { get; set; }
        [Display(Name = "Preise", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))] public bool bPreise { get; set; }
        [Display(Name = "Verfuegbarkeiten", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))] public bool bVerfuegbarkeiten { get; set; }
        [Display(Name = "Mindestaufenthalt", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))] public bool bMindestaufenthalt { get; set; }
        [Display(Name = "GesperrteAnreisetage", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))] public bool bAnreise { get; set; }
        [Display(Name = "GesperrteAbreisetage", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))] public bool bAbreise { get; set; }
        [Display(Name = "Reservierungen", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))] public bool bReservierungen { get; set; }
        /// <summary>
        /// Uses the shared EnumPreisart type, which is separate from enumPreisartTomas below; it is
        /// paired with dAufpreis, as both carry surcharge labels.
        /// </summary>
        [Display(Name = "PreisartAufpreis", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))] public EnumPreisart enumPreisart { get; set; }
        [Display(Name = "AufAbschlag", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))] public double dAufpreis { get; set; }

        [Display(Name = "Preisgestaltung", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public EnumPreisartTomas enumPreisartTomas { get; set; }

        [Display(Name = "ZurueckgehalteneVerfuegbarkeiten", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public List<Verfuegbarkeit> List_Verfuegbarkeiten { get; set; }



    }

    [Serializable, XmlRoot("OTA_ReadRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
    public class TomasMappingsRequest
    {
        /// <summary>
        /// Creating the whole POS, Source and RequestorID chain here lets callers set nested values
        /// such as POS.Source.RequestorID.ID directly, without null checks.
        /// </summary>
        public TomasMappingsRequest()
        {
            this.POS = new POS();
        }

        /// <summary>
        /// Target and Version become attributes of the root element; XmlSerializer leaves out an
        /// attribute whose string is null.
        /// </summary>
        [XmlAttribute()]
        public String Target { get; set; }

        [XmlAttribute()]
        public String Version { get; set; }

        [XmlElement()]
        public POS POS { get; set; }
    }

    [Serializable, XmlRoot()]
    public class POS
    {
        public POS()
        {
            this.Source = new Source();
        }

        [XmlElement()]
        public Source Source { get; set; }
    }

    [Serializable, XmlRoot()]
    public class Source
    {
        /// <summary>
        /// Completes the chain started in the request constructor, so RequestorID is never null on
        /// a fresh request.
        /// </summary>
        public Source()
        {
            this.RequestorID = new RequestorID();
        }

        /// <summary>
        /// The four strings are written as attributes of Source; only RequestorID becomes a child
        /// element.
        /// </summary>
        [XmlAttribute()]
        public String AgentSine { get; set; }

        [XmlAttribute()]
        public String AgentDutyCode { get; set; }

        [XmlAttribute()]
        public String TerminalID { get; set; }

        [XmlAttribute()]
        public String ERSP_UserID { get; set; }

        [XmlElement()]
        public RequestorID RequestorID { get; set; }
    }

    [Serializable, XmlRoot()]
    public class RequestorID
    {
        [XmlAttribute()]
        public String URL { get; set; }

        [XmlAttribute()]
        public String Type { get; set; }

        [XmlAttribute()]
        public String ID { get; set; }

        [XmlAttribute()]
        public String MessagePassword { get; set; }
    }

    /// <summary>
    /// Deserializes only documents whose root is OTA_NotifReportRQ in the same namespace as the
    /// request; XmlSerializer rejects a different root name or namespace.
    /// </summary>
    [Serializable, XmlRoot("OTA_NotifReportRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
    public class TomasMappingsResponse
    {
        /// <summary>
        /// Read as element text: an empty element gives an empty string, and a missing one leaves
        /// null.
        /// </summary>
        [XmlElement()]
        public String Success { get; set; }

        /// <summary>
        /// XmlArray makes NotifDetails a wrapper element with one HotelNotifReport child per entry;
        /// no constructor creates the list, so check it for null.
        /// </summary>
        [XmlArray(), XmlArrayItem(typeof(HotelNotifReport))]
        public List<HotelNotifReport> NotifDetails { get; set; }



    }

    /// <summary>
    /// XmlRoot matters only when this type is serialized on its own; when nested, the element name
    /// comes from the property that holds it.
    /// </summary>
    [Serializable, XmlRoot()]
    public class HotelNotifReport
    {
        [XmlArray(), XmlArrayItem(typeof(RateAmountMessage))]
        public List<RateAmountMessage> RateAmountMessages { get; set; }

        [XmlArray(), XmlArrayItem(typeof(AvailStatusMessage))]
        public List<AvailStatusMessage> AvailStatusMessages { get; set; }
    }

    [Serializable, XmlRoot()]
    public class RateAmountMessage
    {
        [XmlElement()]
        public StatusApplicationControl StatusApplicationControl { get; set; }

        [XmlArray(), XmlArrayItem(typeof(Rate))]
        public List<Rate> Rates { get; set; }
    }

    /// <summary>
    /// Shared by rate and availability messages; every value, including IsRoom, stays a string, so
    /// callers must do any conversion themselves.
    /// </summary>
    [Serializable, XmlRoot()]
    public class StatusApplicationControl
    {
        [XmlAttribute()]
        public String IsRoom { get; set; }

        [XmlAttribute()]
        public String RatePlanCategory { get; set; }

        [XmlAttribute()]
        public String InvCode { get; set; }

        [XmlAttribute()]
        public String InvType { get; set; }

        [XmlAttribute()]
        public String RatePlanCode { get; set; }
    }
    [Serializable, XmlRoot()]
    public class Rate
    {
        /// <summary>
        /// Guest limits arrive as strings such as "1" and "2" and are not parsed here.
        /// </summary>
        [XmlAttribute()]
        public String MinGuestApplicable { get; set; }

        [XmlAttribute()]
        public String MaxGuestApplicable { get; set; }

        [XmlArray(), XmlArrayItem(typeof(BaseByGuestAmt))]
        public List<BaseByGuestAmt> BaseByGuestAmts { get; set; }
    }

    [Serializable, XmlRoot()]
    public class BaseByGuestAmt
    {
        [XmlAttribute()]
        public String NumberOfGuests { get; set; }
    }


    [Serializable, XmlRoot()]
    public class AvailStatusMessage
    {
        [XmlElement()]
        public StatusApplicationControl StatusApplicationControl { get; set; }

        [XmlElement()]
        public UniqueID UniqueID { get; set; }
    }



    [Serializable, XmlRoot()]
    public class UniqueID
    {
        [XmlElement()]
        public CompanyName CompanyName { get; set; }
    }




    /// <summary>
    /// Code is an attribute and Text is the inner text, so &lt;CompanyName
    /// Code="X"&gt;Y&lt;/CompanyName&gt; gives Code "X" and Text "Y".
    /// </summary>
    [Serializable, XmlRoot()]
    public class CompanyName
    {
        [XmlAttribute()]
        public String Code { get; set; }


        [XmlText()]
        public String Text { get; set; }
    }






    public class TomasMappings
    {

        /// <summary>
        /// All three lists start empty rather than null, so callers can Add entries at once.
        /// </summary>
        public TomasMappings()
        {
            List_Kategorien = new List<TomasMappingsElement>();
            List_Verpflegung = new List<TomasMappingsElement>();
            List_Leistungen = new List<TomasMappingsElement>();
        }

        public List<TomasMappingsElement> List_Kategorien { get; set; }
        public List<TomasMappingsElement> List_Verpflegung { get; set; }
        public List<TomasMappingsElement> List_Leistungen { get; set; }
    }

    public class TomasMappingsElement
    {
        /// <summary>
        /// The mapping value and the name it is shown with.
        /// </summary>
        public string sMapping { get; set; }
        public string sName { get; set; }
    }

}
