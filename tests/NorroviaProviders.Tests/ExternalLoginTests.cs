using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Desktop.Tests;
using OpenIdServer;
using Xunit;

namespace NorroviaProviders.Tests
{
    public class ExternalLoginTests : IAsyncLifetime
    {
        private OpenIdStandInServer server;

        public async Task InitializeAsync()
        {
            server = new OpenIdStandInServer("norrovia-client", new[]
            {
                new OpenIdUser { UserName = "anna", Password = "secret", Name = "Anna Berg", Email = "anna@example.org", Phone = "+4512345678", Groups = new[] { "Sales", "Everyone" } }
            });
            await server.StartAsync();
        }

        public async Task DisposeAsync()
        {
            await server.DisposeAsync();
        }

        private (int ExitCode, string Output) Login(string password, string groupOption)
        {
            return MonoProbe.Run("NorroviaProviders.Probe", new Dictionary<string, string> { ["NORROVIA_ROOT"] = Path.GetTempPath(), ["NORROVIA_TRUSTED_CERT"] = server.Certificate.Thumbprint }, "login", server.Authority, "norrovia-client", "client-secret", "anna", password, groupOption, "groups");
        }

        [Fact]
        public void OpenId_sign_in_maps_the_users_claims_and_groups()
        {
            var result = Login("secret", "CAssignAccountToOktaGroups");

            Assert.True(result.ExitCode == 0, result.Output);
            Assert.Contains("CHALLENGE 302 " + server.Authority + "v1/authorize", result.Output);
            Assert.Contains("CALLBACK 302 /Default.aspx?ID=1", result.Output);
            Assert.Contains("SUCCESS True", result.Output);
            Assert.Contains("USER anna KEY anna EMAIL anna@example.org PHONE +4512345678", result.Output);
            Assert.Contains("GROUPS Sales<Okta" + Environment.NewLine, result.Output);
        }

        [Fact]
        public void Runner_login_request_redirects_to_the_identity_servers_authorize_endpoint()
        {
            var result = Runner.Provider(true, new Dictionary<string, string> { ["NORROVIA_ROOT"] = Path.GetTempPath(), ["NORROVIA_TRUSTED_CERT"] = server.Certificate.Thumbprint },
                "LoginProvider", "AuthorizationServer=" + server.Authority, "ClientID=norrovia-client", "ClientSecret=client-secret");

            Assert.True(result.ExitCode == 0, result.Output);
            Assert.StartsWith("Login: 302 " + server.Authority + "v1/authorize?client_id=norrovia-client&redirect_uri=http%3A%2F%2Flocalhost&response_type=code%20id_token", result.Output);
        }

        [Fact]
        public void Failed_sign_in_reports_the_servers_reason_and_assigns_no_groups()
        {
            var result = Login("wrong", "CAssignAccountToOktaGroups");

            Assert.True(result.ExitCode == 0, result.Output);
            Assert.Contains("SUCCESS False", result.Output);
            Assert.Contains("ERROR The user name or password is wrong.", result.Output);
            Assert.Contains("GROUPS " + Environment.NewLine, result.Output);
        }

        [Fact]
        public void Groups_are_ignored_unless_the_group_option_says_so()
        {
            var result = Login("secret", "ACreateAccountWithPage");

            Assert.Contains("SUCCESS True", result.Output);
            Assert.Contains("GROUPS " + Environment.NewLine, result.Output);
        }
    }
}
