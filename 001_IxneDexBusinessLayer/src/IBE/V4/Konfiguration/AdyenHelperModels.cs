using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;

namespace IxneDex.BusinessLayer.IBE.V4.Konfiguration
{
    /// <summary>
    /// Acts only as a container for the nested request and response types, so outside code refers
    /// to them as AdyenHelperModels.X.
    /// </summary>
    public class AdyenHelperModels
    {
        
        #region Adyen

        /// <summary>
        /// The outgoing payment call. Property names are lowercase so that Newtonsoft's default
        /// naming writes them exactly as the provider's field names. Renaming a property changes
        /// the wire key.
        /// </summary>
        public class PaymentsRequest
        {
            public PaymentAdditionalData additionalData { get; set; }
            /// <summary>
            /// Any property left null is still written as null with default serializer settings,
            /// unless the caller's settings ignore nulls.
            /// </summary>
            public PaymentPageAmount amount { get; set; }
            public Address billingAddress { get; set; }
            public BrowserInfo browserInfo { get; set; }
            public string channel { get; set; }
            public string countryCode { get; set; }
            public string deliveryDate { get; set; }
            /// <summary>
            /// Every line item field, including the quantity and the amount including tax, is a
            /// string. The caller formats the numbers, and nothing here checks that they are
            /// numeric.
            /// </summary>
            public LineItem[] lineItems { get; set; }
            public string merchantAccount { get; set; }
            public string origin { get; set; }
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
        public class ShopperName
        {
            public string firstName { get; set; }
            public string lastName { get; set; }
        }
        public class LineItem
        {
            public string amountIncludingTax { get; set; }
            public string description { get; set; }
            public string id { get; set; }
            public string quantity { get; set; }
        }

        public class PaymentAdditionalData
        {
            /// <summary>
            /// These are strings rather than bools, so they are written exactly as set, for example
            /// "true". A null leaves the choice to the provider.
            /// </summary>
            public string allow3DS2 { get; set; }
            public string executeThreeD { get; set; }
        }
        public class PaymentPageAmount
        {
            public string currency { get; set; }
            /// <summary>
            /// This is an int, so the largest amount it can hold is 2,147,483,647. In minor units
            /// that is about 21,474,836.47 in a two-decimal currency. The Amount class uses long?
            /// instead.
            /// </summary>
            public int value { get; set; }
        }

        /// <summary>
        /// The overall score plus the individual checks that make it up. Results is null when no
        /// breakdown is returned.
        /// </summary>
        public class FraudResult
        {
            public int accountScore { get; set; }
            public FraudCheckResult[] results { get; set; }
        }

        public class FraudCheckResult
        {
            public int accountScore { get; set; }
            public int checkId { get; set; }
            public string name { get; set; }
        }

        /// <summary>
        /// Both values are opaque identifiers returned by the provider and should be passed back
        /// unchanged.
        /// </summary>
        public class Order
        {
            public string orderData { get; set; }
            public string pspReference { get; set; }
        }

        /// <summary>
        /// These are 3-D Secure 2 values returned during authentication. Every one is a string, and
        /// they are passed on without being parsed.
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
        /// The final 3-D Secure 2 outcome, with the values kept as strings.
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
        /// The raw reply from the payment call. Most parts are optional and stay null when the
        /// provider leaves them out, so check them before use.
        /// </summary>
        public class PaymentsResponse
        {
            /// <summary>
            /// Present when the shopper must take a further step, such as a redirect. Its url and
            /// method describe that step.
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
            /// The result is kept as the provider's text and is not parsed into an enum, so any new
            /// result value still deserialises.
            /// </summary>
            public string resultCode { get; set; }
            public ThreeDS2ResponseData threeDS2ResponseData { get; set; }
            public ThreeDS2Result threeDS2Result { get; set; }
            public string threeDSPaymentData { get; set; }
    
            public string paymentMethod { get; set; }
            public string shopperLocale { get; set; }
        }

        /// <summary>
        /// Describes the next step the shopper must take. Type and paymentMethodType are kept as
        /// strings exactly as received.
        /// </summary>
        public class Action
        {
            public string paymentMethodType { get; set; }
            public string url { get; set; }
            public string method { get; set; }
            public string type { get; set; }
        }

