/*
 * Exercises the mobile API against the shared database. Helpers seed a verified user with a linked
 * account, sign in through UserLogin and return a client carrying the ApiKey header and Bearer
 * token; others seed statement rows or build multipart forms. Most endpoints answer HTTP 200 with
 * the real outcome in a statusCode body field, which Json and Status unwrap. Key and token checks
 * and the PDF endpoint answer with plain HTTP statuses instead. Each test uses its own phone and
 * account numbers, since rows from other tests stay in the database.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using CynoTix.DatabaseEntity;
using CynoTix.Enums;
using CynoTix.RMSAPIS.CommonLogic;

namespace CynoTix.Tests
{
    /// <summary>
    /// The mobile API (src/RMSAPIS) called as the app does: ApiKey header plus a Bearer token got
    /// from api/Account/UserLogin.
    /// </summary>
    [Collection("App")]
    public class MobileApiTests
    {
        private readonly AppFactory _app;

        public MobileApiTests(AppFactory app)
        {
            _app = app;
        }

        /// <summary>
        /// The key defaults to CommonVariables.GlobalKey; without a token the client serves calls
        /// that need no sign-in, such as SendOTP, UserLogin and CreateIssue.
        /// </summary>
        private HttpClient Api(string token = null, string key = CommonVariables.GlobalKey)
        {
            var client = _app.CreateClient();
            client.DefaultRequestHeaders.Add("ApiKey", key);
            if (token != null)
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            return client;
        }

        private static async Task<JsonElement> Json(Task<HttpResponseMessage> request)
        {
            var response = await request;
            // Every call through here must be HTTP 200, so refusals reported as 401 or 404 are
            // read from the body, not the status line.
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return await response.Content.ReadFromJsonAsync<JsonElement>();
        }

        /// <summary>
        /// Reads the outcome code from the body; it can be 401 or 404 while the HTTP status is 200.
        /// </summary>
        private static int Status(JsonElement answer) => answer.GetProperty("statusCode").GetInt32();

        /// <summary>A verified user with an account (approved unless told), signed in through UserLogin.</summary>
        private async Task<HttpClient> SignIn(string phone, string account, AccountStatus status = AccountStatus.Approved)
        {
            _app.Seed(db =>
            {
                // The OTP is fixed at 4321 and the user is already verified, so the UserLogin
                // below accepts it at once.
                var user = new CustomerDetails { PhoneNumber = phone, OTP = "4321", IsVerified = true, FirstName = "Thabo", LastName = "Mokoena", Email = $"{phone}@example.com", DOB = "1980-01-01" };
                db.CustomerDetail.Add(user);
                // Linked through the User navigation, so one SaveChanges stores both rows and
                // fills in the link; status chooses approved or pending, and pending links are
                // refused by the account calls in later tests.
                db.AccountDetails.Add(new AccountDetails { AccountNumber = account, AccountHolderName = "Thabo Mokoena", IsActive = true, IsApproved = status, User = user });
            });
            var login = await Json(Api().PostAsJsonAsync("/api/Account/UserLogin", new { PhoneNumber = phone, OTP = "4321" }));
            // The access token from the login answer becomes the Bearer header of the returned
            // client.
            return Api(login.GetProperty("data").GetProperty("accessToken").GetString());
        }

        /// <summary>March 2025 statement: a levy of 100 + 15 VAT and a payment of 50 with no VAT, stored "NA" as the import does.</summary>
        private void SeedStatement(string account, long? easyPay = 9170200001234)
        {
            _app.Seed(db =>
            {
                // ConsolidatedBalance 150.00 is the amount the PayNowAction link is expected to
                // carry.
                db.Bdp92001s.Add(new Bdp92001 { AccountNo = account, BillMonth = "32025", Name = "MOKOENA T", ConsolidatedBalance = "150.00", UpdatedDate = new DateTime(2025, 4, 2) });
                db.Extrtran999s.Add(new Extrtran999 { AccountNumber = account, BillMonth = "32025", Yyyymm = "202503", TransactionDate = "20250310", TransactionType = "L", ServiceCode = "BW", TransactionReference = "NA", TransactionAmount = "100.00", VatAmount = "15.00" });
                db.Extrtran999s.Add(new Extrtran999 { AccountNumber = account, BillMonth = "32025", Yyyymm = "202503", TransactionDate = "20250315", TransactionType = "RB", ServiceCode = "NA", TransactionReference = "R77", TransactionAmount = "-50.00", VatAmount = "NA" });
                db.BP752s.Add(new BP752 { AccountNo = account, OwnerName = "THABO MOKOENA", PostalAddr1 = "12 Church Street", PostalCode = "0699" });
                // Null leaves the account without an EasyPay number, as the no-pay-link test
                // needs.
                if (easyPay != null)
                    db.CustomersEasyPays.Add(new CustomersEasyPay { AccountNo = account, EasypayNo = easyPay });
            });
        }

        /// <summary>
        /// Text parts are added in the order given, and the image part, if any, comes last with
        /// file name photo.png and type image/png.
        /// </summary>
        private static MultipartFormDataContent Form(string imageField, params (string Name, string Value)[] fields)
        {
            var form = new MultipartFormDataContent();
            foreach (var (name, value) in fields)
                form.Add(new StringContent(value), name);
            // Without an image field the form holds only the text parts.
            if (imageField == null)
                return form;
            // The file content is the ASCII text PNG-BYTES, so a saved image can be checked by
            // fetching it back as a string.
            var image = new ByteArrayContent(Encoding.ASCII.GetBytes("PNG-BYTES"));
            image.Headers.ContentType = new MediaTypeHeaderValue("image/png");
            form.Add(image, imageField, "photo.png");
            return form;
        }

        [Fact]
        public async Task M1_SendOtpRegisterLoginRefreshAndReportIssue()
        {
            var phone = "0710000001";
            var sent = await Json(Api().PostAsJsonAsync("/api/Account/SendOTP", new { PhoneNumber = phone, Email = "m1@example.com", OTPType = 0, DeviceId = "dev-1" }));
            Assert.True(sent.GetProperty("data").GetBoolean()); // texted through the SMS stand-in
            // SendOTP stores the code on the customer row, which is read back here.
            var otp = _app.Query(db => db.CustomerDetail.Single(c => c.PhoneNumber == phone).OTP);

            // Prefixing x makes a wrong OTP; the with expression on the anonymous object then
            // copies it with the right one.
            var register = new { PhoneNumber = phone, OTP = "x" + otp, IdNumber = "8001015009087", FirstName = "Lerato", LastName = "Dlamini", Email = "m1@example.com", IsTermAndCondChecked = true, DOB = "1980-01-01" };
            Assert.NotEqual(200, Status(await Json(Api().PostAsJsonAsync("/api/Account/UserRegistration", register))));
            Assert.Equal(200, Status(await Json(Api().PostAsJsonAsync("/api/Account/UserRegistration", register with { OTP = otp }))));
            _app.Seed(db =>
            {
                // An account and a meter reading are linked by hand after registration, so the
                // tokens below have readings to show.
                db.AccountDetails.Add(new AccountDetails { AccountNumber = "M1ACC", IsActive = true, IsApproved = AccountStatus.Approved, UserId = db.CustomerDetail.Single(c => c.PhoneNumber == phone).Id });
                db.MeterReadingRecord.Add(new MeterReadingRecord { AccountNumber = "M1ACC", MeterReference = "WM-101", MeterType = "W", MeterReading = "777", ReadingDate = "20250301", YYYYMM = "202503", BillMonth = "32025", UpdatedDate = DateTime.UtcNow });
            });

            Assert.NotEqual(200, Status(await Json(Api().PostAsJsonAsync("/api/Account/UserLogin", new { PhoneNumber = phone, OTP = "x" + otp }))));
            var login = (await Json(Api().PostAsJsonAsync("/api/Account/UserLogin", new { PhoneNumber = phone, OTP = otp }))).GetProperty("data");
            Assert.Equal("Lerato", login.GetProperty("firstName").GetString());
            Assert.NotEqual(200, Status(await Json(Api().PostAsJsonAsync("/api/Account/UserLogin", new { PhoneNumber = phone, OTP = otp })))); // an OTP signs in once
            Assert.NotEqual(200, Status(await Json(Api().PostAsJsonAsync("/api/Account/UserLogin", new { PhoneNumber = phone, OTP = "" }))));

            var refreshed = await Json(Api().PostAsJsonAsync("/api/Account/RefreshToken", new { Token = login.GetProperty("refreshToken").GetString() }));
            Assert.Equal(200, Status(refreshed));
            var access = refreshed.GetProperty("data").GetProperty("token").GetString();
            // A token from RefreshToken is accepted like the one from UserLogin: it opens the
            // profile, and the readings it returns match, as raw JSON, those read with the login
            // token.
            Assert.Equal(HttpStatusCode.OK, (await Api(access).GetAsync("/api/Profile/GetProfile")).StatusCode);
            var readings = (await Json(Api(login.GetProperty("accessToken").GetString()).GetAsync("/api/WaterMeters/GetWaterMetersList"))).GetProperty("data");
            Assert.Equal("777", readings[0].GetProperty("meterReading").GetString());
            Assert.Equal(readings.GetRawText(), (await Json(Api(access).GetAsync("/api/WaterMeters/GetWaterMetersList"))).GetProperty("data").GetRawText());
            // An access token sent as a refresh token is refused with 401 in the body.
            Assert.Equal(401, Status(await Json(Api().PostAsJsonAsync("/api/Account/RefreshToken", new { Token = access }))));

            var issue = Form(null, ("FirstName", "Sipho"), ("LastName", "Nkosi"), ("Email", "m1b@example.com"), ("Phonenumber", "0710000002"), ("Type", "Water"), ("Issue", "Burst pipe"), ("Details", "Corner of Main St"));
            // Reporting an issue needs only the ApiKey header: this client has no token.
            Assert.Equal(200, Status(await Json(Api().PostAsync("/api/Account/CreateIssue", issue))));
            Assert.True(_app.Query(db => db.Issues.Any(i => i.Details == "Corner of Main St")));
        }

        [Fact]
        public async Task M2_AccountsManager_ListHistoryStatementPdfPayNowAndAddAccount()
        {
            SeedStatement("M2ACC");
            var api = await SignIn("0720000001", "M2ACC");

            var list = await Json(api.GetAsync("/api/AccountsManager/GetAccountManger"));
            Assert.Equal("M2ACC", list.GetProperty("data")[0].GetProperty("accountNumber").GetString());
            var history = await Json(api.GetAsync("/api/AccountsManager/GetBillHistoryByAccNo?accountNumber=M2ACC"));
            // billMonth comes back as a JSON number here, while the dashboard gives it as a
            // string.
            Assert.Equal(32025, history.GetProperty("data")[0].GetProperty("billMonth").GetDouble());

            var statement = await Json(api.GetAsync("/api/AccountsManager/GetStatementData?accountNumber=M2ACC&billMonth=32025"));
            // Expected totals follow from the seeded rows. The current amount is the levy with
            // VAT, 100 + 15 = 115, and the total adds the payment of -50, giving 65.
            Assert.Equal(65m, statement.GetProperty("totalAmount").GetDecimal());
            Assert.Equal(115m, statement.GetProperty("currentAmount").GetDecimal());
            // Both seeded transactions appear, and the owner, address and EasyPay number come from
            // the BP752 and CustomersEasyPay rows.
            Assert.Equal(2, statement.GetProperty("extr999Data").GetArrayLength());
            Assert.Equal("THABO MOKOENA", statement.GetProperty("customerInfo").GetProperty("ownerName").GetString());
            Assert.Equal("12 Church Street", statement.GetProperty("address")[0].GetProperty("postAddress1").GetString());
            Assert.Equal(9170200001234, statement.GetProperty("easyPayNumer").GetProperty("easypayNo").GetInt64());
            // The QR code comes back as a PNG data URI.
            Assert.StartsWith("data:image/png;base64,", statement.GetProperty("qrCodeBase64").GetString());

            var pdf = await api.GetAsync("/api/AccountsManager/GenerateNewStatement?accountNumber=M2ACC&billMonth=32025");
            Assert.Equal("application/pdf", pdf.Content.Headers.ContentType.MediaType);
            // Latin-1 maps each byte to one character, so text written as plain bytes in the PDF
            // can be found with Contains.
            var text = Encoding.Latin1.GetString(await pdf.Content.ReadAsByteArrayAsync());
            Assert.Contains("M2ACC", text);
            Assert.Contains("BASIC WATER", text);
            Assert.Contains("PAYMENTS RECEIVED:R77", text);

            // The pay link carries the seeded EasyPay number and the consolidated balance 150.00
            // as its amount.
            var pay = await Json(api.GetAsync("/api/AccountsManager/PayNowAction?accountNumber=M2ACC&billMonth=32025"));
            Assert.Equal("https://www.easypay.co.za/ReA?b=9170200001234&a=150.00", pay.GetProperty("data").GetProperty("url").GetString());

            Assert.Equal(200, Status(await Json(api.PostAsJsonAsync("/api/AccountsManager/AddNewAccount", new { AccountNo = "M2NEW", AccountHolderName = "Thabo" }))));
            // AddNewAccount stores the link at once; the M5 test shows such a link stays
            // unapproved.
            Assert.True(_app.Query(db => db.AccountDetails.Any(a => a.AccountNumber == "M2NEW")));

            // Another customer's account answers unauthorised, also once linked but not yet approved.
            SeedStatement("M2OTHER");
            // The first pass tries an account never linked to this user. The second links it
            // first, but as the link is not approved, every call still answers 401.
            foreach (var linked in new[] { false, true })
            {
                if (linked)
                    Assert.Equal(200, Status(await Json(api.PostAsJsonAsync("/api/AccountsManager/AddNewAccount", new { AccountNo = "M2OTHER", AccountHolderName = "Thabo" }))));
                foreach (var call in new[] { "GetBillHistoryByAccNo?accountNumber=M2OTHER", "GetStatementData?accountNumber=M2OTHER&billMonth=32025", "GenerateNewStatement?accountNumber=M2OTHER&billMonth=32025", "PayNowAction?accountNumber=M2OTHER&billMonth=32025" })
                    Assert.Equal(401, Status(await Json(api.GetAsync("/api/AccountsManager/" + call))));
            }
        }

        [Fact]
        public async Task Statement_UnknownAccountOrNoEasyPay_NoContentAndNoPayLink()
        {
            SeedStatement("STNOEP", easyPay: null);
            var api = await SignIn("0720000002", "STNOEP");
            // NOSUCHACC is linked and approved but has no statement rows; STNOEP has statement
            // rows but no EasyPay number.
            _app.Seed(db => db.AccountDetails.Add(new AccountDetails { AccountNumber = "NOSUCHACC", IsActive = true, IsApproved = AccountStatus.Approved, UserId = db.CustomerDetail.Single(c => c.PhoneNumber == "0720000002").Id }));
            foreach (var account in new[] { "NOSUCHACC", "STNOEP" })
            {
                // Both cases give 204 for the PDF and the EasyPayNumberNotFound message instead of
                // a pay link.
                Assert.Equal(HttpStatusCode.NoContent, (await api.GetAsync($"/api/AccountsManager/GenerateNewStatement?accountNumber={account}&billMonth=32025")).StatusCode);
                var pay = await Json(api.GetAsync($"/api/AccountsManager/PayNowAction?accountNumber={account}&billMonth=32025"));
                Assert.Equal(CynoTix.Resource.ApplicationStrings.EasyPayNumberNotFound, pay.GetProperty("message").GetString());
            }
        }

        [Fact]
        public async Task M3_Dashboard()
        {
            SeedStatement("M3ACC");
            var api = await SignIn("0730000001", "M3ACC");
            var data = (await Json(api.GetAsync("/api/Dashboard/GetDashboardDetail"))).GetProperty("data");
            Assert.Equal("Thabo Mokoena", data.GetProperty("name").GetString());
            Assert.Equal("M3ACC", data.GetProperty("accountNo").GetString());
            // The seeded statement shows up among the recent statements, with its bill month as a
            // string.
            Assert.Equal("32025", data.GetProperty("recentStatements")[0].GetProperty("billMonth").GetString());
        }

        [Fact]
        public async Task M4_PaymentArrangements_CreateAndList()
        {
            SeedStatement("M4ACC");
            var api = await SignIn("0740000001", "M4ACC");
            var created = await Json(api.PostAsJsonAsync("/api/PaymentArrangement/CreatePaymentArrangment", new { AccountNo = "M4ACC", ArragementsAmount = "50", Duration = "3", Notes = "three months" }));
            // The arrangement link uses the arranged amount 50, not the balance, with the seeded
            // EasyPay number.
            Assert.Equal("https://www.easypay.co.za/ReA?b=9170200001234&a=50", created.GetProperty("data").GetProperty("url").GetString());
            var list = (await Json(api.GetAsync("/api/PaymentArrangement/GetPaymentArrangements"))).GetProperty("data");
            Assert.Equal("M4ACC", list.GetProperty("paymentArrangements")[0].GetProperty("accountNo").GetString());
            Assert.Equal("M4ACC", list.GetProperty("accountNumbers")[0].GetString());

            var other = await SignIn("0740000002", "M4PEND", AccountStatus.Pending);
            // The second user, whose only account is pending, may not create an arrangement for an
            // account that is not theirs, and their list answers 404.
            Assert.Equal(401, Status(await Json(other.PostAsJsonAsync("/api/PaymentArrangement/CreatePaymentArrangment", new { AccountNo = "M4ACC", ArragementsAmount = "50", Duration = "3", Notes = "not mine" }))));
            Assert.Equal(404, Status(await Json(other.GetAsync("/api/PaymentArrangement/GetPaymentArrangements"))));
        }

        [Fact]
        public async Task M5_Profile_ReadUpdateAndAccountDetails()
        {
            SeedStatement("M5ACC");
            var api = await SignIn("0750000001", "M5ACC");
            Assert.Equal("Thabo", (await Json(api.GetAsync("/api/Profile/GetProfile"))).GetProperty("data").GetProperty("firstName").GetString());
            var update = new { FirstName = "Thabiso", LastName = "Mokoena", Email = "t@example.com", PhoneNumber = "0750000001", Title = 1, DOB = "1981-02-03" };
            // UpdateProfile must store the new DOB, which is read back from the database.
            Assert.Equal(200, Status(await Json(api.PostAsJsonAsync("/api/Profile/UpdateProfile", update))));
            Assert.Equal("1981-02-03", _app.Query(db => db.CustomerDetail.Single(c => c.PhoneNumber == "0750000001").DOB));
            // Without accountNumber the call still succeeds.
            Assert.Equal(200, Status(await Json(api.GetAsync("/api/Profile/GetAccountDetails"))));
            Assert.Equal("M5ACC", (await Json(api.GetAsync("/api/Profile/GetAccountDetails?accountNumber=M5ACC"))).GetProperty("data").GetProperty("accountno").GetString());
            // M2ACC belongs to another test's user, or to no one, so this user gets 401.
            Assert.Equal(401, Status(await Json(api.GetAsync("/api/Profile/GetAccountDetails?accountNumber=M2ACC"))));
            SeedStatement("M5PEND");
            Assert.Equal(200, Status(await Json(api.PostAsJsonAsync("/api/AccountsManager/AddNewAccount", new { AccountNo = "M5PEND", AccountHolderName = "Thabo" }))));
            Assert.Equal(401, Status(await Json(api.GetAsync("/api/Profile/GetAccountDetails?accountNumber=M5PEND")))); // not approved yet
        }

        [Fact]
        public async Task M6_ProofOfPayment()
        {
            // No statement is seeded here; only the payment history row matters.
            var api = await SignIn("0760000001", "M6ACC");
            _app.Seed(db => db.EazyPayPaymentHistories.Add(new EasyPayPaymentHistory { AccountNumber = "M6ACC", Amount = "80.00", Reference = "POP1", EasyPayNumber = "9170200006666" }));
            // Proof of payment lists EasyPay history rows by the user's account number; the row is
            // seeded straight into the table.
            var data = (await Json(api.GetAsync("/api/ProofOfPayment/ProofOfPayment"))).GetProperty("data");
            Assert.Equal("POP1", data[0].GetProperty("reference").GetString());
        }

        [Fact]
        public async Task M7_Support_NewTicketWithImageListAndDetail()
        {
            var api = await SignIn("0770000001", "M7ACC");
            var ticket = Form("fileImage", ("Type", "Water"), ("Description", "Leak"), ("Details", "M7 details"));
            Assert.Equal(200, Status(await Json(api.PostAsync("/api/Support/NewTicket", ticket))));
            var issue = _app.Query(db => db.Issues.Single(i => i.Details == "M7 details"));
            Assert.StartsWith("/AppImages/", issue.ImagePath);
            // The image is served at its stored path by the app itself, with the bytes sent in the
            // form.
            Assert.Equal("PNG-BYTES", await _app.CreateClient().GetStringAsync(issue.ImagePath));

            var list = (await Json(api.GetAsync("/api/Support/GetSupportList"))).GetProperty("data");
            // Ticket ids are the issue Id behind the RMS-IN- prefix.
            Assert.Equal($"RMS-IN-{issue.Id}", list.GetProperty("supportLists")[0].GetProperty("ticketID").GetString());
            // reqType=true looks the id up among issues; the meter form test uses false with a
            // MeterForms id.
            Assert.Equal(200, Status(await Json(api.GetAsync($"/api/Support/GetTicketById?ticketId={issue.Id}&reqType=true"))));
            Assert.True((await Json(api.GetAsync("/api/Support/IssuesList"))).GetProperty("data").GetArrayLength() > 0);
            var other = await SignIn("0770000002", "M7OTHER");
            // Ownership is checked: another signed-in user is refused with 401 for the same
            // ticket.
            Assert.Equal(401, Status(await Json(other.GetAsync($"/api/Support/GetTicketById?ticketId={issue.Id}&reqType=true"))));

            // An image that cannot be saved fails the ticket instead of storing the error as its path.
            var folder = CommonVariables.ImagePath;
            // ImagePath is a static shared with the running app. Pointing it at a folder that does
            // not exist makes the save fail, and the finally restores it for the tests that
            // follow.
            CommonVariables.ImagePath = Path.Combine(folder, "missing");
            try
            {
                Assert.NotEqual(200, Status(await Json(api.PostAsync("/api/Support/NewTicket", Form("fileImage", ("Type", "Water"), ("Description", "Leak"), ("Details", "M7 no folder"))))));
            }
            finally
            {
                CommonVariables.ImagePath = folder;
            }
            // The failed ticket must leave no issue row behind.
            Assert.False(_app.Query(db => db.Issues.Any(i => i.Details == "M7 no folder")));
        }

        [Fact]
        public async Task M8_WaterMeters_ReadingsAccountsMetersAndMeterForm()
        {
            var api = await SignIn("0780000001", "M8ACC");
            _app.Seed(db => db.MeterReadingRecord.Add(new MeterReadingRecord { AccountNumber = "M8ACC", MeterReference = "WM-808", MeterType = "W", MeterReading = "1234", ReadingDate = "20250301", YYYYMM = "202503", BillMonth = "32025", UpdatedDate = DateTime.UtcNow }));

            // GetWaterMetering takes the bill month and lists the readings under waterDatam.
            var metering = (await Json(api.GetAsync("/api/WaterMeters/GetWaterMetering?billMonth=32025"))).GetProperty("data");
            Assert.Equal("WM-808", metering.GetProperty("waterDatam")[0].GetProperty("meterReference").GetString());
            var readings = (await Json(api.GetAsync("/api/WaterMeters/GetWaterMetersList"))).GetProperty("data");
            Assert.Equal("1234", readings[0].GetProperty("meterReading").GetString());
            Assert.Equal("M8ACC", (await Json(api.GetAsync("/api/WaterMeters/GetAccountNumbers"))).GetProperty("data")[0].GetString());
            Assert.Equal("WM-808", (await Json(api.GetAsync("/api/WaterMeters/GetMetersNumbers?accountNumber=M8ACC"))).GetProperty("data")[0].GetString());

            var form = Form("MeterImage", ("AccountNumber", "M8ACC"), ("Meter", "WM-808"), ("MeterType", "Water"), ("Readings", "1300"));
            Assert.Equal(200, Status(await Json(api.PostAsync("/api/WaterMeters/CreateMeterForm", form))));
            // CreateMeterForm stores the reading as text along with a path to the saved image.
            var row = _app.Query(db => db.MeterForms.Single(m => m.AccountNumber == "M8ACC"));
            Assert.Equal("1300", row.Readings);
            // The meter image is served back from its stored path as well.
            Assert.Equal("PNG-BYTES", await _app.CreateClient().GetStringAsync(row.MeterImagePath));
            Assert.Equal(200, Status(await Json(api.GetAsync($"/api/Support/GetTicketById?ticketId={row.Id}&reqType=false"))));

            // Another user: not the form, not the account's meters, and a pending link to the account shows no readings.
            var other = await SignIn("0780000002", "M8ACC", AccountStatus.Pending);
            Assert.Equal(401, Status(await Json(other.GetAsync($"/api/Support/GetTicketById?ticketId={row.Id}&reqType=false"))));
            Assert.Equal(401, Status(await Json(other.GetAsync("/api/WaterMeters/GetMetersNumbers?accountNumber=M8ACC"))));
            // With no approved account, the reading list answers 404.
            Assert.Equal(404, Status(await Json(other.GetAsync("/api/WaterMeters/GetWaterMetersList"))));
        }

        [Fact]
        public async Task Api_RefusesMissingTokenAndWrongApiKey()
        {
            var api = await SignIn("0790000001", "AUTHACC");
            Assert.Equal(HttpStatusCode.OK, (await api.GetAsync("/api/Dashboard/GetDashboardDetail")).StatusCode);
            // A missing token fails at the HTTP level with 401, not in a JSON body.
            Assert.Equal(HttpStatusCode.Unauthorized, (await Api().GetAsync("/api/Dashboard/GetDashboardDetail")).StatusCode);

            var token = api.DefaultRequestHeaders.Authorization.Parameter;
            // A valid token does not make up for a wrong ApiKey, and the refusal is plain text.
            var wrongKey = await Api(token, "wrong-key").GetAsync("/api/Dashboard/GetDashboardDetail");
            Assert.Equal(HttpStatusCode.Unauthorized, wrongKey.StatusCode);
            Assert.Equal("Invalid API key.", await wrongKey.Content.ReadAsStringAsync());
            // The key is checked even on UserLogin, which needs no token.
            Assert.Equal(HttpStatusCode.Unauthorized, (await Api(key: "wrong-key").PostAsJsonAsync("/api/Account/UserLogin", new { PhoneNumber = "0790000001", OTP = "4321" })).StatusCode);
        }
    }
}
