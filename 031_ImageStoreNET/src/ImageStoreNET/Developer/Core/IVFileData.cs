using System;
using ImageStoreNET.Classes.Data;
using ImageStoreNET.Classes.Util;

namespace ImageStoreNET.Developer.Core
{
    /// <summary>
    /// A store file as page templates see it.
    /// </summary>
    public class IVFileData
    {
        internal readonly DataObject _dataObject;

        internal IVFileData(DataObject dataObject)
        {
            _dataObject = dataObject;
        }

        /// <summary>Throws IVFileNotFoundException when there is no file with the id.</summary>
        public IVFileData(int fileId)
        {
            DataFactory.Instance.GetDataObject(fileId, out _dataObject);
            if (_dataObject == null)
                throw new IVFileNotFoundException("IVFileData " + fileId + " not found");
        }

        public int AlbumId
        {
            get { return _dataObject.AlbumId; }
        }

        /// <summary>Null when the file's album is gone.</summary>
        public IVAlbumData Album
        {
            get
            {
                Album album = _dataObject.Album;
                return album == null ? null : new IVAlbumData(album);
            }
        }

        public bool IsImage
        {
            get { return Array.IndexOf(ImageExtensions, OriginalFileExtension.ToLowerInvariant()) >= 0; }
        }

        private static readonly string[] ImageExtensions = { "jpg", "jpeg", "gif", "png", "bmp", "tif", "tiff" };

        /// <summary>The file's alt text ("" when it has none).</summary>
        public string AltText
        {
            get { return _dataObject.MetaDataDefaultValue ?? ""; }
        }

        public DateTime DateAdded
        {
            get { return _dataObject.DateAdded; }
        }

        /// <summary>The formats the file's album offers, with the file's URL in each.</summary>
        public IVConversionFormatCollection ConversionFormats
        {
            get
            {
                Album album = _dataObject.Album;
                return album == null ? new IVConversionFormatCollection() : new IVConversionFormatCollection(album.ConversionFormats, _dataObject.Id);
            }
        }

        public IVCategoryCollection Categories
        {
            get { return new IVCategoryCollection(_dataObject.Categories); }
        }

        public IVMetaDataCollection MetaData
        {
            get { return new IVMetaDataCollection(_dataObject.MetaData); }
        }

        public int Id
        {
            get { return _dataObject.Id; }
        }

        public string Title
        {
            get { return _dataObject.MetaDataDefaultValue; }
        }

        public string OriginalFileExtension
        {
            get { return _dataObject.OriginalFileExtension; }
        }

        public string Url
        {
            get { return UrlFactory.GetUrl(_dataObject.Id); }
        }
    }
}
