/*
 * Carries Flash player settings across a native call as a sequential Unicode struct, with one-byte
 * booleans and wide-string pointers. UseFlags marks which boolean fields should be applied.
 * SwfImport applies each string field only when it has a value.
 */
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf7.Flash {
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
	internal struct FlashPlayerParams {
		public FlashPlayerParamsUseFlags UseFlags;
		[MarshalAs(UnmanagedType.U1)]
		public bool Play;
		[MarshalAs(UnmanagedType.U1)]
		public bool Loop;
		[MarshalAs(UnmanagedType.U1)]
		public bool Menu;
		[MarshalAs(UnmanagedType.U1)]
		public bool SeamlessTabbing;
		[MarshalAs(UnmanagedType.U1)]
		public bool DeviceFont;
		[MarshalAs(UnmanagedType.U1)]
		public bool EmbedMovie;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string Quality;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string Scale;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string Align;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string SAlign;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string WMode;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string BgColor;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string Base;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string FlashVars;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string SWRemote;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string AllowFullScreen;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string AllowNetworking;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string AllowScriptAccess;
		[MarshalAs(UnmanagedType.U1)]
		public bool Profile;
		public int ProfilePort;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string ProfileAddress;

		/// <summary>
		/// Returns true only when every bit of flag is also set in UseFlags, so a flag made of two
		/// bits needs both bits set. A zero flag always passes.
		/// </summary>
		public bool TestUseFlags(FlashPlayerParamsUseFlags flag) {
			return (UseFlags & flag) == flag;
		}
	}
}
