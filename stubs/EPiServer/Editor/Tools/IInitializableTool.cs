// Stand-in for the EPiServer CMS 5 host API: a tool that sets itself up against its editor.
namespace EPiServer.Editor.Tools
{
    public interface IInitializableTool
    {
        void Initialize(HtmlEditor editor);
    }
}
