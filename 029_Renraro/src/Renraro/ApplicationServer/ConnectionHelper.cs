/*
 * Returns connection string settings, preferring a process-wide override set through
 * SetConnectionStringOverride. Without one, each call builds new default
 * RenraroConnectionStringSettings, and setting null clears the override.
 */
using Renraro.Data;
using Renraro.Lib;

namespace Renraro.ApplicationServer
{
	public static class ConnectionHelper
	{
		static IRenraroConnectionStringSettings connectionStringOverride = null;

		public static void SetConnectionStringOverride(IRenraroConnectionStringSettings connectionString)
		{
			connectionStringOverride = connectionString;
		}

		public static IRenraroConnectionStringSettings GetConnectionString()
		{
			if (connectionStringOverride != null)
				return connectionStringOverride;

			return new RenraroConnectionStringSettings();
		}
	}
}
