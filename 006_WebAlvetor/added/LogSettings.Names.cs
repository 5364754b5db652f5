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
