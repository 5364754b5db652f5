using ImageStoreNET.Classes.Data;

namespace ImageStoreNET.Developer.Core
{
    /// <summary>
    /// An album as page templates see it.
    /// </summary>
    public class IVAlbumData
    {
        internal readonly Album _album;

        internal IVAlbumData(Album album)
        {
            _album = album;
        }

        public int Id
        {
            get { return _album.Id; }
        }

        public string Name
        {
            get { return _album.Name; }
        }

        public string Description
        {
            get { return _album.Description; }
        }

        /// <summary>The names below the root album, e.g. "/Products/Shoes".</summary>
        public string Path
        {
            get { return _album.AlbumPath; }
        }

        /// <summary>Null for the root album.</summary>
        public IVAlbumData ParentAlbum
        {
            get
            {
                Album parent = _album.ParentAlbum;
                return parent == null ? null : new IVAlbumData(parent);
            }
        }

        public int NrOfFiles
        {
            get { return DataFactory.Instance.Read(store => store.Files.FindAll(f => f.AlbumId == _album.Id).Count); }
        }
    }
}
