/*
 * Reports whether security-related system configuration settings hold their recommended values, as
 * a set of health checks. Each Check in CheckList first stores the configuration path to read in
 * CheckWhatWasRun. ChekActions pairs each id with a boolean or string comparison, a recommended
 * value and the state to report on mismatch. RunCheck restores the original path from the
 * CheckKeys cache before each run. The chosen action then sets State and replaces CheckWhatWasRun
 * with a three-line report of key, recommended value and actual value.
 */
using System;
using System.Collections.Generic;
using Norrovia.Configuration;
using Norrovia.Core;
using Norrovia.Diagnostics.Health;
using Norrovia.Extensibility.AddIns;

namespace Norrovia.Health.Providers
{
    /// <summary>
    /// The provider keeps Check objects per instance and RunCheck mutates and returns them. Every
    /// caller of the same instance therefore sees the state and report text left by the most recent
    /// run of each check.
    /// </summary>
    [AddInName("Security settings")]
    [AddInIcon(Core.UI.Icons.KnownIcon.HealthScan)]
    [AddInUseParameterGrouping(true)]
    [AddInUseParameterOrdering(true)]
    public class SecuritySettingsHealthProvider : HealthProviderBase
    {
        /// <summary>
        /// Each key equals the Id of its Check. CheckWhatWasRun starts as the bare configuration
        /// path, and the first run overwrites it with report text. Ids are not contiguous; 13 has
        /// no entry.
        /// </summary>
        private readonly Dictionary<int, Check> CheckList = new Dictionary<int, Check>
        {
            {
                1,
                new Check
                {
                    Id = 1,
                    Description = "Antispam creates hidden input fields which are filled by bots " +
                       "(but not users)",
                    Name = "Antispam: Forms for Editors",
                    CheckWhatWasRun = "/Globalsettings/System/Security/FormAntiSpam"
                }
            },
            {
                2,
                new Check
                {
                    Id = 2,
                    Description = "Antispam creates hidden input fields which are filled by bots " + 
                        "(but not users)",
                    Name = "Antispam: Extranet",
                    CheckWhatWasRun = "/Globalsettings/System/Security/FormAntiSpamEnableForUserCreate"
                }
            },
            {
                3,
                new Check
                {
                    Id = 3,
                    Description = "Antispam extended checks limits the number of submits " +
                                  "per IP address, " +
                                  "and introduces a timespan which must pass between each submission",
                    Name = "Antispam: Disable extended checks",
                    CheckWhatWasRun = "/Globalsettings/System/Security/FormAntiSpamDisableExtended"
                }
            },
            {
                4,
                new Check
                {
                    Id = 4,
                    Description = "Norrovia contains built-in security measures against " +
                                  "SQL-injections – please do not disable",
                    Name = "SQL injection checks",
                    CheckWhatWasRun = "/Globalsettings/System/http/DisableSQLInjectionCheck"
                }
            },
            {
                5,
                new Check
                {
                    Id = 5,
                    Description = "If SQL injection checks are active, offending IPs will be banned",
                    Name = "Do not ban IPs",
                    CheckWhatWasRun = "/Globalsettings/System/Security/DoNotBanIps"
                }
            },
            {
                6,
                new Check
                {
                    Id = 6,
                    Description = "If enabled, this setting forces the system to throw .NET " +
                                  "exceptions on App-errors instead of rendering the Razor exception on " +
                                  "the page. This may be regarded as a security risk.",
                    Name = "Throw exception for modules",
                    CheckWhatWasRun = "/Globalsettings/Settings/Modules/ThrowExceptionOnOutputError"
                }
            },
            {
                7,
                new Check
                {
                    Id = 7,
                    Description = "If enabled, this forces the system to throw .NET exceptions instead " +
                                  "of rendering the Razor exception on the page. " +
                                  "This may be regarded as a security risk.",
                    Name = "Throw exception for templates",
                    CheckWhatWasRun = "/Globalsettings/Settings/Templates/ThrowExceptionOnOutputError"
                }
            },
            {
                8,
                new Check
                {
                    Id = 8,
                    Description = "When enabled, this forces the system to display a " +
                       "‘friendly error message’ instead of an exception",
                    Name = "Show friendly error message",
                    CheckWhatWasRun = "/Globalsettings/Settings/Templates/ShowFriendlyErrormessageOnOutputError"
                }
            },
            {
                9,
                new Check
                {
                    Id = 9,
                    Description = "Encrypt password for all users which are not allowed backend login",
                    Name = "Encrypt passwords (extranet)",
                    CheckWhatWasRun = "/Globalsettings/Modules/Extranet/EncryptPassword"
                }
            },
            {
                10,
                new Check
                {
                    Id = 10,
                    Description = "We recommend enforcing medium password complexity rules",
                    Name = "Password complexity (extranet)",
                    CheckWhatWasRun = "/Globalsettings/Modules/Extranet/PasswordSecurity"
                }
            },
            {
                11,
                new Check
                {
                    Id = 11,
                    Description = "Encrypt all new passwords created after the checkbox was checked ",
                    Name = "Encrypt new passwords (Administration)",
                    CheckWhatWasRun = "/Globalsettings/Modules/UserManagement/EncryptNewPasswords"
                }
            },
            {
                15,
                new Check
                {
                    Id = 15,
                    Description = "Enables password security for ",
                    Name = "Enable password security (Administration)",
                    CheckWhatWasRun = "/Globalsettings/Modules/Users/UseInAdministration"
                }
            },
            {
                12,
                new Check
                {
                    Id = 12,
                    Description = "Encrypts password for all backend users",
                    Name = "Encrypt passwords (Administration)",
                    CheckWhatWasRun = "/Globalsettings/Modules/Users/EncryptPassword"
                }
            },
            {
                14,
                new Check
                {
                    Id = 14,
                    Description = "We recommend enforcing medium password complexity rules",
                    Name = "Password complexity (Administration)",
                    CheckWhatWasRun = "/Globalsettings/Modules/Users/PasswordSecurity"
                }
            },
            {
                16,
                new Check
                {
                    Id = 16,
                    Description = "The hashing algorithm used to encrypt the password",
                    Name = "Hashing algorithm (Administration)",
                    CheckWhatWasRun = "/Globalsettings/Modules/Users/EncryptPasswordHash"
                }
            },
            {
                17,
                new Check
                {
                    Id = 17,
                    Description = "This shows the users password as plain text when editing a user - not recommended",
                    Name = "Show password if present (Administration)",
                    CheckWhatWasRun = "/Globalsettings/Modules/Users/ShowPasswordIfPresent"
                }
            }
        };

