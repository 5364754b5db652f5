using System;
using System.Collections.Generic;
using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>
    /// A feature definition as read from (or to be written to) the database.
    /// </summary>
    public class CFeature : ICFeature
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int ParentID { get; set; }
        public int BaseFeatureID { get; set; }
        public DataType DataType { get; set; }
        public bool SelectValues { get; set; }
        public bool LocalizableValues { get; set; }
        public bool MultiValues { get; set; }
        public bool UniqueValues { get; set; }
        public bool AllowHierarchy { get; set; }
        public bool AllowFormula { get; set; }
        public bool Inheritable { get; set; }
        public bool ReadOnly { get; set; }
        public bool CanOrderValues { get; set; }
        public bool CanOrderItems { get; set; }
        public bool DoListSorting { get; set; }
        public bool IsAction { get; set; }
        public bool IsRemote => RemoteID > 0;
        public bool IsSelfRemote { get; set; }
        public int RemoteID { get; set; }
        public string RemoteField { get; set; }
        public bool IsRelatedValueFeature => DataType == DataType.RelatedValue;
        public ICFeature RelatedValue_BaseFeature { get; set; }
        public ICFeature RelatedValue_ValueFeature { get; set; }
        public PermitsControl PermitsControl { get; set; }
        public StageType StageType { get; set; }
        public IDictionary<string, string> Captions { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The caption in the language, or null when the feature has none there.</summary>
        public string GetCaptionOrFeatureName(string language)
        {
            string caption = GetCaption(language);
            return string.IsNullOrEmpty(caption) ? Name : caption;
        }

        public bool AllowTriStateBoolean { get; set; }
        public Guid ControlType { get; set; }
        public int KeyType { get; set; }
        public int ViewType { get; set; }
        public int FilterType { get; set; }
        public bool IsComplex { get; set; }
        /// <summary>A selectable feature that takes its identity (values) from another feature's items.</summary>
        public bool IsIdentityChildFeature => SelectValues && BaseFeatureID != 0 && BaseFeatureID != ID;
        public SearchProperty DefaultProperty { get; set; }
        public Guid GroupMainID { get; set; }
        public Guid GroupViewID { get; set; }
        public Guid GroupTopViewID { get; set; }
        public ICFeatureInfoLocals InfoLocals { get; set; }
        byte IFeatureBase.PermitsControl => (byte)PermitsControl;
        int IFeatureBase.StageType => (int)StageType;

        public string GetCaption(string language)
        {
            return language != null && Captions.TryGetValue(language, out string caption) ? caption : null;
        }
    }
}
