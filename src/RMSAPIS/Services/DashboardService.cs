/*
 * Builds the dashboard summary for a user and an account number. It loads the customer row and
 * counts the user's active approved accounts and pending issues. It then reads the account's
 * newest five statements and counts its water meters through the self service. The result is one
 * DashboardDTO. Failures return the preset InternalServerError response after logging.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using CynoTix.DatabaseEntity;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.Enums;
using CynoTix.Interfaces;
using CynoTix.RMSAPIS.Model.APIEnum;
using CynoTix.RMSAPIS.Model.RequestDTO;
using CynoTix.RMSAPIS.Model.ResponseDTO;
using CynoTix.RMSAPIS.Services.Interface;
using CynoTix.Resource;

namespace CynoTix.RMSAPIS.Services
{
    public class DashboardService : IDashboardService
    {
        private readonly ApplicationDbContext _dbContext;
        private readonly Microsoft.AspNetCore.Http.IHttpContextAccessor _httpContextAccessor;
        private readonly IStatementService _statementService;
        private readonly ILogger<DashboardService> _logger;
        private readonly ISelfSerivce _selfSerivce;

        public DashboardService(ApplicationDbContext dbContext, Microsoft.AspNetCore.Http.IHttpContextAccessor httpContextAccessor, IStatementService statementService, ILogger<DashboardService> logger, ISelfSerivce selfSerivce)
        {
            _dbContext = dbContext;
            _httpContextAccessor = httpContextAccessor;
            _statementService = statementService;
            _logger = logger;
            _selfSerivce = selfSerivce;
        }
        /// <summary>
        /// Get Users's Dashboard Detail
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="accountNumber"></param>
        /// <returns></returns>
        public async Task<ResponseDTO<DashboardDTO>> GetDashboardDetailAsync(int userId, string accountNumber)
        {
            var res = new ResponseDTO<DashboardDTO>
            {
                StatusCode = ResponseCode.InternalServerError,
                Message = ApplicationStrings.SomethingWentWrong
            };

            List<RecentStatementsDTO> statements = new List<RecentStatementsDTO>();

            try
            {
                // Both conditions must hold to stop here, so a valid user id with a blank account
                // number, or a non-positive id with an account number, carries on to the lookups
                // below.
                if (userId <= 0 && string.IsNullOrWhiteSpace(accountNumber))
                {
                    res.StatusCode = ResponseCode.NoContent;
                    res.Message = ApplicationStrings.AccountNumberMissing;
                    return res;
                }

                var userinfo = await _dbContext.CustomerDetail.Where(cd => cd.Id == userId).FirstOrDefaultAsync();

                // A missing customer row ends the call with NoContent and UserNotFound before any
                // counting.
                if (userinfo == null || userinfo.Id <= 0)
                {
                    res.StatusCode = ResponseCode.NoContent;
                    res.Message = ApplicationStrings.UserNotFound;
                    return res;
                }

                var accountManagerCount = await _dbContext.AccountDetails.Where(ad => ad.UserId == userId && ad.IsActive && ad.IsApproved == AccountStatus.Approved).CountAsync(); // Account managers linked to the user
                                                                                                                                                                                     
                var supportCount = await _dbContext.Issues.Where(i => i.UserId == userId && i.Status == IssueStatus.Pending).CountAsync();  // Number of active support tickets

                // Statements are taken for the account number passed in, not for the user's own
                // accounts, newest five by UpdatedDate; with no rows the list stays empty.
                var bdpInfo = await _dbContext.Bdp92001s
                      .Where(x => x.AccountNo == accountNumber)
                      .OrderByDescending(x => x.UpdatedDate)
                      .Take(5)
                      .ToListAsync();
                // Recent statements (last 5)
                if (bdpInfo.Count > 0)
                {
                    statements = bdpInfo
                        .Select(item => new RecentStatementsDTO
                        {
                            AccountNumber = item.AccountNo ?? "",
                            BillMonth = item.BillMonth ?? ""
                        })
                        .ToList();

                }

                // The shown account number is the user's first approved account, without the
                // IsActive filter used for the count, or a single space when there is none; the
                // meter count blocks on Result, so an error there arrives as an AggregateException
                // and is handled by the catch.
                DashboardDTO dashboardDetail = new DashboardDTO
                {
                    Name = userinfo.FirstName + " " + userinfo.LastName,
                    AccountNo = await _dbContext.AccountDetails.Where(x => x.UserId == userId && x.IsApproved == AccountStatus.Approved).Select(x => x.AccountNumber).FirstOrDefaultAsync() ?? " ",
                    Email = userinfo.Email ?? "",
                    PhoneNumber = userinfo.PhoneNumber ?? "",
                    AccountManager = accountManagerCount,
                    WaterMeters = _selfSerivce.GetMetersByAccountAsync(accountNumber).Result.Count(),
                    Support = supportCount,
                    RecentStatements = statements
                };

                res.StatusCode = ResponseCode.Success;
                res.Message = ApplicationStrings.Success;
                res.Data = dashboardDetail;
                return res;
            }
            catch (Exception ex)
            {
                // Any failure leaves the preset InternalServerError response with the generic
                // message.
                _logger.LogError(ApplicationStrings.Exception_Occurred, nameof(GetDashboardDetailAsync), ex.Message);
                return res;
            }
        }
    }
}
