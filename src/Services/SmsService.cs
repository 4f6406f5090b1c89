/*
 * Sends SMS text through SMSHelper and records each delivery in the database. The bulk send goes
 * to every BulkSms row not yet marked sent, and the single send goes to one number and then flags
 * the matching indigent registration request. Both return false for empty text.
 */
using Microsoft.EntityFrameworkCore;
using CynoTix.DatabaseEntity;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.Helper;
using CynoTix.Interfaces;

namespace CynoTix.Services
{
    public class SmsService : ISms
    {
        private readonly ApplicationDbContext _dbContext;

        public SmsService(ApplicationDbContext dbContext)
        {
            _dbContext = dbContext;
        }
        /// <summary>
        /// Returns true if at least one row was sent and saved. Rows whose send fails stay unsent
        /// for a later call. Each success is saved at once, so a later failure keeps earlier rows
        /// marked sent.
        /// </summary>
        public async Task<bool> SendBulkSms(string sms)
        {
            bool result = false;
            try
            {
                if (string.IsNullOrEmpty(sms))
                    return result;

                List<BulkSms>? bulks = await _dbContext.BulkSms.Where(x => x.IsSent == false).ToListAsync();
                if (bulks != null && bulks.Any())
                {
                    foreach (var bulk in bulks)
                    {
                        bool isSent = SMSHelper.SendSMS(bulk.MobileNumber, sms).GetAwaiter().GetResult();
                        if (isSent)
                        {
                            bulk.IsSent = true;
                            _dbContext.BulkSms.Update(bulk);
                            int saved = await _dbContext.SaveChangesAsync();
                            if (saved > 0)
                            {
                                result = true;
                            }
                        }

                    }
                }
            }
            catch
            {
                // An exception stops the loop, and the returned flag still shows whether any row
                // was saved before it.
                return result;
            }

            return result;
        }

        /// <summary>
        /// Sends to the given number, then marks the request whose RowId equals requestId. Returns
        /// true only when both the send and the save succeed.
        /// </summary>
        public async Task<bool> SendSms(string sms,string mobile,int requestId)
        {
            bool result = false;
            try
            {
                if (string.IsNullOrEmpty(sms))
                    return result;

                bool isSent = SMSHelper.SendSMS(mobile, sms).GetAwaiter().GetResult();
                if(isSent)
                {
                    IndigentRegisterRequest? request = await _dbContext.IndigentRegisterRequests.Where(x => x.RowId == requestId).FirstOrDefaultAsync();
                    if (request == null)
                    {
                        // The message has already gone out at this point, yet false is returned
                        // and nothing is recorded.
                        return false;
                    }
                    request.IsSMSSent = true;
                    request.updatedOn = DateTime.UtcNow;
                    _dbContext.IndigentRegisterRequests.Update(request);
                    int saved = await _dbContext.SaveChangesAsync();
                    if (saved > 0)
                    {
                        return true;
                    }
                }
            }
            catch
            {
                return result;
            }

            return result;
        }
    }
}
