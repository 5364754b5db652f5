/*
 * Feature kinds for name and language handling; FeatureNameLanguage is an alias of NormalFeature
 * (2).
 */
namespace Renraro.Model.ImporterExporterCommon
{
    public enum FeatureNameLanguageKind
    {
        BaseFeature,
        StageFeature,
        NormalFeature,
        InputAndOutput,
        Generic,
        FeatureNameLanguage = NormalFeature
    }
}
