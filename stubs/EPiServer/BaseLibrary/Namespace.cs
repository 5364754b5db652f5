// Stand-in for the EPiServer CMS 5 host API: namespace named by the plug-in's using directives.
namespace EPiServer.BaseLibrary
{
    /// <summary>Marks the namespace; the plug-in uses none of its members.</summary>
    public static class BaseLibraryNamespace { }
}
