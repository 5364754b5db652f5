using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using ImageStoreNET.CMS;
using ImageStoreNET.CMS.Data;
using ImageStoreNET.CMS.EPiServerInterfaces;
using ImageStoreNET.Classes.Handlers;
using ImageStoreNET.Classes.Util;
using ImageStoreNET.Developer;
using log4net;

namespace ImageStoreNET.Classes.Data
{
    /// <summary>
    /// The image store: albums, files, categories, metadata, conversion formats and image lists,
    /// kept in imagestore.xml under the configured data folder, with the files in its Images
    /// folder. Reads return copies; every change is saved at once, raised to the event factory
    /// and sent to the remote sites' caches through IConfig.NotifyListeners. It also holds the image
    /// converter's settings and temp files.
    /// </summary>
    public class DataFactory
    {
        public const int CacheTypeFile = 1;
        public const int CacheTypeAlbum = 2;
        public const int CacheTypeCategory = 3;
        public const int CacheTypeMetaData = 4;
        public const int CacheTypeConversionFormat = 5;
        public const int CacheTypeImageList = 6;

        public const int RootAlbumId = 1;
        public const int OriginalConversionFormatId = 1;
        public const int SmallThumbnailConversionFormatId = 2;

        public static readonly string NoImageUrl = "/ImageStoreNET/Images/noimage.gif";

        private static readonly ILog Log = LogManager.GetLogger(typeof(DataFactory));
        private static readonly object _lock = new object();
        private static DataFactory _instance;

        private readonly ImageStoreSection _section;
        private readonly string _storeFile;
        private StoreData _store;
        private IConfig _config;
        private IPage _page;
        private ISecurity _security;
        private IIVEventFactory _eventFactory;

        private DataFactory(ImageStoreSection section)
        {
            _section = section;
            Directory.CreateDirectory(section.DataPath);
            _storeFile = Path.Combine(section.DataPath, "imagestore.xml");
            foreach (DirectoryInfo folder in new[] { ImageFolder, TempImageFolder, EditedImageFolder, ExternalImageFolder, ShoppingOrderFolder })
                folder.Create();
            _store = Load();
        }

        /// <summary>A factory with the converter's settings alone: it has no store.</summary>
        public DataFactory()
        {
        }

