/*
 * Handles customer sign-up and sign-in against the CustomerDetail and AccountDetails tables, and
 * issue reporting through the self-service layer. The expected order is SendOTP, which saves a
 * generated code through the self-service SaveOtp call, records the caller's device and texts the
 * code; then UserRegistration, which checks that code against the stored row and marks the
 * customer verified; then UserLogin, which matches phone and OTP, issues tokens, stores the
 * refresh token and clears the OTP. RefreshTokenAsync issues a new access token only when the
 * presented refresh token equals the one saved at login. Device IDs are kept as one
 * comma-separated string, written by AddDeviceIdIfNotExists and read by IsValidDeviceId.
 */
using Microsoft.EntityFrameworkCore;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.DatabaseEntity;
using CynoTix.Helper;
using CynoTix.Interfaces;
using CynoTix.RMSAPIS.Model.APIEnum;
using CynoTix.RMSAPIS.Model.RequestDTO;
using CynoTix.RMSAPIS.Model.ResponseDTO;
using CynoTix.RMSAPIS.Model;
using CynoTix.RMSAPIS.Model.SecurityDTO;
using CynoTix.RMSAPIS.Security;
using CynoTix.RMSAPIS.Services.Interface;
using System.Threading.Tasks;
using Exception = System.Exception;
using CynoTix.Resource;
using static CynoTix.Models.CommonModel;

namespace CynoTix.RMSAPIS.Services
{
    /// <summary>
    /// Most operations wrap their work in a try block, log the method name and exception message on
    /// failure, and return a response whose status starts as a failure and becomes Success only at
    /// the end of the successful path.
    /// </summary>
    public class AccountService : IAccountService
    {
        private readonly ILogger<AccountService> _logger;
        private readonly ApplicationDbContext _context;

        private readonly JWTManagerRepository _JWTManagerRepository;
        private readonly ISelfSerivce _selfServicesService;

