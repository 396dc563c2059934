/*
 * Describes the XML layout of the rate-plan response and of its error variant, which XmlSerializer
 * uses to write the reply. AntwortRaten carries the header, an optional Success marker, a list of
 * RatePlan entries and optional TPA_Extensions. Each RatePlan nests a description, a fee, booking
 * rules with payment and cancellation terms, and the sellable room products. AntwortRatenError
 * uses the same root name but holds only a header and an Errors list. Int, bool and double
 * attributes are always written, so unset ones appear as 0 or false, while null reference members
 * are left out.
 */
using System;
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Smarthotel
{
    /// <summary>
    /// Only groups the nested response types, which callers reach as
    /// OTA_HotelRatePlanRS.AntwortRaten and so on.
    /// </summary>
    public class OTA_HotelRatePlanRS
    {
        #region Klassen
        /////////////////////////////////
        // OTA_HotelRatePlanRS Klasse//
        ///////////////////////////////
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("OTA_HotelRatePlanRS")]
        public class AntwortRaten
        {
            public AntwortRaten()
            {
                // An empty starting list means a response without plans still writes an empty
                // RatePlans wrapper instead of leaving it out.
                this.RatePlans = new System.Collections.Generic.List<RatePlan>();
            }

            /// <summary>
            /// Typed as object and used only as a presence marker: null leaves the element out, and
            /// Get_Raten assigns a plain object so that the element is written.
            /// </summary>
            [System.Xml.Serialization.XmlElement("Success")]
            public object Success { get; set; }

            [System.Xml.Serialization.XmlArray("RatePlans")]
            [System.Xml.Serialization.XmlArrayItem(ElementName = "RatePlan", Type = typeof(RatePlan))]
            public System.Collections.Generic.List<RatePlan> RatePlans { get; set; }

            /// <summary>
            /// The constructor does not create this branch, so the element is left out unless a
            /// caller assigns it.
            /// </summary>
            [System.Xml.Serialization.XmlElement("TPA_Extensions")]
            public TPA_Extensions TPA_Extensions { get; set; }

            [System.Xml.Serialization.XmlAttribute("EchoToken")]
            public string EchoToken { get; set; }

            [System.Xml.Serialization.XmlAttribute("PrimaryLangID")]
            public string PrimaryLangID { get; set; }

            [System.Xml.Serialization.XmlAttribute("Target")]
            public string Target { get; set; }

            /// <summary>
            /// TimeStamp is a preformatted string, so the caller decides its format.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("TimeStamp")]
            public string TimeStamp { get; set; }

            [System.Xml.Serialization.XmlAttribute("Version")]
            public string Version { get; set; }
        }

        #region Item
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("RatePlan")]
        public class RatePlan
        {
            public RatePlan()
            {
                // Only SellableProducts and Description are created up front; HotelRef,
                // RatePlanLevelFee and BookingRules stay null and are left out unless assigned.
                SellableProducts = new System.Collections.Generic.List<SellableProduct>();
                Description = new Description();
            }

            [System.Xml.Serialization.XmlElement("HotelRef")]
            public HotelRef HotelRef { get; set; }

            [System.Xml.Serialization.XmlElement("Description")]
            public Description Description { get; set; }

            [System.Xml.Serialization.XmlElement("RatePlanLevelFee")]
            public RatePlanLevelFee RatePlanLevelFee { get; set; }

            [System.Xml.Serialization.XmlArray("BookingRules")]
            [System.Xml.Serialization.XmlArrayItem(ElementName = "BookingRule", Type = typeof(BookingRule))]
            public System.Collections.Generic.List<BookingRule> BookingRules { get; set; }

            [System.Xml.Serialization.XmlArray("SellableProducts")]
            [System.Xml.Serialization.XmlArrayItem(ElementName = "SellableProduct", Type = typeof(SellableProduct))]
            public System.Collections.Generic.List<SellableProduct> SellableProducts { get; set; }

            /// <summary>
            /// Both codes are int attributes and are written even when unset, so a plan built only
            /// with RatePlanCode = 1 still writes DestinationSystemsCode="0".
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("RatePlanCode")]
            public int RatePlanCode { get; set; }

            [System.Xml.Serialization.XmlAttribute("DestinationSystemsCode")]
            public int DestinationSystemsCode { get; set; }
        }
        #endregion

        #region Item
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("HotelRef")]
        public class HotelRef
        {
            [System.Xml.Serialization.XmlAttribute("HotelCode")]
            public string HotelCode { get; set; }
        }
        #endregion

        #region Item
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("Description")]
        public class Description
        {
            /// <summary>
            /// Here Text is a child element, whereas in RatePlanGroup_Description the text is the
            /// element content.
            /// </summary>
            [System.Xml.Serialization.XmlElement("Text")]
            public string Text { get; set; }

            [System.Xml.Serialization.XmlAttribute("Name")]
            public string Name { get; set; }
        }
        #endregion

        #region Item
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("RatePlanLevelFee")]
        public class RatePlanLevelFee
        {
            public RatePlanLevelFee()
            {
                // Because Fee is created up front, a RatePlanLevelFee always writes a Fee child,
                // with MealPlanCode 0 unless it is set.
                Fee = new Fee();
            }

            [System.Xml.Serialization.XmlElement("Fee")]
            public Fee Fee { get; set; }
        }
        #endregion

        #region Item
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("Fee")]
        public class Fee
        {
            [System.Xml.Serialization.XmlAttribute("MealPlanCode")]
            public int MealPlanCode { get; set; }
        }
        #endregion

        #region Item
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("BookingRule")]
        public class BookingRule
        {
            public BookingRule()
            {
                // Both children are created up front, so a serialized BookingRule always contains
                // CancelPenalties and RequiredPaymts.
                RequiredPaymts = new RequiredPaymts();
                CancelPenalties = new CancelPenalties();
            }

            [System.Xml.Serialization.XmlElement("CancelPenalties")]
            public CancelPenalties CancelPenalties { get; set; }

            [System.Xml.Serialization.XmlElement("RequiredPaymts")]
            public RequiredPaymts RequiredPaymts { get; set; }

            /// <summary>
            /// This int attribute is written as 0 when it is not set.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("MaxAdvancedBookingOffset")]
            public int MaxAdvancedBookingOffset { get; set; }
        }
        #endregion

        #region Item
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("RequiredPaymts")]
        public class RequiredPaymts
        {
            public RequiredPaymts()
            {
                GuaranteePayment = new GuaranteePayment();
            }

            /// <summary>
            /// No XmlElement attribute is given, so the element is named after the property,
            /// GuaranteePayment.
            /// </summary>
            public GuaranteePayment GuaranteePayment { get; set; }
        }
        #endregion

        #region Item
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("GuaranteePayment")]
        public class GuaranteePayment
        {
            public GuaranteePayment()
            {
                AmountPercent = new AmountPercent();
            }

            /// <summary>
            /// The element name likewise defaults to the property name AmountPercent, and this
            /// payment variant carries only Percent.
            /// </summary>
            public AmountPercent AmountPercent { get; set; }
        }
        #endregion

        #region Item
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("AmountPercent")]
        public class AmountPercent
        {
            /// <summary>
            /// The double is written in invariant numeric form, for example 50 or 12.5.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("Percent")]
            public Double Percent { get; set; }
        }
        #endregion

        #region Item
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("CancelPenalties")]
        public class CancelPenalties
        {
            public CancelPenalties()
            {
                // Without XmlArray, each list item is written as a CancelPenalty element directly
                // inside CancelPenalties, with no extra wrapper.
                CancelPenalty = new System.Collections.Generic.List<CancelPenalty>();
            }
            [System.Xml.Serialization.XmlElement("CancelPenalty")]
            public System.Collections.Generic.List<CancelPenalty> CancelPenalty { get; set; }

            /// <summary>
            /// Bool attributes are written as true or false, and false appears even when the value
            /// is never set.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("CancelPolicyIndicator")]
            public bool CancelPolicyIndicator { get; set; }
        }
        #endregion

        #region Item
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("CancelPenalty")]
        public class CancelPenalty
        {
            public CancelPenalty()
            {
                // All three children are created up front, so every CancelPenalty writes Deadline,
                // PenaltyDescription and AmountPercent, with empty or zero values where nothing is
                // set.
                Deadline = new Deadline();
                PenaltyDescription = new PenaltyDescription();
                AmountPercent = new CancelPenalty_AmountPercent();
            }

            [System.Xml.Serialization.XmlElement("Deadline")]
            public Deadline Deadline { get; set; }

            [System.Xml.Serialization.XmlElement("PenaltyDescription")]
            public PenaltyDescription PenaltyDescription { get; set; }

            /// <summary>
            /// The element is named AmountPercent, but its type CancelPenalty_AmountPercent adds
            /// ApplyAs, NmbrOfNights and BasisType to Percent.
            /// </summary>
            [System.Xml.Serialization.XmlElement("AmountPercent")]
            public CancelPenalty_AmountPercent AmountPercent { get; set; }

            [System.Xml.Serialization.XmlAttribute("NonRefundable")]
            public bool NonRefundable { get; set; }

            [System.Xml.Serialization.XmlAttribute("PolicyCode")]
            public int PolicyCode { get; set; }
        }
        #endregion

        #region Item
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("Deadline")]
        public class Deadline
        {
            /// <summary>
            /// The deadline fields are plain strings, and null ones are left out, while
            /// OffsetUnitMultiplier, as an int, is always written.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("AbsoluteDeadline")]
            public string AbsoluteDeadline { get; set; }

            [System.Xml.Serialization.XmlAttribute("OffsetDropTime")]
            public string OffsetDropTime { get; set; }

            [System.Xml.Serialization.XmlAttribute("OffsetTimeUnit")]
            public string OffsetTimeUnit { get; set; }

            [System.Xml.Serialization.XmlAttribute("OffsetUnitMultiplier")]
            public int OffsetUnitMultiplier { get; set; }
        }
        #endregion

        #region Item
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("PenaltyDescription")]
        public class PenaltyDescription
        {
            /// <summary>
            /// The description text becomes the element content rather than an attribute.
            /// </summary>
            [System.Xml.Serialization.XmlText()]
            public string Text { get; set; }
        }
        #endregion

        #region Item
        /// <summary>
        /// The XmlRoot name repeats that of AmountPercent, but when the type is used as a property
        /// its element name comes from the XmlElement on CancelPenalty.AmountPercent.
        /// </summary>
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("AmountPercent")]
        public class CancelPenalty_AmountPercent
        {
            [System.Xml.Serialization.XmlAttribute("ApplyAs")]
            public string ApplyAs { get; set; }

            [System.Xml.Serialization.XmlAttribute("NmbrOfNights")]
            public int NmbrOfNights { get; set; }

            [System.Xml.Serialization.XmlAttribute("Percent")]
            public Double Percent { get; set; }

            [System.Xml.Serialization.XmlAttribute("BasisType")]
            public string BasisType { get; set; }
        }
        #endregion

        #region Item
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("SellableProduct")]
        public class SellableProduct
        {
            /// <summary>
            /// Get_Kategorien adds one SellableProduct per category row, carrying the mapped
            /// integer code.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("InvTypeCode")]
            public int InvTypeCode { get; set; }
        }
        #endregion

        #region Item
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("TPA_Extensions")]
        public class TPA_Extensions
        {
            public TPA_Extensions()
            {
                // Both lists start empty, so an assigned TPA_Extensions writes empty RatePlans and
                // RatePlanGroups wrappers.
                RatePlans = new System.Collections.Generic.List<TPA_Extensions_RatePlan>();
                RatePlanGroups = new System.Collections.Generic.List<RatePlanGroup>();
            }

            /// <summary>
            /// These items use TPA_Extensions_RatePlan, which carries ordering and type attributes
            /// rather than the full RatePlan of the main list.
            /// </summary>
            [System.Xml.Serialization.XmlArray("RatePlans")]
            [System.Xml.Serialization.XmlArrayItem(ElementName = "RatePlan", Type = typeof(TPA_Extensions_RatePlan))]
            public System.Collections.Generic.List<TPA_Extensions_RatePlan> RatePlans { get; set; }

            [System.Xml.Serialization.XmlArray("RatePlanGroups")]
            [System.Xml.Serialization.XmlArrayItem(ElementName = "RatePlanGroup", Type = typeof(RatePlanGroup))]
            public System.Collections.Generic.List<RatePlanGroup> RatePlanGroups { get; set; }
        }
        #endregion

        #region Item
        /// <summary>
        /// Shares the XmlRoot name RatePlan with RatePlan; inside TPA_Extensions the element name
        /// comes from the XmlArrayItem instead.
        /// </summary>
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("RatePlan")]
        public class TPA_Extensions_RatePlan
        {
            [System.Xml.Serialization.XmlAttribute("RatePlanCode")]
            public int RatePlanCode { get; set; }

            [System.Xml.Serialization.XmlAttribute("RatePlanTypeCode")]
            public string RatePlanTypeCode { get; set; }

            [System.Xml.Serialization.XmlAttribute("Sort")]
            public int Sort { get; set; }

            [System.Xml.Serialization.XmlAttribute("IncludesTaxInd")]
            public bool IncludesTaxInd { get; set; }

            [System.Xml.Serialization.XmlAttribute("RateType")]
            public string RateType { get; set; }

            [System.Xml.Serialization.XmlAttribute("MasterRate")]
            public bool MasterRate { get; set; }

            /// <summary>
            /// Default and Threshold are int attributes and are written as 0 when unset.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("Default")]
            public int Default { get; set; }

            [System.Xml.Serialization.XmlAttribute("Threshold")]
            public int Threshold { get; set; }

            [System.Xml.Serialization.XmlAttribute("CorporateType")]
            public string CorporateType { get; set; }

            [System.Xml.Serialization.XmlAttribute("BBARTrigger")]
            public string BBARTrigger { get; set; }
        }
        #endregion

        #region Item
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("RatePlanGroup")]
        public class RatePlanGroup
        {
            public RatePlanGroup()
            {
                // Because the description is created up front, every RatePlanGroup writes a
                // Description element.
                Description = new RatePlanGroup_Description();
            }

            [System.Xml.Serialization.XmlElement("Description")]
            public RatePlanGroup_Description Description { get; set; }

            [System.Xml.Serialization.XmlAttribute("RatePlanCode")]
            public int RatePlanCode { get; set; }

            [System.Xml.Serialization.XmlAttribute("RatePlanTypeCode")]
            public string RatePlanTypeCode { get; set; }

            [System.Xml.Serialization.XmlAttribute("Sort")]
            public int Sort { get; set; }
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRoot("Description")]
        public class RatePlanGroup_Description
        {
            [System.Xml.Serialization.XmlAttribute("Name")]
            public string Name { get; set; }

            /// <summary>
            /// Here Name is an attribute and Text is the element content.
            /// </summary>
            [System.Xml.Serialization.XmlText()]
            public string Text { get; set; }
        }
        #endregion

        #endregion

        #region Fehlerantwort
        /// <summary>
        /// Uses the same root name as AntwortRaten, so a reader sees OTA_HotelRatePlanRS in either
        /// case and tells the two apart by an Errors list versus Success and RatePlans.
        /// </summary>
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("OTA_HotelRatePlanRS")]
        public class AntwortRatenError
        {
            public AntwortRatenError()
            {
                List_Error = new List<Error>();
            }

            /// <summary>
            /// The property names differ from the XML names; the attributes map sDatum, sVersion,
            /// sTarget and sSprache to TimeStamp, Version, Target and PrimaryLangID.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("TimeStamp")]
            public string sDatum { get; set; }

            [System.Xml.Serialization.XmlAttribute("Version")]
            public string sVersion { get; set; }

            [System.Xml.Serialization.XmlAttribute("Target")]
            public string sTarget { get; set; }

            [System.Xml.Serialization.XmlAttribute("PrimaryLangID")]
            public string sSprache { get; set; }

            /// <summary>
            /// Each entry is written as an Error element inside an Errors wrapper, and Create_Error
            /// adds exactly one.
            /// </summary>
            [System.Xml.Serialization.XmlArray("Errors")]
            [System.Xml.Serialization.XmlArrayItem(ElementName = "Error", Type = typeof(Error))]
            public List<Error> List_Error { get; set; }
        }
        #endregion

        #region Fehlerobjekt
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("Error")]
        public class Error
        {
            /// <summary>
            /// Type and Code are attributes and the message is the element text, so sTyp "4", sCode
            /// "175" and a message yield an Error element with Type="4", Code="175" and that
            /// message as content.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("Type")]
            public string sTyp { get; set; }

            [System.Xml.Serialization.XmlAttribute("Code")]
            public string sCode { get; set; }

            [System.Xml.Serialization.XmlText()]
            public string sText { get; set; }
        }
        #endregion
    }
}
