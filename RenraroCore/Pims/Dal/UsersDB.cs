using System;
using System.Collections.Generic;
using System.Linq;
using Npgsql;
using Renraro.Model;
using Renraro.Model.AuditLog;
using Renraro.Security;

namespace Pims.Dal
{
    /// <summary>
    /// The Users table, as far as the client API's settings routes write it, and the users of the
    /// database with their languages (UserLanguages) and groups (UserGroupMembers).
    /// </summary>
    public class UsersDB : DalBase, IUsersDB
    {
        public UsersDB(string connectionString) : base(connectionString)
        {
        }

        /// <summary>Every active user must change the password at the next sign-in.</summary>
        public int SetChangePasswordRequiredForAllActiveUsers()
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("UPDATE Users SET ChangePasswordRequired = true WHERE IsActive", connection);
            return command.ExecuteNonQuery();
        }
            const string selectUsers = "SELECT u.UserId, u.Name, u.Email, u.IsActive, u.FromAD, u.AccessType, u.LastLogon, u.InterfaceLanguage, u.DataLanguage, u.Description, " +
            "u.HashedPassword, u.PasswordLastChanged, u.ChangePasswordRequired, u.PasswordNeverExpires, u.WindowsDomainUser, u.DefaultCompany, u.CanEditNonLocalizableFeatures, " +
            "u.SendEmailNotification, u.DateFormat, u.DefaultSection, u.DefaultSectionItem, u.DefaultSectionChannel FROM Users u";

        /// <summary>A user edits when one of its languages is editable or it may edit non-localizable features.</summary>
        const string isEditor = "(u.CanEditNonLocalizableFeatures OR EXISTS (SELECT 1 FROM UserLanguages l WHERE l.UserId = u.UserId AND l.CanEdit))";

        public int GetActiveUsersCount() => count("SELECT count(*) FROM Users u WHERE u.IsActive");

        public int GetActiveEditorsCount() => count("SELECT count(*) FROM Users u WHERE u.IsActive AND " + isEditor);

        public IEnumerable<User> GetAllUsers(UserActivity activity, bool includeServiceUsers)
        {
            var where = new List<string>();
            if (activity == UserActivity.ActiveOnly)
                where.Add("u.IsActive");
            if (!includeServiceUsers)
                where.Add("u.AccessType <> " + (int)UserAccessType.ServiceUser);
            return read(selectUsers + (where.Count > 0 ? " WHERE " + string.Join(" AND ", where) : "") + " ORDER BY u.UserId", null);
        }

        public IEnumerable<User> GetActiveUsersByEmail(string email)
            => read(selectUsers + " WHERE u.IsActive AND lower(u.Email) = lower(@email) ORDER BY u.UserId", c => c.Parameters.AddWithValue("email", email ?? ""));

        public List<User> GetAllRenraroUsersWithEmail(ActivityState activityState, FromADState fromADState)
            => read(selectUsers + " WHERE coalesce(u.Email, '') <> ''" + filter(activityState, fromADState) + " ORDER BY u.UserId", null).Cast<User>().ToList();

        public UserExtended GetRenraroUserWithEmail(string email, ActivityState activityState, FromADState fromADState)
            => read(selectUsers + " WHERE lower(u.Email) = lower(@email)" + filter(activityState, fromADState) + " ORDER BY u.UserId", c => c.Parameters.AddWithValue("email", email ?? "")).FirstOrDefault();

        public UserExtended GetUser(string userId)
            => read(selectUsers + " WHERE u.UserId = @id", c => c.Parameters.AddWithValue("id", userId ?? "")).FirstOrDefault();

        public void SetUserActive(string userId, bool isActive, string performedByUserId, AuditSource source, string location)
            => execute("UPDATE Users SET IsActive = @active WHERE UserId = @id", c =>
            {
                c.Parameters.AddWithValue("active", isActive);
                c.Parameters.AddWithValue("id", userId);
            });

