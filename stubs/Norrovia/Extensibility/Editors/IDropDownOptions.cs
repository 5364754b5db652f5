// Stand-in for the Norrovia host API: an add-in that supplies the options of its drop-down parameters.
using System.Collections;

namespace Norrovia.Extensibility.Editors
{
    public interface IDropDownOptions
    {
        Hashtable GetOptions(string dropdownName);
    }
}
