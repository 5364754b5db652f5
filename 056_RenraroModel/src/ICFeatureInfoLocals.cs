/*
 * A collection of one feature's per-language texts; entries are added one by one and looked up by
 * language.
 */
using System.Collections.Generic;

namespace Renraro.Model
{
    public interface ICFeatureInfoLocals : IEnumerable<ICFeatureInfo>
    {
        void Add(ICFeatureInfo featureInfo);
        bool TryGetValue(string language, out ICFeatureInfo cFeatureInfo);
        ICFeatureInfo this[string language] { get; }
    }
}
