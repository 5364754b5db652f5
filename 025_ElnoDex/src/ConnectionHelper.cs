using Renraro.Data;

namespace ElnoDex
{
    /// <summary>
    /// Lets a caller replace the default connection settings for every later lookup in the process.
    /// </summary>
    public static class ConnectionHelper
    {
        private static IRenraroConnectionStringSettings connectionStringOverride;

        public static void SetConnectionStringOverride(IRenraroConnectionStringSettings connectionString)
        {
            connectionStringOverride = connectionString;
        }

        /// <summary>
        /// Gets the connection string settings, using the override when one is set
        /// </summary>
        /// <returns></returns>
        public static IRenraroConnectionStringSettings GetConnectionString()
        {
            // A new default settings object is built on every call while no override is set;
            // passing null clears the override.
            return connectionStringOverride ?? new RenraroConnectionStringSettings();
        }
    }
}
