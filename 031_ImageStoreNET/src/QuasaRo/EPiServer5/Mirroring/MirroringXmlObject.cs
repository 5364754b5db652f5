/*
 * Serializable data holder describing one file for mirroring: its names, date added, size, album
 * path and description, categories, metadata, the album's conversion formats and one conversion
 * format. It has no logic; each property simply reads or writes its own backing field.
 */
using System;
using ImageStoreNET.Classes.Data;
namespace QuasaRo.EPiServer5.Mirroring{
	[Serializable]
	public class MirroringXmlObject{
		/// <summary>
		/// Leaves every field at its default: null strings and lists, DateTime.MinValue for
		/// DateAdded and 0 for FileSize.
		/// </summary>
		public MirroringXmlObject(){
		}

		#region Member variables
		private string _fileName;
		private string _originalFileName;
		private DateTime _dateAdded;
		private long _fileSize;
		private string _albumPath;
		private string _albumDescription;
		private CategoryList _categories;
		private MetaDataList _metadataList;
		private ConversionFormatList _albumConversionFormatCollection;
		/// <summary>
		/// Holds a single ConversionFormat, unlike AlbumConversionFormatCollection, which holds a
		/// list.
		/// </summary>
		private ConversionFormat _cftList;
		#endregion

		#region Properties
		public string FileName {
			get{
				return _fileName;
			}
			set{
				_fileName = value;
			}
		}
		public string OriginalFileName {
			get{
				return _originalFileName;
			}
			set{
				_originalFileName = value;
			}
		}
		public DateTime DateAdded {
			get{
				return _dateAdded;
			}
			set{
				_dateAdded = value;
			}
		}
		public long FileSize {
			get{
				return _fileSize;
			}
			set{
				_fileSize = value;
			}
		}
		public string AlbumPath {
			get{
				return _albumPath;
			}
			set{
				_albumPath = value;
			}
		}
		public string AlbumDescription {
			get{
				return _albumDescription;
			}
			set{
				_albumDescription = value;
			}
		}
		public CategoryList CategoryCollection {
			get{
				return _categories;
			}
			set{
				_categories = value;
			}
		}
		public MetaDataList MetaDateCollection {
			get{
				return _metadataList;
			}
			set{
				_metadataList = value;
			}
		}
		public ConversionFormatList AlbumConversionFormatCollection {
			get{
				return _albumConversionFormatCollection;
			}
			set{
				_albumConversionFormatCollection = value;
			}
		}
		public ConversionFormat ConversionFormat {
			get{
				return _cftList;
			}
			set{
				_cftList = value;
			}
		}
		#endregion
	}
}
