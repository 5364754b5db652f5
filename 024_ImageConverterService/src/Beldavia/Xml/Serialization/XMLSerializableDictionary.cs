// Beldavia helper library type that only the converter service uses: string values by key that XmlSerializer can write.
using System.Collections.Generic;

namespace Beldavia.Xml.Serialization
{
    /// <summary>
    /// String values by key that XmlSerializer can write (a list of key/value items); a missing key
    /// reads as null, setting one replaces its value.
    /// </summary>
    public class XMLSerializableDictionary : List<XMLSerializableDictionaryItem>
    {
        public string this[string key]
        {
            get
            {
                XMLSerializableDictionaryItem item = Find(i => i.Key == key);
                return item == null ? null : item.Value;
            }
            set
            {
                XMLSerializableDictionaryItem item = Find(i => i.Key == key);
                if (item == null)
                    Add(key, value);
                else
                    item.Value = value;
            }
        }

        public void Add(string key, string value)
        {
            Add(new XMLSerializableDictionaryItem(key, value));
        }
    }
}
