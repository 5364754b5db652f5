/*
 * Parses the command line into CommandlineOptions and then either installs a new database or
 * upgrades an existing one. Main sets up the parser, and both parse failures and any exception
 * that escapes Main end the process with exit code 1. Run links Ctrl+C to a single cancellation
 * token, which is shared by SqlDatabaseCreator and DBSetupBase. It also builds a connection string
 * and a DatabaseProperties object, stores them in a HybridDictionary of settings, and passes that
 * dictionary to APP and the setup. The chosen mode decides between MasterSetup and MasterUpgrade,
 * and progress is logged through a callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using CommandLine;
using Microsoft.Extensions.Logging;
using Renraro.Data;
using Renraro.Lib.Exceptions;
using Renraro.Logging;

namespace Pims.DBInstaller.CommandLine
{
    /// <summary>
    /// RenraroDB Commandline entry point.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Main program entry.
        /// </summary>
        /// <param name="args"></param>
        // ReSharper disable once UnusedMember.Global
        // ReSharper disable once MemberCanBePrivate.Global
        public static void Main(string[] args)
        {
            // Run executes inside this try, so exceptions from setup reach the catch below too,
            // which prints only the message.
            try
            {
                // Create the parser 
                var parser = new Parser(with =>
                {
                    with.HelpWriter = Console.Out;
                    with.CaseInsensitiveEnumValues = true;
                    // Option names match regardless of case, so --server and --Server are treated
                    // the same.
                    with.CaseSensitive = false;
                    with.EnableDashDash = true;
                    // An unknown argument fails the parse and ends in HandleParseError with exit
                    // code 1 instead of being ignored.
                    with.IgnoreUnknownArguments = false;
                    with.AutoHelp = true;
                    with.AutoVersion = true;
                });

                // Run is invoked only when parsing succeeds; otherwise HandleParseError receives
                // the errors.
                parser.ParseArguments<Renraro.DbInstaller.CommandLine.CommandlineOptions>(args)
                    .WithParsed(Run)
                    .WithNotParsed(HandleParseError);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Environment.Exit((int)ExitCode.Error);
            }
        }

        /// <summary>
        /// Handle command line error.
        /// </summary>
        private static void HandleParseError(IEnumerable<Error> enumerable)
        {
            // The errors are not inspected here, because the parser has already written help text
            // to Console.Out through HelpWriter.
            Environment.Exit((int)ExitCode.Error);
        }

        /// <summary>
        /// Run installer.
        /// </summary>
        /// <param name="options"></param>
        private static void Run(Renraro.DbInstaller.CommandLine.CommandlineOptions options)
        {
            ArgumentValidation.ThrowIfNull(options, nameof(options));

            using var cts = new CancellationTokenSource();
            Console.CancelKeyPress += (_, e) =>
            {
                // Setting Cancel keeps the process running so the setup can observe the cancelled
                // token instead of being killed.
                e.Cancel = true;
                cts.Cancel();
            };

            // When integrated security is chosen, the user name and password are ignored.
            var connectionString = options.UseIntegratedSecurity ? new ConString(options.DatabaseServer, true) : new ConString(options.DatabaseServer, options.DatabaseUserName, options.DatabasePassword);
            connectionString.ConnectTimeout = 90;
            // The enum member name (Optional, Mandatory or Strict) is passed as a string.
            connectionString.Encrypt = options.Encrypt.ToString();
            connectionString.TrustServerCertificate = options.TrustServerCertificate.ToString();

            var args = new HybridDictionary();

            var databaseProperties = new DatabaseProperties();

            // FromVersion and ToVersion default to empty, so DatabaseProperties keeps its own
            // values unless a version is given.
            if (!String.IsNullOrEmpty(options.FromVersion))
            {
                databaseProperties.SourceVersion = options.FromVersion;
            }

            if (!String.IsNullOrEmpty(options.ToVersion))
            {
                databaseProperties.Version = options.ToVersion;
            }

            databaseProperties.IncludeDemoData = options.IncludeDemoData;
            databaseProperties.ServiceAccountPassword = options.ServiceAccountPassword;
            databaseProperties.DatabaseName = options.DatabaseName;
            databaseProperties.ConnectionString = (string)connectionString;
            // The Skip flags are inverted, so passing --SkipUpdateLicenseTask sets
            // EnableUpdateLicenseTask to false.
            databaseProperties.EnableUpdateLicenseTask = !options.DoNotCreateUpdateLicenseTask;
            databaseProperties.EnableRebuildDatabaseIndicesTask = !options.DoNotCreateRebuildDatabaseIndicesTask;
            databaseProperties.EnableUpdateDatabaseStatisticsTask = !options.DoNotCreateUpdateDatabaseStatisticsTask;
            databaseProperties.RecoveryModel = options.RecoveryModel.ToString();

            args["DatabaseProperties"] = databaseProperties;
            // These trigger and view flags are always false for command-line runs.
            args["LoggingTriggersEnabled"] = false;
            args["BinaryLoggingTriggerEnabled"] = false;
            args["ItemTriggersEnabled"] = false;
            args["SpecsAllViewIsIndexed"] = false;

            var databaseCreator = new SqlDatabaseCreator(connectionString.ConnectionString, cts.Token);

            databaseProperties.IsOnAzure = databaseCreator.Info.IsOnAzure;

            var dbSetup = new DBSetupBase(args, cts.Token);

            var logger = LoggerFactory.Instance.CreateLogger<Program>();
            Action<string> trace2Installer = (string message) =>
            {
                logger.LogInformation(message);
            };

            // Without ToVersion this parses the Version that DatabaseProperties already holds; an
            // empty or malformed string throws, and Main exits with code 1.
            var version = new Version(databaseProperties.Version);
            // Install follows the setup path and returns, while every other mode falls through to
            // the upgrade.
            if (options.InstallerMode == Renraro.DbInstaller.CommandLine.InstallerMode.Install)
            {
                APP.GetNextSetupForm(args);
                dbSetup.MasterSetup(trace2Installer, version);
                logger.LogInformation("Database " + options.DatabaseName + " is created to version " + databaseProperties.Version);
                return;
            }

            APP.GetNextUpgradeForm(args);
            dbSetup.MasterUpgrade(trace2Installer, version);
            logger.LogInformation("Database " + options.DatabaseName + " is upgraded to version " + databaseProperties.Version);
        }


        /// <summary>
        /// Exit codes.
        /// </summary>
        private enum ExitCode
        {
            /// <summary>
            /// Each value is passed to Environment.Exit as the process exit code.
            /// </summary>
            Success = 0,
            Error = 1,
        }
    }
}
