using System;
using IxneDex.BusinessLayer.Webservice.PMS.hotline;
using System.Xml.Serialization;


namespace IxneDex.BusinessLayer.Webservice.PMS.hotline
{
    /// <summary>
    /// Reply for a package upload.
    /// </summary>
    public class ArrangementResponse
    {
        public ArrangementResponse() { }

        [Serializable]
        [XmlRoot("IxneDex")]
        public class Success
        {
            /// <summary>
            /// An empty Success element under the root IxneDex marks the upload as accepted.
            /// </summary>
            [XmlElement("Success")]
            public string sStatus { get; set; }
        }
    }
}
