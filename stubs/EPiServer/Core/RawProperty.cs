// Stand-in for the EPiServer CMS 5 host API: a property as it travels in an export package.
using System;

namespace EPiServer.Core
{
    [Serializable]
    public class RawProperty
    {
        public string Name { get; set; }

        public string TypeName { get; set; }

        public string Value { get; set; }

        public bool IsNull
        {
            get { return Value == null; }
        }
    }
}
