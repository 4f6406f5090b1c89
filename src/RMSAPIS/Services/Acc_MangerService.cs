/*
 * Serves a logged-in user's account-manager features. It lists the accounts linked to a user, adds
 * a new account through the self service, and returns the newest five bill months of an account
 * from Bdp92001s. It also builds a pay-now link from an account's statement data. Each method
 * builds its own ResponseDTO and returns early on a non-positive user id or a missing value.
 * Exceptions are logged and the response object is returned rather than rethrown, so callers
 * always get a ResponseDTO back. The methods share only the injected context and services and need
 * no call order.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.Enums;
using CynoTix.Interfaces;
using CynoTix.RMSAPIS.Model.APIEnum;
using CynoTix.RMSAPIS.Model.RequestDTO.AccountMangerDTO;
using CynoTix.RMSAPIS.Model.ResponseDTO;
using CynoTix.RMSAPIS.Services.Interface;
using CynoTix.Resource;
using CynoTix.Services;
using static CynoTix.Models.CommonModel;

namespace CynoTix.RMSAPIS.Services
{
    public class Acc_MangerService : IAcc_ManagerService
    {
        private readonly ILogger<Acc_MangerService> _logger;
        private readonly ApplicationDbContext _dbContext;
        private readonly StatementService _statementService;
        private readonly ISelfSerivce _selfSerivce;

        public Acc_MangerService(ApplicationDbContext dbContext, StatementService statementService, ILogger<Acc_MangerService> logger, ISelfSerivce selfSerivce)
        {
            _dbContext = dbContext;
            _statementService = statementService;
            _logger = logger;
            _selfSerivce = selfSerivce;
        }

        /// <summary>
        /// Account Manager Listing(based on account login)
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public async Task<ResponseDTO<List<BillHistory>>> AccountManagerListAsync(int userId)
        {
            var res = new ResponseDTO<List<BillHistory>>();

            try
            {
                // A non-positive id is treated as no logged-in user, so the call stops with
                // Unauthorized before any lookup.
                if (userId <= 0)
                {
                    res.StatusCode = ResponseCode.Unauthorized;
                    res.Message = ApplicationStrings.UnauthorizedAccess;
                    return res;
                }

                var list = await _statementService.GetAccountDetailsByUserId(userId);

                // A null or empty list returns the response as constructed, with its default
                // status, message and data, rather than a not-found result.
                if (list is not { Count: > 0 })
                    return res;

                res.StatusCode = ResponseCode.Success;
                res.Message = ApplicationStrings.Success;
                res.Data = list;
                return res;

            }
            catch (Exception ex)
            {
                // No response field has been set by the time anything here can throw, so the
                // caller gets the freshly constructed response; only the exception message is
                // logged.
                _logger.LogError(ApplicationStrings.Exception_Occurred, nameof(AccountManagerListAsync), ex.Message);
                return res;
            }
        }


        /// <summary>
        /// Add New Account for multiple account login user
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<ResponseDTO<object>> AddNewAccountAsync(int userId, AddAccountDTO model)
        {
            var res = new ResponseDTO<object>();

            try
            {
                if (userId <= 0)
                {
                    res.StatusCode = ResponseCode.Unauthorized;
                    res.Message = ApplicationStrings.UnauthorizedAccess;
                    return res;
                }

                // Account number and holder name come from the request body, while the user id
                // comes from the caller, so the new account is tied to the id passed in; a null
                // model throws here and ends in the catch.
                var req = new Models.CommonModel.NewAccountModel
                {
                    AccountNo = model.AccountNo,
                    AccountHolderName = model.AccountHolderName,
                    UserId = userId
                };

                var result = await _selfSerivce.AddNewAccount(req);

                // Only a code of exactly 200 counts as success; any other code is reported as
                // InternalServerError carrying the self service's own message.
                if (result.Code == 200)
                {
                    res.StatusCode = ResponseCode.Success;
                    res.Message = ApplicationStrings.Success;
                    return res;
                }

                res.StatusCode = ResponseCode.InternalServerError;
                res.Message = result.Message;
                return res;
            }
            catch (Exception ex)
            {
                _logger.LogError(ApplicationStrings.Exception_Occurred, nameof(AddNewAccountAsync), ex.Message);
                return res;
            }
        }

        /// <summary>
        /// Get Bill History By Account Number
        /// </summary>
        /// <param name="accountNumber"></param>
        /// <returns></returns>
        public async Task<ResponseDTO<List<BillsModel>>> GetBillHistoryByAccNoAsync(string accountNumber)
        {
            // The response starts as a failure, so both an account with no rows and an exception
            // return InternalServerError with the generic message.
            var res = new ResponseDTO<List<BillsModel>>
            {
                StatusCode = ResponseCode.InternalServerError,
                Message = ApplicationStrings.SomethingWentWrong
            };

            var billMonths = new List<BillsModel>();

            try
            {
                // Takes the newest five rows for the account by UpdatedDate; one entry is produced
                // per row, so months shared by several rows appear more than once.
                var bdpInfo = await _dbContext.Bdp92001s
                    .Where(x => x.AccountNo == accountNumber)
                    .OrderByDescending(x => x.UpdatedDate)
                    .Take(5)
                    .ToListAsync();

                if (bdpInfo is { } && bdpInfo.Any())
                {
                    foreach (var item in bdpInfo)
                    {
                        // BillMonth is converted to a double; a value that cannot be converted
                        // throws, and the catch returns the preset failure.
                        billMonths.Add(new BillsModel
                        {
                            AccountNumber = accountNumber,
                            BillMonth = Convert.ToDouble(item.BillMonth),
                        });
                    }

                    res.StatusCode = ResponseCode.Success;
                    res.Message = ApplicationStrings.Success;
                    res.Data = billMonths;
                    return res;
                }

                return res;
            }
            catch (Exception ex)
            {
                _logger.LogError(ApplicationStrings.Exception_Occurred, nameof(GetBillHistoryByAccNoAsync), ex.Message);
                return res;
            }
        }

        /// <summary>
        /// Query statement data for pay now action
        /// </summary>
        /// <param name="accountNumber"></param>
        /// <param name="billMonth"></param>
        /// <returns></returns>
        public async Task<ResponseDTO<Model.RequestDTO.ActionUrlDTO>> PayNowActionAsync(string accountNumber, string billMonth)
        {
            var res = new ResponseDTO<Model.RequestDTO.ActionUrlDTO>
            {
                StatusCode = ResponseCode.InternalServerError,
                Message = ApplicationStrings.SomethingWentWrong
            };

            string amount = string.Empty;
            string actionUrl = string.Empty;

            try
            {
                var statementInfo = await _statementService.GetStatementdataAsync(accountNumber, billMonth);

                // The amount is read before the EasyPay check; a missing balance becomes an empty
                // string and so an empty a parameter in the link.
                amount = statementInfo.bdpData.ConsolidatedBalance ?? string.Empty;

                // A missing EasyPay record and a record with no number both end here as a failure.
                if (statementInfo.EasyPayNumer?.EasypayNo == null)
                {
                    res.SetFailed(ApplicationStrings.EasyPayNumberNotFound);
                    return res;
                }

                // The link is the fixed payment address with the EasyPay number as b and the
                // balance as a, so number 1234 and balance 150.00 give ?b=1234&a=150.00.
                actionUrl = string.Format("{0}?b={1}&a={2}", "https://www.easypay.co.za/ReA", statementInfo.EasyPayNumer.EasypayNo, amount);

                res.SetSuccess(ApplicationStrings.Success);
                res.Data = new Model.RequestDTO.ActionUrlDTO
                {
                    URL = actionUrl
                };
                return res;
            }
            catch (Exception ex)
            {
                // A null statement or null bdpData throws above and lands here, leaving the preset
                // InternalServerError response.
                _logger.LogError(ApplicationStrings.Exception_Occurred, nameof(PayNowActionAsync), ex.Message);
                return res;
            }
        }
    }
}
