/*
 * Exposes license, licensee, logging, version and feature checks, forwarding each one to
 * ImageGlueSettings. The four RequireFeature variants lowercase the feature name, suppress
 * exceptions for a fixed set of names, then check the feature. Three of the variants also require
 * the process to be licensed. GetLicenseEntries parses a stored setting into named value sets
 * under a lock and keeps the result in a shared list.
 */
using System;
using System.ComponentModel;

using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Reflection;


using WebAlvetor.ImageGlue.Internal;


[Category("Component")]
internal static class LicenseSettings {
  /// <summary>
  /// Shared cache filled by GetLicenseEntries. The list itself is the lock object.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private static List<LicenseSettings.LicenseEntry> licenseEntries = new List<LicenseSettings.LicenseEntry>();

  [Obsolete("Use LicenseDescription and InstallRedistributionLicense instead.")]
  [Category("Settings")]
  [Description("The current license for the software.")]
  public static string LegacyLicense {
    get { return ImageGlueSettings.GetLicense(); }
    set { ImageGlueSettings.SetLicense(value); }
  }
  [Category("Settings")]
  [Description("The current feature level for the software.")]
  public static LicenseState FeatureLevel {
    // The cast accepts any integer, so a value with no named LicenseState member is returned as it
    // is.
    get { return (LicenseState)ImageGlueSettings.GetLicenseType(); }
  }
  [Category("Settings")]
  [Description("The current license for the software.")]
  public static string License {
    get { return ImageGlueSettings.GetLicense(); }
  }
  [Category("Settings")]
  [Description("The current licensee for the software.")]
  public static string Licensee {
    get { return ImageGlueSettings.GetLicensee(); }
  }
  [Category("Settings")]
  [Description("Whether to log errors in the Application Event Log.")]
  public static bool LogErrors {
    get { return ImageGlueSettings.GetLogErrors(); }
    set { ImageGlueSettings.SetLogErrors(value); }
  }
  [Category("Settings")]
  [Description("The current assembly.")]
  public static Assembly ExecutingAssembly {
    get { return Assembly.GetExecutingAssembly(); }
  }

  internal static string GetStoredKey() { return ImageGlueSettings.GetStringSetting(ManifestStrings.ResolveString(-42398197)); }
  internal static void SetStoredKey(string value) { ImageGlueSettings.WriteLogEvent(value); }
  internal static string GetRegisteredName() { return ImageGlueSettings.GetSettingValue(); }
  internal static string GetRegisteredKey() { return ImageGlueSettings.GetSettingValueAlt(); }
  internal static void SetRegisteredKey(string value) { ImageGlueSettings.SetSettingValue(value); }

  [Category("Settings")]
  [Description("The software version.")]
  public static int Version {
    get {
      // If the native entry point is missing, 0 is returned instead of an
      // EntryPointNotFoundException.
      try { return ImageGlueSettings.GetVersion(); } catch(EntryPointNotFoundException) { return 0; }
    }
  }


  [Category("Settings")]
  public static void ResetLicense() {
    ImageGlueSettings.Reset();
  }


  [Category("Settings")]
  [Description("A trial license key used for remote deployment.")]
  public static string TrialKey {
    get { return ImageGlueSettings.GetTrialKey(); }
  }


