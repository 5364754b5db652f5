// Stand-in for the EPiServer CMS 5 host API: base of editor tools; renders the tool with its icon and scripts.
using System.Web.UI;

namespace EPiServer.Editor.Tools
{
    public abstract class ToolBase : Control
    {
        public string ClientScriptKey { get; set; }

        public string ClientScriptBlock { get; set; }

        public string IconBase { get; set; }

        public string IconType { get; set; }

        public AvailabilityOptions Availability { get; set; }

        public string ClientSideEnabled { get; set; }

        public bool IsInitialized { get; set; } = true;

        public string Label { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            if (ClientScriptBlock != null)
                writer.Write(ClientScriptBlock);
            RenderTool(writer, Label, ClientID, ClientSideEnabled, IconBase + "Off." + IconType, IconBase + "Over." + IconType, 22, 22);
        }

        protected virtual void RenderTool(HtmlTextWriter output, string label, string clientID, string clientSideOnClick, string iconOff, string iconOver, int width, int height)
        {
            output.AddAttribute(HtmlTextWriterAttribute.Id, clientID);
            output.AddAttribute(HtmlTextWriterAttribute.Src, iconOff);
            output.AddAttribute(HtmlTextWriterAttribute.Onclick, clientSideOnClick ?? "");
            output.RenderBeginTag(HtmlTextWriterTag.Img);
            output.RenderEndTag();
        }
    }
}
