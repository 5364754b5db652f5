// Restored for the build: missing from every copy. The Win32 PROCESS_DPI_AWARENESS value the code reads with
// GetProcessDpiAwareness(hprocess, ref value) and restores with SetProcessDpiAwareness(value) (the delegates'
// comments name them), starting from `flags = 0`: an int enum passed by value/ref to native code, not a class;
// the code names none of its members.
internal enum ProcessDpiAwareness
{
}
