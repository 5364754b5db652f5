/*
 * Join modes with explicit values; LeftJoin (6) and FullJoin (7) are declared after RightJoin (8).
 */
namespace Renraro.Actions
{
    public enum JoinMode
    {
        WhereLeftIsNull = 1,
        WhereRightIsNull = 2,
        InnerJoin = 4,
        RightJoin = 8,
        LeftJoin = 6,
        FullJoin = 7
    }
}
