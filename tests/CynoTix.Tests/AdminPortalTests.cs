using System.Diagnostics;
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.RegularExpressions;
using CynoTix.DatabaseEntity;
using CynoTix.Enums;
using Microsoft.AspNetCore.Mvc.Testing;
using OfficeOpenXml;

namespace CynoTix.Tests
{
    /// <summary>
    /// xUnit runs tests of one collection one after another, and the AppFactory handed to the
    /// constructor is the collection's single instance, so every test here works on the same
    /// database.
    /// </summary>
    [Collection("App")]
    public class AdminPortalTests
    {
        /// <summary>
        /// The database is shared, so rows left by earlier tests stay. Tests therefore use their
        /// own emails, phone numbers and account numbers, and A2 reads counts before adding to
        /// them.
        /// </summary>
        private readonly AppFactory _app;

        public AdminPortalTests(AppFactory app)
        {
            _app = app;
        }

        // Seeds the admin (or helpdesk user) as README tells an operator to, then signs in through SelfService/AdminLogin.
        private async Task<HttpClient> SignIn(UserRole role = UserRole.Admin)
        {
            var email = $"{role}@admin.test";
            _app.Seed(db =>
            {
                if (!db.CustomerDetail.Any(c => c.Email == email))
                    db.CustomerDetail.Add(new CustomerDetails { Email = email, OTP = "pass-word", UserRole = role, Title = 1, FirstName = "Ada", LastName = role.ToString(), IsVerified = true, CreatedAt = DateTime.Now });
            });
            // Redirects are not followed, so tests can read the Location header of a redirect (A1,
            // A6, A9) instead of landing on the target page. The client keeps the sign-in cookie
            // for later calls.
            var client = _app.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
            // The login route is named after the role: /SelfService/AdminLogin or
            // /SelfService/HelpdeskLogin.
            var answer = await client.PostAsJsonAsync($"/SelfService/{role}Login", new { Email = email, Password = "pass-word" });
            Assert.Equal(200, (await answer.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("code").GetInt32());
            return client;
        }

        /// <summary>
        /// Sends the fields as a urlencoded form, which is how the pair from Token travels. The
        /// body is parsed as JSON whatever the HTTP status, so callers check the "code" property,
        /// not the status.
        /// </summary>
        private static async Task<JsonElement> Post(HttpClient client, string url, params (string, string)[] fields)
        {
            var answer = await client.PostAsync(url, new FormUrlEncodedContent(fields.Select(f => new KeyValuePair<string, string>(f.Item1, f.Item2))));
            return await answer.Content.ReadFromJsonAsync<JsonElement>();
        }

        // The status forms carry the antiforgery token drawn in their partial; the client keeps the matching cookie.
        private static (string, string) Token(string partial) =>
            ("__RequestVerificationToken", Regex.Match(partial, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value);

        /// <summary>
        /// Seeds a verified customer. Tests that check an SMS pass their own phone number so
        /// LastSms finds their line and not another test's.
        /// </summary>
        private CustomerDetails Customer(string name, string phone = "0720000001")
        {
            var customer = new CustomerDetails { FirstName = name, LastName = "Resident", PhoneNumber = phone, Email = $"{name}@resident.test", OTP = "4321", IsVerified = true, CreatedAt = DateTime.Now };
            _app.Seed(db => db.CustomerDetail.Add(customer));
            return customer;
        }

        /// <summary>
        /// Only works after SignIn() has seeded the admin; Single throws if the row is missing.
        /// </summary>
        private int AdminId() => _app.Query(db => db.CustomerDetail.Single(c => c.Email == "Admin@admin.test").Id);

        private string LastSms(string phone) => File.ReadLines(_app.StandIn.SmsLog).Last(line => line.Contains(phone));

        /// <summary>
        /// pdftotext must be on PATH. Its output argument "-" sends the text to standard output.
        /// That output is read to the end before WaitForExit, so a full pipe cannot leave the
        /// process waiting.
        /// </summary>
        private static string PdfText(byte[] pdf)
        {
            var file = Path.GetTempFileName();
            File.WriteAllBytes(file, pdf);
            using var process = Process.Start(new ProcessStartInfo("pdftotext", $"{file} -") { RedirectStandardOutput = true });
            var text = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return text;
        }

        [Fact]
        public async Task A1_AdminSignsInAndOut()
        {
            var client = await SignIn();
            // A wrong password is tried on an already signed-in client. The following Index check
            // shows that the failed attempt leaves the existing session in place.
            var wrong = await client.PostAsJsonAsync("/SelfService/AdminLogin", new { Email = "Admin@admin.test", Password = "guess" });
            Assert.Equal("Either username or password is wrong!", (await wrong.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("msg").GetString());
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/SelfServiceAdmin/Index")).StatusCode);

            // Logout redirects to the login page, and the same cookie jar is then refused Index
            // with a redirect to AccessDenied.
            Assert.Equal("/SelfService/AdminLogin", (await client.GetAsync("/SelfServiceAdmin/Logout")).Headers.Location.OriginalString);
            Assert.Equal("/Home/AccessDenied", (await client.GetAsync("/SelfServiceAdmin/Index")).Headers.Location.OriginalString);
        }

        [Fact]
        public async Task A2_DashboardShowsCountsUnderTheirOwnNames()
        {
            var customer = Customer("Dashy");
            // Counts are read first because other tests add rows. moreIndigent makes the indigent
            // total at least one above the residential total. For example, 3 indigent and 5
            // residential gives moreIndigent 4, totals 7 and 6. The two numbers then always
            // differ, so a page that swapped the labels would fail.
            var (indigent, residential) = _app.Query(db => (db.IndigentRegistrations.Count(), db.ApplicationForms.Count()));
            var moreIndigent = Math.Max(1, residential + 2 - indigent);
            _app.Seed(db =>
            {
                db.Issues.Add(new Issues { UserId = customer.Id, IssuesType = "Infrastructure - Pothole", Status = IssueStatus.Pending, Date = DateTime.Now });
                db.IndigentRegistrations.AddRange(Enumerable.Range(0, moreIndigent).Select(i => new IndigentRegistration { FirstName = "A2" }));
                db.ApplicationForms.Add(new ApplicationForm { Surname = "A2", FullNames = "A2" });
            });
            (indigent, residential) = (indigent + moreIndigent, residential + 1);

            var page = await (await SignIn()).GetStringAsync("/SelfServiceAdmin/Index");
            Assert.Contains($"<th>Indigent applications</th><td>{indigent}</td>", page);
            Assert.Contains($"<th>Residential applications</th><td>{residential}</td>", page);
            // The issue row shows the customer as "FirstName LastName" followed by the issue type.
            Assert.Contains("<td>Dashy Resident</td><td>Infrastructure - Pothole</td>", page);
            Assert.Contains("<h3>Issues</h3>", page);
        }

        [Fact]
        public async Task A3_PaymentArrangementStatusIsSavedAndLogged()
        {
            var customer = Customer("Payer", "0720000003");
            var arrangement = new PaymentArrangements { AccountNo = "A3ACC", ArragementsAmount = "500", Duration = "3", Status = PaymentStatus.paymentPending, UserId = customer.Id, CreatedAt = DateTime.Now };
            _app.Seed(db => db.PaymentArrangements.Add(arrangement));
            var client = await SignIn();
            Assert.Contains("A3ACC", await client.GetStringAsync("/SelfServiceAdmin/PaymentArrangementsList"));
            Assert.Contains("A3ACC", await client.GetStringAsync("/SelfServiceAdmin/GetPaymentArrangement"));
            // The partial view holds the status form and its antiforgery token. The token is
            // reused in the post below with the same client's cookie.
            var partial = await client.GetStringAsync($"/SelfServiceAdmin/ChangeStatusPartialView?id={arrangement.Id}");
            Assert.Contains("PaymentArrangementChangeStatus", partial);

            // A GET carrying all the fields is refused with 405, and the stored status stays
            // pending.
            var viaGet = await client.GetAsync($"/SelfServiceAdmin/PaymentArrangementChangeStatus?id={arrangement.Id}&status=3&comment=Amount+too+low&smsStatus=false");
            Assert.Equal(HttpStatusCode.MethodNotAllowed, viaGet.StatusCode);
            Assert.Equal(PaymentStatus.paymentPending, _app.Query(db => db.PaymentArrangements.Single(p => p.Id == arrangement.Id).Status));

            // Status 3 is expected to be stored as paymentFailed. With smsStatus false the SMS
            // carries the ticket wording; with true, as in A5, it carries the comment.
            var answer = await Post(client, "/SelfServiceAdmin/PaymentArrangementChangeStatus", ("id", $"{arrangement.Id}"), ("status", "3"), ("comment", "Amount too low"), ("smsStatus", "false"), Token(partial));
            Assert.Equal(200, answer.GetProperty("code").GetInt32());
            Assert.Contains($"Ticket no RMS-PMTAR-{arrangement.Id} for payment arrangement status has changed to Failed", LastSms("0720000003"));
            var saved = _app.Query(db => db.PaymentArrangements.Single(p => p.Id == arrangement.Id));
            Assert.Equal((PaymentStatus.paymentFailed, "Amount too low"), (saved.Status, saved.AdminComment));
            var adminId = AdminId();
            // Each status change writes a log row for the customer and the admin who made it.
            // FormId is 1 for payment arrangements, 2 for issues and 3 for account approvals, and
            // ChangeStatus holds the posted status.
            Assert.True(_app.Query(db => db.logHistories.Any(l => l.CustomerUserId == customer.Id && l.FormId == 1 && l.ChangeStatus == 3 && l.UserId == adminId)));
        }

        [Fact]
        public async Task A4_IssueIsResolvedAndLogged()
        {
            var customer = Customer("Reporter", "0720000004");
            var issue = new Issues { UserId = customer.Id, IssuesType = "Water Department - Water Leak", Description = "A4 leak", Status = IssueStatus.Pending, Date = DateTime.Now };
            _app.Seed(db => db.Issues.Add(issue));
            var client = await SignIn();
            Assert.Contains("A4 leak", await client.GetStringAsync("/SelfServiceAdmin/Issues"));
            Assert.Contains("A4 leak", await client.GetStringAsync("/SelfServiceAdmin/GetAccountIssue"));
            var partial = await client.GetStringAsync($"/SelfServiceAdmin/ChangeStatusIssuePartialView?id={issue.Id}");
            Assert.Contains("IssueResolveAndStatusChange", partial);

            // Status 2 is expected to be stored as Success. The ticket text uses the same
            // RMS-PMTAR- prefix as payment arrangements.
            var answer = await Post(client, "/SelfServiceAdmin/IssueResolveAndStatusChange", ("id", $"{issue.Id}"), ("status", "2"), ("comment", "Fixed"), ("smsStatus", "false"), Token(partial));
            Assert.Equal(200, answer.GetProperty("code").GetInt32());
            Assert.Contains($"Ticket no RMS-PMTAR-{issue.Id} for incident status has changed to Success", LastSms("0720000004"));
            var saved = _app.Query(db => db.Issues.Single(i => i.Id == issue.Id));
            Assert.Equal((IssueStatus.Success, "Fixed"), (saved.Status, saved.ResolveComment));
            var adminId = AdminId();
            Assert.True(_app.Query(db => db.logHistories.Any(l => l.CustomerUserId == customer.Id && l.FormId == 2 && l.UserId == adminId)));
        }

        [Fact]
        public async Task A5_PendingAccountIsApproved()
        {
            var customer = Customer("Holder", "0720000005");
            var account = new AccountDetails { AccountNumber = "A5ACC", UserId = customer.Id, IsActive = true, IsApproved = AccountStatus.Pending };
            _app.Seed(db => db.AccountDetails.Add(account));
            var client = await SignIn();
            Assert.Contains("A5ACC", await client.GetStringAsync("/SelfServiceAdmin/ApproveAccounts"));
            var partial = await client.GetStringAsync($"/SelfServiceAdmin/ChangeStatusOfAccountApprovalPartialView?id={account.Id}");
            Assert.Contains("AccountApprovedhangeStatus", partial);

            // Status 1 is expected to mark the account Approved. smsStatus true makes the comment
            // the SMS text, checked as the last tab-separated column.
            var answer = await Post(client, "/SelfServiceAdmin/AccountApprovedhangeStatus", ("id", $"{account.Id}"), ("status", "1"), ("comment", "Welcome"), ("smsStatus", "true"), Token(partial));
            Assert.Equal(200, answer.GetProperty("code").GetInt32());
            Assert.EndsWith("\tWelcome", LastSms("0720000005"));
            Assert.Equal(AccountStatus.Approved, _app.Query(db => db.AccountDetails.Single(a => a.Id == account.Id).IsApproved));
            var adminId = AdminId();
            Assert.True(_app.Query(db => db.logHistories.Any(l => l.CustomerUserId == customer.Id && l.FormId == 3 && l.UserId == adminId)));
        }

        [Fact]
        public async Task A6_AdminCreatesHelpdeskAgent()
        {
            var client = await SignIn();
            var agent = new { DOB = "1980-01-01", Title = "1", FirstName = "Hela", LastName = "Desk", Email = "hela@agents.test", PhoneNo = "0730000006", IdNumber = "8001015009087", Password = "agent-pass" };
            // The agent is posted as JSON, unlike the status forms, and code 200 means the agent
            // was created.
            var created = await client.PostAsJsonAsync("/SelfServiceAdmin/CreateAgentsSubmit", agent);
            Assert.Equal(200, (await created.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("code").GetInt32());
            Assert.Contains("hela@agents.test", await client.GetStringAsync("/SelfServiceAdmin/CreateAgents"));

            // Only DOB and Email change from the accepted agent. With the fresh email, the refusal
            // comes from the date of birth no longer fitting the ID number.
            var wrongDob = await client.PostAsJsonAsync("/SelfServiceAdmin/CreateAgentsSubmit", agent with { DOB = "1981-01-01", Email = "other@agents.test" });
            Assert.Equal("Invalid ID number or date of birth.", (await wrongDob.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("msg").GetString());

            var helpdesk = await SignIn(UserRole.Helpdesk);
            // A helpdesk user is redirected away from the agent page. Its direct post answers code
            // 500 and adds no row.
            Assert.Equal("/SelfServiceAdmin", (await helpdesk.GetAsync("/SelfServiceAdmin/CreateAgents")).Headers.Location.OriginalString);
            var byHelpdesk = await helpdesk.PostAsJsonAsync("/SelfServiceAdmin/CreateAgentsSubmit", agent with { Email = "by-helpdesk@agents.test" });
            Assert.Equal(500, (await byHelpdesk.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("code").GetInt32());
            Assert.False(_app.Query(db => db.CustomerDetail.Any(c => c.Email == "by-helpdesk@agents.test")));
        }

        [Fact]
        public async Task A8_ControlCenterListsToggles()
        {
            // An unsigned client calls the features endpoint before the control center is read.
            // The page is then expected to list the biometricAuth toggle.
            await _app.CreateClient().GetAsync("/api/features/get");
            var page = await (await SignIn()).GetStringAsync("/SelfServiceAdmin/ControlCenter");
            Assert.Contains("<td>biometricAuth</td>", page);
            Assert.Contains("/api/features/toggle", page);
        }

        [Fact]
        public async Task A9_ChartAndExcelExport()
        {
            var client = await SignIn();
            Assert.Contains("Statement downloaded by", await client.GetStringAsync("/SelfServiceAdmin/Chart"));

            var export = await client.GetAsync("/CustomerAnalysisReport/ExportExcel?billmonth=All");
            using var package = new ExcelPackage(await export.Content.ReadAsStreamAsync());
            // billmonth=All yields a workbook whose three sheets come in this order. An empty
            // billmonth redirects back to the chart page instead of sending a file.
            Assert.Equal(new[] { "Register User", "Viewed Statement", "Downloaded Statement" }, package.Workbook.Worksheets.Select(w => w.Name));
            Assert.Equal("/SelfServiceAdmin/Chart", (await client.GetAsync("/CustomerAnalysisReport/ExportExcel?billmonth=")).Headers.Location.OriginalString);
        }

        [Fact]
        public async Task A10_GetOtpAnswersTheStoredOtp()
        {
            // The seeded customer has no email. Only the phone number identifies it for GetOtp.
            _app.Seed(db => db.CustomerDetail.Add(new CustomerDetails { FirstName = "Otto", PhoneNumber = "0740000010", OTP = "5150", CreatedAt = DateTime.Now }));
            var client = await SignIn();
            Assert.Contains("phoneNumber", await client.GetStringAsync("/SelfServiceAdmin/GetOtp"));
            Assert.Equal("The OTP is 5150", (await Post(client, "/SelfServiceAdmin/GetOtp", ("phoneNumber", "0740000010"))).GetProperty("msg").GetString());
        }

        // The statement import and link service is registered with no controller: the tests call it in a scope of the running program.
        private T WithUploadService<T>(Func<CynoTix.Interfaces.IUploadFileService, T> call)
        {
            // The scope, and whatever scoped services the upload service uses, is disposed when
            // this returns. Callers therefore finish async work inside the lambda with
            // GetAwaiter().GetResult().
            using var scope = Microsoft.Extensions.DependencyInjection.ServiceProviderServiceExtensions.CreateScope(_app.Services);
            return call((CynoTix.Interfaces.IUploadFileService)scope.ServiceProvider.GetService(typeof(CynoTix.Interfaces.IUploadFileService)));
        }

        /// <summary>
        /// Wraps the UTF-8 bytes as an uploaded file under the form name "file". The length is the
        /// byte count, not the character count.
        /// </summary>
        private static Microsoft.AspNetCore.Http.IFormFile TextFile(string name, string text) =>
            new Microsoft.AspNetCore.Http.FormFile(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(text)), 0, System.Text.Encoding.UTF8.GetByteCount(text), "file", name);

        /// <summary>
        /// The bill month is the unpadded month followed by the year. Run in January 2025, the
        /// previous month gives "122024"; run in March 2025, it gives "22025".
        /// </summary>
        private static string PreviousBillMonth() => DateTime.Now.AddMonths(-1).Month.ToString() + DateTime.Now.AddMonths(-1).Year;

        [Fact]
        public void StatementImports_StoreThePreviousBillMonth()
        {
            // A pipe-separated record with IMP1 as account number and the previous month as yyyyMM
            // in the fourth field. The stored BillMonth is expected in PreviousBillMonth form, not
            // as yyyyMM.
            var line = "U1|IMP1|C1|" + DateTime.Now.AddMonths(-1).ToString("yyyyMM") + "|2025/01/31|WA|WA|B|REF|T1|10.00|1.50|1|2|1|0|0|0|0";
            Assert.True(WithUploadService(s => s.UploadFileAsyncExtr999(TextFile("extr.txt", line + "\n")).GetAwaiter().GetResult()));
            Assert.Equal(PreviousBillMonth(), _app.Query(db => db.Extrtran999s.Single(x => x.AccountNumber == "IMP1").BillMonth));

            // One statement with an account header, an AGEING line of five amounts and a
            // dash-framed ARRANGEMENTS block. Both the tariff row and the arrangement row for
            // 55501 are expected to carry the previous bill month.
            var statement = "Account No:55501\nAGEING 10.00 20.00 30.00 40.00 50.00\nARRANGEMENTS\n-----\nPAY 100 MONTHLY\n-----\nPO ALLOC\n";
            Assert.True(WithUploadService(s => s.TarrifDataReading(TextFile("statements.txt", statement))));
            Assert.Equal(PreviousBillMonth(), _app.Query(db => db.TarrifData.Single(x => x.AccountNumber == "55501").BillMonth));
            Assert.Equal(PreviousBillMonth(), _app.Query(db => db.ArrangementsData.Single(x => x.AccountNumber == "55501").BillMonth));
        }

        [Fact]
        public void StatementLinks_CarryTheDepositOfThePreviousBillMonth()
        {
            var yyyymm = DateTime.Now.AddMonths(-1).ToString("yyyyMM");
            // Two WA transactions of the previous month: 100.00 with VAT "NA", and 15.00 with VAT
            // 2.25.
            _app.Seed(db => db.Extrtran999s.AddRange(
                new Extrtran999 { AccountNumber = "LNK1", BillMonth = PreviousBillMonth(), Yyyymm = yyyymm, TransactionType = "WA", TransactionAmount = "100.00", VatAmount = "NA" },
                new Extrtran999 { AccountNumber = "LNK1", BillMonth = PreviousBillMonth(), Yyyymm = yyyymm, TransactionType = "WA", TransactionAmount = "15.00", VatAmount = "2.25" }));
            var links = new List<CynoTix.Models.CommonModel.UploadExcelModel> { new() { AccountNo = "LNK1", URL = "https://example.org/lnk1" } };
            Assert.True(WithUploadService(s => s.UploadExcelFileData(links, "https://example.org").GetAwaiter().GetResult()));
            // Expected deposit is 100.00 + 15.00 + 2.25 = 117.25, so the "NA" VAT counts as
            // nothing. The decimal is formatted in the current culture, as the stored string is
            // compared.
            Assert.Equal(117.25m.ToString(), _app.Query(db => db.TinyLinkss.Single(x => x.AccountNumber == "LNK1").CurrentDeposit));
        }

        [Fact]
        public async Task A11_ApplicationsListViewAndPdf()
        {
            var residential = new ApplicationForm { Surname = "Resa", FullNames = "A11", IdentityDocument = "/BussinessFormDocuments/resa-id.pdf" };
            var indigent = new IndigentRegistration { FirstName = "Indi", LastName = "A11", TownName = "Northfield", AttachedFile = "/BussinessFormDocuments/indi.pdf" };
            var business = new IndigentBussinessRegistration { FullNameFirm = "Busi A11 Traders", VatNumber = "VAT11", LeaseContractPath = "/BussinessFormDocuments/lease.pdf" };
            var meter = new MeterForms { AccountNumber = "A11ACC", MeterNumber = "MTR-11", Readings = "1234", MeterImagePath = "/MeterFormImages/m11.jpg" };
            _app.Seed(db => { db.ApplicationForms.Add(residential); db.IndigentRegistrations.Add(indigent); db.IndigentBussinessRegistrations.Add(business); db.MeterForms.Add(meter); });
            var client = await SignIn();
            // Each case names the list page, the view and download actions, a field expected in
            // both the page and the PDF, and the stored document path without its leading slash.
            var cases = new[]
            {
                ("ResidentalApplications", $"ViewApplicationForm?id={residential.Id}", $"DownloadApplicationForm?id={residential.Id}", "Resa", "BussinessFormDocuments/resa-id.pdf"),
                ("IndigentApplications", $"ViewIndigentForm?id={indigent.Id}", $"DownloadIndigentApplication?id={indigent.Id}", "Northfield", "BussinessFormDocuments/indi.pdf"),
                ("BussinessApplications", $"ViewBussinessForm?id={business.Id}", $"DownloadBussinessApplication?id={business.Id}", "Busi A11 Traders", "BussinessFormDocuments/lease.pdf"),
                ("MeterApplications", $"ViewMetersForm?id={meter.Id}", $"DownloadMeterFormApplication?id={meter.Id}", "MTR-11", "MeterFormImages/m11.jpg"),
            };
            foreach (var (list, view, download, field, document) in cases)
            {
                Assert.Contains(view, await client.GetStringAsync($"/SelfServiceAdmin/{list}"));
                var page = await client.GetStringAsync($"/SelfServiceAdmin/{view}");
                Assert.Contains(field, page);
                // The stored paths begin with "/", so the pattern accepts one or two slashes after
                // the host.
                Assert.Matches($"http://localhost//?{document}", page);
                var pdf = PdfText(await client.GetByteArrayAsync($"/SelfServiceAdmin/{download}"));
                Assert.Contains(field, pdf);
                Assert.Contains(document, pdf);
            }
        }

        [Fact]
        public async Task AdminStatusChanges_RefuseMissingInput()
        {
            var client = await SignIn();
            // A token from the partial for id 0 is reused for all three posts. Each post lacks a
            // real id, a comment and smsStatus, and is expected to answer code 500.
            var token = Token(await client.GetStringAsync("/SelfServiceAdmin/ChangeStatusPartialView?id=0"));
            foreach (var url in new[] { "PaymentArrangementChangeStatus", "IssueResolveAndStatusChange", "AccountApprovedhangeStatus" })
            {
                var answer = await Post(client, $"/SelfServiceAdmin/{url}", ("id", "0"), ("status", "1"), ("comment", ""), token);
                Assert.Equal(500, answer.GetProperty("code").GetInt32());
            }
        }
    }
}
