// Stand-in for the Norrovia host API: a set of template tags, by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norrovia.Rendering
{
    public class TagCollection : List<Tag>
    {
        public bool ContainsTagName(string name)
        {
            return GetTagByName(name) != null;
        }

        public Tag GetTagByName(string name)
        {
            return this.FirstOrDefault(tag => string.Equals(tag.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
