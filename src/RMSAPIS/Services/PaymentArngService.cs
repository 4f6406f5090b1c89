/*
 * Handles a user's payment arrangements. The first method returns the user's past arrangements
 * together with the account numbers they may use. The second checks that the chosen account
 * belongs to the user and is active and approved, then saves the arrangement through the statement
 * service. From the save result it builds a payment link. Both methods return a ResponseDTO, log
 * exceptions, and pass the exception message back as the failure message.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.Interfaces;
using CynoTix.RMSAPIS.Model.APIEnum;
using CynoTix.RMSAPIS.Model.RequestDTO;
using CynoTix.RMSAPIS.Model.ResponseDTO;
using CynoTix.RMSAPIS.Services.Interface;
using CynoTix.Resource;
using CynoTix.Services;

namespace CynoTix.RMSAPIS.Services
{
    public class PaymentArngService : IPaymentArngService
    {
        private readonly ILogger<PaymentArngService> _logger;
        private readonly ApplicationDbContext _dbContext;
        private readonly Microsoft.AspNetCore.Http.IHttpContextAccessor _httpContextAccessor;
        private readonly IStatementService _statementService;

        /// <summary>
        /// The concrete StatementService is received and stored under its IStatementService
        /// interface.
        /// </summary>
        public PaymentArngService(ApplicationDbContext dbContext, Microsoft.AspNetCore.Http.IHttpContextAccessor httpContextAccessor, StatementService statementService, ILogger<PaymentArngService> logger)
        {
            _dbContext = dbContext;
            _httpContextAccessor = httpContextAccessor;
            _statementService = statementService;
            _logger = logger;
        }

        /// <summary>
        /// Get payment arrangements and approved account numbers of the user
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public async Task<ResponseDTO<PaymentArrangementsDTO>> GetPaymentArrangementsAsync(int userId)
        {
            PaymentArrangementsDTO paymentArng = new PaymentArrangementsDTO();
            ResponseDTO<PaymentArrangementsDTO> res = new ResponseDTO<PaymentArrangementsDTO>();
            // Starting as InternalServerError means any path that does not set a result reports a
            // failure.
            res.SetMessage(ApplicationStrings.SomethingWentWrong, ResponseCode.InternalServerError);

            try
            {
                if (userId <= 0)
                {
                    res.StatusCode = ResponseCode.Unauthorized;
                    res.Message = ApplicationStrings.UnauthorizedAccess;

                    return res;
                }

                // All of the user's arrangements, newest id first, are loaded regardless of
                // whether their account is still active or approved.
                var paymentArrangements = await _dbContext.PaymentArrangements.Where(x => x.UserId == userId).OrderByDescending(x => x.Id).ToListAsync();


                if (paymentArrangements.Count > 0)
                {
                    foreach (var item in paymentArrangements)
                    {
                        // The row id is prefixed for display, so id 42 becomes RMS-PMTAR-42.
                        PaymentArrangements newArng = new PaymentArrangements
                        {
                            Id = $"RMS-PMTAR-{item.Id}",
                            AccountNo = item.AccountNo,
                            ArragementsAmount = item.ArragementsAmount,
                            Duration = item.Duration,
                            Notes = item.Notes,
                            EasyPayNo = item.EasyPayNo,
                            AdminComment = item.AdminComment,
                            Status = item.Status,
                            UserId = item.UserId,
                            CreatedAt = item.CreatedAt,
                            TransactionId = item.TransactionId
                        };

                        paymentArng.PaymentArrangements.Add(newArng);
                    }
                }

                // Account numbers are limited to active, approved accounts that have a linked user
                // row.
                var accNos = await _dbContext.AccountDetails
                                 .Include(x => x.User)
                                 .Where(x => x.User != null && x.UserId == userId && x.IsActive == true && x.IsApproved == Enums.AccountStatus.Approved)
                                 .Select(x => x.AccountNumber)
                                 .ToListAsync();

                if (accNos.Count > 0)
                {
                    foreach (var item in accNos)
                    {
                        paymentArng.AccountNumbers.Add(item);
                    }

                }

                // Either list alone is enough for success, so a user with accounts but no
                // arrangements still gets data with an empty arrangement list.
                if (paymentArrangements.Count > 0 || accNos.Count > 0)
                {
                    res.SetSuccess(ApplicationStrings.Success);
                    res.Data = paymentArng;
                    return res;
                }

                // NotFound is returned only when both lists are empty.
                res.SetNotFound(ApplicationStrings.List_Empty);
                return res;

            }
            catch (Exception ex)
            {
                _logger.LogError(ApplicationStrings.Exception_Occurred, nameof(GetPaymentArrangementsAsync), ex.Message);
                res.SetFailed(ex.Message);

                return res;
            }
        }


        /// <summary>
        /// Create Action for  payment Arrangement
        /// </summary>
        /// <param name="req"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public async Task<ResponseDTO<ActionUrlDTO>> CreatePaymentArrangmentAsync(PayArngCreateDto req, int userId)
        {
            // Define a response object to return from the method

            var res = new ResponseDTO<ActionUrlDTO>();

            try
            {
                if (userId <= 0)
                {
                    res.StatusCode = ResponseCode.Unauthorized;
                    res.Message = ApplicationStrings.UnauthorizedAccess;

                    return res;
                }

                // Only the user's own accounts, the ones GetPaymentArrangementsAsync lists, can take an arrangement
                if (!await _dbContext.AccountDetails.AnyAsync(x => x.UserId == userId && x.AccountNumber == req.AccountNo && x.IsActive == true && x.IsApproved == Enums.AccountStatus.Approved))
                {
                    // An account that is missing, inactive, unapproved or owned by another user is
                    // rejected before anything is saved.
                    res.SetUnAuthorized(ApplicationStrings.UnauthorizedAccess);

                    return res;
                }

                // Call the statement service to save the arrangements
                var result = await _statementService.SavePaymentArrangements(req, userId);

                // If the response is successful and a message is returned
                if (result.Code == 200 && !string.IsNullOrWhiteSpace(result.Msg))
                {
                    // Construct URL for further action (e.g., EasyPay)
                    var url = string.Format("{0}?b={1}&a={2}", "https://www.easypay.co.za/ReA", result.Msg, req.ArragementsAmount);

                    // The save's message fills the b slot that the EasyPay number takes in the
                    // pay-now link, and the requested amount fills a, so message 5678 and amount
                    // 300 give ?b=5678&a=300.
                    res.SetSuccess(ApplicationStrings.Success);
                    res.Data = new ActionUrlDTO
                    {
                        URL = url
                    };

                    return res;
                }

                // A non-200 code, or a 200 with a blank message, is a failure carrying the save's
                // message; the generic text is used only when that message is null.
                res.SetFailed(result.Msg ?? ApplicationStrings.SomethingWentWrong);

                return res;
            }
            catch (Exception ex)
            {
                // Errors from the ownership check or the save are logged and returned with their
                // message.
                _logger.LogError(ApplicationStrings.Exception_Occurred, nameof(CreatePaymentArrangmentAsync), ex.Message);
                res.SetFailed(ex.Message);

                return res;
            }
        }
    }
}
