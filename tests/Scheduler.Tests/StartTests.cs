using ElnoDex;
using Model.Tests;
using Pims;
using Renraro.ActionsQueue;
using Xunit;

namespace Scheduler.Tests
{
    /// <summary>The services' own entry points open a (licensed) session first.</summary>
    public class StartTests
    {
        [Fact]
        public void SchedulerAndActionsQueueRefuseToStartWithoutALicence()
        {
            var connectionString = TestDatabase.Create();
            try
            {
                ElnoDex.ConnectionHelper.SetConnectionStringOverride(connectionString);
                Renraro.ActionsQueue.ConnectionHelper.SetOverrideForTest(connectionString);

                Assert.Contains("No license is installed", Assert.Throws<PLicenseException>(() => ElnoDexStartStop.Start()).Message);
                Assert.Contains("No license is installed", Assert.Throws<PLicenseException>(() => ActionsQueueStartStopHelper.Start()).Message);
            }
            finally
            {
                ElnoDex.ConnectionHelper.SetConnectionStringOverride(null);
                Renraro.ActionsQueue.ConnectionHelper.SetOverrideForTest(null);
                TestDatabase.Drop(connectionString);
            }
        }
    }
}
