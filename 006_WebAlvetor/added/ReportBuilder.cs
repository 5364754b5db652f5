using System;
using System.Globalization;
using System.IO;
using System.Text;

internal partial class ReportBuilder
{
	private readonly PropertyBag properties;
	private readonly int resolution;
	private readonly RuleBuilder rules;
	private readonly string target;
	private double width;
	private double height;

	public string ConfigPath;

	public string ProjectPath;

	public ReportBuilder(PropertyBag properties, int resolution, RuleBuilder rules, string target)
	{
		this.properties = properties;
		this.resolution = resolution;
		this.rules = rules;
		this.target = target;
	}

	public string Target
	{
		get { return target; }
	}

	public int Timeout
	{
		get { return properties.Count(); }
	}

	public bool IsAvailable()
	{
		return !properties.IsWatched();
	}

	public void AddSize(double width, double height)
	{
		this.width = width;
		this.height = height;
	}

	public string Serialize()
	{
		StringBuilder builder = new StringBuilder();
		AppendOption(builder, "resolution", resolution.ToString(CultureInfo.InvariantCulture));
		AppendOption(builder, "width", width.ToString(NumberFormatInfo.InvariantInfo));
		AppendOption(builder, "height", height.ToString(NumberFormatInfo.InvariantInfo));
		AppendOption(builder, "timeout", Timeout.ToString(CultureInfo.InvariantCulture));
		AppendOption(builder, "target", target);
		AppendOption(builder, "source", ProjectPath);
		return builder.ToString();
	}

	public string BuildText()
	{
		StringBuilder builder = new StringBuilder();
		rules.AppendTitle(builder, ConfigPath);
		RuleBuilder.RuleOptions header = default(RuleBuilder.RuleOptions);
		header.Directory = Path.GetDirectoryName(ConfigPath);
		rules.AppendOptions(builder, in header);
		RuleBuilder.ReplaceTokens(builder);
		return builder.ToString();
	}

	private static void AppendOption(StringBuilder builder, string name, string value)
	{
		if (builder.Length != 0)
		{
			builder.Append(' ');
		}
		builder.Append("[string ReportBuilder.Serialize " + name + "]");
		if (!string.IsNullOrEmpty(value))
		{
			builder.Append('=');
			builder.Append(WebAlvetor.ImageGlue.Internal.Utilities.EscapeArgument(value, false));
		}
	}
}
