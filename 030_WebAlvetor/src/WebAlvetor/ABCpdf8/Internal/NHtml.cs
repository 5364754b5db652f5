/*
 * Writes an HTML string to a file through a native library and returns any native error text
 * through err. The 32-bit or 64-bit export is picked by Product.Uses32Bit.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace WebAlvetor.ABCpdf8.Internal
{
    static class NHtml
    {
        public static void SaveHtmlToFileForIE(string html, string filename, out string err)
        {
            // Both imports bind the same entry point, so this branch only decides which DLL gets
            // loaded. DllImport loads a library on first call, so the other DLL is never loaded.
            if (Product.Uses32Bit)
                N.SaveHtmlToFileForIE_32(html, filename, out err);
            else
                N.SaveHtmlToFileForIE_64(html, filename, out err);
        }

        [SuppressUnmanagedCodeSecurity]
        static class N
        {
            /// <summary>
            /// The BStr marshaling makes the runtime turn the returned BSTR into err and free the
            /// native string.
            /// </summary>
            [DllImport("ImageGlue7-32.dll", EntryPoint = "NHtml_SaveHtmlToFileForIE", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SaveHtmlToFileForIE_32(string html, string filename, [MarshalAs(UnmanagedType.BStr)]out string err);
            [DllImport("ImageGlue7-64.dll", EntryPoint = "NHtml_SaveHtmlToFileForIE", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SaveHtmlToFileForIE_64(string html, string filename, [MarshalAs(UnmanagedType.BStr)]out string err);
        }
    }
}
