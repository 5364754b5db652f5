using System.Collections.Generic;

namespace QuasaRoOfficeData
{
    /// <summary>
    /// Marked serializable, but the base class and the metadata and category types are not.
    /// </summary>
    [System.Serializable]
    public class ExternAlbumData : ExternDataBase
    {
        public ExternAlbumData()
        {
        }

        /// <summary>
        /// Stores the given lists as they are, so later changes to them show through this album;
        /// the inherited Id is not set.
        /// </summary>
        public ExternAlbumData(int albumID, string albumName, int parentAlbumId, List<ExternMetaData> metadata, List<ExternCategory> categories)
        {
            AlbumID = albumID;
            AlbumName = albumName;
            ParentAlbumId = parentAlbumId;
            Metadata = metadata;
            Categories = categories;
        }

        public int AlbumID { get; set; }
        public string AlbumName { get; set; }
        /// <summary>
        /// Holds the parent album's id; whether the root uses zero is not set here.
        /// </summary>
        public int ParentAlbumId { get; set; }

        /// <summary>
        /// Gets or sets the album meta data.
        /// </summary>
        /// <value>
        /// The meta data.
        /// </value>
        public List<ExternMetaData> Metadata { get; set; }

        /// <summary>
        /// Gets or sets the categories.
        /// </summary>
        /// <value>
        /// The categories.
        /// </value>
        public List<ExternCategory> Categories { get; set; }
    }
}
