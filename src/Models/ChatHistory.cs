/*
 * Persists chat activity through the application's Entity Framework context: DbChatHistoryLog
 * registers and removes live connections, stores messages along with one latest-message row per
 * pair of users, and marks messages as seen. Callers name users by their CustomerDetail ChatId
 * string, but the history and recent-message rows hold the numeric CustomerDetail Id, so
 * InsertChatHistory translates one into the other. ChatModel goes into InsertChatHistory and comes
 * back with the saved row's Id and the sender's name.
 */
using Microsoft.EntityFrameworkCore;
using CynoTix.DatabaseEntity;
using CynoTix.DatabaseEntity.DatabaseContext;

namespace CynoTix.Models
{
    public class ChatHistory
    {
        public static class OnlineUsers
        {
            public static List<OnlineUserModel> onlineUsers { get; set; }
        }

        public class OnlineUserModel
        {
            public string ConnectionId { get; set; } = string.Empty;
            public string ChatId { get; set; } = string.Empty;
        }

        /// <summary>
        /// SenderId and ReciverId hold CustomerDetail chat ids; ChatId and SenderName are filled in
        /// by InsertChatHistory only after a successful save.
        /// </summary>
        public class ChatModel
        {
            public int ChatId { get; set; }
            public string SenderName { get; set; } = string.Empty;
            public string SenderId { get; set; } = string.Empty;
            public string ReciverId { get; set; } = string.Empty;
            public string Message { get; set; } = string.Empty;
        }
    }
    public class DbChatHistoryLog
    {
        /// <summary>
        /// The context is supplied by the caller and shared by every method, so each
        /// SaveChangesAsync commits whatever else that context is already tracking as well.
        /// </summary>
        private readonly ApplicationDbContext _context;

        public DbChatHistoryLog(ApplicationDbContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Takes numeric CustomerDetail Ids, not chat ids, and marks every message sent from
        /// SenderId to ReceiverId as seen with the current UTC time; messages that were already
        /// seen also match, so their SeenAt moves forward.
        /// </summary>
        internal async Task SetMessageStatus(int SenderId, int ReceiverId)
        {
            try
            {
                var messages = await _context.UserChatHistorys.Where(a => a.SenderUser == SenderId && a.ReceiverUser == ReceiverId).ToListAsync();
                if (messages != null)
                {
                    foreach (var message in messages)
                    {
                        message.IsSeen = true;
                        message.SeenAt = DateTime.UtcNow;
                        // Changes are committed once per message inside the loop, so an error part
                        // way through leaves the earlier messages already saved.
                        await _context.SaveChangesAsync();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Registers a connection only for a chat id that belongs to an existing customer, so
        /// unknown or empty ids change nothing. A row already stored for that chat id is removed
        /// before the new one is added, so a reconnect replaces the stored connection id.
        /// </summary>
        internal async Task InsertOnlineUsers(string senderId, string connectionId)
        {
            try
            {
                var customer = await _context.CustomerDetail.Where(a => a.ChatId != null && a.ChatId != "" && a.ChatId == senderId).FirstOrDefaultAsync();
                if (customer != null)
                {
                    var SenderData = await _context.OnlineUsers.Where(x => x.SenderChatId == senderId).FirstOrDefaultAsync();
                    if (SenderData != null)
                    {
                        _context.OnlineUsers.Remove(SenderData);
                        await _context.SaveChangesAsync();
                    }
                    var OnlineUser = new OnlineUsersTbl()
                    {
                        SenderChatId = senderId,
                        CreatedDate = DateTime.UtcNow,
                        UpdateDate = DateTime.UtcNow,
                        IsActive = false,
                        IsUserOnline = true,
                        ConnectionId = connectionId
                    };
                    _context.OnlineUsers.Add(OnlineUser);
                    await _context.SaveChangesAsync();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes every online row tied to this connection id, whichever chat id it belongs to.
        /// </summary>
        internal async Task DeleteOnlineUser(string connectionId)
        {
            try
            {
                var SenderData = await _context.OnlineUsers.Where(x => x.ConnectionId == connectionId).ToListAsync();
                if (SenderData != null)
                {
                    _context.OnlineUsers.RemoveRange(SenderData);
                    await _context.SaveChangesAsync();
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Saves only when sender, receiver and text are all non-empty and both chat ids resolve to
        /// customers; otherwise the model is returned with ChatId and SenderName as they came in.
        /// </summary>
        internal async Task<ChatHistory.ChatModel> InsertChatHistory(ChatHistory.ChatModel chatModel)
        {
            try
            {
                if (!string.IsNullOrEmpty(chatModel.ReciverId) && !string.IsNullOrEmpty(chatModel.SenderId) && !string.IsNullOrEmpty(chatModel.Message))
                {
                    var chatHistory = new UserChatHistory();
                    var SenderUser = await _context.CustomerDetail.Where(a => a.ChatId == chatModel.SenderId).FirstOrDefaultAsync();
                    var ReceiverUser = await _context.CustomerDetail.Where(a => a.ChatId == chatModel.ReciverId).FirstOrDefaultAsync();
                    if (SenderUser != null && ReceiverUser != null)
                    {
                        chatHistory.IsSeen = false;
                        chatHistory.Message = chatModel.Message;
                        // SeenAt starts at the creation time and is overwritten when
                        // SetMessageStatus marks the message seen.
                        chatHistory.SeenAt = DateTime.UtcNow;
                        chatHistory.CreatedAt = DateTime.UtcNow;
                        chatHistory.SenderUser = SenderUser.Id;
                        chatHistory.ReceiverUser = ReceiverUser.Id;
                        chatHistory.RowStatus = Enums.RowStatus.active;
                        // && binds tighter than ||, so this finds the pair's single row in either
                        // direction: a reply from B to A reuses the row first created for A to B.
                        var recentMessage = await _context.UserRecentlyReceivedMessage.Where(a => a.ReceiverUser == ReceiverUser.Id && a.SenderUser == SenderUser.Id || a.ReceiverUser == SenderUser.Id && a.SenderUser == ReceiverUser.Id).FirstOrDefaultAsync();
                        if (recentMessage == null)
                        {
                            recentMessage = new UserRecentlyReceivedMessage();
                            recentMessage.SenderUser = SenderUser.Id;
                            recentMessage.ReceiverUser = ReceiverUser.Id;
                            recentMessage.Message = chatModel.Message;
                            recentMessage.LastUpdated = DateTime.UtcNow;
                            await _context.UserRecentlyReceivedMessage.AddAsync(recentMessage);
                        }
                        else
                        {
                            // An existing row keeps its original SenderUser and ReceiverUser; only
                            // the latest text and time change.
                            recentMessage.Message = chatModel.Message;
                            recentMessage.LastUpdated = DateTime.UtcNow;
                        }
                        await _context.UserChatHistorys.AddAsync(chatHistory);
                        // The new message and the recent-message insert or update are committed
                        // together by this one save.
                        await _context.SaveChangesAsync();
                        chatModel.SenderName = SenderUser.FirstName + " " + SenderUser.LastName;
                        // The Id is read only after saving, so a key assigned by the store is what
                        // the caller receives.
                        chatModel.ChatId = chatHistory.Id;
                    }
                }
            }
            catch
            {
            }
            return chatModel;
        }
    }
}
