using System;
using System.Globalization;
using System.Text.RegularExpressions;

internal static class ValueParser2
{
    internal enum LimitKind
    {
        None,
        Min,
        Max
    }

    internal static readonly char[] Separators = new char[] { ',', ':', '=', ' ' };
    private static readonly Regex KeyValues = new Regex(@"(\w+)\s*=\s*(""[^""]*""|'[^']*'|[^\s;]*)", RegexOptions.CultureInvariant);

    public static double ParseDouble(string text)
    {
        double value;
        return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0.0;
    }

    public static int ParseInt(string text)
    {
        int value;
        if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value)) return value;
        return (int)Math.Round(ParseDouble(text));
    }

    public static bool ParseBool(string text)
    {
        if (string.IsNullOrEmpty(text)) return false;
        text = text.Trim();
        if (bool.TryParse(text, out bool value)) return value;
        return ParseDouble(text) != 0.0;
    }

    public static double[] ParseDoubles(string text)
    {
        return ParseDoubles(text, Separators);
    }

    public static double[] ParseDoubles(string text, char[] separators)
    {
        if (string.IsNullOrEmpty(text)) return new double[0];
        string[] parts = text.Split(separators, StringSplitOptions.RemoveEmptyEntries);
        double[] values = new double[parts.Length];
        for (int i = 0; i < parts.Length; i++) values[i] = ParseDouble(parts[i]);
        return values;
    }

    public static MatchCollection MatchKeyValues(string text)
    {
        return KeyValues.Matches(text ?? string.Empty);
    }

    /// <summary>The key and the unquoted value of one match of MatchKeyValues.</summary>
    public static string[] ExtractKeyValue(Match match)
    {
        if (!match.Success) return null;
        string value = match.Groups[2].Value;
        if (value.Length >= 2 && (value[0] == '"' || value[0] == '\'') && value[value.Length - 1] == value[0])
            value = value.Substring(1, value.Length - 2);
        return new[] { match.Groups[1].Value, value };
    }

    /// <summary>The index of the first case-insensitive match, or -1.</summary>
    internal static int IndexOfValue(string text, string[] options)
    {
        for (int i = 0; i < options.Length; i++)
        {
            if (GeneralUtilities.EqualsIgnoreCase(text, options[i]))
                return i;
        }
        return -1;
    }

    public static string[] SplitValues(string text, char[] delimiters)
    {
        return text.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
    }

    public static int[] ParseInts(string text, char[] delimiters)
    {
        string[] parts;
        if ((parts = text.Split(delimiters)) != null)
        {
            try
            {
                int[] values = new int[parts.Length];
                int index = 0;
                foreach (string part in parts)
                    values[index++] = ParseInt(part);
                return values;
            }
            catch
            {
            }
        }
        return new int[0];
    }

    /// <summary>A depth keyword or a colour count as bits per pixel: more than 65535 colours is 32 bits, more than
    /// 256 is 16, else log2 of the count (1 bit for a count of 1 or less).</summary>
    public static int GetBitDepth(string text)
    {
        if (GeneralUtilities.EqualsIgnoreCase(text, ManifestStrings.ResolveString(-42399818)))
            return 32;
        if (GeneralUtilities.EqualsIgnoreCase(text, ManifestStrings.ResolveString(-42399871)))
            return 16;
        int colors = ParseInt(text);
        if (colors > 65535)
            return 32;
        if (colors > 256)
            return 16;
        double bits = Math.Log(colors, 2);
        if (bits > 0)
            return (int)bits;
        return 1;
    }

    /// <summary>The inverse of GetBitDepth: the two keywords above 8 bits, else the colour count (8 gives "256").</summary>
    public static string GetBitDepthName(int depth)
    {
        if (depth > 16)
            return ManifestStrings.ResolveString(-42399818);
        if (depth > 8)
            return ManifestStrings.ResolveString(-42399871);
        return (1 << depth).ToString();
    }

    /// <summary>A hidden keyword, as a placeholder naming its id.</summary>
    private static string HiddenKeyword(int otherCopyId)
    {
        return "[keyword 015:" + otherCopyId + "]";
    }

    /// <summary>Named scale words map to fixed percentages (two words give 50); anything else parses as a number.</summary>
    public static double ParsePercent(string text)
    {
        if (GeneralUtilities.EqualsIgnoreCase(text, HiddenKeyword(1990432447)))
            return 100;
        if (GeneralUtilities.EqualsIgnoreCase(text, HiddenKeyword(1990514940)))
            return 99.9;
        if (GeneralUtilities.EqualsIgnoreCase(text, HiddenKeyword(1990327021)))
            return 75;
        if (GeneralUtilities.EqualsIgnoreCase(text, HiddenKeyword(1990518097)))
            return 50;
        if (GeneralUtilities.EqualsIgnoreCase(text, HiddenKeyword(1990283064)))
            return 50;
        if (GeneralUtilities.EqualsIgnoreCase(text, HiddenKeyword(1990432462)))
            return 25;
        if (GeneralUtilities.EqualsIgnoreCase(text, HiddenKeyword(1990516486)))
            return 0;
        return ParseDouble(text);
    }

    /// <summary>The limit word of one match of MatchKeyValues (a group after the key and value), None without one.</summary>
    public static LimitKind ParseColorMode(Match match)
    {
        if (match.Success && match.Groups.Count > 3)
        {
            string mode = match.Groups[3].Value.Trim();
            if (mode == HiddenKeyword(1990432389))
                return LimitKind.Max;
            if (mode == HiddenKeyword(1990432398))
                return LimitKind.Min;
        }
        return LimitKind.None;
    }
}
