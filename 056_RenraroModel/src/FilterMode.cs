/*
 * Filter interaction: Search is 0 and the default, Select is 1.
 */
namespace Renraro.Model
{
    public enum FilterMode
    {
        Search = 0,
        Select = 1
    }
}
