// Stand-in for the Norrovia host API: add-in attribute read by the host's add-in manager.
using System;

namespace Norrovia.Extensibility.AddIns
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false)]
    public class AddInIgnoreAttribute : Attribute
    {
        public AddInIgnoreAttribute(bool value)
        {
            Value = value;
        }

        public bool Value { get; }
    }
}
