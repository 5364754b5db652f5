/*
 * One language's entry of a feature group: caption, language, id, order and type.
 */
using System;

namespace Renraro.Model
{
    public interface ICFeatureGroupLocal
    {
        int Order { get; }
        Guid ID { get; }
        string Caption { get; }
        string Language { get; }
		InformationGroupType GroupType { get; }
    }
}
