/*
 * Fail (0) or Skip (1); ThrowException and LogMessage are aliases of these.
 */
namespace Renraro.Model.ImporterStandardItems
{
    public enum BinaryCantRetrieveHandling
    {
        Fail,
        Skip,
        ThrowException = Fail,
        LogMessage = Skip
    }
}
