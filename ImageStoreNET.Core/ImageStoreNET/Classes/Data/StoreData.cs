using System;
using System.Collections.Generic;

namespace ImageStoreNET.Classes.Data
{
    /// <summary>
    /// Everything the image store records, as kept in imagestore.xml in the data folder.
    /// </summary>
    [Serializable]
    public class StoreData
    {
        public int LastId { get; set; }

        public List<Album> Albums { get; set; } = new List<Album>();

        public List<DataObject> Files { get; set; } = new List<DataObject>();

        public CategoryList Categories { get; set; } = new CategoryList();

        public MetaDataList MetaData { get; set; } = new MetaDataList();

        public List<MetaDataType> MetaDataTypes { get; set; } = new List<MetaDataType>();

        public List<IptcKey> IptcKeys { get; set; } = new List<IptcKey>();

        public ConversionFormatList ConversionFormats { get; set; } = new ConversionFormatList();

        public ComplexMediaDefinitionList ComplexMediaDefinitions { get; set; } = new ComplexMediaDefinitionList();

        public List<ImageList> ImageLists { get; set; } = new List<ImageList>();

        public UsedImageList UsedImages { get; set; } = new UsedImageList();

        public int NextId()
        {
            return ++LastId;
        }
    }
}
