namespace ImageStoreNET.CMS.Data
{
    /// <summary>A version string the converter reports (imaging library, QuickTime).</summary>
    public class VersionData
    {
        public string Version { get; set; }
    }
}
