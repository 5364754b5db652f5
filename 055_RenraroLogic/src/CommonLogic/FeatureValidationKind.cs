using Renraro.Localization;
using Renraro.Logic.ClientLinks;
using Renraro.Model;
using Renraro.Model.Api;
using Renraro.Model.ClientLinks;
using Renraro.Model.RuleManager;
using Pims;
using Pims.Api;
using Pims.Dal;
using Pims.OData;

namespace Renraro.Logic.CommonLogic
{
    /// <summary>
    /// Selects which features a validation covers, based on whether a value existed before the
    /// change.
    /// </summary>
    public enum FeatureValidationKind
    {
        /// <summary>
        /// Check all features, no matter if they are created (existing) or updated
        /// </summary>
        All,

        /// <summary>
        /// Only check features that are created (no value was there before)
        /// </summary>
        ForCreate,

        /// <summary>
        /// Only check features that are updated (had a value before)
        /// </summary>
        ForUpdate
    }
}
