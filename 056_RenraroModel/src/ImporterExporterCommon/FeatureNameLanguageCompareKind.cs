/*
 * How feature names and languages are compared. There are only three distinct values:
 * BothFeatureNameAndLanguage 0, OnlyFeatureName 1 and BaseElseLocal 2.
 */
namespace Renraro.Model.ImporterExporterCommon
{
    public enum FeatureNameLanguageCompareKind
    {
        BothFeatureNameAndLanguage,
        OnlyFeatureName,
        BaseElseLocal,
        // The name the common importer code uses.
        FeatureOnly = OnlyFeatureName,
        /// <summary>
        /// These aliases map onto the first two values, so parsing FeatureName gives 1 and parsing
        /// any of the others gives 0.
        /// </summary>
        FeatureName = OnlyFeatureName,
        FeatureNameAndLanguage = BothFeatureNameAndLanguage,
        ConsiderNameAndLanguage = BothFeatureNameAndLanguage,
        CompareNameLanguageAndColIndexIfApplicable = BothFeatureNameAndLanguage
    }
}
