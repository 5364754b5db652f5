// The callback type the native text formatter is handed.
partial struct NativeThingHandle
{
	internal delegate int dje_zPDCBHR9W8J8PXPA_ejd(System.IntPtr ptr, long offset, int b, System.IntPtr bag);
}
