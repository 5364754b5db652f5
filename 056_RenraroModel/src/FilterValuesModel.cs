/*
 * Filter value source, values 0 to 3, with None as the default.
 */
namespace Renraro.Model
{
    public enum FilterValuesModel
    {
        None = 0,
        ExplicitDistinct = 1,
        ExplicitMinMax = 2,
        Selectable = 3
    }
}
