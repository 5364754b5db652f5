// Stand-in for the Norrovia host API: drop-down editor of an add-in parameter (options from IDropDownOptions).

namespace Norrovia.Extensibility.Editors
{
    public class DropDownParameterEditor
    {
    }
}
