/*
 * Two-valued flag that marks something as a base or not a base.
 */
namespace Renraro.ImporterCommon
{
    public enum BaseKind
    {
        IsBase, IsNotBase
    }
}
