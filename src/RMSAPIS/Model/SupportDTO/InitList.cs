using CynoTix.RMSAPIS.Model.APIEnum;

namespace CynoTix.RMSAPIS.Model.SupportDTO
{
    /// <summary>
    /// One row of the support list: an issue ticket or a meter-reading form.
    /// </summary>
    public class InitList
    {
        public string TicketID { get; set; } = string.Empty;
        public string Date { get; set; } = string.Empty;
        /// <summary>
        /// Set for meter-reading forms only; null for issue tickets.
        /// </summary>
        public Meters? Type { get; set; }
    }
}
