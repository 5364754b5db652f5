// Stand-in for the Norrovia host API: a loop of a template: rows of tags, filled with SetTag and CommitLoop.
using System;
using System.Collections.Generic;

namespace Norrovia.Rendering
{
    public class Loop
    {
        private readonly Dictionary<string, List<IDictionary<string, object>>> rows = new Dictionary<string, List<IDictionary<string, object>>>();

        private Dictionary<string, object> current = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public Loop(string name, Template template)
        {
            Name = name;
            Template = template;
        }

        public string Name { get; }

        public Template Template { get; }

        public void SetTag(string name, object value)
        {
            current[name] = value;
        }

        public void CommitLoop()
        {
            rows[(rows.Count + 1).ToString()] = new List<IDictionary<string, object>> { current };
            current = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        }

        public Dictionary<string, List<IDictionary<string, object>>> GetRawTags()
        {
            return rows;
        }
    }
}
