/*
 * Compile-time constants for native interop settings, path separators, product and DLL file names,
 * engine executables and folders, integer engine versions and companion-assembly identities, plus
 * a check for the width of the running process.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace WebAlvetor.IG.Internal {
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal static class Product {
		/// <summary>
		/// Cdecl is the calling convention for native DLL entry points, and strings are marshalled
		/// as BSTRs.
		/// </summary>
		public const CallingConvention DllApi=CallingConvention.Cdecl;
		public const UnmanagedType MarshalStr=UnmanagedType.BStr;
		/// <summary>
		/// Backslash separates directories and semicolon separates entries in a path list, as on
		/// Windows.
		/// </summary>
		public const char DirSepCh='\\';
		public const string DirSep="\\";
		public const string PathSep=";";

		private const string ExeNameSuffix=".exe";
		private const string DllNameSuffix=".dll";
		private const string DllNamePrefix="";
		private const string DllNameSuffix32="32.dll";
		private const string DllNameSuffix64="64.dll";

		public const string Name="ImageGlue";
		public const string NameWithMajorVersion="ImageGlue9";
		public const string ConfigSection="ImageGlue9";
		public const string ComProgId="ImageGlue9";
		/// <summary>
		/// The 32- and 64-bit names differ only in the suffix; Uses32Bit says which width the
		/// current process has.
		/// </summary>
		public const string DllName32="ImageGlue9-32.dll";
		public const string DllName64="ImageGlue9-64.dll";
		public const string ChakraCoreDllName32="ChakraCore32.dll";
		public const string ChakraCoreDllName64="ChakraCore64.dll";
		/// <summary>
		/// A stem without the width suffix; the two full names below add "32.dll" or "64.dll" to
		/// it.
		/// </summary>
		private const string D3DDllName="3DGlue9-";
		public const string D3DDllName32="3DGlue9-32.dll";
		public const string D3DDllName64="3DGlue9-64.dll";
		public const string LicenseProMessageSuffix=" You can purchase a Professional license from the WebAlvetor web site.";
		public const string WebRequestUserAgent="ImageGlue";
		/// <summary>
		/// Written as the start of a certificate subject, with its "CN=" prefix and trailing comma,
		/// so it can be matched against the front of a full subject string.
		/// </summary>
		public const string SignatureAttribute="CN=Pelrarix Ltd,";

		/// <summary>
		/// Process isolation uses IPC by default, and the Windows XP variant turns it off.
		/// </summary>
		internal const TaskGardenMode TaskGardenIPC=TaskGardenMode.Ipc;
		internal const TaskGardenMode TaskGardenIPCForWinXP=TaskGardenMode.None;
		public const string MSHtmlTempFolder="MSHtml";
		public const string MSHtmlWPExe="MSHtmlWP.exe";
		public const string ABCGeckoExeName="ABCGeckoWP.exe";
		/// <summary>
		/// The Gecko executable uses the platform default calling convention (Winapi), unlike the
		/// Cdecl DLL API above.
		/// </summary>
		public const CallingConvention ABCGeckoExeApi=CallingConvention.Winapi;
		public const Int32 ABCGeckoVersion=14003;
		public const string ABCGeckoInstallDir="ABCGecko";
		public const string ABCGeckoTempFolder="ABCGecko";
		public const string XULRunnerDir="XULRunner38_0";
		public const string XULModuleName="xul";
		/// <summary>
		/// The "rv:38.0" in this agent string matches the XULRunner38_0 runtime folder above.
		/// </summary>
		public const string GeckoUserAgent="Mozilla/5.0 (Windows NT 6.1; WOW64; rv:38.0) Gecko/20100101 Firefox/38.0";
		public const Int32 ABCChromeVersion=5000;
		public const Int32 WkHtmlToPdfVersion=1260;
		public const Int32 FireShieldDllVersion=3001;
		public const string ABCWebKitExeName="wkhtmltopdf.exe";
		public const string FireShieldDllName="FireShield.dll";
		public const string ABCWebKitInstallDir="ABCWebKit";
		public const string ABCWebKitTempFolder="ABCWebKit";
		/// <summary>
		/// Each Chrome build has its own executable and install folder with the same number, while
		/// all builds share one temp folder.
		/// </summary>
		public const string ABCChrome65ExeName="ABCChrome65.exe";
		public const string ABCChrome86ExeName="ABCChrome86.exe";
		public const string ABCChrome117ExeName="ABCChrome117.exe";
		public const string ABCChrome123ExeName="ABCChrome123.exe";
		public const string ABCChrome146ExeName="ABCChrome146.exe";
		public const string ABCChrome65InstallDir="ABCChrome65";
		public const string ABCChrome86InstallDir="ABCChrome86";
		public const string ABCChrome117InstallDir="ABCChrome117";
		public const string ABCChrome123InstallDir="ABCChrome123";
		public const string ABCChrome146InstallDir="ABCChrome146";
		public const string ABCChromeTempFolder="ABCChrome";

		/// <summary>
		/// There are two assembly generations, each with a public key token, a relative program
		/// path and a namespace prefix. The prefix ends with a dot so a type name can be appended
		/// directly.
		/// </summary>
		public const string WordGlueAsmPublicKey2="PublicKeyToken=64185f48e9c192e4";
		public const string WordGlueProgramPath2="WebAlvetor\\WordGlue .NET\\WordGlue.dll";
		public const string WordGlueNamespace2="WebAlvetor.WordGlue.";
		public const string WordGlueAsmPublicKey3="PublicKeyToken=9d0efb1565e79d9e";
		public const string WordGlueProgramPath3="WebAlvetor\\WordGlue .NET 3.0\\WordGlue3.dll";
		public const string WordGlueNamespace3="WebAlvetor.WordGlue3.";

		/// <summary>
		/// IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one.
		/// </summary>
		public static bool Uses32Bit { get { return IntPtr.Size==4; } }
	}
}
