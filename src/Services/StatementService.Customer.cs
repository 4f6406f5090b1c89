/*
 * Handles customer-facing account operations on the shared _dbContext. It verifies a customer by
 * account number and phone number, records acceptance of terms and conditions, and stores and
 * reads a one-time code. It also counts statement views and downloads per bill month, builds
 * dashboard totals, and creates and lists payment arrangements. The five methods returning
 * ResponseModel start with Code 201 and a generic message, and switch to 200 only on their success
 * path. VerifyUserData refuses a customer whose terms flag is unset, so VerifyUserTC has to
 * succeed first. Most methods catch exceptions and return their default or partly filled result
 * instead of rethrowing.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using CynoTix.DatabaseEntity;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.Enums;
using CynoTix.Interfaces;
using static CynoTix.Models.APIModels.CommonModel;
using static CynoTix.Models.CommonModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace CynoTix.Services
{
    public partial class StatementService : IStatementService
    {
        /// <summary>
        /// Runs three checks in order, each returning 201 with its own message on failure: an
        /// unverified user linked to the account with that phone number exists, that user approved
        /// the terms, and the stored OTP equals the supplied one exactly (case-sensitive). A
        /// non-empty email replaces the stored one; an empty or null email keeps it.
        /// </summary>
        public async Task<ResponseModel> VerifyUserData(string accountNumber, string contactDetails, string otp, string email)
        {
            ResponseModel response = new();
            response.Code = 201;
            response.Msg = "Something went wrong , Please try again";
            // Because of the IsVerified == false filter, an already verified customer falls into
            // the generic failure rather than a distinct message; with several matching rows the
            // first one returned is used, as there is no ordering.
            var data = _dbContext.AccountDetails.Include(x => x.User).Where(x => x.User != null && x.AccountNumber == accountNumber
            && x.User.PhoneNumber == contactDetails && x.User.IsVerified == false).FirstOrDefault();
            if (data == null)
            {
                return response;
            }
            if (!data.User.IsTermsCondApproved)
            {
                response.Msg = "Kindly verify the T&C.";
                return response;
            }
            if (data.User.OTP != otp)
            {
                response.Msg = "Invalid OTP";
                return response;
            }
            // The customer is loaded again by UserId, so the flag and email are changed on that
            // CustomerDetail entity before Update marks it modified.
            var userData = _dbContext.CustomerDetail.Where(x => x.Id == data.UserId).FirstOrDefault();
            if (userData == null)
            {
                response.Msg = "Something went wrong , Please try after sometime";
                return response;
            }
            userData.IsVerified = true;
            if (!string.IsNullOrEmpty(email))
            {
                userData.Email = email;
            }
            _dbContext.CustomerDetail.Update(userData);
            // If no row is written, Code stays 201 with the generic message, even though every
            // check passed.
            var statusData = await _dbContext.SaveChangesAsync();
            if (statusData > 0)
            {
                response.Code = 200;
                response.Msg = "Successfully Verified";
            }
            return response;
        }

        /// <summary>
        /// Sets IsTermsCondApproved on the customer linked to the account and phone number; unlike
        /// VerifyUserData it does not filter on IsVerified. An already approved customer gets Code
        /// 500 so callers can tell it apart from a missing match (201).
        /// </summary>
        public async Task<ResponseModel> VerifyUserTC(string accountNumber, string contactDetails)
        {
            ResponseModel response = new();
            response.Code = 201;
            response.Msg = "Something went wrong , Please try again";
            var data = await _dbContext.AccountDetails.Include(x => x.User).Where(x => x.User != null && x.AccountNumber == accountNumber
            && x.User.PhoneNumber == contactDetails).FirstOrDefaultAsync();
            if (data == null)
            {
                return response;
            }
            if (data.User.IsTermsCondApproved)
            {
                response.Code = 500;
                response.Msg = "T&C already verified";
                return response;
            }
            
            
            var userData = await _dbContext.CustomerDetail.Where(x => x.Id == data.UserId).FirstOrDefaultAsync();

            // A customer row with Id 0 is treated like a missing one and leaves the 201 response
            // unchanged.
            if (userData != null && userData.Id > 0)
            {
                userData.IsTermsCondApproved = true;
                userData.UpdatedAt = DateTime.UtcNow;
                _dbContext.CustomerDetail.Update(userData);
                var statusData = await _dbContext.SaveChangesAsync();
                if (statusData > 0)
                {
                    response.Code = 200;
                    response.Msg = "Successfully Verified";
                }
            }
            return response;
        }
        /// <summary>
        /// Keeps one log row per account number and bill month pair. Example: the first View of
        /// "32024" creates ViewCount 1, DownloadCount 0; a later Download on the same pair raises
        /// DownloadCount to 1. Any other searchLogType only refreshes UpdateDate on an existing
        /// row, or creates a row with both counters at 0.
        /// </summary>
        public async Task<bool> InsertUpdateCustomerLogs(string accountNumber , int searchLogType , string billMonth)
        {
            bool IsUpdated = false;
            try
            {
                var data = await _dbContext.CustomerLogs.Where(x => x.AccountNo == accountNumber && x.BillMonth == billMonth).FirstOrDefaultAsync();
                if(data != null)
                {
                    // UpdateDate uses local time (DateTime.Now), while the other methods here
                    // stamp UtcNow.
                    data.UpdateDate = DateTime.Now;
                    data.AccountNo = accountNumber;
                    data.BillMonth = billMonth;
                    if(searchLogType == (int)ApplicationEnums.SerchLogsType.View)
                    {
                        data.ViewCount = data.ViewCount + 1;
                    }
                    else if(searchLogType == (int)ApplicationEnums.SerchLogsType.Download)
                    {
                        data.DownloadCount = data.DownloadCount + 1;
                    }
                    _dbContext.CustomerLogs.Update(data);
                    IsUpdated = true;
                }
                else
                {
                    CustomerLog logsData = new CustomerLog();
                    logsData.AccountNo = accountNumber;
                    logsData.BillMonth = billMonth;
                    logsData.UpdateDate = DateTime.Now;
                    logsData.ViewCount = searchLogType == (int)ApplicationEnums.SerchLogsType.View ? 1 : 0;
                    logsData.DownloadCount = searchLogType == (int)ApplicationEnums.SerchLogsType.Download ? 1 : 0;
                    _dbContext.CustomerLogs.Add(logsData);
                    IsUpdated = true;
                }
                // True is returned whenever no exception occurs, whether or not the save writes
                // rows; any failure in the query or save gives false.
                await _dbContext.SaveChangesAsync();
            }
            catch
            {
                return false;
            }

            return IsUpdated;
        }
        /// <summary>
        /// Returns the stored OTP itself in Msg with Code 200. When several accounts match, the
        /// user with the latest CreatedAt wins; a null OTP or no match leaves 201.
        /// </summary>
        public async Task<ResponseModel> GetTheOtp(string accountNumber, string contactDetails)
        {
            ResponseModel response = new();
            response.Code = 201;
            response.Msg = "Something went wrong , Please try again";
            var data = await _dbContext.AccountDetails.Include(x => x.User).Where(x => x.User != null && x.AccountNumber == accountNumber
            && x.User.PhoneNumber == contactDetails).OrderByDescending(x => x.User.CreatedAt).Select(x => x.User.OTP).FirstOrDefaultAsync();
            if (data == null)
            {
                return response;
            }
            response.Code = 200;
            response.Msg = data;
            return response;
        }
        /// <summary>
        /// Stores the given otp on the most recently created customer with this phone number; no
        /// code is generated here. Code 200 is set without checking how many rows SaveChangesAsync
        /// wrote, and an exception returns the same "not registered" message as a missing customer.
        /// </summary>
        public async Task<ResponseModel> LoginUserByOTP(string contactDetails, string otp)
        {
            ResponseModel response = new();
            response.Code = 201;
            response.Msg = "Your number is not registered with us.";
            try
            {
                var user = await _dbContext.CustomerDetail.Where(x => x.PhoneNumber == contactDetails).OrderByDescending(x => x.CreatedAt).FirstOrDefaultAsync();
                if (user == null)
                {
                    return response;
                }
                user.OTP = otp;
                user.UpdatedAt = DateTime.UtcNow;
                await _dbContext.SaveChangesAsync();
                response.Code = 200;
                response.Msg = "OTP saved";
            }
            catch
            {
                return response;
            }
            return response;
        }
        /// <summary>
        /// Fills contact details, finds the latest bill month in Bdp92001s, adds up that month's
        /// transaction and VAT amounts into TotalAmount, and builds a payment link when an easy-pay
        /// record exists. TotalBalance is only reset to 0. Any exception returns the model as
        /// filled so far.
        /// </summary>
        public async Task<DashboardModel> GetDashboardData(string accountNumber,string email)
        {
            DashboardModel model=new DashboardModel();
            try
            {
                string firstTwo=string.Empty;
                model.TotalBalance = 0;
                // Only with a blank account number does the email lookup fill the contact fields;
                // the queries below still run with that blank value.
                if (string.IsNullOrWhiteSpace(accountNumber))
                {
                    var customer = await _dbContext.CustomerDetail.Where(x => x.Email == email).FirstOrDefaultAsync();
                    if(customer != null)
                    {
                        model.Name = customer.FirstName + " " + customer.LastName;
                        model.CellNo = customer.PhoneNumber ?? "";
                        model.Email = customer.Email ?? "";
                    }
                }
                // The latest bill month comes first: by year (the last four characters), then by month.
                var getDetails = await _dbContext.Bdp92001s.Where(x => x.AccountNo == accountNumber).OrderByDescending(x => x.BillMonth.Substring(x.BillMonth.Length - 4, 4)).ThenByDescending(x => x.BillMonth.Length).ThenByDescending(x => (x.BillMonth)).ThenByDescending(x => x.UpdatedDate).FirstOrDefaultAsync();
                // BillMonth holds the month without a leading zero followed by a four-digit year,
                // for example "32024" (length 5) or "112024" (length 6).
                if (getDetails == null || getDetails.BillMonth == null)
                {
                    return model;
                }
                // Example: "32024" gives year "2024" and month "03", key "202403"; "112024" gives
                // "202411". A BillMonth shorter than four characters makes Substring throw, which
                // ends in the catch.
                string lastFourChars = getDetails.BillMonth.Substring(getDetails.BillMonth.Length - 4);
                if (getDetails.BillMonth.Length == 5)
                {
                    firstTwo = "0" + getDetails.BillMonth.Substring(0, 1);
                }
                else
                {
                    firstTwo = getDetails.BillMonth.Substring(0, 2);
                }
                // Details of the account's linked user replace any taken from the email lookup. If
                // both name parts are empty, CustomerInfo.Name is used ("NA" when null); if only
                // one is empty, the name keeps a leading or trailing space.
                var getCustomer = await _dbContext.AccountDetails.Include(x => x.User).Where(x => x.User != null && x.AccountNumber == accountNumber).FirstOrDefaultAsync();
                if (getCustomer != null)
                {
                    model.Name = getCustomer.User.FirstName + " " + getCustomer.User.LastName;
                    if(string.IsNullOrEmpty(getCustomer.User.FirstName) && string.IsNullOrEmpty(getCustomer.User.LastName))
                    {
                        var customerInfo=await _dbContext.CustomerInfo.Where(x=>x.AccountNo==getCustomer.AccountNumber).FirstOrDefaultAsync();
                        if(customerInfo != null)
                        {
                            model.Name = customerInfo.Name ?? "NA";
                        }
                    }
                    model.CellNo = getCustomer.User.PhoneNumber ?? "";
                    model.AccountNo = getCustomer.AccountNumber ?? "";
                    model.Email = getCustomer.User.Email ?? "";
                }
               
                // Transactions must match both the BillMonth text and the derived yyyymm key; they
                // are listed by TransactionDate.
                var transactionList = await _dbContext.Extrtran999s.Where(x => x.AccountNumber == accountNumber && x.BillMonth == getDetails.BillMonth && x.Yyyymm == (lastFourChars + firstTwo)).OrderBy(x=>x.TransactionDate).ToListAsync();
                foreach (var item in transactionList.ToList())
                {
                    // Amounts are stored as text: "NA" counts as 0, and anything else goes through
                    // Convert.ToDecimal under the current culture. That call throws on non-numeric
                    // text, so the catch returns a partial total. Example: amounts "100.00" and
                    // "NA" with VAT "15.00" give 115.00.
                    model.TotalAmount = model.TotalAmount + (item.TransactionAmount == "NA" ? 0 : Convert.ToDecimal(item.TransactionAmount));
                }
                foreach (var item in transactionList.ToList())
                {
                    model.TotalAmount = model.TotalAmount + (item.VatAmount == "NA" ? 0 : Convert.ToDecimal(item.VatAmount));
                }
                var easyPay = await _dbContext.CustomersEasyPays.Where(x => x.AccountNo == accountNumber).FirstOrDefaultAsync();
                if (easyPay != null)
                {
                    // The link carries the account number and TotalAmount formatted with the
                    // default ToString, so it depends on the culture's decimal separator.
                    model.EasyPayNumber = "https://www.easypay.co.za/ReA?b="+accountNumber + "&a=" + model.TotalAmount.ToString();
                }
            }
            catch
            {
                return model;
            }
            return model;
        }

        /// <summary>
        /// Returns the account's arrangements with the highest Id first; no match or an exception
        /// gives an empty list.
        /// </summary>
        public async Task<List<PaymentArrangements>> GetPaymentArrangement(string accountNumber)
        {
            var payment = new List<PaymentArrangements>();
            try
            {
                payment = await _dbContext.PaymentArrangements.Where(x => x.AccountNo == accountNumber).OrderByDescending(x=>x.Id).ToListAsync();
            }
            catch
            {
                return payment;
            }
            return payment;
        }
        /// <summary>
        /// Lists every arrangement whose status is not paymentSuccess, newest Id first. Each row
        /// costs one CustomerDetail query, and rows whose user is missing or has Id 0 are dropped.
        /// Name is "NA" when FirstName is null; a null LastName leaves a trailing space. On an
        /// exception, the rows gathered so far are returned.
        /// </summary>
        public async Task<List<PaymentArrangementModelWithUserDetails>> GetPaymentArrangementAdmin()
        {
            var payment = new List<PaymentArrangementModelWithUserDetails>();
            try
            {
                var getAllPayments = await _dbContext.PaymentArrangements.OrderByDescending(x => x.Id).Where(x=>x.Status != PaymentStatus.paymentSuccess).ToListAsync();
                if(getAllPayments != null && getAllPayments.Any())
                {
                    foreach(var item in getAllPayments.ToList())
                    {
                        var getUser = await _dbContext.CustomerDetail.Where(x => x.Id == item.UserId).FirstOrDefaultAsync();
                        if (getUser != null && getUser.Id!=0)
                        {
                            payment.Add(new PaymentArrangementModelWithUserDetails()
                            {
                                AccountNo = item.AccountNo,
                                AdminComment = item.AdminComment,
                                Status = item.Status,
                                ArragementsAmount = item.ArragementsAmount,
                                CreatedAt = item.CreatedAt,
                                Duration = item.Duration,
                                EasyPayNo = item.EasyPayNo,
                                UserId = item.UserId,
                                Email = getUser.Email ?? "NA",
                                Name = getUser.FirstName != null ? (getUser.FirstName + " " + getUser.LastName) : "NA",
                                Notes = item.Notes,
                                Id = item.Id,
                                TransactionId = item.TransactionId,
                                PhoneNumber = getUser.PhoneNumber ?? "NA"
                            });
                        }
                    }
                }
            }
            catch
            {
                return payment;
            }
            return payment;
        }
        /// <summary>
        /// Requires a CustomersEasyPays record for the account with a non-zero EasypayNo, or
        /// returns 201 with the not-found message. It then saves a pending arrangement for userId
        /// and, when a row is written, returns that easy-pay number as text in Msg with Code 200.
        /// </summary>
        public async Task<ResponseModel> SavePaymentArrangements(PaymentArrangementModel model,int userId)
        {
            ResponseModel response = new ResponseModel();
            response.Code = 201;
            response.Msg = Resource.ApplicationStrings.SomethingWentWrong;
            try
            {
                var getDetails = await _dbContext.CustomersEasyPays.Where(x=>x.AccountNo == model.AccountNo).FirstOrDefaultAsync();
                if(getDetails == null || getDetails.Id == 0 || getDetails.EasypayNo == 0)
                {
                    response.Msg = Resource.ApplicationStrings.EasyPayNumberNotFound;
                    return response;
                }
                PaymentArrangements payment = new PaymentArrangements()
                {
                    Duration = model.Duration,
                    AccountNo = model.AccountNo,
                    Status = PaymentStatus.paymentPending,
                    ArragementsAmount = model.ArragementsAmount,
                    EasyPayNo = getDetails.EasypayNo.ToString() ?? "",
                    Notes= model.Notes,
                    UserId = userId,
                    CreatedAt = DateTime.UtcNow,
                };
                _dbContext.PaymentArrangements.Add(payment);
                var paymentStatus = await _dbContext.SaveChangesAsync();
                if(paymentStatus > 0)
                {
                    response.Code = 200;
                    response.Msg = getDetails.EasypayNo.ToString() ?? "";
                }
            }
            catch (Exception ex)
            {
                // The exception's own message is passed back in Msg while Code stays 201.
                response.Msg = ex.Message;
                return response;
            }
            return response;
        }
    }
}
