using Pims.Dal.MultiFactorAuthentications;

namespace Pims.Dal
{
    /// <summary>
    /// Data access of the logic layer (users, permits, notifications, sign-in codes). The ones
    /// without a PostgreSQL implementation in this build stay unset (null).
    /// </summary>
    public partial class DAL
    {
        private IMultiFactorAuthentications multiFactorAuthentications;
        private INotificationCommentsDb notificationCommentsDb;
        private INotificationMentionsDb notificationMentionsDb;

        public IMultiFactorAuthentications MultiFactorAuthentications
        {
            get => multiFactorAuthentications ??= new MultiFactorAuthenticationsDb(ConnectionString);
            set => multiFactorAuthentications = value;
        }

        public INotificationCommentsDb NotificationCommentsDb
        {
            get => notificationCommentsDb ??= new NotificationCommentsDb(ConnectionString);
            set => notificationCommentsDb = value;
        }

        public INotificationMentionsDb NotificationMentionsDb
        {
            get => notificationMentionsDb ??= new NotificationMentionsDb(ConnectionString);
            set => notificationMentionsDb = value;
        }

        public Settings.SettingsDb SettingsDb => new Settings.SettingsDb(ConnectionString);

        public RemoteConnectionsDb RemoteConnections => new RemoteConnectionsDb(ConnectionString);

        private IUsersDB users;

        public IUsersDB Users
        {
            get => users ??= new UsersDB(ConnectionString);
            set => users = value;
        }
        public IUserGroupsDB UserGroups { get; set; }
        public ILegacyUsers LegacyUsers { get; set; }
        public IUserPermitsDB UserPermits { get; set; }
        public IRenraroLanguagesDB RenraroLanguages { get; set; }
        public IUniqueValuesDB UniqueValues { get; set; }
        public IRemotesDB Remotes { get; set; }
        public ITypesDB Types { get; set; }
        private ITable table;

        /// <summary>The item store (tables Items, ItemValues), with the database's feature definitions.</summary>
        public ITable Table
        {
            get => table ??= new Table(ConnectionString);
            set => table = value;
        }
        public IListSortingDb ListSorting { get; set; }
        private SupplierPortalMailTemplateDb supplierPortalMailTemplates;

        public SupplierPortalMailTemplateDb SupplierPortalMailTemplates
        {
            get => supplierPortalMailTemplates ??= new SupplierPortalMailTemplateDb(ConnectionString);
            set => supplierPortalMailTemplates = value;
        }
        private Items items;

        /// <summary>Item values and their translation.</summary>
        public Items Items
        {
            get => items ??= new Items(ConnectionString);
            set => items = value;
        }
        private SupplierPortalExposeBoth.SupplierPortalExposedBaseFeatureDb supplierPortalExposedBaseFeature;

        /// <summary>The base features exposed to the supplier portal.</summary>
        public SupplierPortalExposeBoth.SupplierPortalExposedBaseFeatureDb SupplierPortalExposedBaseFeature
        {
            get => supplierPortalExposedBaseFeature ??= new SupplierPortalExposeBoth.SupplierPortalExposedBaseFeatureDb(ConnectionString);
            set => supplierPortalExposedBaseFeature = value;
        }
        private IOrganizationsDB organizations;
        private IOrganizationUsersDB organizationUsers;

        public IOrganizationsDB Organizations
        {
            get => organizations ??= new OrganizationsDB(ConnectionString);
            set => organizations = value;
        }

        public IOrganizationUsersDB OrganizationUsers
        {
            get => organizationUsers ??= new OrganizationUsersDB(ConnectionString);
            set => organizationUsers = value;
        }
        public IAuditLogDB AuditLogDB { get; set; }
    }
}