        /// <summary>
        /// All these fields are optional. Any key without a matching property is dropped during
        /// deserialisation.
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
            /// The provider returns additionalData as one flat object whose keys contain dots, such
            /// as "retry.attempt1.acquirer". JsonProperty maps those literal keys onto valid C#
            /// names. Renaming the property is harmless, but changing the attribute string stops
            /// the value from binding, and it stays null without any error.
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
            /// These are flat dotted keys, not nested objects. Keep the whole dotted string in the
            /// attribute.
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
            /// Nullable so that a flag the provider left out stays null instead of reading as
            /// false. Treat null as "unknown".
            /// </summary>
            public bool? liabilityShift { get; set; }
            public bool? threeDOffered { get; set; }
            public bool? threeDAuthenticated { get; set; }
            public string challengeCancel { get; set; }

            public string fraudResultType { get; set; }

            /// <summary>
            /// Null means the provider did not report this flag.
            /// </summary>
            public bool? fraudManualReview { get; set; }

            public string authorisedAmountCurrency { get; set; }
            public string authorisedAmountValue { get; set; }

            [JsonProperty("recurring.shopperReference")]
            public string recurringShopperReference { get; set; }

            [JsonProperty("recurring.recurringDetailReference")]
            public string recurringDetailReference { get; set; }

            public string realtimeAccountUpdaterStatus { get; set; }

            /// <summary>
            /// The wire key and the property name differ on purpose. Match on the attribute text,
            /// not on the property name.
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
        /// The state data posted by the client. Its fields mirror the matching ones on
        /// PaymentsRequest so they can be copied across.
        /// </summary>
        public class PaymentData
        {
            public PaymentMethod paymentMethod { get; set; }
            public BrowserInfo browserInfo { get; set; }
            public Address billingAddress { get; set; }
            /// <summary>
            /// Nullable so that "not sent" can be told apart from an explicit false.
            /// </summary>
            public bool? clientStateDataIndicator { get; set; }
            public RiskData riskData { get; set; }
        }

        public class RiskData
        {
            public string clientData { get; set; }
            /// <summary>
            /// An int, so the default of 0 is always sent.
            /// </summary>
            public int fraudOffset { get; set; }
        }
        public class BrowserInfo
        {
            public string acceptHeader { get; set; }
            /// <summary>
            /// The ints and bools here default to 0 or false when they are not filled from the
            /// browser. Those defaults are sent as real values.
            /// </summary>
            public int colorDepth { get; set; }
            public bool javaEnabled { get; set; }
            public bool javaScriptEnabled { get; set; }
            public string language { get; set; }
            public int screenHeight { get; set; }
            public int screenWidth { get; set; }
            /// <summary>
            /// An int offset. Its sign follows whatever the client script supplied, and nothing
            /// here converts it.
            /// </summary>
            public int timeZoneOffset { get; set; }
            public string userAgent { get; set; }
        }

        /// <summary>
        /// Covers several payment method types in one shape. Only the fields relevant to the given
        /// type are expected to be filled, and the rest stay null.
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
            /// A flat dotted key inside paymentMethod. Newtonsoft writes it as the literal key
            /// "sepa.ownerName", not as a nested "sepa" object.
            /// </summary>
            [JsonProperty("sepa.ownerName")]
            public string SepaOwnerName { get; set; }

            public string issuer { get; set; }
            /// <summary>
            /// This is a non-nullable bool, so with default settings it is always written, and
            /// false is sent when it is unset.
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

            /// <summary>
            /// Same flat-key rule as SepaOwnerName, so it is written as the literal key
            /// "sepa.ibanNumber".
            /// </summary>
            [JsonProperty("sepa.ibanNumber")]
            public string SepaIbanNumber { get; set; }

            public string subtype { get; set; }
            public bool? clientStateDataIndicator { get; set; }
        }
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

