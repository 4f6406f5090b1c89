/*
 * Entity recording one chat connection, with sender and receiver chat ids, active and online flags
 * and two timestamps. ConnectionId starts as an empty string, not null.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
	public class OnlineUsersTbl
	{
        [Key]
        public int Id { get; set; }
        public string SenderChatId { get; set; }
        public string RecieverChatId { get; set; }
        public string ConnectionId { get; set; } = string.Empty;
        public bool IsActive { get; set; }
        public bool IsUserOnline { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime UpdateDate { get; set; }
    }
}