        /// <summary>
        /// The store of the configuration section; without the section (the converter service alone)
        /// a factory with the converter's settings and no store.
        /// </summary>
        public static DataFactory Instance
        {
            get
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        ImageStoreSection section = ConfigurationManager.GetSection(ImageStoreSection.SectionName) as ImageStoreSection;
                        _instance = section == null ? new DataFactory() : new DataFactory(section);
                    }
                    return _instance;
                }
            }
        }

        /// <summary>The configuration section; the converter's factory has none, and no store.</summary>
        private ImageStoreSection Section
        {
            get
            {
                if (_section == null)
                    throw new ConfigurationErrorsException("The " + ImageStoreSection.SectionName + " configuration section is missing");
                return _section;
            }
        }

        /// <summary>The store; like Section, it throws in a factory without the configuration section.</summary>
        private StoreData Store
        {
            get { return Section == null ? null : _store; }
        }

        #region Settings and CMS implementations

        public IConfig IConfig
        {
            get { return _config ?? (_config = Create<IConfig>(Section.ConfigType)); }
        }

        public IPage IPage
        {
            get { return _page ?? (_page = Create<IPage>(Section.PageType)); }
        }

        public ISecurity ISecurity
        {
            get { return _security ?? (_security = Create<ISecurity>(Section.SecurityType)); }
        }

        /// <summary>Null when no event factory is configured.</summary>
        public IIVEventFactory IEventFactory
        {
            get
            {
                if (_eventFactory == null && _section != null && !string.IsNullOrEmpty(_section.EventFactoryType))
                    _eventFactory = Create<IIVEventFactory>(_section.EventFactoryType);
                return _eventFactory;
            }
        }

        /// <summary>The event factory the converter notifies: the configured one unless one is set.</summary>
        public IIVEventFactory IIVEventFactory
        {
            get { return IEventFactory; }
            set { _eventFactory = value; }
        }

        private static T Create<T>(string typeName)
        {
            Type type = Type.GetType(typeName, true);
            return (T)Activator.CreateInstance(type);
        }

        public string SitePrefix
        {
            get { return Section.SitePrefix; }
        }

        public string ApplicationBasePath
        {
            get { return Section.ApplicationBasePath; }
        }

        public string MirroringVirtualPath
        {
            get { return Section.MirroringVirtualPath; }
        }

        public bool ExportQuasaRoProperties
        {
            get { return Section.ExportQuasaRoProperties; }
        }

        public TimeSpan TempFileLifetime
        {
            get { return TimeSpan.FromHours(Section.TempFileLifetimeHours); }
        }

        public RemoteSitesConfigurationElementCollection RemoteSites
        {
            get { return Section.RemoteSites; }
        }

        public User SystemUser
        {
            get { return new User("System", true); }
        }

        public DirectoryInfo ImageFolder
        {
            get { return new DirectoryInfo(Path.Combine(Section.DataPath, "Images")); }
        }

        public DirectoryInfo TempImageFolder
        {
            get { return new DirectoryInfo(Path.Combine(Section.DataPath, "Temp")); }
        }

        public DirectoryInfo EditedImageFolder
        {
            get { return new DirectoryInfo(Path.Combine(ImageFolder.FullName, "Edited")); }
        }

        public string EditedConversionFormatImageFolder
        {
            get { return Path.Combine(EditedImageFolder.FullName, "ConversionFormats"); }
        }

        public DirectoryInfo ExternalImageFolder
        {
            get { return new DirectoryInfo(Path.Combine(Section.DataPath, "External")); }
        }

        public DirectoryInfo ShoppingOrderFolder
        {
            get { return new DirectoryInfo(Path.Combine(Section.DataPath, "ShoppingOrders")); }
        }

        #endregion

        #region Converter settings

        public bool PreserveIPTC { get; set; }

        public int DefaultImageCompressionQuality { get; set; } = 85;

        public bool EnableICCProfiles { get; set; }

        public DirectoryInfo ICCProfileFolder { get; set; }

        public ImageEffectSettings ImageEffectSettings { get; set; } = new ImageEffectSettings();

        public ImageMaskSettingsCollection ImageMaskSettings { get; set; } = new ImageMaskSettingsCollection();

        /// <summary>Image file drawn in the middle of images made for the Watermark scope.</summary>
        public string WatermarkImage { get; set; }

        /// <summary>Root of the converter's temp folders (default: the system temp folder's ImageStoreNET).</summary>
        public DirectoryInfo TempFolder { get; set; } = new DirectoryInfo(Path.Combine(Path.GetTempPath(), "ImageStoreNET"));

        /// <summary>A new file name in the temp folder folderName, ending like fileName; the file is not created.</summary>
        public FileInfo GetTempFile(string folderName, string fileName)
        {
            DirectoryInfo folder = TempFolder.CreateSubdirectory(folderName);
            string name = Path.GetFileNameWithoutExtension(fileName) + "_" + Guid.NewGuid().ToString("N") + Path.GetExtension(fileName);
            return new FileInfo(Path.Combine(folder.FullName, name));
        }

        /// <summary>Copies file into the temp folder folderName under a new name and returns the copy.</summary>
        public FileInfo CopyToTemp(FileInfo file, string folderName, ImageScopes scope)
        {
            FileInfo target = GetTempFile(folderName, file.Name);
            return file.CopyTo(target.FullName);
        }

        #endregion

        #region Store

        private StoreData Load()
        {
            if (File.Exists(_storeFile))
                using (Stream stream = File.OpenRead(_storeFile))
                    return (StoreData)new XmlSerializer(typeof(StoreData)).Deserialize(stream);

            StoreData store = new StoreData();
            store.LastId = 10;
            store.Albums.Add(new Album("QuasaRo", RootAlbumId));
            store.ConversionFormats.Add(new ConversionFormat(OriginalConversionFormatId, "Original", ConversionFormatTypes.Original, 0, 0, 0, true, false, false, null, 100, 0) { IsSystemFormat = true });
            store.ConversionFormats.Add(new ConversionFormat(SmallThumbnailConversionFormatId, "SmallThumbnail", ConversionFormatTypes.Jpeg, 75, 75, 72, true, false, false, null, 80, 0) { IsSystemFormat = true });
            store.MetaDataTypes.Add(new MetaDataType(1, "Text"));
            store.MetaDataTypes.Add(new MetaDataType(2, "Number"));
            store.MetaDataTypes.Add(new MetaDataType(3, "Date"));
            store.ImageLists.Add(new ImageList { Id = 1, SystemName = "Lightbox" });
            store.ImageLists.Add(new ImageList { Id = 2, SystemName = "LinkList" });
            return store;
        }

        private void Save()
        {
            string temp = _storeFile + ".tmp";
            using (Stream stream = File.Create(temp))
                new XmlSerializer(typeof(StoreData)).Serialize(stream, Store);
            if (File.Exists(_storeFile))
                File.Delete(_storeFile);
            File.Move(temp, _storeFile);
        }

        /// <summary>Saves the store, then tells the remote sites' caches about the change.</summary>
        private void Changed(int cacheType, int id)
        {
            Save();
            try
            {
                IConfig.NotifyListeners(cacheType, id);
            }
            catch (Exception e)
            {
                Log.Error("Failed to notify cache listeners of " + cacheType + "/" + id, e);
            }
        }

        /// <summary>Runs a change of the store under the store lock.</summary>
        public void Update(Action<StoreData> change)
        {
            lock (_lock)
            {
                change(Store);
                Save();
            }
        }

        /// <summary>Reads the store under the store lock.</summary>
        public T Read<T>(Func<StoreData, T> read)
        {
            lock (_lock)
                return read(Store);
        }

        #endregion

        #region Albums

        public Album RootAlbum
        {
            get { return FindAlbum(RootAlbumId); }
        }

        /// <summary>A copy of the album, or null.</summary>
        public Album FindAlbum(int albumId)
        {
            lock (_lock)
            {
                Album album = Store.Albums.Find(a => a.Id == albumId);
                return album == null ? null : album.Copy();
            }
        }

        public AlbumList GetChildAlbums(int albumId)
        {
            lock (_lock)
            {
                AlbumList children = new AlbumList();
                children.AddRange(Store.Albums.Where(a => a.ParentAlbumId == albumId && a.Id != albumId).Select(a => a.Copy()));
                return children;
            }
        }

        /// <summary>
        /// The album, when the user has the asked rights on it (None: no check). Throws when the
        /// album does not exist or the user lacks the rights.
        /// </summary>
        public Album GetAlbum(int albumId, User user, EffectiveAlbumRights rights, bool includeDeleted)
        {
            Album album = FindAlbum(albumId);
            if (album == null)
                throw new ArgumentException("Album " + albumId + " does not exist");
            if (rights != EffectiveAlbumRights.None && !user.Name.Equals(SystemUser.Name)
                && !album.Rights.Any(r => r.Name == user.Name && (r.Rights & rights) == rights))
                throw new UnauthorizedAccessException(user.Name + " lacks " + rights + " on album " + albumId);
            return album;
        }

        /// <summary>Stores the album; a new one (id 0 or less) gets its id here.</summary>
        public void UpdateAlbum(Album album)
        {
            bool isNew;
            lock (_lock)
            {
                isNew = album.Id <= 0;
                if (isNew)
                    album.Id = Store.NextId();
                else
                    Store.Albums.RemoveAll(a => a.Id == album.Id);
                Store.Albums.Add(album.Copy());
            }
            Changed(CacheTypeAlbum, album.Id);
            if (IEventFactory != null)
            {
                if (isNew)
                    IEventFactory.NewAlbum(new IVDataEventArgs(album.Id));
                else
                    IEventFactory.UpdateAlbum(new IVDataEventArgs(album.Id));
            }
        }

        /// <summary>Sets the formats the album offers to the selected formats of the list.</summary>
        public void SetAlbumConversionFormats(int albumId, ConversionFormatList formats)
        {
            lock (_lock)
            {
                Album album = Store.Albums.Find(a => a.Id == albumId);
                album.ConversionFormats = new ConversionFormatList();
                foreach (ConversionFormat cf in formats)
                    if (cf.Selected)
                        album.ConversionFormats.Add(cf.Copy());
            }
            Changed(CacheTypeAlbum, albumId);
        }

        #endregion

        #region Files

        /// <summary>Sets dataObject to a copy of the file, or null when there is none.</summary>
        public void GetDataObject(int id, out DataObject dataObject)
        {
            lock (_lock)
            {
                DataObject stored = Store.Files.Find(f => f.Id == id);
                dataObject = stored == null ? null : stored.Copy();
            }
        }

        /// <summary>The id of the file added at that time with that original name, or -1.</summary>
        public int GetDataObjectId(DateTime dateAdded, string originalFilename)
        {
            lock (_lock)
            {
                DataObject stored = Store.Files.Find(f => f.DateAdded == dateAdded && f.OriginalFilename == originalFilename);
                return stored == null ? -1 : stored.Id;
            }
        }

        /// <summary>Whether a stored file already has this name.</summary>
        public bool PathExist(string filename)
        {
            lock (_lock)
                return Store.Files.Exists(f => string.Equals(f.Filename, filename, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Records a file already written to the image folder; returns its new id.</summary>
        public int ImportFileIntoDatabase(string filename, string originalFilename, DateTime dateAdded, int albumId)
        {
            FileInfo file = new FileInfo(Path.Combine(ImageFolder.FullName, filename));
            DataObject dataObject = new DataObject
            {
                Filename = filename,
                OriginalFilename = originalFilename,
                DateAdded = dateAdded == DateTime.MinValue ? DateTime.Now : dateAdded,
                PhysicalFileSize = file.Exists ? file.Length : 0,
                AlbumId = albumId
            };
            if (IEventFactory != null)
                IEventFactory.BeforeAddFile(new IVDataEventArgs(0) { FileName = filename, AlbumId = albumId });
            lock (_lock)
            {
                dataObject.Id = Store.NextId();
                Store.Files.Add(dataObject);
            }
            Changed(CacheTypeFile, dataObject.Id);
            if (IEventFactory != null)
                IEventFactory.AfterAddFile(new IVDataEventArgs(dataObject.Id) { FileName = filename, AlbumId = albumId });
            return dataObject.Id;
        }

        public void UpdateImageCategories(int id, CategoryList categories)
        {
            lock (_lock)
            {
                DataObject stored = Store.Files.Find(f => f.Id == id);
                stored.Categories = new CategoryList();
                stored.Categories.AddRange(categories);
            }
            Changed(CacheTypeFile, id);
        }

        public void UpdateImageMetadata(int id, MetaDataList metaData)
        {
            lock (_lock)
            {
                DataObject stored = Store.Files.Find(f => f.Id == id);
                stored.MetaData = metaData.Clone;
            }
            Changed(CacheTypeFile, id);
        }

        #endregion

        #region Categories, metadata, formats

        public CategoryList Categories
        {
            get
            {
                lock (_lock)
                {
                    CategoryList categories = new CategoryList();
                    categories.AddRange(Store.Categories);
                    return categories;
                }
            }
        }

        /// <summary>Renames a category; id -1 creates it.</summary>
        public void UpdateCategory(int id, string name)
        {
            lock (_lock)
            {
                Category category = Store.Categories.Find(c => c.Id == id);
                if (category == null)
                {
                    category = new Category(Store.NextId(), name);
                    Store.Categories.Add(category);
                }
                category.Name = name;
                id = category.Id;
            }
            Changed(CacheTypeCategory, id);
        }

        /// <summary>The metadata fields, read afresh on every call.</summary>
        public MetaDataList MetaData
        {
            get
            {
                lock (_lock)
                {
                    MetaDataList list = Store.MetaData.Clone;
                    foreach (MetaData md in list)
                    {
                        if (md.MetaDataType != null)
                            md.MetaDataType = Store.MetaDataTypes.Find(t => t.MetaDataTypeId == md.MetaDataType.MetaDataTypeId) ?? md.MetaDataType;
                        md.IptcKey = Store.IptcKeys.Find(k => k.ID == md.IptcKeyID);
                    }
                    return list;
                }
            }
        }

        /// <summary>Stores a metadata field; id -1 creates it.</summary>
        public void UpdateMetaData(MetaData metaData)
        {
            lock (_lock)
            {
                if (metaData.MetaDataId <= 0)
                    metaData.MetaDataId = Store.NextId();
                else
                    Store.MetaData.RemoveAll(md => md.MetaDataId == metaData.MetaDataId);
                MetaData stored = metaData.Copy();
                stored.Value = null;
                Store.MetaData.Add(stored);
            }
            Changed(CacheTypeMetaData, metaData.MetaDataId);
        }

        public List<IptcKey> IptcKeys
        {
            get { lock (_lock) return new List<IptcKey>(Store.IptcKeys); }
        }

        public ConversionFormatList AllConversionFormats
        {
            get { lock (_lock) return (ConversionFormatList)Store.ConversionFormats.Clone(); }
        }

        public ConversionFormat SmallThumbnailFormat
        {
            get { return AllConversionFormats.GetConversionFormatByConversionFormatId(SmallThumbnailConversionFormatId); }
        }

        public bool IsOriginalConversionFormat(ConversionFormat conversionFormat)
        {
            return conversionFormat != null && (conversionFormat.ConversionFormatId == OriginalConversionFormatId || conversionFormat.ConversionFormatType == ConversionFormatTypes.Original);
        }

        /// <summary>Stores a conversion format; id -1 creates it (and sets its id).</summary>
        public void SetConversionFormat(ConversionFormat conversionFormat)
        {
            lock (_lock)
            {
                if (conversionFormat.ConversionFormatId <= 0)
                    conversionFormat.ConversionFormatId = Store.NextId();
                else
                    Store.ConversionFormats.RemoveAll(cf => cf.ConversionFormatId == conversionFormat.ConversionFormatId);
                ConversionFormat stored = conversionFormat.Copy();
                stored.Selected = false;
                Store.ConversionFormats.Add(stored);
            }
            Changed(CacheTypeConversionFormat, conversionFormat.ConversionFormatId);
        }

        public ComplexMediaDefinitionList ComplexMediaDefinitions
        {
            get
            {
                lock (_lock)
                {
                    ComplexMediaDefinitionList list = new ComplexMediaDefinitionList();
                    list.AddRange(Store.ComplexMediaDefinitions);
                    return list;
                }
            }
        }

        #endregion

        #region Image lists

        /// <summary>Adds the image lists (as entries with Id and SystemName); system lists only when asked.</summary>
        public void GetImageLists(DataObjectList imageLists, bool includeSystemLists)
        {
            lock (_lock)
                foreach (ImageList list in Store.ImageLists)
                    if (includeSystemLists || list.PageId > 0 || list.SystemName == null || list.Id > 2)
                        imageLists.Add(new DataObject { Id = list.Id, SystemName = list.SystemName ?? ("ImageList " + list.Id) });
        }

        /// <summary>Reads the list's layout; a missing list leaves the values as they are.</summary>
        public void GetImageList(int listId, ref int columns, ref int rows, ref byte thumbnail)
        {
            lock (_lock)
            {
                ImageList list = Store.ImageLists.Find(l => l.Id == listId);
                if (list == null)
                    return;
                columns = list.Columns;
                rows = list.Rows;
                thumbnail = list.Thumbnail;
            }
        }

        public void GetImageListImages(int listId, DataObjectList images)
        {
            GetImageListImages(listId, images, false);
        }

        /// <summary>Adds the list's images in order; ids whose file is gone are skipped.</summary>
        public void GetImageListImages(int listId, DataObjectList images, bool onlyExisting)
        {
            lock (_lock)
            {
                ImageList list = Store.ImageLists.Find(l => l.Id == listId);
                if (list == null)
                    return;
                foreach (int id in list.ImageIds)
                {
                    DataObject stored = Store.Files.Find(f => f.Id == id);
                    if (stored != null)
                        images.Add(stored.Copy());
                }
            }
        }

        public void GetSelectedMetaData(int listId, MetaDataList selected)
        {
            MetaDataList all = MetaData;
            lock (_lock)
            {
                ImageList list = Store.ImageLists.Find(l => l.Id == listId);
                if (list == null)
                    return;
                foreach (int id in list.MetaDataIds)
                {
                    MetaData md = all.GetMetaDataByMetaDataId(id);
                    if (md != null)
                        selected.Add(md);
                }
            }
        }

        /// <summary>
        /// Stores the layout of a page's image list; a list id of 0 or less creates the list and
        /// sets listId. False when the given list does not exist.
        /// </summary>
        public bool UpdateImageList(int pageId, int workPageId, int pageDefinitionId, ref int listId, int columns, int rows, int thumbnail)
        {
            int id = listId;
            lock (_lock)
            {
                ImageList list = Store.ImageLists.Find(l => l.Id == id);
                if (list == null && id > 0)
                    return false;
                if (list == null)
                {
                    list = new ImageList { Id = Store.NextId() };
                    Store.ImageLists.Add(list);
                }
                list.PageId = pageId;
                if (workPageId >= 0)
                    list.WorkPageId = workPageId;
                list.PageDefinitionId = pageDefinitionId;
                list.Columns = columns;
                list.Rows = rows;
                list.Thumbnail = (byte)thumbnail;
                listId = list.Id;
            }
            Changed(CacheTypeImageList, listId);
            return true;
        }

        /// <summary>Sets the shown metadata; negative ids (unparsed entries) are left out.</summary>
        public void SetSelectedMetaData(int listId, int[] metaDataIds)
        {
            UpdateList(listId, list => list.MetaDataIds = metaDataIds.Where(id => id > 0).ToList());
        }

        /// <summary>Sets the images in order; negative ids (unparsed entries) are left out.</summary>
        public void SetSelectedImages(int listId, int[] imageIds)
        {
            UpdateList(listId, list => list.ImageIds = imageIds.Where(id => id > 0).ToList());
        }

        public void SetImageListPageIDs(int listId, int pageId, int workPageId)
        {
            UpdateList(listId, list => { list.PageId = pageId; list.WorkPageId = workPageId; });
        }

        private void UpdateList(int listId, Action<ImageList> change)
        {
            lock (_lock)
            {
                ImageList list = Store.ImageLists.Find(l => l.Id == listId);
                if (list == null)
                    return;
                change(list);
            }
            Changed(CacheTypeImageList, listId);
        }

        #endregion
    }
}
