/*
 * Account endpoints for the signed-in user: listing and adding linked accounts, bill history, the
 * pay-now action, and statements as JSON or as a rendered PDF. Actions that take an account number
 * first check it against the user's accounts from ISelfSerivce through IsOwnAccount. Statement
 * actions fetch data from IStatementService, fill in the total and QR code, then log a view or a
 * download.
 */
using static CynoTix.Models.CommonModel;
using static CynoTix.Enums.ApplicationEnums;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Razor.Templating.Core;
using SelectPdf;
using CynoTix.Interfaces;
using CynoTix.RMSAPIS.CommonLogic;
using CynoTix.RMSAPIS.Controllers.AIPLeCommerceBE.Helper;
using CynoTix.RMSAPIS.Model.APIEnum;
using CynoTix.RMSAPIS.Model.RequestDTO.AccountMangerDTO;
using CynoTix.RMSAPIS.Model.ResponseDTO;
using CynoTix.RMSAPIS.Security;
using CynoTix.RMSAPIS.Services.Interface;
using CynoTix.Resource;

namespace CynoTix.RMSAPIS.Controllers
{

    [ApiController]
    [Route("api/[controller]/[action]")]
    [Authorize(AuthenticationSchemes = "Bearer")]
    [ApiKey]
    public class AccountsManagerController : BaseController
    {
        private readonly IAcc_ManagerService _accManagerService;
        private readonly IStatementService _statementService;
        private readonly ISelfSerivce _selfSerivce;

        public AccountsManagerController(IAcc_ManagerService acc_ManagerService, IStatementService statementService, ISelfSerivce selfSerivce)
        {
            _accManagerService = acc_ManagerService;
            _statementService = statementService;
            _selfSerivce = selfSerivce;
        }

        [HttpGet]
        public async Task<IActionResult> GetAccountManger()
        {
            // userId comes from the token claim and is 0 when the claim is missing.
            var response = await _accManagerService.AccountManagerListAsync(userId);
            return Ok(response);
        }

        [HttpGet]
        public async Task<IActionResult> GetBillHistoryByAccNo([FromQuery] string accountNumber)
        {
            // A foreign account gets 200 OK with an Unauthorized ResponseDTO in the body, not HTTP
            // 401, so clients must read StatusCode in the response.
            if (!await IsOwnAccount(accountNumber)) { return Ok(UnauthorizedAccess()); }
            var response = await _accManagerService.GetBillHistoryByAccNoAsync(accountNumber);

            return Ok(response);
        }

        [HttpGet]
        public async Task<IActionResult> GenerateNewStatement([FromQuery] string accountNumber, [FromQuery] int billMonth)
        {
            if (!await IsOwnAccount(accountNumber)) { return Ok(UnauthorizedAccess()); }
            var data = await _statementService.GetStatementdataAsync(accountNumber, billMonth.ToString());

            // No data or no EasyPay record yields 204 with no PDF and no log entry.
            if (data == null || data.EasyPayNumer == null)
            {
                return NoContent();
            }

            // The consolidated balance is both the shown total and the QR amount; a null balance
            // becomes an empty amount.
            data.TotalAmountWithVat = data.bdpData.ConsolidatedBalance ?? string.Empty;
            data.QRCodeBase64 = BAL.GenerateQRCodeAsBase64(data.EasyPayNumer.EasypayNo?.ToString() ?? string.Empty, data.TotalAmountWithVat);
            // Marks the model for the download rendering; GetStatementData sets "WEB" instead.
            data.Template = "Download";

            // Renders the statement view to an HTML string that the converter below turns into the
            // PDF, so the template must be complete HTML.
            string htmlContent = await RazorTemplateEngine.RenderAsync("~/Views/Obtador/Statement.cshtml", data);

            // Conversion Start

            // instantiate a html to pdf converter object
            HtmlToPdf converter = new HtmlToPdf();

            // set converter options
            converter.Options.PdfPageSize = PdfPageSize.A4;
            // A4 portrait with a 20 left margin and 2 on the other sides.
            converter.Options.PdfPageOrientation = PdfPageOrientation.Portrait;
            converter.Options.MarginTop = 2;
            converter.Options.MarginBottom = 2;
            converter.Options.MarginLeft = 20;
            converter.Options.MarginRight = 2;
            converter.Options.AutoFitWidth = HtmlToPdfPageFitMode.AutoFit; // Ensures HTML fits inside page width
            converter.Options.AutoFitHeight = HtmlToPdfPageFitMode.AutoFit; // Ensures all content fits on one page

            // create a new pdf document converting the html string
            PdfDocument doc = converter.ConvertHtmlString(htmlContent);

            // save pdf document
            byte[] pdf = doc.Save();

            // close pdf document
            doc.Close();

            // Conversion End

            await _statementService.InsertUpdateCustomerLogs(accountNumber, (int)SerchLogsType.Download, billMonth.ToString());
            // return resulted pdf document
            return File(pdf, "application/pdf", accountNumber + ".pdf");

        }


        [HttpGet]
        public async Task<IActionResult> GetStatementData([FromQuery] string accountNumber, [FromQuery] int billMonth)
        {
            // Validate user input
            if (string.IsNullOrEmpty(accountNumber) || billMonth <= 0) { return BadRequest("Invalid account number or billing month."); }
            // Input is checked before ownership, so bad input gets 400 without the account lookup.
            if (!await IsOwnAccount(accountNumber)) { return Ok(UnauthorizedAccess()); }
            // Fetch data from service
            ObtadorDataModel data = await _statementService.GetStatementdataAsync(accountNumber, billMonth.ToString());

            // Only missing data gives 404; unlike GenerateNewStatement, a missing EasyPay record
            // still returns data, with the QR built from an empty account number.
            if (data == null) { return NotFound("Account data not found."); }
            // Prepare data for response
            data.Template = "WEB";
            data.TotalAmountWithVat = data.bdpData?.ConsolidatedBalance ?? string.Empty;
            data.QRCodeBase64 = BAL.GenerateQRCodeAsBase64(data.EasyPayNumer?.EasypayNo?.ToString() ?? string.Empty, data.TotalAmountWithVat);
            // Log the transaction
            await _statementService.InsertUpdateCustomerLogs(accountNumber, (int)SerchLogsType.View, billMonth.ToString());
            return Ok(data);
        }

        [HttpGet]
        public async Task<IActionResult> PayNowAction([FromQuery] string accountNumber, [FromQuery] string billMonth)
        {
            if (!await IsOwnAccount(accountNumber)) { return Ok(UnauthorizedAccess()); }
            // billMonth reaches the service as the raw query string, with no range check here.
            var response = await _accManagerService.PayNowActionAsync(accountNumber, billMonth);
            return Ok(response);
        }

        [HttpPost]
        public async Task<IActionResult> AddNewAccount([FromBody] AddAccountDTO model)
        {
            // No IsOwnAccount check runs here; the model goes to the service with the caller's
            // userId.
            var response = await _accManagerService.AddNewAccountAsync(userId, model);
            return Ok(response);
        }

        /// <summary>
        /// Statements, bill history and pay links are given only for the signed-in user's approved accounts.
        /// </summary>
        private async Task<bool> IsOwnAccount(string accountNumber) => (await _selfSerivce.GetAccounts(userId)).Contains(accountNumber);

        /// <summary>
        /// Builds a new response each call, with the message taken from the resource strings.
        /// </summary>
        private static ResponseDTO<object> UnauthorizedAccess() => new ResponseDTO<object> { StatusCode = ResponseCode.Unauthorized, Message = ApplicationStrings.UnauthorizedAccess };
    }
}
