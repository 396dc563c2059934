/*
 * Models an OTA_ReadRQ reservation read request as nested classes for XmlSerializer. The root
 * element carries TimeStamp, Target and Version attributes, a POS element whose Source holds an
 * AgentDutyCode and a RequestorID, and a ReadRequests list of HotelReadRequest entries, each with
 * SelectionCriteria. Constructors pre-create the nested objects and the list, so callers can
 * assign values or call Add without null checks. The outer OTA_ReadRQ class only groups these
 * types.
 */
using System;
using System.Drawing.Imaging;
using System.Web;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Viato
{
  public class OTA_ReadRQ
  {
    public OTA_ReadRQ()
    {

    }

    /// <summary>
    /// Root of the serialized request, bound to the OpenTravel 2003/05 namespace.
    /// </summary>
    [Serializable()]
    [System.Xml.Serialization.XmlRoot(ElementName = "OTA_ReadRQ", Namespace = "http://www.opentravel.org/ota/2003/05")]
    public class AnfrageBuchungenHotel
    {
      /// <summary>
      /// Both schema fields are public fields with fixed initial values, so they are serialized as
      /// attributes on every request unless a caller overwrites them.
      /// </summary>
      [XmlAttributeAttribute("xmlns:xsi")]
      public string sSchemaLocation1 = "http://www.w3.org/2001/XMLSchema-instance";

      [XmlAttributeAttribute("xsi:schemaLocation")]
      public string sSchemaLocation2 = "http://www.opentravel.org/2010B/OTA_ReadRQ.xsd";

      /// <summary>
      /// Serialized as given, so the caller must supply the timestamp already formatted as text.
      /// </summary>
      [XmlAttributeAttribute("TimeStamp")]
      public string sDatum { get; set; }

      [XmlAttributeAttribute("Target")]
      public string sTarget { get; set; }

      [XmlAttributeAttribute("Version")]
      public string sVersion { get; set; }

      [XmlElement("POS")]
      public Informationen Informationen { get; set; }

      /// <summary>
      /// Each list item becomes one HotelReadRequest element inside a single ReadRequests wrapper
      /// element.
      /// </summary>
      [System.Xml.Serialization.XmlArray("ReadRequests")]
      [System.Xml.Serialization.XmlArrayItem(typeof(HotelReadRequest), ElementName = "HotelReadRequest")]
      public List<HotelReadRequest> List_HotelReadRequest { get; set; }

      /// <summary>
      /// Creating the list here is what lets callers Add entries directly after an object
      /// initializer that does not set the list.
      /// </summary>
      public AnfrageBuchungenHotel()
      {
        Informationen = new Informationen();
        List_HotelReadRequest = new List<HotelReadRequest>();
      }
    }

    [Serializable()]
    [XmlRoot("POS")]
    public class Informationen
    {
      [XmlElement("Source")]
      public Quelle Quelle { get; set; }

      public Informationen()
      {
        Quelle = new Quelle();
      }
    }

    [Serializable()]
    [XmlRoot("Source")]
    public class Quelle
    {
      [XmlAttributeAttribute("AgentDutyCode")]
      public string sAgentDutyCode { get; set; }

      [XmlElement("RequestorID")]
      public ID ID { get; set; }

      public Quelle()
      {
        ID = new ID();
      }
    }

    [Serializable()]
    [XmlRoot("RequestorID")]
    public class ID
    {
      [XmlAttributeAttribute("ID")]
      public string sSystemId { get; set; }
    }

    [Serializable()]
    [XmlRoot("HotelReadRequest")]
    public class HotelReadRequest
    {
      [XmlAttributeAttribute("HotelCode")]
      public string sHotelId { get; set; }

      [XmlElement("SelectionCriteria")]
      public SelectionCriteria SelectionCriteria { get; set; }

      public HotelReadRequest()
      {
        SelectionCriteria = new SelectionCriteria();
      }
    }

    [Serializable()]
    [XmlRoot("SelectionCriteria")]
    public class SelectionCriteria
    {
      [XmlAttributeAttribute("SelectionType")]
      public string sSelectionType { get; set; }
    }
  }
}
