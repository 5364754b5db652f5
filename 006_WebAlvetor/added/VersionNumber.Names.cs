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