        public class Address
        {
            public string city { get; set; }
            public string country { get; set; }
            public string houseNumberOrName { get; set; }
            public string postalCode { get; set; }
            public string stateOrProvince { get; set; }
            public string street { get; set; }
        }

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
        /// Unlike the classes above, these members carry DataMember names, and EmitDefaultValue =
        /// false leaves nulls out of the output. Whether Newtonsoft applies those names depends on
        /// how the class is marked, so check the produced JSON before relying on the lowercase
        /// names.
        /// </summary>
        public class PaymentMethodsRequest
        {
            /// <summary>
            /// Gets or Sets Channel
            /// </summary>
            [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
            public enum ChannelEnum
            {

                /// <summary>
                /// Enum IOS for value: iOS
                /// </summary>
                IOS = 1,

                /// <summary>
                /// Enum Android for value: Android
                /// </summary>
                Android = 2,

                /// <summary>
                /// Enum Web for value: Web
                /// </summary>
                Web = 3
            }
            /// <summary>
            /// Gets or Sets SplitCardFundingSources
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
            /// Mandatory. The shopper's two-letter country code.
            /// </summary>
            /// <value>Mandatory. The shopper&#39;s two-letter country code.</value>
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
            /// The platform where a payment transaction takes place. Defaults to &#39;web&#39;.
            /// </summary>
            /// <value>The platform where a payment transaction takes place. Defaults to &#39;web&#39;.</value>
            [DataMember(Name = "channel", EmitDefaultValue = false)]
            public ChannelEnum? Channel { get; set; }

            /// <summary>
            /// Gets or Sets AllowedPaymentMethods
            /// </summary>
            [DataMember(Name = "allowedPaymentMethods", EmitDefaultValue = false)]
            public List<string> AllowedPaymentMethods { get; set; }
        }

        /// <summary>
        /// Identifies an existing order when it is sent with a payment.
        /// </summary>
        public class CheckoutOrder
        {
            /// <summary>
            /// When you send the order object in the /payments call, this is the data that identifies the order. For /orders calls, this field is not applicable.
            /// </summary>
            /// <value>When you send the order object in the /payments call, this is the data that identifies the order. For /orders calls, this field is not applicable.</value>
            [DataMember(Name = "orderData", EmitDefaultValue = false)]
            public string OrderData { get; set; }

            /// <summary>
            /// When you send the order object in the /payments call, this is the unique PSP reference of the order. For /orders calls, this field is not applicable.
            /// </summary>
            /// <value>When you send the order object in the /payments call, this is the unique PSP reference of the order. For /orders calls, this field is not applicable.</value>
            [DataMember(Name = "pspReference", EmitDefaultValue = false)]
            public string PspReference { get; set; }
        }

        /// <summary>
        /// Value is a nullable long. A missing amount and a zero amount are therefore different
        /// states, and a zero value is left out of the output because EmitDefaultValue is false.
        /// </summary>
        public class Amount
        {
            /// <summary>
            /// Mandatory. The three-character [ISO currency code](https://en.wikipedia.org/wiki/ISO_4217).
            /// </summary>
            /// <value>Mandatory. The three-character [ISO currency code](https://en.wikipedia.org/wiki/ISO_4217).</value>
            [DataMember(Name = "currency", EmitDefaultValue = false)]
            public string Currency { get; set; }

            /// <summary>
            /// Mandatory. The value of the payment request. For example, for 2 EUR, pass 200 in this field.
            /// </summary>
            /// <value>Mandatory. The value of the payment request. For example, for 2 EUR, pass 200 in this field.</value>
            [DataMember(Name = "value", EmitDefaultValue = false)]
            public long? Value { get; set; }
        }
        /// <summary>
        /// Used for the follow-up call after a redirect or a 3-D Secure step. Details carries what
        /// came back from the shopper's browser, and PaymentData carries the opaque value from the
        /// earlier response.
        /// </summary>
        public class PaymentsDetailsRequest
        {

            /// <summary>
            /// The contents of the redirectResult or threeDSResult returned from the payment.
            /// </summary>
            /// <value>The contents of the redirectResult or threeDSResult returned from the payment.</value>
            [DataMember(Name = "details", EmitDefaultValue = false)]
            public PaymentCompletionDetails Details { get; set; }

            /// <summary>
            /// This value is available if returned in the response of the /payments call.  (Required when making a /payments call)
            /// </summary>
            /// <value>This value is available if returned in the response of the /payments call.  (Required when making a /payments call)</value>
            [DataMember(Name = "paymentData", EmitDefaultValue = false)]
            public string PaymentData { get; set; }

