/*
 * Serves the back-office pages of the self-service portal: the dashboard, payment arrangements,
 * helpdesk issues and chat, agent creation, account approvals, and the residential, business,
 * indigent and meter application forms. Most actions hand work to the injected IStatementService
 * and return a view, a partial view or a JSON ResponseModel, while ControlCenter reads the
 * database context directly. The signed-in user is read from session under HelperConstant.AdminKey
 * as a CustomerDetailsModel, whose Id, ChatId and UserRole feed service calls and role checks.
 * JSON handlers start from Code 500 and change it only when the service replaces the response or a
 * validation branch sets 400. The download actions each fetch form details, prefix stored relative
 * file paths with the request's base URL, render a Razor template to HTML and convert it to a PDF
 * with SelectPdf.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Razor.Templating.Core;
using SelectPdf;
using CynoTix.DatabaseEntity;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.Enums;
using CynoTix.Helper;
using CynoTix.Interfaces;
using CynoTix.Models;
using static CynoTix.Models.APIModels.CommonModel;
using static CynoTix.Models.CommonModel;
using CynoTix.Resource;
using CynoTix.Services;
using System.Dynamic;

namespace CynoTix.Controllers
{
    /// <summary>
    /// Applies to every action below. Those actions read the session user and use its members
    /// directly, so they assume an admin session entry is present.
    /// </summary>
    [AdminSessionExpire]
    public class SelfServiceAdminController : Controller
    {
        /// <summary>
        /// Source of nearly all data and updates here; each action awaits exactly one call on it,
        /// except Index, which awaits several.
        /// </summary>
        private readonly IStatementService _statementService;
        /// <summary>
        /// Used only by ControlCenter, which queries feature toggles without going through the
        /// statement service.
        /// </summary>
        private readonly ApplicationDbContext _context;

        public SelfServiceAdminController(IStatementService statementService, ApplicationDbContext context)
        {
            _statementService = statementService;
            _context = context;
        }
        /// <summary>
        /// Awaits each service call in turn, so the first call finishes before the next starts. The
        /// three lists and the chart data go into the typed DashboardViewModel, and the six counts
        /// go to ViewBag, so the dashboard view reads from both.
        /// </summary>
        public async Task<IActionResult> Index()
        {
            var paymentArrangements = await _statementService.GetPaymentArrangements();
            var accountIssues = await _statementService.GetAccountIssues();
            var activePaymentsCount = await _statementService.ActivePaymentsAccountsCount();
            var issuesActive = await _statementService.IssuesActive();
            var accountsCount = await _statementService.AccountsCount();
            var bussinessApplication = await _statementService.CountBussinessApplication();
            var indigentApplication = await _statementService.CountIndigentApplication();
            var residentialApplication = await _statementService.CountResidentialApplication();
            var chartDataum = await _statementService.GetAllModulesStatusCounts();
            var model = new DashboardViewModel
            {
                PaymentArrangements = paymentArrangements,
                AccountIssues = accountIssues,
                ChartDataum= chartDataum
            };
            ViewBag.ActivePaymentsCount = activePaymentsCount;
            ViewBag.IssuesActive = issuesActive;
            ViewBag.AccountsCount = accountsCount;
            ViewBag.Bussiness = bussinessApplication;
            ViewBag.Residential = residentialApplication;
            ViewBag.Indigent = indigentApplication;
            return View(model);
        }

        public async Task<IActionResult> PaymentArrangementsList()
        {
            var paymentArrangementModels = await _statementService.GetPaymentArrangementAdmin();

            return View(paymentArrangementModels);
        }
        /// <summary>
        /// Only the id is carried in the model, so the modal form can post it back to
        /// PaymentArrangementChangeStatus.
        /// </summary>
        public IActionResult ChangeStatusPartialView(int id)
        {
            var param = new AcceptingIdModel();
            param.id = id;
            return PartialView("_ChangeStatusPartialView", param);
        }
        /// <summary>
        /// Same pattern as the payment modal, but the posted id goes to
        /// IssueResolveAndStatusChange.
        /// </summary>
        public IActionResult ChangeStatusIssuePartialView(int id)
        {
            var param = new AcceptingIdModel();
            param.id = id;
            return PartialView("_ChangeStatusIssuePartialView", param);
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> PaymentArrangementChangeStatus(int id, int status, string comment, bool smsStatus)
        {
            // The session user is read before validation, but it is used only after the input
            // checks pass, as the acting admin's Id.
            var userModel = ManageUserSession.GetObjectFromJson<CustomerDetailsModel>(this.HttpContext.Session, HelperConstant.AdminKey);
            var response = new ResponseModel();
            response.Code = 500;
            // Bad input is rejected before the service is called. For example, id 5 with status 0
            // returns Code 500 with SomethingWentWrong and changes nothing.
            if (id <= 0 || status <= 0 || string.IsNullOrWhiteSpace(comment))
            {
                response.Msg = ApplicationStrings.SomethingWentWrong;
                return Json(response);
            }
            response = await _statementService.UpdatePaymentsByAdmin(id, status, comment, smsStatus, userModel.Id);
            return Json(response);
        }
        public async Task<IActionResult> Issues()
        {
            // The request's base URL goes to ViewBag.url so the view can use it alongside the
            // issue list.
            ViewBag.url= BaseUrl.GetBaseUrl(this.Request);
            var issueModels = await _statementService.GetHelpdeskIssuesDetails();
            return View(issueModels);
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> IssueResolveAndStatusChange(int id, string comment, IssueStatus status, bool smsStatus)
        {
            var response = new ResponseModel();
            response.Code = 500;
            var userModel = ManageUserSession.GetObjectFromJson<CustomerDetailsModel>(this.HttpContext.Session, HelperConstant.AdminKey);
            // Only id and comment are checked here. Unlike the payment handler, the enum status is
            // passed to the service unchecked.
            if (id <= 0 || string.IsNullOrWhiteSpace(comment))
            {
                response.Msg = ApplicationStrings.SomethingWentWrong;
                return Json(response);
            }
            response = await _statementService.IssueResolveAndStatusChange(id, comment,status, userModel.Id, smsStatus);
            return Json(response);
        }
        public IActionResult Logout()
        {
            var userModel = ManageUserSession.GetObjectFromJson<CustomerDetailsModel>(this.HttpContext.Session, HelperConstant.AdminKey);
            // Both branches remove the same session key, so the only difference is the redirect.
            // Admin goes to AdminLogin, and any other role goes to HelpdeskLogin.
            if (userModel.UserRole == UserRole.Admin)
            {
                HttpContext.Session.Remove(HelperConstant.AdminKey);
                return RedirectToAction("AdminLogin","SelfService");
            }
            else
            {
                HttpContext.Session.Remove(HelperConstant.AdminKey);
                return RedirectToAction("HelpdeskLogin", "SelfService");
            }
        }

        public IActionResult HelpdeskChat()
        {
            var userModel = ManageUserSession.GetObjectFromJson<CustomerDetailsModel>(this.HttpContext.Session, HelperConstant.AdminKey);
            // The view gets the signed-in agent's ChatId, which identifies this user in the chat
            // pages.
            ViewBag.ChatID = userModel.ChatId;
            return View();
        }
        public async Task<IActionResult> HelpdeskChatList()
        {
            var userModel = ManageUserSession.GetObjectFromJson<CustomerDetailsModel>(this.HttpContext.Session, HelperConstant.AdminKey);
            // Loads the chat history tied to the session user's ChatId, not an id taken from the
            // request.
            var chatModels = await _statementService.GetUserChatHistory(userModel.ChatId);
            return PartialView("_HelpdeskChatList", chatModels);
        }
        public async Task<IActionResult> HelpdeskMainChat(int recievingID)
        {
            // The receiving id from the request is passed to the service as is, with no check
            // here.
            var chatModel = await _statementService.GetUserChat(recievingID);
            return PartialView("_HelpdeskMainChat", chatModel);
        }
        public IActionResult LoadHelpdeskNull()
        {
            // An empty MessageChatModel renders the same partial as a real conversation, giving a
            // blank chat pane.
            var chatModel = new MessageChatModel();
            return PartialView("_HelpdeskMainChat", chatModel);
        }
        public async Task<IActionResult> ChatNotification()
        {
            var chatModels = await _statementService.GetOnlineUsers();
            var userModel = ManageUserSession.GetObjectFromJson<CustomerDetailsModel>(this.HttpContext.Session, HelperConstant.AdminKey);
            // ChatId is converted to a string here, whereas HelpdeskChat passes the raw value.
            ViewBag.ChatID = userModel.ChatId.ToString();
            return PartialView("_ChatNotification", chatModels);
        }
        public async Task<IActionResult> CreateAgents()
        {
            var userModel = ManageUserSession.GetObjectFromJson<CustomerDetailsModel>(this.HttpContext.Session, HelperConstant.AdminKey);
            // Only Admin sees the agent list; any other role is sent back to the dashboard.
            if(userModel.UserRole == UserRole.Admin)
            {
                var helpdeskModel = await _statementService.GetHelpdeskUsers();
                return View(helpdeskModel);
            }
            else
            {
                return RedirectToAction("Index");
            }
        }

        public async Task<IActionResult> ControlCenter()
        {
            // EF Core translates the Select into the query, so only FeatureName and IsEnabled are
            // read, becoming page and allowed on each DTO.
            var features = await _context.FeatureToggles
             .Select(x => new RMSAPIS.Model.RequestDTO.FeatureToggleDTO
             {
                 page = x.FeatureName,
                 allowed = x.IsEnabled
             })
             .ToListAsync();

            return View(features);
        }

        [HttpPost]
        public async Task<IActionResult> CreateAgentsSubmit([FromBody] AgentModel model)
        {
            // The response defaults to 500 with SomethingWentWrong. A non-admin caller, or a model
            // that fails ModelState, gets that default unchanged.
            var response = new ResponseModel();
            response.Code = 500;
            response.Msg = ApplicationStrings.SomethingWentWrong;
            var userModel = ManageUserSession.GetObjectFromJson<CustomerDetailsModel>(this.HttpContext.Session, HelperConstant.AdminKey);
            if (userModel.UserRole != UserRole.Admin)
            {
                return Json(response);
            }
            // Checks run in this order: role, ID number validity, date-of-birth match, and
            // ModelState last. The first failure decides the response.
            if (!IDValidator.IsValidSAID(model.IdNumber, out var parsedDOB))
            {
                response.Code = 400;
                response.Msg = "Invalid ID number.";
                return Json(response);
            }

            // Parse SA ID validation
            if (parsedDOB.HasValue)
            {
                // Only the yyMMdd part is compared, so the century is ignored. An ID starting
                // 900115 matches a DOB of 15 Jan 1990, and would also match 15 Jan 1890.
                string dobFromID = parsedDOB.Value.ToString("yyMMdd");
                if (dobFromID != model.DOB.ToString("yyMMdd"))
                {
                    response.Code = 400;
                    response.Msg = "Invalid ID number or date of birth.";
                    return Json(response);
                }
            }
            else
            {
                // Reached when IsValidSAID accepted the number but did not supply a date. The
                // agent is still refused.
                response.Code = 400;
                response.Msg = "Invalid ID number or unable to extract date of birth.";
                return Json(response);
            }
            // Model binding rules are checked only after the ID checks pass. If they fail, the
            // default 500 response is returned.
            if (ModelState.IsValid)
            {
                response = await _statementService.CreateHelpdeskModel(model);
            }
            return Json(response);
        }
        [HttpPost]
        public async Task<IActionResult> AcceptingChat(string ChatId)
        {
            var apiResponse = new ResponseModel();
            apiResponse.Code = 500;
            apiResponse.Msg = ApplicationStrings.SomethingWentWrong;
            // The service's boolean is the only signal. True sets Code 200, but Msg still holds
            // SomethingWentWrong.
            var isProcessed = await _statementService.AcceptingUserRequest(ChatId);
            if (isProcessed)
            {
                apiResponse.Code = 200;
            }
            return Json(apiResponse);
        }

        public async Task<IActionResult> Chart()
        {
            var chartModel = await _statementService.GetChartDetails();
            return View(chartModel);
        }

        public IActionResult GetOtp()
        {
            // The GET shows the lookup form; the POST overload below returns the service result as
            // JSON.
            return View();
        }
        [HttpPost]
        public async Task<IActionResult> GetOtp(string phoneNumber)
        {
            // The phone number goes to the service unchecked, and whatever it returns is
            // serialized directly.
            var response = await _statementService.GetOtpByPhoneNumber(phoneNumber);
            return Json(response);
        }
        public async Task<IActionResult> ApproveAccounts()
        {
            var accountModels = await _statementService.GetUnRegisteredAccountNumbers();
            return View(accountModels);
        }
        /// <summary>
        /// Carries only the id, so the modal posts it back to AccountApprovedhangeStatus.
        /// </summary>
        public IActionResult ChangeStatusOfAccountApprovalPartialView(int id)
        {
            var param = new AcceptingIdModel();
            param.id = id;
            return PartialView("_ChangeStatusOfAccountApprovalPartialView", param);
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> AccountApprovedhangeStatus(int id, int status, string comment, bool smsStatus)
        {
            var response = new ResponseModel();
            response.Code = 500;
            // Unlike PaymentArrangementChangeStatus, the session user is read only after
            // validation passes.
            if (id <= 0 || status <= 0 || string.IsNullOrWhiteSpace(comment))
            {
                response.Msg = ApplicationStrings.SomethingWentWrong;
                return Json(response);
            }
            var userModel = ManageUserSession.GetObjectFromJson<CustomerDetailsModel>(this.HttpContext.Session, HelperConstant.AdminKey);
            // Both ChatId and Id of the acting user are handed to the service along with the SMS
            // flag.
            response = await _statementService.UpdateAccountDetailsByAdmin(id, status, comment, userModel.ChatId, userModel.Id, smsStatus);
            return Json(response);
        }


        public ActionResult PaymentSupport()
        {
            return View();
        }

        public async Task<IActionResult> GetPaymentArrangement()
        {
            // Returns the same data as PaymentArrangementsList, rendered as a partial for
            // embedding in another page.
            var paymentArrangementModels = await _statementService.GetPaymentArrangementAdmin();

            return PartialView("_PaymentArrangementView", paymentArrangementModels);
        }
        public async Task<IActionResult> GetAccountIssue()
        {
            ViewBag.url = BaseUrl.GetBaseUrl(this.Request);

            // Uses GetIssuesDetails rather than the GetHelpdeskIssuesDetails call used by Issues.
            var response = await _statementService.GetIssuesDetails();
            
            return PartialView("_PartialIssueView", response);
        }

        public async Task<IActionResult> ViewBussinessForm(int id)
        {
            ViewBag.url = BaseUrl.GetBaseUrl(this.Request);

            // Relative paths are not prefixed here; the base URL is handed to the view through
            // ViewBag.url instead.
            var response = await _statementService.GetBussinessApplicationDetails(id);
            return View(response);
        }
        public async Task<IActionResult> ViewMetersForm(int id)
        {
            ViewBag.url = BaseUrl.GetBaseUrl(this.Request);

            var response = await _statementService.GetMeterFormApplicationDetails(id);
            return View(response);
        }
        public async Task<IActionResult> ViewIndigentForm(int id)
        {
            ViewBag.url = BaseUrl.GetBaseUrl(this.Request);

            var response = await _statementService.GetIndigentApplicationDetails(id);
            return View(response);
        }
        public async Task<IActionResult> ViewApplicationForm(int id)
        {
            // Unlike the other view actions, this one prefixes paths in the model itself. A stored
            // "/files/a.png" becomes the base URL followed by "/files/a.png".
            var url = BaseUrl.GetBaseUrl(this.Request);
            var response = await _statementService.GetApplicationsFormDetails(id);

            // A null result skips prefixing and reaches the view as null.
            if (response != null)
            {
                // Blank or whitespace paths become an empty string rather than a bare base URL, so
                // the view can test for emptiness.
                response.ApplicantSignaturePath = !string.IsNullOrWhiteSpace(response.ApplicantSignaturePath)
                    ? url + response.ApplicantSignaturePath
                    : "";
                response.LeaseAgreementPath = !string.IsNullOrWhiteSpace(response.LeaseAgreementPath)
                    ? url + response.LeaseAgreementPath
                : "";
                response.IdentityDocument =
                    !string.IsNullOrWhiteSpace(response.IdentityDocument) ? url + response.IdentityDocument : "";
            }

            return View(response);
        }
        public async Task<IActionResult> ResidentalApplications()
        {
            // Lists residential applications; each of the four list actions maps to one service
            // getter and one view.
            var response = await _statementService.GetApplicationsForms();
            return View(response);
        }
        public async Task<IActionResult> IndigentApplications()
        {
            var response = await _statementService.GetIndigentApplications();
            return View(response);
        }
        public async Task<IActionResult> BussinessApplications()
        {
            var response = await _statementService.GetBussinessApplications();
            return View(response);
        }
        public async Task<IActionResult> MeterApplications()
        {
            var response = await _statementService.GetMeterApplications();
            return View(response);
        }

        /// <summary>
        /// Builds the PDF from the same details as ViewIndigentForm, but with the six document
        /// paths made absolute in the model.
        /// </summary>
        public async Task<IActionResult> DownloadIndigentApplication(int id)
        {
            var url = BaseUrl.GetBaseUrl(this.Request);
            var response = await _statementService.GetIndigentApplicationDetails(id);

            if (response != null)
            {
                response.AccountHolderIdDocument = !string.IsNullOrWhiteSpace(response.AccountHolderIdDocument)
                    ? url + response.AccountHolderIdDocument
                    : "";
                response.MuncipalAccountDocument = !string.IsNullOrWhiteSpace(response.MuncipalAccountDocument)
                    ? url + response.MuncipalAccountDocument
                    : "";
                response.ProofOfIncomeDocument = !string.IsNullOrWhiteSpace(response.ProofOfIncomeDocument)
                    ? url + response.ProofOfIncomeDocument
                    : "";
                response.AffidavitDocument =
                    !string.IsNullOrWhiteSpace(response.AffidavitDocument) ? url + response.AffidavitDocument : "";
                response.StatementOfIncomeDocument = !string.IsNullOrWhiteSpace(response.StatementOfIncomeDocument)
                    ? url + response.StatementOfIncomeDocument
                    : "";
                response.AttachedFile =
                    !string.IsNullOrWhiteSpace(response.AttachedFile) ? url + response.AttachedFile : "";
            }

            // The template is rendered outside the normal view pipeline, so the base URL must
            // already be baked into the model's paths.
            string htmlString = await RazorTemplateEngine.RenderAsync("~/Views/SelfServiceAdmin/IndigentApplicationTemplate.cshtml", response);

            HtmlToPdf converter = new HtmlToPdf();
            // Page size and orientation are set only for this download. The other three use the
            // converter's defaults.
            converter.Options.PdfPageSize = PdfPageSize.A4;
            converter.Options.PdfPageOrientation = PdfPageOrientation.Portrait;

            PdfDocument doc = converter.ConvertHtmlString(htmlString);
            // Save returns the PDF bytes before Close releases the document. Reversing the two
            // would leave nothing to return.
            var pdf = doc.Save();
            doc.Close();

            return File(pdf, "application/pdf", "Indigent_Application.pdf");
        }

        /// <summary>
        /// Same fetch, prefix, render and convert sequence as the indigent download, applied to the
        /// three business document paths.
        /// </summary>
        public async Task<IActionResult> DownloadBussinessApplication(int id)
        {
            var url =  BaseUrl.GetBaseUrl(this.Request);
            var response = await _statementService.GetBussinessApplicationDetails(id);

            if (response != null)
            {
                response.IdDocumentPath = !string.IsNullOrWhiteSpace(response.IdDocumentPath)
                    ? url + response.IdDocumentPath
                    : "";
                response.CompanyDocumentsPath = !string.IsNullOrWhiteSpace(response.CompanyDocumentsPath)
                    ? url + response.CompanyDocumentsPath
                    : "";
                response.LeaseContractPath =
                    !string.IsNullOrWhiteSpace(response.LeaseContractPath) ? url + response.LeaseContractPath : "";
            }
            string htmlString = await RazorTemplateEngine.RenderAsync("~/Views/SelfServiceAdmin/BussinessApplicationTemplate.cshtml", response);

            HtmlToPdf converter = new HtmlToPdf();

            PdfDocument doc = converter.ConvertHtmlString(htmlString);
            var pdf = doc.Save();
            doc.Close();

            return File(pdf, "application/pdf", "Bussiness_Application.pdf");

        }
        /// <summary>
        /// Only the meter image path is made absolute before rendering the meters template.
        /// </summary>
        public async Task<IActionResult> DownloadMeterFormApplication(int id)
        {
            var url = BaseUrl.GetBaseUrl(this.Request);
            var response = await _statementService.GetMeterFormApplicationDetails(id);
            if (response != null)
            {
                response.MeterImagePath = !string.IsNullOrWhiteSpace(response.MeterImagePath)
                    ? url + response.MeterImagePath
                    : "";
            }
            string htmlString = await RazorTemplateEngine.RenderAsync("~/Views/SelfServiceAdmin/MetersFormTemplate.cshtml", response);

            HtmlToPdf converter = new HtmlToPdf();

            PdfDocument doc = converter.ConvertHtmlString(htmlString);
            var pdf = doc.Save();
            doc.Close();

            return File(pdf, "application/pdf", "Meters_Application.pdf");

        }

        /// <summary>
        /// Applies the same three-path prefixing as ViewApplicationForm, then renders the
        /// residential template to a PDF.
        /// </summary>
        public async Task<IActionResult> DownloadApplicationForm(int id)
        {
            var url = BaseUrl.GetBaseUrl(this.Request);
            var response = await _statementService.GetApplicationsFormDetails(id);
            if (response != null)
            {
                response.ApplicantSignaturePath = !string.IsNullOrWhiteSpace(response.ApplicantSignaturePath) ? url + response.ApplicantSignaturePath : "";
                response.LeaseAgreementPath = !string.IsNullOrWhiteSpace(response.LeaseAgreementPath) ? url + response.LeaseAgreementPath : "";
                response.IdentityDocument = !string.IsNullOrWhiteSpace(response.IdentityDocument) ? url + response.IdentityDocument : "";
            }
            string htmlString = await RazorTemplateEngine.RenderAsync("~/Views/SelfServiceAdmin/ResidentalApplicationTemplate.cshtml", response);

            HtmlToPdf converter = new HtmlToPdf();

            PdfDocument doc = converter.ConvertHtmlString(htmlString);
            var pdf = doc.Save();
            doc.Close();

            return File(pdf, "application/pdf", "Residental_Application.pdf");

        }
    }
}
