using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using EPiServer.Core;
using EPiServer.Web.PropertyControls;
using ImageStoreNET.Classes;
using ImageStoreNET.Classes.Data;
using ImageStoreNET.Classes.Util;

namespace ImageStoreNET.Developer.WebControls
{
    /// <summary>
    /// Shows the file of a file property as an image tag; in edit mode a hidden field (named after
    /// the property) carries the chosen file id, set by the image bank dialog.
    /// </summary>
    public class PropertyFileControl : PropertyNumberControl
    {
        private HtmlInputHidden hi_fileId;

        public override void ApplyEditChanges()
        {
            SetValue(hi_fileId.Value);
        }

        protected override void CreateChildControls()
        {
            DataObject dataObject = null;
            if (Number > 0)
                DataFactory.Instance.GetDataObject(Number, out dataObject);

            if (RenderType == RenderType.Edit)
            {
                hi_fileId = new HtmlInputHidden();
                hi_fileId.ID = PropertyData.Name;
                hi_fileId.Value = dataObject == null ? "" : dataObject.Id.ToString();
                Controls.Add(hi_fileId);
                Controls.Add(new LiteralControl("<span>" + (dataObject == null ? "" : HttpUtility.HtmlEncode(dataObject.MetaDataDefaultValue)) + "</span>"));
                Controls.Add(new LiteralControl("<input type=\"button\" value=\"" + TranslateClass.Translate("/ImageStoreEPi/Edit/GetButton", "...") + "\" onclick=\"IV.OpenDialog('" + DataFactory.Instance.IConfig.RootDir() + "ImageStoreNET/Edit/Default2.aspx?imageId=' + document.getElementById('" + hi_fileId.ClientID + "').value, function(ret){ if(ret && ret.length > 0) document.getElementById('" + hi_fileId.ClientID + "').value = ret[0].ID; }, null, 'width=830,height=710', '')\" />"));
                return;
            }

            // A file that no longer exists renders nothing.
            if (dataObject != null)
                Controls.Add(new LiteralControl("<img src=\"" + HttpUtility.HtmlAttributeEncode(UrlFactory.GetUrl(dataObject.Id)) + "\" alt=\"" + HttpUtility.HtmlAttributeEncode(dataObject.MetaDataDefaultValue ?? "") + "\" />"));
        }
    }
}
