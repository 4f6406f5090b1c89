/*
 * Reads records for an administration view through the shared _dbContext, with no writes. Single
 * applications are fetched by id, and open helpdesk issues are joined with the contact details of
 * their customers. EasyPay payments are gathered for a user's accounts, and per-module status
 * tallies and plain totals are built. Most lookups fall back to an empty object or list when
 * nothing matches or the query throws, but the payment list wraps the error and rethrows it
 * instead.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Mvc.Rendering;
using CynoTix.Interfaces;
using CynoTix.Models;
using System.Collections.Generic;
using CynoTix.DatabaseEntity;
using System.Linq;
using System.Threading.Tasks;
using static CynoTix.Models.CommonModel;
using System;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.Enums;

namespace CynoTix.Services
{
    public partial class StatementService : IStatementService
    {

        /// <summary>
        /// Returns the business registration whose Id matches. If no row matches or the query
        /// throws, a new empty instance comes back instead of null, so callers cannot tell "not
        /// found" from "failed".
        /// </summary>
        public async Task<IndigentBussinessRegistration> GetBussinessApplicationDetails(int id)
        {
            // This default is returned both when the row is missing and from the catch block.
            var model = new IndigentBussinessRegistration();
            try
            {
                var data = await _dbContext.IndigentBussinessRegistrations.Where(x => x.Id == id).FirstOrDefaultAsync();
                if (data != null)
                {
                    model = data;
                }
                return model;
            }
            catch
            {
                return model;
            }
        }

        /// <summary>
        /// Uses the same pattern as the business lookup. A missing row or an exception yields a
        /// blank MeterForms rather than null.
        /// </summary>
        public async Task<MeterForms> GetMeterFormApplicationDetails(int id)
        {
            var model = new MeterForms();
            try
            {
                var data = await _dbContext.MeterForms.Where(x => x.Id == id).FirstOrDefaultAsync();
                if (data != null)
                {
                    model = data;
                }
                return model;
            }
            catch
            {
                return model;
            }
        }

        /// <summary>
        /// Lists every issue whose status is not Success, newest Date first, each paired with its
        /// customer's contact details. An issue whose UserId matches no CustomerDetail row is
        /// silently left out. If any query throws, the issues collected so far are returned.
        /// </summary>
        public async Task<List<HelpDeskModel>> GetHelpdeskIssuesDetails()
        {

            var helpdesk = new List<HelpDeskModel>();
            try
            {
                var issues = await _dbContext.Issues.Where(x => x.Status != IssueStatus.Success)
                   .OrderByDescending(x => x.Date).ToListAsync();
                if (issues != null && issues.Any())
                {
                    // The customer query runs once per issue and is awaited in sequence, so N open
                    // issues cost N extra round trips.
                    foreach (var item in issues.ToList())
                    {
                        var customerDetails = await _dbContext.CustomerDetail.Where(x => x.Id == item.UserId).FirstOrDefaultAsync();
                        if (customerDetails != null)
                        {
                            // A null Email or PhoneNumber shows as "NA". C# concatenation treats a
                            // null name part as empty, so a missing FirstName gives " Smith" with
                            // a leading space.
                            helpdesk.Add(new HelpDeskModel()
                            {
                                Id = item.Id,
                                Status = item.Status,
                                Date = item.Date,
                                Description = item.Description,
                                Details = item.Details,
                                ImagePath = item.ImagePath,
                                IssuesType = item.IssuesType,
                                ResolveComment = item.ResolveComment,
                                UserId = item.UserId,
                                Email = customerDetails.Email ?? "NA",
                                Name = customerDetails.FirstName + " " + customerDetails.LastName,
                                PhoneNumber = customerDetails.PhoneNumber ?? "NA"
                            });
                        }
                    }
                }
                return helpdesk;
            }
            catch
            {
                return helpdesk;
            }
        }

        /// <summary>
        /// Builds a fresh list on each call, so a caller may change it without affecting others.
        /// Entries follow a "Department - Detail" pattern and are returned in this exact order.
        /// </summary>
        public List<string> GetIssueTypes()
        {
            return new List<string>
                {
                    // CreditControl
                    "Credit Control - Billing Dispute",
                    "Credit Control - Can't Load Tokens",
                    "Credit Control - Incorrect Electricity Reading",
                    "Credit Control - Incorrect Water Reading",
                    "Credit Control - Need My Statement",
                    "Credit Control - Need Proof of Payment",
                    "Credit Control - Open Business Account",
                    "Credit Control - Open Residential Account",
                    "Credit Control - Payment Arrangement",
                    "Credit Control - Payment Not Allocated",
                    "Credit Control - Services Suspended",
                    "Credit Control - Tariff Concern",

                    // Electrical Department
                    "Electrical Department - Electricity Tripping",

                    // Infrastructure
                    "Infrastructure - Faulty Traffic Light",
                    "Infrastructure - Need New Bin",
                    "Infrastructure - Pothole",
                    "Infrastructure - Street Light Out",

                    // ServiceDelivery
                    "Service Delivery - Contact me URGENTLY",
                    "Service Delivery - Other",
                    "Service Delivery - Rural Account Support",
                    "Service Delivery - Service Delivery",

                    // Water Department
                    "Water Department - No Water",
                    "Water Department - Water Leak",

                    // MeterForm
                    "MeterForm   -    MeterReadingForms*"
                };
        }




        /// <summary>
        /// Collects the EasyPay payment records for every account owned by the user and labels each
        /// with the account holder's name. A user with no accounts gives an empty accountNumbers
        /// list, so Contains matches nothing and an empty list is returned.
        /// </summary>
        public async Task<List<PopModel>> GetEasyPayPaymentProofList(int userId)
        {
            List<PopModel> paymentHistory = new List<PopModel>();

            try
            {
                var accounts = await _dbContext.AccountDetails.Where(x => x.UserId == userId).ToListAsync();

                var accountNumbers = accounts.Select(x => x.AccountNumber).ToList();

                // Contains over the in-memory list is turned into an SQL IN filter on
                // AccountNumber.
                var paymentHistories = await _dbContext.EazyPayPaymentHistories
                                                       .Where(x => accountNumbers.Contains(x.AccountNumber))
                                                       .ToListAsync();

                foreach (var payment in paymentHistories)
                {
                    // Runs one name lookup per payment. If several Bdp92001s rows share the
                    // account number, whichever row the database returns first supplies the name.
                    var accountHolderName = await _dbContext.Bdp92001s
                                                            .Where(x => x.AccountNo == payment.AccountNumber)
                                                            .Select(x => x.Name)
                                                            .FirstOrDefaultAsync();

                    // When no name row exists, AccountHolderName becomes "Unknown".
                    var proof = new PopModel()
                    {
                        Id = payment.Id,
                        MerchantId = payment.MerchantId,
                        TerminalId = payment.TerminalId,
                        PaymentDate = payment.PaymentDate,
                        Reference = payment.Reference,
                        EasyPayNumber = payment.EasyPayNumber,
                        AccountNumber = payment.AccountNumber,
                        Amount = payment.Amount,
                        EchoData = payment.EchoData,
                        CreatedAt = payment.CreatedAt,
                        LastUpdatedAt = payment.LastUpdatedAt,
                        AccountHolderName = accountHolderName ?? "Unknown",

                    };
                    paymentHistory.Add(proof);
                }

                return paymentHistory;
            }
            catch (Exception ex)
            {
                // Wraps any failure in a new Exception and keeps the original as InnerException,
                // so callers must handle it.
                throw new Exception("Error retrieving payment proof list", ex);
            }
        }


        /// <summary>
        /// Maps each module name to a dictionary from status text to row count. The inner queries
        /// are awaited one after another, which matters because an EF Core context must not run
        /// overlapping operations.
        /// </summary>
        public async Task<Dictionary<string, Dictionary<string, int>>> GetAllModulesStatusCounts()
        {
            return new Dictionary<string, Dictionary<string, int>>
                  {
                      { "PaymentArrangements", await GetPaymentArrangementStatusCounts() },
                      { "Issues", await GetIssueStatusCounts() },
                      { "IndigentApplications", await GetIndigentStatusCounts() },
                      { "ApplicationForm", await GetApplicationFormStatusCounts() }
                  };
        }

        /// <summary>
        /// Grouping runs in the database, and the status key is turned into text with ToString. A
        /// status that has no rows is absent from the dictionary rather than shown as 0.
        /// </summary>
        private async Task<Dictionary<string, int>> GetPaymentArrangementStatusCounts()
        {
            return await _dbContext.PaymentArrangements.AsNoTracking()
                .GroupBy(x => x.Status)
                .ToDictionaryAsync(g => g.Key.ToString(), g => g.Count());
        }

        /// <summary>
        /// Unlike the helpdesk list, these counts include issues whose status is Success.
        /// </summary>
        private async Task<Dictionary<string, int>> GetIssueStatusCounts()
        {
            return await _dbContext.Issues.AsNoTracking()
                .GroupBy(x => x.Status)
                .ToDictionaryAsync(g => g.Key.ToString(), g => g.Count());
        }

        /// <summary>
        /// Consumers get a single "Total" key here rather than status names, so code that reads
        /// statuses must allow for this shape.
        /// </summary>
        private async Task<Dictionary<string, int>> GetIndigentStatusCounts()
        {
            // Indigent registrations carry no status column, so they are counted as one total.
            return new Dictionary<string, int> { { "Total", await _dbContext.IndigentRegistrations.AsNoTracking().CountAsync() } };
        }

        /// <summary>
        /// Uses the same grouping as the other modules. The total of these counts equals
        /// CountResidentialApplication.
        /// </summary>
        private async Task<Dictionary<string, int>> GetApplicationFormStatusCounts()
        {
            return await _dbContext.ApplicationForms.AsNoTracking()
                .GroupBy(x => x.Status)
                .ToDictionaryAsync(g => g.Key.ToString(), g => g.Count());
        }

        /// <summary>
        /// CountAsync yields an int, which is widened to long on return.
        /// </summary>
        public async Task<long> CountBussinessApplication()
        {
            return await _dbContext.IndigentBussinessRegistrations.AsNoTracking().CountAsync();
        }

        public async Task<long> CountIndigentApplication()
        {
            return await _dbContext.IndigentRegistrations.AsNoTracking().CountAsync();
        }

        /// <summary>
        /// Counts the ApplicationForms table, the same rows reported under "ApplicationForm" in
        /// GetAllModulesStatusCounts.
        /// </summary>
        public async Task<long> CountResidentialApplication()
        {
            return await _dbContext.ApplicationForms.AsNoTracking().CountAsync();
        }
    }
}
