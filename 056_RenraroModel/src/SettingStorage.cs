/*
 * Stores settings of type T under the key each setting reports, loading them from the child
 * elements of an XML element and writing them back. A later setting with an existing key replaces
 * the earlier one. Settings loaded from XML skip Validate, AddOrUpdateSetting drops invalid ones,
 * and ToXml writes only entries that pass Validate.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Renraro.Model
{
    public class SettingStorage<T> where T : class, ISettingStorage, new()
    {
        private readonly Dictionary<string, T> dictionary = new Dictionary<string, T>();

        public SettingStorage(XElement storageElements = null)
        {
            if (storageElements != null)
            {
                foreach (var setting in storageElements.Elements())
                {
                    //validation is done on caller level
                    var s = new T();
                    // Initialize has to run first because GetKey reads the key from the
                    // initialized setting.
                    s.Initialize(setting);
                    addOrUpdateDictionary(s);
                }
            }
        }

        public bool IsEmpty() => dictionary.Count == 0;

        /// <summary> 
        /// adds or updates the inner dictionary with the given setting
        /// </summary>
        private void addOrUpdateDictionary(T setting)
        {
            var key = setting.GetKey();
            if (dictionary.ContainsKey(key))
            {
                dictionary[key] = setting;  //replace with new one
            }
            else
            {
                dictionary.Add(key, setting);
            }
        }

        public IEnumerable<XElement> ToXml()
        {
            var items = new List<XElement>();
            foreach (var setting in dictionary.Values.Where(s => s.Validate()))
            {
                items.Add(new XElement(setting.GetXmlElementName(), setting.ToXml()));
            }
            return items;
        }

        public void AddOrUpdateSetting(T t)
        {
            // An invalid setting is ignored, with no exception or return value to show it.
            if (t.Validate())
            {
                addOrUpdateDictionary(t);
            }
        }

        public T GetSetting(string key)
        {
            // A null or empty key returns null before the dictionary is touched, since the
            // dictionary rejects null keys.
            if (string.IsNullOrEmpty(key) || !dictionary.ContainsKey(key))
            {
                //no setting
                return null;
            }
            return dictionary[key];
        }

    }
}
