using Renraro.Scheduling;

namespace Pims.DbMaintenanceUtility
{
    public class UpdateStatisticsParameters
    {
        public UpdateStatisticsParameters(int? commandTimeout, int? samplePercentage)
        {
            CommandTimeout = commandTimeout ?? TaskActionDefaults.UpdateStatsCommandTimeout;
            SamplePercentage = samplePercentage ?? TaskActionDefaults.SamplePercentage;
        }

        public int CommandTimeout { get; }
        public int SamplePercentage { get; }
    }
}
