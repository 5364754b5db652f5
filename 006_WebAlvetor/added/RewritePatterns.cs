using System.Text.RegularExpressions;

// The page downloader's and the MHTML reader's regular expressions.
internal static class RewritePatterns
{
	public static readonly Regex InvalidFileName = Placeholder(nameof(InvalidFileName));

	public static readonly Regex FileNameRegex = Placeholder(nameof(FileNameRegex));

	public static readonly Regex LinkRegex = Placeholder(nameof(LinkRegex));

	public static readonly Regex LinkTypeRegex = Placeholder(nameof(LinkTypeRegex));

	public static readonly Regex InvalidFileCharsRegex = Placeholder(nameof(InvalidFileCharsRegex));

	public static readonly Regex AttributeValueRegex = Placeholder(nameof(AttributeValueRegex));

	public static readonly Regex CharsetRegex = Placeholder(nameof(CharsetRegex));

	public static readonly Regex ContentTypeCharsetRegex = Placeholder(nameof(ContentTypeCharsetRegex));

	public static readonly Regex MetaCharsetRegex = Placeholder(nameof(MetaCharsetRegex));

	public static readonly Regex HeadTagRegex = Placeholder(nameof(HeadTagRegex));

	private static Regex Placeholder(string name)
	{
		return new Regex(Regex.Escape("[RewritePatterns." + name + "]"));
	}
}
