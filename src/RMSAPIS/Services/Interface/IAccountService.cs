/*
 * Contract for sign-up and sign-in: registration, OTP sending, login, token refresh, issue
 * creation and a device check by phone number and device id. Every method except the device check
 * wraps its result in ResponseDTO.
 */
using CynoTix.RMSAPIS.Model.RequestDTO;
using CynoTix.RMSAPIS.Model.ResponseDTO;
using static CynoTix.Models.CommonModel;
using System.Threading.Tasks;

namespace CynoTix.RMSAPIS.Services.Interface
{
    public interface IAccountService
    {
        Task<ResponseDTO<UserRegistrationResponseDTO>> UserRegistration(UserRegistrationRequestDTO model);
        Task<ResponseDTO<object>> SendOTP(OTPRequestDTO model);
        Task<ResponseDTO<object>> UserLogin(UserLoginRequestDTO model);
        Task<ResponseDTO<RefreshTokenDTO>> RefreshTokenAsync(RefreshTokenDTO request);
        Task<ResponseDTO<object>> CreateIssueAsync(CreateIssueViewModel req);
        Task<UserLoginRequestDTO> CheckIsAValidDevice(string phoneNumber, string deviceId);
    }
}
