/*
 * Serves the Galrenia pages of the DemoArea area: a text-message OTP sign-up, a terms page and a
 * statement shown as a view or a PDF. GenerateOtpAndSendOtp sends an OTP and keeps account, number
 * and OTP together in the session. VerifyAndRegisterUser must then be called in the same session
 * and compares its posted values against that entry. It removes the entry on a match, so each OTP
 * works once. The other actions only check that their inputs are non-blank and answer with
 * ResponseEnum codes as JSON or with CommonDTO models passed to views.
 */
using Microsoft.AspNetCore.Mvc;
using CynoTix.Helper;
using TelreTix.Enums;
using TelreTix.Models.DTOs;
using static TelreTix.Models.DTOs.CommonDTO;

namespace TelreTix.Controllers
{
    [Area("DemoArea")]
    [Route("Galrenia")]
    public class HomeController : Controller
    {
        /// <summary>
        /// One pending OTP is kept per session under this key; a new send overwrites the earlier
        /// entry.
        /// </summary>
        private const string OtpKey = "GalreniaOtp";

        [HttpGet("")]
        public IActionResult Index()
        {
            return View();
        }
        [HttpPost("GenerateOtpAndSendOtp")]
        public IActionResult GenerateOtpAndSendOtp(string accountNumber, string contactDetails)
        {
            CommonDTO.ApiResponse response = new CommonDTO.ApiResponse();
            // The code starts at 500, so an exception returns it with an empty Message.
            response.Code=(int)AppEnums.ResponseEnum.Internal_server_error;
            try
            {
                // The contact number must be exactly 10 characters long; a 12-character value with
                // a country prefix is rejected with this message.
                if(string.IsNullOrWhiteSpace(contactDetails) || string.IsNullOrWhiteSpace(accountNumber) || contactDetails.Length!=10)
                {
                    response.Message = "Please fill all the details";
                    return Json(response);
                }
                if (string.IsNullOrWhiteSpace(contactDetails))
                {
                    response.Message = "Please enter the correct account Number";
                    return Json(response);
                }
                if (!string.IsNullOrWhiteSpace(contactDetails))
                {
                    string otp = new CommonHelper().Generatenewotp();
                    // The SMS call is awaited synchronously, and the OTP is kept only when sending
                    // reports true; otherwise the send-failure message below is returned.
                    if (SMSHelper.SendSMS(contactDetails, "Your registration OTP is " + otp).GetAwaiter().GetResult())
                    {
                        // VerifyAndRegisterUser checks the OTP against this account and number
                        HttpContext.Session.SetString(OtpKey, accountNumber + "|" + contactDetails + "|" + otp);
                        // Success carries an empty Message, and the OTP itself is never sent back
                        // to the caller.
                        response.Code = (int)AppEnums.ResponseEnum.Success;
                        return Json(response);
                    }
                }

                response.Message = "Issue in sending OTP Please try later";
                return Json(response);
            }
            catch
            {
                return Json(response);
            }
        }
        [HttpPost("VerifyTC")]
        public IActionResult VerifyTC(string accountNumber, string contactDetails)
        {
            CommonDTO.ResponseModel response = new CommonDTO.ResponseModel();
            response.Code=(int)AppEnums.ResponseEnum.Internal_server_error;
            try
            {
                if(string.IsNullOrWhiteSpace(accountNumber) || string.IsNullOrWhiteSpace(contactDetails))
                {
                    response.Msg = "Please fill all the details";
                    return Json(response);
                }

                response.Code = (int)AppEnums.ResponseEnum.Success;
            }
            catch
            {
                return Json(response);
            }
            return Json(response);
        }
        [HttpGet("TermsAndConditions")]
        public IActionResult TermsAndConditions(string AccountNumber, string ContactDetails)
        {
            CommonDTO.TermsConditionModel response = new CommonDTO.TermsConditionModel();
            // The view still renders on blank input, but with the Failed code and no account or
            // contact set.
            response.Code = (int)AppEnums.ResponseEnum.Failed;
             try
            {
                if(string.IsNullOrWhiteSpace(AccountNumber) || string.IsNullOrWhiteSpace(ContactDetails))
                {
                    return View(response);
                }
                response.Account = AccountNumber;
                response.Contact= ContactDetails;
                response.Code = (int)AppEnums.ResponseEnum.Success;
                return View(response);
            }
            catch(Exception ex)
            {
                response.Code = (int)AppEnums.ResponseEnum.Internal_server_error;
                // The exception text is passed to the view for display.
                response.Msg= ex.Message;
                return View(response);
            }
        }
        [HttpPost("VerifyAndRegisterUser")]
        public IActionResult VerifyAndRegisterUser(string accountNumber, string contactDetails,string otp, string email)
        {
            CommonDTO.ResponseModel response = new CommonDTO.ResponseModel();
            response.Code = (int)AppEnums.ResponseEnum.Internal_server_error;

            try
            {
                if (string.IsNullOrWhiteSpace(accountNumber) || string.IsNullOrWhiteSpace(contactDetails) || string.IsNullOrWhiteSpace(otp))
                {
                    response.Msg = "Please fill all the details";
                    return Json(response);
                }
                // Exact string match of all three values: a stored "A1|0123456789|4821" fails if
                // any one posted value differs. With no session entry, GetString gives null, which
                // never equals the built string.
                if (HttpContext.Session.GetString(OtpKey) != accountNumber + "|" + contactDetails + "|" + otp)
                {
                    response.Code = (int)AppEnums.ResponseEnum.Failed;
                    response.Msg = "Invalid OTP";
                    return Json(response);
                }
                // Removing the entry means a second attempt with the same OTP fails as Invalid
                // OTP.
                HttpContext.Session.Remove(OtpKey);
                response.Code=(int)AppEnums.ResponseEnum.Success;

            }
            catch
            {
                return Json(response);
            }
            return Json(response);
        }
        [HttpGet("Statement")]
        public async Task<IActionResult> Statement(int req)
        {
            StatementViewModel response = new StatementViewModel();
            if (req == 1)
            {
                string html = await Razor.Templating.Core.RazorTemplateEngine.RenderAsync("~/Areas/DemoArea/Views/Home/Statement.cshtml", response);

                // Convert HTML to PDF
                var converter = new SelectPdf.HtmlToPdf();
                var doc = converter.ConvertHtmlString(html);
                // Save copies the document into a byte array, so the array is still usable after
                // Close.
                byte[] pdf = doc.Save();
                doc.Close();

                // Return PDF file
                return File(pdf, "application/pdf", "TelreTix_Statement.pdf");
            }
            return View();
        }
        [HttpPost("VerifyUser")]
        public IActionResult VerifyUser(string accountNumber, string contactDetails)
        {
           // Blank inputs answer 400 as a bare integer, while the other branches answer
           // ResponseEnum values the same way.
           int response = 400;
             try
            {
                if(!string.IsNullOrWhiteSpace(accountNumber) && !string.IsNullOrWhiteSpace(contactDetails))
                {
                    return Json((int)AppEnums.ResponseEnum.Success);
                }
                
                return Json(response);
            }
            catch
            {
                return Json((int)AppEnums.ResponseEnum.Internal_server_error);
            }
           
        }
        [HttpGet("GetStatementPartialView")]
        public IActionResult GetStatementPartialView(string accountNumber, string contactDetails)
        {
            StatementViewModel response = new StatementViewModel();
            // BillMonth always gets a one-item list holding 52025.00, whatever account is passed.
            List<double> statement = new List<double> { 52025.00 };
            response.AccountNumber = accountNumber;
            response.ContactDetails = contactDetails;
            response.BillMonth = statement;
            return PartialView("_GetStatementPartialView", response);
        }
    }
}