        /// <summary>Writes only the values the partial user carries.</summary>
        public void PatchUser(UserPartial user, string performedByUserId, AuditSource source, string location)
        {
            var sets = new List<string>();
            var values = new Dictionary<string, object>();
            void set(string column, object value)
            {
                sets.Add(column + " = @" + column);
                values[column] = value ?? DBNull.Value;
            }
            if (user.Name != null) set("Name", user.Name);
            if (user.Email != null) set("Email", user.Email);
            if (user.IsActive.HasValue) set("IsActive", user.IsActive.Value);
            if (user.InterfaceLanguage != null) set("InterfaceLanguage", user.InterfaceLanguage.Culture);
            if (user.DataLanguage != null) set("DataLanguage", user.DataLanguage);
            if (user.DateFormat.HasValue) set("DateFormat", (int)user.DateFormat.Value);
            if (user.SendEmailNotification.HasValue) set("SendEmailNotification", user.SendEmailNotification.Value);
            if (user.DefaultSection.HasValue) set("DefaultSection", (int)user.DefaultSection.Value);
            if (user.DefaultSectionItem.HasValue) set("DefaultSectionItem", user.DefaultSectionItem.Value);
            if (user.DefaultSectionChannel.HasValue) set("DefaultSectionChannel", user.DefaultSectionChannel.Value);
            if (sets.Count == 0)
                return;
            execute("UPDATE Users SET " + string.Join(", ", sets) + " WHERE UserId = @id", c =>
            {
                foreach (var value in values)
                    c.Parameters.AddWithValue(value.Key, value.Value);
                c.Parameters.AddWithValue("id", user.Id);
            });
        }

        /// <summary>Stores the user (a new one is inserted) with its languages and groups.</summary>
        public void UpdateUser(UserExtended user, IPimsLicense license, string performedByUserId, AuditSource source, string location)
        {
            using var connection = Open();
            using var transaction = connection.BeginTransaction();
            using (var command = new NpgsqlCommand("INSERT INTO Users (UserId, Name, Email, IsActive, FromAD, AccessType, LastLogon, InterfaceLanguage, DataLanguage, Description, " +
                "HashedPassword, PasswordLastChanged, ChangePasswordRequired, PasswordNeverExpires, WindowsDomainUser, DefaultCompany, CanEditNonLocalizableFeatures, " +
                "SendEmailNotification, DateFormat, DefaultSection, DefaultSectionItem, DefaultSectionChannel) VALUES (@id, @name, @email, @active, @fromAD, @accessType, @lastLogon, " +
                "@interfaceLanguage, @dataLanguage, @description, @hashedPassword, @passwordLastChanged, @changePasswordRequired, @passwordNeverExpires, @windowsDomainUser, " +
                "@defaultCompany, @canEditNonLocalizable, @sendEmailNotification, @dateFormat, @defaultSection, @defaultSectionItem, @defaultSectionChannel) " +
                "ON CONFLICT (UserId) DO UPDATE SET Name = excluded.Name, Email = excluded.Email, IsActive = excluded.IsActive, FromAD = excluded.FromAD, " +
                "AccessType = excluded.AccessType, LastLogon = excluded.LastLogon, InterfaceLanguage = excluded.InterfaceLanguage, DataLanguage = excluded.DataLanguage, " +
                "Description = excluded.Description, HashedPassword = excluded.HashedPassword, PasswordLastChanged = excluded.PasswordLastChanged, " +
                "ChangePasswordRequired = excluded.ChangePasswordRequired, PasswordNeverExpires = excluded.PasswordNeverExpires, WindowsDomainUser = excluded.WindowsDomainUser, " +
                "DefaultCompany = excluded.DefaultCompany, CanEditNonLocalizableFeatures = excluded.CanEditNonLocalizableFeatures, SendEmailNotification = excluded.SendEmailNotification, " +
                "DateFormat = excluded.DateFormat, DefaultSection = excluded.DefaultSection, DefaultSectionItem = excluded.DefaultSectionItem, DefaultSectionChannel = excluded.DefaultSectionChannel",
                connection, transaction))
            {
                var general = user.ClientSettings.GeneralClientSettings;
                command.Parameters.AddWithValue("id", user.Id);
                command.Parameters.AddWithValue("name", (object)user.Name ?? DBNull.Value);
                command.Parameters.AddWithValue("email", (object)user.Email ?? DBNull.Value);
                command.Parameters.AddWithValue("active", user.IsActive);
                command.Parameters.AddWithValue("fromAD", user.FromAD);
                command.Parameters.AddWithValue("accessType", (int)user.AccessType);
                command.Parameters.AddWithValue("lastLogon", user.LastLogon.HasValue ? user.LastLogon.Value : DBNull.Value);
                command.Parameters.AddWithValue("interfaceLanguage", user.InterfaceLanguage?.Culture ?? UserInterfaceLanguage.English.Culture);
                command.Parameters.AddWithValue("dataLanguage", (object)user.DataLanguage ?? DBNull.Value);
                command.Parameters.AddWithValue("description", (object)user.Description ?? DBNull.Value);
                command.Parameters.AddWithValue("hashedPassword", (object)user.HashedPassword?.AsSeparatedString() ?? DBNull.Value);
                command.Parameters.AddWithValue("passwordLastChanged", user.PasswordLastChanged == default ? DBNull.Value : user.PasswordLastChanged);
                command.Parameters.AddWithValue("changePasswordRequired", user.ChangePasswordRequired);
                command.Parameters.AddWithValue("passwordNeverExpires", user.PasswordNeverExpires);
                command.Parameters.AddWithValue("windowsDomainUser", (object)user.WindowsDomainUser ?? DBNull.Value);
                command.Parameters.AddWithValue("defaultCompany", (object)user.DefaultCompany ?? DBNull.Value);
                command.Parameters.AddWithValue("canEditNonLocalizable", user.CanEditNonLocalizableFeatures);
                command.Parameters.AddWithValue("sendEmailNotification", general.SendEmailNotification);
                command.Parameters.AddWithValue("dateFormat", general.DateFormat.HasValue ? (int)general.DateFormat.Value : DBNull.Value);
                command.Parameters.AddWithValue("defaultSection", (int)general.DefaultSection);
                command.Parameters.AddWithValue("defaultSectionItem", general.DefaultSectionItem.HasValue ? general.DefaultSectionItem.Value : DBNull.Value);
                command.Parameters.AddWithValue("defaultSectionChannel", general.DefaultSectionChannel.HasValue ? general.DefaultSectionChannel.Value : DBNull.Value);
                command.ExecuteNonQuery();
            }
            replaceLanguagesAndGroups(connection, transaction, user.Id,
                (user.UserLanguages ?? new List<UserLanguage>()).Select(l => (l.Language.Language, l.CanEdit)),
                (user.UserGroups ?? new List<UserGroup>()).Select(g => g.Id));
            transaction.Commit();
        }

