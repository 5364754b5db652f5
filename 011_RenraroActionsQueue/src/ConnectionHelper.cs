/*
 * Supplies connection-string settings. It returns the instance set through SetOverrideForTest when
 * there is one, and otherwise a new RenraroConnectionStringSettings on every call.
 */
using Renraro.Data;

namespace Renraro.ActionsQueue
{
    public static class ConnectionHelper
    {
        private static IRenraroConnectionStringSettings connectionStringOverrideForTest;

        /// <summary>
        /// Passing null clears the override. The field is static and unsynchronized, so an override
        /// affects all callers in the process.
        /// </summary>
        public static void SetOverrideForTest(
            IRenraroConnectionStringSettings connectionStringSettings)
        {
            connectionStringOverrideForTest = connectionStringSettings;
        }

        public static IRenraroConnectionStringSettings
            GetConnectionString()
        {
            if (connectionStringOverrideForTest != null)
            {
                return connectionStringOverrideForTest;
            }

            return new RenraroConnectionStringSettings();
        }
    }
}
