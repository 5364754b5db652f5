using System;

namespace ImageStoreNET.Classes.Data
{
    /// <summary>
    /// The kind of value a metadata field holds (text, number, date, ...).
    /// </summary>
    [Serializable]
    public class MetaDataType
    {
        public MetaDataType() { }

        public MetaDataType(int id, string name)
        {
            MetaDataTypeId = id;
            Name = name;
        }

        public int MetaDataTypeId { get; set; }

        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
