/*
 * Relays helpdesk chat messages between residents and agents over SignalR and stores each one.
 * Open connections are tracked in two places: a process-wide in-memory list that maps connection
 * id to ChatId, guarded by a static lock, and, for residents only, an online row written through
 * DbChatHistoryLog whose receiver column records the agent serving them. SendMessage resolves the
 * sender from the in-memory list and picks the receiver. It stores the message, assigns waiting
 * resident rows to a writing agent, and pushes the stored message to the receiver's open
 * connections. A connection must have passed OnConnectedAsync before its hub calls can find its
 * ChatId.
 */
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.Enums;
using CynoTix.Models;

namespace CynoTix.ChatHubs
{
    /// <summary>
    /// Helpdesk chat between residents and agents. Each page connects with its user's ChatId
    /// (CustomerDetails.ChatId) in the query string: /chatHub?chatId=...
    /// </summary>
    public class ChatHub : Hub
    {
        /// <summary>
        /// One static lock guards every read and write of the shared
        /// ChatHistory.OnlineUsers.onlineUsers list. Hub instances are short-lived and can run
        /// concurrently, while the list is shared by all of them.
        /// </summary>
        private static readonly object OnlineUsersLock = new object();
        private readonly DbChatHistoryLog _chatHistoryLog;
        private readonly ApplicationDbContext _context;

        public ChatHub(DbChatHistoryLog chatHistoryLog, ApplicationDbContext context)
        {
            _chatHistoryLog = chatHistoryLog;
            _context = context;
        }

        public override async Task OnConnectedAsync()
        {
            // A missing chatId query value, or no HTTP context, gives an empty ChatId rather than
            // null. The connection is still recorded under "", so ChatIdOf later returns "" for
            // it.
            var chatId = Context.GetHttpContext()?.Request.Query["chatId"].ToString() ?? string.Empty;
            lock (OnlineUsersLock)
            {
                // The list is created lazily on the first connection, inside the lock, so two
                // first connections cannot both create it.
                ChatHistory.OnlineUsers.onlineUsers ??= new List<ChatHistory.OnlineUserModel>();
                // A user with several tabs gets one entry per connection, all with the same
                // ChatId. ConnectionsOf returns every one of them.
                ChatHistory.OnlineUsers.onlineUsers.Add(new ChatHistory.OnlineUserModel { ConnectionId = Context.ConnectionId, ChatId = chatId });
            }
            // Only residents wait for an agent; an agent's row would list the agent as waiting.
            if (await _context.CustomerDetail.AnyAsync(a => a.ChatId == chatId && a.UserRole == UserRole.Customer))
            {
                // The persisted waiting row keeps its receiver null until an agent writes to this
                // resident; see SendMessage.
                await _chatHistoryLog.InsertOnlineUsers(chatId, Context.ConnectionId);
            }
            await base.OnConnectedAsync();
        }

        public override async Task OnDisconnectedAsync(Exception exception)
        {
            lock (OnlineUsersLock)
            {
                // Only this connection's entry is removed, so other tabs of the same user stay
                // reachable.
                ChatHistory.OnlineUsers.onlineUsers?.RemoveAll(a => a.ConnectionId == Context.ConnectionId);
            }
            // This call runs for every connection, including agents, for whom OnConnectedAsync
            // inserted no row.
            await _chatHistoryLog.DeleteOnlineUser(Context.ConnectionId);
            await base.OnDisconnectedAsync(exception);
        }

