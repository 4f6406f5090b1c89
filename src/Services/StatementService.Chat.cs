/*
 * Builds the chat and admin dashboard data from the EF Core context `_dbContext`. It resolves
 * customers by ChatId or Id and maps them into view models. The phone number is preferred over the
 * full name for display names. Online presence comes from `OnlineUsers` rows filtered on
 * `IsUserOnline` and sender/receiver chat ids. Each public method starts from a default result,
 * fills it in step by step, and on any exception returns whatever has been built so far instead of
 * throwing.
 */
using Microsoft.EntityFrameworkCore;
using CynoTix.DatabaseEntity;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.Interfaces;
using static CynoTix.Models.APIModels.CommonModel;
using static CynoTix.Models.CommonModel;

namespace CynoTix.Services
{
    public partial class StatementService : IStatementService
    {
        /// <summary>
        /// Returns one entry per recent-message row involving the user with this ChatId, each
        /// describing the other party in that row. It may then append the sender of an online
        /// session aimed at this user.
        /// </summary>
        public async Task<List<ChatModel>> GetUserChatHistory(string chatId)
        {
            var chatHistories = new List<ChatModel>();
            try
            {
                // An unknown ChatId yields an empty list without touching the message tables.
                var user = await _dbContext.CustomerDetail.FirstOrDefaultAsync(a => a.ChatId == chatId);
                if (user == null)
                {
                    return chatHistories;
                }
                // The user can be on either side of a row, so both columns are matched; the loop
                // below picks whichever column is not the user.
                var getUserMessages = await _dbContext.UserRecentlyReceivedMessage.Where(a => a.ReceiverUser == user.Id || a.SenderUser == user.Id).ToListAsync();

                if (getUserMessages != null && getUserMessages.Any())
                {
                    foreach (var item in getUserMessages.ToList())
                    {
                        // The counterpart is looked up with a separate query per row. If that
                        // customer no longer exists the row is silently skipped.
                        CustomerDetails value = new CustomerDetails();
                        if (item.SenderUser == user.Id)
                        {
                            value = await _dbContext.CustomerDetail.FirstOrDefaultAsync(a => a.Id == item.ReceiverUser);
                        }
                        else
                        {
                            value = await _dbContext.CustomerDetail.FirstOrDefaultAsync(a => a.Id == item.SenderUser);
                        }

                        if (value != null)
                        {
                            // Email falls back to the phone number and then to "", while Name
                            // prefers the phone number over "First Last", so both fields can show
                            // the same phone value.
                            chatHistories.Add(new ChatModel()
                            {
                                Email = value.Email != null ? value.Email : value.PhoneNumber != null ? value.PhoneNumber : "",
                                FirstChar = value.FirstName != null && value.FirstName.Length > 0 ? value.FirstName.Substring(0, 1) : "",
                                Image = value.ProfilePic != null ? value.ProfilePic : "",
                                LastChat = item.LastUpdated.ToString(),
                                Name = value.PhoneNumber != null ? value.PhoneNumber : value.FirstName + " " + value.LastName,
                                PendingMessgaes = "0",
                                ChatId = value.ChatId,
                                UserId = value.Id,
                            });
                        }

                    }
                }
                // Only the first online session whose receiver is this user is considered. It lets
                // a sender who has no message row yet still appear in the list.
                var getOnlineUsers = await _dbContext.OnlineUsers.Where(x => x.IsUserOnline == true && x.SenderChatId != null && x.RecieverChatId == chatId).FirstOrDefaultAsync();
                // When no session was found this compares against null; either way nothing more
                // would be added, so an early return is harmless.
                if (chatHistories.Any(x => x.ChatId == getOnlineUsers?.SenderChatId))
                {
                    return chatHistories;
                }
                if (getOnlineUsers != null)
                {
                    // A session whose sender ChatId matches no customer leaves the list as built
                    // from messages.
                    var getUserDetails = await _dbContext.CustomerDetail.FirstOrDefaultAsync(a => a.ChatId == getOnlineUsers.SenderChatId);
                    if (getUserDetails == null)
                    {
                        return chatHistories;
                    }
                    // No message row exists for this sender, so LastChat uses the current UTC time
                    // instead of a stored timestamp.
                    chatHistories.Add(new ChatModel()
                    {
                        Email = getUserDetails.Email != null ? getUserDetails.Email : getUserDetails.PhoneNumber != null ? getUserDetails.PhoneNumber : "",
                        FirstChar = getUserDetails.FirstName != null && getUserDetails.FirstName.Length > 0 ? getUserDetails.FirstName.Substring(0, 1) : "",
                        Image = getUserDetails.ProfilePic != null ? getUserDetails.ProfilePic : "",
                        LastChat = DateTime.UtcNow.ToString(),
                        Name = getUserDetails.PhoneNumber != null ? getUserDetails.PhoneNumber : getUserDetails.FirstName + " " + getUserDetails.LastName,
                        PendingMessgaes = "0",
                        ChatId = getUserDetails.ChatId,
                        UserId = getUserDetails.Id
                    });
                }
            }
            catch (Exception)
            {
                // Entries added before the failure are still returned.
                return chatHistories;
            }
            return chatHistories;
        }

