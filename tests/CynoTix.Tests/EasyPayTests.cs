using System.Net;
using System.Net.Http.Json;
using System.Text.Json;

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

        private HttpClient Client(string key = "<API_KEY>")
        {
            var client = _app.CreateClient();
            client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", key);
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
            var body = new { MerchantId = "M1", TerminalId = "T1", Reference = "R1", EasyPayNumber = "917020000000123453", AccountNumber = "E2ACC", Amount = 48750, EchoData = "echo" };
            var response = await Client().PostAsJsonAsync("/api/EasyPayPaymentListener/paymentNotification", body);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("487.50", _app.Query(db => db.EazyPayPaymentHistories.Single(p => p.AccountNumber == "E2ACC").Amount));

            Assert.Equal(HttpStatusCode.BadRequest, (await Client().PostAsJsonAsync("/api/EasyPayPaymentListener/paymentNotification",
                new { TerminalId = "T1", AccountNumber = "E2ACC", Amount = 0 })).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await Client("wrong").PostAsJsonAsync("/api/EasyPayPaymentListener/paymentNotification", body)).StatusCode);
        }
    
        [Fact]
        public async Task E3_AuthorisationAndInfoRequest_CheckTheAccount()
        {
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
            var form = new MultipartFormDataContent { { new StringContent("123,x\n"), "file", "accounts.txt" } };
            var numbers = await (await _app.CreateClient().PostAsync("/api/EasyPayPaymentListener/GenerateEasyPayNumbers", form)).Content.ReadFromJsonAsync<JsonElement>();
            // 91702, the account padded to twelve digits, then the Luhn check digit 1
            Assert.Equal("917020000000001231", numbers.GetProperty("data")[0].GetProperty("easyPayNumber").GetString());

            var upload = new MultipartFormDataContent { { new StringContent("AccountNo EasyPay\nE4ACC 917020000000001234\n"), "file", "pairs.txt" } };
            Assert.Equal(HttpStatusCode.OK, (await _app.CreateClient().PostAsync("/api/EasyPayPaymentListener/Upload", upload)).StatusCode);
            Assert.Equal(917020000000001234L, _app.Query(db => db.CustomersEasyPays.Single(x => x.AccountNo == "E4ACC").EasypayNo));
        }
    }
}
