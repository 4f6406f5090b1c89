using System;
using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    /// <summary>
    /// Audit row for a status change made by an admin or helpdesk user, with the SMS outcome.
    /// </summary>
    public class LogHistories
    {
        [Key]
        public int Id { get; set; }
        /// <summary>
        /// The admin or helpdesk user who made the change.
        /// </summary>
        public int UserId { get; set; }
        public int ChangeStatus { get; set; }
        public string Comment { get; set; }
        public int FormId { get; set; }
        public int CustomerUserId { get; set; }
        public string CustomerRefNo { get; set; }
        public bool IsSendSms { get; set; }
        public bool IsSmsSent { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
