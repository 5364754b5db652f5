// Stand-in for the Norrovia host API: grouped drop-down parameter editor and its option item.

namespace Norrovia.Extensibility.Editors
{
    public class GroupedDropDownParameterEditor
    {
        public class DropDownItem
        {
            public DropDownItem(string label, string group, string value)
            {
                Label = label;
                Group = group;
                Value = value;
            }

            public string Label { get; }

            public string Group { get; }

            public string Value { get; }

            public override string ToString()
            {
                return Group + " / " + Label;
            }
        }
    }
}
