namespace ImageStoreNET.Developer.Filters
{
    public enum IVSortDirection
    {
        Ascending,
        Descending
    }
}
