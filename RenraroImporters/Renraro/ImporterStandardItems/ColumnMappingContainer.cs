using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.ImporterCommon;
using Renraro.Model.ImporterExporterCommon;

namespace Renraro.ImporterStandardItems
{
    /// <summary>The feature (and language) each column of the import's DataTable names.</summary>
    internal class ColumnMappingContainer : ICommonColumnMappingContainer
    {
        private readonly List<(string ColumnName, FeatureNameLanguageExt FeatureNameLanguage)> columns;

        public ColumnMappingContainer(IEnumerable<(string ColumnName, FeatureNameLanguageExt FeatureNameLanguage)> columns)
        {
            this.columns = columns.ToList();
        }

        public FeatureNameLanguageExt GetFeatureNameLanguageExtFromColumnName(string columnName, BehaviorIfNotFound behaviorIfNotFound = BehaviorIfNotFound.ThrowException)
        {
            int index = columns.FindIndex(c => string.Equals(c.ColumnName, columnName, StringComparison.OrdinalIgnoreCase));
            if (index < 0 && behaviorIfNotFound == BehaviorIfNotFound.ThrowException)
                throw new PImportInternalException($"No column is named '{columnName}'.");
            return index < 0 ? null : columns[index].FeatureNameLanguage;
        }

        public int GetColumnIndexFromFeatureNameLanguageExt(FeatureNameLanguageExt featureNameLanguage, BehaviorIfNotFound behaviorIfNotFound = BehaviorIfNotFound.ThrowException)
        {
            var comparer = new FeatureNameLanguageEqualityComparer();
            int index = columns.FindIndex(c => comparer.Equals(c.FeatureNameLanguage, featureNameLanguage));
            if (index < 0 && behaviorIfNotFound == BehaviorIfNotFound.ThrowException)
                throw new PImportInternalException($"No column names '{featureNameLanguage}'.");
            return index;
        }

        public List<FeatureNameLanguageExt> GetAllFeatureNameLanguageExts() => columns.Select(c => c.FeatureNameLanguage).ToList();
    }
}
