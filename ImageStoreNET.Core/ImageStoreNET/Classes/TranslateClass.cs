namespace ImageStoreNET.Classes
{
    /// <summary>
    /// Translates the image store's texts through the CMS's language files.
    /// </summary>
    public static class TranslateClass
    {
        /// <summary>The translation, or the key itself when there is none.</summary>
        public static string Translate(string key)
        {
            return Translate(key, key);
        }

        public static string Translate(string key, string fallback)
        {
            return Data.DataFactory.Instance.IConfig.Translate(key, fallback);
        }
    }
}
