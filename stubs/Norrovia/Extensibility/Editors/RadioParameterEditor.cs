// Stand-in for the Norrovia host API: radio-button editor of an add-in parameter (options from IDropDownOptions).

namespace Norrovia.Extensibility.Editors
{
    public class RadioParameterEditor
    {
    }
}
