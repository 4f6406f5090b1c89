/*
 * Entity for a payment arrangement on an account. Amount and duration are stored as text, strings
 * default to empty rather than null, Status takes a PaymentStatus value, and UserId is a plain int
 * with no navigation.
 */
using CynoTix.Enums;
using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    public class PaymentArrangements
    {
        [Key]
        public int Id { get; set; }
        public string AccountNo { get; set; } = string.Empty;
        public string ArragementsAmount { get; set; } = string.Empty;
        public string Duration { get; set; } = string.Empty;
        public string Notes { get; set; } = string.Empty;
        public string EasyPayNo { get; set; } = string.Empty;
        public string AdminComment { get; set; } = string.Empty;
        public string TransactionId { get; set; } = string.Empty;
        public PaymentStatus Status { get; set; }
        public int UserId { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
