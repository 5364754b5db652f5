using System;

namespace Renraro.Data
{
    /// <summary>
    /// The configured Renraro database: the connection string in the environment variable
    /// RENRARO_CONN, else the local default database "renraro".
    /// </summary>
    public class RenraroConnectionStringSettings : IRenraroConnectionStringSettings
    {
        public const string EnvironmentVariable = "RENRARO_CONN";
        public const string DefaultConnectionString = "Host=localhost;Username=postgres;Password=postgres;Database=renraro";

        public RenraroConnectionStringSettings()
            : this(Environment.GetEnvironmentVariable(EnvironmentVariable) is { Length: > 0 } fromEnvironment ? fromEnvironment : DefaultConnectionString)
        {
        }

        public RenraroConnectionStringSettings(string connectionString)
        {
            ConnectionString = connectionString;
            RenraroConnectionParameters = new RenraroConnectionParameters(connectionString);
        }

        public string ConnectionString { get; }

        public string RenraroConnectionString => ConnectionString;

        public RenraroConnectionParameters RenraroConnectionParameters { get; }
    }
}
