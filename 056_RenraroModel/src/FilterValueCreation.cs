/*
 * How filter values arise: none 0, auto 1, defined 2.
 */
namespace Renraro.Model
{
    public enum FilterValueCreation
    {
        None = 0,
        Auto = 1,
        Defined = 2
    }
}
