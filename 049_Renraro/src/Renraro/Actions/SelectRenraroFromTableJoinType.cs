/*
 * Two join types, Inner (0) and Left (1), so Inner is the default.
 */
namespace Renraro.Actions
{
    public enum SelectRenraroFromTableJoinType
    {
        Inner = 0,
        Left = 1
    }
}