  /// <summary>
  /// Returns whether the feature is enabled and the process is licensed. With exception true, a
  /// failed feature check throws one message and a failed process check throws another. For the
  /// four listed names the flag is cleared, so they only return false. The original name, not the
  /// lowercased one, is checked, and the process check is skipped once the feature check fails.
  /// </summary>
  [Category("Settings")]
  public static bool RequireFeature(string feature, bool exception) {
    string f = feature != null ? feature.ToLowerInvariant() : null;
    if (f == ManifestStrings.ResolveString(-42398178)
      || f == ManifestStrings.ResolveString(-42043460)
      || f == ManifestStrings.ResolveString(-42398101)
      || f == ManifestStrings.ResolveString(-42398108)) {
      exception = false;
    }    
    bool ok = ImageGlueSettings.CheckFeature(feature, false);
    if (!ok && exception) throw new Exception(ManifestStrings.ResolveString(-42398096));
    ok = ok && ImageGlueSettings.IsProcessLicensed();
    if (!ok && exception) throw new Exception(ManifestStrings.ResolveString(-42398127));
    return ok;
  }
  /// <summary>
  /// Takes the same steps as RequireFeature.
  /// </summary>
  [Category("Settings")]
  public static bool RequireFeatureStrict(string feature, bool exception) {
    string f = feature != null ? feature.ToLowerInvariant() : null;
    if (f == ManifestStrings.ResolveString(-42398178)
      || f == ManifestStrings.ResolveString(-42043460)
      || f == ManifestStrings.ResolveString(-42398101)
      || f == ManifestStrings.ResolveString(-42398108)) {
      exception = false;
    }    
    bool ok = ImageGlueSettings.CheckFeature(feature, false);
    if (!ok && exception) throw new Exception(ManifestStrings.ResolveString(-42398096));
    ok = ok && ImageGlueSettings.IsProcessLicensed();
    if (!ok && exception) throw new Exception(ManifestStrings.ResolveString(-42398127));
    return ok;
  }
  /// <summary>
  /// Same as RequireFeature, but the feature is checked through CheckFeatureByName.
  /// </summary>
  [Category("Settings")]
  public static bool RequireFeatureByName(string feature, bool exception) {
    string f = feature != null ? feature.ToLowerInvariant() : null;
    if (f == ManifestStrings.ResolveString(-42398178)
      || f == ManifestStrings.ResolveString(-42043460)
      || f == ManifestStrings.ResolveString(-42398101)
      || f == ManifestStrings.ResolveString(-42398108)) {
      exception = false;
    }    
    bool ok = ImageGlueSettings.CheckFeatureByName(feature);
    if (!ok && exception) throw new Exception(ManifestStrings.ResolveString(-42398096));
    ok = ok && ImageGlueSettings.IsProcessLicensed();
    if (!ok && exception) throw new Exception(ManifestStrings.ResolveString(-42398127));
    return ok;
  }
  /// <summary>
  /// Passes true to CheckFeature and, unlike the other variants, does not require the process to be
  /// licensed.
  /// </summary>
  [Category("Settings")]
  public static bool RequireFeatureChecked(string feature, bool exception) {
    string f = feature != null ? feature.ToLowerInvariant() : null;
    if (f == ManifestStrings.ResolveString(-42398178)
      || f == ManifestStrings.ResolveString(-42043460)
      || f == ManifestStrings.ResolveString(-42398101)
      || f == ManifestStrings.ResolveString(-42398108)) {
      exception = false;
    }    
    bool ok = ImageGlueSettings.CheckFeature(feature, true);
    if (!ok && exception) throw new Exception(ManifestStrings.ResolveString(-42398096));
    return ok;
  }
  [Category("Settings")]
  public static void ApplyConfigSection(WebAlvetor.IG.ConfigSection section) {
    ConfigCache.Instance.Apply(section);
  }

  [Category("Settings")]
  public static void SetOwnerName(string data) {
    ImageGlueSettings.SetStringSetting(ManifestStrings.ResolveString(-42398069), data);
  }
  [Category("Settings")]
  [Description("Whether the current license is valid in this particular process.")]
  public static bool IsLicensedInProcess {
    get { return ImageGlueSettings.IsProcessLicensed(); }
  }

  [Category("Settings")]
  public static void SetSupportEmail(string data) {
    ImageGlueSettings.SetStringSetting(ManifestStrings.ResolveString(-42398056), data);
  }

  internal static byte[] ReadLicenseBlob(string id, string subId) {
    // Reads in two calls. The first call, with a null buffer of length 0, returns the size; a
    // negative size means nothing is found and null is returned. The second call fills an array of
    // that size, which may be empty.
    int length = ImageGlueSettings.ReadResource(id, subId, null, 0);
    if (length < 0) { return null; }
    byte[] data = new byte[length];
    ImageGlueSettings.ReadResource(id, subId, data, data.Length);
    return data;
  }

  internal static void EnsureValidSlot(int handle) {
    // Throws ArgumentOutOfRangeException when SetPrecision rejects the handle.
    if (!ImageGlueSettings.SetPrecision(handle)) {
      throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42397971));
    }
  }

  internal static List<LicenseEntry> GetLicenseEntries() {
    // The setting is parsed only while the list is empty, so if it yields no valid entries it is
    // parsed again on every call. The returned list is the shared instance, not a copy.
    lock (licenseEntries) {
      if (licenseEntries.Count == 0) {
        string[] spl = ImageGlueSettings.GetStringSetting(ManifestStrings.ResolveString(-42397960)).Split(ManifestStrings.ResolveString(-42045813).ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        foreach (string s in spl) {
          // Pieces without '(' are skipped. The name is the trimmed text before the last '(', and
          // the rest, trimmed of a set of characters, is split into values.
          int z = s.LastIndexOf('(');
          if (z >= 0) {
            LicenseEntry v = new LicenseEntry();
            v.Name = s.Substring(0, z).Trim();
            string[] spl2 = s.Substring(z + 1).Trim(ManifestStrings.ResolveString(-42398002).ToCharArray()).Split(ManifestStrings.ResolveString(-42041696).ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            foreach (string ss in spl2) {
              v.Values.Add(ss.Trim());
            }
            licenseEntries.Add(v);
          }
        }
      }
    }
    return licenseEntries;
  }


  /// <summary>
  /// Gets or replaces the StringBuilder that the exception factory logs into, which all callers
  /// share.
  /// </summary>
  public static StringBuilder GetExceptionBuffer() {
    return WebAlvetor.ImageGlue.Internal.IGException.ExceptionFactory.Log;
  }
  public static void SetExceptionBuffer(StringBuilder value) {
    WebAlvetor.ImageGlue.Internal.IGException.ExceptionFactory.Log = value;
  }
  
  /// <summary>
  /// Values compare ignoring case, so entries that differ only in case are stored once.
  /// </summary>
  internal sealed class LicenseEntry {
    public string Name;
    public HashSet<string> Values = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
  }
}
