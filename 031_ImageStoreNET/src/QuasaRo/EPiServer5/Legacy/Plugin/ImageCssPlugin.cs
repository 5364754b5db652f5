using System;
using System.Web;
using System.Web.UI;
using EPiServer.Editor;
using EPiServer.Editor.Tools;
using EPiServer.Configuration;

namespace QuasaRo.EPiServer5.Legacy.Plugin
{
    /// <summary>
    /// Adds a CSS class dropdown for images to the rich-text editor toolbar.
    /// </summary>
    [EPiServer.Editor.EditorPlugIn(DisplayName = "ImageCss", 
        ToolbarName="SecondToolbar", 
        ToolbarIndex=12288, MenuIndex=8192, Usage=ToolUsage.DropDown)]
    public class ImageCssPlugin : ToolBase, IInitializableTool
    {
        string _ePiBasePath;

        #region IInitializableTool Members

        void IInitializableTool.Initialize(HtmlEditor editor)
        {
            // The script path is built from the site root, which EPiBasePath keeps ending in a
            // slash.
            ClientScriptKey = EPiBasePath + "ImageStoreNet/Scripts/ImageCss.js";
            ClientScriptBlock = editor.GetScriptTag(ClientScriptKey, true);
            editor.RegisterJavascriptCode("unformatPreservedTagsFromConfig",
            String.Format(System.Globalization.CultureInfo.InvariantCulture, "window.unformatPreservedTagsFromConfig = '{0}';",
                    Settings.Instance.UIEditorUnformattingPersistedTags));

            IconBase = "QuasaRoEditorPlugin";
            IconType = "gif";
            Availability = AvailabilityOptions.Both;

            // Set before the ClientID check, so it is assigned even when initialization stops
            // early.
            ClientSideEnabled = String.Format("IsCssDropdownEnabled('{0}', {1});", editor.ClientID, ClientID);

            // Without a ClientID the dropdown has no id to target, so the tool is marked
            // uninitialized and its menu scripts are not registered.
            if (String.IsNullOrEmpty(ClientID))
            {
                // if clientID is not set the plugin will experience serverside errors
                // when removing an image from a page and the EPiServer Editor is on.
                IsInitialized = false;
                return;
            }

            var removeFormattingText = ImageStoreNET.Classes.Data.DataFactory.Instance.IConfig.Translate("/ImageStoreEPi/ImageCssPlugin/RemoveFormatting", "Remove Formatting"); 

            // The dropdown is inserted before the Remove Formatting option is added to it.
            editor.Menu.AddRenderScript(String.Format("insertCssDropdown('{0}', {1});", editor.ClientID, ClientID), false);
            // The translated text goes into a single-quoted JavaScript string as it is, so a quote
            // in the translation would end that string.
            editor.Menu.AddRenderScript(String.Format("AddFormattingOptionIV('{0}', '{1}', '{2}');", removeFormattingText, "REMOVEFORMAT", editor.ClientID), false);
        }

        #endregion

        /// <summary>
        /// Renders the plugin.
        /// </summary>
        /// <param name="output">An HtmlTextWriter.</param>
        /// <param name="label">The label property.</param>
        /// <param name="clientID">The clientID property.</param>
        /// <param name="clientSideOnClick">The clientSideOnClick property.</param>
        /// <param name="iconOff">The iconOff property.</param>
        /// <param name="iconOver">The iconOver property.</param>
        /// <param name="width">The width property.</param>
        /// <param name="height">The height property.</param>
        protected override void RenderTool(HtmlTextWriter output, string label, string clientID, string clientSideOnClick,
            string iconOff, string iconOver, int width, int height)
        {
            // This is an empty tag used to dynamically update the dropdown
            output.AddAttribute(HtmlTextWriterAttribute.Id, clientID);
            output.AddAttribute(HtmlTextWriterAttribute.Name, clientID);
            output.RenderBeginTag(HtmlTextWriterTag.Div);
            output.RenderEndTag();
        }

        string EPiBasePath
        {
            get
            {
                if (_ePiBasePath == null)
                {
                    // A null root becomes "/"; any other root gets a trailing slash, so "/cms"
                    // becomes "/cms/".
                    _ePiBasePath = ImageStoreNET.Classes.Data.DataFactory.Instance.IConfig.RootDir();

                    if (_ePiBasePath == null)
                        _ePiBasePath = "/";
                    else if (!_ePiBasePath.EndsWith("/"))
                        _ePiBasePath = _ePiBasePath + "/";
                }

                return _ePiBasePath;
            }
        }
    }
}
