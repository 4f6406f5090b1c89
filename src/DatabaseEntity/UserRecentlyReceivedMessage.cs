/*
 * Entity holding a message between two CustomerDetails rows with its LastUpdated time;
 * ApplicationDbContext configures its sender and receiver links with NoAction delete.
 */
using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    public class UserRecentlyReceivedMessage
    {
        [Key]
        public int Id { get; set; }
        public int SenderUser { get; set; }
        public virtual CustomerDetails SUser { get; set; }
        public int ReceiverUser { get; set; }
        public virtual CustomerDetails RUser { get; set; }
        public string Message { get; set; } = string.Empty;
        public DateTime LastUpdated { get; set; }
    }
}
