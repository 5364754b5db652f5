using System;
using System.Collections.Generic;

namespace ImageStoreNET.Classes.Data
{
    /// <summary>
    /// A metadata field and, when read from an image, the image's value for it. Values are kept
    /// per language; the null (or empty) language is the neutral value. Fields are equal when
    /// their ids are.
    /// </summary>
    [Serializable]
    public class MetaData
    {
        private Dictionary<string, string> _values = new Dictionary<string, string>();

        public MetaData() { }

        public MetaData(int metaDataId, string name, string description, bool mustBeEntered, bool albumMustBeEntered, bool useAsAltText, bool useAsSystemAltText, bool defaultShow, int metaDataTypeId, int iptcKeyId)
        {
            MetaDataId = metaDataId;
            Name = name;
            Description = description;
            MustBeEntered = mustBeEntered;
            AlbumMustBeEntered = albumMustBeEntered;
            UseAsAltText = useAsAltText;
            UseAsSystemAltText = useAsSystemAltText;
            DefaultShow = defaultShow;
            MetaDataType = new MetaDataType(metaDataTypeId, null);
            IptcKeyID = iptcKeyId;
        }

        public int MetaDataId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool MustBeEntered { get; set; }

        public bool AlbumMustBeEntered { get; set; }

        public bool UseAsAltText { get; set; }

        public bool UseAsSystemAltText { get; set; }

        public bool DefaultShow { get; set; }

        public MetaDataType MetaDataType { get; set; }

        public int IptcKeyID { get; set; }

        public IptcKey IptcKey { get; set; }

        /// <summary>The name in the current user-interface language.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public string TranslatedName
        {
            get { return TranslateClass.Translate("/ImageStoreEPi/MetaData/" + Name, Name); }
        }

        /// <summary>The neutral value.</summary>
        public string Value
        {
            get { return this[null]; }
            set { this[null] = value; }
        }

        public string this[string language]
        {
            get
            {
                string value;
                return _values.TryGetValue(language ?? "", out value) ? value : null;
            }
            set { _values[language ?? ""] = value; }
        }

        /// <summary>A copy of the field with its values.</summary>
        public MetaData Copy()
        {
            MetaData copy = (MetaData)MemberwiseClone();
            copy._values = new Dictionary<string, string>(_values);
            return copy;
        }

        public override bool Equals(object obj)
        {
            MetaData other = obj as MetaData;
            return other != null && other.MetaDataId == MetaDataId;
        }

        public override int GetHashCode()
        {
            return MetaDataId;
        }
    }
}
