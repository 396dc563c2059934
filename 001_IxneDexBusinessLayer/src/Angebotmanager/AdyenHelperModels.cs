/*
 * Declares plain data classes for the JSON bodies exchanged with a payment service's checkout
 * calls. These cover a payment request and its parts, the payment response with fraud, 3-D Secure
 * and additional-data details, a payment-methods query, and a follow-up details request. The
 * classes hold no logic: Newtonsoft.Json writes each property under its own name unless a
 * JsonProperty attribute supplies a dotted key that a C# identifier cannot hold. PaymentsRequest
 * and PaymentData share the PaymentMethod, BrowserInfo, Address and RiskData types, and
 * PaymentPageAmount appears in both request and response. The later request types name their keys
 * through DataMember attributes, and PaymentResponse at the end is a flat PascalCase summary with
 * a success flag.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace IxneDex.BusinessLayer.Angebotmanager
{
    /// <summary>
    /// Acts only as a container, so callers reach every type through it, for example
    /// AdyenHelperModels.PaymentsRequest.
    /// </summary>
    public class AdyenHelperModels
    {
        /// <summary>
        /// The lowercase property names are written unchanged as JSON keys under Newtonsoft's
        /// default naming, so renaming a property changes the key sent. Reference members left null
        /// are still written as null unless the serializer is set to ignore nulls.
        /// </summary>
        public class PaymentsRequest
        {
            public PaymentAdditionalData additionalData { get; set; }
            public PaymentPageAmount amount { get; set; }
            public Address billingAddress { get; set; }
            public BrowserInfo browserInfo { get; set; }
            public string channel { get; set; }
            public string countryCode { get; set; }
            public string deliveryDate { get; set; }
            /// <summary>
            /// An array rather than a list, so a null array is written as null and an empty one as
            /// [].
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
        /// <summary>
        /// Every field is a string, including the amount and the quantity, so they go out as JSON
        /// strings, for example "2" rather than 2, and callers must format the numbers themselves.
        /// </summary>
        public class LineItem
        {
            public string amountIncludingTax { get; set; }
            public string description { get; set; }
            public string id { get; set; }
            public string quantity { get; set; }
        }
        /// <summary>
        /// Both flags are strings, so the JSON carries text such as "true" rather than a boolean.
        /// </summary>
        public class PaymentAdditionalData
        {
            public string allow3DS2 { get; set; }
            public string executeThreeD { get; set; }
        }
        /// <summary>
        /// value is a non-nullable int, so it is always written, as 0 when unset, and can carry at
        /// most 2,147,483,647. Amount further down uses a nullable long for its value.
        /// </summary>
        public class PaymentPageAmount
        {
            public string currency { get; set; }
            public int value { get; set; }
        }
        /// <summary>
        /// The top-level accountScore sits beside a separate accountScore in each FraudCheckResult,
        /// and nothing here derives one from the other. results stays null when the key is absent.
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
        /// Carries the same two values as CheckoutOrder, but under plain lowercase property names,
        /// so a value read here must be copied field by field into PaymentMethodsRequest.Order.
        /// </summary>
        public class Order
        {
            public string orderData { get; set; }
            public string pspReference { get; set; }
        }
        /// <summary>
        /// Every field is a string, including riskScore and challengeIndicator, so the values are
        /// kept as text and nothing is parsed here.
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
        /// Shares several names with ThreeDS2ResponseData, such as dsTransID, transStatus and
        /// messageVersion, but it is a separate type, so values must be copied between the two by
        /// hand.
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
        /// Members missing from the JSON stay null, so a reader must test action, order,
        /// fraudResult and the 3-D Secure members for null before following them.
        /// </summary>
        public class PaymentsResponse
        {
            /// <summary>
            /// Inside AdyenHelperModels the nested Action class below wins over System.Action for
            /// the simple name, so this property is that data class and not a delegate.
            /// </summary>
            public Action action { get; set; }
            /// <summary>
            /// Under Newtonsoft's default missing-member handling, response keys that
            /// AdditionalData does not declare are dropped without error during deserialization.
            /// </summary>
            public AdditionalData additionalData { get; set; }
            public PaymentPageAmount amount { get; set; }
            public string donationToken { get; set; }
            public FraudResult fraudResult { get; set; }
            public string merchantReference { get; set; }
            public Order order { get; set; }
            public string pspReference { get; set; }
            public string refusalReason { get; set; }
            public string refusalReasonCode { get; set; }
            public string resultCode { get; set; }
            public ThreeDS2ResponseData threeDS2ResponseData { get; set; }
            public ThreeDS2Result threeDS2Result { get; set; }
            public string threeDSPaymentData { get; set; }
            public string paymentMethod { get; set; }
            public string shopperLocale { get; set; }
        }
        /// <summary>
        /// All four members are plain strings, so method and type hold whatever text the response
        /// gives, and no enum restricts them.
        /// </summary>
        public class Action
        {
            public string paymentMethodType { get; set; }
            public string url { get; set; }
            public string method { get; set; }
            public string type { get; set; }
        }
        /// <summary>
        /// Most keys are flat. Dotted keys are mapped with JsonProperty because identifiers cannot
        /// contain dots, and each such property reads exactly that one literal key, not a nested
        /// object.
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
            /// Only the first retry attempt's acquirer and response fields are mapped, so keys for
            /// later attempts have no property and are ignored.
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
            /// These nullable bools keep three states: null when the key is absent, otherwise true
            /// or false. This keeps a missing key from being read as false.
            /// </summary>
            public Nullable<bool> liabilityShift { get; set; }
            public Nullable<bool> threeDOffered { get; set; }
            public Nullable<bool> threeDAuthenticated { get; set; }
            public string challengeCancel { get; set; }
            public string fraudResultType { get; set; }
            public Nullable<bool> fraudManualReview { get; set; }
            public string authorisedAmountCurrency { get; set; }
            public string authorisedAmountValue { get; set; }
            [JsonProperty("recurring.shopperReference")]
            public string recurringShopperReference { get; set; }
            [JsonProperty("recurring.recurringDetailReference")]
            public string recurringDetailReference { get; set; }
            public string realtimeAccountUpdaterStatus { get; set; }
            [JsonProperty("realtime.contractTypes")]
            public string recurringType { get; set; }
            [JsonProperty("recurring.firstPspReference")]
            public string recurringPspReference { get; set; }
            /// <summary>
            /// Shopper interaction is mapped for two retry attempts, whereas the acquirer fields
            /// above cover only the first.
            /// </summary>
            [JsonProperty("retry.attempt1.shopperInteraction")]
            public string retry1ShopperInteraction { get; set; }
            [JsonProperty("retry.attempt2.shopperInteraction")]
            public string retry2ShopperInteraction { get; set; }
            public string merchantReference { get; set; }
            public string alias { get; set; }
            public string aliasType { get; set; }
        }
        /// <summary>
        /// Four of its members use the same types as PaymentsRequest's paymentMethod, browserInfo,
        /// billingAddress and riskData, so each can be assigned straight across to the matching
        /// request property.
        /// </summary>
        public class PaymentData
        {
            public PaymentMethod paymentMethod { get; set; }
            public BrowserInfo browserInfo { get; set; }
            public Address billingAddress { get; set; }
            /// <summary>
            /// A property of the same name is also declared on PaymentMethod. The two are separate,
            /// and nothing here copies one into the other.
            /// </summary>
            public Nullable<bool> clientStateDataIndicator { get; set; }
            public RiskData riskData { get; set; }
        }
        /// <summary>
        /// fraudOffset is a non-nullable int, so it is always written, as 0 when unset.
        /// </summary>
        public class RiskData
        {
            public string clientData { get; set; }
            public int fraudOffset { get; set; }
        }
        /// <summary>
        /// The screen sizes, colorDepth and timeZoneOffset are ints and the two flags are bools.
        /// Unset values are therefore written as 0 or false rather than left out.
        /// </summary>
        public class BrowserInfo
        {
            public string acceptHeader { get; set; }
            public int colorDepth { get; set; }
            public bool javaEnabled { get; set; }
            public bool javaScriptEnabled { get; set; }
            public string language { get; set; }
            public int screenHeight { get; set; }
            public int screenWidth { get; set; }
            public int timeZoneOffset { get; set; }
            public string userAgent { get; set; }
        }
        /// <summary>
        /// One type covers several payment kinds: card fields, personal details, a bank account,
        /// dotted SEPA keys and stored-method references. Members that do not apply stay null and
        /// are still written as null under default settings.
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
            /// Newtonsoft writes the literal key "sepa.ownerName" here, not a nested sepa object.
            /// </summary>
            [JsonProperty("sepa.ownerName")]
            public string SepaOwnerName { get; set; }
            public string issuer { get; set; }
            /// <summary>
            /// A plain bool, so it is always sent, as false unless set. The nullable
            /// clientStateDataIndicator below, by contrast, can stay null.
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
            public Nullable<bool> clientStateDataIndicator { get; set; }
        }
        /// <summary>
        /// All fields are strings, so dateOfBirth is text whose format is left to whoever fills it.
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
        /// Used for PaymentsRequest and PaymentData billing addresses and for PaymentMethod's
        /// delivery and billing addresses. Every field is a string.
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
        /// Used by PaymentMethod.bankAccount. All members are strings, including countryCode and
        /// taxId.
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
        /// Unlike the classes above, it uses PascalCase properties whose DataMember names give the
        /// lowercase keys. EmitDefaultValue false asks serializers that honour DataMember to leave
        /// null members out, so filters left unset are not sent.
        /// </summary>
        public class PaymentMethodsRequest
        {
            [DataMember(Name = "splitCardFundingSources", EmitDefaultValue = false)]
            public bool? SplitCardFundingSources { get; set; }
            [DataMember(Name = "shopperReference", EmitDefaultValue = false)]
            public string ShopperReference { get; set; }
            [DataMember(Name = "shopperLocale", EmitDefaultValue = false)]
            public string ShopperLocale { get; set; }
            [DataMember(Name = "order", EmitDefaultValue = false)]
            public CheckoutOrder Order { get; set; }
            [DataMember(Name = "merchantAccount", EmitDefaultValue = false)]
            public string MerchantAccount { get; set; }
            [DataMember(Name = "countryCode", EmitDefaultValue = false)]
            public string CountryCode { get; set; }
            /// <summary>
            /// BlockedPaymentMethods and AllowedPaymentMethods are both lists. Null leaves a filter
            /// unset, while an empty list is not a default value and is still written.
            /// </summary>
            [DataMember(Name = "blockedPaymentMethods", EmitDefaultValue = false)]
            public List<string> BlockedPaymentMethods { get; set; }
            [DataMember(Name = "store", EmitDefaultValue = false)]
            public string Store { get; set; }
            [DataMember(Name = "amount", EmitDefaultValue = false)]
            public Amount Amount { get; set; }
            /// <summary>
            /// Free-form string pairs, unlike the typed AdditionalData class used in responses.
            /// </summary>
            [DataMember(Name = "additionalData", EmitDefaultValue = false)]
            public Dictionary<string, string> AdditionalData { get; set; }
            /// <summary>
            /// StringEnumConverter makes Newtonsoft.Json write the member name, for example Web,
            /// instead of its number 3. Numbering starts at 1, so default(ChannelEnum) is 0, which
            /// matches no member.
            /// </summary>
            [JsonConverter(typeof(StringEnumConverter))]
            public enum ChannelEnum
            {
                IOS = 1,
                Android = 2,
                Web = 3
            }
            /// <summary>
            /// Nullable, so leaving Channel unset gives null rather than the unnamed value 0.
            /// </summary>
            [DataMember(Name = "channel", EmitDefaultValue = false)]
            public ChannelEnum? Channel { get; set; }
            [DataMember(Name = "allowedPaymentMethods", EmitDefaultValue = false)]
            public List<string> AllowedPaymentMethods { get; set; }
        }
        /// <summary>
        /// Holds the same pair as Order above, here with DataMember key names. It is carried as
        /// PaymentMethodsRequest.Order.
        /// </summary>
        public class CheckoutOrder
        {
            [DataMember(Name = "orderData", EmitDefaultValue = false)]
            public string OrderData { get; set; }
            [DataMember(Name = "pspReference", EmitDefaultValue = false)]
            public string PspReference { get; set; }
        }
        /// <summary>
        /// Value is a nullable long, wider than PaymentPageAmount.value's int, and null when unset.
        /// An amount of 5,000,000,000 fits here but would overflow there.
        /// </summary>
        public class Amount
        {
            [DataMember(Name = "currency", EmitDefaultValue = false)]
            public string Currency { get; set; }
            [DataMember(Name = "value", EmitDefaultValue = false)]
            public long? Value { get; set; }
        }
        /// <summary>
        /// ThreeDSAuthenticationOnly is a nullable bool, so it can stay unset and be omitted rather
        /// than sent as false.
        /// </summary>
        public class PaymentsDetailsRequest
        {
            [DataMember(Name = "details", EmitDefaultValue = false)]
            public PaymentCompletionDetails Details { get; set; }
            [DataMember(Name = "paymentData", EmitDefaultValue = false)]
            public string PaymentData { get; set; }
            [DataMember(Name = "threeDSAuthenticationOnly", EmitDefaultValue = false)]
            public bool? ThreeDSAuthenticationOnly { get; set; }
        }
        /// <summary>
        /// Each member is an optional string, and unset members stay null, which serializers
        /// honouring EmitDefaultValue false leave out. One type can therefore carry whichever
        /// subset of keys applies.
        /// </summary>
        public class PaymentCompletionDetails
        {
            [DataMember(Name = "threeDSResult", EmitDefaultValue = false)]
            public string ThreeDSResult { get; set; }
            [DataMember(Name = "redirectResult", EmitDefaultValue = false)]
            public string RedirectResult { get; set; }
            [DataMember(Name = "paymentStatus", EmitDefaultValue = false)]
            public string PaymentStatus { get; set; }
            [DataMember(Name = "paymentID", EmitDefaultValue = false)]
            public string PaymentID { get; set; }
            [DataMember(Name = "payload", EmitDefaultValue = false)]
            public string Payload { get; set; }
            [DataMember(Name = "payerID", EmitDefaultValue = false)]
            public string PayerID { get; set; }
            [DataMember(Name = "orderID", EmitDefaultValue = false)]
            public string OrderID { get; set; }
            [DataMember(Name = "oneTimePasscode", EmitDefaultValue = false)]
            public string OneTimePasscode { get; set; }
            [DataMember(Name = "facilitatorAccessToken", EmitDefaultValue = false)]
            public string FacilitatorAccessToken { get; set; }
            /// <summary>
            /// A C# property name cannot contain a dot, so dotted keys such as this one and the
            /// threeds2 keys below get their names only through DataMember.
            /// </summary>
            [DataMember(Name = "cupsecureplus.smscode", EmitDefaultValue = false)]
            public string CupsecureplusSmscode { get; set; }
            [DataMember(Name = "billingToken", EmitDefaultValue = false)]
            public string BillingToken { get; set; }
            [DataMember(Name = "PaRes", EmitDefaultValue = false)]
            public string PaRes { get; set; }
            [DataMember(Name = "PaReq", EmitDefaultValue = false)]
            public string PaReq { get; set; }
            [DataMember(Name = "MD", EmitDefaultValue = false)]
            public string MD { get; set; }
            [DataMember(Name = "threeds2.challengeResult", EmitDefaultValue = false)]
            public string Threeds2ChallengeResult { get; set; }
            [DataMember(Name = "threeds2.fingerprint", EmitDefaultValue = false)]
            public string Threeds2Fingerprint { get; set; }
        }
        /// <summary>
        /// Holds the same two results that PaymentCompletionDetails names RedirectResult and
        /// ThreeDSResult, but under lowercase names. The values must be copied across to build a
        /// PaymentsDetailsRequest.
        /// </summary>
        public class AdyenRedirect
        {
            public string redirectResult { get; set; }
            public string threeDSResult { get; set; }
        }
        /// <summary>
        /// Has the same shape as PaymentsDetailsRequest, a details object plus paymentData, but
        /// with plain lowercase names and its own details type.
        /// </summary>
        public class PaymentAdditionalDataResponse
        {
            public PaymentAdditionalDataDetails details { get; set; }
            public string paymentData { get; set; }
        }
        /// <summary>
        /// accelerated is the only nullable bool here, and it stays null when the key is absent.
        /// </summary>
        public class PaymentAdditionalDataDetails
        {
            public string threeDSResult { get; set; }
            public Nullable<bool> accelerated { get; set; }
            public string orderID { get; set; }
            public string payerID { get; set; }
            public string paymentID { get; set; }
            public string billingToken { get; set; }
            public string facilitatorAccessToken { get; set; }
            public string paymentSource { get; set; }
        }
        /// <summary>
        /// A flat summary with PascalCase names and a Success flag. Amount is a string here, unlike
        /// the numeric amounts above, so any conversion from PaymentPageAmount.value happens in the
        /// code that fills it.
        /// </summary>
        public class PaymentResponse
        {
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