        /// <summary>
        /// Stores a message and pushes it ("ReceiveMessage") to the receiver's open connections.
        /// An agent names the resident's ChatId; a resident leaves it empty and the message goes to the
        /// agent serving them (their online row), else to the agent they last chatted with.
        /// Answers the stored message; its ChatId is 0 when nothing was stored.
        /// </summary>
        public async Task<ChatHistory.ChatModel> SendMessage(string receiverChatId, string message)
        {
            // Returns "" if this connection was never recorded in the in-memory list.
            var senderChatId = ChatIdOf(Context.ConnectionId);
            var residentWrites = string.IsNullOrEmpty(receiverChatId);
            if (residentWrites)
            {
                // Example: a resident sends with an empty receiver. If their online row has
                // RecieverChatId "A7", the message goes to A7. Otherwise it goes to their latest
                // conversation partner, and if there is none the receiver is "".
                receiverChatId = await ServingAgentOf(senderChatId);
            }
            var chatModel = await _chatHistoryLog.InsertChatHistory(new ChatHistory.ChatModel { SenderId = senderChatId, ReciverId = receiverChatId, Message = message });
            // A ChatId above 0 is the only signal that InsertChatHistory stored the message.
            // Otherwise nothing below runs, and the caller gets the unstored model back.
            if (chatModel.ChatId > 0)
            {
                if (!residentWrites)
                {
                    // When an agent writes, every waiting row of that resident whose receiver is
                    // still null is assigned to this agent. The resident's later replies then
                    // reach this agent through ServingAgentOf. Rows already assigned to another
                    // agent are left unchanged.
                    var waiting = await _context.OnlineUsers.Where(x => x.SenderChatId == receiverChatId && x.RecieverChatId == null).ToListAsync();
                    foreach (var row in waiting)
                    {
                        row.RecieverChatId = senderChatId;
                    }
                    // The assignment is saved before the push, so a reply the resident sends right
                    // away already finds it.
                    await _context.SaveChangesAsync();
                }
                // The push targets the ReciverId returned by the store. If the receiver has no
                // open connection, the list is empty and nothing is pushed, but the message stays
                // stored. The sender's own connections are not notified; the caller gets the
                // return value instead.
                await Clients.Clients(ConnectionsOf(chatModel.ReciverId)).SendAsync("ReceiveMessage", chatModel);
            }
            return chatModel;
        }

        /// <summary>
        /// Marks the messages from senderChatId to this connection's user as seen.
        /// </summary>
        public async Task MessagesSeen(string senderChatId)
        {
            var readerChatId = ChatIdOf(Context.ConnectionId);
            // Both ChatIds are mapped to CustomerDetail Ids because SetMessageStatus takes Ids. If
            // either one is unknown, the call does nothing.
            var sender = await _context.CustomerDetail.FirstOrDefaultAsync(a => a.ChatId == senderChatId);
            var reader = await _context.CustomerDetail.FirstOrDefaultAsync(a => a.ChatId == readerChatId);
            if (sender != null && reader != null)
            {
                await _chatHistoryLog.SetMessageStatus(sender.Id, reader.Id);
            }
        }

        private async Task<string> ServingAgentOf(string residentChatId)
        {
            // The first choice is an online row of this resident that already has an agent. With
            // several such rows, one per tab, FirstOrDefault takes any one of them, since there is
            // no ordering.
            var online = await _context.OnlineUsers.FirstOrDefaultAsync(x => x.SenderChatId == residentChatId && x.RecieverChatId != null);
            if (online != null)
            {
                return online.RecieverChatId;
            }
            var resident = await _context.CustomerDetail.FirstOrDefaultAsync(a => a.ChatId == residentChatId);
            if (resident == null)
            {
                return string.Empty;
            }
            // The fallback is the most recently updated conversation record with the resident on
            // either side.
            var last = await _context.UserRecentlyReceivedMessage.Where(a => a.SenderUser == resident.Id || a.ReceiverUser == resident.Id).OrderByDescending(a => a.LastUpdated).FirstOrDefaultAsync();
            if (last == null)
            {
                return string.Empty;
            }
            // The partner is whichever side of that record is not the resident.
            var agentId = last.SenderUser == resident.Id ? last.ReceiverUser : last.SenderUser;
            // Returns "" when the partner has no CustomerDetail row or a null ChatId.
            return await _context.CustomerDetail.Where(a => a.Id == agentId).Select(a => a.ChatId).FirstOrDefaultAsync() ?? string.Empty;
        }

        private static string ChatIdOf(string connectionId)
        {
            lock (OnlineUsersLock)
            {
                // Returns "" when the connection is unknown or the list was never created.
                return ChatHistory.OnlineUsers.onlineUsers?.FirstOrDefault(a => a.ConnectionId == connectionId)?.ChatId ?? string.Empty;
            }
        }

        private static List<string> ConnectionsOf(string chatId)
        {
            lock (OnlineUsersLock)
            {
                // ToList copies the matches while the lock is held. The caller can then enumerate
                // the result after the lock is released without touching the shared list.
                return ChatHistory.OnlineUsers.onlineUsers?.Where(a => a.ChatId == chatId).Select(a => a.ConnectionId).ToList() ?? new List<string>();
            }
        }
    }
}
