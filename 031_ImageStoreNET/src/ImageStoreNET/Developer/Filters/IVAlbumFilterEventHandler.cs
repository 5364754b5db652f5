namespace ImageStoreNET.Developer.Filters
{
    public delegate void IVAlbumFilterEventHandler(object sender, IVAlbumFilterEventArgs e);
}
