// Restored for the build: LogWriter reads the log settings under the other generation's obfuscated names. Its
// twin in the older copy (030 ImageGlue/Internal/IGLog.cs) reads the same places by name: the Logging switch
// (anhr, tested before a non-save-as line is written), MaxFileSize (anhu, the size at which the file is
// restarted), Directory (anht, expanded and joined with the file name), and the file name per log kind
// (CanvasLog -> CanvasFile = anhx, OperationLog -> OperationFile = anhw, SaveAsLog -> SaveAsFile = anhv).
// The ImageGlue8/9 XConfigLog expose the same seven settings in this class's order (Logging, MinTime, Directory,
// MaxFileSize, SaveAsFile, OperationFile, BitmapFile) and read three of them as Enabled, LogOperationFile and
// LogBitmapFile/BitmapFile (their canvas is the Bitmap): Logging, OperationFile, CanvasFile.
internal sealed partial class LogSettings
{
	public bool anhr { get { return Logging; } }
	public int anhu { get { return MaxFileSize; } }
	public string anht { get { return Directory; } }
	public string anhv { get { return SaveAsFile; } }
	public string anhw { get { return OperationFile; } }
	public string anhx { get { return CanvasFile; } }
	public bool Enabled { get { return Logging; } set { Logging = value; } }
	public string LogOperationFile { get { return OperationFile; } set { OperationFile = value; } }
	public string LogBitmapFile { get { return CanvasFile; } set { CanvasFile = value; } }
	public string BitmapFile { get { return CanvasFile; } set { CanvasFile = value; } }
}
