/*
 * Wraps the statement service's GetEasyPayPaymentProofList result for one user in a ResponseDTO
 * with a status code and message. The response starts as a failure, then becomes unauthorized,
 * success or not-found; any exception is logged and that starting failure is returned.
 */
using Microsoft.AspNetCore.Http;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.Interfaces;
using static CynoTix.Models.CommonModel;
using CynoTix.RMSAPIS.Model.APIEnum;
using CynoTix.RMSAPIS.Model.ResponseDTO;
using CynoTix.RMSAPIS.Services.Interface;
using CynoTix.Resource;
using CynoTix.Services;
using Microsoft.EntityFrameworkCore;
using CynoTix.DatabaseEntity;
using CynoTix.RMSAPIS.Model.RequestDTO;
using Microsoft.Extensions.Logging;

namespace CynoTix.RMSAPIS.Services
{
    public class POPSerive : IPOPSerive
    {
        private readonly ILogger<POPSerive> _logger;
        private readonly ApplicationDbContext _dbContext;
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly IStatementService _statementService;
        public POPSerive(ApplicationDbContext dbContext, IHttpContextAccessor httpContextAccessor, StatementService statementService, ILogger<POPSerive> logger)
        {
            _dbContext = dbContext;
            _httpContextAccessor = httpContextAccessor;
            _statementService = statementService;
            _logger = logger;
        }
        public async Task<ResponseDTO<List<PopModel>>> GetEasyPayPaymentProofList(int userId)
        {
            // The failure set next is the default that every early exit and the catch block return
            // unless a later step overwrites it.
            ResponseDTO<List<PopModel>> res = new ResponseDTO<List<PopModel>>();
            res.SetFailed(ApplicationStrings.SomethingWentWrong);
            try
            {
                // A user id of zero or less is rejected before the statement service is called.
                if (userId <= 0)
                {
                    res.StatusCode = ResponseCode.Unauthorized;
                    res.Message = ApplicationStrings.UnauthorizedAccess;
                    return res;
                }
                var popList = await _statementService.GetEasyPayPaymentProofList(userId);
                // An empty list gives not-found; a null list throws NullReferenceException on
                // Count, which the catch turns into the default failure.
                if (popList.Count > 0)
                {
                    res.SetSuccess(ApplicationStrings.Success);
                    res.Data = popList;
                    return res;
                }

                res.SetNotFound(ApplicationStrings.NoDataFound);
                return res;
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, and the caller gets the generic failure.
                _logger.LogError(ApplicationStrings.Exception_Occurred, "GetEasyPayPaymentProofList", ex.Message);
                // Handle exceptions
                return res;
            }
        }
    }
}
