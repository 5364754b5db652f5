// Stand-in for the Norrovia host API: the name the host shows for an add-in.
using System;

namespace Norrovia.Extensibility.AddIns
{
    [AttributeUsage(AttributeTargets.Class)]
    public class AddInNameAttribute : Attribute
    {
        public AddInNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
