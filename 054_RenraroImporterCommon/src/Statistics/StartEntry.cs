/*
 * Timing entry for the Start phase with no extra data; its empty info text makes ToString print
 * only the phase and the duration.
 */
using System;


namespace Renraro.ImporterCommon.Statistics
{
    public class StartEntry : BaseStatEntry
    {
        public StartEntry(DateTime started, TimeSpan timeSpan)
            : base(ImportPhase.Start, started, timeSpan) { }

        public override String ToLogInfoString() { return ""; }
    }
}
