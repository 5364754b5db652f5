// Stand-in for the EPiServer CMS 5 host API: application-wide values.
namespace EPiServer
{
    public static class Global
    {
        public static string BaseDirectory { get; set; } = System.AppDomain.CurrentDomain.BaseDirectory;
    }
}
