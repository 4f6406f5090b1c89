/*
 * Gathers the portal's statement, dashboard, payment-arrangement, issue, helpdesk, chat, OTP and
 * application-form operations into one contract, which Program.cs binds to StatementService for
 * each request scope. Nearly every member is awaitable. Lists come back as List<T>, counters as
 * long and write operations as ResponseModel. Admin and helpdesk actions take the acting supportId
 * and an smsStatus flag alongside the record id.
 */
using CynoTix.DatabaseEntity;
using CynoTix.Enums;
using static CynoTix.Models.APIModels.CommonModel;
using static CynoTix.Models.CommonModel;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CynoTix.Interfaces
{
    public interface IStatementService
    {
        Task<bool> InsertUpdateCustomerLogs(string accountNumber, int searchLogType, string billMonth);
        Task<List<BillsModel>> GetBillsHistoryData(string email, string accountNumber);
        Task<List<BillHistory>> GetCustomerInfo(string accountNumber);
        Task<CustomersEasyPay> GetStatementTotalAmount(string accountNumber, string billMonth);
        Task<DashboardModel> GetDashboardData(string accountNumber, string email);
        Task<List<PaymentArrangementModelWithUserDetails>> GetPaymentArrangementAdmin();
        Task<ResponseModel> SavePaymentArrangements(PaymentArrangementModel model, int userId);
        /// <summary>
        /// Both credential checks take the same AdminModel and answer a CustomerDetailsModel.
        /// </summary>
        Task<CustomerDetailsModel> VerifyAdminCrenditials(AdminModel model);
        Task<CustomerDetailsModel> VerifyHelpdeskCrenditials(AdminModel model);
        /// <summary>
        /// Here status is a plain int, whereas IssueResolveAndStatusChange takes the IssueStatus
        /// enum, so callers must pass a number the implementation understands.
        /// </summary>
        Task<ResponseModel> UpdatePaymentsByAdmin(int id, int status, string comment, bool smsStatus, int supportId);
        Task<List<Issues>> GetIssuesDetails();
        Task<ResponseModel> IssueResolveAndStatusChange(int id, string comment, IssueStatus status, int supportId, bool smsStatus);
        Task<List<PaymentArrangementsDetails>> GetPaymentArrangements();
        Task<List<IssuesDetails>> GetAccountIssues();
        /// <summary>
        /// The three counters answer long, so their totals are not limited to the int range.
        /// </summary>
        Task<long> ActivePaymentsAccountsCount();
        Task<long> IssuesActive();
        Task<long> AccountsCount();
        Task<List<CustomerDetails>> GetHelpdeskUsers();
        Task<ResponseModel> CreateHelpdeskModel(AgentModel model);
        Task<List<ChatModel>> GetUserChatHistory(string chatId);
        Task<List<AdminChatNotification>> GetOnlineUsers();
        Task<bool> AcceptingUserRequest(string chatID);
        Task<MessageChatModel> GetUserChat(int recieverId);
        Task<ChartDetailsModel> GetChartDetails();
        Task<ResponseModel> GetOtpByPhoneNumber(string phoneNumber);
        /// <summary>
        /// Same parameters as UpdatePaymentsByAdmin, in a different order, plus a chatId.
        /// </summary>
        Task<ResponseModel> UpdateAccountDetailsByAdmin(int id, int status, string comment, string chatId, int supportId, bool smsStatus);
        Task<List<AccountDetailModel>> GetUnRegisteredAccountNumbers();
        Task<List<BillHistory>> GetAccountDetailsByUserId(int userId);
        Task<List<PaymentArrangements>> GetPaymentProofList(int userId);
        Task<PopModel> GetPaymentProofDetails(int id);
        Task<List<IndigentBussinessRegistration>> GetBussinessApplications();
        Task<List<MeterForms>> GetMeterApplications();
        Task<List<IndigentRegistration>> GetIndigentApplications();
        Task<List<ApplicationForm>> GetApplicationsForms();
        Task<IndigentRegistration> GetIndigentApplicationDetails(int id);
        Task<ApplicationForm> GetApplicationsFormDetails(int id);
        Task<IndigentBussinessRegistration> GetBussinessApplicationDetails(int id);
        Task<MeterForms> GetMeterFormApplicationDetails(int id);
        Task<List<HelpDeskModel>> GetHelpdeskIssuesDetails();
        /// <summary>
        /// The only synchronous member, so it can be called without awaiting.
        /// </summary>
        List<string> GetIssueTypes();
        Task<List<PopModel>> GetEasyPayPaymentProofList(int userId);
        /// <summary>
        /// Nested map: the outer and inner keys are strings and the inner values are ints.
        /// </summary>
        Task<Dictionary<string, Dictionary<string, int>>> GetAllModulesStatusCounts();
        Task<long> CountBussinessApplication();
        Task<long> CountIndigentApplication();
        Task<long> CountResidentialApplication();
        Task<ResponseModel> LoginUserByOTP(string contactDetails, string otp);
        Task<ObtadorDataModel> GetStatementdataAsync(string accountNumber, string billMonth);
    }
}
