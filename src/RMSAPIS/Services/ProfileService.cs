/*
 * Serves a customer's account details and profile, each wrapped in a ResponseDTO that starts as an
 * internal-server-error failure, so a caught exception returns that default. Account details check
 * a given number against the user's approved AccountDetails rows before passing it to the self
 * service. Profile read and update both work on the CustomerDetail row whose Id equals the user
 * id. The two profile methods reject a user id of zero or less as unauthorized; account details
 * reject it only when a number is given.
 */
using Microsoft.AspNetCore.Http;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.Interfaces;
using static CynoTix.Models.CommonModel;
using CynoTix.RMSAPIS.Model.APIEnum;
using CynoTix.RMSAPIS.Model.ResponseDTO;
using CynoTix.RMSAPIS.Services.Interface;
using CynoTix.Resource;
using Microsoft.EntityFrameworkCore;
using System.Data;
using CynoTix.RMSAPIS.Model.RequestDTO;
using Microsoft.Extensions.Logging;

namespace CynoTix.RMSAPIS.Services
{
    public class ProfileService : IProfileService
    {
        private readonly ILogger<ProfileService> _logger;
        private readonly ApplicationDbContext _dbContext;
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly IStatementService _statementService;
        private readonly ISelfSerivce _selfSerivce;

        public ProfileService(ApplicationDbContext dbContext, IHttpContextAccessor httpContextAccessor, IStatementService statementService,ISelfSerivce selfSerivce, ILogger<ProfileService> logger)
        {
            _dbContext = dbContext;
            _httpContextAccessor = httpContextAccessor;
            _statementService = statementService;
            _selfSerivce = selfSerivce;
            _logger = logger;
        }



        /// <summary>
        /// With a blank number and a user id of zero or less, neither branch runs, and the blank
        /// number goes straight to GetBdpAccountDetails.
        /// </summary>
        public async Task<ResponseDTO<customerAccountInfoModel>> GetAccountDetailsAsync(string AccountNumber, int userId)
        {
            // This default is what the catch block returns, and it is also returned if a step
            // fails without setting another status.
            var res = new ResponseDTO<customerAccountInfoModel> { StatusCode = ResponseCode.InternalServerError, Message = ApplicationStrings.SomethingWentWrong };

            try
            {
                // With no account number given, the first approved account of the user is used; if
                // none is approved, the blank number is passed on unchanged.
                if (string.IsNullOrWhiteSpace(AccountNumber) && userId > 0) 
                {
                    var info = await _dbContext.AccountDetails.Where(x => x.UserId == userId && x.IsApproved == Enums.AccountStatus.Approved).FirstOrDefaultAsync();
                    if (info != null) 
                    {
                        AccountNumber = info.AccountNumber;
                    }
                }
                else if (!string.IsNullOrWhiteSpace(AccountNumber))
                {
                    // The short-circuit skips the database query when there is no signed-in user,
                    // which always counts as not owning the account; a pending or rejected link
                    // does not count either.
                    var ownsAccount = userId > 0 && await _dbContext.AccountDetails.AnyAsync(x => x.UserId == userId && x.AccountNumber == AccountNumber && x.IsApproved == Enums.AccountStatus.Approved);
                    if (!ownsAccount)
                    {
                        res.StatusCode = ResponseCode.Unauthorized;
                        res.Message = ApplicationStrings.UnauthorizedAccess;
                        return res;
                    }
                }
                // Reached with the user's first approved number, an owned number, or a blank number
                // when no approved account was found.
                var result = await _selfSerivce.GetBdpAccountDetails(AccountNumber);
           
                // A null from the self service means no details exist for the number, reported as
                // not-found rather than a failure.
                if (result != null)
                {
                    res.StatusCode = ResponseCode.Success;
                    res.Message = ApplicationStrings.Success;
                    res.Data = result;
                    return res;
                }
                else
                {
                    res.StatusCode = ResponseCode.NotFound;
                    res.Message = ApplicationStrings.NoDataFound;
                    return res;
                }

            }
            catch (Exception ex)
            {
                // Only the message text is logged, and the caller receives the default
                // internal-server-error response.
                _logger.LogError(ApplicationStrings.Exception_Occurred, "GetAccountDetailsAsync", ex.Message);
                // Handle exceptions
                return res;
            }
        }

