/*
 * Reads and writes one string value under a local-machine registry key whose path is a resolved
 * prefix followed by the running assembly's major version, for example 3 for version 3.2. Reads
 * return null on any exception, including a missing key; writes create the key when it is absent
 * and let exceptions propagate.
 */
using System;
using System.Globalization;
using System.Reflection;
using Microsoft.Win32;

internal static class RegistryHelper
{
	private static readonly string keyPath
		= ManifestStrings.ResolveString(-42357643) + Assembly.GetExecutingAssembly().GetName().Version.Major.ToString(NumberFormatInfo.InvariantInfo);

	public static string ReadRegistryValue()
	{
		try
		{
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyPath))
				return (string)key.GetValue(ManifestStrings.ResolveString(-42357588));
		}
		catch (Exception)
		{
			return null;
		}
	}

	public static void WriteRegistryValue(string value)
	{
		using (RegistryKey key = Registry.LocalMachine.CreateSubKey(keyPath))
			key.SetValue(ManifestStrings.ResolveString(-42357588), value, RegistryValueKind.String);
	}
}
