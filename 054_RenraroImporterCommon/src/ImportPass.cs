/*
 * Four import passes, starting with Normal and ending with SkipDependentItems.
 */
namespace Renraro.ImporterCommon
{
    public enum ImportPass
    {
        Normal, BaseIdentityInherentFeatures, CreateAndReferenceInDependingLevel, SkipDependentItems
    }
}
