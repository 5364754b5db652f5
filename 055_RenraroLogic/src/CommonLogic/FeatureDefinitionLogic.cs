/*
 * Creates and updates feature definitions: each method first runs FeatureValidationLogic with the
 * matching validation kind, ForCreate or ForUpdate, then hands the feature to the data layer's
 * Types store to insert or update it.
 */
using Renraro.Model;
using Pims;
using Pims.Dal;

namespace Renraro.Logic.CommonLogic
{
    public static class FeatureDefinitionLogic
    {
        public static int CreateFeature(ISesInfo sesInfo, ICFeature cFeature)
        {
            FeatureValidationLogic.ValidateCFeature(FeatureValidationKind.ForCreate, sesInfo, cFeature);
            return sesInfo.DAL.Types.InsertCFeatureIntoDatabase(cFeature);
        }

        public static void UpdateFeature(ISesInfo sesInfo, ICFeature cFeature)
        {
            FeatureValidationLogic.ValidateCFeature(FeatureValidationKind.ForUpdate, sesInfo, cFeature);
            sesInfo.DAL.Types.UpdateCFeatureInDatabase(cFeature);
        }
    }
}
