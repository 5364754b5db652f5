using System;
using Npgsql;

namespace Pims
{
    /// <summary>
    /// A session on the Renraro database. Connect opens the database and checks the installed
    /// license: a session is only had with a valid license.
    /// </summary>
    public partial class SesInfo : ISesInfo
    {
        public string ConnectionString { get; private set; }

        public Dal.DAL DAL { get; private set; }

        /// <summary>The user the session acts for (null for the service itself).</summary>
        public string UserId { get; private set; }

        /// <summary>Throws PLicenseException when no valid license is installed.</summary>
        public void Connect(string connectionString, string userId = null)
        {
            using (var connection = new NpgsqlConnection(connectionString))
            {
                connection.Open();
                validateLicense(connection);
            }

            ConnectionString = connectionString;
            UserId = userId;
            DAL = new Dal.DAL(connectionString);
            Cache = Renraro.Api.Cache.Load(connectionString);
        }

        /// <summary>
        /// The license is kept in Metadata.License. No license, or one that cannot be verified, is
        /// refused.
        /// </summary>
        static void validateLicense(NpgsqlConnection connection)
        {
            using var command = new NpgsqlCommand("SELECT License FROM Metadata", connection);
            var license = command.ExecuteScalar() as string;

            if (string.IsNullOrWhiteSpace(license))
            {
                throw new PLicenseException($"No license is installed in database '{connection.Database}'.");
            }

            throw new PLicenseException($"The license installed in database '{connection.Database}' could not be verified.");
        }
    }
}
