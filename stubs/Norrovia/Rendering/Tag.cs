// Stand-in for the Norrovia host API: a named template tag value.

namespace Norrovia.Rendering
{
    public class Tag
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
