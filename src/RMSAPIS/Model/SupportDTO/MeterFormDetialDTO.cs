namespace CynoTix.RMSAPIS.Model.SupportDTO
{
    /// <summary>
    /// Detail of one meter-reading form.
    /// </summary>
    public class MeterFormDetialDTO
    {
        public string TicketId { get; set; } = string.Empty;
        public string AccountNumber { get; set; } = string.Empty;
        public string Date { get; set; } = string.Empty;
        /// <summary>
        /// The form's status as stored in MeterForms.FormSatus.
        /// </summary>
        public string Status { get; set; } = string.Empty;
        public string MeterType { get; set; } = string.Empty;
        public string Readings { get; set; } = string.Empty;
        public string Meter { get; set; } = string.Empty;
        public string ImagePath { get; set; } = string.Empty;
    }
}
