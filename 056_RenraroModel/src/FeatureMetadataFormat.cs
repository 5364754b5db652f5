/*
 * Metadata layout: Standard is 0 and the default, Compact is 1.
 */
namespace Renraro.Model
{
    public enum FeatureMetadataFormat
    {
        Standard = 0,
        Compact = 1
    }
}
