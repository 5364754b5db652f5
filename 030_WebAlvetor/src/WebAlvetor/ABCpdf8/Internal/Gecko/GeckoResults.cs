/*
 * Defines the integer status codes returned by the Gecko rendering engine and turns them into
 * user-facing text. Succeeded treats only the OK code (zero) as success. MessageForStatus maps
 * each known code to a fixed explanation and falls back to a generic message for any other value.
 */
namespace WebAlvetor.ABCpdf8.Internal.Gecko
{
    static class GeckoResults
    {
        public const int ABCGECKO2_OK = 0; 
        public const int ABCGECKO2_FAIL = 1; 
        public const int ABCGECKO2_RETIRING = 2; 
        public const int ABCGECKO2_PAGE_LOAD_FAILED = 3;
        public const int ABCGECKO2_TIMED_OUT = 4; 
        public const int ABCGECKO2_CRASHED = 5;
        public const int ABCGECKO2_FAILED_INIT = 6;
        public const int ABCGECKO2_RENDER_FAILED = 7;
		/// <summary>
		/// This code sits apart from the 0 to 7 sequence. MessageForStatus lists it explicitly, and
		/// any new code must also be added there, or it will be reported as an unknown error.
		/// </summary>
		public const int ABCGECKO2_RENDER_FAILED_NO_PRINTERS = 9000;

        /// <summary>
        /// Any nonzero value counts as failure, including codes not declared here.
        /// </summary>
        public static bool Succeeded(int status)
        {
            return status == ABCGECKO2_OK;
        }

        public static string MessageForStatus(int status)
        {
            switch (status)
            {
                case ABCGECKO2_OK:
					return "Operation completed successfully.";
                case ABCGECKO2_FAIL:
					return "Operation failed. Unspecified error.";
                case ABCGECKO2_RETIRING:
					return "Gecko engine was shutting down.";
                case ABCGECKO2_PAGE_LOAD_FAILED:
					return "Page load failed. The specified file is unavailable. This could be related to network or permission issues, or OnLoadScript evaluation error.";
                case ABCGECKO2_TIMED_OUT:
					return "Page load timed out.";
				case ABCGECKO2_CRASHED:
					return "Gecko engine hit an error it was unable to recover from. Possible causes: XULRunner folder is corrupt or is from another version of ABCpdf.";
                case ABCGECKO2_FAILED_INIT:
					return "Gecko engine failed to initialize. Possible causes: XULRunner folder not found or failure to create temporary browser profile directory.";
                case ABCGECKO2_RENDER_FAILED:
					return "Gecko engine failed to render the page.";
				case ABCGECKO2_RENDER_FAILED_NO_PRINTERS:
					return "Gecko engine failed to render page because it cannot detect any printers. Please check HKEY_USERS\\.DEFAULT\\Software\\Microsoft\\Windows NT\\CurrentVersion\\Devices and HKEY_CURRENT_USER\\Software\\Microsoft\\Windows NT\\CurrentVersion\\Devices.";
                // Undeclared codes, such as 8, land here instead of throwing.
                default:
					return "Unknown error occurred.";
            }
        }
    }
}
