// Stand-in for the Norrovia host API: marks a property as an add-in parameter the host edits.
using System;

namespace Norrovia.Extensibility.AddIns
{
    [AttributeUsage(AttributeTargets.Property)]
    public class AddInParameterAttribute : Attribute
    {
        public AddInParameterAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
