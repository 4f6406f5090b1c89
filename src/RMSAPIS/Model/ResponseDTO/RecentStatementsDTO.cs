namespace CynoTix.RMSAPIS.Model.ResponseDTO
{
    /// <summary>
    /// One recent statement of an account.
    /// </summary>
    public class RecentStatementsDTO
    {
        public string AccountNumber { get; set; } = string.Empty;
        public string BillMonth { get; set; } = string.Empty;
    }
}
