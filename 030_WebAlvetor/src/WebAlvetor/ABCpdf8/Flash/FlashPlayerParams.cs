using Runtime = System.Runtime.InteropServices;

#if ABCPDF8

namespace WebAlvetor.ABCpdf8.Flash
{
	internal struct FlashPlayerParams
	{
		public FlashPlayerParamsUseFlags UseFlags;

		[Runtime.MarshalAs(Runtime.UnmanagedType.U1)]
		public bool Play;
		[Runtime.MarshalAs(Runtime.UnmanagedType.U1)]
		public bool Loop;
		[Runtime.MarshalAs(Runtime.UnmanagedType.U1)]
		public bool Menu;
		[Runtime.MarshalAs(Runtime.UnmanagedType.U1)]
		public bool SeamlessTabbing;
		[Runtime.MarshalAs(Runtime.UnmanagedType.U1)]
		public bool DeviceFont;
		[Runtime.MarshalAs(Runtime.UnmanagedType.U1)]
		public bool EmbedMovie;

		[Runtime.MarshalAs(Runtime.UnmanagedType.LPWStr)]
		public string Quality;
		[Runtime.MarshalAs(Runtime.UnmanagedType.LPWStr)]
		public string Scale;
		[Runtime.MarshalAs(Runtime.UnmanagedType.LPWStr)]
		public string Align;
		[Runtime.MarshalAs(Runtime.UnmanagedType.LPWStr)]
		public string SAlign;
		[Runtime.MarshalAs(Runtime.UnmanagedType.LPWStr)]
		public string WMode;
		[Runtime.MarshalAs(Runtime.UnmanagedType.LPWStr)]
		public string BgColor;
		[Runtime.MarshalAs(Runtime.UnmanagedType.LPWStr)]
		public string Base;
		[Runtime.MarshalAs(Runtime.UnmanagedType.LPWStr)]
		public string FlashVars;
		[Runtime.MarshalAs(Runtime.UnmanagedType.LPWStr)]
		public string SWRemote;
		[Runtime.MarshalAs(Runtime.UnmanagedType.LPWStr)]
		public string AllowFullScreen;
		[Runtime.MarshalAs(Runtime.UnmanagedType.LPWStr)]
		public string AllowNetworking;
		[Runtime.MarshalAs(Runtime.UnmanagedType.LPWStr)]
		public string AllowScriptAccess;

		[Runtime.MarshalAs(Runtime.UnmanagedType.U1)]
		public bool Profile;
		public int ProfilePort;
		[Runtime.MarshalAs(Runtime.UnmanagedType.LPWStr)]
		public string ProfileAddress;

		public bool TestUseFlags(FlashPlayerParamsUseFlags flag)
		{
			return (UseFlags & flag) == flag;
		}
	}
}

#endif
