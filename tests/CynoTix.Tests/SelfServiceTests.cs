/*
 * Tests the self-service JSON endpoints for OTP sign-up, profile creation, login, account lookup,
 * new accounts, issues, meter forms and payment arrangements, plus the home page OTP endpoint.
 * They run through the shared AppFactory and check both the HTTP answers and the rows left in the
 * database. SignIn seeds a verified customer with a complete profile, and an approved account when
 * one is given. It logs in and returns a client that keeps the session cookie and does not follow
 * redirects, so tests can read Location headers. Each test uses its own phone numbers and account
 * numbers, because the database is shared across the collection.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using CynoTix.DatabaseEntity;
using CynoTix.Enums;
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace CynoTix.Tests
{
    [Collection("App")]
    public class SelfServiceTests
    {
        private readonly AppFactory _app;

        public SelfServiceTests(AppFactory app)
        {
            // The AppFactory comes from the "App" collection, so its database and its StandIn log
            // are shared with SelfServicePagesTests.
            _app = app;
        }

        /// <summary>
        /// Turns (key, value) tuples into an application/x-www-form-urlencoded body, keeping their
        /// order.
        /// </summary>
        private static FormUrlEncodedContent Form(params (string Key, string Value)[] fields)
        {
            return new FormUrlEncodedContent(fields.Select(f => new KeyValuePair<string, string>(f.Key, f.Value)));
        }

        /// <summary>
        /// Waits for the request and reads the body as JSON whatever the status code. Tests then
        /// check the code and message fields inside the body instead.
        /// </summary>
        private static async Task<JsonElement> Json(Task<HttpResponseMessage> request)
        {
            return await (await request).Content.ReadFromJsonAsync<JsonElement>();
        }

        /// <summary>
        /// Seeds a verified resident with a complete profile (and an approved account when given),
        /// signs in through SelfService/Login and answers the client that keeps the session cookie.
        /// </summary>
        private async Task<HttpClient> SignIn(string phone, string account = null)
        {
            // Phone numbers must be unique within a test run, because tests look customers up with
            // Single by phone.
            _app.Seed(db =>
            {
                // The OTP is always "4321", which is the value the login below posts. A fresh
                // ChatId is set for each seeded user.
                var user = new CustomerDetails { PhoneNumber = phone, OTP = "4321", IsVerified = true, FirstName = "Thandi", LastName = "Mokoena",
                    Email = phone + "@example.com", DOB = "1980-01-01", ChatId = Guid.NewGuid().ToString(), CreatedAt = DateTime.UtcNow };
                db.CustomerDetail.Add(user);
                if (account != null)
                {
                    db.AccountDetails.Add(new AccountDetails { AccountNumber = account, User = user, IsActive = true, IsApproved = AccountStatus.Approved });
                }
            });
            // Redirects are not followed, so tests built on this client see 302 answers and their
            // Location headers instead of the page they point to.
            var client = _app.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
            var answer = await Json(client.PostAsync("/SelfService/Login", Form(("Mobile", phone), ("OTP", "4321"))));
            Assert.Equal("Dashboard", answer.GetProperty("message").GetString());
            return client;
        }

        [Fact]
        public async Task R1_SendOtpAndCreateProfile()
        {
            var client = _app.CreateClient();
            // reqType 0 asks for a registration OTP. The phone is new, so a customer row is
            // created, unverified, with a ChatId and a 4-character OTP.
            var sent = await Json(client.PostAsJsonAsync("/SelfService/SendOTP", new { phoneNumber = "0820000101", email = "r1@example.com", reqType = 0 }));
            Assert.Equal(200, sent.GetProperty("code").GetInt32());
            var stored = _app.Query(db => db.CustomerDetail.Single(x => x.PhoneNumber == "0820000101"));
            Assert.False(stored.IsVerified);
            Assert.NotEmpty(stored.ChatId);
            Assert.Equal(4, stored.OTP.Length);

            // The profile posts back the OTP read from the database, so only the ID number decides
            // whether it is accepted.
            var profile = new { firstName = "Sipho", lastName = "Dlamini", email = "r1@example.com", phoneNumber = "0820000101", idNumber = "8001015009088",
                DOB = "1980-01-01", otp = stored.OTP, IsTermAndCondChecked = true };
            // This ID number differs from the accepted one only in its last digit. The server
            // turns it down with 400 and "Invalid ID number.".
            var bad = await client.PostAsJsonAsync("/SelfService/CreateProfile", profile);
            Assert.Equal(HttpStatusCode.BadRequest, bad.StatusCode);
            Assert.Equal("Invalid ID number.", (await bad.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("message").GetString());

            // "with" copies the anonymous object and changes just the ID number. This time the
            // profile is stored, and the customer becomes verified and has the terms accepted.
            var created = await Json(client.PostAsJsonAsync("/SelfService/CreateProfile", profile with { idNumber = "8001015009087" }));
            Assert.Equal(200, created.GetProperty("code").GetInt32());
            var user = _app.Query(db => db.CustomerDetail.Single(x => x.PhoneNumber == "0820000101"));
            Assert.True(user.IsVerified && user.IsTermsCondApproved);
            Assert.Equal(("Sipho", "8001015009087", "1980-01-01"), (user.FirstName, user.IDNumber, user.DOB));
        }

        [Fact]
        public async Task R2_LoginSetsSessionAndRefusesWrongOtp()
        {
            var client = await SignIn("0820000201");
            // An OK answer for an account that does not exist shows the session cookie is
            // accepted. Without it the request would not reach the endpoint.
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/SelfService/GetMetersByAccount?accountNumber=none")).StatusCode);

            // A new client with the wrong OTP gets "Invalid Details!" in the JSON answer instead
            // of being signed in.
            var wrong = await Json(_app.CreateClient().PostAsync("/SelfService/Login", Form(("Mobile", "0820000201"), ("OTP", "9999"))));
            Assert.Equal("Invalid Details!", wrong.GetProperty("message").GetString());
        }

        [Fact]
        public async Task R4_ProfileAccountInfo()
        {
            // The account master row holds the name, unit, postal address and cell number, but no
            // email.
            _app.Seed(db => db.Bdp92001s.Add(new Bdp92001 { AccountNo = "R4ACC", Name = "T MOKOENA", Idnumber = "8001015009087", UnitNo = "U4",
                PoAdd1 = "PO BOX 4", PoCode = "0001", CelNo = "0820000401", UpdatedDate = DateTime.UtcNow }));
            var client = await SignIn("0820000401", "R4ACC");

            var info = await Json(client.GetAsync("/SelfService/ProfileAccountInfo?Accountnumber=R4ACC"));
            Assert.Equal(("T MOKOENA", "U4", "PO BOX 4", "0001", "0820000401"), (info.GetProperty("name").GetString(), info.GetProperty("unitnumber").GetString(),
                info.GetProperty("address1").GetString(), info.GetProperty("postalcode").GetString(), info.GetProperty("contact_Number").GetString()));
            // The email in the answer comes from the signed-in customer's record, phone +
            // "@example.com", not from the account master row.
            Assert.Equal("0820000401@example.com", info.GetProperty("email_Id").GetString());

            var unknown = await Json(client.GetAsync("/SelfService/ProfileAccountInfo?Accountnumber=NOPE"));
            Assert.Equal("Account details not found.", unknown.GetProperty("error").GetString());

            // A second user who does not hold R4ACC gets the same "not found" error as for an
            // account that does not exist.
            var notTheirs = await Json((await SignIn("0820000402")).GetAsync("/SelfService/ProfileAccountInfo?Accountnumber=R4ACC"));
            Assert.Equal("Account details not found.", notTheirs.GetProperty("error").GetString());
        }

        [Fact]
        public async Task R5_CreateNewAccountAddsPendingAccount()
        {
            var client = await SignIn("0820000501");
            // Accounts added this way are linked to the signed-in user and start as Pending, not
            // Approved.
            var answer = await Json(client.PostAsJsonAsync("/SelfService/CreateNewAccount", new { AccountNo = "R5ACC", AccountHolderName = "T Mokoena" }));
            Assert.Equal(200, answer.GetProperty("code").GetInt32());
            var account = _app.Query(db => db.AccountDetails.Single(x => x.AccountNumber == "R5ACC"));
            Assert.Equal(AccountStatus.Pending, account.IsApproved);
            Assert.Equal("0820000501", _app.Query(db => db.CustomerDetail.Single(x => x.Id == account.UserId).PhoneNumber));
        }

        [Fact]
        public async Task R6_CreateIssueCreatesUserAndIssue()
        {
            // The request token and the cookie token are made through the app's own IAntiforgery
            // service and context, so they form a matching pair for this app.
            var tokens = _app.Services.GetRequiredService<IAntiforgery>().GetAndStoreTokens(new DefaultHttpContext { RequestServices = _app.Services });
            // The cookie name is read from the configured AntiforgeryOptions instead of being
            // written here by hand.
            var cookie = _app.Services.GetRequiredService<IOptions<AntiforgeryOptions>>().Value.Cookie.Name;
            var form = new MultipartFormDataContent
            {
                { new StringContent(tokens.RequestToken), tokens.FormFieldName },
                { new StringContent("Lindiwe"), "FirstName" }, { new StringContent("Nkosi"), "LastName" }, { new StringContent("0820000601"), "Phonenumber" },
                { new StringContent("Water - Leak"), "Type" }, { new StringContent("Burst pipe"), "Issue" }, { new StringContent("Main road"), "Details" },
                { new ByteArrayContent(new byte[] { 1, 2, 3 }), "FileImage", "r6-leak.jpg" }
            };
            var request = new HttpRequestMessage(HttpMethod.Post, "/SelfService/CreateIssue") { Content = form };
            // The cookie token goes in a hand-set Cookie header, because this anonymous client has
            // not received one from the app.
            request.Headers.Add("Cookie", $"{cookie}={tokens.CookieToken}");

            // No one is signed in. The post has to create a new, unverified customer from the name
            // and phone, with the issue linked to that customer.
            var answer = await Json(_app.CreateClient().SendAsync(request));
            Assert.Equal(200, answer.GetProperty("code").GetInt32());
            var user = _app.Query(db => db.CustomerDetail.Single(x => x.PhoneNumber == "0820000601"));
            Assert.False(user.IsVerified);
            var issue = _app.Query(db => db.Issues.Single(x => x.UserId == user.Id));
            // The image path is "/IssueImages/" followed by the uploaded file name as sent, and a
            // new issue starts as Pending.
            Assert.Equal(("Water - Leak", "Burst pipe", "/IssueImages/r6-leak.jpg", IssueStatus.Pending), (issue.IssuesType, issue.Description, issue.ImagePath, issue.Status));
        }

        [Fact]
        public async Task R7_GetMetersByAccountAndMeterForm()
        {
            // Three readings cover two meters, M-1 twice and M-2 once. The endpoint has to return
            // each meter reference only once.
            _app.Seed(db => db.MeterReadingRecord.AddRange(
                new MeterReadingRecord { AccountNumber = "R7ACC", MeterReference = "M-1", YYYYMM = "202501" },
                new MeterReadingRecord { AccountNumber = "R7ACC", MeterReference = "M-1", YYYYMM = "202502" },
                new MeterReadingRecord { AccountNumber = "R7ACC", MeterReference = "M-2", YYYYMM = "202502" }));
            var client = await SignIn("0820000701", "R7ACC");

            var meters = await (await client.GetAsync("/SelfService/GetMetersByAccount?accountNumber=R7ACC")).Content.ReadFromJsonAsync<List<string>>();
            // The server's order is not checked. The list is sorted before it is compared with
            // M-1, M-2.
            Assert.Equal(new[] { "M-1", "M-2" }, meters.Order());

            // A reading without an image is saved with status "Pending". The answer redirects to
            // SupportSystem.
            var posted = await client.PostAsync("/SelfService/MeterForm", Form(("AccountNumber", "R7ACC"), ("Meter", "M-2"), ("MeterType", "Water"), ("Readings", "1234")));
            Assert.Equal("/SelfService/SupportSystem", posted.Headers.Location?.OriginalString);
            var saved = _app.Query(db => db.MeterForms.Single(x => x.AccountNumber == "R7ACC"));
            Assert.Equal(("M-2", "1234", "Pending"), (saved.MeterNumber, saved.Readings, saved.FormSatus));
            // A user who does not hold R7ACC gets an empty list, not its meters.
            Assert.Empty(await (await (await SignIn("0820000702")).GetAsync("/SelfService/GetMetersByAccount?accountNumber=R7ACC")).Content.ReadFromJsonAsync<List<string>>());

            var withPhoto = new MultipartFormDataContent { { new StringContent("R7ACC"), "AccountNumber" }, { new StringContent("M-1"), "Meter" }, { new StringContent("5678"), "Readings" },
                { new ByteArrayContent(new byte[] { 1, 2, 3 }), "MeterImage", "r7 meter.JPG" } };
            Assert.Equal("/SelfService/SupportSystem", (await client.PostAsync("/SelfService/MeterForm", withPhoto)).Headers.Location?.OriginalString);
            // The stored image is named with 32 lower-case hex characters and a lower-case ".jpg",
            // so the uploaded file name does not appear in the path.
            Assert.Matches("^/MeterFormImages/[0-9a-f]{32}\\.jpg$", _app.Query(db => db.MeterForms.Single(x => x.Readings == "5678")).MeterImagePath);

            var notAPhoto = new MultipartFormDataContent { { new StringContent("R7ACC"), "AccountNumber" }, { new StringContent("M-1"), "Meter" }, { new StringContent("9012"), "Readings" },
                { new ByteArrayContent(new byte[] { 1, 2, 3 }), "MeterImage", "r7-notes.txt" } };
            Assert.Equal("/SelfService/MetersForm", (await client.PostAsync("/SelfService/MeterForm", notAPhoto)).Headers.Location?.OriginalString);
            // A non-image upload redirects back to MetersForm, and no meter form row is saved for
            // that reading.
            Assert.False(_app.Query(db => db.MeterForms.Any(x => x.Readings == "9012")));
        }

        [Fact]
        public async Task R9_PostPaymentArrangements()
        {
            // The EasyPay number is stored as a number here, but it comes back as text, both in
            // the link and in the arrangement row.
            _app.Seed(db => db.CustomersEasyPays.Add(new CustomersEasyPay { AccountNo = "R9ACC", EasypayNo = 917020000000099991 }));
            var client = await SignIn("0820000901", "R9ACC");

            var answer = await Json(client.PostAsync("/SelfService/PostPaymentArrangements", Form(("AccountNo", "R9ACC"), ("ArragementsAmount", "500"), ("Duration", "6"))));
            Assert.Equal(200, answer.GetProperty("code").GetInt32());
            // The returned link carries the account's EasyPay number as query value b and the
            // arranged amount as a.
            Assert.Equal("https://www.easypay.co.za/ReA?b=917020000000099991&a=500", answer.GetProperty("msg").GetString());
            Assert.Equal("917020000000099991", _app.Query(db => db.PaymentArrangements.Single(x => x.AccountNo == "R9ACC").EasyPayNo));

            // No EasyPay number was seeded for R9NONE. The answer then has code 400 inside the
            // body, and "msg" holds an error name in place of a link.
            var none = await Json(client.PostAsync("/SelfService/PostPaymentArrangements", Form(("AccountNo", "R9NONE"), ("ArragementsAmount", "500"), ("Duration", "6"))));
            Assert.Equal(400, none.GetProperty("code").GetInt32());
            Assert.Equal("EasyPayNumberNotFound", none.GetProperty("msg").GetString());
        }

        [Fact]
        public async Task P3_HomeGenerateOtpAndSendOtp()
        {
            // A number with no customer row gets code 500 and a "not registered" message in the
            // JSON body.
            var unknown = await Json(_app.CreateClient().PostAsync("/Home/GenerateOtpAndSendOtp", Form(("contactDetails", "0820000301"))));
            Assert.Equal(500, unknown.GetProperty("code").GetInt32());
            Assert.StartsWith("Your number is not register with us", unknown.GetProperty("message").GetString());

            // The seeded OTP "old" is three characters long, so the 4-character value checked next
            // can only be a new OTP.
            _app.Seed(db => db.CustomerDetail.Add(new CustomerDetails { PhoneNumber = "0820000302", OTP = "old", IsVerified = true, CreatedAt = DateTime.UtcNow }));
            var sent = await Json(_app.CreateClient().PostAsync("/Home/GenerateOtpAndSendOtp", Form(("contactDetails", "0820000302"))));
            Assert.Equal(200, sent.GetProperty("code").GetInt32());
            string otp = _app.Query(db => db.CustomerDetail.Single(x => x.PhoneNumber == "0820000302").OTP);
            Assert.Equal(4, otp.Length);
            // The SMS log lines are tab-separated, and the phone number and message text are the
            // last two fields. The last line for this number must carry the OTP that was just
            // stored.
            Assert.EndsWith("\t0820000302\tYour registration OTP is " + otp, File.ReadLines(_app.StandIn.SmsLog).Last(line => line.Contains("0820000302")));
        }

        [Fact]
        public async Task Rules_OtpMismatchVerifiedNumberUnknownLoginAndDuplicateAccount()
        {
            // This customer is unverified with OTP "1111", and the profile below posts a different
            // OTP.
            _app.Seed(db => db.CustomerDetail.Add(new CustomerDetails { PhoneNumber = "0820000801", OTP = "1111", CreatedAt = DateTime.UtcNow }));
            var client = _app.CreateClient();
            var mismatch = await Json(client.PostAsJsonAsync("/SelfService/CreateProfile", new { lastName = "Dube", phoneNumber = "0820000801", idNumber = "8001015009087", otp = "2222" }));
            Assert.Equal("Invalid OTP.", mismatch.GetProperty("message").GetString());
            // When the OTP does not match, the answer is "Invalid OTP." and the customer stays
            // unverified.
            Assert.False(_app.Query(db => db.CustomerDetail.Single(x => x.PhoneNumber == "0820000801").IsVerified));

            var signedIn = await SignIn("0820000802", "RULEACC");
            // Asking for a registration OTP for a number that is already verified gives code 201
            // and leaves the stored OTP unchanged.
            var again = await Json(client.PostAsJsonAsync("/SelfService/SendOTP", new { phoneNumber = "0820000802", reqType = 0 }));
            Assert.Equal(201, again.GetProperty("code").GetInt32());
            Assert.Equal("4321", _app.Query(db => db.CustomerDetail.Single(x => x.PhoneNumber == "0820000802").OTP));

            // A login OTP request (reqType 1) for an unknown number also gives 201, and it must
            // not create a customer row.
            var login = await Json(client.PostAsJsonAsync("/SelfService/SendOTP", new { phoneNumber = "0820000803", reqType = 1 }));
            Assert.Equal(201, login.GetProperty("code").GetInt32());
            Assert.False(_app.Query(db => db.CustomerDetail.Any(x => x.PhoneNumber == "0820000803")));

            // Adding an account number that already exists gives 201 and does not insert a second
            // row.
            var duplicate = await Json(signedIn.PostAsJsonAsync("/SelfService/CreateNewAccount", new { AccountNo = "RULEACC", AccountHolderName = "T Mokoena" }));
            Assert.Equal(201, duplicate.GetProperty("code").GetInt32());
            Assert.Equal(1, _app.Query(db => db.AccountDetails.Count(x => x.AccountNumber == "RULEACC")));
        }
    }
}