        public AccountService(ApplicationDbContext context, ISelfSerivce selfServicesService, JWTManagerRepository jWTManagerRepository
            , ILogger<AccountService> logger)
        {
            _context = context;
            _JWTManagerRepository = jWTManagerRepository;
            _selfServicesService = selfServicesService;
            _logger = logger;
        }
        /// <summary>
        /// Registration only updates an existing CustomerDetail row found by phone number; it never
        /// inserts one, so a number with no row fails with UserNotFound. The checks run in order:
        /// row exists, not yet verified, OTP matches, ID number valid, birth date extracted.
        /// </summary>
        public async Task<ResponseDTO<UserRegistrationResponseDTO>> UserRegistration(UserRegistrationRequestDTO model)
        {
            var response = new ResponseDTO<UserRegistrationResponseDTO>();
            // Every early return below keeps this status, so each rejection reports
            // InternalServerError and differs only in its message.
            response.StatusCode = ResponseCode.InternalServerError;

            try
            {
                var existingUser = await _context.CustomerDetail.
                    FirstOrDefaultAsync(u =>(u.PhoneNumber == model.PhoneNumber ));

                if (existingUser==null)
                {
                    response.SetMessage(ApplicationStrings.UserNotFound, ResponseCode.InternalServerError);
                    return response;
                }
                // A verified row means registration already happened; rejecting here stops a
                // second registration from overwriting the profile.
                if ((existingUser != null && existingUser.IsVerified))
                {
                    response.SetMessage(ApplicationStrings.PhoneNoAlreadyRegistered, ResponseCode.InternalServerError);
                    return response;
                }
                // The submitted OTP must equal the stored one exactly, as an ordinal string
                // comparison.
                if ((existingUser != null && existingUser.OTP != model.OTP))
                {
                    response.SetMessage(ApplicationStrings.OtpMismatch, ResponseCode.InternalServerError);
                    return response;
                }
                // The validator both checks the ID number and hands back the birth date it encodes
                // through the out parameter; the null check below covers a passing validation that
                // still gives no date.
                var result = IDValidator.IsValidSAID(model.IdNumber, out DateTime? dateOfBirth);

                if (!result)
                {
                    response.SetMessage(ApplicationStrings.InvalidIDnumber, ResponseCode.InternalServerError);
                    return response;
                }

                if (dateOfBirth==null)
                {
                    response.SetMessage(ApplicationStrings.InvalidIDnumberextractdob, ResponseCode.InternalServerError);
                    return response;
                }

                existingUser.FirstName = model.FirstName;
                existingUser.LastName = model.LastName;
                existingUser.Email = model.Email;
                existingUser.PhoneNumber = model.PhoneNumber;
                existingUser.OTP = model.OTP;
                existingUser.IsVerified = true;
                existingUser.IsTermsCondApproved=model.IsTermAndCondChecked;
                existingUser.IDNumber = model.IdNumber;
                existingUser.DOB = (model.DOB ?? dateOfBirth).Value.ToString("yyyy-MM-dd"); // with no DOB sent, the one the ID number gives
                // CreatedAt is overwritten here, so it records when registration completed rather
                // than when the row first appeared.
                existingUser.CreatedAt = DateTime.UtcNow;
                existingUser.UpdatedAt = DateTime.UtcNow;

                _context.SaveChanges();

                // An account may not exist yet; the response then carries an empty account number
                // instead of failing.
                var accountDetail = await _context.AccountDetails.Where(x=>x.UserId== existingUser.Id).FirstOrDefaultAsync();

                response.Data = new UserRegistrationResponseDTO(existingUser, accountDetail != null ? accountDetail.AccountNumber : string.Empty);

                response.StatusCode = ResponseCode.Success;
            }
            catch (Exception ex)
            {
                _logger.LogError(ApplicationStrings.Exception_Occurred, nameof(UserRegistration), ex.Message);
                return response;

            }

            return response;


        }
        /// <summary>
        /// The OTP is saved through the self-service layer first; only when that call answers with
        /// code 200 does the method record the device and send the SMS.
        /// </summary>
        public async Task<ResponseDTO<object>> SendOTP(OTPRequestDTO model)
        {
            var response = new ResponseDTO<object>();
            response.StatusCode = ResponseCode.InternalServerError;

            try
            {

                CommonHelper common = new CommonHelper();
                
                string otp = common.Generatenewotp();

             
                ApiResponse apiResponse = await _selfServicesService.SaveOtp(model.PhoneNumber, model.Email, otp,(int)model.OTPType);

                if (apiResponse != null && apiResponse.Code == 200)
                {
                    var userDetail = await _context.CustomerDetail
                        .Where(x => x.PhoneNumber == model.PhoneNumber)
                        .FirstOrDefaultAsync();

                    // A phone number with no customer row still gets the SMS; only the device
                    // record is skipped.
                    if (userDetail != null)
                    {
                        // Check if the device ID is present and update only if not already in the stored value
                        userDetail.DeviceId = AddDeviceIdIfNotExists(userDetail.DeviceId, model.DeviceId);
                        await _context.SaveChangesAsync();
                    }

                    response.StatusCode = ResponseCode.Success;

                    var message = "Your registration OTP is " + otp;

                    // Data holds whatever SendSMS returns, and the call blocks until it finishes.
                    response.Data = SMSHelper.SendSMS(model.PhoneNumber.ToString(), message ?? "NA").GetAwaiter().GetResult();
                }
                else
                {
                    // A null or non-200 reply from SaveOtp still reports Success, with Data set to
                    // false, so callers must look at Data to tell the cases apart.
                    response.StatusCode = ResponseCode.Success;
                    response.Data = false;
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ApplicationStrings.Exception_Occurred, nameof(SendOTP), ex.Message);
                return response;
            }


            return response;
        }
        /// <summary>
        /// Sign-in needs an OTP that matches the stored one on a verified customer; an unverified
        /// row cannot sign in even with the right code.
        /// </summary>
        public async Task<ResponseDTO<object>> UserLogin(UserLoginRequestDTO model)
        {
            var response = new ResponseDTO<object>();
            response.StatusCode = ResponseCode.InternalServerError;
            try
            {

                // An empty OTP never signs in: it is what a used OTP is cleared to below.
                var existingUser = await _context.CustomerDetail.
                    FirstOrDefaultAsync(x => (x.PhoneNumber == model.PhoneNumber && x.OTP == model.OTP) && x.IsVerified == true && !string.IsNullOrEmpty(model.OTP));


                if (existingUser == null)
                {
                    response.SetMessage(ApplicationStrings.UserNotFound, ResponseCode.InternalServerError);
                    return response;
                }

                // Only an Approved account counts; without one the tokens carry an empty account
                // number and AccountNo is stored as empty.
                var accountDetail = await _context.AccountDetails.Where(x=>x.UserId== existingUser.Id && x.IsApproved == Enums.AccountStatus.Approved).FirstOrDefaultAsync();

                var tokens = _JWTManagerRepository.GenerateTokens(PermissionType.Customer, UserType.Customer,
                             existingUser.Id, accountDetail?.AccountNumber ?? "");


                existingUser.UpdatedAt = DateTime.UtcNow;
                // RefreshTokenAsync compares against this stored value, so each login replaces it
                // and any refresh token from an earlier login stops matching.
                existingUser.RefreshTokens = tokens?.RefreshToken?.Token;
                existingUser.AccountNo = accountDetail?.AccountNumber ?? "";
                existingUser.OTP = string.Empty; // used once; the next sign-in needs a new SendOTP
                await _context.SaveChangesAsync();


                response.Data = new UserAuthorizedDTO(existingUser, tokens);
                response.StatusCode = ResponseCode.Success;

            }
            catch (Exception ex)
            {
                _logger.LogError(ApplicationStrings.Exception_Occurred, nameof(UserLogin), ex.Message);
                return response;
            }

            return response;
        }
        public async Task<ResponseDTO<RefreshTokenDTO>> RefreshTokenAsync(RefreshTokenDTO request)
        {
            var response = new ResponseDTO<RefreshTokenDTO>();

            // This Unauthorized result is returned unchanged when the token fails validation or no
            // matching verified customer is found.
            response.SetMessage(ApplicationStrings.Invalid_token, ResponseCode.Unauthorized);

            try
            {
                // A null principal means the refresh token was rejected, and the default
                // Unauthorized response goes back.
                var principal = _JWTManagerRepository.ValidateRefreshToken(request.Token);

                if (principal != null)
                {
                    int userId;
                    // The user ID claim must exist and parse as an int; a value of "42" selects
                    // customer 42, while a missing or non-numeric value returns Invalid_claims.
                    var claim = principal.FindFirst(ClaimType.UserId.ToString());
                    if (claim == null || !int.TryParse(claim.Value, out userId))
                    {
                        response.SetMessage(ApplicationStrings.Invalid_claims, ResponseCode.Unauthorized);
                        return response;
                    }

                    // The token must equal the one stored at the customer's latest login and the
                    // customer must still be verified.
                    var usersResult = await _context.CustomerDetail.FirstOrDefaultAsync(u => u.Id == userId && u.RefreshTokens == request.Token
                    && u.IsVerified==true);

                    if (usersResult != null)
                    {

                        // The account number comes from AccountNo saved at login rather than from
                        // AccountDetails, so an account approved after login shows up in tokens
                        // only after the next login.
                        var tokens = _JWTManagerRepository.GenerateTokens(PermissionType.Customer, UserType.Customer,
                             usersResult.Id, usersResult.AccountNo);

                        // Only a new access token is returned; the stored refresh token is left as
                        // is, so the same one keeps matching until the next login replaces it.
                        response.Data = new RefreshTokenDTO
                        {
                            Token = tokens?.AccessToken?.Token ?? ""
                        };
                        response.StatusCode = ResponseCode.Success;
                        response.SetMessage(ApplicationStrings.Success, ResponseCode.Success);
                        return response;
                    }

                }

                return response;
            }
            catch (Exception ex)
            {
                _logger.LogError(ApplicationStrings.Exception_Occurred, nameof(RefreshTokenAsync), ex.Message);

                response.SetMessage(ApplicationStrings.SomethingWentWrong, ResponseCode.InternalServerError);

                return response;
            }
        }
        /// <summary>
        /// Creates a user through the self-service layer, then files the issue under the returned
        /// ID; an ID of zero or less returns the default SomethingWentWrong failure without filing
        /// anything.
        /// </summary>
        public async Task<ResponseDTO<object>> CreateIssueAsync(CreateIssueViewModel req)
        {
            var res = new ResponseDTO<object>
            {
                StatusCode = ResponseCode.InternalServerError,
                Message = ApplicationStrings.SomethingWentWrong
            };
            ApiResponse apiResponse = new ApiResponse();
            try
            {               
               var userId = await _selfServicesService.AddNewUser(req);

                if (userId>0)
                {
                    Models.CommonModel.IssueModel model = new Models.CommonModel.IssueModel();
                    model.UserId = userId;
                    model.Type = req.Type;
                    model.Issue = req.Issue;
                    model.details = req.Details;
                    model.fileImage = req.FileImage;
                    apiResponse = await _selfServicesService.SaveIssueData(model);
                }
                else
                {
                    return res;
                }

                // The self-service message is passed through in both outcomes; only code 200
                // counts as success.
                if (apiResponse.Code==200)
                {
                    res.StatusCode = ResponseCode.Success;
                    res.Message = apiResponse.Message;
                }
                else
                {
                    res.StatusCode = ResponseCode.InternalServerError;
                    res.Message = apiResponse.Message;
                }

                   
              

                return res;
            }
            catch (Exception ex)
            {
                _logger.LogError(ApplicationStrings.Exception_Occurred, nameof(CreateIssueAsync), ex.Message);
                return res;
            }
        }

