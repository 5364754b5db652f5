/*
 * Database metadata: schema version, minimum required version, system identity, license and
 * settings text, and binary storage settings.
 */
using System;
namespace Renraro.Model
{
	public class MetaData : IMetadata
	{
		public Version DatabaseVersion { get; set; }
		public Version MinimumRequiredVersion { get; set; }
		public Guid SystemIdentity { get; set; }
		public string License { get; set; }
		public string Settings { get; set; }
		public int BinaryStorage { get; set; }
		public string BinaryStorageServer { get; set; }
		public Guid? BinaryStorageAPIKey { get; set; }
		/// <summary>
		/// Version strings are parsed here, so a null or malformed databaseVersion makes the
		/// constructor throw; "1.2.3" becomes major 1, minor 2, build 3. A null
		/// minimumRequiredVersion is kept as null instead of being parsed.
		/// </summary>
		public MetaData(string databaseVersion, string minimumRequiredVersion, Guid systemIdentity, string license, string settings, int binaryStorage, string binaryStorageServer, Guid? binaryStorageAPIKey)
		{
			DatabaseVersion = new Version(databaseVersion);
			MinimumRequiredVersion = minimumRequiredVersion != null ? new Version(minimumRequiredVersion) : null;
			SystemIdentity = systemIdentity;
			License = license;
			Settings = settings;
			BinaryStorage = binaryStorage;
			BinaryStorageServer = binaryStorageServer;
			BinaryStorageAPIKey = binaryStorageAPIKey;
		}
	}
}
