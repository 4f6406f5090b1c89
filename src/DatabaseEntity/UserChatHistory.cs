/*
 * Entity for one chat message between two CustomerDetails rows; ApplicationDbContext ties
 * SenderUser and ReceiverUser to SUser and RUser. SeenAt is not nullable, so an unseen message
 * holds a default date.
 */
using CynoTix.Enums;
using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    public class UserChatHistory
    {
        [Key]
        public int Id { get; set; }
        public int SenderUser { get; set; }
        public virtual CustomerDetails SUser { get; set; }
        public int ReceiverUser { get; set; }
        public RowStatus RowStatus { get; set; }
        public virtual CustomerDetails RUser { get; set; }
        public string Message { get; set; } = string.Empty;
        public bool IsSeen { get; set; }
        public DateTime SeenAt { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
