/*
 * Grid view kind, values 0 to 2; SystemView is the default.
 */
namespace Renraro.Model
{
    public enum GridViewType
    {
        SystemView = 0,
        Group = 1,
        PersonalizedViewID = 2
    }
}
