/*
 * Exposes license, feature and logging settings as static members that forward to LicenseCheck,
 * with a few helpers adding logic of their own. The feature checks skip throwing for four fixed
 * lower-cased names. Except for HasFeature, they then require both the lookup and the in-process
 * validity check to pass. ReadLicenseBlob sizes a buffer with one call and fills it with a second.
 * GetFeatures parses a configured string into a cached list of named entries. The log builder
 * accessors read and replace a StringBuilder held on IGException.ErrorInfo.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Reflection;
using WebAlvetor.IG;
using WebAlvetor.ImageGlue.Internal;

[Category("Component")]
internal static class LicenseSettings
{
    [Obsolete("Use LicenseDescription and InstallRedistributionLicense instead.")]
    [Category("Settings")]
    [Description("The current license for the software.")]
    public static string LicenseKey
    {
        // Reads the same value as LicenseDescription; the setter forwards the new key to afhp.
        get { return LicenseCheck.afho(); }
        set { LicenseCheck.afhp(value); }
    }

    /// <summary>
    /// A number that represents the current feature level of the software. Read-only.
    /// </summary>
    [Category("Settings")]
    [Description("The current feature level for the software.")]
    public static adu FeatureLevel
    {
        // Casts the integer from afhr to adu without checking that it is a defined member.
        get { return (adu)(LicenseCheck.afhr()); }
    }

    /// <summary>
    /// A string that represents the license level of the software.
    /// </summary>
    [Category("Settings")]
    [Description("The current license for the software.")]
    public static string LicenseDescription
    {
        get { return LicenseCheck.afho(); }
    }

    /// <summary>
    /// The name of the person/org that holds the current license for the software.
    /// </summary>
    [Category("Settings")]
    [Description("The current licensee for the software.")]
    public static string Licensee
    {
        get { return LicenseCheck.afhq(); }
    }

    /// <summary>
    /// A value that determines if the software logs internal errors to the Application Event Log.
    /// </summary>
    [Category("Settings")]
    [Description("Whether to log errors in the Application Event Log.")]
    public static bool LogErrorsToEventLog
    {
        get { return LicenseCheck.afhs(); }
        set { LicenseCheck.afht(value); }
    }

    /// <summary>
    /// The assembly for ImageGlue.NET.
    /// </summary>
    [Category("Settings")]
    [Description("The current assembly.")]
    public static Assembly ExecutingAssembly
    {
        // Returns the assembly that contains this code, not the caller's assembly.
        get { return Assembly.GetExecutingAssembly(); }
    }


    internal static string GetConfigValue()
    {
        // Reads a configuration entry by fixed key through afie, the same accessor GetFeatures
        // parses from.
        return LicenseCheck.afie(StringTable.adwg(1990434597));
    }

    internal static void SetConfigValue(string value)
    {
        LicenseCheck.afhw(value);
    }

    internal static string GetLicenseToken()
    {
        return LicenseCheck.afhx();
    }

    internal static string GetLicenseStatus()
    {
        return LicenseCheck.afhy();
    }

    internal static void SetLicenseStatus(string value)
    {
        LicenseCheck.afhz(value);
    }

    /// <summary>
    /// The internal software version.
    /// </summary>
    [Category("Settings")]
    [Description("The software version.")]
    public static int SoftwareVersion
    {
        get
        {
            // When afhk throws EntryPointNotFoundException the version reads as 0; any other
            // exception still propagates.
            try { return LicenseCheck.afhk(); } catch (EntryPointNotFoundException) { }
            return 0;
        }
    }

    [Category("Settings")]
    public static void Refresh()
    {
        LicenseCheck.afia();
    }

    [Category("Settings")]
    [Description("A trial license key used for remote deployment.")]
    public static string TrialLicenseKey { get { return LicenseCheck.afib(); } }

    [Category("Settings")]
    public static bool CheckFeatureEnabled(string path, bool throwIfMissing)
    {
        // Four names, compared after lower-casing the path, turn throwing off so those paths only
        // report the result; a null path skips this test and goes straight to the lookup.
        if (path != null && (path.ToLowerInvariant() == StringTable.adwg(1990434608) || path.ToLowerInvariant() == StringTable.adwg(1990518418) || path.ToLowerInvariant() == StringTable.adwg(1990434629) || path.ToLowerInvariant() == StringTable.adwg(1990434634)))
            throwIfMissing = false;
        // Passes false as the second argument, unlike HasFeature, which passes true.
        bool exists = LicenseCheck.afik(path, false);
        if (!exists && throwIfMissing)
            throw new Exception(StringTable.adwg(1990434654));
        // True only when the lookup succeeds and afim, the check behind IsValidInProcess, also
        // returns true; afim is not called when the lookup fails.
        bool containsOutlook = exists && LicenseCheck.afim();
        if (!containsOutlook && throwIfMissing)
            throw new Exception(StringTable.adwg(1990434687));
        return containsOutlook;
    }

    [Category("Settings")]
    public static bool CheckFeatureAllowed(string path, bool throwIfMissing)
    {
        // Same steps, arguments and messages as CheckFeatureEnabled.
        if (path != null && (path.ToLowerInvariant() == StringTable.adwg(1990434608) || path.ToLowerInvariant() == StringTable.adwg(1990518418) || path.ToLowerInvariant() == StringTable.adwg(1990434629) || path.ToLowerInvariant() == StringTable.adwg(1990434634)))
            throwIfMissing = false;
        bool exists = LicenseCheck.afik(path, false);
        if (!exists && throwIfMissing)
            throw new Exception(StringTable.adwg(1990434654));
        bool containsOutlook = exists && LicenseCheck.afim();
        if (!containsOutlook && throwIfMissing)
            throw new Exception(StringTable.adwg(1990434687));
        return containsOutlook;
    }

    [Category("Settings")]
    public static bool CheckFeatureByName(string path, bool throwIfMissing)
    {
        if (path != null && (path.ToLowerInvariant() == StringTable.adwg(1990434608) || path.ToLowerInvariant() == StringTable.adwg(1990518418) || path.ToLowerInvariant() == StringTable.adwg(1990434629) || path.ToLowerInvariant() == StringTable.adwg(1990434634)))
            throwIfMissing = false;
        // Uses afil for the lookup instead of afik; the rest matches CheckFeatureEnabled.
        bool exists = LicenseCheck.afil(path);
        if (!exists && throwIfMissing)
            throw new Exception(StringTable.adwg(1990434654));
        bool containsOutlook = exists && LicenseCheck.afim();
        if (!containsOutlook && throwIfMissing)
            throw new Exception(StringTable.adwg(1990434687));
        return containsOutlook;
    }

    [Category("Settings")]
    public static bool HasFeature(string path, bool throwIfMissing)
    {
        if (path != null && (path.ToLowerInvariant() == StringTable.adwg(1990434608) || path.ToLowerInvariant() == StringTable.adwg(1990518418) || path.ToLowerInvariant() == StringTable.adwg(1990434629) || path.ToLowerInvariant() == StringTable.adwg(1990434634)))
            throwIfMissing = false;
        // Passes true to afik and skips the afim check, so this can return true while
        // IsValidInProcess is false.
        bool exists = LicenseCheck.afik(path, true);
        if (!exists && throwIfMissing)
            throw new Exception(StringTable.adwg(1990434654));
        return exists;
    }

    /// <summary>
    /// Updates an ImageGlue configuration section.
    /// </summary>
    [Category("Settings")]
    public static void ApplyConfigSection(ConfigSection section)
    {
        // Forwards the section to the shared actg loader.
        ConfigLoader.actg.ApplyConfig(section);
    }

    /// <summary>
    /// Sets the license used by the software.
    /// </summary>
    [Category("Settings")]
    public static void SetRegistrationKey(string license)
    {
        // SetRegistrationKey and SetRegistrationName both call afif, each with its own fixed key
        // and the given value.
        LicenseCheck.afif(StringTable.adwg(1990434725), license);
    }

    /// <summary>
    /// Determines if the software is valid to use under the current license within this process.
    /// </summary>
    [Category("Settings")]
    [Description("Whether the current license is valid in this particular process.")]
    public static bool IsValidInProcess { get { return LicenseCheck.afim(); } }

    [Category("Settings")]
    public static void SetRegistrationName(string license)
    {
        LicenseCheck.afif(StringTable.adwg(1990434742), license);
    }

    internal static byte[] ReadLicenseBlob(string path, string name)
    {
        // A first call with a null buffer and length 0 gives the size to allocate; a negative
        // result yields null. If it returns 128, a 128-byte array is filled by the second call,
        // and 0 yields an empty array.
        int retVal = LicenseCheck.afio(path, name, null, 0);
        if (retVal < 0) return null;
        byte[] data = new byte[retVal];
        // The second call's return value is ignored, so the array keeps the first call's length.
        LicenseCheck.afio(path, name, data, data.Length);
        return data;
    }

    internal static void ValidateIndex(int timeOut)
    {
        // Any value that afip rejects raises ArgumentOutOfRangeException with a fixed message.
        if (!LicenseCheck.afip(timeOut)) throw new ArgumentOutOfRangeException(StringTable.adwg(1990434755));
    }

    internal sealed class FeatureEntry
    {
        public FeatureEntry() { }
        public string Name;
        /// <summary>
        /// Case-insensitive, so one argument given in two casings is stored once.
        /// </summary>
        public HashSet<string> Arguments = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Cache filled by GetFeatures, which also locks on this list.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static List<FeatureEntry> features = new List<FeatureEntry>();

    internal static List<FeatureEntry> GetFeatures()
    {
        lock (features)
        {
            // Parses only while the list is empty, so a configured string that yields no entries
            // is parsed again on every call.
            if (features.Count == 0)
            {
                foreach (string bundle in LicenseCheck.afie(StringTable.adwg(1990434774)).Split(StringTable.adwg(1990524837).ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
                {
                    // The text before the last opening parenthesis, trimmed, becomes the name. The
                    // text after it is trimmed of the characters in one table string and split on
                    // those in another. Bundles with no parenthesis are skipped.
                    int p = bundle.LastIndexOf('(');
                    if (p >= 0)
                    {
                        FeatureEntry package = new FeatureEntry();
                        package.Name = bundle.Substring(0, p).Trim();
                        foreach (string prod in bundle.Substring(p + 1).Trim(StringTable.adwg(1990434784).ToCharArray()).Split(StringTable.adwg(1990520718).ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
                            package.Arguments.Add(prod.Trim());
                        features.Add(package);
                    }
                }
            }
        }
        // Returned outside the lock, so every caller gets the same cached list instance.
        return features;
    }

    public static StringBuilder GetLogBuilder()
    {
        // Returns the stored builder itself, so text a caller appends shows up there.
        return IGException.ErrorInfo.almq;
    }

    public static void SetLogBuilder(StringBuilder value)
    {
        IGException.ErrorInfo.almq = value;
    }
}
