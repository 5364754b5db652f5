// Restored for the build: the callback type the native text formatter (NDoc FormatString) is handed;
// its signature is that of the one method the code wraps in it (PageRenderer2's HandleOperation).
partial struct NativeThingHandle
{
	internal delegate int dje_zPDCBHR9W8J8PXPA_ejd(System.IntPtr ptr, long offset, int b, System.IntPtr bag);
}
