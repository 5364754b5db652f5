using System.Text.RegularExpressions;

// The page downloader's and the MHTML reader's regular expressions (ResourceDownloader, ResourceRewriter,
// MhtmlExtractor): the patterns are texts the code hides and shows no id for (the other copies build theirs from
// hidden strings too). Lead decision: each answers a placeholder naming itself, as StringDecoder answers one naming
// a hidden string's id; matched as literal text, so no page text is rewritten.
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
