/*
 * Dialog display modes, implicit values 0 to 2, with Condensed as default.
 */
namespace Renraro.Model
{
    public enum DialogViewMode
    {
        Condensed,
        Expanded,
        Debug
    }
}
