/*
 * Integration tests that drive the web app through HTTP clients from the shared AppFactory
 * fixture, seed or query its database directly, and check both what each endpoint answers and what
 * it stored. Most form tests first GET the form page with Token to scrape its anti-forgery value,
 * build a body with Form, post it with the same client, and then assert on the reply text or JSON
 * code and on the saved row. Upload tests also read the written files back from wwwroot. The OTP
 * and register tests learn what was sent by reading the SMS log file the factory exposes.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.RegularExpressions;
using CynoTix.DatabaseEntity;
using Microsoft.AspNetCore.Mvc.Testing;
using OfficeOpenXml;

namespace CynoTix.Tests
{
    /// <summary>
    /// Every class in the "App" collection gets the same AppFactory instance, and xUnit runs them
    /// one after another, so rows and files left by one test stay visible to later ones; each test
    /// therefore uses its own account numbers.
    /// </summary>
    [Collection("App")]
    public class PublicPagesTests
    {
        /// <summary>
        /// Shared host for the app and its database; nothing here resets it between tests.
        /// </summary>
        private readonly AppFactory _app;

        public PublicPagesTests(AppFactory app)
        {
            _app = app;
        }

        /// <summary>
        /// The GET also sets the anti-forgery cookie on this client, so the token is only valid for
        /// posts made with the same client. The pattern needs the name, type and value attributes
        /// in exactly this order; if the markup differs, the match fails and an empty string comes
        /// back instead of an exception.
        /// </summary>
        private static async Task<string> Token(HttpClient client, string page)
        {
            var html = await client.GetStringAsync(page);
            return Regex.Match(html, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
        }

        /// <summary>
        /// Pairs are flattened name/value entries, so an odd count throws on pairs[i + 1]. A null
        /// token leaves the anti-forgery field out, which the token test relies on.
        /// </summary>
        private static MultipartFormDataContent Form(string token, params string[] pairs)
        {
            var form = new MultipartFormDataContent();
            if (token != null) form.Add(new StringContent(token), "__RequestVerificationToken");
            for (int i = 0; i < pairs.Length; i += 2)
            {
                // A name such as "file:LeaseContract" with value "p8-lease.pdf" becomes a file
                // part named LeaseContract with file name p8-lease.pdf; the body is always the
                // bytes 1, 2, 3.
                if (pairs[i].StartsWith("file:")) form.Add(new ByteArrayContent(new byte[] { 1, 2, 3 }), pairs[i][5..], pairs[i + 1]);
                else form.Add(new StringContent(pairs[i + 1]), pairs[i]);
            }
            return form;
        }

        /// <summary>
        /// The page path is the assertion message, so a failure names the page. The default client
        /// follows redirects, so a page that redirects to one answering 200 also passes.
        /// </summary>
        private async Task AllOpen(params string[] pages)
        {
            var client = _app.CreateClient();
            foreach (var page in pages)
                Assert.True((await client.GetAsync(page)).StatusCode == HttpStatusCode.OK, page);
        }

        [Fact]
        public Task P1_HomePagesOpen() => AllOpen("/", "/Home/Privacy", "/Home/Error", "/Home/AccessDenied", "/Home/Registeration", "/Home/InActiveAccount");

        [Fact]
        public async Task P2_TinyRedirectsAndCountsTheView()
        {
            // Only P2B gets a Bdp92001 row, and its ActInactiveInd is "I"; P2A has none.
            _app.Seed(db =>
            {
                db.TinyLinkss.Add(new TinyLinks { TinyCode = "p2ok", AccountNumber = "P2A", BillMonth = "32025", URL = "https://example.org/p2", InsertedDate = DateTime.Now });
                db.TinyLinkss.Add(new TinyLinks { TinyCode = "p2off", AccountNumber = "P2B", BillMonth = "32025", URL = "https://example.org/off", InsertedDate = DateTime.Now });
                db.Bdp92001s.Add(new Bdp92001 { AccountNo = "P2B", BillMonth = "32025", ActInactiveInd = "I" });
            });
            // With redirects off, the Location header can be read directly instead of being
            // followed to the outside address.
            var client = _app.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
            Assert.Equal("https://example.org/p2", (await client.GetAsync("/Tiny?a=p2ok")).Headers.Location.ToString());
            // The single visit above leaves DownloadCount at 1 for P2A's CustomerLogs row.
            Assert.Equal(1, _app.Query(db => db.CustomerLogs.Single(x => x.AccountNo == "P2A").DownloadCount));
            // The inactive indicator on P2B sends the visitor to InActiveAccount instead of the
            // stored URL.
            Assert.Equal("/Home/InActiveAccount", (await client.GetAsync("/Tiny?a=p2off")).Headers.Location.ToString());
            Assert.Equal("/Home/Registeration", (await client.GetAsync("/Tiny?a=unknown")).Headers.Location.ToString());
        }

        [Fact]
        public async Task P4_UploadStatementsWritesTheWorkbook()
        {
            // Only P4PAY gets an EasypayNo, so P4NONE shows the row with no number.
            _app.Seed(db => db.CustomersEasyPays.Add(new CustomersEasyPay { AccountNo = "P4PAY", EasypayNo = 917020000000004441 }));
            // The first line is a header. P4PAY lands in sheet row 2 and P4NONE in row 3, so the
            // header never becomes a data row. The response body is the site-relative path of the
            // generated workbook.
            var form = new MultipartFormDataContent { { new StringContent("Accounts\nP4PAY\nP4NONE\n"), "file", "accounts.txt" } };
            var response = await _app.CreateClient().PostAsync("/upload-statements", form);
            var file = await response.Content.ReadAsStringAsync();
            Assert.Matches("^/output-[0-9a-f]{32}\\.xlsx$", file);
            // a second user's upload gets its own workbook and leaves the first one as it was
            var other = new MultipartFormDataContent { { new StringContent("Accounts\nP4OTHER\n"), "file", "accounts.txt" } };
            Assert.NotEqual(file, await (await _app.CreateClient().PostAsync("/upload-statements", other)).Content.ReadAsStringAsync());

            // The path is resolved under wwwroot in the test's working directory.
            using var package = new ExcelPackage(new FileInfo(Path.Combine(Directory.GetCurrentDirectory(), "wwwroot", file.TrimStart('/'))));
            var sheet = package.Workbook.Worksheets["Statements"];
            // Column 1 holds the account, column 2 a link carrying it, and column 4 a link that
            // starts with the seeded EasypayNo.
            Assert.Equal("P4PAY", sheet.Cells[2, 1].Text);
            Assert.Contains("accountnumber=P4PAY", sheet.Cells[2, 2].Text);
            Assert.StartsWith("https://www.easypay.co.za/ReA?b=917020000000004441", sheet.Cells[2, 4].Text);
            Assert.Equal("P4NONE", sheet.Cells[3, 1].Text);
            // With no EasypayNo the fourth column stays blank rather than holding a broken link.
            Assert.Equal("", sheet.Cells[3, 4].Text);
        }

        [Fact]
        public async Task P5_SubmitFormStoresTheApplication()
        {
            var client = _app.CreateClient();
            // Three file parts are sent; their file names are only used for their extensions.
            var form = Form(await Token(client, "/ApplicationFormW1"), "AccountNo", "P5ACC", "Surname", "Dube", "CellNo", "0821234567",
                "Date", "2025-03-01", "Acknowledgement", "true",
                "file:ApplicantSignaturePath", "p5-sign.png", "file:LeaseAgreementPath", "p5-lease.pdf", "file:IdentityDocument", "p5-id.pdf");
            var html = await (await client.PostAsync("/ApplicationFormW1/SubmitForm", form)).Content.ReadAsStringAsync();
            Assert.Contains("Success:", html);
            // The success page must not echo back the submitted account number or surname.
            Assert.DoesNotContain("P5ACC", html);
            Assert.DoesNotContain("Dube", html);
            var row = _app.Query(db => db.ApplicationForms.Single(x => x.AccountNo == "P5ACC"));
            // The stored name is 32 hex characters with the upload's .pdf extension kept, not the
            // client name p5-lease.pdf.
            Assert.Matches("^/BussinessFormDocuments/[0-9a-f]{32}\\.pdf$", row.LeaseAgreementPath);
            Assert.True(File.Exists(Path.Combine("wwwroot", row.LeaseAgreementPath.TrimStart('/'))));
        }

        [Fact]
        public async Task P5_SubmitFormKeepsEachUploadAndRefusesOtherFileTypes()
        {
            var client = _app.CreateClient();
            // Both submissions use identical file names, so storing by client name would make the
            // second overwrite the first.
            foreach (var account in new[] { "P5SAME1", "P5SAME2" })
            {
                var form = Form(await Token(client, "/ApplicationFormW1"), "AccountNo", account, "Date", "2025-03-01",
                    "file:ApplicantSignaturePath", "sign.png", "file:LeaseAgreementPath", "lease.pdf", "file:IdentityDocument", "id.pdf");
                Assert.Contains("Success:", await (await client.PostAsync("/ApplicationFormW1/SubmitForm", form)).Content.ReadAsStringAsync());
            }
            var paths = _app.Query(db => db.ApplicationForms.Where(x => x.AccountNo.StartsWith("P5SAME")).Select(x => x.LeaseAgreementPath).ToList());
            // Two distinct stored paths show that each upload got its own file.
            Assert.Equal(2, paths.Distinct().Count());

            // Only the lease extension changes to .html; that alone must turn the reply into an
            // error and store nothing.
            var page = Form(await Token(client, "/ApplicationFormW1"), "AccountNo", "P5PAGE", "Date", "2025-03-01",
                "file:ApplicantSignaturePath", "sign.png", "file:LeaseAgreementPath", "lease.html", "file:IdentityDocument", "id.pdf");
            Assert.Contains("Error:", await (await client.PostAsync("/ApplicationFormW1/SubmitForm", page)).Content.ReadAsStringAsync());
            Assert.False(_app.Query(db => db.ApplicationForms.Any(x => x.AccountNo == "P5PAGE")));
        }

        [Fact]
        public async Task P6_CreateIndegentStoresTheApplicationAndDocuments()
        {
            var client = _app.CreateClient();
            var form = Form(await Token(client, "/IndigentForm"), "FirstName", "P6", "AccountNo", "P6ACC", "DOB", "1980-01-02", "AnswerDate", "2025-03-01",
                "file:AccountHolderIdDocument", "p6-id.pdf", "file:AffidavitDocument", "p6-affidavit.pdf");
            // This endpoint answers with JSON whose code is 200 on success and 201 when the form
            // is refused.
            var answer = await (await client.PostAsync("/IndigentForm/CreateIndegent", form)).Content.ReadFromJsonAsync<JsonElement>();
            Assert.Equal(200, answer.GetProperty("code").GetInt32());
            var row = _app.Query(db => db.IndigentRegistrations.Single(x => x.AccountNo == "P6ACC"));
            Assert.Matches("^/BussinessFormDocuments/[0-9a-f]{32}\\.pdf$", row.AffidavitDocument);
            // The stored file holds exactly the bytes the Form helper sent.
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine("wwwroot", row.AccountHolderIdDocument.TrimStart('/'))));
        }

        [Fact]
        public async Task P6_EachApplicantKeepsTheirOwnDocument()
        {
            var client = _app.CreateClient();
            foreach (var (account, content) in new[] { ("P6SAME1", "first applicant"), ("P6SAME2", "second applicant") })
            {
                var form = Form(await Token(client, "/IndigentForm"), "AccountNo", account, "DOB", "1980-01-02", "AnswerDate", "2025-03-01");
                // Added by hand instead of through Form so that each applicant's file has
                // different content under the same file name.
                form.Add(new StringContent(content), "AffidavitDocument", "affidavit.pdf");
                Assert.Equal(200, (await (await client.PostAsync("/IndigentForm/CreateIndegent", form)).Content.ReadFromJsonAsync<JsonElement>()).GetProperty("code").GetInt32());
            }
            var first = _app.Query(db => db.IndigentRegistrations.Single(x => x.AccountNo == "P6SAME1").AffidavitDocument);
            // The first applicant's file still holds its own text after the second upload with the
            // same name.
            Assert.Equal("first applicant", File.ReadAllText(Path.Combine("wwwroot", first.TrimStart('/'))));

            // a type the form's file inputs do not offer is refused like any other bad form
            var page = Form(await Token(client, "/IndigentForm"), "AccountNo", "P6PAGE", "DOB", "1980-01-02", "AnswerDate", "2025-03-01", "file:AffidavitDocument", "affidavit.html");
            Assert.Equal(201, (await (await client.PostAsync("/IndigentForm/CreateIndegent", page)).Content.ReadFromJsonAsync<JsonElement>()).GetProperty("code").GetInt32());
            Assert.False(_app.Query(db => db.IndigentRegistrations.Any(x => x.AccountNo == "P6PAGE")));
        }

        [Fact]
        public async Task P7_RegisterStoresTheRequest()
        {
            var client = _app.CreateClient();
            // No files are involved here, so a URL-encoded body is enough.
            var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["__RequestVerificationToken"] = await Token(client, "/IndigentForm/Register"),
                ["FirstName"] = "Thandi", ["SurName"] = "P7", ["AccountNumber"] = "P7ACC", ["Phone"] = "0821234567" });
            var html = await (await client.PostAsync("/IndigentForm/Register", form)).Content.ReadAsStringAsync();
            Assert.Contains("Thank you:", html);
            Assert.Equal("0821234567", _app.Query(db => db.IndigentRegisterRequests.Single(x => x.AccountNumber == "P7ACC").Phone));
            // The log line is tab-separated. The stored phone keeps 0821234567, but the SMS goes
            // to 27821234567, the leading 0 replaced by 27, with a greeting that uses the surname.
            Assert.Contains("\t27821234567\tDear P7,", File.ReadLines(_app.StandIn.SmsLog).Last(line => line.Contains("Dear P7,")));
        }

        [Fact]
        public async Task P8_CreateIndegentBussinessStoresTheApplication()
        {
            var client = _app.CreateClient();
            var form = Form(await Token(client, "/IndigentForm/BusinessForm"), "AccountNumber", "P8ACC", "FullNameFirm", "P8 Traders",
                "Date", "2025-03-01", "DateOfficial", "2025-03-02", "file:LeaseContract", "p8-lease.pdf");
            var answer = await (await client.PostAsync("/IndigentForm/CreateIndegentBussiness", form)).Content.ReadFromJsonAsync<JsonElement>();
            Assert.Equal(200, answer.GetProperty("code").GetInt32());
            Assert.Equal("P8 Traders", _app.Query(db => db.IndigentBussinessRegistrations.Single(x => x.AccountNumber == "P8ACC").FullNameFirm));
        }

        [Fact]
        public async Task Forms_CheckTheTokenAndTheDates()
        {
            var client = _app.CreateClient();
            // Without a token, both forms answer 400 and the actions do not run.
            Assert.Equal(HttpStatusCode.BadRequest, (await client.PostAsync("/ApplicationFormW1/SubmitForm", Form(null, "AccountNo", "NOTOKEN"))).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, (await client.PostAsync("/IndigentForm/CreateIndegent", Form(null, "AccountNo", "NOTOKEN"))).StatusCode);
            // An empty DOB is refused with code 201 and leaves no row.
            var answer = await (await client.PostAsync("/IndigentForm/CreateIndegent", Form(await Token(client, "/IndigentForm"), "AccountNo", "NODATE", "DOB", "")))
                .Content.ReadFromJsonAsync<JsonElement>();
            Assert.Equal(201, answer.GetProperty("code").GetInt32());
            Assert.False(_app.Query(db => db.IndigentRegistrations.Any(x => x.AccountNo == "NODATE")));
        }

        [Fact]
        public Task P9_AdminPagesOpen() => AllOpen("/Admin", "/Admin/AccountLogin", "/Admin/Dashboard", "/Admin/CreditControl",
            "/Admin/SearchUser", "/Admin/CustomerLogin", "/Admin/Cyvetra", "/Admin/Users");

        [Fact]
        public async Task D1_DemoStatementFlow()
        {
            var client = _app.CreateClient();
            Assert.Contains("View your statement", await client.GetStringAsync("/Galrenia"));
            var user = new Dictionary<string, string> { ["accountNumber"] = "D1ACC", ["contactDetails"] = "0821234567" };
            // VerifyUser answers with the bare text "200", while VerifyTC below answers with JSON.
            Assert.Equal("200", await (await client.PostAsync("/Galrenia/VerifyUser", new FormUrlEncodedContent(user))).Content.ReadAsStringAsync());
            var tc = await (await client.PostAsync("/Galrenia/VerifyTC", new FormUrlEncodedContent(user))).Content.ReadFromJsonAsync<JsonElement>();
            Assert.Equal(200, tc.GetProperty("code").GetInt32());
            Assert.Contains("value=\"D1ACC\"", await client.GetStringAsync("/Galrenia/TermsAndConditions?AccountNumber=D1ACC&ContactDetails=0821234567"));
            // The partial lists the bill month and a link to the statement with req=1, which the
            // next request follows.
            var partial = await client.GetStringAsync("/Galrenia/GetStatementPartialView?accountNumber=D1ACC&contactDetails=0821234567");
            Assert.Contains("Bill month 52025", partial);
            Assert.Contains("/Galrenia/Statement?req=1", partial);
            var pdf = await client.GetAsync("/Galrenia/Statement?req=1");
            Assert.Equal("application/pdf", pdf.Content.Headers.ContentType.MediaType);
        }

        [Fact]
        public async Task D1_RegisterChecksTheOtpSent()
        {
            var client = _app.CreateClient();
            var user = new Dictionary<string, string> { ["accountNumber"] = "D1OTP", ["contactDetails"] = "0821230016" };
            var sent = await (await client.PostAsync("/Galrenia/GenerateOtpAndSendOtp", new FormUrlEncodedContent(user))).Content.ReadFromJsonAsync<JsonElement>();
            Assert.Equal(200, sent.GetProperty("code").GetInt32());
            // The OTP is taken as the last space-separated word of the newest log line that
            // mentions this number.
            var otp = File.ReadLines(_app.StandIn.SmsLog).Last(line => line.Contains("0821230016")).Split(' ').Last();

            // The wrong code is chosen so it can never equal the real one: 2222 if the OTP is
            // 1111, otherwise 1111.
            var wrong = await (await client.PostAsync("/Galrenia/VerifyAndRegisterUser", new FormUrlEncodedContent(new Dictionary<string, string>(user) { ["otp"] = otp == "1111" ? "2222" : "1111" })))
                .Content.ReadFromJsonAsync<JsonElement>();
            Assert.NotEqual(200, wrong.GetProperty("code").GetInt32());
            var right = await (await client.PostAsync("/Galrenia/VerifyAndRegisterUser", new FormUrlEncodedContent(new Dictionary<string, string>(user) { ["otp"] = otp })))
                .Content.ReadFromJsonAsync<JsonElement>();
            Assert.Equal(200, right.GetProperty("code").GetInt32());
        }

        [Fact]
        public async Task D2_FilesUploadOpens()
        {
            // The upload page must point its form at the same /upload-statements endpoint that the
            // P4 test posts to.
            Assert.Contains("/upload-statements", await _app.CreateClient().GetStringAsync("/FilesUpload"));
        }
    }
}
