// Restored for the build: NativeSecurity's process and registry calls, written from their callers:
// - IsHandleValid(pid) / ReleaseHandle(pid): an Office host's handle is the process id of the application it drives
//   (OptionsHandle.SetHandle(processId); -1 = none yet); ImageGlue's load evicts a cached host whose handle is not
//   valid and tries a fresh one: valid = that process is still running; release = end that process (judgement:
//   the host's application is the only thing the id stands for).
// - CreateSubKey(root, path): RegistryMigration creates the current user's target keys with it, as RegistryHelper
//   does with RegistryKey.CreateSubKey.
// - TrackProcesses / RegisterProduct / FinishLaunch / EnsureAccess(product): one call under four names, made by the
//   Office hosts around starting the product's application (AutomationHost before and after, the others after).
//   The application runs on Windows only; on other systems the call fails plainly. What else it does there is not
//   shown (open).
using System;
using System.Diagnostics;
using Microsoft.Win32;

internal partial class NativeSecurity
{
	public static bool IsHandleValid(int processId)
	{
		if (processId <= 0)
			return false;
		try
		{
			using (Process process = Process.GetProcessById(processId))
				return !process.HasExited;
		}
		catch (ArgumentException)
		{
			return false;
		}
		catch (InvalidOperationException)
		{
			return false;
		}
	}

	public static void ReleaseHandle(int processId)
	{
		try
		{
			using (Process process = Process.GetProcessById(processId))
			{
				if (!process.HasExited)
					process.Kill();
			}
		}
		catch (ArgumentException)
		{
		}
	}

	public static RegistryKey CreateSubKey(RegistryKey root, string path)
	{
		return root.CreateSubKey(path);
	}

	private static void PrepareProduct(ProductKind product)
	{
		if (!OperatingSystem.IsWindows())
			throw new PlatformNotSupportedException("The " + product + " application is driven through Windows automation, which this platform does not have.");
	}

	public static void TrackProcesses(ProductKind product)
	{
		PrepareProduct(product);
	}

	public static void RegisterProduct(ProductKind product)
	{
		PrepareProduct(product);
	}

	public static void FinishLaunch(ProductKind product)
	{
		PrepareProduct(product);
	}

	public static void EnsureAccess(ProductKind product)
	{
		PrepareProduct(product);
	}
}