        /// <summary>
        /// Uses the same ids as CheckList, and the choice here decides how a mismatch is graded. Id
        /// 4 recommends false with Error, so a DisableSQLInjectionCheck setting of true reports
        /// Error. Id 3 also recommends false but reports only Warning. An id present in CheckList
        /// but absent here makes RunCheck throw when it invokes the action.
        /// </summary>
        private static readonly Dictionary<int, Action<Check>> ChekActions = new Dictionary<int, Action<Check>>
        {
            {
                1,
                check => ExecuteBooleanCheck(check, true, CheckState.Error)
            },
            {
                2,
                check => ExecuteBooleanCheck(check, true, CheckState.Warning)
            },
            {
                3,
                check => ExecuteBooleanCheck(check, false, CheckState.Warning)
            },
            {
                4,
                check => ExecuteBooleanCheck(check, false, CheckState.Error)
            },
            {
                5,
                check => ExecuteBooleanCheck(check, false, CheckState.Warning)
            },
            {
                6,
                check => ExecuteBooleanCheck(check, false, CheckState.Warning)
            },
            {
                7,
                check => ExecuteBooleanCheck(check, false, CheckState.Warning)
            },
            {
                8,
                check => ExecuteBooleanCheck(check, true, CheckState.Warning)
            },
            {
                9,
                check => ExecuteBooleanCheck(check, true, CheckState.Error)
            },
            {
                10,
                check => ExecuteCheck(check, "medium", CheckState.Warning)
            },
            {
                11,
                check => ExecuteBooleanCheck(check, true, CheckState.Error)
            },
            {
                12,
                check => ExecuteBooleanCheck(check, true, CheckState.Error)
            },
            {
                14,
                check => ExecuteCheck(check, "medium", CheckState.Warning)
            },
            {
                15,
                check => ExecuteBooleanCheck(check, true, CheckState.Error)
            },
            {
                16,
                check => ExecuteCheck(check, "SHA512", CheckState.Warning)
            },
            {
                17,
                check => ExecuteBooleanCheck(check, false, CheckState.Warning)
            }
        };

