/*
 * A read view of a feature's definition: its id and name, data type, behaviour flags, control and
 * type codes, remote source, base feature link, three information group ids and localized
 * captions. Most members are read-only, but ID, LocalizableValues, IsComplex and the three group
 * ids can also be set. Captions are looked up by language through the two caption methods.
 */
using System;

namespace Renraro.Model
{
    public interface IFeatureBase
    {
        int ID { get; set; }
        string Name { get; }
        DataType DataType { get; }
        bool AllowHierarchy { get; }
        bool AllowFormula { get; }
        bool AllowTriStateBoolean { get; }
        bool UniqueValues { get; }
        bool ReadOnly { get; }
        bool SelectValues { get; }
        bool MultiValues { get; }
        bool LocalizableValues { get; set; }
        bool Inheritable { get; }
        byte PermitsControl { get; }
        Guid ControlType { get; }
        int KeyType { get; }
        int StageType { get; }
        int ViewType { get; }
        int FilterType { get; }
        int RemoteID { get; }
        string RemoteField { get; }
        bool IsRemote { get; }
        bool IsComplex { get; set; }
        int BaseFeatureID { get; }
        bool IsIdentityChildFeature { get; }
        SearchProperty DefaultProperty { get; }
        Guid GroupMainID { get; set; }
        Guid GroupViewID { get; set; }
        Guid GroupTopViewID { get; set; }
        ICFeatureInfoLocals InfoLocals { get; }
        string GetCaption(string language);
        string GetCaptionOrFeatureName(string language);
    }
}
