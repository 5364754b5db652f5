// Stand-in for the Meridium web library (utilities, HTML parser, link editor): the link-editor tool of the rich-text editor.
using EPiServer.Editor;
using EPiServer.Editor.Tools;

namespace MeridiumEPiServerLinkEditor
{
    [EditorPlugIn(DisplayName = "MeridiumLinkEditor", ToolbarName = "FirstToolbar", Usage = ToolUsage.Toolbar)]
    public class MeridiumEPiServerLinkEditorPlugin : ToolBase
    {
        public MeridiumEPiServerLinkEditorPlugin()
        {
            IconBase = "MeridiumLinkEditor";
            IconType = "gif";
        }
    }
}
