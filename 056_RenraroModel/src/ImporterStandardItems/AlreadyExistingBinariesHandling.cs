/*
 * Whether to reuse existing binaries; Replace has the same value as DoUseExistingBinaries (1).
 */
namespace Renraro.Model.ImporterStandardItems
{
    public enum AlreadyExistingBinariesHandling
    {
        DoNotUseExistingBinaries,
        DoUseExistingBinaries,
        Replace = DoUseExistingBinaries
    }
}