        /// <summary>
        /// Lists every online session that has a sender but no receiver yet, resolved to the
        /// sending customer, for the admin notification view.
        /// </summary>
        public async Task<List<AdminChatNotification>> GetOnlineUsers()
        {
            var model = new List<AdminChatNotification>();
            try
            {
                var getOnlineUsers = await _dbContext.OnlineUsers.Where(x => x.IsUserOnline == true && x.SenderChatId != null && x.RecieverChatId == null).ToListAsync();
                if (getOnlineUsers != null && getOnlineUsers.Any())
                {
                    foreach (var item in getOnlineUsers.ToList())
                    {
                        // The query already excludes a null SenderChatId; this also skips empty
                        // strings before running a per-row customer lookup.
                        if (!string.IsNullOrEmpty(item.SenderChatId))
                        {
                            var getUserDetails = await _dbContext.CustomerDetail.Where(x => x.ChatId != null && x.ChatId == item.SenderChatId).FirstOrDefaultAsync();
                            if (getUserDetails != null && getUserDetails.ChatId != null)
                            {
                                // UserName shows the phone number or "NA", unlike the chat
                                // history, which falls back to the first and last name.
                                model.Add(new AdminChatNotification()
                                {
                                    UserChatId = getUserDetails.ChatId,
                                    UserId = getUserDetails.Id.ToString(),
                                    UserImage = getUserDetails.ProfilePic != null ? getUserDetails.ProfilePic : "",
                                    UserName = getUserDetails.PhoneNumber != null ? getUserDetails.PhoneNumber : "NA",
                                });
                            }

                        }
                    }
                }
            }
            catch (Exception)
            {
                return model;
            }
            return model;


        }

        /// <summary>
        /// Marks the first online session sent from this ChatId by stamping UpdateDate with the
        /// current UTC time. No other column of the row is changed.
        /// </summary>
        public async Task<bool> AcceptingUserRequest(string chatID)
        {
            bool Isfine = false;
            try
            {
                var getUserDetails = await _dbContext.OnlineUsers.Where(x => x.IsUserOnline == true && x.SenderChatId != null && x.SenderChatId == chatID).FirstOrDefaultAsync();
                if (getUserDetails != null)
                {
                    getUserDetails.UpdateDate = DateTime.UtcNow;
                    _dbContext.OnlineUsers.Update(getUserDetails);
                    // Success is reported only when EF Core says at least one row was written; no
                    // matching session or a failed save both give false.
                    int Save = await _dbContext.SaveChangesAsync();
                    if (Save > 0)
                    {
                        Isfine = true;
                    }
                }
            }
            catch (Exception)
            {
                return Isfine;
            }
            return Isfine;
        }

        /// <summary>
        /// Despite the parameter name, this loads the customer with this Id and their whole
        /// conversation history. The customer's Id goes into SenderID and their ChatId into
        /// RecieverId.
        /// </summary>
        public async Task<MessageChatModel> GetUserChat(int recieverId)
        {

            var messageChat = new MessageChatModel();
            try
            {
                var getUserDetails = await _dbContext.CustomerDetail.Where(x => x.Id == recieverId).FirstOrDefaultAsync();
                // A customer without a ChatId is treated like a missing one and gets an empty
                // model.
                if (getUserDetails == null || getUserDetails.ChatId == null)
                {
                    return messageChat;
                }
                messageChat.SenderID = getUserDetails.Id;
                messageChat.SenderName = getUserDetails.PhoneNumber != null ? getUserDetails.PhoneNumber : getUserDetails.FirstName + " " + getUserDetails.LastName;

                // Active is true if any online session was sent from this customer's ChatId.
                messageChat.Active = await _dbContext.OnlineUsers.Where(x => x.IsUserOnline == true && x.SenderChatId != null && x.SenderChatId == getUserDetails.ChatId).AnyAsync();
                messageChat.RecieverId = getUserDetails.ChatId;

                // Takes messages where the customer is on either side, oldest first by CreatedAt.
                var getMessages = await _dbContext.UserChatHistorys.Where(a => a.ReceiverUser == recieverId || a.SenderUser == recieverId).OrderBy(x => x.CreatedAt).ToListAsync();

                if (getMessages != null && getMessages.Any())
                {
                    foreach (var item in getMessages)
                    {
                        // Each message costs two more queries, one for the sender's name and one
                        // for the picture. Chattime shows SeenAt, not CreatedAt, and ID carries
                        // the receiver's Id.
                        messageChat.UserChat.Add(new MessageChatModelList()
                        {
                            Chattime = item.SeenAt.ToString(),
                            Message = item.Message,
                            ID = item.ReceiverUser,
                            Name = await GetName(item.SenderUser),
                            Profile = await GetProfilePic(item.SenderUser),
                        });
                    }
                }
            }
            catch (Exception)
            {
                return messageChat;
            }
            return messageChat;
        }

