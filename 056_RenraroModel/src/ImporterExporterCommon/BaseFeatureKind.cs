/*
 * Two-valued enum; BaseFeature has underlying value 0 and NonBaseFeature 1.
 */
namespace Renraro.Model.ImporterExporterCommon
{
    public enum BaseFeatureKind
    {
        BaseFeature,
        NonBaseFeature
    }
}
