namespace WebAlvetor.ImageGlue9;

/// <summary>
/// Settings for recording parameters and performance in chrous log files.
/// </summary>
public sealed class XConfigLog
{
    /// <summary>
    /// This is the store of the XConfig that created this object, not a copy, so changes made here
    /// go into that shared store.
    /// </summary>
    ConfigurationStore mConfig;

    internal XConfigLog(ConfigurationStore inConfig)
    {
        mConfig = inConfig;
    }

	/// <summary>
	/// Whether chorus logging is enabled.
	/// </summary>
	public bool Logging {
        get {
            // Every property fetches the operation-log section from the store on each access.
            // Nothing is cached, and all wrappers over one store see the same values.
            return mConfig.GetConfigSection().GetOperationLog().Logging;
        }
        set {
            mConfig.GetConfigSection().GetOperationLog().Logging = value;
        }
    }
	/// <summary>
	/// Only operations that take more than this number of milliseconds will be recorded.
	/// </summary>
	public int MinTime {
        get {
            return mConfig.GetConfigSection().GetOperationLog().MinTime;
        }
        set {
            mConfig.GetConfigSection().GetOperationLog().MinTime = value;
        }
    }
	/// <summary>
	/// If not empty, full path of the directory where to save chorus log files. If empty, chorus log files
	/// will be saved in the same directory as the associated images.
	/// </summary>
	public string Directory {
        get {
            return mConfig.GetConfigSection().GetOperationLog().Directory;
        }
        set {
            mConfig.GetConfigSection().GetOperationLog().Directory = value;
        }
    }
	/// <summary>
	/// Only save information in the chorus log files if the file size after saving is below this limit.
	/// </summary>
	public int MaxFileSize {
        get {
            return mConfig.GetConfigSection().GetOperationLog().MaxFileSize;
        }
        set {
            mConfig.GetConfigSection().GetOperationLog().MaxFileSize = value;
        }
    }
	/// <summary>
	/// Replace file name with a path of your choice; e.g.: \dir\#operation#_#session#.txt . Use the # symbol to dynamically substitute the following parts: source (source file name),
	/// destination (destination file name), counter, date, number, operation, session (same as counter but as a 4
	/// digit string), time (number of milliseconds), timestamp (date and time), width, height, family (file family),
	/// extension (file type extension), mimetype (MIME type), executable (ImageGlueX), userpath (path of the
	/// current user profile folder), machine (machine name).
	/// </summary>
	public string SaveAsFile {
        get {
            return mConfig.GetConfigSection().GetOperationLog().SaveAsFile;
        }
        set {
            mConfig.GetConfigSection().GetOperationLog().SaveAsFile = value;
        }
    }
	/// <summary>
	/// Operation log file name. Don't include the full path if you use ChorusLogDirectory or if ChorusLogDirectory is empty.
	/// </summary>
	public string OperationFile {
        get {
            return mConfig.GetConfigSection().GetOperationLog().OperationFile;
        }
        set {
            mConfig.GetConfigSection().GetOperationLog().OperationFile = value;
        }
    }
	/// <summary>
	/// If not empty, file path where to save a copy of the bitmaps used for evaluation; for example: \work\chorus_#counter#_#operation#.bmp.
	/// If a ChorusLogDirectory value is used, don't include the full path.
	/// </summary>
	public string BitmapFile {
        get {
            return mConfig.GetConfigSection().GetOperationLog().CanvasFile;
        }
        set {
            mConfig.GetConfigSection().GetOperationLog().CanvasFile = value;
        }
    }
}
