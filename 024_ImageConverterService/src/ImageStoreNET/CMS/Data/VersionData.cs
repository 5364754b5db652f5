// ImageStoreNET type that only the converter service uses (the shared core is ImageStoreNET.Core): a version string the converter reports.
namespace ImageStoreNET.CMS.Data
{
    /// <summary>A version string the converter reports (imaging library, QuickTime).</summary>
    public class VersionData
    {
        public string Version { get; set; }
    }
}
