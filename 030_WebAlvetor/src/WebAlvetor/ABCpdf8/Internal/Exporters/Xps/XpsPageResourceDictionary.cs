/*
 * Writes the shared resource dictionary of one XPS page. The constructor adds a dictionary part to
 * the page, starts its root element and places a FixedPage.Resources reference to it in the page
 * markup, so it must be created at the point in the page where the resources belong. Add writes
 * each element into the part and records it by key for later lookups. Write can emit the recorded
 * elements again inline into another writer. Commit closes the root, commits the part and drops
 * the element map, so lookups and adds must happen before it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Xps.Packaging;
using WebAlvetor.ABCpdf8.Internal.Exporters.Xps.Markup;

namespace WebAlvetor.ABCpdf8.Internal.Exporters.Xps {
    internal sealed class XpsPageResourceDictionary : IDisposable
    {
        private Dictionary<string, Element> _elements;
        private XpsResourceDictionary _dictionary;
        private System.Xml.XmlWriter _xmlWriter;

        public XpsPageResourceDictionary(IXpsFixedPageWriter pageWriter)
        {
            _dictionary = pageWriter.AddResourceDictionary();
            _xmlWriter = System.Xml.XmlWriter.Create(_dictionary.GetStream());
            _xmlWriter.WriteStartElement("ResourceDictionary", "http://schemas.microsoft.com/xps/2005/06");
            // Declares the x prefix for the resource-dictionary key namespace used in keyed
            // elements.
            _xmlWriter.WriteAttributeString("xmlns", "x", null, "http://schemas.microsoft.com/xps/2005/06/resourcedictionary-key");
            _elements = new Dictionary<string, Element>();
            pageWriter.XmlWriter.WriteStartElement("FixedPage.Resources");
            pageWriter.XmlWriter.WriteStartElement("ResourceDictionary");
            // The page links to the separate part through its URI instead of listing the resources
            // inline.
            pageWriter.XmlWriter.WriteAttributeString("Source", _dictionary.Uri.ToString());
            pageWriter.XmlWriter.WriteEndElement();
            pageWriter.XmlWriter.WriteEndElement();
        }

        public void Write(XpsDocumentResources resources, System.Xml.XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("ResourceDictionary");
            foreach (Element element in Elements.Values)
                element.Add(resources, xmlWriter);
            xmlWriter.WriteEndElement();
        }

        public void Dispose()
        {
            if (_xmlWriter != null) {
                // Closes the writer without ending the root or committing the part; use Commit for
                // a finished dictionary.
                _xmlWriter.Close();
            }
        }

        public void Commit()
        {
            if (_xmlWriter != null) {
                _xmlWriter.WriteEndElement();
                _xmlWriter.Close();
                // The fields are set to null so that Commit or Dispose running later finds nothing
                // left to close.
                _xmlWriter = null;
            }

            if (_dictionary != null) {
                _dictionary.Commit();
                _dictionary = null;
            }

            _elements = null;
        }

        public bool Contains(string key)
        {
            return _elements.ContainsKey(key);
        }

        public bool TryGetValue(string key, out Element value)
        {
            return _elements.TryGetValue(key, out value); 
        }

        public void Add(XpsDocumentResources resources, Element element)
        {
            // The markup goes into the dictionary part; a key that is already present makes
            // Dictionary.Add throw ArgumentException.
            element.Add(resources, _xmlWriter);
            _elements.Add(element.Key, element);
        }

        public Element this[string key]
        {
            get
            {
                Element element;
                // Returns null for a key that is not present, where TryGetValue leaves the default
                // value.
                _elements.TryGetValue(key, out element);
                return element; 
            }
        }

        public Dictionary<string, Element> Elements
        {
            get { return _elements; }
        }
    }
}
