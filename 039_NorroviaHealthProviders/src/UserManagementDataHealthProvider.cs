/*
 * Detects user-related rows whose user id points to no existing row in AccessUser, as health
 * checks. RunCheck looks up the Check by id and invokes the matching static method. That method
 * builds a SQL query selecting the offending ids and forwards it, with the id column and table
 * name, to EcommerceDataHealthProvider.RunDatabaseCheck, which sets the outcome on the shared
 * Check instance.
 */
using System;
using System.Collections.Generic;
using Norrovia.Diagnostics.Health;
using Norrovia.Extensibility.AddIns;
using Norrovia.Data;
using Norrovia.Core.UI.Icons;
using Norrovia.Health.Providers;

namespace Norrovia.Health.Providers
{
    [AddInName("User management")]
    [AddInIcon(KnownIcon.HealthScan)]
    [AddInUseParameterGrouping(true)]
    [AddInUseParameterOrdering(true)]
    public class UserManagementDataHealthProvider : HealthProviderBase
    {
        /// <summary>
        /// These Check objects carry no CheckWhatWasRun here. RunCheck returns the same instances
        /// after the database check has mutated them.
        /// </summary>
        private readonly Dictionary<int, Check> ChekList = new Dictionary<int, Check>
        {
            {
                1,
                new Check
                {
                    Id = 1,
                    Name = "Orphaned addresses",
                    Description = "User addresses where the user id references a non-existent user",
                }
            },
            {
                2,
                new Check
                {
                    Id = 2,
                    Name = "Non existing secondary users",
                    Description = "Secondary users where the user id or the secondary user id references a non-existent user",
                }
            },
            {
                3,
                new Check
                {
                    Id = 3,
                    Name = "Non existing users in consent table",
                    Description = "Consents where the user id references a non-existent user",
                }
            }
        };

        /// <summary>
        /// Method groups become the Action&lt;Check&gt; values. The keys must match ChekList, or
        /// RunCheck throws when invoking.
        /// </summary>
        private static readonly Dictionary<int, Action<Check>> ChekActions = new Dictionary<int, Action<Check>>
        {
            {
                1,
                Check1_OrphanedAddresses
            },
            {
                2,
                Check2_NonExistingSecondaryUsers
            },
            {
                3,
                Check3_DataProcessingConsentReferenceToNonExistingUsers
            }
        };

        /// <summary>
        /// Forwards unchanged, so the outcome of each check is whatever EcommerceDataHealthProvider
        /// sets on it.
        /// </summary>
        private static void RunDatabaseCheck(Check check, CommandBuilder commandBuilder, bool countErrors)
        {
            EcommerceDataHealthProvider.RunDatabaseCheck(check, commandBuilder, countErrors);
        }

        /// <summary>
        /// The checks here pass the selected id column as key1, leave key2 and key3 empty and pass
        /// the table name as objectType.
        /// </summary>
        private static void RunDatabaseCheck(Check check, CommandBuilder commandBuilder, string key1, string key2, string key3, string objectType)
        {
            EcommerceDataHealthProvider.RunDatabaseCheck(check, commandBuilder, key1, key2, key3, objectType);
        }

        public override IEnumerable<Check> GetCheckList() => ChekList.Values;

        public override Check RunCheck(int checkId)
        {
            // Throws KeyNotFoundException for an id other than 1, 2 or 3.
            Check check = ChekList[checkId];
            ChekActions[checkId].Invoke(check);

            return check;
        }


        /// <summary>
        /// Find user addresses for users that does not exist.
        /// </summary>
        private static void Check1_OrphanedAddresses(Check check)
        {
            // Under SQL NOT IN semantics, a row whose AccessUserAddressUserId is NULL evaluates to
            // unknown and is not returned. Only addresses naming a non-null, non-existent user are
            // found.
            CommandBuilder commandBuilder = CommandBuilder.Create(@"SELECT AccessUserAddressId FROM AccessUserAddress WHERE AccessUserAddressUserId NOT IN (SELECT AccessUserId FROM AccessUser)");
            RunDatabaseCheck(check, commandBuilder, "AccessUserAddressId", "", "", "AccessUserAddress");
        }

        /// <summary>
        /// Find secondary users relations for users that does not exist.
        /// </summary>
        private static void Check2_NonExistingSecondaryUsers(Check check)
        {
            // Because of the OR, a relation is reported when either end is missing. A row with
            // both ends missing is still returned once.
            CommandBuilder commandBuilder = CommandBuilder.Create(@"
                SELECT AccessUserSecondaryRelationAutoId FROM AccessUserSecondaryRelation WHERE
                AccessUserSecondaryRelationSecondaryUserId NOT IN(SELECT AccessUserId FROM AccessUser) OR
                AccessUserSecondaryRelationUserId NOT IN(SELECT AccessUserId FROM AccessUser)");
            RunDatabaseCheck(check, commandBuilder, "AccessUserSecondaryRelationAutoId", "", "", "AccessUserSecondaryRelation");
        }

        /// <summary>
        /// Find consent registrations for users that does not exist.
        /// </summary>
        private static void Check3_DataProcessingConsentReferenceToNonExistingUsers(Check check)
        {
            // Only consents with subject type 'User' are checked against AccessUser. The selected
            // column is the subject id, not a row id, so a missing user with three consents yields
            // that id three times.
            CommandBuilder commandBuilder = CommandBuilder.Create(@"
                SELECT ConsentSubjectId FROM DataProcessingConsent WHERE
                ConsentSubjectType = 'User' AND
                ConsentSubjectId NOT IN (SELECT AccessUserId FROM AccessUser)");
            RunDatabaseCheck(check, commandBuilder, "ConsentSubjectId", "", "", "DataProcessingConsent");
        }
    }
}
