// Stand-in for the Norrovia host API: whether the host groups an add-in's parameters.
using System;

namespace Norrovia.Extensibility.AddIns
{
    [AttributeUsage(AttributeTargets.Class)]
    public class AddInUseParameterGroupingAttribute : Attribute
    {
        public AddInUseParameterGroupingAttribute(bool value)
        {
            Value = value;
        }

        public bool Value { get; }
    }
}
