/*
 * Chooses whether a lookup that finds nothing returns null or throws.
 */
namespace Renraro.ImporterCommon
{
    public enum BehaviorIfNotFound
    {
        ReturnNull, ThrowException
    }
}
