using System.Linq;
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
        public void User_management_check_finds_addresses_of_missing_users()
        {
            var provider = new UserManagementDataHealthProvider();

            var check = provider.RunCheck(1);

            Assert.Equal(3, provider.GetCheckList().Count());
            Assert.Equal(CheckState.Error, check.State);
            var detail = Assert.Single(check.CheckDetails);
            Assert.Equal(("AccessUserAddress", "2"), (detail.ObjectType, detail.Value));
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
