/*
 * Contract for translating between column names, column indexes and FeatureNameLanguageExt values,
 * and for listing every mapped FeatureNameLanguageExt.
 */
using Renraro.Model.ImporterExporterCommon;

namespace Renraro.ImporterCommon
{
    public interface ICommonColumnMappingContainer
    {
        /// <summary>
        /// Both lookups default to ThrowException; pass ReturnNull to ask for no exception instead.
        /// </summary>
        FeatureNameLanguageExt GetFeatureNameLanguageExtFromColumnName(string columnName, BehaviorIfNotFound behaviorIfNotFound = BehaviorIfNotFound.ThrowException);
        int GetColumnIndexFromFeatureNameLanguageExt(FeatureNameLanguageExt featureNameLanguage, BehaviorIfNotFound behaviorIfNotFound = BehaviorIfNotFound.ThrowException);
        System.Collections.Generic.List<FeatureNameLanguageExt> GetAllFeatureNameLanguageExts();
    }
}
