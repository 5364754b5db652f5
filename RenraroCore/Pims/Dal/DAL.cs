namespace Pims.Dal
{
    /// <summary>
    /// The data-access objects of a session, all on its connection string.
    /// </summary>
    public partial class DAL
    {
        public DAL(string connectionString)
        {
            ConnectionString = connectionString;
            Jobs = new Jobs(connectionString);
            JobOperations = new JobOperations(connectionString);
            JobGlobalSettings = new JobGlobalSettings(connectionString);
            JobLog = new JobLog(connectionString);
            Binaries = new Binaries(connectionString);
            Tasks = new Tasks(connectionString);
            TaskOperations = new TaskOperations(connectionString);
            TaskGlobalSettings = new TaskGlobalSettings(connectionString);
            TaskLog = new TaskLog(connectionString);
            Log = new Log(connectionString);
            Actions = new Actions(connectionString);
            DashboardWidgets = new Dashboards.DashboardWidgets(connectionString);
            ActionsExecutionQueue = new ActionsQueue.ActionsExecutionQueueDal(connectionString);
            ActionsExecutionQueueLog = new ActionsQueue.ActionsExecutionQueueLogDal(connectionString);
            ActionsExecutionInstance = new ActionsQueue.ActionsExecutionInstanceDal(connectionString);
        }

        public string ConnectionString { get; }

        public Jobs Jobs { get; }

        public JobOperations JobOperations { get; }

        public IJobGlobalSettings JobGlobalSettings { get; }

        public JobLog JobLog { get; }

        public IBinaries Binaries { get; }

        public Tasks Tasks { get; }

        public TaskOperations TaskOperations { get; }

        public TaskGlobalSettings TaskGlobalSettings { get; }

        public TaskLog TaskLog { get; }

        public Log Log { get; }

        public Actions Actions { get; }

        public Dashboards.DashboardWidgets DashboardWidgets { get; }

        public IActionsExecutionQueue ActionsExecutionQueue { get; }

        public IActionsExecutionQueueLog ActionsExecutionQueueLog { get; }

        public IActionsExecutionInstance ActionsExecutionInstance { get; }

        private Reports reports;

        public Reports Reports => reports ??= new Reports(ConnectionString);

        private Publications publications;

        public Publications Publications => publications ??= new Publications(ConnectionString);

        private SupplierPortalDb supplierPortal;

        public SupplierPortalDb SupplierPortal => supplierPortal ??= new SupplierPortalDb(ConnectionString);

        private OrganizationLanguagesDb organizationLanguages;

        public OrganizationLanguagesDb OrganizationLanguages => organizationLanguages ??= new OrganizationLanguagesDb(ConnectionString);

        private AiValueGenerationTemplatesDb aiValueGenerationTemplates;

        public AiValueGenerationTemplatesDb AiValueGenerationTemplates => aiValueGenerationTemplates ??= new AiValueGenerationTemplatesDb(ConnectionString);
    }
}
