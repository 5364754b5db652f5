using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Pims.Dal
{
    /// <summary>
    /// The feature definitions of the database, by id and (case-insensitive) name.
    /// </summary>
    public class CFeatures : ICFeatures
    {
        private readonly Dictionary<int, ICFeature> byId = new Dictionary<int, ICFeature>();

        public CFeatures(IEnumerable<ICFeature> features)
        {
            foreach (ICFeature feature in features)
                byId[feature.ID] = feature;
        }

        public ICFeature GetByID(int id) => byId.TryGetValue(id, out ICFeature f) ? f : null;

        public bool TryGetValue(int id, out ICFeature feature) => byId.TryGetValue(id, out feature);

        public bool TryGetValue(string nameOrId, out ICFeature feature)
        {
            feature = GetCFeatureByNameOrId(nameOrId);
            return feature != null;
        }

        public ICFeature GetCFeatureByNameOrId(string nameOrId)
        {
            if (string.IsNullOrEmpty(nameOrId))
                return null;
            if (int.TryParse(nameOrId, NumberStyles.None, CultureInfo.InvariantCulture, out int id))
                return GetByID(id);
            return byId.Values.FirstOrDefault(f => string.Equals(f.Name, nameOrId, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Child features are selectable features under a parent whose base feature is the given
        /// feature (directly, not through another child).
        /// </summary>
        public List<ICFeature> GetFeatureInheritanceClosestChildFeatures(ICFeature feature)
        {
            return byId.Values.Where(f => f.ID != feature.ID && f.SelectValues && f.ParentID > 0
                                          && GetByID(f.ParentID) is ICFeature parent && parent.BaseFeatureID == feature.ID).ToList();
        }

        public IEnumerator<ICFeature> GetEnumerator() => byId.Values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
