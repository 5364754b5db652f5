namespace Renraro.Data
{
    /// <summary>
    /// What the setup installs or upgrades: the database, its versions and the optional parts.
    /// </summary>
    public class DatabaseProperties
    {
        /// <summary>Version to upgrade from; empty means the version the database records.</summary>
        public string SourceVersion { get; set; } = "";

        /// <summary>Version to install or upgrade to; the latest by default.</summary>
        public string Version { get; set; } = Pims.APP.NamedVersion;

        public bool IncludeDemoData { get; set; }
        public string ServiceAccountPassword { get; set; }
        public string DatabaseName { get; set; }

        /// <summary>Connection to the server (without the database).</summary>
        public string ConnectionString { get; set; }

        public bool EnableUpdateLicenseTask { get; set; }
        public bool EnableRebuildDatabaseIndicesTask { get; set; }
        public bool EnableUpdateDatabaseStatisticsTask { get; set; }
        public string RecoveryModel { get; set; }
        public bool IsOnAzure { get; set; }
    }
}
