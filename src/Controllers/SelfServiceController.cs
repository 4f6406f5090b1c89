/*
 * Serves the customer self-service web portal. It handles anonymous login, registration and
 * admin/helpdesk sign-in, and signed-in pages for metering, bills, issues, proof of payment,
 * payment arrangements, profile, chat and meter readings. Most actions read or write the ASP.NET
 * Core session: logins store a JSON-serialized user or admin model under an enum-named key, and
 * signed-in actions read that model back for the user id and account number they pass to the two
 * injected services. Data-changing POSTs hand their model to ISelfSerivce or IStatementService and
 * turn the returned code and message into JSON, TempData or a session "Message" string. The
 * expected order is an OTP request, then Login checking that OTP and filling the session, then the
 * signed-in pages.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using SelectPdf;
using CynoTix.DatabaseEntity;
using CynoTix.Enums;
using CynoTix.Helper;
using CynoTix.Models;
using static CynoTix.Models.APIModels.CommonModel;
using static CynoTix.Models.CommonModel;
using CynoTix.RMSAPIS.Model.RequestDTO;
using System.Threading.Tasks;
using static CynoTix.Enums.ApplicationEnums;

namespace CynoTix.Controllers
{
    /// <summary>
    /// The actions marked AllowAnonymous below are the login, registration and public pages; the
    /// rest read a user from the session.
    /// </summary>
    [UserSessionExpire]
    public class SelfServiceController : Controller
    {
        /// <summary>
        /// Source of meter, tariff, issue, profile, account, OTP, registration and chat data, keyed
        /// by user id or account number.
        /// </summary>
        private readonly Interfaces.ISelfSerivce _selfSerivce;
        /// <summary>
        /// Source of dashboard figures, bill history, payment proofs, payment arrangements, issue
        /// types and the admin/helpdesk credential checks.
        /// </summary>
        private readonly Interfaces.IStatementService _statementService;

        public SelfServiceController(Interfaces.ISelfSerivce selfSerivce, Interfaces.IStatementService statementService)
        {
            _selfSerivce = selfSerivce;
            _statementService = statementService;
        }

        [AllowAnonymous]
        public IActionResult LoginRegister()
        {
            // Any value stored under HelperConstant.SessionKey sends the visitor straight to the
            // dashboard instead of the login page.
            if (HttpContext.Session.GetString(HelperConstant.SessionKey) != null)
            {
                return RedirectToAction(ControllerHeader.Dashboard, ControllerHeader.SelfService);
            }
            //IssueTypes
            ViewBag.IssueList = _statementService.GetIssueTypes();
            // The view gets the issue types through ViewBag.IssueList, the same list SupportSystem
            // supplies to its page.
            return View();
        }

        [AllowAnonymous]
        public IActionResult AboutUs()
        {
            return View();
        }

        [AllowAnonymous]
        public IActionResult AdminLogin()
        {
            // Any exception while reading the session falls back to showing the login form instead
            // of failing the request.
            try
            {
                // A value under HelperConstant.AdminKey sends an already signed-in admin to the
                // admin index.
                if (HttpContext.Session.GetString(HelperConstant.AdminKey) != null)
                {
                    return RedirectToAction(ControllerHeader.Index, ControllerHeader.SelfServiceAdmin);
                }
            }
            catch
            {
                return View();
            }

            return View();
        }


        [AllowAnonymous]
        [HttpPost]
        public async Task<JsonResult> AdminLogin([FromBody] AdminModel admin)
        {
            CustomerDetailsModel customerDetails = new CustomerDetailsModel();
            // ModelState reflects the validation attributes on AdminModel; a failure is reported
            // as a BadRequest code inside an HTTP 200 JSON body, not as an HTTP 400.
            if (!ModelState.IsValid)
            {
                customerDetails.Code = (int)ResponseStatus.BadRequest;
                customerDetails.Msg = "Please fill all the details.";
                return Json(customerDetails);
            }

            // The service's result is both the session payload and the JSON reply, so every field
            // it fills is also sent to the browser.
            customerDetails = await _statementService.VerifyAdminCrenditials(admin);
            if (customerDetails.Code == (int)ResponseStatus.Success)
            {
                // Stores the verified model as JSON under the ObtadorAdmin key, separate from the
                // customer key Obtador.
                ManageUserSession.SetObjectAsJson(HttpContext.Session, ApplicationEnums.SessionAdminKeys.ObtadorAdmin.ToString(), customerDetails);
            }
            else
            {
                // Any non-success code, whatever its cause, is replaced by BadRequest with one
                // generic credentials message.
                customerDetails.Code = (int)ResponseStatus.BadRequest;
                customerDetails.Msg = "Either username or password is wrong!";
                return Json(customerDetails);
            }

            return Json(customerDetails);
        }

        [AllowAnonymous]
        public IActionResult HelpdeskLogin()
        {
            try
            {
                // Same redirect rule as AdminLogin: helpdesk users are checked against the same
                // AdminKey and sent to the same admin index.
                if (HttpContext.Session.GetString(HelperConstant.AdminKey) != null)
                {
                    return RedirectToAction(ControllerHeader.Index, ControllerHeader.SelfServiceAdmin);
                }
            }
            catch
            {
                return View();
            }

            return View();
        }


        [AllowAnonymous]
        [HttpPost]
        public async Task<JsonResult> HelpdeskLogin([FromBody] AdminModel admin)
        {
            CustomerDetailsModel customerDetails = new CustomerDetailsModel();
            if (!ModelState.IsValid)
            {
                customerDetails.Code = (int)ResponseStatus.BadRequest;
                customerDetails.Msg = "Please fill all the details.";
                return Json(customerDetails);
            }

            // Helpdesk credentials go through a separate service method, but a success is stored
            // under the same ObtadorAdmin key as an admin login, so the two logins share one
            // session slot.
            customerDetails = await _statementService.VerifyHelpdeskCrenditials(admin);
            if (customerDetails.Code == (int)ResponseStatus.Success)
            {
                ManageUserSession.SetObjectAsJson(HttpContext.Session, ApplicationEnums.SessionAdminKeys.ObtadorAdmin.ToString(), customerDetails);
            }
            else
            {
                customerDetails.Code = (int)ResponseStatus.BadRequest;
                customerDetails.Msg = "Either username or password is wrong!";
                return Json(customerDetails);
            }

            return Json(customerDetails);
        }
        public IActionResult AccessDenied()
        {
            return View();
        }

        #region//Self service

      
        /// <summary>
        /// Unlike most signed-in actions here, this one checks for a missing session user and sends
        /// the visitor to Account/Login.
        /// </summary>
        public async Task<IActionResult> WaterMetering()
        {
            var _userSession = ManageUserSession.GetObjectFromJson<UserDetails>(HttpContext.Session, ApplicationEnums.SessionKeys.Obtador.ToString());
            if (_userSession == null)
            {
                return RedirectToAction(ControllerHeader.Login, ControllerHeader.Account);
            }
            // Tariff data and meter data are fetched one after the other for the same session
            // account number.
            WaterMeterings water = new WaterMeterings()
            {
                AccountNumber = _userSession.AccountNo,
                tariffDataum = await _selfSerivce.ExtractTarrifData(_userSession.AccountNo),
                waterDatam = await _selfSerivce.GetMeterData(_userSession.AccountNo)
            };
			ViewBag.url = BaseUrl.GetBaseUrl(this.Request);
			return View(water);
        }

        public IActionResult ElectricityMetering()
        {
            return View();
        }

        #region//Meter Section
        public IActionResult _AddAccountNumber()
        {
            return View();
        }
        #endregion

        /// <summary>
        /// A null email on the session user is passed as an empty string to both service calls.
        /// </summary>
        public async Task<IActionResult> Dashboard()
        {
            var _userSession = ManageUserSession.GetObjectFromJson<UserDetails>(HttpContext.Session, ApplicationEnums.SessionKeys.Obtador.ToString());
            DashboardModel model = await _statementService.GetDashboardData(_userSession.AccountNo, _userSession.Email ?? "");
            // The argument order differs from GetDashboardData: GetBillsHistoryData takes the
            // email first, then the account number.
            model.bills = await _statementService.GetBillsHistoryData(_userSession.Email ?? "", _userSession.AccountNo);
            return View(model);
        }

        /// <summary>
        /// Lists the accounts linked to the user id; GetBillHistories checks a requested account
        /// against this same list.
        /// </summary>
        public async Task<IActionResult> History()
        {
            var _userSession = ManageUserSession.GetObjectFromJson<UserDetails>(HttpContext.Session, ApplicationEnums.SessionKeys.Obtador.ToString());
            List<BillHistory> history = await _statementService.GetAccountDetailsByUserId(_userSession.Id);
            return View(history);
        }

        /// <summary>
        /// Both query values must be non-blank, and the account number must appear in the signed-in
        /// user's list; otherwise the user is sent back to History.
        /// </summary>
        public async Task<IActionResult> GetBillHistories(string email, string AccountNumber)
        {
            if (string.IsNullOrWhiteSpace(email)||string.IsNullOrWhiteSpace(AccountNumber))
            {
                return RedirectToAction(ActionsHelpers.History.ToString());
            }
            var _userSession = ManageUserSession.GetObjectFromJson<UserDetails>(HttpContext.Session, ApplicationEnums.SessionKeys.Obtador.ToString());
            // The comparison is exact, case-sensitive string equality on AccountNumber, so "ab1"
            // does not match "AB1".
            if (!(await _statementService.GetAccountDetailsByUserId(_userSession.Id)).Any(x => x.AccountNumber == AccountNumber))
            {
                return RedirectToAction(ActionsHelpers.History.ToString());
            }
            // Bills are looked up with the email given in the query together with the checked
            // account number.
            List<BillsModel> bills = await _statementService.GetBillsHistoryData(email, AccountNumber);
            return View(bills);
        }

        /// <summary>
        /// Uses the same meter data as WaterMetering, passed directly as the model without tariff
        /// data.
        /// </summary>
        public async Task<IActionResult> MunicipalServices()
        {
            var _userSession = ManageUserSession.GetObjectFromJson<UserDetails>(HttpContext.Session, ApplicationEnums.SessionKeys.Obtador.ToString());
            var water = await _selfSerivce.GetMeterData(_userSession.AccountNo);
            ViewBag.url = BaseUrl.GetBaseUrl(this.Request);
            return View(water);
        }

        /// <summary>
        /// Issues are looked up by user id, not by account number.
        /// </summary>
        public async Task<IActionResult> Issues()
        {
            var _userSession = ManageUserSession.GetObjectFromJson<UserDetails>(HttpContext.Session, ApplicationEnums.SessionKeys.Obtador.ToString());
            var issues = await _selfSerivce.GetIssuesDetails(_userSession.Id);
            return View(issues);
        }

        /// <summary>
        /// This payment proof list is also the list POPdownload checks a requested id against.
        /// </summary>
        public async Task<IActionResult> ProofOfPayment()
        {
            var _userSession = ManageUserSession.GetObjectFromJson<UserDetails>(HttpContext.Session, ApplicationEnums.SessionKeys.Obtador.ToString());
            List<PopModel> model = await _statementService.GetEasyPayPaymentProofList(_userSession.Id);
            return View(model);
        }

        /// <summary>
        /// Combines the user's issues and submitted meter forms into one model; the issue types go
        /// to ViewBag for the report form.
        /// </summary>
        public async Task<IActionResult> SupportSystem()
        {
            SupportMeterFormDTO model = new SupportMeterFormDTO();
            var _userSession = ManageUserSession.GetObjectFromJson<UserDetails>(HttpContext.Session, ApplicationEnums.SessionKeys.Obtador.ToString());
            model.Issues = await _selfSerivce.GetIssuesDetails(_userSession.Id);
            model.Meter = await _selfSerivce.GetFormsDetails(_userSession.Id);
            ViewBag.IssueList = _statementService.GetIssueTypes();
            return View(model);
        }

        public ActionResult ReportanIssue()
        {
            IssueModel req = new IssueModel();
            // Shows a message left by an earlier POST only once: it reads "Message", then
            // overwrites it with an empty string so a reload shows nothing.
            ViewBag.Message = HttpContext.Session.GetString("Message");
            HttpContext.Session.SetString("Message", "");
            return View(req);
        }

        [HttpPost]
        public async Task<IActionResult> ReportanIssue(IssueModel users)
        {
            var _userSession = ManageUserSession.GetObjectFromJson<UserDetails>(HttpContext.Session, ApplicationEnums.SessionKeys.Obtador.ToString());
            // The user id comes from the session and overwrites any UserId posted with the form.
            users.UserId = _userSession.Id;
            var response = await _selfSerivce.SaveIssueData(users);
            // Both outcomes redirect to SupportSystem; only a failure leaves the service message
            // in session "Message" for a later page to show.
            if (response.Code != (int)ResponseStatus.Success)
            {
                HttpContext.Session.SetString("Message", response.Message);
                return RedirectToAction(ControllerHeader.SupportSystem, ControllerHeader.SelfService);
            }
            return RedirectToAction(ControllerHeader.SupportSystem, ControllerHeader.SelfService);
        }

        public async Task<ActionResult> AccountInfo()
        {
            var _userSession = ManageUserSession.GetObjectFromJson<UserDetails>(HttpContext.Session, ApplicationEnums.SessionKeys.Obtador.ToString());
            customerAccountInfoModel model = await _selfSerivce.GetBdpAccountDetails(_userSession.AccountNo);
         return View(model);
        }

        public async Task<ActionResult> Profile()
        {
            // A failure message from ProfileUpdate arrives through TempData "Msg"; TryGetValue
            // marks it as read, so it is shown once.
            if (TempData.TryGetValue("Msg", out object msg))
            {
                ViewBag.Message = msg.ToString();
            }
            var _userSession = ManageUserSession.GetObjectFromJson<UserDetails>(HttpContext.Session, ApplicationEnums.SessionKeys.Obtador.ToString());
            // Combines the stored customer record, looked up by user id, with account details
            // looked up by the session account number.
            ProfileViewModel model = new ProfileViewModel()
            {
                CustomerProfile = await _selfSerivce.GetNewCustomerDetails(_userSession.Id),
                AccountInfo = await _selfSerivce.GetBdpAccountDetails(_userSession.AccountNo),
            };
            return View(model);
        }
        public async Task<ActionResult> ProfileAccountInfo(string Accountnumber)
        {
            var _userSession = ManageUserSession.GetObjectFromJson<UserDetails>(HttpContext.Session, ApplicationEnums.SessionKeys.Obtador.ToString());
            var model = await _selfSerivce.GetBdpAccountDetails(Accountnumber);

            // The account is fetched before the ownership check, but its details are sent only
            // when it exists and is in the user's GetAccounts list; both failures return the same
            // error object.
            if (model is null || !(await _selfSerivce.GetAccounts(_userSession.Id)).Contains(Accountnumber))
            {
                return Json(new { error = "Account details not found." });
            }

            // These property names become the JSON keys, so renaming any of them changes what
            // client script receives.
            var data = new
            {
                Address1 = model.AddressLine1,
                Address2 = model.AddressLine2,
                Name = model.Name,
                idnumber = model.IdNumber,
                unitnumber = model.UnitNumber,
                Email_Id = model.Email,
                Contact_Number = model.PhoneNumber,
                postalcode = model.PostalCode
            };

            return Json(data);
        }


        [HttpPost]
        public async Task<IActionResult> ProfileUpdate(ProfileViewModel users)
        {
            var _userSession = ManageUserSession.GetObjectFromJson<UserDetails>(HttpContext.Session, ApplicationEnums.SessionKeys.Obtador.ToString());
            // Only the CustomerProfile part of the posted view model is saved, against the session
            // user id rather than any id in the form.
            var response = await _selfSerivce.UpdateCustomerProfile(users.CustomerProfile, _userSession.Id);
            if (response.Code != (int)ResponseStatus.Success)
            {
                // The failure text reaches the Profile page through TempData "Msg"; a success
                // redirects with no message.
                TempData["Msg"] = response.Message;
            }
            return RedirectToAction(ControllerHeader.Profile, ControllerHeader.SelfService);
        }

        [HttpPost]
        public async Task<IActionResult> UpdateProfile(UserDetails users)
        {
            var _userSession = ManageUserSession.GetObjectFromJson<UserDetails>(HttpContext.Session, ApplicationEnums.SessionKeys.Obtador.ToString());

            // Takes a bare UserDetails, the same type Login passes to the _UpdateProfile partial,
            // and saves it through the same service call as ProfileUpdate.
            var response = await _selfSerivce.UpdateCustomerProfile(users, _userSession.Id);
            if (response.Code != (int)ResponseStatus.Success)
            {
                HttpContext.Session.SetString("Message", response.Message);
            }
            return RedirectToAction(ControllerHeader.Dashboard, ControllerHeader.SelfService);
        }
        public IActionResult Logout()
        {
            // Removes every session key, customer and admin alike, before returning to the login
            // page.
            this.HttpContext.Session.Clear();
            return RedirectToAction(ControllerHeader.LoginRegister, ControllerHeader.SelfService);
        }

        [HttpPost]
        public IActionResult GenerateOtpAndSendOtp(string contactDetails)
        {
            ApiResponse apiResponse = new ApiResponse();
            // The code starts at InternalServerError, so every path that leaves without setting it
            // reports failure, including an exception or an SMS that was not sent.
            apiResponse.Code = (int)ResponseStatus.InternalServerError;
            CommonHelper commonHelper = new CommonHelper();
            var otp = commonHelper.Generatenewotp();
            try
            {
                // Only the length is checked: the number must be exactly ten characters, with no
                // test that they are digits.
                if (string.IsNullOrWhiteSpace(contactDetails) || (contactDetails.Length != 10))
                {
                    apiResponse.Message = "Please fill all the details";
                    return Json(apiResponse);
                }
                // These two fixed numbers return success at once, without calling the service or
                // sending an SMS.
                if (contactDetails == "0710000001" || contactDetails == "0710000002")
                {
                    otp = "1234";
                    apiResponse.Code = (int)ResponseStatus.Success;
                    return Json(apiResponse);
                }
                // This synchronous action blocks on the async calls with GetAwaiter().GetResult().
                // The service's success code decides whether an SMS is sent with the new OTP.
                var response = _statementService.LoginUserByOTP(contactDetails, otp).GetAwaiter().GetResult();
                if (response.Code == (int)ResponseStatus.Success)
                {
                    string TemplateText = ("Your registration OTP is " + otp);
                    var IsSMSSent = SMSHelper.SendSMS(contactDetails, TemplateText).GetAwaiter().GetResult();
                    // A failed send falls through to the final return with the initial
                    // InternalServerError code and no message.
                    if (IsSMSSent)
                    {
                        apiResponse.Code = (int)ResponseStatus.Success;
                        apiResponse.Message = "OTP sent successfully.";
                        return Json(apiResponse);
                    }
                }
                else
                {
                    apiResponse.Message = "Your number is not register with us please provide correct details or Register Now.";
                    return Json(apiResponse);
                }
            }
            catch
            {
                return Json(apiResponse);
            }
            return Json(apiResponse);
        }

        public async Task<IActionResult> PaymentArrangementsList()
        {
            var _userSession = ManageUserSession.GetObjectFromJson<UserDetails>(HttpContext.Session, ApplicationEnums.SessionKeys.Obtador.ToString());
            List<PaymentArrangements> model = new();
            try
            {
                // Any exception leaves the model as an empty list and ViewBag unset, so the page
                // still renders.
                model = await _statementService.GetPaymentProofList(_userSession.Id);

                var billHistory = await _statementService.GetAccountDetailsByUserId(_userSession.Id);
                if (billHistory != null && billHistory.Any())
                {
                    // Only accounts whose Status is Approved are offered to the view.
                    ViewBag.PaymentArrangements = billHistory.Where(X => X.Status == Enums.AccountStatus.Approved).ToList();
                }
            }
            catch
            {
            }
            return View(model);
        }

        public async Task<IActionResult> PaymentArrangements()
        {
            var _userSession = ManageUserSession.GetObjectFromJson<UserDetails>(HttpContext.Session, ApplicationEnums.SessionKeys.Obtador.ToString());
            try
            {
                // Shows the one-time session "Message" the same way ReportanIssue does; the view
                // gets no model, only ViewBag values.
                ViewBag.Message = HttpContext.Session.GetString("Message");
                HttpContext.Session.SetString("Message", "");

                // Customer info is loaded for the session account number, and ViewBag is set only
                // when the result is non-empty.
                var billHistory = await _statementService.GetCustomerInfo(_userSession.AccountNo);
                if (billHistory != null && billHistory.Any())
                {
                    ViewBag.PaymentArrangements = billHistory;
                }
            }
            catch
            {
                // On an exception the generic resource string replaces any message already read
                // from the session.
                ViewBag.Message = Resource.ApplicationStrings.SomethingWentWrong;
            }
            return View();
        }

        [HttpPost]
        public async Task<JsonResult> PostPaymentArrangements(PaymentArrangementModel model)
        {
            var _userSession = ManageUserSession.GetObjectFromJson<UserDetails>(HttpContext.Session, ApplicationEnums.SessionKeys.Obtador.ToString());
            Apiresonse apiresonse = new Apiresonse();
            // The code defaults to BadRequest, so an invalid model and a failed save both report
            // it.
            apiresonse.code = (int)ResponseStatus.BadRequest;
            if (!ModelState.IsValid)
            {
                apiresonse.msg = "Please fill all the details.";
                return Json(apiresonse);
            }
            var response = await _statementService.SavePaymentArrangements(model, _userSession.Id);
            // A save counts as successful only with a success code and a non-blank Msg, because
            // Msg becomes the payment reference.
            if (response.Code == (int)ResponseStatus.Success && !string.IsNullOrWhiteSpace(response.Msg))
            {
                // The b query parameter carries Msg and the a parameter carries the amount,
                // appended with default ToString formatting; for example, Msg R1 and amount 150
                // give b=R1 and a=150. The resulting link goes back to the client in msg.
                string url = "https://www.easypay.co.za/ReA?b=" + response.Msg + "&a=" + model.ArragementsAmount;
                apiresonse.code = (int)ResponseStatus.Success;
                apiresonse.msg = url;
                return Json(apiresonse);
            }
            // On failure the service's Msg is passed through unchanged with the BadRequest code.
            apiresonse.msg = response.Msg;
            return Json(apiresonse);
        }

        [HttpPost]
        [AllowAnonymous]
        public async Task<IActionResult> SendOTP([FromBody] OTPRequestModel req)
        {
            CommonHelper commonHelper = new CommonHelper();
            var otp = commonHelper.Generatenewotp();
            // The phone number must be exactly ten characters; anything else gets an HTTP 400
            // before the OTP is stored.
            if (string.IsNullOrWhiteSpace(req.phoneNumber) || req.phoneNumber.Length != 10)
            {
                return BadRequest(new { Message = "Phone number is required." });
            }

            // The OTP is saved with the phone, email and request type before any SMS is sent, so a
            // failed send leaves the saved OTP but reports InternalServerError.
            var response = await _selfSerivce.SaveOtp(req.phoneNumber, req.email, otp,req.reqType);
            if (response.Code == (int)ResponseStatus.Success)
            {
                string TemplateText = ("Your registration OTP is " + otp);
                var IsSMSSent = SMSHelper.SendSMS(req.phoneNumber, TemplateText).GetAwaiter().GetResult();
                if (!IsSMSSent)
                {
                    response.Code = (int)ResponseStatus.InternalServerError;
                    response.Message = "The OTP could not be sent, please try again.";
                }
            }

            // The HTTP status is 200 whenever the number passes the length check; the actual
            // outcome is carried in Code and Message.
            return Ok(new { Code = response.Code, Message = response.Message });
        }

        [HttpPost]
        [AllowAnonymous]
        public async Task<IActionResult> CreateProfile([FromBody] UserRegistrationModel model)
        {

            // IDValidator.IsValidSAID must accept idNumber and also give a non-null date of birth
            // before RegisterUser is called; either failure answers HTTP 400.
            if (!IDValidator.IsValidSAID(model.idNumber, out DateTime? dob))
            {
                return BadRequest(new { Code = ResponseEnum.BadRequest, Message = "Invalid ID number." });
            }

            if (dob == null)
            {
                return BadRequest(new { Code = ResponseEnum.BadRequest, Message = "Invalid ID number or unable to extract date of birth." });
            }
            var response = await _selfSerivce.RegisterUser(model);
            return Ok(new { Code = response.Code, Message = response.Message });
        }


        [HttpPost]
        public IActionResult SelfServiceLogin([FromBody] LoginRequestModel model)
        {
            // All three fields must be non-empty; because IsNullOrEmpty is used, whitespace-only
            // values count as filled.
            if (model == null || string.IsNullOrEmpty(model.Email) ||
           string.IsNullOrEmpty(model.PhoneNumber) || string.IsNullOrEmpty(model.OTP))
            {
                return Json(new { success = false, message = "Invalid input data" }); 
            }

            // A valid result only returns the dashboard URL and writes nothing to the session, so
            // the signed-in pages still rely on the session filled by Login.
            var isValid = _selfSerivce.ValidateUser(model.Email, model.PhoneNumber, model.OTP);

            if (isValid)
            {
                return Json(new { success = true, redirectUrl = Url.Action("Dashboard", "SelfService") });
            }
            return Json(new { success = false, message = "Invalid credentials or OTP." }); 
        }

        public async Task<IActionResult> LoadChat()
        {
            var _userSession = ManageUserSession.GetObjectFromJson<UserDetails>(HttpContext.Session, ApplicationEnums.SessionKeys.Obtador.ToString());

            // The chat id and user id both come from the session user.
            var model = new LoadChatModel { ChatId = _userSession.ChatId, userId = _userSession.Id };

            // A null history becomes an empty list so the view can always enumerate ChatMessages.
            model.ChatMessages = await _selfSerivce.FetchChatHistory(model.ChatId) ?? new List<ChatMessagesDto>();

            return View("LoadChat", model);
        }

        public async Task<IActionResult> POPdownload(int id)
        {
            var _userSession = ManageUserSession.GetObjectFromJson<UserDetails>(HttpContext.Session, ApplicationEnums.SessionKeys.Obtador.ToString());
            // Only ids in the user's own payment proof list are rendered; any other id gets a 404.
            if (!(await _statementService.GetEasyPayPaymentProofList(_userSession.Id)).Any(x => x.Id == id))
            {
                return NotFound("The requested file was not found.");
            }
            var response = await _statementService.GetPaymentProofDetails(id);
            
            DownloadPaymentArrangement data = new DownloadPaymentArrangement()
            {
                MerchantId = response.MerchantId,
                AccountNumber = response.AccountNumber,
                UserName = response.AccountHolderName,
                Amount = response.Amount,
                EasyPayNumber = response.EasyPayNumber,
                PaymentDate = response.PaymentDate,
                BaseUrl = BaseUrl.GetBaseUrl(this.Request)
            };
            // Renders the Razor template to an HTML string outside the normal view pipeline;
            // BaseUrl is passed so the template can refer to the site's address.
            string htmlString = await Razor.Templating.Core.RazorTemplateEngine.RenderAsync("~/Views/SelfService/POPTemplate.cshtml", data);

            // SelectPdf converts the HTML into a document. Save returns the bytes and Close
            // releases the document before the bytes are sent as a download with a fixed file
            // name.
            var pdfDocument = new HtmlToPdf();
            var doc = pdfDocument.ConvertHtmlString(htmlString);
            byte[] pdfBytes = doc.Save();
            doc.Close();
            return File(pdfBytes, "application/pdf", "proof_of_payment(POP).pdf");
        }


        [AllowAnonymous]
        [HttpPost]
        public async Task<IActionResult> Login(UserRegister users)
        {
            // A non-blank PhoneNumber on the returned user is the only test of a successful OTP
            // and mobile match.
            UserDetails user = await _selfSerivce.CheckTheUser(users.OTP, users.Mobile);
            if (!string.IsNullOrWhiteSpace(user.PhoneNumber))
            {
                // Clears the session first so no earlier customer or admin keys survive, then
                // stores the user under Obtador and the account number under "UserAccountNumber".
                this.HttpContext.Session.Clear();
                ManageUserSession.SetObjectAsJson(HttpContext.Session, ApplicationEnums.SessionKeys.Obtador.ToString(), user);
                HttpContext.Session.SetString("UserAccountNumber", user.AccountNo); 
                // A complete profile (DOB, names, email and phone all non-empty) gets JSON with
                // success false and the Dashboard action name as message, so a caller has to read
                // message rather than success to tell this case apart. An incomplete profile gets
                // the _UpdateProfile partial HTML instead.
                if (!string.IsNullOrEmpty(user.DOB) && !string.IsNullOrEmpty(user.FirstName) && !string.IsNullOrEmpty(user.LastName)
                     && !string.IsNullOrEmpty(user.Email) && !string.IsNullOrEmpty(user.DOB) && !string.IsNullOrEmpty(user.PhoneNumber))
                {
                    return Json(new { success = false, message = ControllerHeader.Dashboard });
                }
                return PartialView("_UpdateProfile", user);
            }
            return Json(new { success = false, message = "Invalid Details!" });
        }

        [HttpPost]
        public async Task<IActionResult> CreateNewAccount([FromBody] NewAccountModel model)
        {
            var _userSession = ManageUserSession.GetObjectFromJson<UserDetails>(HttpContext.Session, ApplicationEnums.SessionKeys.Obtador.ToString());
            // UserId is taken from the session, replacing any value in the posted body, before
            // AddNewAccount runs.
            model.UserId = _userSession.Id;
            var response = await _selfSerivce.AddNewAccount(model);

            return Json(new { Code = response.Code, Message = response.Message });
        }

        [AllowAnonymous]
        [HttpPost]
        [ValidateAntiForgeryToken]
        [Consumes("multipart/form-data")] 
        public async Task<IActionResult> CreateIssue(CreateIssueViewModel model)
        {
            ApiResponse response = new ApiResponse();
            try
            {
                if (ModelState.IsValid)
                {
                    // Anonymous form posted as multipart with an antiforgery token. AddNewUser
                    // returns an id, and only an id above zero leads to SaveIssueData against that
                    // id.
                    var userId = await _selfSerivce.AddNewUser(model);
                    // When the id is zero or less, response stays a new ApiResponse with its
                    // default values.
                    if (userId > 0)
                    {
                        IssueModel req = new IssueModel
                        {
                            UserId = userId, Type = model.Type, Issue = model.Issue, details = model.Details, fileImage = model.FileImage
                        }; 
                        response = await _selfSerivce.SaveIssueData(req);
                    }
                }
                else
                {
                    response.Code = (int)ResponseStatus.BadRequest;
                    response.Message = "Invalid Request";
                }
            }
            catch
            {
                // Any exception, from either service call, is reported as BadRequest with a
                // generic message.
                response.Code = (int)ResponseStatus.BadRequest;
                response.Message = "Something went wrong";
            }
            return Json(response);
        }

        [AllowAnonymous]
        public IActionResult GetBearProjectSummary()
        {
            // The path is built from the process's current directory, not from the configured web
            // root.
            var filePath = Path.Combine(Directory.GetCurrentDirectory(), "wwwroot", "BEAR-Project-Summary.pdf"); // Path to the file

            if (!System.IO.File.Exists(filePath))
            {
                return NotFound("The requested file was not found.");
            }

            // File takes ownership of the stream and disposes it after the response is written.
            var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);

            return File(fileStream, "application/pdf");
        }

        [AllowAnonymous]
        public IActionResult Tourism()
        {
            return View();
        }

        public async Task<IActionResult> MetersForm()
        {
            var _userSession = ManageUserSession.GetObjectFromJson<UserDetails>(HttpContext.Session, ApplicationEnums.SessionKeys.Obtador.ToString());
            // The user's account numbers go to ViewBag.Accounts; GetMetersByAccount then loads the
            // meters for the one chosen.
            ViewBag.Accounts = await _selfSerivce.GetAccounts(_userSession.Id);
            return View();
        }

        [HttpGet]
        public async Task<IActionResult> GetMetersByAccount(string accountNumber)
        {
            var _userSession = ManageUserSession.GetObjectFromJson<UserDetails>(HttpContext.Session, ApplicationEnums.SessionKeys.Obtador.ToString());
            // An account outside the user's list returns an empty JSON array rather than an error.
            if (!(await _selfSerivce.GetAccounts(_userSession.Id)).Contains(accountNumber))
            {
                return Json(new List<string>());
            }
            var meters = await _selfSerivce.GetMetersByAccountAsync(accountNumber);
            return Json(meters);
        }

        [HttpPost]
        public async Task<IActionResult> MeterForm(MeterFormDTO model)
        {
            var _userSession = ManageUserSession.GetObjectFromJson<UserDetails>(HttpContext.Session, ApplicationEnums.SessionKeys.Obtador.ToString());
            // A meter picked from the list wins; the manually typed value is used only when Meter
            // is null or empty.
            model.Meter = !string.IsNullOrEmpty(model.Meter) ? model.Meter : model.MeterManual;

            // SaveFileAsync returns "" for no file and null for a rejected or failed file; only
            // null blocks the save, so a form without an image still reaches SaveMeterDataAsync
            // with an empty ImagePath.
            model.ImagePath = await SaveFileAsync(model.MeterImage);
            model.UserId = _userSession.Id;
            var response = model.ImagePath != null ? await _selfSerivce.SaveMeterDataAsync(model) : new ApiResponse { Code = (int)ResponseStatus.BadRequest };

            // Success returns to SupportSystem; failure returns to MetersForm with TempData
            // "Message" and "Status" for the view to show.
            if (response.Code == (int)ResponseStatus.Success)
            {
                TempData["Message"] = $"Meter submitted successfully!";
                TempData["Status"] = "success";
                return RedirectToAction(ControllerHeader.SupportSystem, ControllerHeader.SelfService);
            }
            else
            {
                TempData["Message"] = $"Meter form submission failed";
                TempData["Status"] = $"error";
                return RedirectToAction(ControllerHeader.MetersForm);
            }
        }

        // Answers "" when no file is sent, and null when the file is not an image or cannot be saved.
        private async Task<string> SaveFileAsync(IFormFile file)
        {
            if (file == null || file.Length == 0)
                return string.Empty;

            try
            {
                // The folder is relative to the process's current directory and is created on
                // first use.
                var FolderPath = Path.Combine("wwwroot", "MeterFormImages");
                if (!Directory.Exists(FolderPath))
                {
                    Directory.CreateDirectory(FolderPath);
                }

                // The stored file gets a random name; only an image extension of the client's file name is kept.
                string extension = Path.GetExtension(file.FileName).ToLower();
                // The extension is lowercased first, so "photo.JPG" passes as ".jpg", while
                // "scan.pdf" or a name with no extension returns null.
                if (!new[] { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".webp" }.Contains(extension))
                    return null;
                // The "N" format gives 32 hex digits without hyphens, so each upload gets its own
                // name regardless of the client's file name.
                string fileName = Guid.NewGuid().ToString("N") + extension;
                string filePath = Path.Combine(FolderPath, fileName);

                // FileMode.Create overwrites any existing file at that path.
                using (var stream = new FileStream(filePath, FileMode.Create))
                {
                    await file.CopyToAsync(stream);
                }
                // The returned value is the web path of the file inside wwwroot/MeterFormImages,
                // not the disk path.
                return "/MeterFormImages/" + fileName;
            }
            catch (Exception)
            {
                // Any error while creating the folder or copying is reported as null, which
                // MeterForm treats as a failed submission.
                return null;
            }
        }
        #endregion
    }
}
