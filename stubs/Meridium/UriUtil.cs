// Stand-in for the Meridium web library (utilities, HTML parser, link editor): URL helpers.
namespace Meridium
{
    public static class UriUtil
    {
        /// <summary>The path with one trailing slash ("" and null give "/").</summary>
        public static string EnsureSlashAtEnd(string path)
        {
            if (string.IsNullOrEmpty(path))
                return "/";
            return path.EndsWith("/") ? path : path + "/";
        }
    }
}
