// Restored for the build: the font set the native font enumeration (NFont_GetCount / NFont_GetFont) reads by
// reference. Judgement: it is the store's FontStoreArgs (the store handle and a one-byte flag, sequential): the caller of
// FontHandle.QueryFlags hands `nativeSet.CreateArgs(true)` where NFont_GetCount takes this set, and no other struct of
// the store is passed to the font entry points; so it has FontStoreArgs' layout and is made from one.
partial struct NativeFontStore
{
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
	internal struct FontSet
	{
		public nint Handle;

		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool Flag;

		public FontSet(FontStoreArgs args)
		{
			Handle = args.Handle;
			Flag = args.Flag;
		}
	}
}
