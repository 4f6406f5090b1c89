using System.Net;
using System.Net.Http.Json;
using System.Text.Json;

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

        [Fact]
        public async Task A8_GetSeedsDefaultsAndToggleSaves()
        {
            var client = _app.CreateClient();
            var features = await client.GetFromJsonAsync<JsonElement>("/api/features/get");
            Assert.Contains(features.EnumerateArray(), f => f.GetProperty("page").GetString() == "faq" && !f.GetProperty("allowed").GetBoolean());

            var toggled = await client.PostAsJsonAsync("/api/features/toggle", new { FeatureName = "faq", IsEnabled = true });
            Assert.Equal(HttpStatusCode.OK, toggled.StatusCode);
            Assert.True(_app.Query(db => db.FeatureToggles.Single(f => f.FeatureName == "faq").IsEnabled));

            var unknown = await client.PostAsJsonAsync("/api/features/toggle", new { FeatureName = "nothing", IsEnabled = true });
            Assert.Equal(HttpStatusCode.NotFound, unknown.StatusCode);
        }
    }
}
