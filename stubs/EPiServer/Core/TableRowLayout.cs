// Stand-in for the EPiServer CMS 5 host API: how a property's edit row is laid out.
namespace EPiServer.Core
{
    public enum TableRowLayout
    {
        Default,
        Wide
    }
}
