/*
 * Deletes a stored file or folder path from event-handler-shaped methods that ignore any failure,
 * and launches a helper executable for a file or directory path. RevealInExplorer quotes the path,
 * and for a directory also picks a GUID name beside it, then starts the helper without waiting for
 * it. The static fastExtractionState caches for the whole process whether a single /probe run
 * exited with code 0, which adds /fast to later argument strings.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;
using System;
using System.Globalization;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using WebAlvetor.ImageGlue;

internal sealed class TempFileCleaner
{
	private string tempFilePath;
	private static int fastExtractionState;

	public TempFileCleaner(string path)
	{
		tempFilePath = path;
	}

	public void DeleteFile(object parent, EventArgs e)
	{
		try
		{
			// Any exception, such as a file still in use, is swallowed.
			File.Delete(tempFilePath);
		}
		catch{}
	}

	public void DeleteFolder(object parent, EventArgs e)
	{
		try
		{
			// Recursive, so the folder's contents are deleted too.
			Directory.Delete(tempFilePath, true);
		}
		catch{}
	}

	public static void DeleteTempPath(string path)
	{
		NativeLoader.amdg(path);
	}

	public static void RevealInExplorer(string path, int nRetryExtractionTimes)
	{
		// Get the path of the temporary copy of the document.
		string sSelectedTempPath;
		string sSharedParentFolder = null;

		if (File.Exists(path))
		{
			sSelectedTempPath = String.Format(CultureInfo.InvariantCulture,
				"\"{0}\"", path);
		}
		else if (Directory.Exists(path))
		{
			string parentDirectoryPath = Path.GetDirectoryName(path);
			string tempGuid;
			string tempFilePath;
			int numRetriesLeft = 0;

			// 1.  Randomize the name with a GUID.
			do
			{
				// Up to five GUIDs are tried; if all five collide with existing entries, the fifth
				// is used anyway.
				tempGuid = Guid.NewGuid().ToString();
				tempFilePath = Path.Combine(parentDirectoryPath, tempGuid);
			}
			while ((++numRetriesLeft < 5) &&
				(File.Exists(tempFilePath) || Directory.Exists(tempFilePath)));


			// Directory arguments are the quoted source, the bare GUID and the quoted target path.
			sSelectedTempPath = String.Format(CultureInfo.InvariantCulture,
				"\"{0}\" {1} \"{2}\"", path, tempGuid, tempFilePath);

			path = LockHelpers.ahua(path);

			// We must use the LONG directory filename to successfully check if the IG Dir is inside the directory.
			String sCurrentDirectory = Environment.CurrentDirectory;
			// The separator test keeps C:\Data from matching a current directory of C:\Data2; only
			// a real match sets the helper's working directory to the parent.
			if (sCurrentDirectory.StartsWith(path, StringComparison.OrdinalIgnoreCase))
			{
				if ((sCurrentDirectory.Length > path.Length) &&
					(sCurrentDirectory[path.Length] != Path.DirectorySeparatorChar) &&
					(sCurrentDirectory[path.Length] != Path.AltDirectorySeparatorChar)) 
					sSharedParentFolder = null;
				else
					sSharedParentFolder = parentDirectoryPath;
			}
		}
		else throw new FileNotFoundException(path + " was not found and cannot be extracted.");

 
		string sProcessPath = NativeMemory.yns("helper");

		if (fastExtractionState == 0)
		{
			Process probe = null;
			try
			{
				probe = new Process();
				probe.StartInfo.FileName = sProcessPath;
				probe.StartInfo.Arguments = "/probe";
				probe.StartInfo.UseShellExecute = false;
				probe.StartInfo.CreateNoWindow = true;
				probe.Start();
				// Waits up to 5000 ms, and a zero exit code records state 1.
				if (probe.WaitForExit(5000) && probe.ExitCode == 0)
					Interlocked.CompareExchange(ref fastExtractionState, 1, 0);
			}
			catch{}
			finally
			{
				if (probe != null)
				{
					if (!probe.HasExited)
					{
						try
						{
							probe.Kill();
						}
						catch{}
					}
					probe.Close();
					probe.Dispose();
				}
				// Moves to 2 only while still 0, so a recorded 1 is kept and later calls skip the
				// probe.
				Interlocked.CompareExchange(ref fastExtractionState, 2, 0);
			}
		}

			// With state 1, 3 retries and a file, the arguments read /fast 3 followed by the
			// quoted path.
			string sExtractionArguments = String.Format(CultureInfo.InvariantCulture,
				((fastExtractionState == 1) ?
					"/fast {0} {1}" : "{0} {1}"), nRetryExtractionTimes, sSelectedTempPath);
		using (Process process = new Process())
		{
			process.StartInfo.FileName = sProcessPath;
			process.StartInfo.Arguments = sExtractionArguments;

			if (sSharedParentFolder != null)
				process.StartInfo.WorkingDirectory = sSharedParentFolder;

			process.StartInfo.UseShellExecute = false;
			process.StartInfo.CreateNoWindow = true;
			process.Start(); 
			// Close releases the handle right after Start; the helper's completion is not awaited.
			process.Close();
		}
	}
}
