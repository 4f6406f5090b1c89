/*
 * Serves HTTP endpoints for the EasyPay payment flow and admin tools around it. Three POST
 * endpoints use the ApiKey scheme and log each request to the EasyPayNotification log.
 * ReceiveNotification validates and stores a payment, while AuthorisationRequest and InfoRequest
 * answer using the length-only ValidateAccount check. Two endpoints marked AdminSessionExpire take
 * uploaded text files: GenerateEasyPayNumbers builds Luhn-checked numbers from account numbers and
 * writes them to an xlsx file under wwwroot, and Upload stores account and EasyPay number pairs.
 * Only ReceiveNotification and Upload write to the database, through the injected
 * ApplicationDbContext.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using CynoTix.DatabaseEntity;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.Helper;
using static CynoTix.Models.APIModels.CommonModel;

namespace CynoTix.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class EasyPayPaymentListenerController : ControllerBase
    {
        private readonly ApplicationDbContext _dbContext;
        /// <summary>
        /// Every generated EasyPay number has this value right after its leading 9, so changing it
        /// changes all numbers produced from then on.
        /// </summary>
        private const string ReceiverIdentifier = "1702";

        public EasyPayPaymentListenerController(ApplicationDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        [HttpGet]
        [Route("ping")]
        public IActionResult Ping()
        {
            LogWriter.LogWrite("Ping:", "EasyPayNotification");
            return Ok(new { Message = "OK" });
        }

        [HttpPost("paymentNotification")]
        [Authorize(AuthenticationSchemes = "ApiKey")]
        public IActionResult ReceiveNotification([FromBody] AuthorisationRequest request)
        {
            // The whole request is serialised into the log before any validation, so rejected
            // requests are logged as well.
            LogWriter.LogWrite("PaymentNotification:" + Newtonsoft.Json.JsonConvert.SerializeObject(request), "EasyPayNotification");
            // Validate input
            if (string.IsNullOrWhiteSpace(request.TerminalId) || request.Amount <= 0)
            {
                // Only TerminalId and a positive Amount are checked; MerchantId, Reference and the
                // other fields are stored as received.
                return BadRequest(new ErrorResponse
                {
                    Code = "INVALID_INPUT",
                    Message = "Validation failed, ensure all fields are correct"
                });
            }

             
            // Amount is divided by 100 and stored as a two-decimal string in the invariant
            // culture, e.g. 12345 becomes "123.45" and 5 becomes "0.05".
            var easyPayment = new EasyPayPaymentHistory()
            {                
                MerchantId = request.MerchantId,
                TerminalId = request.TerminalId,
                PaymentDate = request.PaymentDate,
                Reference = request.Reference,
                EasyPayNumber = request.EasyPayNumber,
                AccountNumber = request.AccountNumber,
                Amount = (request.Amount / 100m).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
                EchoData = request.EchoData
            };
            // Nothing is looked up first, so a repeated notification with the same data adds
            // another row.
            _dbContext.EazyPayPaymentHistories.Add(easyPayment);
            _dbContext.SaveChanges();
            // The caller gets back only its own EchoData.
            return Ok(new { EchoData = request.EchoData });
        }

        [HttpPost("authorisationRequest")]
        [Authorize(AuthenticationSchemes = "ApiKey")]
        public IActionResult AuthorisationRequest([FromBody] AuthorisationRequest request)
        {
            LogWriter.LogWrite("AuthorisationRequest:" + Newtonsoft.Json.JsonConvert.SerializeObject(request), "EasyPayNotification");
            // Validate request
            if (request == null || string.IsNullOrWhiteSpace(request.AccountNumber) || request.Amount <= 0)
            {
                return BadRequest(new ErrorResponse
                {
                    Code = "INVALID_INPUT",
                    Message = "Validation failed, ensure all fields are correct."
                });
            }

            try
            {
                // ValidateAccount only checks that the account number has five characters; no
                // stored account is consulted.
                bool isAccountValid = ValidateAccount(request.AccountNumber);

                if (!isAccountValid)
                {
                    // A rejected account still returns HTTP 200, with ResponseCode "1" in the
                    // body. ExpiryDate here and in the success branch is a fixed string.
                    return Ok(new AuthorisationResponse
                    {
                        ResponseCode = "1",  // Invalid account
                        ResponseMessage = "Invalid account",
                        Amount = request.Amount,
                        ExpiryDate = "2024-01-15",
                        EchoData = request.EchoData
                    });
                }

                // Build successful response
                var response = new
                {
                    ResponseCode = "0",  // Successful authorisation
                    ResponseMessage = "Allow payment",
                    Amount = request.Amount,
                    ExpiryDate = "2024-01-15",
                    EchoData = request.EchoData
                };

                // The anonymous object uses the same member names as AuthorisationResponse, so
                // both branches serialise to the same JSON keys.
                return Ok(response);
            }
            catch (System.Exception ex)
            {
                // Error handling
                return StatusCode(500, new
                {
                    Message = "Internal Server Error: " + ex.Message
                });
            }
        }

        [HttpPost("infoRequest")]
        [Authorize(AuthenticationSchemes = "ApiKey")]
        public IActionResult InfoRequest([FromBody] InfoRequest request)
        {
            LogWriter.LogWrite("InfoRequest:"+Newtonsoft.Json.JsonConvert.SerializeObject(request),"EasyPayNotification");
            // Validate request
            if (request == null || string.IsNullOrWhiteSpace(request.AccountNumber) || string.IsNullOrWhiteSpace(request.EasyPayNumber))
            {
                return BadRequest(new ErrorResponse
                {
                    Code = "INVALID_INPUT",
                    Message = "Validation failed, ensure all fields are correct."
                });
            }

            try
            {
                // Uses the same five-character check as AuthorisationRequest.
                bool isAccountValid = ValidateAccount(request.AccountNumber);

                if (!isAccountValid)
                {
                    // An invalid account gets HTTP 200 with ResponseCode "4", zero amounts and a
                    // null ExpiryDate. Every valid account gets the same fixed amounts (10000,
                    // 8000 and 12000), expiry date and fields.
                    return Ok(new InfoResponse
                    {
                        ResponseCode = "4",  // Invalid account
                        CorrectAmount = 0,
                        MinAmount = 0,
                        MaxAmount = 0,
                        ExpiryDate = null,
                        Fields = new Dictionary<string, string> { { "error", "Invalid input provided" } },
                        EchoData = request.EchoData
                    });
                }

                // If the account is valid, send a valid response
                return Ok(new InfoResponse
                {
                    ResponseCode = "0", // Successful response
                    CorrectAmount = 10000, // Amount in cents
                    MinAmount = 8000,
                    MaxAmount = 12000,
                    ExpiryDate = "2023-10-19",
                    Fields = new Dictionary<string, string> { { "billerName", "Electricity Company" }, { "accountStatus", "Active" } },
                    EchoData = request.EchoData
                });
            }
            catch (System.Exception ex)
            {
                // Error handling
                return StatusCode(500, new
                {
                    Message = "Internal Server Error: " + ex.Message
                });
            }
        }

        private bool ValidateAccount(string accountNumber)
        {
            // True only for a non-empty string of exactly five characters of any kind: "12345" and
            // "AB-12" pass, while "1234" fails.
            return !string.IsNullOrEmpty(accountNumber) && accountNumber.Length == 5;
        }

        [HttpPost("GenerateEasyPayNumbers")]
        [AdminSessionExpire]
        public async Task<IActionResult> GenerateEasyPayNumbers(IFormFile file)
        {
            // A missing or empty upload is rejected before anything is read.
            if (file == null || file.Length == 0)
                return BadRequest("Please upload a valid .txt file.");

            var accountNumbers = new List<string>();

            // Read the uploaded file
            using (var stream = new StreamReader(file.OpenReadStream()))
            {
                while (!stream.EndOfStream)
                {
                    var line = await stream.ReadLineAsync();

                    // Each line holds comma-separated values, the account number first
                    if (!string.IsNullOrWhiteSpace(line))
                    {
                        var columns = line.Split(',');
                        if (columns.Length > 0)
                        {
                            var accountNumber = columns[0].Trim(); // Get the account number from the first column
                            // Only the first column is used, and only when every character in it
                            // is a digit. A header such as "Account,Name" or a value with inner
                            // spaces is therefore dropped silently, while duplicate account
                            // numbers are kept and produce duplicate rows.
                            if (!string.IsNullOrEmpty(accountNumber) && accountNumber.All(char.IsDigit))
                            {
                                accountNumbers.Add(accountNumber);
                            }
                        }
                    }
                }
            }

            // If every line was rejected, no spreadsheet is written.
            if (!accountNumbers.Any())
                return BadRequest("No valid account numbers found in the file.");

            // Prepare data for the Excel file
            var excelData = new List<Tuple<string, string>>();

            foreach (var accountNumber in accountNumbers)
            {
                // Generate EasyPay number
                var paddedAccountNumber = accountNumber.PadLeft(12, '0');
                // The number is 9, then the receiver identifier, then the account padded to twelve
                // digits, so account "12345" gives "91702000000012345" (17 digits). PadLeft does
                // not shorten longer accounts, so an account of more than twelve digits yields a
                // longer number.
                var easyPayNumberWithoutCheckDigit = "9" + ReceiverIdentifier + paddedAccountNumber;

                // With the Luhn digit appended, the example becomes "917020000000123456".
                var checkDigit = CalculateCheckDigit(easyPayNumberWithoutCheckDigit);
                var easyPayNumber = easyPayNumberWithoutCheckDigit + checkDigit;
                // Each pair holds the account exactly as read (unpadded) and its EasyPay number,
                // in file order.
                excelData.Add(new Tuple<string, string>(accountNumber, easyPayNumber));
            }

            // Generate the Excel file in the wwwroot folder
            var fileUrl = await GenerateExcelFile(excelData);

            // The JSON holds the same pairs as the spreadsheet, plus the path returned by
            // GenerateExcelFile.
            return Ok(new
            {
                data = excelData.Select(x => new { AccountNumber = x.Item1, EasyPayNumber = x.Item2 }).ToList(),
                file = fileUrl // Return the file path so the user can download
            });
        }

        /// <summary>
        /// Writes one worksheet to a new file, with a header row and one row per pair, and returns
        /// "/" followed by the file name.
        /// </summary>
        private async Task<string> GenerateExcelFile(List<Tuple<string, string>> excelData)
        {
            // The folder is resolved from the process's current directory rather than from the
            // host's configured web root, and it is created if missing.
            var wwwrootPath = Path.Combine(Directory.GetCurrentDirectory(), "wwwroot");
            if (!Directory.Exists(wwwrootPath))
            {
                Directory.CreateDirectory(wwwrootPath);
            }

            // A new GUID in the name makes each call write a separate file, and nothing here ever
            // deletes these files.
            var fileName = "output-" + Guid.NewGuid().ToString("N") + ".xlsx";
            var filePath = Path.Combine(wwwrootPath, fileName);


            // Create and fill the Excel file
            using (var package = new OfficeOpenXml.ExcelPackage())
            {
                var worksheet = package.Workbook.Worksheets.Add("EasyPay Numbers");
                worksheet.Cells[1, 1].Value = "Account Number";
                worksheet.Cells[1, 2].Value = "EasyPay Number";

                for (int i = 0; i < excelData.Count; i++)
                {
                    // Row 1 holds the headers and EPPlus cells are 1-based, so pair i goes on row
                    // i + 2. Values are written as strings, so leading zeros and the 18-digit
                    // numbers stay as text.
                    worksheet.Cells[i + 2, 1].Value = excelData[i].Item1;
                    worksheet.Cells[i + 2, 2].Value = excelData[i].Item2;
                }

                var fileInfo = new FileInfo(filePath);
                package.SaveAs(fileInfo);
            }

            // Return the relative path to the wwwroot folder
            return "/" + fileName;  // This is the URL the user will access
        }

        /// <summary>
        /// Computes a Luhn check digit. Digits are read from the right, and those at even offsets
        /// (starting with the rightmost) are doubled, with 9 subtracted when the result exceeds 9,
        /// because the check digit is appended to their right. Any non-digit makes int.Parse throw;
        /// the only caller here passes digits only.
        /// </summary>
        private int CalculateCheckDigit(string number)
        {
            int sum = 0;
            for (int i = 0; i < number.Length; i++)
            {
                int digit = int.Parse(number[number.Length - 1 - i].ToString());
                if (i % 2 == 0)
                {
                    digit *= 2;
                    if (digit > 9)
                    {
                        digit -= 9;
                    }
                }
                sum += digit;
            }
            var checkDigit = sum % 10;
            // For the example above the sum is 34 and 34 % 10 is 4, so the digit is 10 - 4 = 6. A
            // sum ending in 0 gives 0 rather than 10.
            return checkDigit == 0 ? 0 : 10 - checkDigit;
        }

        /// <summary>
        /// Stores account and EasyPay number pairs from a space-separated text file whose first
        /// line is dropped unconditionally.
        /// </summary>
        [HttpPost("Upload")]
        [AdminSessionExpire]
        public async Task<IActionResult> Upload(IFormFile file)
        {
            if (file == null || file.Length == 0)
            {
                return BadRequest("No file uploaded.");
            }

            var customers = new List<CustomersEasyPay>();

            using (var stream = new StreamReader(file.OpenReadStream()))
            {
                bool isFirstLine = true;
                string line;

                while ((line = await stream.ReadLineAsync()) != null)
                {
                    // Skip the first line
                    if (isFirstLine)
                    {
                        isFirstLine = false;
                        continue;
                    }

                    // Splits on spaces only and collapses runs of them, so a tab-separated line
                    // yields one column and is dropped by the check below.
                    var columns = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                    // Lines with any other number of columns, blank lines included, are skipped
                    // without error.
                    if (columns.Length == 2)
                    {
                        // AccountNo is kept exactly as read. An EasypayNo that does not parse as a
                        // long is stored as null rather than rejecting the row.
                        var customer = new CustomersEasyPay
                        {
                            AccountNo = columns[0], // First column: AccountNo
                            EasypayNo = long.TryParse(columns[1], out long easypayNo) ? easypayNo : (long?)null // Second column: Easypay Number
                        };
                        customers.Add(customer);
                    }
                }
            }

            // Save to database
            _dbContext.CustomersEasyPays.AddRange(customers);
            // All rows are saved in one call, with no check against existing rows, so uploading
            // the same file twice stores every pair twice. A file with no matching lines still
            // reports success.
            await _dbContext.SaveChangesAsync();

            return Ok("File uploaded successfully and data saved.");
        }
    }

}
