/*
 * Checks the feature toggle API. An admin client signed in by cookie reads the feature list and
 * flips one flag, while an anonymous client is redirected to AccessDenied without the flag
 * changing.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using CynoTix.DatabaseEntity;
using CynoTix.Enums;
using Microsoft.AspNetCore.Mvc.Testing;

namespace CynoTix.Tests
{
    [Collection("App")]
    public class FeatureToggleTests
    {
        private readonly AppFactory _app;

        public FeatureToggleTests(AppFactory app)
        {
            _app = app;
        }

        // The ControlCenter page toggles from an admin's browser: seed an admin, sign in at SelfService/AdminLogin.
        private async Task<HttpClient> SignIn()
        {
            _app.Seed(db =>
            {
                // The admin is added only when absent, since the database outlives each test.
                if (!db.CustomerDetail.Any(c => c.Email == "features@admin.test"))
                    db.CustomerDetail.Add(new CustomerDetails { Email = "features@admin.test", OTP = "pass-word", UserRole = UserRole.Admin, Title = 1, FirstName = "Ada", LastName = "Admin", IsVerified = true, CreatedAt = DateTime.Now });
            });
            var client = _app.CreateClient();
            var answer = await client.PostAsJsonAsync("/SelfService/AdminLogin", new { Email = "features@admin.test", Password = "pass-word" });
            Assert.Equal(200, (await answer.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("code").GetInt32());
            return client;
        }

        [Fact]
        public async Task A8_GetSeedsDefaultsAndToggleSaves()
        {
            var client = await SignIn();
            var features = await client.GetFromJsonAsync<JsonElement>("/api/features/get");
            // Each entry has page and allowed, and faq is expected off before anything toggles it.
            Assert.Contains(features.EnumerateArray(), f => f.GetProperty("page").GetString() == "faq" && !f.GetProperty("allowed").GetBoolean());

            // Auto redirect is off, so the AccessDenied Location can be read from the refusal
            // itself.
            var anonymous = _app.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
            var refused = await anonymous.PostAsJsonAsync("/api/features/toggle", new { FeatureName = "faq", IsEnabled = true });
            Assert.Equal("/Home/AccessDenied", refused.Headers.Location.OriginalString);
            // The refused call must leave the stored flag false.
            Assert.False(_app.Query(db => db.FeatureToggles.Single(f => f.FeatureName == "faq").IsEnabled));

            var toggled = await client.PostAsJsonAsync("/api/features/toggle", new { FeatureName = "faq", IsEnabled = true });
            // The same request from the signed-in admin returns 200 and sets IsEnabled in the
            // FeatureToggles row.
            Assert.Equal(HttpStatusCode.OK, toggled.StatusCode);
            Assert.True(_app.Query(db => db.FeatureToggles.Single(f => f.FeatureName == "faq").IsEnabled));

            var unknown = await client.PostAsJsonAsync("/api/features/toggle", new { FeatureName = "nothing", IsEnabled = true });
            // A name with no stored toggle answers 404.
            Assert.Equal(HttpStatusCode.NotFound, unknown.StatusCode);
        }
    }
}