        /// <summary>A new active directory user named by its e-mail, editing the languageEditors and reading the languageReaders.</summary>
        public void InsertAdUser(IPimsLicense license, string email, string name, List<string> languageEditors, List<string> languageReaders, List<string> userGroups, bool nonLocalizableLanguageGroups, ISesInfo sesInfo, AuditSource source, string location)
        {
            var languages = languageEditors.Select(l => (l, true)).Concat(languageReaders.Where(l => !languageEditors.Contains(l)).Select(l => (l, false))).ToList();
            using var connection = Open();
            using var transaction = connection.BeginTransaction();
            using (var command = new NpgsqlCommand("INSERT INTO Users (UserId, Name, Email, IsActive, FromAD, AccessType, DataLanguage, CanEditNonLocalizableFeatures) " +
                "VALUES (@id, @name, @email, true, true, @accessType, @dataLanguage, @canEditNonLocalizable)", connection, transaction))
            {
                command.Parameters.AddWithValue("id", email);
                command.Parameters.AddWithValue("name", (object)name ?? DBNull.Value);
                command.Parameters.AddWithValue("email", email);
                command.Parameters.AddWithValue("accessType", (int)UserAccessType.ClientUser);
                command.Parameters.AddWithValue("dataLanguage", (object)languages.Select(l => l.Item1).FirstOrDefault() ?? DBNull.Value);
                command.Parameters.AddWithValue("canEditNonLocalizable", nonLocalizableLanguageGroups);
                command.ExecuteNonQuery();
            }
            replaceLanguagesAndGroups(connection, transaction, email, languages, userGroups);
            transaction.Commit();
        }

        public void ConvertUserToADUser(User user)
            => execute("UPDATE Users SET FromAD = true WHERE UserId = @id", c => c.Parameters.AddWithValue("id", user.Id));

        static void replaceLanguagesAndGroups(NpgsqlConnection connection, NpgsqlTransaction transaction, string userId, IEnumerable<(string language, bool canEdit)> languages, IEnumerable<string> groups)
        {
            using (var delete = new NpgsqlCommand("DELETE FROM UserLanguages WHERE UserId = @id; DELETE FROM UserGroupMembers WHERE UserId = @id", connection, transaction))
            {
                delete.Parameters.AddWithValue("id", userId);
                delete.ExecuteNonQuery();
            }
            foreach (var (language, canEdit) in languages)
            {
                using var insert = new NpgsqlCommand("INSERT INTO UserLanguages (UserId, Language, CanEdit) VALUES (@id, @language, @canEdit)", connection, transaction);
                insert.Parameters.AddWithValue("id", userId);
                insert.Parameters.AddWithValue("language", language);
                insert.Parameters.AddWithValue("canEdit", canEdit);
                insert.ExecuteNonQuery();
            }
            foreach (string group in groups ?? Enumerable.Empty<string>())
            {
                using var insert = new NpgsqlCommand("INSERT INTO UserGroupMembers (UserId, GroupId) VALUES (@id, @group)", connection, transaction);
                insert.Parameters.AddWithValue("id", userId);
                insert.Parameters.AddWithValue("group", group);
                insert.ExecuteNonQuery();
            }
        }

