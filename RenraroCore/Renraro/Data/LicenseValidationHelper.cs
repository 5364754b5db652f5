using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Npgsql;
using Renraro.Lib.Http;
using Serilog;

namespace Renraro.Data
{
    /// <summary>
    /// Renews the installed license at the license server (address in RENRARO_LICENSE_RENEWAL_URL,
    /// this machine by default).
    /// </summary>
    public static class LicenseValidationHelper
    {
        public const string RenewalUrlEnvironmentVariable = "RENRARO_LICENSE_RENEWAL_URL";
        public const string DefaultRenewalUrl = "http://127.0.0.1:5099/license/renew";

        /// <summary>
        /// True when the server gave a renewed license, which is then stored. With no license
        /// installed there is nothing to renew.
        /// </summary>
        public static async Task<bool> RenewLicense(IRenraroConnectionStringSettings connectionString, CancellationToken cancellationToken, ILogger logger)
        {
            await using var connection = new NpgsqlConnection(connectionString.ConnectionString);
            await connection.OpenAsync(cancellationToken);

            string license;
            using (var command = new NpgsqlCommand("SELECT License FROM Metadata", connection))
            {
                license = await command.ExecuteScalarAsync(cancellationToken) as string;
            }

            if (string.IsNullOrWhiteSpace(license))
            {
                logger?.Warning("No license is installed, so there is none to renew.");
                return false;
            }

            var url = Environment.GetEnvironmentVariable(RenewalUrlEnvironmentVariable) is { Length: > 0 } fromEnvironment ? fromEnvironment : DefaultRenewalUrl;
            using var client = PHttpClientFactory.Instance.CreateClient(null);
            using var response = await client.PostAsync(url, new StringContent(license), cancellationToken);
            if (!response.IsSuccessStatusCode)
            {
                logger?.Warning($"The license server refused to renew the license ({(int)response.StatusCode}).");
                return false;
            }

            var renewed = await response.Content.ReadAsStringAsync(cancellationToken);
            using (var command = new NpgsqlCommand("UPDATE Metadata SET License = @license", connection))
            {
                command.Parameters.AddWithValue("license", renewed);
                await command.ExecuteNonQueryAsync(cancellationToken);
            }
            return true;
        }
    }
}
