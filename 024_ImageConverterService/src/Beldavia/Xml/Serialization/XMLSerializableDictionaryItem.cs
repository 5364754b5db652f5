// Beldavia helper library type that only the converter service uses: one key and value of an XMLSerializableDictionary.
namespace Beldavia.Xml.Serialization
{
    /// <summary>One key and value of an XMLSerializableDictionary.</summary>
    public class XMLSerializableDictionaryItem
    {
        public XMLSerializableDictionaryItem()
        {
        }

        public XMLSerializableDictionaryItem(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; set; }

        public string Value { get; set; }
    }
}