        static string filter(ActivityState activityState, FromADState fromADState)
        {
            string sql = activityState switch
            {
                ActivityState.Active => " AND u.IsActive",
                ActivityState.Inactive => " AND NOT u.IsActive",
                _ => ""
            };
            return sql + fromADState switch
            {
                FromADState.IsFromAD => " AND u.FromAD",
                FromADState.IsNotFromAD => " AND NOT u.FromAD",
                _ => ""
            };
        }

        int count(string sql)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand(sql, connection);
            return Convert.ToInt32(command.ExecuteScalar());
        }

        void execute(string sql, Action<NpgsqlCommand> parameters)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand(sql, connection);
            parameters(command);
            command.ExecuteNonQuery();
        }

        /// <summary>The users the query selects, each with its languages and groups.</summary>
        List<UserExtended> read(string sql, Action<NpgsqlCommand> parameters)
        {
            var users = new List<UserExtended>();
            using var connection = Open();
            using (var command = new NpgsqlCommand(sql, connection))
            {
                parameters?.Invoke(command);
                using var reader = command.ExecuteReader();
                while (reader.Read())
                {
                    string text(int i) => reader.IsDBNull(i) ? null : reader.GetString(i);
                    var user = new UserExtended
                    {
                        Id = reader.GetString(0),
                        Name = text(1) ?? "",
                        Email = text(2) ?? "",
                        IsActive = reader.GetBoolean(3),
                        FromAD = reader.GetBoolean(4),
                        AccessType = (UserAccessType)reader.GetInt32(5),
                        LastLogon = reader.IsDBNull(6) ? null : reader.GetFieldValue<DateTimeOffset>(6),
                        InterfaceLanguage = UserInterfaceLanguage.List.TryGetValue(reader.GetString(7), out var interfaceLanguage) ? interfaceLanguage : UserInterfaceLanguage.English,
                        DataLanguage = text(8),
                        Description = text(9),
                        HashedPassword = reader.IsDBNull(10) ? null : new HashedPassword(reader.GetString(10)),
                        PasswordLastChanged = reader.IsDBNull(11) ? default : reader.GetFieldValue<DateTimeOffset>(11),
                        ChangePasswordRequired = reader.GetBoolean(12),
                        PasswordNeverExpires = reader.GetBoolean(13),
                        WindowsDomainUser = text(14) ?? "",
                        DefaultCompany = text(15) ?? "",
                        CanEditNonLocalizableFeatures = reader.GetBoolean(16)
                    };
                    var general = user.ClientSettings.GeneralClientSettings;
                    general.SendEmailNotification = reader.GetBoolean(17);
                    general.DateFormat = reader.IsDBNull(18) ? null : (UserDateFormat)reader.GetInt32(18);
                    general.DefaultSection = reader.IsDBNull(19) ? UserDefaultSection.Items : (UserDefaultSection)reader.GetInt32(19);
                    general.DefaultSectionItem = reader.IsDBNull(20) ? null : reader.GetInt32(20);
                    general.DefaultSectionChannel = reader.IsDBNull(21) ? null : reader.GetGuid(21);
                    users.Add(user);
                }
            }
            if (users.Count == 0)
                return users;
            var byId = users.ToDictionary(u => u.Id);
            using (var command = new NpgsqlCommand("SELECT UserId, Language, CanEdit FROM UserLanguages WHERE UserId = ANY(@ids) ORDER BY UserId, Language", connection))
            {
                command.Parameters.AddWithValue("ids", byId.Keys.ToArray());
                using var reader = command.ExecuteReader();
                while (reader.Read())
                    byId[reader.GetString(0)].UserLanguages.Add(new UserLanguage(reader.GetString(0), reader.GetString(1), reader.GetBoolean(2), reader.GetString(1), reader.GetString(1)));
            }
            using (var command = new NpgsqlCommand("SELECT UserId, GroupId FROM UserGroupMembers WHERE UserId = ANY(@ids) ORDER BY UserId, GroupId", connection))
            {
                command.Parameters.AddWithValue("ids", byId.Keys.ToArray());
                using var reader = command.ExecuteReader();
                while (reader.Read())
                    byId[reader.GetString(0)].UserGroups.Add(new UserGroup(reader.GetString(1)));
            }
            return users;
        }
    }
}
