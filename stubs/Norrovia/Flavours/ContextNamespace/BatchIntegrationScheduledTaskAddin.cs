// Stand-in for the Norrovia host API (flavour, see ../README.md): in the host version 036 was
// written for, the data-integration task base lies in Norrovia.DataIntegration.ScheduledTaskAddIns.

namespace Norrovia.DataIntegration.ScheduledTaskAddIns
{
    public abstract class BatchIntegrationScheduledTaskAddin : BatchIntegration.BatchIntegrationScheduledTaskAddin
    {
    }
}
