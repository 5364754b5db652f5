/*
 * Path access rule that adds a resource path to the inherited pattern and control, and renders all
 * three into a label.
 */
using System.ComponentModel;

[Category("Settings")]
internal sealed class AccessRule : FileAccessSettings.PathAccessRule
{
	private string resourcePath;

	[Category("Settings")]
	[Description("Access rule constructor.")]
	public AccessRule(string path, string pattern, PathAccessKind control)
		: base()
	{
		ResourcePath = path;
		this.Pattern = pattern;
		this.Control = control;
	}

	[Category("Settings")]
	[Description("The path to the resource which should be controlled.")]
	public string ResourcePath
	{
		get { return this.resourcePath; }
		set { this.resourcePath = value; }
	}

	/// <summary>
	/// Joins the path, pattern and control with resolved strings; the same separator string sits
	/// between path and pattern and between pattern and control.
	/// </summary>
	private protected override string GetLabel()
		=> ManifestStrings.ResolveString(-42175545) + this.ResourcePath + ManifestStrings.ResolveString(-42070574) + this.Pattern + ManifestStrings.ResolveString(-42070574) + this.Control + ManifestStrings.ResolveString(-42045813);
}
