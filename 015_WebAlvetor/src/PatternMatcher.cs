/*
 * Looks for text in the leading bytes of a buffer with regular expressions built around a tag
 * given at construction. DecodeText reads a head sample through TextSampler with a limit of 1024
 * and returns null when an exclusion pattern matches it. Otherwise a RegexBytesDecoder with the
 * primary patterns and the tag pattern runs first, and only a null result leads to a second
 * decoder whose pattern wraps the tag pattern in extra text.
 */
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Detects text in the leading bytes of data using regular expressions built around a tag.
/// </summary>
internal sealed class PatternMatcher : IBytesDecoder
{
    /// <summary>
    /// Spliced unchanged into the pattern text on every call.
    /// </summary>
    private string _tag;

    public PatternMatcher(string a)
    {
        _tag = a;
    }

    private static Regex[] CreatePrimaryPatterns()
    {
        return new Regex[] { new Regex(StringTable.Get(1990466107), RegexOptions.IgnoreCase) };
    }

    private static Regex[] CreateFallbackPatterns()
    {
        return new Regex[] { new Regex(StringTable.Get(1990466130), RegexOptions.IgnoreCase) };
    }

    private static Regex CreateExclusionPattern()
    {
        return new Regex(StringTable.Get(1990466153), RegexOptions.IgnoreCase);
    }

    public OrderedBytes DecodeText(byte[] a, Encoding b)
    {
        string head = TextSampler.ReadHead(a, 1024, b);
        // Exclusion is tested on the sample only, and a match stops all decoding.
        if (CreateExclusionPattern().Match(head).Success)
        {
            return null;
        }
        string pattern = StringTable.Get(1990466181) + _tag + StringTable.Get(1990466206);
        OrderedBytes result = new RegexBytesDecoder(CreatePrimaryPatterns(), pattern).DecodeText(a, b);
        if (result != null)
        {
            return result;
        }
        // Reached only when the primary decoder returns null; its result, null or not, is returned
        // as is.
        return new RegexBytesDecoder(CreateFallbackPatterns(), StringTable.Get(1990466208) + pattern + StringTable.Get(1990466229)).DecodeText(a, b);
    }
}
