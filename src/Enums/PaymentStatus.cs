namespace CynoTix.Enums
{
    /// <summary>
    /// State of a payment arrangement. The values match IssueStatus member for member and start
    /// at 1; the admin posts one of these numbers, and 0 or less is treated as invalid.
    /// paymentDeclient (sic) is shown as "Declined".
    /// </summary>
    public enum PaymentStatus
    {
        paymentPending = 1,
        paymentSuccess = 2,
        paymentFailed = 3,
        paymentDeclient = 4
    }
}
