/*
 * Fetches a web address and its linked resources through a WorkQueue, then writes the results to
 * disk or into a report. Each public entry point sets Status and checks the target with
 * ValidateSavePath. It then queues a DownloadTask, which ProcessTask hands to a new
 * HttpResourceLoader, calls zup, and only then reads Downloads. RequeueDownload lets other code
 * add addresses, or retry known ones, while the queue runs, under the dictionary's SyncRoot.
 * Downloads and fileName live on the instance between calls, and every run empties Downloads in
 * its finally block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;

internal sealed partial class Downloader : IDisposable
{
	/// <summary>
	/// Unit of queued work: the address to fetch and the save path passed to
	/// HttpResourceLoader.Fetch. FileName stays empty for a run's first address.
	/// </summary>
	private sealed class DownloadTask
	{
		public Uri Address;

		public string FileName = string.Empty;

		public DownloadTask(Uri uri)
			: this(uri, string.Empty)
		{
		}

		public DownloadTask(Uri uri, string fileName)
		{
			Address = uri;
			FileName = fileName;
		}
	}

	/// <summary>
	/// SaveDocument resets this to null at the start of each run.
	/// </summary>
	public string MainContent;

	private WorkQueue workQueue;

	private Encoding encoding;

	/// <summary>
	/// Keyed by Uri.AbsoluteUri. Whether a key is present is how EnqueueDownload tells a new
	/// address from a retry.
	/// </summary>
	public Dictionary<string, DownloadEntry> Downloads = new Dictionary<string, DownloadEntry>();

	/// <summary>
	/// Must be something other than Default before ValidateSavePath runs, or it throws. Each entry
	/// point sets it first.
	/// </summary>
	public DownloadStatus Status = DownloadStatus.Default;

	/// <summary>
	/// Serializes both logging methods so messages from concurrent callers are not interleaved.
	/// </summary>
	private object logLock = new object();

	private int timeout = 60000;

	/// <summary>
	/// Base name for output files. ValidateSavePath overwrites it whenever the save path has an
	/// extension.
	/// </summary>
	private string fileName = string.Empty;

	private string folder = string.Empty;

	private string referer = string.Empty;

	private string origin = string.Empty;

	private string authorization = string.Empty;

	private string cacheControl = string.Empty;

	private string userAgent = StringTable.adwg(1990277759);

	private bool keepAlive = true;

	/// <summary>
	/// Passed to every new WorkQueue together with maxRetries.
	/// </summary>
	private short maxConnections = 5;

	/// <summary>
	/// Also caps how many times EnqueueDownload requeues an address already in Downloads.
	/// </summary>
	private short maxRetries = 3;

	/// <summary>
	/// Static, so all instances share it. TraceInfo gates the start, end and HTTP error lines;
	/// TraceError gates exceptions.
	/// </summary>
	private static TraceSwitch traceSwitch = new TraceSwitch(StringTable.adwg(1990277821), StringTable.adwg(1990277842));

	public int GetTimeout()
	{
		return timeout;
	}

	public void SetTimeout(int value)
	{
		timeout = value;
	}

	public string GetFileName()
	{
		return fileName;
	}

	public void SetFileName(string value)
	{
		fileName = value;
	}

	public string GetFolder()
	{
		return folder;
	}

	public void SetFolder(string value)
	{
		folder = value;
	}

	public string GetReferer()
	{
		return referer;
	}

	public void SetReferer(string value)
	{
		referer = value;
	}

	public string GetOrigin()
	{
		return origin;
	}

	public void SetOrigin(string value)
	{
		origin = value;
	}

	public string GetAuthorization()
	{
		return authorization;
	}

	public void SetAuthorization(string value)
	{
		authorization = value;
	}

	public string GetCacheControl()
	{
		return cacheControl;
	}

	public void SetCacheControl(string value)
	{
		cacheControl = value;
	}

	public string GetUserAgent()
	{
		return userAgent;
	}

	public void SetUserAgent(string value)
	{
		userAgent = value;
	}

	public Encoding GetEncoding()
	{
		return encoding;
	}

	public void SetEncoding(Encoding value)
	{
		encoding = value;
	}

	public bool GetKeepAlive()
	{
		return keepAlive;
	}

	public void SetKeepAlive(bool value)
	{
		keepAlive = value;
	}

	public short GetMaxConnections()
	{
		return maxConnections;
	}

	public void SetMaxConnections(short value)
	{
		maxConnections = value;
	}

	public short GetMaxRetries()
	{
		return maxRetries;
	}

	public void SetMaxRetries(short value)
	{
		maxRetries = value;
	}

	public void Dispose()
	{
		// The queue is set to null after disposal, so a second Dispose call does nothing.
		if (workQueue != null)
		{
			workQueue.Dispose();
			workQueue = null;
		}
	}

	public void DownloadPackage(string htmlPath)
	{
		DownloadPackage(htmlPath, Environment.CurrentDirectory);
	}

	public void DownloadPackage(string htmlPath, string saveTo)
	{
		// Status must be set before ValidateSavePath, which rejects Default.
		Status = DownloadStatus.ToCHM;
		Trace.WriteLineIf(traceSwitch.TraceInfo, string.Format(StringTable.adwg(1990277869), DateTime.Now, Environment.NewLine));
		try
		{
			if (ValidateSavePath(saveTo))
			{
				// The first task carries an empty FileName. Downloads is read only after zup
				// returns.
				DownloadTask state = new DownloadTask(new Uri(htmlPath));
				workQueue = new WorkQueue(maxConnections, maxRetries);
				workQueue.zuo(ProcessTask, state, 0);
				workQueue.zup();
				// A directory target becomes a file inside it, named from fileName after character
				// references are decoded and the name is sanitized.
				if (!Path.HasExtension(saveTo))
				{
					saveTo = Path.Combine(saveTo, SanitizeFileName(PageRewriter.DecodeCharReferences(fileName)) + StringTable.adwg(1990498988));
				}
				foreach (string key in Downloads.Keys)
				{
					DownloadEntry entry = Downloads[key];
					// An entry with no path goes to saveTo itself. Any other path is placed
					// relative to saveTo's folder, e.g. saveTo C:\out\p.x and entry path img\a.png
					// give C:\out\img\a.png.
					if (entry.wjb == string.Empty)
					{
						entry.wjb = saveTo;
					}
					else
					{
						entry.wjb = Path.Combine(Path.GetDirectoryName(saveTo), entry.wjb);
					}
					SavePage(entry);
				}
			}
		}
		catch (Exception ex)
		{
			// Logged and rethrown, and the finally block still clears Downloads, so a failed run
			// leaves no entries for the next one.
			LogException(this, string.Empty, ex);
			throw;
		}
		finally
		{
			Downloads.Clear();
			Trace.WriteLineIf(traceSwitch.TraceInfo, string.Format(StringTable.adwg(1990277882), DateTime.Now, Environment.NewLine));
		}
	}

	/// <summary>
	/// Runs the same queue as DownloadPackage but saves nothing per entry. Instead,
	/// DiagnosticReportWriter is built over this instance and its report is written to saveTo.
	/// </summary>
	public void SaveDocument(string htmlPath, string saveTo)
	{
		MainContent = null;
		Status = DownloadStatus.ToMHTML;
		Trace.WriteLineIf(traceSwitch.TraceInfo, string.Format(StringTable.adwg(1990277869), DateTime.Now, Environment.NewLine));
		try
		{
			if (ValidateSavePath(saveTo))
			{
				DownloadTask state = new DownloadTask(new Uri(htmlPath));
				workQueue = new WorkQueue(maxConnections, maxRetries);
				workQueue.zuo(ProcessTask, state, 0);
				workQueue.zup();
				if (!Path.HasExtension(saveTo))
				{
					saveTo = Path.Combine(saveTo, SanitizeFileName(PageRewriter.DecodeCharReferences(fileName))) + StringTable.adwg(1990277397);
				}
				DiagnosticReportWriter writer = new DiagnosticReportWriter(this);
				writer.Write();
				writer.SaveReport(saveTo);
			}
		}
		catch (Exception ex)
		{
			LogException(this, string.Empty, ex);
			throw;
		}
		finally
		{
			Downloads.Clear();
			Trace.WriteLineIf(traceSwitch.TraceInfo, string.Format(StringTable.adwg(1990277882), DateTime.Now, Environment.NewLine));
		}
	}

	public void SaveDocument(string htmlPath)
	{
		SaveDocument(htmlPath, Environment.CurrentDirectory);
	}

	public void DownloadImage(string htmlPath, string saveTo)
	{
		DownloadResource(htmlPath, saveTo, StringTable.adwg(1990498988));
	}

	public void DownloadImage(string htmlPath)
	{
		DownloadImage(htmlPath, Environment.CurrentDirectory);
	}

	public void DownloadFont(string htmlPath, string saveTo)
	{
		DownloadResource(htmlPath, saveTo, StringTable.adwg(1990648510));
	}

	public void DownloadFont(string htmlPath)
	{
		DownloadFont(htmlPath, Environment.CurrentDirectory);
	}

	/// <summary>
	/// Shared by DownloadImage and DownloadFont. A save path with an extension fixes both the
	/// output file and the extension. The extension then picks Status: the two known ones map to
	/// ToHTML and ToWebArchive, and anything else leaves Default, so ValidateSavePath throws.
	/// </summary>
	private void DownloadResource(string htmlPath, string saveTo, string extension)
	{
		DownloadEntry value = new DownloadEntry();
		if (Path.HasExtension(saveTo))
		{
			value.wjb = saveTo;
			extension = Path.GetExtension(saveTo);
		}
		Status = ((extension == StringTable.adwg(1990498988)) ? DownloadStatus.ToHTML : ((extension == StringTable.adwg(1990648510)) ? DownloadStatus.ToWebArchive : DownloadStatus.Default));
		Trace.WriteLineIf(traceSwitch.TraceInfo, string.Format(StringTable.adwg(1990277869), DateTime.Now, Environment.NewLine));
		try
		{
			if (ValidateSavePath(saveTo))
			{
				Uri uri = new Uri(htmlPath);
				// Registered before the queue starts, so EnqueueDownload treats later requests for
				// this address as retries rather than new tasks.
				Downloads.Add(uri.AbsoluteUri, value);
				workQueue = new WorkQueue(maxConnections, maxRetries);
				workQueue.zuo(ProcessTask, new DownloadTask(uri), value.wjf - 1);
				workQueue.zup();
				// Looked up again after the run, and nothing is saved if the key is gone. With a
				// directory target and no path yet, the file becomes saveTo combined with
				// fileName, plus the extension.
				if (Downloads.TryGetValue(uri.AbsoluteUri, out value))
				{
					if (value.wjb == string.Empty)
					{
						value.wjb = Path.Combine(saveTo, fileName) + extension;
					}
					SavePage(value);
				}
			}
		}
		catch (Exception ex)
		{
			LogException(this, string.Empty, ex);
			throw;
		}
		finally
		{
			Downloads.Clear();
			Trace.WriteLineIf(traceSwitch.TraceInfo, string.Format(StringTable.adwg(1990277882), DateTime.Now, Environment.NewLine));
		}
	}

	/// <summary>
	/// Callback given to zuo with a DownloadTask as its state; a null state is ignored. Each task
	/// gets its own HttpResourceLoader, which receives this instance.
	/// </summary>
	private void ProcessTask(object state)
	{
		if (state != null)
		{
			new HttpResourceLoader(this)
			{
				RequestUri = ((DownloadTask)state).Address
			}.Fetch(((DownloadTask)state).FileName);
		}
	}

	internal void RequeueDownload(Uri uri, string savePath, short level)
	{
		EnqueueDownload(uri, savePath, level);
	}

	/// <summary>
	/// Holding SyncRoot makes the contains check and the queueing one step for callers that use the
	/// same lock. An unknown address is queued with 0. A known one is retried only when level is at
	/// least 1: its wjf counter is incremented, and the task is requeued while the new count is
	/// within maxRetries. Example: with maxRetries 3 and wjf 0, requeues happen at counts 1, 2 and
	/// 3; a fourth request only bumps wjf to 4.
	/// </summary>
	private void EnqueueDownload(Uri uri, string savePath, short level)
	{
		lock (((ICollection)Downloads).SyncRoot)
		{
			if (!Downloads.ContainsKey(uri.AbsoluteUri))
			{
				workQueue.zuo(ProcessTask, new DownloadTask(uri, savePath), 0);
			}
			else if (level >= 1)
			{
				DownloadEntry entry = Downloads[uri.AbsoluteUri];
				short attempts = (short)(entry.wjf + 1);
				entry.wjf = attempts;
				if (attempts <= maxRetries)
				{
					workQueue.zuo(ProcessTask, new DownloadTask(uri, entry.wjb), entry.wjf - 1);
				}
			}
		}
	}

	/// <summary>
	/// Nothing is written when the entry has no path or no wjc content. Missing folders are
	/// created, and an existing file is overwritten.
	/// </summary>
	private void SavePage(DownloadEntry page)
	{
		if (page.wjb == string.Empty || page.wjc == null)
		{
			return;
		}
		FileStream fileStream = null;
		string directoryName = Path.GetDirectoryName(page.wjb);
		try
		{
			if (!Directory.Exists(directoryName))
			{
				Directory.CreateDirectory(directoryName);
			}
			fileStream = new FileStream(page.wjb, FileMode.Create);
			BinaryWriter binaryWriter = new BinaryWriter(fileStream);
			// With wjd set, wjc is decoded to chars through wjd, and BinaryWriter re-encodes them
			// with its own encoding, UTF-8 by default. Otherwise the bytes go out unchanged.
			if (page.wjd != null)
			{
				binaryWriter.Write(page.wjd.GetChars(page.wjc));
			}
			else
			{
				binaryWriter.Write(page.wjc);
			}
		}
		finally
		{
			fileStream?.Close();
		}
	}

	/// <summary>
	/// Throws on a null, empty or invalid-character path, or on a Default Status, checked in that
	/// order. A path with an extension counts as a file: its name without the extension becomes
	/// fileName, and the result is true. A path without one must be an existing folder. Otherwise
	/// the result is false, and callers skip the whole run without an error.
	/// </summary>
	private bool ValidateSavePath(string savePath)
	{
		if (savePath == null)
		{
			throw new ArgumentNullException(StringTable.adwg(1990277400));
		}
		if (savePath.Length == 0)
		{
			throw new ArgumentException(StringTable.adwg(1990199887), StringTable.adwg(1990277411));
		}
		if (savePath.IndexOfAny(Path.GetInvalidPathChars()) != -1)
		{
			throw new ArgumentException(StringTable.adwg(1990199923) + savePath, StringTable.adwg(1990277430));
		}
		if (Status == DownloadStatus.Default)
		{
			throw new ArgumentException(StringTable.adwg(1990277433));
		}
		if (Path.HasExtension(savePath))
		{
			fileName = Path.GetFileNameWithoutExtension(savePath);
		}
		else if (!Directory.Exists(savePath))
		{
			return false;
		}
		return true;
	}

	private string SanitizeFileName(string fileName)
	{
		// The round trip through Encoding.Default replaces characters the default code page cannot
		// hold. The aahw pattern then replaces its matches, and the result is trimmed.
		return Patterns.aahw.Replace(Encoding.Default.GetString(Encoding.Default.GetBytes(fileName)), StringTable.adwg(1990649355)).ToString().Trim();
	}

	/// <summary>
	/// Logged at TraceInfo level under logLock.
	/// </summary>
	internal void LogHttpError(string htmlPath, HttpStatusCode statusCode)
	{
		lock (logLock)
		{
			StringBuilder stringBuilder = new StringBuilder(StringTable.adwg(1990277468));
			stringBuilder.Append(htmlPath).Append(Environment.NewLine).AppendFormat(StringTable.adwg(1990277474))
				.Append(statusCode.ToString())
				.Append(Environment.NewLine);
			Trace.WriteLineIf(traceSwitch.TraceInfo, stringBuilder.ToString());
		}
	}

	/// <summary>
	/// Logged at TraceError level. The text includes sender's ToString, message and e.Message, but
	/// not the stack trace.
	/// </summary>
	internal void LogException(object sender, string message, Exception e)
	{
		lock (logLock)
		{
			StringBuilder stringBuilder = new StringBuilder(StringTable.adwg(1990277503));
			stringBuilder.Append(sender.ToString()).Append(Environment.NewLine).Append(StringTable.adwg(1990277522))
				.Append(message)
				.Append(Environment.NewLine)
				.Append(StringTable.adwg(1990277537))
				.Append(e.Message)
				.Append(Environment.NewLine);
			Trace.WriteLineIf(traceSwitch.TraceError, stringBuilder.ToString());
		}
	}
}
