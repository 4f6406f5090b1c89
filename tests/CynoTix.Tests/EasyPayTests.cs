/*
 * Checks the EasyPay listener API in two ways. The payment callbacks (ping, payment notification,
 * authorisation and info requests) are called with a key in the Authorization header. Number
 * generation and pair upload are called from a cookie-signed-in admin client. Callback answers
 * carry their outcome in a string responseCode, and stored results are read back with Query.
 * Generated numbers come with a workbook written under wwwroot, whose path the response gives in
 * its file property.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using CynoTix.DatabaseEntity;
using CynoTix.Enums;
using Microsoft.AspNetCore.Mvc.Testing;
using OfficeOpenXml;

namespace CynoTix.Tests
{
    [Collection("App")]
    public class EasyPayTests
    {
        private readonly AppFactory _app;

        public EasyPayTests(AppFactory app)
        {
            _app = app;
        }

        /// <summary>
        /// TryAddWithoutValidation skips header format checks, so the key text, even a bad one like
        /// wrong, is sent exactly as given.
        /// </summary>
        private HttpClient Client(string key = "<API_KEY>")
        {
            var client = _app.CreateClient();
            client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", key);
            return client;
        }

        // The FilesUpload page calls GenerateEasyPayNumbers and Upload from an admin's browser: seed an admin, sign in at SelfService/AdminLogin.
        private async Task<HttpClient> SignIn()
        {
            _app.Seed(db =>
            {
                // Several tests sign in with this email against the same database, so the admin is
                // added only when absent.
                if (!db.CustomerDetail.Any(c => c.Email == "easypay@admin.test"))
                    db.CustomerDetail.Add(new CustomerDetails { Email = "easypay@admin.test", OTP = "pass-word", UserRole = UserRole.Admin, Title = 1, FirstName = "Ada", LastName = "Admin", IsVerified = true, CreatedAt = DateTime.Now });
            });
            var client = _app.CreateClient();
            var answer = await client.PostAsJsonAsync("/SelfService/AdminLogin", new { Email = "easypay@admin.test", Password = "pass-word" });
            Assert.Equal(200, (await answer.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("code").GetInt32());
            return client;
        }

        [Fact]
        public async Task E1_Ping()
        {
            var answer = await _app.CreateClient().GetFromJsonAsync<JsonElement>("/api/EasyPayPaymentListener/ping");
            Assert.Equal("OK", answer.GetProperty("message").GetString());
        }

        [Fact]
        public async Task E2_PaymentNotification_StoresPaymentInRands()
        {
            // Amount is in cents: 48750 is expected to be stored as the string 487.50.
            var body = new { MerchantId = "M1", TerminalId = "T1", Reference = "R1", EasyPayNumber = "917020000000123453", AccountNumber = "E2ACC", Amount = 48750, EchoData = "echo" };
            var response = await Client().PostAsJsonAsync("/api/EasyPayPaymentListener/paymentNotification", body);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("487.50", _app.Query(db => db.EazyPayPaymentHistories.Single(p => p.AccountNumber == "E2ACC").Amount));

            // A body lacking most fields and carrying a zero amount is refused with 400; the valid
            // body with a wrong key gets 401.
            Assert.Equal(HttpStatusCode.BadRequest, (await Client().PostAsJsonAsync("/api/EasyPayPaymentListener/paymentNotification",
                new { TerminalId = "T1", AccountNumber = "E2ACC", Amount = 0 })).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await Client("wrong").PostAsJsonAsync("/api/EasyPayPaymentListener/paymentNotification", body)).StatusCode);
        }
    
        [Fact]
        public async Task E3_AuthorisationAndInfoRequest_CheckTheAccount()
        {
            // Codes come back as strings: account 12345 gives 0 and 123 gives 1 here, and for
            // infoRequest an account of 1 gives 4.
            var valid = await (await Client().PostAsJsonAsync("/api/EasyPayPaymentListener/authorisationRequest", new { AccountNumber = "12345", Amount = 100 })).Content.ReadFromJsonAsync<JsonElement>();
            Assert.Equal("0", valid.GetProperty("responseCode").GetString());
            var invalid = await (await Client().PostAsJsonAsync("/api/EasyPayPaymentListener/authorisationRequest", new { AccountNumber = "123", Amount = 100 })).Content.ReadFromJsonAsync<JsonElement>();
            Assert.Equal("1", invalid.GetProperty("responseCode").GetString());

            var info = await (await Client().PostAsJsonAsync("/api/EasyPayPaymentListener/infoRequest", new { AccountNumber = "12345", EasyPayNumber = "9" })).Content.ReadFromJsonAsync<JsonElement>();
            Assert.Equal("0", info.GetProperty("responseCode").GetString());
            var unknown = await (await Client().PostAsJsonAsync("/api/EasyPayPaymentListener/infoRequest", new { AccountNumber = "1", EasyPayNumber = "9" })).Content.ReadFromJsonAsync<JsonElement>();
            Assert.Equal("4", unknown.GetProperty("responseCode").GetString());
        }

        [Fact]
        public async Task E4_GenerateEasyPayNumbersAndUpload()
        {
            var admin = await SignIn();
            // Each line's first comma-separated field is the account, so 123,x yields one number,
            // for account 123.
            var form = new MultipartFormDataContent { { new StringContent("123,x\n"), "file", "accounts.txt" } };
            var numbers = await (await admin.PostAsync("/api/EasyPayPaymentListener/GenerateEasyPayNumbers", form)).Content.ReadFromJsonAsync<JsonElement>();
            // 91702, the account padded to twelve digits, then the Luhn check digit 1
            Assert.Equal("917020000000001231", numbers.GetProperty("data")[0].GetProperty("easyPayNumber").GetString());

            // The upload file has a heading line, then whitespace-separated account and number
            // pairs.
            var upload = new MultipartFormDataContent { { new StringContent("AccountNo EasyPay\nE4ACC 917020000000001234\n"), "file", "pairs.txt" } };
            Assert.Equal(HttpStatusCode.OK, (await admin.PostAsync("/api/EasyPayPaymentListener/Upload", upload)).StatusCode);
            // The number is stored as given, as a long, and not recomputed: it ends in 1234 while
            // the generated one for 123 ends in 1231.
            Assert.Equal(917020000000001234L, _app.Query(db => db.CustomersEasyPays.Single(x => x.AccountNo == "E4ACC").EasypayNo));
        }

        [Fact]
        public async Task E4_GenerateAndUploadNeedAnAdminSignIn()
        {
            // Without auto redirect the response keeps its Location header, so the AccessDenied
            // redirect can be checked instead of followed.
            var anonymous = _app.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
            var upload = new MultipartFormDataContent { { new StringContent("AccountNo EasyPay\nE4ANON 917020000000001234\n"), "file", "pairs.txt" } };
            Assert.Equal("/Home/AccessDenied", (await anonymous.PostAsync("/api/EasyPayPaymentListener/Upload", upload)).Headers.Location.OriginalString);
            // The refused upload must not have written its pair.
            Assert.False(_app.Query(db => db.CustomersEasyPays.Any(x => x.AccountNo == "E4ANON")));

            var form = new MultipartFormDataContent { { new StringContent("123,x\n"), "file", "accounts.txt" } };
            Assert.Equal("/Home/AccessDenied", (await anonymous.PostAsync("/api/EasyPayPaymentListener/GenerateEasyPayNumbers", form)).Headers.Location.OriginalString);
        }

        [Fact]
        public async Task E4_GenerateSkipsAHeadingLineAndKeepsEachWorkbook()
        {
            var admin = await SignIn();
            // The heading line Account,Name yields no number, leaving exactly one.
            var first = await (await admin.PostAsync("/api/EasyPayPaymentListener/GenerateEasyPayNumbers",
                new MultipartFormDataContent { { new StringContent("Account,Name\n123,x\n"), "file", "accounts.txt" } })).Content.ReadFromJsonAsync<JsonElement>();
            Assert.Equal("917020000000001231", Assert.Single(first.GetProperty("data").EnumerateArray()).GetProperty("easyPayNumber").GetString());
            var second = await (await admin.PostAsync("/api/EasyPayPaymentListener/GenerateEasyPayNumbers",
                new MultipartFormDataContent { { new StringContent("456\n"), "file", "accounts.txt" } })).Content.ReadFromJsonAsync<JsonElement>();

            // each request keeps its own workbook
            using var workbook = new ExcelPackage(new FileInfo(Path.Combine(Directory.GetCurrentDirectory(), "wwwroot", first.GetProperty("file").GetString().TrimStart('/'))));
            // file is a site-relative path starting with a slash; the slash is trimmed because
            // Path.Combine drops earlier parts when a later one is rooted. Cells are 1-based, so
            // [2,1] is column 1 of row 2.
            Assert.Equal("123", workbook.Workbook.Worksheets["EasyPay Numbers"].Cells[2, 1].Text);
            // Different file paths for the two requests show the second did not overwrite the
            // first.
            Assert.NotEqual(first.GetProperty("file").GetString(), second.GetProperty("file").GetString());
        }
    }
}
