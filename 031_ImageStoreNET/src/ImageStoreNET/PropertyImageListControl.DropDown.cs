using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using EPiServer.Web.PropertyControls;
using EPiServer.Core;
using EPiServer.PlugIn;

using ImageStoreNET.Classes.Data;
using ImageStoreNET.Classes.Handlers;
using ImageStoreNET.Classes.Util;

namespace ImageStoreNET
{
    internal class PropertyImageListControl : PropertyNumberControl
    {
        private DropDownList dropListImageList;

        protected override void CreateChildControls()
        {
            DataObjectList imageLists = new DataObjectList();
            DataFactory.Instance.GetImageLists(imageLists, false);
           
            this.dropListImageList = new DropDownList();
            // The empty first item lets editors clear the selection; applying it stores an empty
            // value.
            this.dropListImageList.Items.Add(new ListItem("", ""));
			foreach (DataObject imageList in imageLists)
			{
				//We don't want to show system image list link
				if (imageList.Id == 2) 
					continue;
				this.dropListImageList.Items.Add(new ListItem(imageList.SystemName, imageList.Id.ToString()));
			}
			// If Number matches no remaining item, such as id 2, the empty first item stays selected.
			if (this.dropListImageList.Items.FindByValue(this.Number.ToString()) != null)
				this.dropListImageList.SelectedValue = this.Number.ToString();
            // Append as child control
            this.Controls.Add(this.dropListImageList);
        }

        public override void ApplyEditChanges()
        {
            this.SetValue(this.dropListImageList.SelectedItem.Value);            
        }
    }
}
