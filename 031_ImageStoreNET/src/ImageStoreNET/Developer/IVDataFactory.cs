using System;
using ImageStoreNET.CMS;
using ImageStoreNET.Classes.Data;
using ImageStoreNET.Developer.Core;

namespace ImageStoreNET.Developer
{
    /// <summary>
    /// The developer's entry to the image store: its events and file lookups.
    /// </summary>
    public static class IVDataFactory
    {
        public static event EventHandler<IVDataEventArgs> DeleteFileEvent;
        public static event EventHandler<IVDataEventArgs> UploadFileEvent;
        public static event EventHandler<IVDataEventArgs> BeforeAddFileEvent;
        public static event EventHandler<IVDataEventArgs> AfterAddFileEvent;
        public static event EventHandler<IVDataEventArgs> BeforeUpdateFileEvent;
        public static event EventHandler<IVDataEventArgs> AfterUpdateFileEvent;
        public static event EventHandler<IVDataEventArgs> DeleteAlbumEvent;
        public static event EventHandler<IVDataEventArgs> NewAlbumEvent;
        public static event EventHandler<IVDataEventArgs> UpdateAlbumEvent;
        public static event EventHandler<IVDataEventArgs> BeforeInsertFileEvent;
        public static event EventHandler<IVBeforeConversionEventArgs> BeforeConversionEvent;
        public static event EventHandler<IVAfterConversionEventArgs> AfterConversionEvent;

        private static void Raise<T>(EventHandler<T> handler, T args) where T : EventArgs
        {
            if (handler != null)
                handler(null, args);
        }

        public static void OnDeleteFileEvent(IVDataEventArgs e) { Raise(DeleteFileEvent, e); }
        public static void OnUploadFileEvent(IVDataEventArgs e) { Raise(UploadFileEvent, e); }
        public static void OnBeforeAddFileEvent(IVDataEventArgs e) { Raise(BeforeAddFileEvent, e); }
        public static void OnAfterAddFileEvent(IVDataEventArgs e) { Raise(AfterAddFileEvent, e); }
        public static void OnBeforeUpdateFileEvent(IVDataEventArgs e) { Raise(BeforeUpdateFileEvent, e); }
        public static void OnAfterUpdateFileEvent(IVDataEventArgs e) { Raise(AfterUpdateFileEvent, e); }
        public static void OnDeleteAlbumEvent(IVDataEventArgs e) { Raise(DeleteAlbumEvent, e); }
        public static void OnNewAlbumEvent(IVDataEventArgs e) { Raise(NewAlbumEvent, e); }
        public static void OnUpdateAlbumEvent(IVDataEventArgs e) { Raise(UpdateAlbumEvent, e); }
        public static void OnBeforeInsertFile(IVDataEventArgs e) { Raise(BeforeInsertFileEvent, e); }
        public static void OnBeforeConversion(IVBeforeConversionEventArgs e) { Raise(BeforeConversionEvent, e); }
        public static void OnAfterConversion(IVAfterConversionEventArgs e) { Raise(AfterConversionEvent, e); }

        /// <summary>The album's files (and its sub-albums' when recursive), in stored order.</summary>
        public static IVFileDataCollection GetFiles(int albumId, bool recursive)
        {
            if (DataFactory.Instance.FindAlbum(albumId) == null)
                throw new IVAlbumNotFoundException("IVAlbumData " + albumId + " not found");
            System.Collections.Generic.List<int> albums = new System.Collections.Generic.List<int> { albumId };
            for (int i = 0; recursive && i < albums.Count; i++)
                foreach (Album child in DataFactory.Instance.GetChildAlbums(albums[i]))
                    albums.Add(child.Id);
            IVFileDataCollection files = new IVFileDataCollection();
            foreach (DataObject dataObject in DataFactory.Instance.Read(store => store.Files.FindAll(f => albums.Contains(f.AlbumId)).ConvertAll(f => f.Copy())))
                files.Add(new IVFileData(dataObject));
            return files;
        }

        /// <summary>
        /// The album and its sub-albums, depth first, down to numberOfLevels below it (-1: all).
        /// </summary>
        public static IVAlbumDataCollection GetCompleteAlbumTree(int albumId, int numberOfLevels)
        {
            IVAlbumDataCollection albums = new IVAlbumDataCollection();
            Album album = DataFactory.Instance.FindAlbum(albumId);
            if (album == null)
                throw new IVAlbumNotFoundException("IVAlbumData " + albumId + " not found");
            AddTree(albums, album, numberOfLevels, null);
            return albums;
        }

        /// <summary>
        /// The album and its sub-albums down to numberOfLevels (-1: all), opening below that only
        /// the albums on the way to openAlbum.
        /// </summary>
        public static IVAlbumDataCollection GetAlbumTree(int albumId, int openAlbum, int numberOfLevels)
        {
            System.Collections.Generic.List<int> openPath = new System.Collections.Generic.List<int>();
            for (Album open = DataFactory.Instance.FindAlbum(openAlbum); open != null; open = open.ParentAlbum)
                openPath.Add(open.Id);
            IVAlbumDataCollection albums = new IVAlbumDataCollection();
            Album album = DataFactory.Instance.FindAlbum(albumId);
            if (album == null)
                throw new IVAlbumNotFoundException("IVAlbumData " + albumId + " not found");
            AddTree(albums, album, numberOfLevels, openPath);
            return albums;
        }

        private static void AddTree(IVAlbumDataCollection albums, Album album, int levels, System.Collections.Generic.List<int> openPath)
        {
            albums.Add(new IVAlbumData(album));
            if (levels == 0 && (openPath == null || !openPath.Contains(album.Id)))
                return;
            foreach (Album child in album.ChildAlbums)
                AddTree(albums, child, levels < 0 ? -1 : Math.Max(levels - 1, 0), openPath);
        }

        /// <summary>Throws IVFileNotFoundException when there is no file with the id.</summary>
        public static IVFileData GetFile(int fileId)
        {
            DataObject dataObject;
            DataFactory.Instance.GetDataObject(fileId, out dataObject);
            if (dataObject == null)
                throw new IVFileNotFoundException("IVFileData " + fileId + " not found");
            return new IVFileData(dataObject);
        }
    }
}
