/*
 * Admin and helpdesk operations of the statement service, all run against the shared _dbContext.
 * It covers login checks by role, status changes on payment arrangements and issues that text the
 * customer and write a log entry, dashboard counts and listings, and creation of helpdesk
 * accounts. Most methods start from a failure response (201, or 500 when creating an account) and
 * set 200 only after the database step and any SMS send succeed. An exception returns that preset
 * response. The two status-update methods run in a fixed order: load by id, change fields, save,
 * build the message, look up the phone number, send, log, and only then decide the result code.
 */
using Microsoft.EntityFrameworkCore;
using CynoTix.DatabaseEntity;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.Enums;
using CynoTix.Helper;
using CynoTix.Interfaces;
using static CynoTix.Models.APIModels.CommonModel;
using static CynoTix.Models.CommonModel;
using CynoTix.Resource;
using System;

namespace CynoTix.Services
{
    public partial class StatementService : IStatementService
    {
        /// <summary>
        /// Matches one CustomerDetail row whose trimmed email equals the trimmed input email, whose
        /// OTP column equals the supplied password and whose role is Admin. A match returns 200
        /// with the profile fields; no match leaves the preset 201 response.
        /// </summary>
        public async Task<CustomerDetailsModel> VerifyAdminCrenditials(AdminModel model)
        {
            CustomerDetailsModel response = new CustomerDetailsModel();
            response.Code = 201;
            response.Msg = ApplicationStrings.SomethingWentWrong;
            try
            {
                var check = await _dbContext.CustomerDetail.Where(x => x.Email != null && x.Email.Trim() == model.Email.Trim() && x.OTP == model.Password && x.UserRole == UserRole.Admin).FirstOrDefaultAsync();
                if (check != null && check.Id > 0)
                {
                    // A missing ChatId is filled once and saved before the response is built, so
                    // later logins return the same id. The value is a GUID with its four hyphens
                    // removed, giving 32 hex characters.
                    if (string.IsNullOrEmpty(check.ChatId))
                    {
                        check.ChatId = Guid.NewGuid().ToString().Replace("-", string.Empty);
                        await _dbContext.SaveChangesAsync();
                    }
                    response.Code = 200;
                    response.Msg = ApplicationStrings.Success;
                    response.UserRole = check.UserRole;
                    response.UserName = check.UserName;
                    response.FirstName = check.FirstName;
                    response.LastName = check.LastName;
                    response.ChatId = check.ChatId;
                    response.ProfilePic = check.ProfilePic;
                    response.Email = check.Email;
                    response.Id = check.Id;
                }
            }
            catch
            {
                return response;
            }
            return response;
        }
        /// <summary>
        /// The same check as the admin login, but the query requires the Helpdesk role. An admin
        /// row therefore fails here, and a helpdesk row fails the admin check.
        /// </summary>
        public async Task<CustomerDetailsModel> VerifyHelpdeskCrenditials(AdminModel model)
        {
            CustomerDetailsModel response = new CustomerDetailsModel();
            response.Code = 201;
            response.Msg = ApplicationStrings.SomethingWentWrong;
            try
            {
                var check = await _dbContext.CustomerDetail.Where(x => x.Email != null && x.Email.Trim() == model.Email.Trim() && x.OTP == model.Password && x.UserRole == UserRole.Helpdesk).FirstOrDefaultAsync();
                if (check != null && check.Id > 0)
                {
                    if (string.IsNullOrEmpty(check.ChatId))
                    {
                        check.ChatId = Guid.NewGuid().ToString().Replace("-", string.Empty);
                        await _dbContext.SaveChangesAsync();
                    }
                    response.Code = 200;
                    response.Msg = ApplicationStrings.Success;
                    response.UserRole = check.UserRole;
                    response.UserName = check.UserName;
                    response.FirstName = check.FirstName;
                    response.LastName = check.LastName;
                    response.ChatId = check.ChatId;
                    response.ProfilePic = check.ProfilePic;
                    response.Email = check.Email;
                    response.Id = check.Id;
                }
            }
            catch
            {
                return response;
            }
            return response;
        }
        public async Task<ResponseModel> UpdatePaymentsByAdmin(int id, int status, string comment, bool smsStatus, int supportId)
        {
            ResponseModel response = new ResponseModel();
            response.Code = 201;
            response.Msg = ApplicationStrings.SomethingWentWrong;
            try
            {
                // A missing id leaves check null and the method returns the preset 201 response
                // without saving or sending anything.
                var check = await _dbContext.PaymentArrangements.Where(x => x.Id == id).FirstOrDefaultAsync();
                if (check != null && check.Id > 0)
                {
                    // The int is cast to PaymentStatus as given, and the same number is passed to
                    // the log call below.
                    check.Status = (PaymentStatus)status;
                    check.AdminComment = comment;
                    _dbContext.PaymentArrangements.Update(check);
                    var update = await _dbContext.SaveChangesAsync();
                    // The SMS step runs only if SaveChangesAsync reports at least one written row.
                    // Zero rows falls through to the 201 response.
                    if (update > 0)
                    {
                        // With smsStatus true, the admin's comment is sent after a greeting line.
                        // Otherwise a templated status message carries the arrangement id: for id
                        // 42 the text reads "Ticket no RMS-PMTAR-42", followed by the status text
                        // from CommonHelper.GetStatus.
                        var messageBody = smsStatus == true ? "Hello User \n " + comment : $"Good day, your payment arrangement request, Ticket no RMS-PMTAR-{check.Id} for payment arrangement status has changed to {CommonHelper.GetStatus((PaymentStatus)status)} from Northfield Council.";
                        var number = await CommonHelper.GetUserPhoneNumberAsync(_dbContext, check.UserId);
                        // A missing phone number is passed as an empty string, so the failure
                        // shows up in the boolean SendSMS returns.
                        var result = await SMSHelper.SendSMS(number ?? string.Empty, messageBody!);
                        // The log is written whether the send succeeded or not, and records the
                        // SMS outcome. The type argument is 1 here; the issue path below passes 2.
                        await CommonHelper.SaveLogAsync(_dbContext, supportId, status, messageBody, 1, check.UserId, $"RMS - PMTAR -{check.Id}", smsStatus, result);
                        if (!result)
                        {
                            // The new status and comment are already saved at this point, so this
                            // 201 reports only the failed text message.
                            return new ResponseModel { Code = 201, Msg = "Unable to send sms." };
                        }
                        response.Code = 200;
                        response.Msg = ApplicationStrings.Success;
                        return response;
                    }
                }
            }
            catch
            {
                return response;
            }
            return response;
        }
        public async Task<List<Issues>> GetIssuesDetails()
        {
            List<Issues> model = new List<Issues>();
            try
            {
                // Returns every issue whose status is anything other than Success, newest Date
                // first. No rows, or an error, yields an empty list.
                var result = await _dbContext.Issues.Where(x=>x.Status != IssueStatus.Success).OrderByDescending(x=>x.Date).ToListAsync();
                if (result != null && result.Any())
                {
                    model = result;
                }
            }
            catch
            {
                return model;
            }
            return model;
        }
        /// <summary>
        /// Follows the same save-then-notify order as UpdatePaymentsByAdmin, but works on Issues
        /// and stores the comment as ResolveComment.
        /// </summary>
        public async Task<ResponseModel> IssueResolveAndStatusChange(int id, string comment, IssueStatus status, int supportId, bool smsStatus)
        {
            ResponseModel response = new ResponseModel();
            response.Code = 201;
            response.Msg = ApplicationStrings.SomethingWentWrong;
            try
            {
                var check = await _dbContext.Issues.Where(x => x.Id == id).FirstOrDefaultAsync();
                if (check != null && check.Id > 0)
                {
                    check.Status = status;
                    check.ResolveComment = comment;
                    _dbContext.Issues.Update(check);
                    var update = await _dbContext.SaveChangesAsync();
                    if (update > 0)
                    {
                        // With smsStatus true, the comment is sent on its own, without the
                        // greeting used for payment arrangements. In the template, the IssueStatus
                        // is cast by its numeric value to PaymentStatus before GetStatus looks up
                        // its text.
                        var messageBody = smsStatus == true ? comment : $"Good day your incident request, Ticket no RMS-PMTAR-{check.Id} for incident status has changed to {CommonHelper.GetStatus((PaymentStatus)status)} from Northfield Council.";
                        var number = await CommonHelper.GetUserPhoneNumberAsync(_dbContext, check.UserId);
                        var result = await SMSHelper.SendSMS(number ?? string.Empty, messageBody!);
                        // The type argument is 2 for issues, and the IssueStatus is logged as its
                        // int value.
                        await CommonHelper.SaveLogAsync(_dbContext, supportId, (int)status, messageBody, 2, check.UserId, $"RMS - PMTAR -{check.Id}", smsStatus, result);
                        if (!result)
                        {
                            return new ResponseModel { Code = 201, Msg = "Unable to send sms."};
                        }
                        response.Code = 200;
                        response.Msg = ApplicationStrings.Success;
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
        /// Inner join on AccountNo. An arrangement with no matching CustomerInfo row is left out,
        /// and one that matches two CustomerInfo rows appears twice. Results are sorted by numeric
        /// status, highest first.
        /// </summary>
        public async Task<List<PaymentArrangementsDetails>> GetPaymentArrangements()
        {
            return await _dbContext.PaymentArrangements
                .Join(
                    _dbContext.CustomerInfo.AsNoTracking(),
                    payment => payment.AccountNo,
                    customer => customer.AccountNo,
                    (payment, customer) => new PaymentArrangementsDetails
                    {
                        Name = customer.Name ?? String.Empty,
                        Amount = payment.ArragementsAmount,
                        Status = (int)payment.Status
                    })
                .AsNoTracking()
                .OrderByDescending(x => x.Status)
                .ToListAsync();
        }
        /// <summary>
        /// Joins Issues.UserId to CustomerDetail.Id and returns resolved as well as open issues, in
        /// no set order. Name is built as first name, a space, then last name.
        /// </summary>
        public async Task<List<IssuesDetails>> GetAccountIssues()
        {
            return await _dbContext.Issues
           .Join(
               _dbContext.CustomerDetail.AsNoTracking(),
               issue => issue.UserId,
               customer => customer.Id,
               (issue, customer) => new IssuesDetails
               {
                   Name = customer.FirstName + " " + customer.LastName,
                   IssuesType = issue.IssuesType,
                   Description = issue.Description,
                   Details = issue.Details,
                   ImagePath = issue.ImagePath,
                   Status = issue.Status,
                   Date = issue.Date,
                   ResolveComment = issue.ResolveComment ?? string.Empty,
               })
           .AsNoTracking()
           .ToListAsync();
        }
        /// <summary>
        /// Counts arrangements whose status is anything but paymentSuccess.
        /// </summary>
        public async Task<long> ActivePaymentsAccountsCount()
        {
            return await _dbContext.PaymentArrangements
                .AsNoTracking()
                .CountAsync(payment => payment.Status != PaymentStatus.paymentSuccess);
        }
        /// <summary>
        /// Counts issue rows that are not Success, so a user with three open issues adds 3.
        /// </summary>
        public async Task<long> IssuesActive()
        {
            return await _dbContext.Issues
            .AsNoTracking()
            .CountAsync(x => x.Status != IssueStatus.Success);
        }
        /// <summary>
        /// Counts distinct users with at least one non-Success issue. For example, user 5 with
        /// three open issues and user 7 with one open issue gives 2, where IssuesActive would give
        /// 4.
        /// </summary>
        public async Task<long> AccountsCount()
        {
            return await _dbContext.Issues
            .AsNoTracking()
            .Where(x => x.Status != IssueStatus.Success)
            .Select(x => x.UserId)
            .Distinct()
            .CountAsync();
        }
        /// <summary>
        /// Only helpdesk accounts with IsVerified set are returned, which includes every account
        /// CreateHelpdeskModel adds.
        /// </summary>
        public async Task<List<CustomerDetails>> GetHelpdeskUsers()
        {
            return await _dbContext.CustomerDetail.Where(x=>x.UserRole == UserRole.Helpdesk && x.IsVerified == true).ToListAsync();
        }
        public async Task<ResponseModel> CreateHelpdeskModel(AgentModel model)
        {
            ResponseModel response = new ResponseModel();
            // Starts at 500 with no Msg set. Msg stays unset unless a duplicate is found or the
            // save succeeds.
            response.Code = 500;
            try
            {
                var check = await _dbContext.CustomerDetail.Where(x => x.Email != null && x.Email.ToLower().Trim() == model.Email.ToLower().Trim()).FirstOrDefaultAsync();
                if (check != null)
                {
                    response.Msg = "User is already exists";
                    return response;
                }
                // The new account's password goes into the OTP column, the field
                // VerifyHelpdeskCrenditials compares against. This ChatId keeps its hyphens (36
                // characters), unlike the 32-character form set at login, and AccountNo is the
                // fixed text "NA".
                var obj = new CustomerDetails
                {
                    ChatId = Guid.NewGuid().ToString(),
                    IDNumber = model.IdNumber,
                    PhoneNumber = model.PhoneNo,
                    CreatedAt = DateTime.UtcNow,
                    Email = model.Email,
                    FirstName = model.FirstName,
                    IsTermsCondApproved = true,
                    IsVerified = true,
                    LastName = model.LastName,
                    Title = Convert.ToInt16(model.Title),
                    OTP = model.Password,
                    UpdatedAt = DateTime.UtcNow,
                    UserRole = UserRole.Helpdesk,
                    UserName = model.FirstName + " " + model.LastName,
                    AccountNo = "NA"
                };
                _dbContext.CustomerDetail.Add(obj);
                var result = await _dbContext.SaveChangesAsync();
                // If no row is written, the response keeps code 500 and a null Msg.
                if (result > 0)
                {
                    response.Msg = ApplicationStrings.Success;
                    response.Code = 200;
                }
            }
            catch
            {
                return response;
            }
            return response;
        }
    }
}
