//------------------------------------------------------------------------------
// Webverweis auf den HSV-Webservice von HRS in der Cloud (HRSCloudReplication), nur hsvReservationInformation.
// Die Adresse des Dienstes ist die Einstellung "HrsCloudServiceUrl" (appSettings).
// Dieselben Nachrichten wie WebService_HRS; die Reservierungsdaten in der Antwort nutzen dessen Typen.
//------------------------------------------------------------------------------

using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.WebReferences.WebService_HRS_Cloud
{
    /// <summary>
    /// Being internal and declared in its own namespace, this constant is separate from the one in
    /// WebService_HRS; both must hold the same value, because the reused reservation types carry
    /// that file's namespace in their XmlType.
    /// </summary>
    internal static class HSVNamespace
    {
        /// <summary>
        /// XML-Namensraum der HSV-Nachrichten (wie WebService_HRS, die Antwort wird mit beiden Typen gelesen)
        /// </summary>
        public const string sNamespace = "urn:IxneDex:WebReferences:HRS:HSV";
    }

    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "HSVServiceSoapBinding", Namespace = HSVNamespace.sNamespace)]
    public partial class HSVService : SoapHttpClientProtocol
    {
        /// <summary>
        /// Only the appSettings key differs from the non-cloud client; a missing key leaves Url as
        /// the base class has it.
        /// </summary>
        public HSVService()
        {
            string sUrl = ConfigurationManager.AppSettings["HrsCloudServiceUrl"];
            if (sUrl != null)
            {
                Url = sUrl;
            }
        }

        [SoapDocumentMethod("", RequestNamespace = HSVNamespace.sNamespace, ResponseNamespace = HSVNamespace.sNamespace, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("HRSHSVReservationInformationResponse")]
        public HRSHSVReservationInformationResponse hsvReservationInformation(HRSHSVReservationInformationRequest HRSHSVReservationInformationRequest)
        {
            // The one operation of this client, invoked synchronously like its non-cloud
            // counterpart; faults surface as a SoapException.
            object[] results = Invoke("hsvReservationInformation", new object[] { HRSHSVReservationInformationRequest });
            return (HRSHSVReservationInformationResponse)results[0];
        }
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSLocale
    {
        /// <summary>
        /// These are separate types from WebService_HRS.HRSLocale and HRSCredentials with the same
        /// shape, so instances of those cannot be passed here and callers must build these.
        /// </summary>
        public string iso3Country;
        public string iso3Language;
        public string isoCurrency;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSCredentials
    {
        public string clientType;
        public string clientKey;
        public string clientPassword;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVReservationInformationRequest
    {
        public HRSCredentials credentials;
        public HRSLocale locale;
        public string hotelKey;
        public string ipAddress;
        /// <summary>
        /// Written as a full dateTime, and only while modificationTimestampSpecified is true.
        /// </summary>
        public DateTime modificationTimestamp;
        [XmlIgnore]
        public bool modificationTimestampSpecified;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVReservationInformationResponse
    {
        /// <summary>
        /// The element type comes from WebService_HRS, so the reservations read through this client
        /// have the same types as those from the non-cloud client and can go through the same
        /// handling.
        /// </summary>
        [XmlElement("reservationsProcesses")]
        public WebService_HRS.HRSHSVReservationProcess[] reservationsProcesses;
    }
}
