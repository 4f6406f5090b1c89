namespace CynoTix.Enums
{
    /// <summary>
    /// Approval state of a linked account. Pending is 0, the default for new rows; the admin
    /// posts 1 to approve and 2 to reject, and the SMS text treats 1 as "Approved".
    /// </summary>
    public enum AccountStatus
    {
        Pending = 0,
        Approved = 1,
        Rejected = 2
    }
}
