using System;
using Renraro.Jobs;

namespace Pims.Dal
{
    /// <summary>
    /// The Application Server's global settings and its alive marker.
    /// </summary>
    public interface IJobGlobalSettings
    {
        /// <summary>The stored settings; defaults are stored first when there are none.</summary>
        JobGlobalSetting GetJobGlobalSetting();

        void SaveJobGlobalSetting(JobGlobalSetting jobGlobalSetting);

        /// <summary>Marks the instance as alive now.</summary>
        void SetAliveMarker(Guid instanceId);

        /// <summary>The instance that marked itself alive last and when (UTC); false when none has.</summary>
        bool TryGetAliveMarker(out Guid instanceId, out DateTime markedAt);
    }
}
