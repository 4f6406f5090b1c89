/*
 * Counts records for a status summary: payment arrangements and issues are counted per status,
 * account details per approval value, and three registration tables as plain totals. Each count
 * set becomes an inner dictionary, stored in the outer one under a fixed section name. Any
 * exception returns null instead of a partial result.
 */
using CynoTix.DatabaseEntity;
using CynoTix.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace CynoTix.Services
{
    public partial class StatementService : IStatementService
    {
        public async Task<Dictionary<string, Dictionary<string, int>>> GetStatement()
        {
            try
            {
                var response = new Dictionary<string, Dictionary<string, int>>();


                // Grouping and counting run in the database; the keys are the status values'
                // ToString text, and a status with no rows has no key rather than a zero.
                var paymentArrangementStatuses = await _dbContext.PaymentArrangements.AsNoTracking()
                                  .GroupBy(x => x.Status)
                                  .ToDictionaryAsync(
                                      g => g.Key.ToString(),
                                      g => g.Count()
                                  );

                var issueStatuses = await _dbContext.Issues.AsNoTracking()
                   .GroupBy(x => x.Status)
                   .ToDictionaryAsync(
                       g => g.Key.ToString(),
                       g => g.Count()
                   );

                // The key is converted to text in a Select before ToDictionaryAsync, so each key
                // is the approval value's ToString text.
                var accountStatuses = await _dbContext.AccountDetails.AsNoTracking()
                   .GroupBy(x => x.IsApproved)
                   .Select(g => new
                   {
                       Key = g.Key.ToString(),
                       Count = g.Count()
                   })
                   .ToDictionaryAsync(
                       g => g.Key,
                       g => g.Count
                   );

                // These three counts run synchronously, unlike the grouped queries above.
                var bussinessRequests = _dbContext.IndigentBussinessRegistrations.Count();
                var indigentRequests = _dbContext.IndigentRegistrations.Count();
                var residentialRequests = _dbContext.ApplicationForms.Count();

                response["paymentarrangement"] = paymentArrangementStatuses;
                response["accountsupport"] = issueStatuses;
                response["accountapproval"] = accountStatuses;

                // Each total is wrapped under "Total" so that every section has the same
                // string-to-count shape.
                response["BussinessRegistrations"] = new Dictionary<string, int>
                {
                    { "Total", bussinessRequests }
                };

                response["IndigentRegistrations"] = new Dictionary<string, int>
                {
                    { "Total", indigentRequests }
                };

                response["ResidentialRegistrations"] = new Dictionary<string, int>
                {
                    { "Total", residentialRequests }
                };

                return response;
            }
            catch (Exception)
            {
                // The exception is discarded, so callers must check for null.
                return null;
            }


        }
    }
}
