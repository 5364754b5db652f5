/*
 * Three-valued enum; None is 0, so it is the default value.
 */
namespace Renraro.Model
{
    public enum SearchScope
    {
        None,
        Exact,
        Intervals
    }
}
