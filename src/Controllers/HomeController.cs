/*
 * Serves a few plain views, a short-code redirect, an OTP send for registration and a bulk
 * statement export. The export reads an uploaded text file of account numbers. For each account it
 * builds view and download links from the fixed BillMonth constant and looks up a pay-now link
 * through the statement service. ProcessTextFileAsync builds these rows in file order, and
 * UploadAndGenerateExcel writes them into a new spreadsheet under wwwroot and returns the file's
 * path.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using OfficeOpenXml;
using CynoTix.Helper;
using CynoTix.Interfaces;
using CynoTix.Models;
using static CynoTix.Models.CommonModel;
using System.Diagnostics;

namespace CynoTix.Controllers
{
    public class HomeController : Microsoft.AspNetCore.Mvc.Controller
    {
        private readonly ILogger<HomeController> _logger;
        private readonly ICommonService _commonService;
        private readonly IStatementService _statementService;

        /// <summary>
        /// Shared by both link builders and the pay-now lookup, so every link in one export uses
        /// this same bill month value.
        /// </summary>
        private const string BillMonth = "32025";

        public HomeController(ILogger<HomeController> logger, ICommonService commonService, IStatementService statementService)
        {
            _logger = logger;
            _commonService = commonService;
            _statementService = statementService;
        }

        public IActionResult Index()
        {
            return View(); 
        }

        public IActionResult AccessDenied()
        {
            return View();
        }
        public IActionResult Privacy()
        {
            return View();
        }

        [ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
        public IActionResult Error()
        {
            // Uses the current diagnostic activity's id when one exists, otherwise the per-request
            // trace identifier.
            return View(new ErrorViewModel { RequestId = Activity.Current?.Id ?? HttpContext.TraceIdentifier });
        }

        [Route("Tiny")]
        public async Task<ActionResult> Tiny(string? a)
        {

            // Three outcomes: the service's "INACTIVE" marker goes to the inactive-account view,
            // an empty result or missing code goes to registration, and anything else is
            // redirected to as returned.
            var url = string.Empty;
            if (!string.IsNullOrEmpty(a))
            {
                url = await _commonService.GetUrl(a);
                if (url == "INACTIVE")
                {
                    return RedirectToAction("InActiveAccount");
                }
            }
            if (string.IsNullOrEmpty(url))
            {
                return RedirectToAction("Registeration");
            }
            return Redirect(url);
        }

        public IActionResult Registeration()
        {
            return View();
        }

        [HttpPost]
        public IActionResult GenerateOtpAndSendOtp(string contactDetails)
        {
            // The code starts at 500, so any path that does not reach the success branch reports
            // failure.
            var ApiResponse = new Models.CommonModel.ApiResponse();
            ApiResponse.Code = 500;
            var commonHelper = new CommonHelper();
            // The OTP is generated before the input is checked, so it exists even when the request
            // is rejected.
            var newotp = commonHelper.Generatenewotp();
            try
            {
                // Only length is checked: any ten characters pass, digits or not.
                if (string.IsNullOrWhiteSpace(contactDetails) || (contactDetails.Length != 10))
                {
                    ApiResponse.Message = "Please fill all the details";
                    return Json(ApiResponse);
                }
                // The service receives the number together with the OTP; a 200 code is taken to
                // mean the number is known, and only then is an SMS sent.
                var res = _statementService.LoginUserByOTP(contactDetails, newotp).GetAwaiter().GetResult();
                if (res.Code == 200)
                {
                    string body = "Your registration OTP is " + newotp;
                    bool isSent = SMSHelper.SendSMS(contactDetails, body).GetAwaiter().GetResult();
                    // A failed send falls through to the final return, answering code 500 with no
                    // message.
                    if (isSent)
                    {
                        ApiResponse.Code = 200;
                        return Json(ApiResponse);
                    }
                }
                else
                {
                    ApiResponse.Message = "Your number is not register with us please provide correct details or Register Now.";
                    return Json(ApiResponse);
                }
            }
            catch (Exception)
            {
                // Exceptions from the service or the SMS helper answer the same 500 response,
                // without a message.
                return Json(ApiResponse);
            }
            return Json(ApiResponse);
        }

        public IActionResult InActiveAccount()
        {
            return View();
        }




        // Method to Get View Link
        public static string GetViewLink(string accountNumber)
        {
            // The account number is placed into the query string exactly as given.
            return $"https://www.municipality.example/Portal/Statement?accountnumber={accountNumber}&billMonth={BillMonth}";
        }

        // Method to Get Download Link
        public static string GetDownloadLink(string accountNumber)
        {
            return $"https://www.municipality.example/Portal/GenerateNewStatement?accountnumber={accountNumber}&billMonth={BillMonth}";
        }

        // Method to Get PayNow Link
        public async Task<string> GetPayNowLink(string accountNumber)
        {
            // Passes the class constant, so this link uses the same bill month as the view and
            // download links.
            return await PayNowActionAsync(accountNumber, BillMonth);
        }
        public async Task<string> PayNowActionAsync(string accountNumber, string billMonth)
        {
            try
            {
                var easyPayLink = await _statementService.GetStatementTotalAmount(accountNumber, billMonth);
                // A missing result or payment number gives null, and the export then leaves that
                // account's pay-now cell empty.
                if (easyPayLink == null || easyPayLink.EasypayNo == null)
                {
                    return null;
                }
                // Built from the payment number and the account number that the service returned,
                // not from the input string.
                return $"https://www.easypay.co.za/ReA?b={easyPayLink.EasypayNo}&a={easyPayLink.AccountNo}";
            }
            catch (Exception)
            {
                // Failures become null, so one failing account does not stop the whole export.
                return null;
            }
        }


        [HttpPost("upload-statements")]
        public async Task<IActionResult> UploadAndGenerateExcel(IFormFile file)
        {
            // A missing or zero-length upload is rejected before any reading or file writing.
            if (file == null || file.Length == 0)
            {
                return BadRequest("File is empty");
            }

            // Read the text file and extract the account numbers
            var statements = await ProcessTextFileAsync(file);

            // Define the path where the output Excel file will be saved
            string wwwrootPath = Path.Combine(Directory.GetCurrentDirectory(), "wwwroot");
            // The folder is resolved from the process's current directory, so the output location
            // follows where the application was started.
            if (!Directory.Exists(wwwrootPath))
            {
                Directory.CreateDirectory(wwwrootPath);
            }

            // A 32-digit hex GUID gives each export its own name, so concurrent uploads do not
            // overwrite each other's files; the action returns "/" plus this name.
            string excelFileName = "output-" + Guid.NewGuid().ToString("N") + ".xlsx";
            string excelFilePath = Path.Combine(wwwrootPath, excelFileName);

            // Create Excel package to generate the file
            using (var package = new ExcelPackage())
            {
                var worksheet = package.Workbook.Worksheets.Add("Statements");
                // Row 1 holds the headers, since the worksheet's cell indexes start at 1.
                worksheet.Cells[1, 1].Value = "Account No";
                worksheet.Cells[1, 2].Value = "Download Link";
                worksheet.Cells[1, 3].Value = "View Link";
                worksheet.Cells[1, 4].Value = "Pay Now Link";

                // Data starts on row 2: three accounts fill rows 2 to 4.
                int row = 2;
                foreach (var statement in statements)
                {
                    worksheet.Cells[row, 1].Value = statement.AccountNumber;
                    worksheet.Cells[row, 2].Value = statement.DownloadLink;
                    worksheet.Cells[row, 3].Value = statement.ViewLink;
                    // A null pay-now link leaves this cell blank.
                    worksheet.Cells[row, 4].Value = statement.PayNowLink;
                    row++;
                }

                // Save the Excel package to the wwwroot folder
                var fileInfo = new FileInfo(excelFilePath);
                package.SaveAs(fileInfo);
            }

            // Return the URL to the Excel file
            return Ok("/" + excelFileName);
        }


        // Method to process the text file and extract account numbers
        public async Task<List<StatementLink>> ProcessTextFileAsync(IFormFile file)
        {
            List<StatementLink> result = new List<StatementLink>();

            // Open the file and read lines, ignoring the first line
            using (var reader = new StreamReader(file.OpenReadStream()))
            {
                // The first line is discarded whatever it contains: a file of "Accounts", "123",
                // "" and "456" yields two rows.
                bool isFirstLine = true;
                string line;

                // ReadLineAsync returns null at the end of the stream, which ends the loop.
                while ((line = await reader.ReadLineAsync()) != null)
                {
                    // Skip the first line
                    if (isFirstLine)
                    {
                        isFirstLine = false;
                        continue;
                    }

                    line = line.Trim(); // Trim whitespace
                    // Blank or whitespace-only lines are dropped, but duplicate numbers are kept
                    // and each gets its own row.
                    if (!string.IsNullOrEmpty(line))
                    {
                        // Assuming each line is an account number
                        result.Add(new StatementLink
                        {
                            AccountNumber = line,
                            DownloadLink = GetDownloadLink(line),
                            ViewLink = GetViewLink(line),
                            PayNowLink = await GetPayNowLink(line)
                        });
                    }
                }
            }
            // Rows stay in file order, and each pay-now lookup is awaited before the next line is
            // read.
            return result;
        }

        // Define the StatementLink class to hold the relevant data for each account
        public class StatementLink
        {
            public string AccountNumber { get; set; }
            public string DownloadLink { get; set; }
            public string ViewLink { get; set; }
            /// <summary>
            /// Null when no pay-now link could be built for the account.
            /// </summary>
            public string PayNowLink { get; set; }
        }

    }
}
