using System.ComponentModel.DataAnnotations;
using CommandLine;

namespace Renraro.DbInstaller.CommandLine
{
    /// <summary>
    /// Options bound by CommandLineParser. Server and Database are always required. The two SetName
    /// groups make the logins exclusive: give either -i or both -u and -p. Mixing options from both
    /// groups fails parsing. With -i, the user name and password are not read.
    /// </summary>
    internal class CommandlineOptions
    {
        /// <summary>
        /// Database server name or IP.
        /// </summary>
        [Option('s', "Server", Required = true, HelpText = "Database server name or IP address.")]
        public string DatabaseServer { get; set; }

        /// <summary>
        /// Database name.
        /// </summary>
        [Option('d', "Database", Required = true, HelpText = "Name of the database to upgrade or install.")]
        public string DatabaseName { get; set; }

        /// <summary>
        /// Use Integrated Security
        /// </summary>
        [Option('i', "IntegratedSecurity", SetName = "IntegratedAutentication", Required = true, HelpText = "Use Windows Integrated credentials for authentication to the database server.", Default = false)]
        public bool UseIntegratedSecurity { get; set; }

        /// <summary>
        /// Database user name.
        /// Not used, IntegratedSecurity is true
        /// </summary>
        [Option('u', "UserName", SetName = "SqlUserAuthentication", Required = true, HelpText = "User Name to the database server.")]
        public string DatabaseUserName { get; set; }

        /// <summary>
        /// Database Password.
        /// Not used, IntegratedSecurity is true
        /// </summary>
        [Option('p', "Password", SetName = "SqlUserAuthentication", Required = true, HelpText = "Password to the database server.")]
        public string DatabasePassword { get; set; }

        /// <summary>
        /// Parsed from the enum names in any case. The chosen name becomes the connection string's
        /// Encrypt value. Optional is used when -e is omitted.
        /// </summary>
        [Option('e', "Encrypt", Required = false, HelpText = "Encryption behavior of the communication between the server and the client.", Default = EncryptionOption.Optional)]
        public EncryptionOption Encrypt { get; set; }

        /// <summary>
        /// Written into the connection string as "True" or "False". It is false unless -c is given.
        /// </summary>
        [Option('c', "TrustServerCertificate", Required = false, HelpText = "Trust the server TLS certificate.", Default = false)]
        public bool TrustServerCertificate { get; internal set; }

        /// <summary>
        /// When -m is omitted, an existing database is upgraded. An empty FromVersion or ToVersion
        /// keeps the setup defaults.
        /// </summary>
        [Option('m', "Mode", Required = false, HelpText = "Indicating if a new database should be installed or an existing should be upgraded.", Default = InstallerMode.Upgrade)]
        public InstallerMode InstallerMode { get; set; }

        /// <summary>
        /// Renraro Service Account Password.
        /// </summary>
        [Option("ServiceAccountPassword", Required = false, HelpText = "Password to use for the Renraro Service Account user.")]
        public string ServiceAccountPassword { get; set; }
        /// <summary>
        /// Database recovery model.
        /// </summary>
        [Option("RecoveryModel", Required = false, HelpText = "Set the Recovery Model: Simple, Full or BulkLogged. If not defined, the Recovery Model is Full.", Default = DatabaseRecoveryModel.Full)]
        public DatabaseRecoveryModel RecoveryModel { get; set; }
        /// <summary>
        /// Source Database version. Set to defined value, or empty (=current version), if not defined.
        /// </summary>
        [Option("FromVersion", Required = false, HelpText = "Set the Renraro version to upgrade from. If not defined, the current version is used.")]
        public string FromVersion { get; set; } = "";

        /// <summary>
        /// Destination Database version. Set to defined value, or empty (=latest version), if not defined.
        /// </summary>
        [Option("ToVersion", Required = false, HelpText = "Set the Renraro version to upgrade or install. If not defined, the latest version is used.")]
        public string ToVersion { get; set; } = "";
        /// <summary>
        /// Flag indicating if Demo Data is included to the new database (Install).
        /// </summary>
        [Option("IncludeDemoData", Required = false, HelpText = "Include Demo Data to a new database.", Default = false)]
        public bool IncludeDemoData { get; set; }

        /// <summary>
        /// Flag indicating if we should create the 'Update license task.
        /// </summary>
        [Option("SkipUpdateLicenseTask", Required = false, Default = false, HelpText = "Do not create a 'Update license task'.")]
        public bool DoNotCreateUpdateLicenseTask { get; set; }

        /// <summary>
        /// Flag indicating if we should create the 'Rebuild indices task.
        /// </summary>
        [Option("SkipRebuildIndicesTask", Required = false, Default = false, HelpText = "Do not create a 'Rebuild indices task'.")]
        public bool DoNotCreateRebuildDatabaseIndicesTask { get; set; }

        /// <summary>
        /// Flag indicating if we should create the 'Update statistics task.
        /// </summary>
        [Option("SkipUpdateStatisticsTask", Required = false, Default = false, HelpText = "Do not create a 'Update statistics task'.")]
        public bool DoNotCreateUpdateDatabaseStatisticsTask { get; set; }
    }
}
