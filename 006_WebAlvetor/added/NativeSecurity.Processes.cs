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
