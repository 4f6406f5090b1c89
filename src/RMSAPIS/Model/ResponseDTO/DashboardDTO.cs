namespace CynoTix.RMSAPIS.Model.ResponseDTO
{
    /// <summary>
    /// The signed-in user's dashboard: who they are, counts and the latest statements.
    /// </summary>
    public class DashboardDTO
    {
        public string Name { get; set; } = string.Empty;
        public string AccountNo { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
        public string PhoneNumber { get; set; } = string.Empty;
        public int AccountManager { get; set; }
        public int WaterMeters { get; set; }
        public int Support { get; set; }
        public List<RecentStatementsDTO> RecentStatements { get; set; } = new List<RecentStatementsDTO>();
    }
}
