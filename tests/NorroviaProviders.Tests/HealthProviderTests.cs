using System.Collections.Generic;
using Norrovia.Core;
using Norrovia.Diagnostics.Health;
using Norrovia.Health.Providers;
using Npgsql;
using Xunit;

namespace NorroviaProviders.Tests
{
    [Collection("norrovia-db")]
    public class HealthProviderTests
    {
        public HealthProviderTests()
        {
            NorroviaHost.Execute("TRUNCATE AccessUser, AccessUserAddress, EcomProducts");
            NorroviaHost.Execute("INSERT INTO AccessUser (AccessUserID) VALUES (7)");
            NorroviaHost.Execute("INSERT INTO AccessUserAddress VALUES (1, 7, 'Aarhus'), (2, 99, 'Nowhere')");
            NorroviaHost.Execute("INSERT INTO EcomProducts VALUES ('PROD1', 'LANG1', '', 'Shirt'), ('', 'LANG1', '', 'No id')");
        }

        [Fact]
        public void Runner_runs_the_user_management_checks_and_finds_addresses_of_missing_users()
        {
            var result = Runner.Provider(false, null, "UserManagementDataHealthProvider");

            Assert.True(result.ExitCode == 0, result.Output);
            Assert.Equal(
                "Check 1 Orphaned addresses: Error (1)\n  AccessUserAddress 2\n" +
                "Check 2 Non existing secondary users: Ok (0)\nCheck 3 Non existing users in consent table: Ok (0)\n", result.Output);
        }

        [Fact]
        public void Ecommerce_count_check_runs_on_postgresql_and_sql_server_only_checks_fail()
        {
            var provider = new EcommerceDataHealthProvider();

            var check = provider.RunCheck(1);

            Assert.Equal((CheckState.Error, 1), (check.State, check.Count));
            Assert.Throws<PostgresException>(() => provider.RunCheck(3));
        }

        [Fact]
        public void Runner_rates_the_security_settings_under_the_site_root()
        {
            var result = Runner.Provider(false, new Dictionary<string, string> { ["NORROVIA_ROOT"] = SystemInformation.MapPath("/") }, "SecuritySettingsHealthProvider");

            Assert.True(result.ExitCode == 0, result.Output);
            Assert.Contains("Check 1 Antispam: Forms for Editors: Success (0)\n", result.Output);
            Assert.Contains("Check 4 SQL injection checks: Error (0)\n", result.Output);
        }

        [Fact]
        public void Security_checks_rate_settings_against_recommended_values()
        {
            var provider = new SecuritySettingsHealthProvider();

            Assert.Equal(CheckState.Success, provider.RunCheck(1).State);
            Assert.Equal(CheckState.Error, provider.RunCheck(4).State);
            var hashCheck = provider.RunCheck(16);
            Assert.Equal(CheckState.Warning, hashCheck.State);
            Assert.Contains("Actual value: MD5", hashCheck.CheckWhatWasRun);
        }
    }
}
