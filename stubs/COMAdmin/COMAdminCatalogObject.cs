// Stand-in for the COM+ Admin type library: a catalog item holding named values under a key.
using System;
using System.Collections.Generic;

namespace COMAdmin
{
    public class COMAdminCatalogObject : ICatalogObject
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly string mKey;

        internal COMAdminCatalogObject(string key)
        {
            mKey = key;
        }

        public object get_Value(string bstrPropName)
        {
            object value;
            return Values.TryGetValue(bstrPropName, out value) ? value : null;
        }

        public void set_Value(string bstrPropName, object val)
        {
            Values[bstrPropName] = val;
        }

        public object Key
        {
            get { return mKey; }
        }

        public object Name
        {
            get { return get_Value("Name") ?? get_Value("User") ?? ""; }
        }
    }
}
