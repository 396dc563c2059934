/*
 * Plain data classes that hold the request objects for a hosted payment page: initializing it,
 * asserting its result by token, and capturing a transaction by id. Constructors create the nested
 * objects up front, so callers can set values such as Payment.Amount.Value directly.
 */
using Newtonsoft.Json;
using System.Transactions;

namespace IxneDex.BusinessLayer.Angebotmanager
{
    /// <summary>
    /// The initialize request combines the header, terminal, payment, return URLs, styling and
    /// notification settings.
    /// </summary>
    public class PaymentPageInitialize
    {
        public PaymentPageInitialize()
        {
            RequestHeader = new RequestHeader();
            Payment = new Payment();
            ReturnUrls = new ReturnUrls();
            Styling = new Styling();
            Notification = new Notification();
        }
        public RequestHeader RequestHeader { get; set; }
        public string TerminalId { get; set; }
        public Payment Payment { get; set; }
        public ReturnUrls ReturnUrls { get; set; }
        public Styling Styling { get; set; }
        public Notification Notification { get; set; }
    }

    public class Notification
    {
        public string[] MerchantEmails { get; set; }
        public string PayerEmail { get; set; }
        public string NotifyUrl { get; set; }
    }

    public class Styling
    {
        public string CssUrl { get; set; }
    }

    public class ReturnUrls
    {
        public string Success { get; set; }
        public string Fail { get; set; }
    }

    public class RequestHeader
    {
        public string SpecVersion { get; set; }
        public string CustomerId { get; set; }
        public string RequestId { get; set; }
        /// <summary>
        /// This is an integer field, unlike the other header fields, which are strings.
        /// </summary>
        public int RetryIndicator { get; set; }
    }

    public class Payment
    {
        /// <summary>
        /// Amount is created here so that new Payment().Amount is never null.
        /// </summary>
        public Payment()
        {
            Amount = new Amount();
        }

        public Amount Amount { get; set; }
        public string PayerNote { get; set; }
        public string Description { get; set; }
        public string OrderId { get; set; }
    }

    public class Amount
    {
        /// <summary>
        /// The amount is kept as a string, so its format is whatever the caller writes.
        /// </summary>
        public string Value { get; set; }
        public string CurrencyCode { get; set; }
    }

    /// <summary>
    /// This request carries only the header and the token returned by the initialize step.
    /// </summary>
    public class PaymentPageAssert
    {
        public PaymentPageAssert()
        {
            RequestHeader = new RequestHeader();
        }
        public RequestHeader RequestHeader { get; set; }
        public string Token { get; set; }
    }

    /// <summary>
    /// The capture request identifies the transaction only by TransactionReference.TransactionId.
    /// </summary>
    public class TransactionCapture
    {
        public TransactionCapture()
        {
            RequestHeader = new RequestHeader();
            TransactionReference = new TransactionReference();
        }

        public RequestHeader RequestHeader { get; set; }
        public TransactionReference TransactionReference { get; set; }
    }

    public class TransactionReference
    {
        public string TransactionId { get; set; }
    }
}
