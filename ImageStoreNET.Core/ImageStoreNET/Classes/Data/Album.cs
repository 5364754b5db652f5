using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ImageStoreNET.Classes.Data
{
    /// <summary>
    /// An album of the image store. Read through DataFactory an album is a copy: changes are
    /// stored by DataFactory.UpdateAlbum. An id of 0 or less is a new album.
    /// </summary>
    [Serializable]
    public class Album
    {
        public Album() { }

        public Album(string name, int id)
        {
            Name = name;
            Id = id;
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public int ParentAlbumId { get; set; }

        /// <summary>The formats the album offers.</summary>
        public ConversionFormatList ConversionFormats { get; set; } = new ConversionFormatList();

        /// <summary>The metadata fields the album's images carry.</summary>
        public MetaDataList MetaData { get; set; } = new MetaDataList();

        public List<AlbumRight> Rights { get; set; } = new List<AlbumRight>();

        /// <summary>Null for the root album.</summary>
        [XmlIgnore]
        public Album ParentAlbum
        {
            get { return ParentAlbumId > 0 && ParentAlbumId != Id ? DataFactory.Instance.FindAlbum(ParentAlbumId) : null; }
        }

        [XmlIgnore]
        public AlbumList ChildAlbums
        {
            get { return DataFactory.Instance.GetChildAlbums(Id); }
        }

        /// <summary>The names below the root album, e.g. "/Products/Shoes".</summary>
        [XmlIgnore]
        public string AlbumPath
        {
            get
            {
                string path = "";
                for (Album album = this; album != null && album.ParentAlbum != null; album = album.ParentAlbum)
                    path = "/" + album.Name + path;
                return path;
            }
        }

        public Album Copy()
        {
            Album copy = (Album)MemberwiseClone();
            copy.ConversionFormats = (ConversionFormatList)ConversionFormats.Clone();
            copy.MetaData = MetaData.Clone;
            copy.Rights = new List<AlbumRight>(Rights);
            return copy;
        }
    }
}
