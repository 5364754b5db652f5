using System.Collections.Generic;
using Pims.Dal;
using Renraro.Model;

namespace Pims.Api
{
    /// <summary>A feature as used in a query result, for the given languages.</summary>
    public class Feature : IFeature
    {
        public Feature(ICFeature cFeature, List<string> languages)
        {
            CFeature = cFeature;
            Languages = languages ?? new List<string>();
        }

        public ICFeature CFeature { get; }
        public List<string> Languages { get; }
        public int ID => CFeature.ID;
        public string Name => CFeature.Name;
        public DataType DataType => CFeature.DataType;
        public bool SelectValues => CFeature.SelectValues;
        public bool MultiValues => CFeature.MultiValues;
        public bool LocalizableValues => CFeature.LocalizableValues;
        public bool AllowHierarchy => CFeature.AllowHierarchy;
        public int BaseFeatureID => CFeature.BaseFeatureID;
        public bool IsRemote => CFeature.IsRemote;
#if NETFRAMEWORK
        // IFeature's default members, which .NET Framework lacks.
        int IFeature.SRDKind => CFeature != null && CFeature.IsAction ? 0 : 1;
        bool IFeature.CustomOrdering => CFeature != null && CFeature.CanOrderValues;
        bool IFeature.IsBinary => DataType == DataType.Image || DataType == DataType.File;
        bool IFeature.Sortable => CFeature != null && CFeature.CanOrderValues;
#endif

        int IFeatureBase.ID { get => ID; set => throw new System.NotSupportedException("A query result's feature keeps its definition's id."); }
        bool IFeatureBase.LocalizableValues { get => LocalizableValues; set => throw new System.NotSupportedException("A query result's feature keeps its definition's rules."); }
        bool IFeatureBase.IsComplex { get => CFeature.IsComplex; set => throw new System.NotSupportedException("A query result's feature keeps its definition's rules."); }
        System.Guid IFeatureBase.GroupMainID { get => CFeature.GroupMainID; set => throw new System.NotSupportedException(); }
        System.Guid IFeatureBase.GroupViewID { get => CFeature.GroupViewID; set => throw new System.NotSupportedException(); }
        System.Guid IFeatureBase.GroupTopViewID { get => CFeature.GroupTopViewID; set => throw new System.NotSupportedException(); }
        bool IFeatureBase.AllowFormula => CFeature.AllowFormula;
        bool IFeatureBase.AllowTriStateBoolean => CFeature.AllowTriStateBoolean;
        bool IFeatureBase.UniqueValues => CFeature.UniqueValues;
        bool IFeatureBase.ReadOnly => CFeature.ReadOnly;
        bool IFeatureBase.Inheritable => CFeature.Inheritable;
        byte IFeatureBase.PermitsControl => ((IFeatureBase)CFeature).PermitsControl;
        System.Guid IFeatureBase.ControlType => CFeature.ControlType;
        int IFeatureBase.KeyType => CFeature.KeyType;
        int IFeatureBase.StageType => ((IFeatureBase)CFeature).StageType;
        int IFeatureBase.ViewType => CFeature.ViewType;
        int IFeatureBase.FilterType => CFeature.FilterType;
        int IFeatureBase.RemoteID => CFeature.RemoteID;
        string IFeatureBase.RemoteField => CFeature.RemoteField;
        bool IFeatureBase.IsIdentityChildFeature => CFeature.IsIdentityChildFeature;
        SearchProperty IFeatureBase.DefaultProperty => CFeature.DefaultProperty;
        ICFeatureInfoLocals IFeatureBase.InfoLocals => CFeature.InfoLocals;
        string IFeatureBase.GetCaption(string language) => CFeature.GetCaption(language);
        string IFeatureBase.GetCaptionOrFeatureName(string language) => CFeature.GetCaptionOrFeatureName(language);
    }
}
