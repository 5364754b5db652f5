// Stand-in for the EPiServer CMS 5 host API: how a property control renders.
namespace EPiServer.Core
{
    public enum RenderType
    {
        Default,
        Edit
    }
}
