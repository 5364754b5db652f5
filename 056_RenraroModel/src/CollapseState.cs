/*
 * Expanded or collapsed state, stored as 0 and 1 respectively.
 */
namespace Renraro.Model
{
    public enum CollapseState
    {
        Expanded = 0,
        Collapsed = 1
    }
}
