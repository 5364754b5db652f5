/*
 * Five value-set data types, with Unknown as the last value, 4.
 */
namespace Renraro.Actions.Analysis
{
    public enum ValueSetDataType
    {
        String = 0,
        Number = 1,
        Date = 2,
        Text = 3,
        Unknown = 4
    }
}
