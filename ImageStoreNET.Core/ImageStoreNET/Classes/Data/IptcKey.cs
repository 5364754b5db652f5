using System;

namespace ImageStoreNET.Classes.Data
{
    /// <summary>
    /// An IPTC field a metadata field is read from.
    /// </summary>
    [Serializable]
    public class IptcKey
    {
        public IptcKey() { }

        public IptcKey(int id, string name)
        {
            ID = id;
            Name = name;
        }

        public int ID { get; set; }

        public string Name { get; set; }
    }
}
