using System.Collections.Generic;

namespace Pims.Dal
{
    /// <summary>The feature configurations.</summary>
    public interface ICConfigs : IEnumerable<ICConfig>
    {
        /// <summary>The features that have a configuration (are the root of one).</summary>
        IEnumerable<ICFeature> GetAllFeaturesWithAConfiguration(ICFeatures features);
    }
}
