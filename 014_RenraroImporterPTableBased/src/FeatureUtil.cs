/*
 * Resolves a feature by name or id to its base feature: it is returned as is when its ID equals
 * its BaseFeatureID, otherwise the base is fetched from the same cache by that ID.
 */
using Pims.Dal;


namespace Renraro.ImporterPTableBased
{
    public static class FeatureUtil
    {
        public static ICFeature GetBaseFeature(ICFeatures featureCache, string featureName)
        {
            ICFeature feature = featureCache.GetCFeatureByNameOrId(featureName);
            feature = (feature.ID == feature.BaseFeatureID) ? feature : featureCache.GetByID(feature.BaseFeatureID);
            return feature;
        }
    }
}
