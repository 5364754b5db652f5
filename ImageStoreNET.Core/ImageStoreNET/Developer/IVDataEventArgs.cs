using System;

namespace ImageStoreNET.Developer
{
    /// <summary>
    /// An image store event about a file or album; Cancel stops a Before* action.
    /// </summary>
    public class IVDataEventArgs : EventArgs
    {
        public IVDataEventArgs(int id)
        {
            Id = id;
        }

        public int Id { get; private set; }

        public string FileName { get; set; }

        public int AlbumId { get; set; }

        public bool Cancel { get; set; }
    }
}
