using System.Collections.Generic;

namespace Pims.Dal
{
    /// <summary>
    /// The feature definitions of the database, by id and (case-insensitive) name.
    /// </summary>
    public interface ICFeatures : IEnumerable<ICFeature>
    {
        ICFeature GetByID(int id);
        bool TryGetValue(int id, out ICFeature feature);
        bool TryGetValue(string nameOrId, out ICFeature feature);
        ICFeature GetCFeatureByNameOrId(string nameOrId);
        /// <summary>The nearest features that inherit their identity from the feature (its child features).</summary>
        List<ICFeature> GetFeatureInheritanceClosestChildFeatures(ICFeature feature);
    }
}
