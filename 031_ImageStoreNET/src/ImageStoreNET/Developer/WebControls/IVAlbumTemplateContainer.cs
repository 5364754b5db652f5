using System.Web.UI;
using ImageStoreNET.Developer.Core;

namespace ImageStoreNET.Developer.WebControls
{
    /// <summary>
    /// Holds the album for a template of a file list (the new-album template).
    /// </summary>
    public class IVAlbumTemplateContainer : Control, INamingContainer
    {
        private readonly IVAlbumData _album;

        public IVAlbumTemplateContainer(IVAlbumData album)
        {
            _album = album;
        }

        public IVAlbumData CurrentAlbum
        {
            get { return _album; }
        }
    }
}
