// Stand-in for the Norrovia host API: the loops of a template, by name.
using System;
using System.Collections.ObjectModel;

namespace Norrovia.Rendering
{
    public class LoopCollection : KeyedCollection<string, Loop>
    {
        public LoopCollection()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        protected override string GetKeyForItem(Loop item)
        {
            return item.Name;
        }
    }
}