        public async Task<ResponseDTO<ProfileDTO>> GetProfilesAsync(int userId)
        {
            var res = new ResponseDTO<ProfileDTO>();
            // Starting as a failure means an exception in the query below returns an
            // internal-server-error response.
            res.StatusCode = ResponseCode.InternalServerError; res.Message = ApplicationStrings.SomethingWentWrong;
            try
            {
                if (userId <= 0)
                {
                    res.StatusCode = ResponseCode.Unauthorized;
                    res.Message = ApplicationStrings.UnauthorizedAccess;
                    return res;
                }
                
                    // DOB is kept as text, and UpdateProfileAsync writes it as yyyy-MM-dd, so here
                    // it is converted back to a DateTime; for example 1990-05-17 becomes 17 May
                    // 1990 at midnight. Null email, names and phone become empty strings, while
                    // Title is passed on as stored.
                    var profiles = await _dbContext.CustomerDetail
                     .Where(cd => cd.Id == userId)
                     .Select(item => new ProfileDTO
                     {
                         DOB = Convert.ToDateTime(item.DOB),
                         Email = item.Email ?? "",
                         FirstName = item.FirstName ?? "",
                         LastName = item.LastName ?? "",
                         PhoneNumber = item.PhoneNumber ?? "",
                         Title = item.Title
                     })
                    .FirstOrDefaultAsync();
                res.Data = profiles;

                // Data is null only when no CustomerDetail row has this id.
                if (res.Data != null)
                {
                    res.StatusCode = ResponseCode.Success;
                    res.Message = ApplicationStrings.Success;
                    return res;
                }

                res.StatusCode = ResponseCode.NotFound;
                res.Message = ApplicationStrings.ProfileDetailsNotFound;
                return res;
            }
            catch (Exception ex)
            {
                _logger.LogError(ApplicationStrings.Exception_Occurred, "GetProfilesAsync", ex.Message);
                // Handle exceptions
                return res;
            }
        }

        public async Task<ResponseDTO<object>> UpdateProfileAsync(int userId, ProfileDTO updatedProfile)
        {
            var res = new ResponseDTO<object> { StatusCode = ResponseCode.InternalServerError, Message = ApplicationStrings.SomethingWentWrong };
            try
            {
                if (userId <= 0)
                {
                    res.StatusCode = ResponseCode.Unauthorized;
                    res.Message = ApplicationStrings.UnauthorizedAccess;
                    return res;
                }
                // The row is loaded with change tracking so that the assignments below can be
                // saved.
                var customer = _dbContext.CustomerDetail.FirstOrDefault(cd => cd.Id == userId);

                if (customer != null)
                {
                    // PhoneNumber from the DTO is not copied, so the stored number is left
                    // unchanged by an update.
                    customer.FirstName = updatedProfile.FirstName;
                    customer.LastName = updatedProfile.LastName;
                    customer.Email = updatedProfile.Email;
                    customer.Title = updatedProfile.Title;
                    // Only the date part is kept: a DOB of 17 May 1990 at 14:30 is stored as
                    // 1990-05-17, which GetProfilesAsync reads back as midnight.
                    customer.DOB = updatedProfile.DOB.ToString("yyyy-MM-dd");
                    // Update marks every property as modified, so SaveChangesAsync writes the row
                    // even when the submitted values equal the stored ones.
                    _dbContext.CustomerDetail.Update(customer);
                    var result = await _dbContext.SaveChangesAsync();

                    // SaveChangesAsync returns the number of affected rows; zero falls through to
                    // the default internal-server-error response.
                    if (result > 0)
                    {
                        res.StatusCode = ResponseCode.Success;
                        res.Message = ApplicationStrings.Profile_Updated_Successfully;
                        return res;
                    }
                    else
                    {
                        return res;
                    }

                }
                // No customer row has this id, so nothing is written.
                res.StatusCode = ResponseCode.NotFound;
                res.Message = ApplicationStrings.Profile_Not_Found;
                return res;
            }
            catch (Exception ex)
            {
                // Handle exceptions
                _logger.LogError(ApplicationStrings.Exception_Occurred, "UpdateProfileAsync", ex.Message);
                // The default internal-server-error response is returned, so a failed save cannot
                // be told apart from other errors.
                return res;
            }
        }
    }
}
