// Stand-in for the Norrovia host API: lets an add-in hide parameters/sections when a drop-down option is picked.
using System.Collections.Generic;

namespace Norrovia.Extensibility.Editors
{
    public interface IDropDownOptionActions
    {
        List<string> GetParametersToHide(string dropdownName, string optionKey);

        List<string> GetSectionsToHide(string dropdownName, string optionKey);
    }
}
