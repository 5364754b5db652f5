#pragma warning disable
using System;
internal static class EnvironmentChecks
{
	public static bool IsServiceSession()
	{
		// Session 0 is the non-interactive session that Windows services run in.
		return System.Diagnostics.Process.GetCurrentProcess().SessionId == 0;
	}
	public static bool IsAllowedProcessName()
	{
		// An unset variable counts as allowed. Otherwise the value must not contain the second
		// string, compared ordinally and ignoring case.
		string value = NativeInterop.GetEnvironmentVariableValue(ManifestStrings.ResolveString(-42300567));
		return (value == null || value.IndexOf(ManifestStrings.ResolveString(-42300545), StringComparison.OrdinalIgnoreCase) < 0);
	}
}
