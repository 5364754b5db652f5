/*
 * Exposes process-wide license, settings and environment values as static calls, most of which
 * forward to LicenseSettings while holding the shared ILocker monitor, so reads and writes of
 * those settings do not interleave across threads. Two values are cached lazily in static fields
 * under the same lock: the list of installed font full names, and a ConfigurationStore that
 * SetConfiguration can replace. The permission checks, Reset, GetLastError, GetHostName and the
 * license-kind queries call LicenseSettings without taking the lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Principal;

internal static class AppEnvironment {
    /// <summary>
    /// Single monitor shared by every locked accessor and by both lazy caches.
    /// </summary>
    private readonly static object ILocker = new object();
    private static volatile IList<string> IFeatureNames;
    private static ConfigurationStore IConfiguration = null;

    /// <summary>
    /// Sets the log name and source from resolved strings, writes the message and closes the log;
    /// the finally disposes it even when WriteEntry throws.
    /// </summary>
    public static void WriteEventLog(string error) {
        EventLog eventLog = new System.Diagnostics.EventLog();
        try {
            eventLog.Log = ManifestStrings.ResolveString(-42289384);
            eventLog.Source = ManifestStrings.ResolveString(-42289400);
            eventLog.WriteEntry(error);
            eventLog.Close();
        }
        finally {
            ((IDisposable)eventLog).Dispose();
        }
    }

    public static bool IsDebug() {
        lock (ILocker) {
            return LicenseSettings.LogErrors;
        }
    }

    public static void SetDebug(bool value) {
        lock (ILocker) {
            LicenseSettings.LogErrors = value;
        }
    }

    public static int GetLastError() {
        try {
            return LicenseSettings.Version;
        }
        catch (Exception e) {
            throw e;
        }
    }

    public static string GetProductName() {
        lock (ILocker) {
            return LicenseSettings.GetStoredKey();
        }
    }

    public static string GetCompanyName() {
        lock (ILocker) {
            return LicenseSettings.GetRegisteredName();
        }
    }

    public static IList<string> GetKnownNames() {
        lock (ILocker) {
            return Array.AsReadOnly(ColorModels.ListFloatToStringModes());
        }
    }

    /// <summary>
    /// Built once on first call and then returned unchanged, so fonts installed afterwards are not
    /// listed. The lock keeps two first callers from building it twice, and the read-only wrapper
    /// stops callers from editing the shared list.
    /// </summary>
    public static IList<string> GetFeatureNames() {
        lock (ILocker) {
            if (IFeatureNames == null) {
                List<string> list = new List<string>();
                foreach (InstalledFont b in InstalledFont.GetInstalledFonts()) {
                    list.Add(b.FullName);
                }
                IFeatureNames = list.AsReadOnly();
            }
            return IFeatureNames;
        }
    }

    public static string GetStatusText() {
        lock (ILocker) {
            return LicenseSettings.License;
        }
    }

    public static string GetStatusDetail() {
        lock (ILocker) {
            return LicenseSettings.Licensee;
        }
    }

    public static void Reset() {
        LicenseSettings.ResetLicense();
    }

    public static bool CheckPermission(string key) {
        return LicenseSettings.RequireFeatureStrict(key, true);
    }

    public static bool CheckFeature(string key) {
        return LicenseSettings.RequireFeatureByName(key, true);
    }

    public static bool CheckAccess(string key) {
        return LicenseSettings.RequireFeatureChecked(key, true);
    }

    public static void SetValue(string friendly) {
        lock (ILocker) {
            LicenseSettings.SetOwnerName(friendly);
        }
    }

    public static string GetHostName() {
        return LicenseSettings.TrialKey;
    }

    public static LicenseKind GetLicenseKind() {
        return (LicenseKind)LicenseSettings.FeatureLevel;
    }

    /// <summary>
    /// True only for Professional or Standard; every other LicenseKind value yields false,
    /// including any FeatureLevel number with no named member.
    /// </summary>
    public static bool IsLicensed() {
        return GetLicenseKind() == LicenseKind.Professional || GetLicenseKind() == LicenseKind.Standard;
    }

    /// <summary>
    /// Created with the true argument on first use; after SetConfiguration(null), the next call
    /// builds a fresh store.
    /// </summary>
    public static ConfigurationStore GetConfiguration() {
        lock (ILocker) {
            if (IConfiguration == null) {
                IConfiguration = new ConfigurationStore(true);
            }
            return IConfiguration;
        }
    }

    public static void SetConfiguration(ConfigurationStore rs) {
        lock (ILocker) {
            IConfiguration = rs;
        }
    }

    public static string GetStorePath() {
        lock (ILocker) {
            return LicenseSettings.GetRegisteredKey();
        }
    }

    public static void SetStorePath(string value) {
        lock (ILocker) {
            LicenseSettings.SetRegisteredKey(value);
        }
    }
}
