// Stand-in for the EPiServer CMS 5 host API: the properties of a page, by name.
using System;
using System.Collections;
using System.Collections.Generic;

namespace EPiServer.Core
{
    [Serializable]
    public class PropertyDataCollection : IEnumerable<PropertyData>
    {
        private readonly List<PropertyData> _items = new List<PropertyData>();

        /// <summary>Null when the page has no property of that name.</summary>
        public PropertyData this[string name]
        {
            get { return _items.Find(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public void Add(PropertyData property)
        {
            _items.Add(property);
        }

        public IEnumerator<PropertyData> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
