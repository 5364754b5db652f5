using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EPiServer.Core;
using EPiServer.Web.PropertyControls;
using ImageStoreNET.Classes.Data;

namespace ImageStoreNET.Developer.WebControls
{
    /// <summary>
    /// Shows the album of an album property by name; in edit mode a list of all albums (by path)
    /// to choose from.
    /// </summary>
    public class PropertyAlbumControl : PropertyNumberControl
    {
        private DropDownList dropListAlbum;

        public override void ApplyEditChanges()
        {
            SetValue(dropListAlbum.SelectedValue);
        }

        private void AddAlbums(Album album, string path)
        {
            dropListAlbum.Items.Add(new ListItem(path + album.Name, album.Id.ToString()));
            foreach (Album child in album.ChildAlbums)
                AddAlbums(child, path + album.Name + "/");
        }

        protected override void CreateChildControls()
        {
            if (RenderType == RenderType.Edit)
            {
                dropListAlbum = new DropDownList();
                dropListAlbum.ID = PropertyData.Name;
                dropListAlbum.Items.Add(new ListItem("", ""));
                AddAlbums(DataFactory.Instance.RootAlbum, "");
                if (dropListAlbum.Items.FindByValue(Number.ToString()) != null)
                    dropListAlbum.SelectedValue = Number.ToString();
                Controls.Add(dropListAlbum);
                return;
            }

            Album shown = Number > 0 ? DataFactory.Instance.FindAlbum(Number) : null;
            if (shown != null)
                Controls.Add(new LiteralControl("<span class=\"QuasaRoAlbum\">" + HttpUtility.HtmlEncode(shown.Name) + "</span>"));
        }
    }
}
