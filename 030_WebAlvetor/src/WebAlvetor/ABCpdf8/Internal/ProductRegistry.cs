/*
 * Reads two installation settings from a fixed key under HKEY_LOCAL_MACHINE and caches them in
 * static fields on first access. Both properties go through GetValue, which turns a missing key, a
 * missing value or a denied read into null. The directory then reads as null, and the pool size
 * falls back to 10.
 */
using Microsoft.Win32;

namespace WebAlvetor.ABCpdf8.Internal
{
    internal static class ProductRegistry
    {
        private const int kDefaultHtmlProcessPoolSize = 10;

        private static string _installDir;
        private static int? _htmlProcessPoolSize;

        /// <summary>
        /// Gets the InstallDir value from the registry.
        /// </summary>
        /// <value>
        /// The install dir.
        /// </value>
        public static string InstallDir
        {
            get
            {
                // A null result is not cached, so a missing InstallDir value is looked up again on
                // every read.
                if (_installDir == null)
                    _installDir = GetValue("InstallDir") as string;

                return _installDir;
            }
        }


        public static int HtmlProcessPoolSize
        {
            get
            {
                if (!_htmlProcessPoolSize.HasValue)
                {
                    // The "as int?" cast gives null for any value that is not a boxed int, such as
                    // a string value, so the default of 10 applies then too.
                    var fromRegistry = GetValue("HtmlProcessPoolSize") as int?;
                    _htmlProcessPoolSize = fromRegistry.HasValue ? fromRegistry.GetValueOrDefault() : kDefaultHtmlProcessPoolSize;
                }

                return _htmlProcessPoolSize.Value;
            }
        }

        private static object GetValue(string name)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WebAlvetor\ImageGlueNET\7"))
                {
                    if (key == null)
                        return null;

                    return key.GetValue(name);
                }
            }
            catch (System.Security.SecurityException)
            {
                // A denied read of the key is treated the same as a missing key.
                return null;
            }
        }
    }
}
