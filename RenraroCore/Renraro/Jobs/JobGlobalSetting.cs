namespace Renraro.Jobs
{
    /// <summary>
    /// The Application Server's global settings as read from the database.
    /// </summary>
    public class JobGlobalSetting
    {
        public JobGlobalSettingValue GlobalSettingValue { get; set; } = new JobGlobalSettingValue();

        public JobGlobalSetting CloneJobGlobalSetting()
        {
            return new JobGlobalSetting { GlobalSettingValue = JobGlobalSettingValue.FromXDocument(GlobalSettingValue.AsXDocument()) };
        }
    }
}
