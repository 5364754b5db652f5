/*
 * Feature list source: base-feature config, which is the default 0, or all.
 */
namespace Renraro.Model
{
    public enum FeatureListOption
    {
        FromBaseFeatureConfig,
        All
    }
}
