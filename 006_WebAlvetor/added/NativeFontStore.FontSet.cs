// The font set the native font enumeration reads by reference.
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
