// Restored for the build: ActionResolver reads the version's parts as VersionMajor / VersionMinor (`VersionMajor < 1 ||
// VersionMajor == 1 && VersionMinor < 5`), the struct's major and minor fields (ToCode packs them as major*10+minor).
// Format(full): SpecVersion's display text of the version (the warnings' "version X" argument; the PDF/A levels have
// their own hidden texts). Written from its callers: the PDF version as the format writes it (PDF spec 7.5.2, header
// and catalog Version: major.minor), the build appended as a third dotted part when `full` and a build is set (-1 = none,
// as the comparisons treat it), the form System.Version.ToString uses; the exact text of the lost member is not shown.
internal partial struct VersionNumber
{
	public int VersionMajor { get { return major; } }
	public int VersionMinor { get { return minor; } }
	public string Format(bool full)
	{
		System.IFormatProvider invariant = System.Globalization.CultureInfo.InvariantCulture;
		string text = major.ToString(invariant) + "." + minor.ToString(invariant);
		if (full && build >= 0)
			text += "." + build.ToString(invariant);
		return text;
	}
}
