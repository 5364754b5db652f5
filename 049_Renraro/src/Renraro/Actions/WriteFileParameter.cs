/*
 * Three write-file parameters (Id, File and Par) with values 0 to 2.
 */
namespace Renraro.Actions
{
    public enum WriteFileParameter
    {
        Id = 0,
        File = 1,
        Par = 2
    }
}
