/*
 * Records how many single values were counted as modified when spec status was updated for changed
 * specs. ToString appends the count as " - Modified values: n" after the base text.
 */
using System;
using JetBrains.Annotations;

namespace Renraro.ImporterPTableBased.SupplierImportStatistics
{
    public class UpdateSpecStatusForModifiedSpecsEntry : BaseStatEntry
    {
        public readonly int NoOfModifiedValueSingles;

        public UpdateSpecStatusForModifiedSpecsEntry(DateTime started, TimeSpan timeSpan, int noOfModifiedValueSingles) :
            base(ImportPhase.UpdateSpecStatusForModifiedSpecs, started, timeSpan)
        {
            NoOfModifiedValueSingles = noOfModifiedValueSingles;
        }

        [StringFormatMethod("value")]
        public override string ToString()
        {
            return string.Format("{0} - Modified values: {1}", base.ToString(), NoOfModifiedValueSingles);
        }
    }
}
