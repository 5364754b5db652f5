/*
 * Four stage kinds numbered 0 to 3, with Empty last.
 */
namespace Renraro.Model.ImporterCommon
{
    public enum StageKind
    { 
        ById, 
        ByValue, 
        BothByIdAndValue,
        Empty
    }
}
