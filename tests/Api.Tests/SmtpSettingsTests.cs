using System;
using System.Net.Http;
using System.Threading.Tasks;
using Pims;
using Pims.Dal;
using Renraro.ClientAPI.Models.Settings;
using Renraro.Model;
using Xunit;

namespace Api.Tests
{
    public class SmtpSettingsTests : IClassFixture<ApiFixture>
    {
        private readonly ApiFixture _api;

        public SmtpSettingsTests(ApiFixture api) => _api = api;

        /// <summary>
        /// Creating a connection needs a licensed session (its environments and user); the test
        /// stores one the way the create route builds it, then reads, chooses and deletes it over
        /// HTTP.
        /// </summary>
        [Fact]
        public async Task Smtp_connections_are_listed_chosen_and_deleted()
        {
            string token = _api.Token();
            Assert.Equal(403, (await _api.SendAsync(HttpMethod.Post, "settings/smtp", new { Name = "Mail", Host = "127.0.0.1" }, token)).Status);

            string info = SmtpConnectionStringParser.ToConnectionString(new SmtpConnectionString { Host = "127.0.0.1", Port = 2525, FromAddress = "pim@example.org", FromName = "PIM" });
            var id = Guid.NewGuid();
            new RemoteConnectionsDb(_api.Database.ConnectionString).Insert(new CRemoteConnection(id, Guid.NewGuid(), RemoteOrigin.Local, "Office mail", info, null, "tester", null, "tester", null));

            var listed = await _api.SendAsync(HttpMethod.Get, "settings/smtp", token: token);
            Assert.Equal("Office mail", (string)Assert.Single(listed.Body)["Name"]);
            Assert.Equal("PIM", (string)(await _api.SendAsync(HttpMethod.Get, $"settings/smtp/{id}", token: token)).Body["FromName"]);

            Assert.Equal(200, (await _api.SendAsync(HttpMethod.Put, "settings/smtp/notification", new { Id = id }, token)).Status);
            Assert.Equal(2525, (int)(await _api.SendAsync(HttpMethod.Get, "settings/smtp/notification", token: token)).Body["Port"]);
            Assert.Equal(200, (await _api.SendAsync(HttpMethod.Put, "settings/smtp/multi-factor-authentication", new { Id = id }, token)).Status);
            Assert.Equal(id, (Guid)(await _api.SendAsync(HttpMethod.Get, "settings/smtp/multi-factor-authentication", token: token)).Body["Id"]);
            Assert.Equal(403, (await _api.SendAsync(HttpMethod.Put, "settings/smtp/supplier-portal", new { Id = id }, token)).Status);

            Assert.Equal(200, (await _api.SendAsync(HttpMethod.Delete, $"settings/smtp/{id}", token: token)).Status);
            Assert.Empty((await _api.SendAsync(HttpMethod.Get, "settings/smtp", token: token)).Body);
        }
    }
}
