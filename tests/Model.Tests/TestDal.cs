using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Pims;
using Pims.Api;
using Pims.Api.Queries;
using Pims.Dal;
using Pims.Dal.Admin;
using Renraro.Model;
using Renraro.Model.AuditLog;
using Renraro.Security;

namespace Model.Tests
{
    // In-memory data access for the tables this build has no PostgreSQL access for (users, groups,
    // permits, item queries). Members a test does not reach throw.

    public class TestUsers : IUsersDB
    {
        public List<(string id, string email)> ActiveAdUsers { get; } = new List<(string, string)>();
        public List<(string userId, bool isActive, string by)> SetActiveCalls { get; } = new List<(string, bool, string)>();
        public int ActiveUsersCount { get; set; }
        public int ActiveEditorsCount { get; set; }
        public List<(string email, List<string> languageEditors, List<string> languageReaders)> InsertedAdUsers { get; } = new List<(string, List<string>, List<string>)>();

        public void SetUserActive(string userId, bool isActive, string performedByUserId, AuditSource source, string location)
            => SetActiveCalls.Add((userId, isActive, performedByUserId));

        public UserExtended GetUser(string userId) => throw new NotSupportedException();
        public int GetActiveUsersCount() => ActiveUsersCount;
        public int GetActiveEditorsCount() => ActiveEditorsCount;
        public IEnumerable<User> GetAllUsers(UserActivity activity, bool includeServiceUsers) => throw new NotSupportedException();
        public IEnumerable<User> GetActiveUsersByEmail(string email) => throw new NotSupportedException();
        public List<User> GetAllRenraroUsersWithEmail(ActivityState activityState, FromADState fromADState) => throw new NotSupportedException();
        public UserExtended GetRenraroUserWithEmail(string email, ActivityState activityState, FromADState fromADState) => throw new NotSupportedException();
        public void PatchUser(UserPartial user, string performedByUserId, AuditSource source, string location) => throw new NotSupportedException();
        public void UpdateUser(UserExtended user, IPimsLicense license, string performedByUserId, AuditSource source, string location) => throw new NotSupportedException();
        public void InsertAdUser(IPimsLicense license, string email, string name, List<string> languageEditors, List<string> languageReaders, List<string> userGroups, bool nonLocalizableLanguageGroups, ISesInfo sesInfo, AuditSource source, string location)
            => InsertedAdUsers.Add((email, languageEditors, languageReaders));
        public void ConvertUserToADUser(User user) => throw new NotSupportedException();
    }

    public class TestLegacyUsers : ILegacyUsers
    {
        public TestUsers Users { get; set; }
        public List<UserPermitsDS.UserPermitsDataTable> Updates { get; } = new List<UserPermitsDS.UserPermitsDataTable>();

        public UserPermitsDS.UserPermitsDataTable GetPermitUsers(string userId, PermitType permitType, Guid permitId, int permitId2, bool onlyExisting)
            => new UserPermitsDS().UserPermits;

        public void UpdateUserPermits(UserPermitsDS.UserPermitsDataTable permits) => Updates.Add(permits);

        public DataTable GetAllActiveADUsers()
        {
            var table = new DataTable();
            table.Columns.Add("UserID", typeof(string));
            table.Columns.Add("Email", typeof(string));
            foreach (var (id, email) in Users.ActiveAdUsers)
                table.Rows.Add(id, email);
            return table;
        }

        public DataTable GetAllUserLanguages() => throw new NotSupportedException();
    }

    public class TestUserGroups : IUserGroupsDB
    {
        public Dictionary<string, UserGroupExtended> Groups { get; } = new Dictionary<string, UserGroupExtended>(StringComparer.OrdinalIgnoreCase);

        public UserGroupExtended GetGroup(string groupId) => Groups[groupId];
        public IEnumerable<UserGroup> GetAllGroups() => Groups.Values;
        public IEnumerable<UserGroup> GetAllGroups(UserActivity activity) => Groups.Values;
    }

    /// <summary>Answers item queries from its rows by the query's "id" clause.</summary>
    public class TestTable : ITable
    {
        public List<PRow> Rows { get; } = new List<PRow>();
        public List<Feature> Columns { get; } = new List<Feature>();
        public string ConnectionString { get; set; }
        public List<PRow> Saved { get; } = new List<PRow>();
        private int nextId = 1000;

        public PTable ExecuteQuery(PXmlQuery query, SecurityHandling securityHandling)
        {
            var ids = query.Query.Descendants("Clause").Where(c => (string)c.Attribute("id") == "id")
                .SelectMany(c => c.Attribute("value") != null ? new[] { (int)c.Attribute("value") } : c.Elements("Value").Select(v => (int)v)).ToList();
            var table = new PTable();
            table.Columns.AddRange(Columns);
            foreach (PRow row in Rows.Where(r => ids.Contains(r.ItemID)))
                table.AddRow(row);
            return table;
        }

        public PTable ExecuteQuery(PXmlQuery query) => ExecuteQuery(query, SecurityHandling.Secure);
        public PTable ExecuteQuery(PXmlQuery query, SecurityHandling securityHandling, IDbTransaction transaction) => ExecuteQuery(query, securityHandling);
        public IDBUtil DBU => dbu ??= new DBUtil(ConnectionString);
        private IDBUtil dbu;
        public void Update(PTable table, IDbTransaction transaction) => Update(table, out _, out _, transaction);

        public void Update(PTable table, out Pims.Dal.Update.ItemIdMap itemIdMap, out Pims.Dal.Stats.TableQueryStats stats, IDbTransaction transaction)
        {
            itemIdMap = new Pims.Dal.Update.ItemIdMap();
            stats = new Pims.Dal.Stats.TableQueryStats();
            foreach (PRow row in table.ChangedRows.ToList())
            {
                if (row.ItemID < 0)
                    itemIdMap[row.ItemID] = nextId++;
                Saved.Add(row);
            }
            table.AcceptChanges(itemIdMap);
        }
    }

    public class TestListSorting : IListSortingDb
    {
        public List<(ListSorting sorting, int parentId)> Orders { get; } = new List<(ListSorting, int)>();

        public void InsertOrUpdateItemOrder(ListSorting listSorting, int parentId, IDbTransaction transaction) => Orders.Add((listSorting, parentId));
    }
}
