/*
 * Serves admin and customer screens for account approval, payment arrangements, proof of payment
 * and application forms, reading and writing through the shared _dbContext. Each public method
 * wraps its work in a try block and on any exception returns the default it started with: a 201
 * response, an empty list, zero or a new empty model. Callers therefore cannot tell a failure from
 * an empty result. UpdateAccountDetailsByAdmin is the one method that writes; it saves an approval
 * status, sends an SMS and logs it. GetPaymentArrangementList calls GetAmount and
 * GetEasyPayNumberByAccountNumber for each account of a user.
 */
using Microsoft.Extensions.Configuration;
using CynoTix.Helper;
using CynoTix.Interfaces;
using CynoTix.Models.APIModels;
using static CynoTix.Models.APIModels.CommonModel;
using CynoTix.Services;
using Newtonsoft.Json;
using CynoTix.DatabaseEntity;
using CynoTix.DatabaseEntity.DatabaseContext;
using static CynoTix.Models.CommonModel;
using Microsoft.EntityFrameworkCore;
using CynoTix.Resource;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Net.Http.Headers;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using Microsoft.IdentityModel.Tokens;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CynoTix.Services
{
    public partial class StatementService: IStatementService
    {
        /// <summary>
        /// chatId must match a CustomerDetail row, which is taken as the acting admin; if none
        /// matches, the method returns 201 with its own message. If the account id is missing, or
        /// SaveChangesAsync reports zero rows, control falls through and the default 201 response
        /// is returned.
        /// </summary>
        public async Task<ResponseModel> UpdateAccountDetailsByAdmin(int id, int status, string comment, string chatId, int supportId, bool smsStatus)
        {
            ResponseModel response = new ResponseModel();
            // The response starts as a failure; only the path where both the save and the SMS
            // succeed turns it into 200.
            response.Code = 201;
            response.Msg = ApplicationStrings.SomethingWentWrong;
            try
            {
                var user = await _dbContext.CustomerDetail.Where(x => x.ChatId == chatId).FirstOrDefaultAsync();
                if (user == null || user.Id <= 0)
                {
                    response.Msg = "Something went wrong, Admin id not find";
                    return response;
                }
                var check = await _dbContext.AccountDetails.Where(x => x.Id == id).FirstOrDefaultAsync();
                if (check != null && check.Id > 0)
                {
                    // The raw int is cast straight to AccountStatus, and the same int is also used
                    // for the SMS wording and the log entry below.
                    check.IsApproved = (Enums.AccountStatus)status;
                    check.ApprovedComment = comment;
                    _dbContext.AccountDetails.Update(check);
                    var output = await _dbContext.SaveChangesAsync();
                    if (output > 0)
                    {
                        //SMS
                        string messageBody = string.Empty;
                        // When smsStatus is false the text is generated: a status equal to
                        // Approved reads "Approved" and any other value reads "Rejected". When
                        // smsStatus is true, the admin's comment is sent word for word.
                        if (!smsStatus)
                            messageBody = $"Good day, your account request, Account no {check.AccountNumber} for account approval status has changed to {(status == (int)Enums.AccountStatus.Approved ? "Approved" : "Rejected")} from Greenvale Council.";
                        else
                            messageBody = comment;

                        // If no phone number is found, an empty string is passed to SendSMS rather
                        // than null.
                        var phoneNumber = await CommonHelper.GetUserPhoneNumberAsync(_dbContext,check.UserId);
                        var sendSms = await SMSHelper.SendSMS(phoneNumber!=null?phoneNumber:"",messageBody);
                        // The log is written whether or not the SMS was delivered, and it records
                        // the sendSms result. Its reference text is built from the account id.
                        await CommonHelper.SaveLogAsync(_dbContext, supportId, status, messageBody, 3, check.UserId, $"RMS - PMTAR -{check.Id}",smsStatus,sendSms);
                        // The status change has already been saved at this point, so a failed SMS
                        // returns 201 while the database keeps the new status.
                        if (!sendSms)
                        {
                           
                            return new ResponseModel { Code = 201, Msg = $"Unable to send sms." };
                        }
                        else
                        {
                            response.Code = 200;
                            response.Msg = ApplicationStrings.Success;
                            return response;
                        }
                    }
                }

            }
            catch
            {
                return response;
            }
            return response;
        }
        /// <summary>
        /// Lists every account still Pending that has a linked user, each labelled "Approval
        /// Pending". Any null user field is shown as "NA".
        /// </summary>
        public async Task<List<AccountDetailModel>> GetUnRegisteredAccountNumbers()
        {
            List<AccountDetailModel> model = new List<AccountDetailModel>();
            try
            {
                var details = await _dbContext.AccountDetails.Include(x => x.User).Where(x => x.User != null && x.IsApproved == Enums.AccountStatus.Pending).ToListAsync();
                if (details != null && details.Any())
                {
                    foreach (var item in details.ToList())
                    {
                        model.Add(new AccountDetailModel
                        {
                            Status = "Approval Pending",
                            AccountId = item.Id,
                            AccountNumber = item.AccountNumber,
                            Email = item.User.Email ?? "NA",
                            FirstName = item.User.FirstName ?? "NA",
                            LastName = item.User.LastName ?? "NA",
                            IdNumber = item.User.IDNumber ?? "NA",
                            PhoneNumber = item.User.PhoneNumber ?? "NA",
                            UserId = item.User.Id,
                        });
                    }
                }
            }
            catch
            {
                return model;
            }
            return model;
        }
        /// <summary>
        /// Returns only active accounts of the given user. The holder name falls back to the user's
        /// email, then to "NA".
        /// </summary>
        public async Task<List<BillHistory>> GetAccountDetailsByUserId(int userId)
        {
            List<BillHistory> model = new List<BillHistory>();
            try
            {
                var details = await _dbContext.AccountDetails.Include(x => x.User).Where(x => x.User != null && x.UserId == userId && x.IsActive == true).ToListAsync();
                if (details != null && details.Any())
                {
                    foreach (var item in details.ToList())
                    {
                        model.Add(new BillHistory
                        {
                            AccountNumber = item.AccountNumber,
                            Email = item.User.Email ?? "NA",
                            HolderName = item.AccountHolderName ?? (item.User.Email ?? "NA"),
                            Status = item.IsApproved
                        });
                    }
                }
            }
            catch
            {
                return model;
            }
            return model;
        }

        /// <summary>
        /// For each account of the user, this builds the amount and the EasyPay number, then keeps
        /// only the accounts with a positive amount. An unknown user gives an empty list.
        /// </summary>
        public async Task<List<PaymentArrangementListViewModel>> GetPaymentArrangementList(int userId)
        {
            var payment = new List<PaymentArrangementListViewModel>();
            try
            {
                var users = await _dbContext.AccountDetails.Where(x => x.UserId == userId).ToListAsync();
                if (users.Count > 0)
                {
                    foreach (var item in users)
                    {
                        var pModel = new PaymentArrangementListViewModel();
                        pModel.AccountNo = item.AccountNumber;
                        // Math.Round on a decimal uses banker's rounding, so 10.125 becomes 10.12
                        // and 10.135 becomes 10.14.
                        pModel.Amount = Math.Round(GetAmount(item.AccountNumber), 2);
                        // The lookup is waited on synchronously inside the loop, so accounts are
                        // processed one after another on the same context.
                        pModel.EasyPayNumber = GetEasyPayNumberByAccountNumber(item.AccountNumber).GetAwaiter().GetResult();
                        payment.Add(pModel);
                    }
                    // The filter runs after rounding, so an amount of 0.004 rounds to 0 and the
                    // account is dropped.
                    payment = payment.Where(x => x.Amount > 0).ToList();
                }
            }
            catch
            {
                return payment;
            }
            return payment;
        }

        /// <summary>
        /// Takes the first CustomersEasyPays row for the account. It returns 0 when there is no
        /// row, when EasypayNo is null, or when the query throws.
        /// </summary>
        private async Task<long> GetEasyPayNumberByAccountNumber(string accountNo)
        {
            long easyPayNumber = 0;
            try
            {
                var account = await _dbContext.CustomersEasyPays.Where(x => x.AccountNo == accountNo).FirstOrDefaultAsync();
                if (account != null)
                {
                    if (account.EasypayNo.HasValue)
                    {
                        easyPayNumber = account.EasypayNo.Value;
                    }
                }
            }
            catch
            {
                return easyPayNumber;
            }
            return easyPayNumber;
        }
        /// <summary>
        /// Uses the newest transaction (by UpdatedDate) to pick a bill month, turns it into a
        /// yyyymm key, sums the parseable amounts for that month and returns a third of the total.
        /// Any exception, including one from Substring, gives 0.
        /// </summary>
        private decimal GetAmount(string accountNumber)
        {
            decimal totalAmount = 0;
            try
            {
                string billMonth = string.Empty;
               
                var latestTransaction = _dbContext.Extrtran999s
                    .Where(x => x.AccountNumber != null && x.AccountNumber == accountNumber)
                    .OrderByDescending(x => x.UpdatedDate)
                    .FirstOrDefault();

                if (latestTransaction == null)
                    return totalAmount;

                // A null BillMonth becomes empty. The Substring call below then gets a start index
                // of -4 and throws, so the catch returns 0.
                billMonth = latestTransaction.BillMonth ?? string.Empty;

                // BillMonth is read as month digits followed by a four-digit year. "112024" gives
                // lastFourChars "2024".
                int length = billMonth.Length;
                int excludeLastFourChars = length - 4;
                string lastFourChars = billMonth.Substring(excludeLastFourChars, length - excludeLastFourChars);
                // A five-character value has a single-digit month, which is padded: "32024" gives
                // "03", so the key is "202403". Any other length takes the first two characters:
                // "112024" gives "11", so the key is "202411".
                string firstTwo = (billMonth.Length == 5 ? "0" + billMonth.Substring(0, 1) : billMonth.Substring(0, 2));
                
                // Rows must match the account, the exact BillMonth string and the derived Yyyymm.
                // The query is only run when the foreach below enumerates it.
                var transactions = _dbContext.Extrtran999s
                    .Where(x => x.AccountNumber == accountNumber
                    && x.BillMonth == billMonth && x.Yyyymm == (lastFourChars + firstTwo))
                     .OrderBy(x => x.TransactionDate);
                                       
                foreach (var item in transactions)
                {
                    // Amounts are stored as text, and values that do not parse are skipped
                    // silently instead of failing the sum.
                    if (decimal.TryParse(item.TransactionAmount, out decimal converted))
                    {
                        totalAmount += converted;
                    }
                }
                // A positive total is divided by three, so 300 gives 100. A zero or negative total
                // returns 0.
                return totalAmount > 0 ? totalAmount / 3 : 0;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns the user's payment arrangement rows newest first by Id, or an empty list on
        /// error.
        /// </summary>
        public async Task<List<PaymentArrangements>> GetPaymentProofList( int userId)
        {
            var payment = new List<PaymentArrangements>();
            try
            {
                payment = await _dbContext.PaymentArrangements.Where(x => x.UserId == userId).OrderByDescending(x => x.Id).ToListAsync();
            }
            catch
            {
                return payment;
            }
            return payment;
        }


        /// <summary>
        /// Builds proof-of-payment details from an EazyPayPaymentHistories row. The holder name
        /// comes from the first Bdp92001s row with the same account number, or is empty if there is
        /// none.
        /// </summary>
        public async Task<PopModel> GetPaymentProofDetails(int id)
        {
            PopModel payment = null;
            try
            {
                var result = await _dbContext.EazyPayPaymentHistories.Where(x => x.Id == id).FirstOrDefaultAsync();
                if (result != null)
                {
                    var ownerObj = await _dbContext.Bdp92001s.Where(x => x.AccountNo == result.AccountNumber).FirstOrDefaultAsync();
                    payment = new PopModel
                    {
                        Id = result.Id,
                        MerchantId = result.MerchantId,
                        TerminalId = result.TerminalId,
                        PaymentDate = result.PaymentDate,
                        Reference = result.Reference,
                        EasyPayNumber = result.EasyPayNumber,
                        AccountNumber = result.AccountNumber,
                        Amount = result.Amount,
                        EchoData = result.EchoData,
                        CreatedAt = result.CreatedAt,
                        LastUpdatedAt = result.LastUpdatedAt,
                        AccountHolderName = ownerObj?.Name ?? string.Empty
                    };
                }
            }
            catch (Exception)
            {

            }
            // Never returns null: a missing id or a swallowed exception both give an empty
            // PopModel, so callers must check its fields.
            return payment ?? new PopModel();
        }

        /// <summary>
        /// Returns all business registrations, newest CreatedDate first. When there are no rows or
        /// the query fails, the empty list created here is returned.
        /// </summary>
        public async Task<List<IndigentBussinessRegistration>> GetBussinessApplications()
        {
            List<IndigentBussinessRegistration> model = new List<IndigentBussinessRegistration>();
            try
            {
                var details = await _dbContext.IndigentBussinessRegistrations.OrderByDescending(x=> x.CreatedDate).ToListAsync();
                if (details != null && details.Any())
                {
                    model = details;
                }
            }
            catch
            {
                return model;
            }
            return model;
        }


        /// <summary>
        /// Same pattern as the business list, but ordered by CreatedAt on MeterForms.
        /// </summary>
        public async Task<List<MeterForms>> GetMeterApplications()
        {
            List<MeterForms> model = new List<MeterForms>();
            try
            {
                var details = await _dbContext.MeterForms.OrderByDescending(x=> x.CreatedAt).ToListAsync();
                if (details != null && details.Any())
                {
                    model = details;
                }
            }
            catch
            {
                return model;
            }
            return model;
        }

        /// <summary>
        /// Returns all indigent registrations, newest CreatedDate first, or an empty list.
        /// </summary>
        public async Task<List<IndigentRegistration>> GetIndigentApplications()
        {
            List<IndigentRegistration> model = new List<IndigentRegistration>();
            try
            {
                var details = await _dbContext.IndigentRegistrations.OrderByDescending(x=> x.CreatedDate).ToListAsync();
                if (details != null && details.Any())
                {
                    model = details;
                }
            }
            catch
            {
                return model;
            }
            return model;
        }

        /// <summary>
        /// Returns all application forms, newest CreatedAt first, or an empty list.
        /// </summary>
        public async Task<List<ApplicationForm>> GetApplicationsForms()
        {
            List<ApplicationForm> model = new List<ApplicationForm>();
            try
            {
                var details = await _dbContext.ApplicationForms.OrderByDescending(x=> x.CreatedAt).ToListAsync();
                if (details != null && details.Any())
                {
                    model = details;
                }
            }
            catch
            {
                return model;
            }
            return model;
        }
        /// <summary>
        /// When no row has this id, or the query throws, a new IndigentRegistration is returned
        /// instead of null. Callers must tell it apart by its field values.
        /// </summary>
        public async Task<IndigentRegistration> GetIndigentApplicationDetails(int id)
        {
            IndigentRegistration model = new IndigentRegistration();
            try
            {
                var details = await _dbContext.IndigentRegistrations.Where(x => x.Id == id).FirstOrDefaultAsync();
                if (details != null)
                {
                    model = details;
                }
            }
            catch
            {
                return model;
            }
            return model;
        }
        /// <summary>
        /// Like the indigent lookup, this returns a new empty ApplicationForm rather than null when
        /// the id is not found or the query fails.
        /// </summary>
        public async Task<ApplicationForm> GetApplicationsFormDetails(int id)
        {
            ApplicationForm model = new ApplicationForm();
            try
            {
                var details = await _dbContext.ApplicationForms.Where(x => x.Id == id).FirstOrDefaultAsync();
                if (details != null)
                {
                    model = details;
                }
            }
            catch
            {
                return model;
            }
            return model;
        }
    }
}
