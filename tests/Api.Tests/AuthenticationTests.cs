using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace Api.Tests
{
    public class AuthenticationTests : IClassFixture<ApiFixture>
    {
        private readonly ApiFixture _api;

        public AuthenticationTests(ApiFixture api) => _api = api;

        [Fact]
        public async Task A_request_without_a_valid_token_is_refused()
        {
            Assert.Equal(401, (await _api.SendAsync(HttpMethod.Get, "settings/password-requirements")).Status);
            Assert.Equal(401, (await _api.SendAsync(HttpMethod.Get, "settings/password-requirements", token: _api.Token(secret: "another-secret-0123456789abcdef0123456789"))).Status);
            // Saving the rules is for administrators only.
            Assert.Equal(401, (await _api.SendAsync(HttpMethod.Post, "settings/password-requirements", new { PasswordMinLength = 8 }, _api.Token(isAdmin: false))).Status);
        }
    }
}
