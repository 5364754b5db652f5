/*
 * Entry for the same phase as CreateAndAssignFeaturesIndentityInheritingFromBaseEntry that carries
 * only timing; its log text is always the empty string.
 */
using System;

namespace Renraro.ImporterCommon.Statistics
{
    public class CreateAndAssignFeaturesIndentityInheritingFromBaseEntryStarted : BaseStatEntry
    {
        public CreateAndAssignFeaturesIndentityInheritingFromBaseEntryStarted(DateTime started, TimeSpan timeSpan)
            : base(ImportPhase.CreateAndAssignFeaturesIndentityInheritingFromBase, started, timeSpan)
        {
        }

        public override string ToLogInfoString()
        {
            return "";
        }
    }
}
