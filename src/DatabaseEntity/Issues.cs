using System;
using System.ComponentModel.DataAnnotations;
using CynoTix.Enums;

namespace CynoTix.DatabaseEntity
{
    /// <summary>
    /// One support incident logged by a portal user (UserId is the CustomerDetails Id).
    /// </summary>
    public class Issues
    {
        [Key]
        public int Id { get; set; }
        public int UserId { get; set; }
        /// <summary>
        /// Not set by the code that logs incidents, so it defaults to empty.
        /// </summary>
        public string AccountNumber { get; set; } = string.Empty;
        public string IssuesType { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string Details { get; set; } = string.Empty;
        /// <summary>
        /// Holds a path to the uploaded image, not the image itself.
        /// </summary>
        public string ImagePath { get; set; } = string.Empty;
        public DateTime Date { get; set; }
        public IssueStatus Status { get; set; }
        /// <summary>
        /// Null until an admin or helpdesk agent resolves or updates the incident.
        /// </summary>
        public string ResolveComment { get; set; }
    }
}
