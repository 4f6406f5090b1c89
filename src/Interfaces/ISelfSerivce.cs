/*
 * Declares the self-service portal operations. They cover tariff, meter and account lookups,
 * incident and meter form history and submission, profile updates, OTP-based registration and
 * login, new accounts, and chat history. Every member except ValidateUser is asynchronous.
 */
using CynoTix.RMSAPIS.Model.RequestDTO;
using static CynoTix.Models.CommonModel;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CynoTix.Interfaces
{
    public interface ISelfSerivce
    {
        Task<List<TariffData>> ExtractTarrifData(string accountNumber);
        Task<List<ReadinListModel>> GetMeterData(string accountNumber);
        /// <summary>
        /// Incident and form lookups take the numeric CustomerDetails user id, whereas
        /// FetchChatHistory takes the string ChatId.
        /// </summary>
        Task<List<IssuesDTO>> GetIssuesDetails(int userId);
        Task<List<MeterFormsDTO>> GetFormsDetails(int userId);
        Task<ApiResponse> SaveIssueData(IssueModel model);
        Task<customerAccountInfoModel> GetBdpAccountDetails(string accountNumber);
        Task<RegisterModel> GetNewCustomerDetails(int userId);
        Task<ApiResponse> UpdateCustomerProfile(RegisterModel model, int userId);
        /// <summary>
        /// This overload of UpdateCustomerProfile is chosen by model type, RegisterModel or
        /// UserDetails. Both take the same user id.
        /// </summary>
        Task<ApiResponse> UpdateCustomerProfile(UserDetails model, int userId);
        Task<ApiResponse> SaveOtp(string phoneNumber, string email, string otp, int reqType);
        Task<ApiResponse> RegisterUser(UserRegistrationModel model);
        /// <summary>
        /// The one synchronous member, so callers do not await it.
        /// </summary>
        bool ValidateUser(string email, string phoneNumber, string otp);
        Task<List<ChatMessagesDto>> FetchChatHistory(string chatId);
        Task<UserDetails> CheckTheUser(string otp, string mobile);
        Task<ApiResponse> AddNewAccount(NewAccountModel model);
        Task<int> AddNewUser(CreateIssueViewModel model);
        Task<List<string>> GetAccounts(int userId);
        Task<List<string>> GetMetersByAccountAsync(string accountNumber);
        Task<ApiResponse> SaveMeterDataAsync(MeterFormDTO model);
    }
}