        /// <summary>
        /// Builds a display name for a chat message, used by GetUserChat. A non-null FirstName
        /// wins, for example "Ann" with a null LastName gives "Ann ". Otherwise the phone number is
        /// used, then "NA". A missing user or an error gives "".
        /// </summary>
        private async Task<string> GetName(int UserId)
        {
            var name = string.Empty;
            try
            {
                var getUserDetails = await _dbContext.CustomerDetail.Where(x => x.Id == UserId).FirstOrDefaultAsync();
                if (getUserDetails == null)
                {
                    return name;
                }
                if (getUserDetails.FirstName != null)
                {
                    name = getUserDetails.FirstName + " " + getUserDetails.LastName;
                }
                else
                {
                    name = getUserDetails.PhoneNumber != null ? getUserDetails.PhoneNumber : "NA";
                }
            }
            catch (Exception)
            {
                return name;
            }
            return name;
        }

        /// <summary>
        /// Returns the customer's ProfilePic, or "" when the customer is missing, has none, or the
        /// query fails.
        /// </summary>
        private async Task<string> GetProfilePic(int UserId)
        {
            var icon = string.Empty;
            try
            {
                var getUserDetails = await _dbContext.CustomerDetail.Where(x => x.Id == UserId).FirstOrDefaultAsync();
                if (getUserDetails == null)
                {
                    return icon;
                }
                icon = getUserDetails.ProfilePic != null ? getUserDetails.ProfilePic : "";
            }
            catch (Exception)
            {
                return icon;
            }
            return icon;
        }

        /// <summary>
        /// Fills the dashboard counters. It counts customers by IsVerified true and false, and sums
        /// view and download counts over CustomerLogs.
        /// </summary>
        public async Task<ChartDetailsModel> GetChartDetails()
        {
            var chart = new ChartDetailsModel();
            try
            {
                chart.RegisterUser = await _dbContext.CustomerDetail.Where(x => x.IsVerified == true).CountAsync();
                chart.UnRegistered = await _dbContext.CustomerDetail.Where(x => x.IsVerified == false).CountAsync();

                // Only rows with a positive count are loaded and then summed in memory. For
                // example, view counts 3 and 5 give ViewedStatement 8, and rows with 0 or null
                // never contribute.
                var viewedLogs = await _dbContext.CustomerLogs.Where(x => x.ViewCount > 0).ToListAsync();
                chart.ViewedStatement = viewedLogs.Select((log) => new { data = log.ViewCount != null ? log.ViewCount.Value : 0 }).ToList().Sum(x => x.data);

                var downloadedLogs = await _dbContext.CustomerLogs.Where(x => x.DownloadCount > 0).ToListAsync();
                chart.DownloadedStatement = downloadedLogs.Select((log) => new { data = log.DownloadCount != null ? log.DownloadCount.Value : 0 }).ToList().Sum(x => x.data);
            }
            catch (Exception)
            {
                // Counters set before the failure are kept and the rest stay at their defaults.
                return chart;
            }
            return chart;
        }

        /// <summary>
        /// Looks up a customer by phone number and reports whether an OTP is stored for them.
        /// </summary>
        public async Task<ResponseModel> GetOtpByPhoneNumber(string phoneNumber)
        {
            ResponseModel model = new ResponseModel();
            // Starts from the failure response, so an unknown number, a customer without an OTP,
            // or an exception all return code 500 with this message.
            model.Code = 500;
            model.Msg = "Mobile no is not found in the database or OTP has not yet created";
            try
            {
                var user = await _dbContext.CustomerDetail.Where(x => x.PhoneNumber != null && x.PhoneNumber == phoneNumber).FirstOrDefaultAsync();
                if (user != null && user.OTP != null)
                {
                    // Code 200 is set only for a matching customer whose OTP is non-null.
                    model.Code = 200;
                    model.Msg = "The OTP is " + user.OTP;
                }
            }
            catch (Exception)
            {
                return model;
            }
            return model;
        }
    }
}
