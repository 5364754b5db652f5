using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace Api.Tests
{
    public class SettingsTests : IClassFixture<ApiFixture>
    {
        private readonly ApiFixture _api;

        public SettingsTests(ApiFixture api) => _api = api;

        [Fact]
        public async Task Password_requirements_are_saved_and_read()
        {
            string token = _api.Token();
            var saved = await _api.SendAsync(HttpMethod.Post, "settings/password-requirements",
                new { PasswordMinLength = 12, RequireNumbers = true, PasswordExpiryEnabled = true, PasswordExpiryAfterDays = 90 }, token);
            Assert.Equal(200, saved.Status);

            var read = await _api.SendAsync(HttpMethod.Get, "settings/password-requirements", token: token);
            Assert.Equal(200, read.Status);
            Assert.Equal(12, (int)read.Body["PasswordMinLength"]);
            Assert.True((bool)read.Body["RequireNumbers"]);
            Assert.Equal(90, (int)read.Body["PasswordExpiryAfterDays"]);
        }

        [Fact]
        public async Task Password_requirements_that_break_the_rules_are_not_saved()
        {
            var saved = await _api.SendAsync(HttpMethod.Post, "settings/password-requirements", new { PasswordMinLength = -1 }, _api.Token());
            Assert.Equal(400, saved.Status);
        }
    }
}
