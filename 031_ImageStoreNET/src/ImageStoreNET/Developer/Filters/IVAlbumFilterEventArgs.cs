using System;
using ImageStoreNET.Developer.Core;

namespace ImageStoreNET.Developer.Filters
{
    /// <summary>
    /// The albums an album filter may reorder or reduce.
    /// </summary>
    public class IVAlbumFilterEventArgs : EventArgs
    {
        public IVAlbumFilterEventArgs(IVAlbumDataCollection albums)
        {
            Albums = albums;
        }

        public IVAlbumDataCollection Albums { get; private set; }
    }
}
