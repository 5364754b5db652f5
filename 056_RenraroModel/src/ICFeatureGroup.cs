/*
 * Contract for a feature group with an id, order and type. It holds localized entries that can be
 * enumerated and looked up by language through the indexer or TryGetValue. It also answers a
 * permits query per user and accepts user-permit data.
 */
using System;
using System.Collections.Generic;

namespace Renraro.Model
{
    public interface ICFeatureGroup : IEnumerable<ICFeatureGroupLocal>
    {
        Guid ID { get; }
        int Order { get; }
        ICFeatureGroupLocal this[string language] { get; }
		InformationGroupType GroupType { get; }

		void Add(ICFeatureGroupLocal featureGroupLocal);
		bool TryGetValue(string language, out ICFeatureGroupLocal featureGroupLocal);
        Permits GetPermitsForUser(string userId);
        void SetFeatureGroupUserPermits(ICFeatureGroupUserPermits cFeatureGroupUserPermits);
    }
}
