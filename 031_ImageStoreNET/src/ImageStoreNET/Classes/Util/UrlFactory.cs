namespace ImageStoreNET.Classes.Util
{
    /// <summary>
    /// URLs of store files.
    /// </summary>
    public static class UrlFactory
    {
        public static string GetUrl(int fileId)
        {
            UrlBuilder builder = UrlBuilder.Create();
            builder.Id = fileId;
            return builder.ToString();
        }
    }
}
