internal sealed partial class LogWriter
{
	/// <summary>
	/// CanvasLog is 0 and OperationLog is 1; Default and SaveLog are aliases of OperationLog, not
	/// separate kinds.
	/// </summary>
	public enum LogKind
	{
		CanvasLog,
		OperationLog,
		SaveAsLog,
		Default = OperationLog,
		SaveLog = OperationLog
	}

	private LogKind logKind;

	public LogWriter(LogKind lt)
	{
		logKind = lt;
	}

	/// <summary>
	/// The lock is static, so every LogWriter instance shares it, and writes to any log file run
	/// one at a time within the process.
	/// </summary>
	private static object syncRoot = new object();

	public static void Write(LogKind lt, System.Guid imageId, string message, System.DateTime start, int ms)
	{
		Write(lt, imageId, message, start, ms, null);
	}

	/// <summary>
	/// Each static call creates a new writer for the given kind.
	/// </summary>
	public static void Write(LogKind lt, System.Guid imageId, string message, System.DateTime start, int ms, string additional)
	{
		new LogWriter(lt).Write(imageId, message, start, ms, additional);
	}

	public void Write(System.Guid imageId, string message, System.DateTime start, int ms)
	{
		this.Write(imageId, message, start, ms, null);
	}

	/// <summary>
	/// Any exception, including an unknown kind from GetLogPath, is caught and reported once
	/// through EventLogger instead of reaching the caller.
	/// </summary>
	public void Write(string str)
	{
		try
		{
			lock (syncRoot)
			{
				// SaveAsLog entries are written even when the configured Logging switch is off;
				// the other kinds need it on.
				if (logKind != LogKind.SaveAsLog && !AppEnvironment.GetConfiguration().GetConfigSection().GetOperationLog().Logging)
				{
					return;
				}
				string path = GetLogPath();
				// Once the file reaches MaxFileSize bytes it is deleted and started over with a
				// new header line. A MaxFileSize of 0 or less disables the limit.
				if (System.IO.File.Exists(path) && AppEnvironment.GetConfiguration().GetConfigSection().GetOperationLog().MaxFileSize > 0 && new System.IO.FileInfo(path).Length >= AppEnvironment.GetConfiguration().GetConfigSection().GetOperationLog().MaxFileSize)
				{
					System.IO.File.Delete(path);
				}
				if (!System.IO.File.Exists(path))
				{
					CreateLogFile(path);
				}
				System.IO.File.AppendAllText(path, str + "\r\n");
			}
		}
		catch (System.Exception ex)
		{
			string fullMessage = WebAlvetor.ImageGlue.Internal.IGException.GetFullMessage(ex);
			EventLogger.LogOnce("Error: " + fullMessage);
		}
	}

	/// <summary>
	/// Writes the kind's header line into a fresh file, creating the directory first when it is
	/// missing.
	/// </summary>
	private void CreateLogFile(string path)
	{
		string text = null;
		System.IO.StreamWriter streamWriter;
		switch (logKind)
		{
		case LogKind.CanvasLog:
			text = GetCanvasLogText();
			break;
		case LogKind.OperationLog:
			text = GetOperationLogText();
			break;
		case LogKind.SaveAsLog:
			text = GetOperationLogText();
			break;
		}
		if (text == null)
		{
			return;
		}
		lock (this)
		{
			string directoryName = System.IO.Path.GetDirectoryName(path);
			if (!System.IO.Directory.Exists(directoryName))
			{
				System.IO.Directory.CreateDirectory(directoryName);
			}
			streamWriter = System.IO.File.CreateText(path);
			try
			{
				streamWriter.WriteLine(text);
			}
			finally
			{
				streamWriter?.Dispose();
			}
		}
	}

	private string GetLogPath()
	{
		string fileName = null;
		switch (GetLogKind())
		{
		case LogKind.CanvasLog:
			fileName = AppEnvironment.GetConfiguration().GetConfigSection().GetOperationLog().CanvasFile;
			break;
		case LogKind.OperationLog:
			fileName = AppEnvironment.GetConfiguration().GetConfigSection().GetOperationLog().OperationFile;
			break;
		case LogKind.SaveAsLog:
			fileName = AppEnvironment.GetConfiguration().GetConfigSection().GetOperationLog().SaveAsFile;
			break;
		default:
			throw WebAlvetor.ImageGlue.Internal.IGException.Create($"Unrecognized {GetLogKind()}");
		}
		string directory = ImageGlueSettings.ExpandEnvironmentString(AppEnvironment.GetConfiguration().GetConfigSection().GetOperationLog().Directory);
		// A separator is added only when the directory lacks a trailing one, and either separator
		// form counts: "C:\logs" with "op.txt" becomes "C:\logs\op.txt", while "C:\logs\" is used
		// as it is.
		if (!directory.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString(), System.StringComparison.Ordinal) && (System.IO.Path.DirectorySeparatorChar == System.IO.Path.AltDirectorySeparatorChar || !directory.EndsWith(System.IO.Path.AltDirectorySeparatorChar.ToString(), System.StringComparison.Ordinal)))
		{
			return directory + System.IO.Path.DirectorySeparatorChar + fileName;
		}
		return directory + fileName;
	}

	public static string GetCanvasLogText()
	{
		return "PerfCanvas.txt";
	}

	public static string GetOperationLogText()
	{
		return "PerfOperation.txt";
	}

	public LogKind GetLogKind()
	{
		return logKind;
	}
}
