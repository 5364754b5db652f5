// Stand-in for the EPiServer CMS 5 host API: where an editor tool shows.
namespace EPiServer.Editor
{
    public enum ToolUsage
    {
        None = 0,
        Toolbar = 1,
        Menu = 2,
        DropDown = 4
    }
}
