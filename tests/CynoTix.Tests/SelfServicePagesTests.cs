/*
 * Drives the self-service web pages end to end: each test signs in over HTTP against the shared
 * AppFactory, asks for a page and checks that the returned HTML or PDF shows the data seeded for
 * one resident and one account. The constructor seeds that resident once, with an account, a bill,
 * a tariff, a meter reading, an issue, a payment arrangement and a payment. SignedIn posts the
 * login form and returns a client whose cookies carry the session. Page fetches a URL with that
 * client and insists on a final 200 before handing back the body for the checks.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using CynoTix.DatabaseEntity;
using CynoTix.Enums;
using Microsoft.AspNetCore.Mvc.Testing;

namespace CynoTix.Tests
{
    /// <summary>
    /// Every test class in the "App" collection receives the same AppFactory, and xUnit runs those
    /// classes one after another, so rows seeded here stay visible to the other tests in the
    /// collection.
    /// </summary>
    [Collection("App")]
    public class SelfServicePagesTests
    {
        /// <summary>
        /// The seeded customer gets this phone and OTP, and SignedIn logs in with them, so the two
        /// must stay equal. Account is the number every assertion looks for in the pages.
        /// </summary>
        private const string Phone = "0719990007", Otp = "4321", Account = "R7ACC001";
        private readonly AppFactory _app;

        public SelfServicePagesTests(AppFactory app)
        {
            _app = app;
            // xUnit builds a new instance for each test, so this constructor runs once per test.
            // The phone check limits the seed to the first run and keeps later runs from adding a
            // second copy of every row.
            if (_app.Query(db => db.CustomerDetail.Any(c => c.PhoneNumber == Phone)))
            {
                return;
            }
            _app.Seed(db =>
            {
                var user = new CustomerDetails { FirstName = "Thandi", LastName = "Pagetest", DOB = "1990-01-01", Email = "thandi@example.com", PhoneNumber = Phone, OTP = Otp, IsVerified = true, Title = 2, CreatedAt = DateTime.Now };
                // The account points at the user object instead of an id, so the account and the
                // customer are added together as one graph.
                db.AccountDetails.Add(new AccountDetails { AccountNumber = Account, AccountHolderName = "Thandi Pagetest", IsActive = true, IsApproved = AccountStatus.Approved, User = user });
                // Bill month "112025" is the text the dashboard and bill-history tests look for.
                db.Bdp92001s.Add(new Bdp92001 { AccountNo = Account, Name = "Thandi Pagetest", BillMonth = "112025", UpdatedDate = DateTime.Now });
                // The Tarrif column holds a JSON array, and the water page must show its
                // Description value.
                db.TarrifData.Add(new TarrifData { AccountNumber = Account, BillMonth = "112025", Tarrif = "[{\"Description\":\"BASIC WATER\"}]", CreatedDate = DateTime.Now });
                db.MeterReadingRecord.Add(new MeterReadingRecord { AccountNumber = Account, MeterReference = "WM-PAGE", MeterReading = "4321", YYYYMM = "202511" });
                // The issue and the arrangement below need user.Id, so the user is saved first.
                // That way the key is filled in before it is read, instead of still holding its
                // default.
                db.SaveChanges();
                db.Issues.Add(new Issues { UserId = user.Id, IssuesType = "Infrastructure - Pothole", Description = "Pothole on Page Road", Status = IssueStatus.Pending, Date = DateTime.Now });
                // Both the arrangement and the payment history use this EasyPay number, and the
                // arrangement list test looks for it.
                db.PaymentArrangements.Add(new PaymentArrangements { AccountNo = Account, ArragementsAmount = "350", Duration = "6", EasyPayNo = "917020000000007771", Status = PaymentStatus.paymentPending, UserId = user.Id, CreatedAt = DateTime.Now });
                // Amount "125.00" is the text the proof-of-payment PDF must contain.
                db.EazyPayPaymentHistories.Add(new EasyPayPaymentHistory { AccountNumber = Account, Amount = "125.00", PaymentDate = "2025-11-20", MerchantId = "M7", EasyPayNumber = "917020000000007771" });
            });
        }

        /// <summary>
        /// Each call makes a fresh client and logs in again. Tests that call it twice end up with
        /// two separate sessions.
        /// </summary>
        private async Task<HttpClient> SignedIn()
        {
            var client = _app.CreateClient();
            // The login endpoint takes form fields Mobile and OTP and answers with JSON. A message
            // of "Dashboard" means it was accepted.
            var answer = await (await client.PostAsync("/SelfService/Login", new FormUrlEncodedContent(new Dictionary<string, string> { ["Mobile"] = Phone, ["OTP"] = Otp }))).Content.ReadFromJsonAsync<JsonElement>();
            Assert.Equal("Dashboard", answer.GetProperty("message").GetString());
            return client;
        }

        /// <summary>
        /// The client passed in may follow redirects. In that case the 200 checked here belongs to
        /// the last page in the chain, not to the URL that was asked for.
        /// </summary>
        private static async Task<string> Page(HttpClient client, string url)
        {
            var response = await client.GetAsync(url);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return await response.Content.ReadAsStringAsync();
        }

        [Fact]
        public async Task R2_LoginRegisterThenLogin_OpensDashboardWithTheAccount()
        {
            // A client with no session gets the login/register page with its "Send OTP" control.
            // After signing in, the dashboard lists the seeded account number.
            Assert.Contains("Send OTP", await Page(_app.CreateClient(), "/SelfService/LoginRegister"));
            Assert.Contains(Account, await Page(await SignedIn(), "/SelfService/Dashboard"));
        }

        [Fact]
        public async Task SignedOut_Dashboard_RedirectsToLoginRegister()
        {
            // Redirects are not followed here, so the 302 itself and its Location header can be
            // checked.
            var client = _app.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
            var response = await client.GetAsync("/SelfService/Dashboard");
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            Assert.Equal("/SelfService/LoginRegister", response.Headers.Location.OriginalString);
        }

        [Fact]
        public async Task R3_DashboardHistoryAndBillHistories_ShowTheStatementMonth()
        {
            var client = await SignedIn();
            var dashboard = await Page(client, "/SelfService/Dashboard");
            Assert.Contains("112025", dashboard);
            // The dashboard shows the statement month but must not have a Balance column.
            Assert.DoesNotContain("<th>Balance</th>", dashboard);
            // The History page links to GetBillHistories with the email already URL-encoded, so
            // "@" shows up as "%40" in the HTML.
            Assert.Contains("GetBillHistories?email=thandi%40example.com&AccountNumber=" + Account, await Page(client, "/SelfService/History"));
            Assert.Contains("112025", await Page(client, "/SelfService/GetBillHistories?email=thandi@example.com&AccountNumber=" + Account));
            // This bill belongs to an account the signed-in user does not own.
            _app.Seed(db => db.Bdp92001s.Add(new Bdp92001 { AccountNo = "R3OTHER", Name = "Other Holder", BillMonth = "102024", UpdatedDate = DateTime.Now }));
            var other = await client.GetAsync("/SelfService/GetBillHistories?email=other@example.com&AccountNumber=R3OTHER");
            // The default client follows redirects, so RequestMessage holds the last URL
            // requested. Asking for someone else's account ends on /SelfService/History, not on
            // their bills.
            Assert.Equal("/SelfService/History", other.RequestMessage.RequestUri.AbsolutePath);
        }

        [Fact]
        public async Task R4_ProfileAndAccountInfo_ShowTheName()
        {
            var client = await SignedIn();
            // The Profile page puts the last name into an input's value attribute, while
            // AccountInfo shows the account holder's full name as text.
            Assert.Contains("value=\"Pagetest\"", await Page(client, "/SelfService/Profile"));
            Assert.Contains("Thandi Pagetest", await Page(client, "/SelfService/AccountInfo"));
        }

        [Fact]
        public async Task R6_SupportSystemListsIssues_ReportanIssueAddsOne()
        {
            var client = await SignedIn();
            Assert.Contains("Pothole on Page Road", await Page(client, "/SelfService/Issues"));
            Assert.Contains("Water Department - Water Leak", await Page(client, "/SelfService/ReportanIssue"));
            // Multipart fields Type, Issue and details describe the new issue. The posted Type
            // matches an option the ReportanIssue page offers.
            var form = new MultipartFormDataContent { { new StringContent("Water Department - Water Leak"), "Type" }, { new StringContent("Leak at Page Road"), "Issue" }, { new StringContent("Since Monday"), "details" } };
            // The answer to the post is read as HTML. It has to list both the seeded issue and the
            // one just added.
            var page = await (await client.PostAsync("/SelfService/ReportanIssue", form)).Content.ReadAsStringAsync();
            Assert.Contains("Pothole on Page Road", page);
            Assert.Contains("Leak at Page Road", page);
        }

        [Fact]
        public async Task R7_MetersForm_OffersTheAccount()
        {
            // The meter form lists the user's accounts as plain option elements with no value
            // attribute.
            Assert.Contains("<option>" + Account + "</option>", await Page(await SignedIn(), "/SelfService/MetersForm"));
        }

        [Fact]
        public async Task R8_WaterElectricityAndMunicipalServicesOpen()
        {
            var client = await SignedIn();
            var water = await Page(client, "/SelfService/WaterMetering");
            Assert.Contains(Account, water);
            Assert.Contains("BASIC WATER", water);
            Assert.Contains("WM-PAGE", water);
            // The water page shows the account, the tariff description and the meter reference,
            // but has no Amount or Consumption column.
            Assert.DoesNotContain("<th>Amount</th>", water);
            Assert.DoesNotContain("<th>Consumption</th>", water);
            // The electricity and municipal service pages are only checked for a 200 answer.
            await Page(client, "/SelfService/ElectricityMetering");
            await Page(client, "/SelfService/MunicipalServices");
        }

        [Fact]
        public async Task R9_PaymentArrangementPages_ListTheArrangement()
        {
            var client = await SignedIn();
            // The list shows the arrangement by its EasyPay number. The form page includes the
            // PostPaymentArrangements target.
            Assert.Contains("917020000000007771", await Page(client, "/SelfService/PaymentArrangementsList"));
            Assert.Contains("PostPaymentArrangements", await Page(client, "/SelfService/PaymentArrangements"));
        }

        [Fact]
        public async Task R10_ProofOfPayment_ListsThePaymentAndDownloadsItsPdf()
        {
            var client = await SignedIn();
            // The database sets the payment id, so it is read back here to build the download link
            // the page should hold.
            var id = _app.Query(db => db.EazyPayPaymentHistories.Single(p => p.AccountNumber == Account).Id);
            Assert.Contains("/SelfService/POPdownload?id=" + id, await Page(client, "/SelfService/ProofOfPayment"));
            var pdf = await client.GetAsync("/SelfService/POPdownload?id=" + id);
            Assert.Equal("application/pdf", pdf.Content.Headers.ContentType.MediaType);
            var file = Path.Combine(_app.Folder, "pop.pdf");
            // The PDF is written into the factory's folder so the pdftotext command line tool can
            // read it from a file.
            await File.WriteAllBytesAsync(file, await pdf.Content.ReadAsByteArrayAsync());
            // The "-" argument makes pdftotext write the text to standard output, which is read to
            // the end. The tool has to be on the PATH.
            var text = Process.Start(new ProcessStartInfo("pdftotext", [file, "-"]) { RedirectStandardOutput = true }).StandardOutput.ReadToEnd();
            Assert.Contains(Account, text);
            Assert.Contains("125.00", text);
            // The account and amount must be in the PDF text, but the word "Terminal" must not.
            Assert.DoesNotContain("Terminal", text);

            var other = new EasyPayPaymentHistory { AccountNumber = "R10OTHER", Amount = "99.00", PaymentDate = "2025-11-21", MerchantId = "M8", EasyPayNumber = "917020000000008881" };
            // The new payment belongs to an account the signed-in user does not own. other.Id is
            // only read after Seed has run.
            _app.Seed(db => db.EazyPayPaymentHistories.Add(other));
            // Downloading another account's proof of payment gives 404, not the file.
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/SelfService/POPdownload?id=" + other.Id)).StatusCode);
        }

        [Fact]
        public async Task R12_InformationPagesAndBearSummary()
        {
            // This client has no session, so About Us, Tourism and the project summary PDF are
            // open without signing in.
            var client = _app.CreateClient();
            Assert.Contains("GetBearProjectSummary", await Page(client, "/SelfService/AboutUs"));
            await Page(client, "/SelfService/Tourism");
            var pdf = await client.GetAsync("/SelfService/GetBearProjectSummary");
            Assert.Equal("application/pdf", pdf.Content.Headers.ContentType.MediaType);
            // AccessDenied must also give 200 to a signed-in client.
            await Page(await SignedIn(), "/SelfService/AccessDenied");
        }
    }
}
