using System.Collections.Generic;
using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>
    /// A feature definition (a "type"): its name, data type and value rules.
    /// </summary>
    public interface ICFeature : IFeatureBase
    {
        new int ID { get; }
        string Name { get; }
        int ParentID { get; }
        int BaseFeatureID { get; }
        DataType DataType { get; }
        bool SelectValues { get; }
        bool LocalizableValues { get; }
        bool MultiValues { get; }
        bool UniqueValues { get; }
        bool AllowHierarchy { get; }
        bool AllowFormula { get; }
        bool Inheritable { get; }
        bool ReadOnly { get; }
        bool CanOrderValues { get; }
        bool CanOrderItems { get; }
        bool DoListSorting { get; }
        bool IsAction { get; }
        bool IsRemote { get; }
        bool IsSelfRemote { get; }
        int RemoteID { get; }
        string RemoteField { get; }
        bool IsRelatedValueFeature { get; }
        ICFeature RelatedValue_BaseFeature { get; }
        ICFeature RelatedValue_ValueFeature { get; }
        PermitsControl PermitsControl { get; }
        StageType StageType { get; }
        IDictionary<string, string> Captions { get; }
        string GetCaption(string language);
        /// <summary>The caption in this language, else the feature name.</summary>
        string GetCaptionOrFeatureName(string language);
    }
}
