using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using EPiServer.Core;
using EPiServer.Web.PropertyControls;
using ImageStoreNET.Classes.Data;
using ImageStoreNET.Developer.Core;

namespace ImageStoreNET.Developer.WebControls
{
    /// <summary>
    /// Shows the files of a file list property as a list of image tags, in the stored order; in
    /// edit mode a hidden field (named after the property) carries the comma-separated ids.
    /// </summary>
    public class PropertyFileListControl : PropertyLongStringControl
    {
        private HtmlInputHidden hi_fileIds;

        public override void ApplyEditChanges()
        {
            SetValue(hi_fileIds.Value);
        }

        protected override void CreateChildControls()
        {
            if (RenderType == RenderType.Edit)
            {
                hi_fileIds = new HtmlInputHidden();
                hi_fileIds.ID = PropertyData.Name;
                hi_fileIds.Value = PropertyData.Value == null ? "" : PropertyData.Value.ToString();
                Controls.Add(hi_fileIds);
                Controls.Add(new LiteralControl("<input type=\"button\" value=\"...\" onclick=\"IV.OpenDialog('" + DataFactory.Instance.IConfig.RootDir() + "ImageStoreNET/Edit/Default2.aspx?multiple=true&ids=' + document.getElementById('" + hi_fileIds.ClientID + "').value, function(ret){ if(ret){ var ids = []; for(var i = 0; i < ret.length; i++) ids.push(ret[i].ID); document.getElementById('" + hi_fileIds.ClientID + "').value = ids.join(','); } }, null, 'width=830,height=710', '')\" />"));
                return;
            }

            PropertyQuasaRoFileList fileList = PropertyData as PropertyQuasaRoFileList;
            if (fileList == null)
                return;
            StringBuilder html = new StringBuilder("<ul class=\"QuasaRoFileList\">");
            int count = 0;
            foreach (IVFileData file in fileList)
            {
                html.Append("<li><img src=\"" + HttpUtility.HtmlAttributeEncode(file.Url) + "\" alt=\"" + HttpUtility.HtmlAttributeEncode(file.Title ?? "") + "\" /></li>");
                count++;
            }
            html.Append("</ul>");
            if (count > 0)
                Controls.Add(new LiteralControl(html.ToString()));
        }
    }
}
