using System;
using System.Configuration;

namespace ElnoDex
{
    /// <summary>
    /// Helper class to get or override connection string to database containing scheduled tasks.
    /// Overriding connection string is only for testing purposes.
    /// </summary>
    public static class ConnectionHelper
    {
        static string connectionStringOverride = null;

        public static void SetConnectionStringOverride(string connectionString)
        {
            connectionStringOverride = connectionString;
        }

        public static string GetConnectionString()
        {
            // A non-null override always wins over App.config; passing null restores the config
            // lookup.
            if (connectionStringOverride != null)
                return connectionStringOverride;

            // A missing entry throws at once instead of returning a null connection string.
            if (ConfigurationManager.ConnectionStrings["RenraroConn"] == null)
                throw new Exception("Connection string 'RenraroConn' not defined. Please define in App.Config");

            string value = ConfigurationManager.ConnectionStrings["RenraroConn"].ConnectionString;
            return value;
        }
    }
}
