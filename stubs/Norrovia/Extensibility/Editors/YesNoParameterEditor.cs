// Stand-in for the Norrovia host API: a parameter editor kind named in AddInParameterEditor (the stand-in host renders none).

namespace Norrovia.Extensibility.Editors
{
    public class YesNoParameterEditor
    {
    }
}
