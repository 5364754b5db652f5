using System;
using EPiServer.Editor;
using EPiServer.Editor.Tools;

namespace ImageStoreNET.Plugins
{
    /// <summary>
    /// The rich-text editor's button that inserts an image from the image store.
    /// </summary>
    [EditorPlugIn(DisplayName = "QuasaRo", ToolbarName = "FirstToolbar", ToolbarIndex = 12544, MenuIndex = 8448, Usage = ToolUsage.Toolbar)]
    public class QuasaRoEditorPlugin : ToolBase, IInitializableTool
    {
        void IInitializableTool.Initialize(HtmlEditor editor)
        {
            string root = Classes.Data.DataFactory.Instance.IConfig.RootDir() ?? "/";
            if (!root.EndsWith("/"))
                root += "/";
            ClientScriptKey = root + "ImageStoreNet/Scripts/QuasaRoEditorPlugin.js";
            ClientScriptBlock = editor.GetScriptTag(ClientScriptKey, true);
            IconBase = "QuasaRoEditorPlugin";
            IconType = "gif";
            Availability = AvailabilityOptions.Both;
            ClientSideEnabled = String.Format("QuasaRoInsertImage('{0}');", editor.ClientID);
        }
    }
}