        /// <summary>
        /// Returns the stored instances themselves, so their State and CheckWhatWasRun are whatever
        /// the last RunCheck left on them.
        /// </summary>
        public override IEnumerable<Check> GetCheckList() => CheckList.Values;

        /// <summary>
        /// Holds each check's original configuration path, captured on its first run before the
        /// action rewrites CheckWhatWasRun into the report.
        /// </summary>
        private readonly Dictionary<int, string> CheckKeys = new Dictionary<int, string>();
       
        public override Check RunCheck(int checkId)
        {
            // The Dictionary indexer throws KeyNotFoundException for an id with no entry, such as
            // 13.
            Check check = CheckList[checkId];
            // On the first run CheckWhatWasRun still holds the bare path, so it is cached. On
            // later runs it starts with "Key: " and can no longer be used as a path.
            if (!CheckKeys.TryGetValue(checkId, out string key))
            {
                key = check.CheckWhatWasRun;
                CheckKeys[checkId] = key;
            }
            // Required before invoking the action. Without it, the second run of id 5 would read
            // the setting at "Key: /Globalsettings/System/Security/DoNotBanIps" plus the old
            // report lines, and the new report would wrap the old one.
            check.CheckWhatWasRun = key;
            // The action sets State and overwrites CheckWhatWasRun with the report that is
            // returned to the caller.
            ChekActions[checkId].Invoke(check);

            return check;
        }

        /// <summary>
        /// Handles string-valued settings with an ordinal, case-insensitive comparison. For id 16,
        /// a stored "sha512" equals "SHA512" and gives Success, while "SHA256" gives Warning.
        /// </summary>
        private static void ExecuteCheck(Check check, string recommendedValue, CheckState severityState)
        {
            // CheckWhatWasRun must hold the bare path here, which RunCheck guarantees by restoring
            // it first.
            string valueFromConfig = SystemConfiguration.Instance.GetValue(check.CheckWhatWasRun);

            // The literal recommended value is the receiver, so a null configuration value just
            // compares unequal and yields severityState. Its "Actual value: " line then ends
            // empty.
            if (recommendedValue.Equals(valueFromConfig, StringComparison.OrdinalIgnoreCase))
            {
                check.State = CheckState.Success;
            }
            else
            {
                check.State = severityState;
            }

            // The path must be read before this point, because this assignment replaces it. The
            // report puts key, recommended value and actual value on separate lines.
            check.CheckWhatWasRun = "Key: " + check.CheckWhatWasRun;
            check.CheckWhatWasRun += Environment.NewLine + "Recommended value: " + recommendedValue;
            check.CheckWhatWasRun += Environment.NewLine + "Actual value: " + valueFromConfig;
        }

        /// <summary>
        /// Handles boolean settings, and only an exact match gives Success. Id 1 recommends true
        /// with Error, so FormAntiSpam reading false reports Error.
        /// </summary>
        private static void ExecuteBooleanCheck(Check check, bool recommendedValue, CheckState severityState)
        {
            // Reads the setting at the restored path through the same singleton configuration that
            // ExecuteCheck uses.
            bool valueFromConfig = SystemConfiguration.Instance.GetBoolean(check.CheckWhatWasRun);

            if (recommendedValue == valueFromConfig)
            {
                check.State = CheckState.Success;
            }
            else
            {
                check.State = severityState;
            }

            check.CheckWhatWasRun = "Key: " + check.CheckWhatWasRun;
            // A bool interpolates as "True" or "False", so the report reads, for example,
            // "Recommended value: True" and "Actual value: False".
            check.CheckWhatWasRun += $"{Environment.NewLine}Recommended value: {recommendedValue}";
            check.CheckWhatWasRun += $"{Environment.NewLine}Actual value: {valueFromConfig}";
        }

    }
}
