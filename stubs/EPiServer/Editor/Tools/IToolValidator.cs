// Stand-in for the EPiServer CMS 5 host API: a plug-in that may veto the creation of editor tools.
namespace EPiServer.Editor.Tools
{
    public interface IToolValidator
    {
        bool ValidateToolCreation(HtmlEditor editor, ToolBase tool);
    }
}
