namespace ImageStoreNET.Classes.Data
{
    /// <summary>
    /// Where an image file is kept. Files recorded in the store's database are the originals;
    /// files kept on the file system only are the edited ones, so Database and FileSystem name the
    /// same folders as Original and Edited.
    /// </summary>
    public enum ImageStorageTypes
    {
        Original = 0,
        Database = Original,
        ConversionFormat = 1,
        Edited = 2,
        FileSystem = Edited,
        External = 3,
        Temp = 4,
        ShoppingOrder = 5,
        Extensions = 6
    }
}
