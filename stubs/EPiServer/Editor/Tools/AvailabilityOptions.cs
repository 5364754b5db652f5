// Stand-in for the EPiServer CMS 5 host API: in which editor modes a tool is available.
namespace EPiServer.Editor.Tools
{
    public enum AvailabilityOptions
    {
        Normal,
        Html,
        Both
    }
}