            /// <summary>
            /// Indicates if only 3DS Authentication is to be used without proceeding to authorisation. This must match the value used in the call to /payments if that call is being re-submitted.
            /// </summary>
            /// <value>Indicates if only 3DS Authentication is to be used without proceeding to authorisation. This must match the value used in the call to /payments if that call is being re-submitted.</value>
            [DataMember(Name = "threeDSAuthenticationOnly", EmitDefaultValue = false)]
            public bool? ThreeDSAuthenticationOnly { get; set; }

        }

        /// <summary>
        /// Gets or Sets Details
        /// </summary>
        public class PaymentCompletionDetails
        {
            /// <summary>
            /// Used for 3D Secure authorisation. Encoded [PaResponse](https://docs.adyen.com/checkout/3d-secure/web-component-integration#pa).
            /// </summary>
            /// <value>Used for 3D Secure authorisation. Encoded [PaResponse](https://docs.adyen.com/checkout/3d-secure/web-component-integration#pa).</value>
            [DataMember(Name = "threeDSResult", EmitDefaultValue = false)]
            public string ThreeDSResult { get; set; }

            /// <summary>
            /// Used for redirect authorisation. Encoded redirect response.
            /// </summary>
            /// <value>Used for redirect authorisation. Encoded redirect response.</value>
            [DataMember(Name = "redirectResult", EmitDefaultValue = false)]
            public string RedirectResult { get; set; }

            /// <summary>
            /// Checkout Indentifier Token
            /// </summary>
            /// <value>Checkout Indentifier Token</value>
            [DataMember(Name = "paymentStatus", EmitDefaultValue = false)]
            public string PaymentStatus { get; set; }

            /// <summary>
            /// PayPal Payment ID
            /// </summary>
            /// <value>PayPal Payment ID</value>
            [DataMember(Name = "paymentID", EmitDefaultValue = false)]
            public string PaymentID { get; set; }

            /// <summary>
            /// PayPal Payload
            /// </summary>
            /// <value>PayPal Payload</value>
            [DataMember(Name = "payload", EmitDefaultValue = false)]
            public string Payload { get; set; }

            /// <summary>
            /// PayPal Payer ID
            /// </summary>
            /// <value>PayPal Payer ID</value>
            [DataMember(Name = "payerID", EmitDefaultValue = false)]
            public string PayerID { get; set; }

            /// <summary>
            /// PayPal Order ID
            /// </summary>
            /// <value>PayPal Order ID</value>
            [DataMember(Name = "orderID", EmitDefaultValue = false)]
            public string OrderID { get; set; }

            /// <summary>
            /// Gets or Sets OneTimePasscode
            /// </summary>
            [DataMember(Name = "oneTimePasscode", EmitDefaultValue = false)]
            public string OneTimePasscode { get; set; }

            /// <summary>
            /// Undocumented
            /// </summary>
            /// <value>Undocumented</value>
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
            /// Gets or Sets Threeds2ChallengeResult
            /// </summary>
            [DataMember(Name = "threeds2.challengeResult", EmitDefaultValue = false)]
            public string Threeds2ChallengeResult { get; set; }

            /// <summary>
            /// Gets or Sets Threeds2Fingerprint
            /// </summary>
            [DataMember(Name = "threeds2.fingerprint", EmitDefaultValue = false)]
            public string Threeds2Fingerprint { get; set; }
    
        }
        /// <summary>
        /// Holds the value that comes back on the return URL. Usually only one of the two fields is
        /// present.
        /// </summary>
        public class AdyenRedirect
        {
            public string redirectResult { get; set; }
            public string threeDSResult { get; set; }
        }

        /// <summary>
        /// The details payload sent back from the client, with its paymentData string passed
        /// through unchanged.
        /// </summary>
        public class PaymentAdditionalDataResponse
        {
            public PaymentAdditionalDataDetails details { get; set; }
            public string paymentData { get; set; }
        }

        /// <summary>
        /// Fields for redirect and wallet flows. Each is optional, and accelerated is nullable so
        /// that absent stays distinct from false.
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
        /// A simplified result for the application rather than a provider shape. Amount, the expiry
        /// month and the expiry year are plain strings that the caller fills in.
        /// </summary>
        public class PaymentResponse
        {
            /// <summary>
            /// This is set by the code that builds the response. The class itself does not tie it
            /// to ResultCode.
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
        #endregion
    
}
}
