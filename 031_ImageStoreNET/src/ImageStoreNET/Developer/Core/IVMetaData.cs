using ImageStoreNET.Classes.Data;

namespace ImageStoreNET.Developer.Core
{
    /// <summary>
    /// A metadata field and its value as page templates see it; Name is translated, OriginalName
    /// is the stored name.
    /// </summary>
    public class IVMetaData
    {
        internal readonly MetaData _metaData;

        internal IVMetaData(MetaData metaData)
        {
            _metaData = metaData;
        }

        public int Id
        {
            get { return _metaData.MetaDataId; }
        }

        public string OriginalName
        {
            get { return _metaData.Name; }
        }

        public string Name
        {
            get { return _metaData.TranslatedName; }
        }

        public string Value
        {
            get { return _metaData.Value; }
        }
    }
}
