using System;
using System.Collections;
using ImageStoreNET.Developer.Core;

namespace ImageStoreNET.Developer.Filters
{
    /// <summary>
    /// Sorts files by title, album name, date added or id.
    /// </summary>
    public class IVFileFilterSort : IComparer
    {
        public IVFileFilterSort(IVFileSortBy sortBy, IVSortDirection sortDirection)
        {
            SortBy = sortBy;
            SortDirection = sortDirection;
        }

        public IVFileSortBy SortBy { get; set; }

        public IVSortDirection SortDirection { get; set; }

        public void Filter(object sender, IVFileFilterEventArgs e)
        {
            e.Files.Sort(this);
        }

        public int Compare(object x, object y)
        {
            IVFileData a = (IVFileData)x, b = (IVFileData)y;
            int result;
            switch (SortBy)
            {
                case IVFileSortBy.Title:
                    result = string.Compare(a.Title, b.Title, StringComparison.CurrentCultureIgnoreCase);
                    break;
                case IVFileSortBy.AlbumName:
                    result = string.Compare(a.Album == null ? null : a.Album.Name, b.Album == null ? null : b.Album.Name, StringComparison.CurrentCultureIgnoreCase);
                    if (result == 0)
                        result = a.AlbumId.CompareTo(b.AlbumId);
                    break;
                case IVFileSortBy.DateAdded:
                    result = a.DateAdded.CompareTo(b.DateAdded);
                    break;
                default:
                    result = a.Id.CompareTo(b.Id);
                    break;
            }
            return SortDirection == IVSortDirection.Descending ? -result : result;
        }
    }
}
