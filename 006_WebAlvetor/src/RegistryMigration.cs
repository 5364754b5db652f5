/*
 * Copies settings from two keys under HKEY_USERS into matching current-user keys unless the
 * current user already has them.
 */
using System;
using Microsoft.Win32;

internal static class RegistryMigration
{
	public static bool MigrateUserSettings()
	{
		try
		{
			using (RegistryKey valuesKey = Registry.CurrentUser.OpenSubKey(ManifestStrings.ResolveString(-42206819)))
			using (RegistryKey entryKey = Registry.CurrentUser.OpenSubKey(ManifestStrings.ResolveString(-42206760)))
			{
				// Already migrated means the values key holds at least one value and the entry
				// value is non-empty; then nothing is copied.
				if (valuesKey != null && valuesKey.GetValueNames().Length != 0 && entryKey != null && !string.IsNullOrEmpty((string)entryKey.GetValue(ManifestStrings.ResolveString(-42205689))))
				{
					return true;
				}
			}
			using (RegistryKey targetValues = NativeSecurity.CreateSubKey(Registry.CurrentUser, ManifestStrings.ResolveString(-42206819)))
			using (RegistryKey targetEntry = NativeSecurity.CreateSubKey(Registry.CurrentUser, ManifestStrings.ResolveString(-42206760)))
			using (RegistryKey sourceValues = Registry.Users.OpenSubKey(ManifestStrings.ResolveString(-42205680)))
			using (RegistryKey sourceEntry = Registry.Users.OpenSubKey(ManifestStrings.ResolveString(-42205612)))
			{
				// Every value keeps its registry kind; any exception, including a missing source
				// key, returns false, and values copied before it stay written.
				foreach (string name in sourceValues.GetValueNames())
				{
					targetValues.SetValue(name, sourceValues.GetValue(name), sourceValues.GetValueKind(name));
				}
				targetEntry.SetValue(ManifestStrings.ResolveString(-42205689), sourceEntry.GetValue(ManifestStrings.ResolveString(-42205689)));
			}
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}
}
