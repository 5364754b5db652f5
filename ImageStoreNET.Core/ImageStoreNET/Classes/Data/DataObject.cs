using System;
using System.IO;
using System.Xml.Serialization;

namespace ImageStoreNET.Classes.Data
{
    /// <summary>
    /// A file of the image store (or, for image lists, the list's entry): its stored file, album,
    /// categories and metadata values. Read through DataFactory a data object is a copy.
    /// </summary>
    [Serializable]
    public class DataObject
    {
        public int Id { get; set; }

        /// <summary>The name of the stored file in the image folder.</summary>
        public string Filename { get; set; }

        public string OriginalFilename { get; set; }

        public DateTime DateAdded { get; set; }

        public long PhysicalFileSize { get; set; }

        public int AlbumId { get; set; }

        public string SystemName { get; set; }

        public CategoryList Categories { get; set; } = new CategoryList();

        public MetaDataList MetaData { get; set; } = new MetaDataList();

        [XmlIgnore]
        public Album Album
        {
            get { return AlbumId > 0 ? DataFactory.Instance.FindAlbum(AlbumId) : null; }
        }

        /// <summary>The album's name in the current user-interface language.</summary>
        [XmlIgnore]
        public string TranslatedAlbumName
        {
            get
            {
                Album album = Album;
                return album == null ? null : TranslateClass.Translate("/ImageStoreEPi/Albums/" + album.Name, album.Name);
            }
        }

        /// <summary>The extension of the original file, without the dot ("jpg").</summary>
        [XmlIgnore]
        public string OriginalFileExtension
        {
            get { return Path.GetExtension(OriginalFilename ?? Filename ?? "").TrimStart('.'); }
        }

        /// <summary>The value of the first field used as alt text, else the original file name.</summary>
        [XmlIgnore]
        public string MetaDataDefaultValue
        {
            get
            {
                foreach (MetaData md in MetaData)
                    if (md.UseAsAltText && !string.IsNullOrEmpty(md.Value))
                        return md.Value;
                return OriginalFilename;
            }
        }

        [XmlIgnore]
        public FileInfo File
        {
            get { return new FileInfo(Path.Combine(DataFactory.Instance.ImageFolder.FullName, Filename)); }
        }

        public DataObject Copy()
        {
            DataObject copy = (DataObject)MemberwiseClone();
            copy.Categories = new CategoryList();
            copy.Categories.AddRange(Categories);
            copy.MetaData = MetaData.Clone;
            return copy;
        }
    }
}
