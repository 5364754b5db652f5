/*
 * Three ways to handle an item: create it, ignore it, or fail.
 */
namespace Renraro.ImporterCommon
{
    public enum ItemCreationHandling
    {
        Create, Ignore, Fail
    }
}
