// Stand-in for the Norrovia host API: add-in attribute read by the host's add-in manager.
using System;

namespace Norrovia.Extensibility.AddIns
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false)]
    public class AddInParameterOrderAttribute : Attribute
    {
        public AddInParameterOrderAttribute(int value)
        {
            Value = value;
        }

        public int Value { get; }
    }
}
