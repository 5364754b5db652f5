namespace Pims.DbMaintenanceUtility
{
    public class RebuildIndexParameters
    {
        public RebuildIndexParameters(int reorganizeFragmentationPercentage, int rebuildFragmentationPercentage, int leastPageCount, int commandTimeout)
        {
            ReorganizeFragmentationPercentage = reorganizeFragmentationPercentage;
            RebuildFragmentationPercentage = rebuildFragmentationPercentage;
            LeastPageCount = leastPageCount;
            CommandTimeout = commandTimeout;
        }

        public int ReorganizeFragmentationPercentage { get; }
        public int RebuildFragmentationPercentage { get; }
        public int LeastPageCount { get; }
        public int CommandTimeout { get; }
    }
}
