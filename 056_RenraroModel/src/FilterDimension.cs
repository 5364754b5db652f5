/*
 * Filter shape: single value 0, multiple values 1, min-max range 2.
 */
namespace Renraro.Model
{
    public enum FilterDimension
    {
        Single = 0,
        Multi = 1,
        MinMax = 2
    }
}
