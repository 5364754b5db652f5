/*
 * Statistics entry for the UniqueValueCheck phase that records how many explicit and how many
 * selectable features were checked, and writes both as one log line.
 */
using System;

namespace Renraro.ImporterCommon.Statistics
{
    public class UniqueValueCheckEntry : BaseStatEntry
    {
        public readonly int ExplicitFeaturesChecked;
        public readonly int SelectablefeaturesChecked;

        public UniqueValueCheckEntry(DateTime started, TimeSpan timeSpan, int explicitFeaturesChecked, int selectablefeaturesChecked)
            : base(ImportPhase.UniqueValueCheck, started, timeSpan)
        {
            ExplicitFeaturesChecked = explicitFeaturesChecked;
            SelectablefeaturesChecked = selectablefeaturesChecked;
        }

        public override string ToLogInfoString()
        {
            // Example: 4 and 2 gives "Explicit features checked: 4 - Selectable features checked:
            // 2".
            return string.Format("Explicit features checked: {0} - Selectable features checked: {1}",
                ExplicitFeaturesChecked, SelectablefeaturesChecked);
        }
    }
}
