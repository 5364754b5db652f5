// Stand-in for the Meridium web library (utilities, HTML parser, link editor): an img element built in code.
using System.IO;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Meridium.Web.HTMLElements
{
    public class MeridiumHTMLImage : HtmlImage
    {
        /// <summary>The element's markup, HTML style ("&lt;img ...&gt;", not self-closed).</summary>
        public string Tag
        {
            get
            {
                using (StringWriter text = new StringWriter())
                {
                    RenderControl(new HtmlTextWriter(text));
                    string tag = text.ToString().Trim();
                    return tag.EndsWith(" />") ? tag.Substring(0, tag.Length - 3) + ">" : tag;
                }
            }
        }
    }
}
