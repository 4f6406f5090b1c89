using System;
using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    /// <summary>
    /// One EasyPay payment notification as received by the listener. Amount is kept as text, for
    /// example "123.00".
    /// </summary>
    public class EasyPayPaymentHistory
    {
        [Key]
        public int Id { get; set; }
        public string MerchantId { get; set; }
        public string TerminalId { get; set; }
        public string PaymentDate { get; set; }
        public string Reference { get; set; }
        public string EasyPayNumber { get; set; }
        public string AccountNumber { get; set; }
        public string Amount { get; set; }
        public string EchoData { get; set; }
        /// <summary>
        /// The listener does not set these, so they default to local server time when the object
        /// is created.
        /// </summary>
        public DateTime CreatedAt { get; set; } = DateTime.Now;
        public DateTime LastUpdatedAt { get; set; } = DateTime.Now;
    }
}
