// Stand-in for the COM+ catalog itself: collections are kept in an XML file under the user's profile
// (ApplicationData/COMAdmin/catalog.xml), each collection named and bound to the key of its parent item.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace COMAdmin
{
    internal static class CatalogStore
    {
        internal static string FilePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "COMAdmin", "catalog.xml"); }
        }

        internal static List<COMAdminCatalogObject> Load(string name, string parentKey)
        {
            var items = new List<COMAdminCatalogObject>();
            XElement collection = Find(Read(), name, parentKey);
            if (collection == null)
            {
                return items;
            }
            foreach (XElement element in collection.Elements("Object"))
            {
                var item = new COMAdminCatalogObject((string)element.Attribute("Key"));
                foreach (XElement value in element.Elements("Value"))
                {
                    object data = (string)value.Attribute("Type") == "Int32"
                        ? int.Parse(value.Value, CultureInfo.InvariantCulture)
                        : value.Value;
                    item.set_Value((string)value.Attribute("Name"), data);
                }
                items.Add(item);
            }
            return items;
        }

        internal static int Save(string name, string parentKey, List<COMAdminCatalogObject> items, List<string> removedKeys)
        {
            XDocument document = Read();
            XElement collection = Find(document, name, parentKey);
            if (collection == null)
            {
                collection = new XElement("Collection", new XAttribute("Name", name), new XAttribute("Parent", parentKey));
                document.Root.Add(collection);
            }
            collection.RemoveNodes();
            foreach (COMAdminCatalogObject item in items)
            {
                collection.Add(new XElement("Object", new XAttribute("Key", item.Key),
                    item.Values.Select(v => new XElement("Value",
                        new XAttribute("Name", v.Key),
                        new XAttribute("Type", v.Value is int ? "Int32" : "String"),
                        Convert.ToString(v.Value, CultureInfo.InvariantCulture)))));
            }
            // A removed item takes the collections below it (components, roles, users in role) with it.
            var keys = new Queue<string>(removedKeys);
            while (keys.Count > 0)
            {
                string key = keys.Dequeue();
                foreach (XElement child in document.Root.Elements("Collection").Where(c => (string)c.Attribute("Parent") == key).ToList())
                {
                    foreach (XElement element in child.Elements("Object"))
                    {
                        keys.Enqueue((string)element.Attribute("Key"));
                    }
                    child.Remove();
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            document.Save(FilePath);
            return items.Count + removedKeys.Count;
        }

        private static XDocument Read()
        {
            return File.Exists(FilePath) ? XDocument.Load(FilePath) : new XDocument(new XElement("Catalog"));
        }

        private static XElement Find(XDocument document, string name, string parentKey)
        {
            return document.Root.Elements("Collection").FirstOrDefault(c =>
                (string)c.Attribute("Name") == name && (string)c.Attribute("Parent") == parentKey);
        }
    }
}
