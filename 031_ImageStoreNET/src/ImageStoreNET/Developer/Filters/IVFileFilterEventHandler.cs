namespace ImageStoreNET.Developer.Filters
{
    public delegate void IVFileFilterEventHandler(object sender, IVFileFilterEventArgs e);
}
