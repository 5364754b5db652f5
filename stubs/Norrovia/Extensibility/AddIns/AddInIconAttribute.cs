// Stand-in for the Norrovia host API: the icon the host shows for an add-in.
using System;
using Norrovia.Core.UI.Icons;

namespace Norrovia.Extensibility.AddIns
{
    [AttributeUsage(AttributeTargets.Class)]
    public class AddInIconAttribute : Attribute
    {
        public AddInIconAttribute(KnownIcon icon)
        {
            Icon = icon;
        }

        public KnownIcon Icon { get; }
    }
}
