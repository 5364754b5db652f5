namespace ImageStoreNET.Developer.Filters
{
    /// <summary>
    /// What a file list is sorted by; None keeps the stored order.
    /// </summary>
    public enum IVFileSortBy
    {
        None = 0,
        Title = 1,
        AlbumName = 2,
        DateAdded = 3,
        Id = 4
    }
}
