// Stand-in for the Norrovia host API: whether the host orders an add-in's parameters.
using System;

namespace Norrovia.Extensibility.AddIns
{
    [AttributeUsage(AttributeTargets.Class)]
    public class AddInUseParameterOrderingAttribute : Attribute
    {
        public AddInUseParameterOrderingAttribute(bool value)
        {
            Value = value;
        }

        public bool Value { get; }
    }
}
