namespace CynoTix.Enums
{
    /// <summary>
    /// State of a support incident. The values match PaymentStatus member for member (Pending =
    /// paymentPending and so on), because the SMS text casts an IssueStatus to PaymentStatus to
    /// name it. Values start at 1; 0 or less is treated as invalid.
    /// </summary>
    public enum IssueStatus
    {
        Pending = 1,
        Success = 2,
        Failed = 3,
        Declined = 4
    }
}
