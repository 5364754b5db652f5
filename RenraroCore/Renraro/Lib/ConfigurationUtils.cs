using System;
using System.Configuration;

namespace Renraro.Lib
{
    /// <summary>Reads the host's configuration.</summary>
    public static class ConfigurationUtils
    {
        /// <summary>
        /// The named connection string of the web host's configuration; the environment variable
        /// RENRARO_CONNECTIONSTRING_{NAME} (upper case) gives it where the host has no configuration
        /// file. Null when neither has it.
        /// </summary>
        public static ConnectionStringSettings TryGetWebConnectionString(string name)
        {
            ConnectionStringSettings configured = ConfigurationManager.ConnectionStrings[name];
            if (configured != null)
            {
                return configured;
            }
            string fromEnvironment = Environment.GetEnvironmentVariable("RENRARO_CONNECTIONSTRING_" + name.ToUpperInvariant());
            return string.IsNullOrWhiteSpace(fromEnvironment) ? null : new ConnectionStringSettings(name, fromEnvironment);
        }
    }
}
