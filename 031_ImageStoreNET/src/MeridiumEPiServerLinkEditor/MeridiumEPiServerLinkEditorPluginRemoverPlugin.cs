/*
 * A server-only editor plugin that acts as a tool validator. It blocks creation of
 * MeridiumEPiServerLinkEditorPlugin in an HTML editor when the current page has a property named
 * after the editor ID plus "HideMeridiumLinkEditor", and allows every other tool.
 */
using EPiServer.Editor;
using System.Web;
using System.Web.UI;

namespace MeridiumEPiServerLinkEditor
{
    [EditorPlugIn(ServerOnly=true)]
    public class MeridiumEPiServerLinkEditorPluginRemoverPlugin : EPiServer.Editor.Tools.ToolBase, EPiServer.Editor.Tools.IToolValidator
    {
        #region IToolValidator Members

        bool EPiServer.Editor.Tools.IToolValidator.ValidateToolCreation(HtmlEditor editor, EPiServer.Editor.Tools.ToolBase tool)
        {
            // For example, an editor with ID "MainBody" looks up "MainBodyHideMeridiumLinkEditor";
            // only whether the lookup returns a non-null entry matters, not the property's value.
            if (editor.CurrentPage.Property[editor.ID + "HideMeridiumLinkEditor"] != null && tool is MeridiumEPiServerLinkEditorPlugin)
                return false;
            return true;
        }

        #endregion
    }
}
