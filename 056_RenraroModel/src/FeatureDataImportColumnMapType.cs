/*
 * How an import column maps; None, at 0, is the default.
 */
namespace Renraro.Model
{
    public enum FeatureDataImportColumnMapType
    {
        None = 0,
        ItemId = 1,
        BaseValue = 2,
        Parent = 3,
        Feature = 4
    }
}
