using System;
using System.Globalization;
using System.IO;
using System.Text;

// Restored for the build: missing from every copy; written from its one caller, ConversionSession (the WebKit engine's
// run of the converter process). It holds what one conversion hands the process: the engine settings, the value given
// at Acquire, the access rules, a second temporary file path (Target, given at construction; GetOutputPath hands it
// out), the page size (AddSize), the source (ProjectPath) and the PDF path the caller appends after the command line
// and then reads back as the result (ConfigPath). Serialize writes the command line in the form
// LogEntryBuilder writes the other engine's helper command line (space-separated options, a value escaped as one
// argument after '='); the option names are not shown in this copy, so each answers a placeholder naming itself.
// BuildText is the access-rules text the job is started with, built as HtmlToPdfConverter.BuildScriptHeader builds
// the other engine's (title with the output PDF path, options with its directory, tokens replaced), and
// IsAvailable is that header's switch (rules in force unless the settings' IsWatched flag is set), which is also when
// ConversionSession checks the rules helper file. Timeout is the settings' Count, the other engine's page view timeout
// and wait limit in milliseconds.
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
