/*
 * Holds the data shapes for a payment checkout exchange: requests that start a payment, list
 * payment methods or submit follow-up details, and the responses parsed back. No type has logic or
 * shared state, and every member is an auto-property, so all behaviour comes from how
 * Newtonsoft.Json maps names. Most classes use lower-camel property names that equal the JSON
 * keys, and JsonProperty only for keys containing dots. The classes from PaymentMethodsRequest
 * through PaymentCompletionDetails use PascalCase properties with DataMember attributes that carry
 * the lower-camel wire names. Types are reused across messages: PaymentMethod, Address,
 * BrowserInfo and RiskData appear in both PaymentsRequest and PaymentData.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace IxneDex.BusinessLayer.IBE.V5.Konfiguration
{
    /// <summary>
    /// The types are nested, so code outside must qualify them, as in
    /// AdyenHelperModels.PaymentsRequest. Inside this class the nested Action type hides
    /// System.Action, so a delegate there must be written with its full name.
    /// </summary>
    public class AdyenHelperModels
    {
        /// <summary>
        /// Outgoing request to start a payment, assembled from the nested types below. Any
        /// reference member left unset stays null, and so does any string.
        /// </summary>
        public class PaymentsRequest
        {
            public PaymentAdditionalData additionalData { get; set; }
            /// <summary>
            /// Uses PaymentPageAmount, whose value is an Int32, and not Amount, whose value is a
            /// long?; the two amount types are not interchangeable.
            /// </summary>
            public PaymentPageAmount amount { get; set; }
            public Address billingAddress { get; set; }
            public BrowserInfo browserInfo { get; set; }
            public string channel { get; set; }
            public string countryCode { get; set; }
            public string deliveryDate { get; set; }
            /// <summary>
            /// An array rather than a list, so its length is fixed once assigned; null means no
            /// line items were set.
            /// </summary>
            public LineItem[] lineItems { get; set; }
            public string merchantAccount { get; set; }
            public string origin { get; set; }
            /// <summary>
            /// On the request this is a full PaymentMethod object, while
            /// PaymentsResponse.paymentMethod is a plain string under the same key, so one type
            /// cannot be used to read both.
            /// </summary>
            public PaymentMethod paymentMethod { get; set; }
            public string reference { get; set; }
            public string returnUrl { get; set; }
            public RiskData riskData { get; set; }
            public string shopperEmail { get; set; }
            public string shopperIP { get; set; }
            public string shopperInteraction { get; set; }
            public string shopperLocale { get; set; }
            public ShopperName shopperName { get; set; }
            public string shopperReference { get; set; }
        }

        /// <summary>
        /// Name split into two strings; no field holds a middle part, unlike PersonalDetails, which
        /// has an infix.
        /// </summary>
        public class ShopperName
        {
            public string firstName { get; set; }
            public string lastName { get; set; }
        }

        /// <summary>
        /// Every field, including amountIncludingTax and quantity, is a string, so numbers are
        /// carried as text and no numeric check happens on assignment.
        /// </summary>
        public class LineItem
        {
            public string amountIncludingTax { get; set; }
            public string description { get; set; }
            public string id { get; set; }
            public string quantity { get; set; }
        }

        /// <summary>
        /// Both flags are strings rather than bools, so the values are carried exactly as text.
        /// </summary>
        public class PaymentAdditionalData
        {
            public string allow3DS2 { get; set; }
            public string executeThreeD { get; set; }
        }

        /// <summary>
        /// Amount paired with a currency string. The value is an Int32, so it tops out at
        /// 2,147,483,647 minor units; with two decimals that is 21,474,836.47 in the major unit.
        /// </summary>
        public class PaymentPageAmount
        {
            public string currency { get; set; }
            /// <summary>
            /// A non-nullable Int32, so when the JSON lacks the key it reads back as 0 instead of
            /// null.
            /// </summary>
            public Int32 value { get; set; }
        }

        /// <summary>
        /// The overall accountScore sits beside per-check results; each FraudCheckResult carries
        /// its own accountScore, checkId and name.
        /// </summary>
        public class FraudResult
        {
            public Int32 accountScore { get; set; }
            public FraudCheckResult[] results { get; set; }
        }

        public class FraudCheckResult
        {
            public Int32 accountScore { get; set; }
            public Int32 checkId { get; set; }
            public string name { get; set; }
        }

        /// <summary>
        /// Same two fields as CheckoutOrder, but with lower-camel property names and no DataMember
        /// attributes.
        /// </summary>
        public class Order
        {
            public string orderData { get; set; }
            public string pspReference { get; set; }
        }

        /// <summary>
        /// All members are strings, so any numeric or yes/no values among them are kept exactly as
        /// they came in the JSON.
        /// </summary>
        public class ThreeDS2ResponseData
        {
            public string acsChallengeMandated { get; set; }
            public string acsOperatorID { get; set; }
            public string acsReferenceNumber { get; set; }
            public string acsSignedContent { get; set; }
            public string acsTransID { get; set; }
            public string acsURL { get; set; }
            public string authenticationType { get; set; }
            public string cardHolderInfo { get; set; }
            public string cavvAlgorithm { get; set; }
            public string challengeIndicator { get; set; }
            public string dsReferenceNumber { get; set; }
            public string dsTransID { get; set; }
            public string exemptionIndicator { get; set; }
            public string messageVersion { get; set; }
            public string riskScore { get; set; }
            public string sdkEphemPubKey { get; set; }
            public string threeDSServerTransID { get; set; }
            public string transStatus { get; set; }
            public string transStatusReason { get; set; }
        }

        /// <summary>
        /// Overlaps ThreeDS2ResponseData in several names (cavvAlgorithm, dsTransID,
        /// messageVersion, transStatus and others), but they are separate types and a value in one
        /// is not copied into the other.
        /// </summary>
        public class ThreeDS2Result
        {
            public string authenticationValue { get; set; }
            public string cavvAlgorithm { get; set; }
            public string challengeCancel { get; set; }
            public string challengeIndicator { get; set; }
            public string dsTransID { get; set; }
            public string eci { get; set; }
            public string exemptionIndicator { get; set; }
            public string messageVersion { get; set; }
            public string riskScore { get; set; }
            public string threeDSServerTransID { get; set; }
            public string timestamp { get; set; }
            public string transStatus { get; set; }
            public string transStatusReason { get; set; }
            public string whiteListStatus { get; set; }
        }

        /// <summary>
        /// Parsed reply to a payment request. Every member is a reference type or a string, so any
        /// key absent from the JSON leaves that member null and callers must check before reading
        /// nested fields.
        /// </summary>
        public class PaymentsResponse
        {
            /// <summary>
            /// Resolves to the nested Action class, not System.Action; it is null unless the reply
            /// carries an action object.
            /// </summary>
            public Action action { get; set; }
            public AdditionalData additionalData { get; set; }
            public PaymentPageAmount amount { get; set; }
            public string donationToken { get; set; }
            public FraudResult fraudResult { get; set; }
            public string merchantReference { get; set; }
            public Order order { get; set; }
            public string pspReference { get; set; }
            public string refusalReason { get; set; }
            public string refusalReasonCode { get; set; }
            /// <summary>
            /// A string and not an enum, so any value the reply sends is accepted as is and
            /// comparisons must be plain string comparisons.
            /// </summary>
            public string resultCode { get; set; }
            public ThreeDS2ResponseData threeDS2ResponseData { get; set; }
            public ThreeDS2Result threeDS2Result { get; set; }
            public string threeDSPaymentData { get; set; }
            /// <summary>
            /// A string here, while the request sends a PaymentMethod object under the same key.
            /// </summary>
            public string paymentMethod { get; set; }
            public string shopperLocale { get; set; }
        }

        /// <summary>
        /// Next-step instruction with a target url and a method string beside the paymentMethodType
        /// and type strings.
        /// </summary>
        public class Action
        {
            public string paymentMethodType { get; set; }
            public string url { get; set; }
            public string method { get; set; }
            public string type { get; set; }
        }

        /// <summary>
        /// A flat bag of reply details. Keys containing dots are mapped with JsonProperty to flat
        /// properties, so "retry.attempt1.acquirer" fills retryAcquirer directly and no nested
        /// retry object is created.
        /// </summary>
        public class AdditionalData
        {
            public string acquirerAccountCode { get; set; }
            public string authorisationMid { get; set; }
            public string cvcResult { get; set; }
            public string avsResult { get; set; }
            public string authCode { get; set; }
            public string acquirerReference { get; set; }
            public string expiryDate { get; set; }
            public string avsResultRaw { get; set; }
            public string cvcResultRaw { get; set; }
            public string refusalReasonRaw { get; set; }
            public string acquirerCode { get; set; }
            public string PaymentAccountReference { get; set; }
            public string inferredRefusalReason { get; set; }
            public string networkTxreference { get; set; }
            /// <summary>
            /// The attempt-1 fields hold only the first retry attempt's values; a second attempt
            /// has a mapping only for shopperInteraction, further down.
            /// </summary>
            [JsonProperty("retry.attempt1.acquirer")]
            public string retryAcquirer { get; set; }
            [JsonProperty("retry.attempt1.acquirerAccount")]
            public string retryAcquirerAccount { get; set; }
            [JsonProperty("retry.attempt1.responseCode")]
            public string retryResponseCode { get; set; }
            [JsonProperty("retry.attempt1.rawResponse")]
            public string retryRawResponse { get; set; }
            public string cardHolderName { get; set; }
            public string cardBin { get; set; }
            public string cardSchemeCommercial { get; set; }
            public string cardPaymentMethod { get; set; }
            public string cardIssuingBank { get; set; }
            public string cardIssuingCountry { get; set; }
            public string cardIssuingCurrency { get; set; }
            public string issuerBin { get; set; }
            public string issuerCountry { get; set; }
            public string fundingSource { get; set; }
            public string payoutEligible { get; set; }
            public string fundsAvailability { get; set; }
            public string countryCode { get; set; }
            /// <summary>
            /// Again a dotted key read into a flat string; "networkToken.available" stays text even
            /// though it reads like a flag.
            /// </summary>
            [JsonProperty("networkToken.available")]
            public string networkTokenAvailable { get; set; }
            [JsonProperty("networkToken.bin")]
            public string networkTokenBin { get; set; }
            [JsonProperty("networkToken.tokenSummary")]
            public string networkTokenSummary { get; set; }
            [JsonProperty("latestCard.bin")]
            public string latestCardBin { get; set; }
            [JsonProperty("latestCard.summary")]
            public string latestCardSummary { get; set; }
            [JsonProperty("latestCard.expiryDate")]
            public string latestCardExpiryDate { get; set; }
            public string cardSummary { get; set; }
            public string isCardCommercial { get; set; }
            public string paymentMethodVariant { get; set; }
            public string paymentMethod { get; set; }
            public string coBrandedWith { get; set; }
            public string tokenTxVariant { get; set; }
            public string untokenisedCardSummary { get; set; }
            public string bankSummary { get; set; }
            /// <summary>
            /// Owner name and IBAN arrive as two dotted keys, not as a nested bank account object,
            /// so BankAccount is not used here.
            /// </summary>
            [JsonProperty("bankAccount.ownerName")]
            public string bankAccountOwner { get; set; }
            [JsonProperty("bankAccount.iban")]
            public string bankAccountIban { get; set; }
            public string cavv { get; set; }
            public string xid { get; set; }
            public string cavvAlgorithm { get; set; }
            public string eci { get; set; }
            public string dsTransID { get; set; }
            public string threeDSVersion { get; set; }
            public string threeDAuthenticatedResponse { get; set; }
            /// <summary>
            /// These four flags are nullable so that a missing key stays null instead of reading as
            /// false, which keeps "not reported" apart from "false".
            /// </summary>
            public bool? liabilityShift { get; set; }
            public bool? threeDOffered { get; set; }
            public bool? threeDAuthenticated { get; set; }
            public string challengeCancel { get; set; }
            public string fraudResultType { get; set; }
            public bool? fraudManualReview { get; set; }
            public string authorisedAmountCurrency { get; set; }
            public string authorisedAmountValue { get; set; }
            [JsonProperty("recurring.shopperReference")]
            public string recurringShopperReference { get; set; }
            [JsonProperty("recurring.recurringDetailReference")]
            public string recurringDetailReference { get; set; }
            public string realtimeAccountUpdaterStatus { get; set; }
            /// <summary>
            /// The JSON key "realtime.contractTypes" feeds a property named recurringType; code
            /// that searches by property name will not find the key's own wording.
            /// </summary>
            [JsonProperty("realtime.contractTypes")]
            public string recurringType { get; set; }
            [JsonProperty("recurring.firstPspReference")]
            public string recurringPspReference { get; set; }
            [JsonProperty("retry.attempt1.shopperInteraction")]
            public string retry1ShopperInteraction { get; set; }
            [JsonProperty("retry.attempt2.shopperInteraction")]
            public string retry2ShopperInteraction { get; set; }
            public string merchantReference { get; set; }
            public string alias { get; set; }
            public string aliasType { get; set; }
        }

        /// <summary>
        /// Holds a subset of PaymentsRequest's members with the same types (PaymentMethod,
        /// BrowserInfo, Address, RiskData), so those values can be assigned across without
        /// conversion.
        /// </summary>
        public class PaymentData
        {
            public PaymentMethod paymentMethod { get; set; }
            public BrowserInfo browserInfo { get; set; }
            public Address billingAddress { get; set; }
            /// <summary>
            /// Nullable flag that also appears on PaymentMethod; the two are separate fields and
            /// setting one does not set the other.
            /// </summary>
            public bool? clientStateDataIndicator { get; set; }
            public RiskData riskData { get; set; }
        }

        /// <summary>
        /// fraudOffset is a plain Int32, so it defaults to 0 when absent.
        /// </summary>
        public class RiskData
        {
            public string clientData { get; set; }
            /// <summary>
            /// Being non-nullable, an offset of 0 and a missing offset read back the same.
            /// </summary>
            public Int32 fraudOffset { get; set; }
        }

        /// <summary>
        /// Browser details sent alongside the request. The Int32 and bool fields cannot be null, so
        /// an unset colorDepth, screenHeight, screenWidth or timeZoneOffset reads as 0 and an unset
        /// flag as false.
        /// </summary>
        public class BrowserInfo
        {
            public string acceptHeader { get; set; }
            public Int32 colorDepth { get; set; }
            public bool javaEnabled { get; set; }
            public bool javaScriptEnabled { get; set; }
            public string language { get; set; }
            public Int32 screenHeight { get; set; }
            public Int32 screenWidth { get; set; }
            public Int32 timeZoneOffset { get; set; }
            public string userAgent { get; set; }
        }

        /// <summary>
        /// One class covers several payment kinds. The fields for the kind in use are filled and
        /// the rest stay null, except storeDetails, which is a plain bool and so always has a
        /// value.
        /// </summary>
        public class PaymentMethod
        {
            public string type { get; set; }
            public string encryptedCardNumber { get; set; }
            public string encryptedExpiryMonth { get; set; }
            public string encryptedExpiryYear { get; set; }
            public string encryptedSecurityCode { get; set; }
            public string holderName { get; set; }
            public PersonalDetails personalDetails { get; set; }
            /// <summary>
            /// Dotted key mapped to a flat property, like SepaIbanNumber below.
            /// </summary>
            [JsonProperty("sepa.ownerName")]
            public string SepaOwnerName { get; set; }
            public string issuer { get; set; }
            /// <summary>
            /// Non-nullable, so leaving it unset still yields false in the object.
            /// </summary>
            public bool storeDetails { get; set; }
            public string storedPaymentMethodId { get; set; }
            public string recurringDetailReference { get; set; }
            public Address deliveryAddress { get; set; }
            public Address billingAddress { get; set; }
            public BankAccount bankAccount { get; set; }
            public string installmentConfigurationKey { get; set; }
            public string cvc { get; set; }
            public string expiryYear { get; set; }
            public string expiryMonth { get; set; }
            public string number { get; set; }
            [JsonProperty("sepa.ibanNumber")]
            public string SepaIbanNumber { get; set; }
            public string subtype { get; set; }
            public bool? clientStateDataIndicator { get; set; }
        }

        /// <summary>
        /// Contact and identity fields for the shopper, all strings, including dateOfBirth, which
        /// is held as text.
        /// </summary>
        public class PersonalDetails
        {
            public string firstName { get; set; }
            public string infix { get; set; }
            public string lastName { get; set; }
            public string dateOfBirth { get; set; }
            public string telephoneNumber { get; set; }
            public string socialSecurityNumber { get; set; }
            public string shopperEmail { get; set; }
        }

        /// <summary>
        /// Postal address reused for billing and delivery; every part is a string, including
        /// houseNumberOrName.
        /// </summary>
        public class Address
        {
            public string city { get; set; }
            public string country { get; set; }
            public string houseNumberOrName { get; set; }
            public string postalCode { get; set; }
            public string stateOrProvince { get; set; }
            public string street { get; set; }
        }

        /// <summary>
        /// Bank details as strings. This type is only reachable through PaymentMethod.bankAccount,
        /// not through AdditionalData.
        /// </summary>
        public class BankAccount
        {
            public string bankAccountNumber { get; set; }
            public string bankCity { get; set; }
            public string bankLocationId { get; set; }
            public string bankName { get; set; }
            public string bic { get; set; }
            public string countryCode { get; set; }
            public string iban { get; set; }
            public string ownerName { get; set; }
            public string taxId { get; set; }
        }

        /// <summary>
        /// Request for the list of payment methods. Allowed and blocked method names are separate
        /// lists, and the Amount type here holds a long? value, unlike the Int32 in
        /// PaymentPageAmount.
        /// </summary>
        public class PaymentMethodsRequest
        {
            /// <summary>
            /// The name of the channel.
            /// </summary>
            /// <value>The name of the channel.</value>
            [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
            public enum ChannelEnum
            {
                /// <summary>
                /// Members start at 1, so default(ChannelEnum), 0, has no name; Channel is
                /// nullable, so an unset channel is null rather than 0.
                /// </summary>
                IOS = 1,

                Android = 2,

                Web = 3

            }

            /// <summary>
            /// Nullable, so leaving it unset is distinct from an explicit false.
            /// </summary>
            [DataMember(Name = "splitCardFundingSources", EmitDefaultValue = false)]
            public bool? SplitCardFundingSources { get; set; }
            /// <summary>
            /// Gets or Sets ShopperReference
            /// </summary>
            [DataMember(Name = "shopperReference", EmitDefaultValue = false)]
            public string ShopperReference { get; set; }
            /// <summary>
            /// Gets or Sets ShopperLocale
            /// </summary>
            [DataMember(Name = "shopperLocale", EmitDefaultValue = false)]
            public string ShopperLocale { get; set; }
            /// <summary>
            /// Gets or Sets Order
            /// </summary>
            [DataMember(Name = "order", EmitDefaultValue = false)]
            public CheckoutOrder Order { get; set; }
            /// <summary>
            /// Gets or Sets MerchantAccount
            /// </summary>
            [DataMember(Name = "merchantAccount", EmitDefaultValue = false)]
            public string MerchantAccount { get; set; }
            /// <summary>
            /// Gets or Sets CountryCode
            /// </summary>
            [DataMember(Name = "countryCode", EmitDefaultValue = false)]
            public string CountryCode { get; set; }
            /// <summary>
            /// Gets or Sets BlockedPaymentMethods
            /// </summary>
            [DataMember(Name = "blockedPaymentMethods", EmitDefaultValue = false)]
            public List<string> BlockedPaymentMethods { get; set; }
            /// <summary>
            /// Gets or Sets Store
            /// </summary>
            [DataMember(Name = "store", EmitDefaultValue = false)]
            public string Store { get; set; }
            /// <summary>
            /// Gets or Sets Amount
            /// </summary>
            [DataMember(Name = "amount", EmitDefaultValue = false)]
            public Amount Amount { get; set; }
            /// <summary>
            /// Gets or Sets AdditionalData
            /// </summary>
            [DataMember(Name = "additionalData", EmitDefaultValue = false)]
            public Dictionary<string, string> AdditionalData { get; set; }
            /// <summary>
            /// The name of the channel.
            /// </summary>
            /// <value>The name of the channel.</value>
            [DataMember(Name = "channel", EmitDefaultValue = false)]
            public ChannelEnum? Channel { get; set; }
            /// <summary>
            /// Gets or Sets AllowedPaymentMethods
            /// </summary>
            [DataMember(Name = "allowedPaymentMethods", EmitDefaultValue = false)]
            public List<string> AllowedPaymentMethods { get; set; }
        }

        /// <summary>
        /// PascalCase counterpart of the Order class above, with the same two string fields.
        /// </summary>
        public class CheckoutOrder
        {
            /// <summary>
            /// Encoded order data.
            /// </summary>
            /// <value>Encoded order data.</value>
            [DataMember(Name = "orderData", EmitDefaultValue = false)]
            public string OrderData { get; set; }
            /// <summary>
            /// Gets or Sets PspReference
            /// </summary>
            [DataMember(Name = "pspReference", EmitDefaultValue = false)]
            public string PspReference { get; set; }
        }

        /// <summary>
        /// Nullable long value, unlike PaymentPageAmount's Int32, so amounts above the Int32 range
        /// fit and an unset value stays null.
        /// </summary>
        public class Amount
        {
            /// <summary>
            /// Three-character [ISO currency code](https://docs.adyen.com/development-resources/currency-codes).
            /// </summary>
            /// <value>Three-character [ISO currency code](https://docs.adyen.com/development-resources/currency-codes).</value>
            [DataMember(Name = "currency", EmitDefaultValue = false)]
            public string Currency { get; set; }
            /// <summary>
            /// Value of the amount in minor units. Do not use decimals, even if the currency supports it. For example, to authorise €20.00, you should set this to 2000 (so 20 euros + 0 cents).
            /// </summary>
            /// <value>Value of the amount in minor units. Do not use decimals, even if the currency supports it. For example, to authorise €20.00, you should set this to 2000 (so 20 euros + 0 cents).</value>
            [DataMember(Name = "value", EmitDefaultValue = false)]
            public long? Value { get; set; }
        }

        /// <summary>
        /// Follow-up request sent after a payment step. Details holds the completion values, and
        /// PaymentData is a plain string rather than the PaymentData class.
        /// </summary>
        public class PaymentsDetailsRequest
        {
            /// <summary>
            /// Gets or Sets Details
            /// </summary>
            [DataMember(Name = "details", EmitDefaultValue = false)]
            public PaymentCompletionDetails Details { get; set; }
            /// <summary>
            /// Gets or Sets PaymentData
            /// </summary>
            [DataMember(Name = "paymentData", EmitDefaultValue = false)]
            public string PaymentData { get; set; }
            /// <summary>
            /// A boolean value indicating whether the transaction is only used for 3DS2 authentication.
            /// </summary>
            /// <value>A boolean value indicating whether the transaction is only used for 3DS2 authentication.</value>
            [DataMember(Name = "threeDSAuthenticationOnly", EmitDefaultValue = false)]
            public bool? ThreeDSAuthenticationOnly { get; set; }
        }

        /// <summary>
        /// Every member is a nullable string, so only the fields that apply to a given completion
        /// step need to be set. DataMember names such as "threeds2.challengeResult" and
        /// "cupsecureplus.smscode" contain dots and are written as single flat keys.
        /// </summary>
        public class PaymentCompletionDetails
        {
            /// <summary>
            /// Gets or Sets ThreeDSResult
            /// </summary>
            [DataMember(Name = "threeDSResult", EmitDefaultValue = false)]
            public string ThreeDSResult { get; set; }
            /// <summary>
            /// Gets or Sets RedirectResult
            /// </summary>
            [DataMember(Name = "redirectResult", EmitDefaultValue = false)]
            public string RedirectResult { get; set; }
            /// <summary>
            /// Gets or Sets PaymentStatus
            /// </summary>
            [DataMember(Name = "paymentStatus", EmitDefaultValue = false)]
            public string PaymentStatus { get; set; }
            /// <summary>
            /// Gets or Sets PaymentID
            /// </summary>
            [DataMember(Name = "paymentID", EmitDefaultValue = false)]
            public string PaymentID { get; set; }
            /// <summary>
            /// Gets or Sets Payload
            /// </summary>
            [DataMember(Name = "payload", EmitDefaultValue = false)]
            public string Payload { get; set; }
            /// <summary>
            /// Gets or Sets PayerID
            /// </summary>
            [DataMember(Name = "payerID", EmitDefaultValue = false)]
            public string PayerID { get; set; }
            /// <summary>
            /// Gets or Sets OrderID
            /// </summary>
            [DataMember(Name = "orderID", EmitDefaultValue = false)]
            public string OrderID { get; set; }
            /// <summary>
            /// Gets or Sets OneTimePasscode
            /// </summary>
            [DataMember(Name = "oneTimePasscode", EmitDefaultValue = false)]
            public string OneTimePasscode { get; set; }
            /// <summary>
            /// Gets or Sets FacilitatorAccessToken
            /// </summary>
            [DataMember(Name = "facilitatorAccessToken", EmitDefaultValue = false)]
            public string FacilitatorAccessToken { get; set; }
            /// <summary>
            /// Gets or Sets CupsecureplusSmscode
            /// </summary>
            [DataMember(Name = "cupsecureplus.smscode", EmitDefaultValue = false)]
            public string CupsecureplusSmscode { get; set; }
            /// <summary>
            /// Gets or Sets BillingToken
            /// </summary>
            [DataMember(Name = "billingToken", EmitDefaultValue = false)]
            public string BillingToken { get; set; }
            /// <summary>
            /// Gets or Sets PaRes
            /// </summary>
            [DataMember(Name = "PaRes", EmitDefaultValue = false)]
            public string PaRes { get; set; }
            /// <summary>
            /// Gets or Sets PaReq
            /// </summary>
            [DataMember(Name = "PaReq", EmitDefaultValue = false)]
            public string PaReq { get; set; }
            /// <summary>
            /// Gets or Sets MD
            /// </summary>
            [DataMember(Name = "MD", EmitDefaultValue = false)]
            public string MD { get; set; }
            /// <summary>
            /// Gets or Sets ThreeDS2ChallengeResult
            /// </summary>
            [DataMember(Name = "threeds2.challengeResult", EmitDefaultValue = false)]
            public string Threeds2ChallengeResult { get; set; }
            /// <summary>
            /// Contains the device fingerprint.
            /// </summary>
            /// <value>Contains the device fingerprint.</value>
            [DataMember(Name = "threeds2.fingerprint", EmitDefaultValue = false)]
            public string Threeds2Fingerprint { get; set; }
        }
        /// <summary>
        /// Its two strings match the wire names redirectResult and threeDSResult in
        /// PaymentCompletionDetails, so its values can be copied into a PaymentsDetailsRequest's
        /// Details.
        /// </summary>
        public class AdyenRedirect
        {
            public string redirectResult { get; set; }
            public string threeDSResult { get; set; }
        }

        /// <summary>
        /// Same shape as PaymentsDetailsRequest (details plus paymentData) but with lower-camel
        /// names and a different details type.
        /// </summary>
        public class PaymentAdditionalDataResponse
        {
            public PaymentAdditionalDataDetails details { get; set; }
            public string paymentData { get; set; }
        }

        /// <summary>
        /// Details values as strings, except accelerated, which is a nullable bool so that "not
        /// sent" stays null.
        /// </summary>
        public class PaymentAdditionalDataDetails
        {
            public string threeDSResult { get; set; }
            public bool? accelerated { get; set; }
            public string orderID { get; set; }
            public string payerID { get; set; }
            public string paymentID { get; set; }
            public string billingToken { get; set; }
            public string facilitatorAccessToken { get; set; }
            public string paymentSource { get; set; }
        }
        /// <summary>
        /// Flattened summary of a payment outcome. Amount and the expiry parts are strings rather
        /// than numbers, so they carry no range check.
        /// </summary>
        public class PaymentResponse
        {
            /// <summary>
            /// A plain bool that defaults to false, so an object that is never filled in reads as a
            /// failure.
            /// </summary>
            public bool Success { get; set; }
            public string Card { get; set; }
            public string Amount { get; set; }
            public string Currency { get; set; }
            public string ResultCode { get; set; }
            public string CardHolder { get; set; }
            public string ValidMonth { get; set; }
            public string ValidYear { get; set; }
        }
    }
}
