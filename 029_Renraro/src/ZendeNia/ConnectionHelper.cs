/*
 * Supplies connection string settings. An override set through SetConnectionStringOverride wins;
 * otherwise each call returns a new default RenraroConnectionStringSettings. Passing null to the
 * setter clears the override.
 */
using Renraro.Data;


namespace ZendeNia
{
    public static class ConnectionHelper {

        private static IRenraroConnectionStringSettings connectionStringOverride = null;

        public static void SetConnectionStringOverride(IRenraroConnectionStringSettings connectionString) {

            connectionStringOverride = connectionString;
        }

        public static IRenraroConnectionStringSettings GetConnectionString() {

            if(connectionStringOverride != null) {
                return connectionStringOverride;
            }

            return new RenraroConnectionStringSettings();
        }


    }


}
