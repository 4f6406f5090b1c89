/*
 * Carries one issue ticket's detail to the app; the string fields start empty, so values left
 * unset come out as empty strings rather than null.
 */
using CynoTix.Enums;

namespace CynoTix.RMSAPIS.Model.SupportDTO
{
    /// <summary>
    /// Detail of one issue ticket.
    /// </summary>
    public class TicketDetialDTO
    {
        public string TicketId { get; set; } = string.Empty;
        public string Date { get; set; } = string.Empty;
        public IssueStatus Status { get; set; }
        public string IssueType { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string Details { get; set; } = string.Empty;
        public string ImagePath { get; set; } = string.Empty;
    }
}
