using CynoTix.Enums;

namespace CynoTix.RMSAPIS.Model.ResponseDTO
{
    /// <summary>
    /// A payment arrangement as the mobile API shows it. Not the entity
    /// CynoTix.DatabaseEntity.PaymentArrangements: here Id is the display id "RMS-PMTAR-{id}".
    /// </summary>
    public class PaymentArrangements
    {
        public string Id { get; set; } = string.Empty;
        public string AccountNo { get; set; } = string.Empty;
        public string ArragementsAmount { get; set; } = string.Empty;
        public string Duration { get; set; } = string.Empty;
        public string Notes { get; set; } = string.Empty;
        public string EasyPayNo { get; set; } = string.Empty;
        public string AdminComment { get; set; } = string.Empty;
        public PaymentStatus Status { get; set; }
        public int UserId { get; set; }
        public DateTime CreatedAt { get; set; }
        public string TransactionId { get; set; } = string.Empty;
    }
}