        /// <summary>
        /// Returns the phone number with the currently stored OTP when the device ID is one of
        /// those recorded for that phone, and null when there is no row, no match or an exception.
        /// </summary>
        public async Task<UserLoginRequestDTO> CheckIsAValidDevice(string phoneNumber,string deviceId)
        {
            try
            {
                var existingUser = await _context.CustomerDetail.Where(x=>x.PhoneNumber==phoneNumber)
                    .FirstOrDefaultAsync();

                if(existingUser != null)
                {
                    if (IsValidDeviceId(existingUser.DeviceId,deviceId))
                    {
                        return new UserLoginRequestDTO()
                        {
                            PhoneNumber = phoneNumber,
                            OTP = existingUser.OTP
                        };
                    }
                }

                return null!;
            }
            catch(Exception ex)
            {
                _logger.LogError(ApplicationStrings.Exception_Occurred, nameof(CheckIsAValidDevice), ex.Message);

            }

            return null!;
        }


        /// <summary>
        /// Adds a device ID to the comma-separated list unless it is already there, comparing
        /// case-sensitively. Stored "a, b" with new "c" gives "a,b,c"; with new "a" it gives "a,b".
        /// Because entries are trimmed and empty ones dropped, every call with a non-blank ID also
        /// rewrites the stored string in that clean form, while a blank new ID returns the stored
        /// value unchanged, or "" for null.
        /// </summary>
        public string AddDeviceIdIfNotExists(string storedDeviceIds, string newDeviceId)
        {
            if (string.IsNullOrWhiteSpace(newDeviceId))
                return storedDeviceIds ?? "";

            var deviceIds = (storedDeviceIds ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
            if (!deviceIds.Contains(newDeviceId))
            {
                deviceIds.Add(newDeviceId);
            }
            return string.Join(",", deviceIds);
        }

        /// <summary>
        /// Blank input on either side is never a match. Stored entries are trimmed before comparing
        /// but the checked ID is not, so stored "a, b" matches "b" and not " b"; the comparison is
        /// case-sensitive.
        /// </summary>
        public bool IsValidDeviceId(string storedDeviceIds, string deviceIdToCheck)
        {
            if (string.IsNullOrWhiteSpace(storedDeviceIds) || string.IsNullOrWhiteSpace(deviceIdToCheck))
                return false;

            var deviceIds = storedDeviceIds.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
            return deviceIds.Contains(deviceIdToCheck);
        }






    }
}
