/*
 * Defines the XML shapes for four messages: an order query, its response, a set-value request and
 * a reversal request, all for use with XmlSerializer. Each message class is a root element. Its
 * TimeStamp, Version and Target are XML attributes, and its parts are child elements. Each child
 * is a small class that carries one string attribute. Every value is held as a string, so the code
 * that fills or reads these objects must format and parse timestamps, amounts and states itself.
 */
using System;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.IBE.V5.Konfiguration
{
    [Serializable]
    [XmlRoot("OrderRQ")]
    public class OrderRQ
    {
        /// <summary>
        /// Creating both child objects here lets callers set OrderID.sId and CustomerID.sId
        /// directly. XmlSerializer leaves out null members, so this also makes both elements appear
        /// in the serialized request even when their IDs stay unset.
        /// </summary>
        public OrderRQ()
        {
            OrderID = new OrderID();
            CustomerID = new CustomerID();
        }

        [XmlAttribute("TimeStamp")]
        public String sTimeStamp { get; set; }

        [XmlAttribute("Version")]
        public String sVersion { get; set; }

        [XmlAttribute("Target")]
        public String sTarget { get; set; }

        [XmlElement("OrderID")]
        public OrderID OrderID { get; set; }

        [XmlElement("CustomerID")]
        public CustomerID CustomerID { get; set; }
    }

    /// <summary>
    /// OrderID and CustomerID are reused across the messages here. The element name in the XML
    /// comes from the XmlElement attribute on the property that holds them, so the same type is
    /// written as OrderID in one message and ReversalID in another.
    /// </summary>
    [Serializable]
    [XmlRoot("OrderID")]
    public class OrderID
    {
        [XmlAttribute("ID")]
        public String sId { get; set; }
    }

    [Serializable]
    [XmlRoot("CustomerID")]
    public class CustomerID
    {
        [XmlAttribute("ID")]
        public String sId { get; set; }
    }

    /// <summary>
    /// OrderRS has no constructor, so after deserialization any child element missing from the XML
    /// stays null and must be checked before its attribute is read.
    /// </summary>
    [Serializable]
    [XmlRoot("OrderRS")]
    public class OrderRS
    {
        [XmlAttribute("TimeStamp")]
        public String sTimeStamp { get; set; }

        [XmlAttribute("Version")]
        public String sVersion { get; set; }

        [XmlAttribute("Target")]
        public String sTarget { get; set; }

        [XmlElement("OrderID")]
        public OrderID OrderID { get; set; }

        [XmlElement("OrderValue")]
        public OrderValue OrderValue { get; set; }

        [XmlElement("OrderValueRedeemed")]
        public OrderValueRedeemed OrderValueRedeemed { get; set; }

        [XmlElement("OrderRedeemingState")]
        public OrderRedeemingState OrderRedeemingState { get; set; }

        [XmlElement("OrderPaymentState")]
        public OrderPaymentState OrderPaymentState { get; set; }

        [XmlElement("OrderCancellationState")]
        public OrderCancellationState OrderCancellationState { get; set; }
    }

    [Serializable]
    [XmlRoot("OrderValue")]
    public class OrderValue
    {
        [XmlAttribute("Value")]
        public String sValue { get; set; }
    }

    [Serializable]
    [XmlRoot("OrderValueRedeemed")]
    public class OrderValueRedeemed
    {
        [XmlAttribute("ValueRedeemed")]
        public String sValueRedeemed { get; set; }
    }

    [Serializable]
    [XmlRoot("OrderRedeemingState")]
    public class OrderRedeemingState
    {
        [XmlAttribute("RedeemingState")]
        public String sRedeemingState { get; set; }
    }

    [Serializable]
    [XmlRoot("OrderPaymentState")]
    public class OrderPaymentState
    {
        [XmlAttribute("PaymentState")]
        public String sPaymentState { get; set; }
    }

    [Serializable]
    [XmlRoot("OrderCancellationState")]
    public class OrderCancellationState
    {
        [XmlAttribute("CancellationState")]
        public String sCancellationState { get; set; }
    }

    [Serializable]
    [XmlRoot("SetValueRQ")]
    public class SetValueRQ
    {
        public SetValueRQ()
        {
            OrderID = new OrderID();
            CustomerID = new CustomerID();
            OrderValue = new OrderValue();
        }

        [XmlAttribute("TimeStamp")]
        public String sTimeStamp { get; set; }

        [XmlAttribute("Version")]
        public String sVersion { get; set; }

        [XmlAttribute("Target")]
        public String sTarget { get; set; }

        [XmlElement("OrderID")]
        public OrderID OrderID { get; set; }

        [XmlElement("CustomerID")]
        public CustomerID CustomerID { get; set; }

        [XmlElement("OrderValue")]
        public OrderValue OrderValue { get; set; }
    }
    /// <summary>
    /// ReversalRQ carries the same three parts as SetValueRQ, with the same types, but under the
    /// element names ReversalID, ReversalCustomerID and ReversalValue.
    /// </summary>
    [Serializable]
    [XmlRoot("ReversalRQ")]
    public class ReversalRQ
    {
        public ReversalRQ()
        {
            ReversalID = new OrderID();
            ReversalCustomerID = new CustomerID();
            ReversalValue = new OrderValue();
        }

        [XmlAttribute("TimeStamp")]
        public String sTimeStamp { get; set; }

        [XmlAttribute("Version")]
        public String sVersion { get; set; }

        [XmlAttribute("Target")]
        public String sTarget { get; set; }

        [XmlElement("ReversalID")]
        public OrderID ReversalID { get; set; }

        [XmlElement("ReversalCustomerID")]
        public CustomerID ReversalCustomerID { get; set; }

        [XmlElement("ReversalValue")]
        public OrderValue ReversalValue { get; set; }
    }
}
