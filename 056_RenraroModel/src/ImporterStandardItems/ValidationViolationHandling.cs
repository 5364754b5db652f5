/*
 * Handling of validation violations; three base values, with aliases pointing at them.
 */
namespace Renraro.Model.ImporterStandardItems
{
    public enum ValidationViolationHandling
    {
        CreateValue,
        IgnoreValue,
        Fail,
        FailWithError = Fail,
        Warn = IgnoreValue,
        Nothing = CreateValue,
        /// <summary>
        /// Set explicitly to 3, a fourth distinct value after Fail (2).
        /// </summary>
        None = 3
    }
}
