/*
 * Static helpers that turn layout data into text fragments: blank-character tests, detection of
 * list-marker prefixes, resolution of a font name into family, style and weight, and writers that
 * append style parts, rotated positions and outline entries to a StringBuilder. Fixed text comes
 * from StringTable, and vertical coordinates are flipped by subtracting them from the page height.
 * Font lookups are memoised in a dictionary the caller owns and passes in. Several public mutable
 * static settings sit at the top.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

static class StyleHelpers
{
    /// <summary>
    /// Public mutable settings shared by the whole process; a change made by one caller is seen by
    /// all.
    /// </summary>
    public static int PaddingUnits = 4;
    public static int BorderUnits = 3;
    public static int MarginUnits = 5;
    public static double ScaleFactor = 2d;
    public static double SmallTolerance = 0.05;
    public static double RoundingBias = 0.49;
    public static double EpsilonStep = 0.1;
    public static int MinimumSpan = 2;
    public static int CellSpacing = 3;
    public static int IndentStep = 2;
    public static double SoftLimitRatio = 0.7;
    public static int HeaderSpan = 3;
    public static int FooterSpan = 2;
    public static double HairlineWidth = 0.01;
    public static int MaxCellLines = 6;
    public static double DefaultLineWidth = 1d;
    public static bool EnableKerning = true;
    public static bool EnableHyphenation = true;
    /// <summary>
    /// Whitespace and U+FFFD, the Unicode replacement character, both count as blank.
    /// </summary>
    public static bool IsBlankCharacter(char value)
    {
        return char.IsWhiteSpace(value) || value == '\uFFFD';
    }

    /// <summary>
    /// Counts blanks from the start up to the first non-blank; an all-blank string returns its full
    /// length.
    /// </summary>
    public static int CountLeadingBlanks(string text)
    {
        int num = 0;
        for (int i = 0; i < text.Length; i++)
        {
            if (!IsBlankCharacter(text[i]))
            {
                break;
            }
            num++;
        }
        return num;
    }

    /// <summary>
    /// Scans backwards from the end, stopping at the first non-blank or after index start; example:
    /// "ab  " with start 0 gives 2.
    /// </summary>
    public static int CountTrailingBlanks(string text, int start)
    {
        int num = 0;
        for (int i = text.Length - 1; i >= start; i--)
        {
            if (!IsBlankCharacter(text[i]))
            {
                break;
            }
            num++;
        }
        return num;
    }

    public static Rectangle2 RotateQuad(Rectangle2 quad, int angle)
    {
        // The C# remainder keeps the sign, so 450 becomes 90 and -450 becomes -90; any result that
        // is not a multiple of 90 reaches the throw.
        int normalized = angle % 360;
        // Negative quarter turns reuse the positive arrangements: -270 matches 90, -180 matches
        // 180 and -90 matches 270.
        if (normalized <= -90)
        {
            if (normalized == -270)
            {
                return Rectangle2.FromSides(quad.Top, quad.Left, quad.Bottom, quad.Right);
            }
            if (normalized == -180)
            {
                return Rectangle2.FromSides(quad.Right, quad.Top, quad.Left, quad.Bottom);
            }
            if (normalized == -90)
            {
                return Rectangle2.FromSides(quad.Bottom, quad.Right, quad.Top, quad.Left);
            }
        }
        else
        {
            switch (normalized)
            {
                case 0:
                    return quad;
                case 90:
                    return Rectangle2.FromSides(quad.Top, quad.Left, quad.Bottom, quad.Right);
                case 180:
                    return Rectangle2.FromSides(quad.Right, quad.Top, quad.Left, quad.Bottom);
                case 270:
                    return Rectangle2.FromSides(quad.Bottom, quad.Right, quad.Top, quad.Left);
            }
        }
        throw new ArgumentException(StringTable.Get(1990332050));
    }

    /// <summary>
    /// With open false every listed style returns the same shared string; with open true each style
    /// has its own string, except that both alphabetic styles share one. None and unknown values
    /// give an empty string.
    /// </summary>
    public static string GetListMarker(ListMarkerStyle style, bool open)
    {
        switch (style)
        {
            case ListMarkerStyle.Disc:
                if (!open)
                {
                    return StringTable.Get(1990441298);
                }
                return StringTable.Get(1990441318);
            case ListMarkerStyle.Square:
                if (!open)
                {
                    return StringTable.Get(1990441298);
                }
                return StringTable.Get(1990441352);
            case ListMarkerStyle.Circle:
                if (!open)
                {
                    return StringTable.Get(1990441298);
                }
                return StringTable.Get(1990441404);
            case ListMarkerStyle.Decimal:
                if (!open)
                {
                    return StringTable.Get(1990441298);
                }
                return StringTable.Get(1990441440);
            case ListMarkerStyle.LowerRoman:
                if (!open)
                {
                    return StringTable.Get(1990441298);
                }
                return StringTable.Get(1990440981);
            case ListMarkerStyle.UpperRoman:
                if (!open)
                {
                    return StringTable.Get(1990441298);
                }
                return StringTable.Get(1990441030);
            case ListMarkerStyle.LowerAlpha:
                if (!open)
                {
                    return StringTable.Get(1990441298);
                }
                return StringTable.Get(1990441079);
            case ListMarkerStyle.UpperAlpha:
                if (!open)
                {
                    return StringTable.Get(1990441298);
                }
                return StringTable.Get(1990441079);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Drops leading blanks if asked and reports only whether a marker matched; the matched text
    /// and style are discarded.
    /// </summary>
    public static bool MatchListMarker(string text, bool skipLeadingBlanks)
    {
        ListMarkerStyle style = ListMarkerStyle.None;
        string marker = null;
        int num = skipLeadingBlanks ? CountLeadingBlanks(text) : 0;
        if (num > 0)
        {
            text = text.Substring(num);
        }
        return MatchListMarker(text, ref marker, ref style);
    }

    /// <summary>
    /// A candidate counts only if it is the whole text or is followed by whitespace, and the ref
    /// arguments change only on success. Example: "1. item" matches "1.", while "1.5" is rejected
    /// because '5' follows.
    /// </summary>
    public static bool MatchListMarker(string text, ref string marker, ref ListMarkerStyle style)
    {
        bool result = false;
        ListMarkerStyle found = ListMarkerStyle.None;
        string candidate = MatchListMarker(text, ref found);
        if (candidate != null && candidate.Length <= text.Length && (candidate.Length == text.Length || char.IsWhiteSpace(text[candidate.Length])))
        {
            marker = candidate;
            style = found;
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Tries the patterns in order and returns the matched prefix, setting style, or null. Only
    /// Disc, the two roman, the two alphabetic and Decimal styles are ever assigned here.
    /// </summary>
    public static string MatchListMarker(string text, ref ListMarkerStyle style)
    {
        if (text == null || text.Length == 0)
        {
            return null;
        }
        // Any single character from U+2022 to U+2026 is taken as a bullet.
        if (text[0] >= '•' && text[0] <= '…')
        {
            style = ListMarkerStyle.Disc;
            return new string(text[0], 1);
        }
        // Characters in the Unicode Dingbats block also count as bullets.
        if (text[0] >= '\u2700' && text[0] <= '\u27BF')
        {
            style = ListMarkerStyle.Disc;
            return new string(text[0], 1);
        }
        if (text.Length > 3)
        {
            // A roman marker needs at least two of i, v, x followed by a dot, and the dot must lie
            // within the first min(length, 6) - 1 characters, so at least one character must
            // follow it. Example: "iv. x" gives "iv.", but "iii." alone is not matched at all.
            int num = System.Math.Min(text.Length, 6);
            for (int i = 0; i < num - 1; i++)
            {
                var ch = text[i];
                if (ch != 'i' && ch != 'v' && ch != 'x')
                {
                    // A non-roman character at index 0 or 1, or one that is not a dot, ends the
                    // scan; so "i. a" fails here and is matched below as the lower-alpha marker
                    // "i.".
                    if (i <= 1 || text[i] != '.')
                    {
                        break;
                    }
                    style = ListMarkerStyle.LowerRoman;
                    return text.Substring(0, i + 1);
                }
            }
            for (int i = 0; i < num - 1; i++)
            {
                var ch = text[i];
                if (ch != 'I' && ch != 'V' && ch != 'X')
                {
                    if (i <= 1 || text[i] != '.')
                    {
                        break;
                    }
                    style = ListMarkerStyle.UpperRoman;
                    return text.Substring(0, i + 1);
                }
            }
        }
        // Single-character markers need a third character, so "a." alone is not matched. A letter
        // or digit followed by '.' or ')' gives a two-character marker, and two digits followed by
        // one of them give three, as in "12)"; longer numbers never match.
        if (text.Length > 2)
        {
            if (char.IsLetter(text[0]) && char.IsLower(text[0]) && (text[1] == '.' || text[1] == ')'))
            {
                style = ListMarkerStyle.LowerAlpha;
                return text.Substring(0, 2);
            }
            if (char.IsLetter(text[0]) && char.IsUpper(text[0]) && (text[1] == '.' || text[1] == ')'))
            {
                style = ListMarkerStyle.UpperAlpha;
                return text.Substring(0, 2);
            }
            if (char.IsNumber(text[0]) && (text[1] == '.' || text[1] == ')'))
            {
                style = ListMarkerStyle.Decimal;
                return text.Substring(0, 2);
            }
            if (text.Length < 2)
            {
                return null;
            }
            if (char.IsNumber(text[0]))
            {
                if (char.IsNumber(text[1]) && (text[2] == '.' || text[2] == ')'))
                {
                    style = ListMarkerStyle.Decimal;
                    return text.Substring(0, 3);
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The outputs default to the name itself, neither italic nor oblique, and weight 400, unless a
    /// found font or the name's suffix says otherwise.
    /// </summary>
    public static void ResolveFontFace(Dictionary<string, FontHandle[]> cache, string fontName, out string familyName, out bool isItalic, out bool isOblique, out int weight)
    {
        familyName = fontName;
        isOblique = (isItalic = false);
        weight = 400;
        FontHandle[] array = null;
        // Results are memoised per name, empty ones included, so a name that finds nothing is not
        // searched again.
        if (!cache.TryGetValue(fontName, out array))
        {
            array = FontHandle.FindAll(fontName);
            cache[fontName] = array;
        }
        // A found font supplies family, italic flag and weight from its first entry; oblique stays
        // false.
        if (array.Length != 0)
        {
            familyName = array[0].FamilyName;
            if (array[0].IsItalic)
            {
                isItalic = true;
            }
            weight = array[0].Weight;
            return;
        }
        if (fontName != null)
        {
            // Otherwise the name is split at its last hyphen past index 0, the suffix keeping the
            // hyphen; without one the suffix is empty and only the family is set. Weight markers
            // are tested in the order 700, 600, 300, so the last one present wins.
            int num = fontName.LastIndexOf('-');
            string text = (num > 0) ? fontName.Substring(num) : string.Empty;
            string text2 = (num > 0) ? fontName.Substring(0, num) : fontName;
            familyName = text2;
            if (text.Contains(StringTable.Get(1990200871)))
            {
                isItalic = true;
            }
            if (text.Contains(StringTable.Get(1990441120)))
            {
                isOblique = true;
            }
            if (text.Contains(StringTable.Get(1990463411)))
            {
                weight = 700;
            }
            if (text.Contains(StringTable.Get(1990441142)))
            {
                weight = 600;
            }
            if (text.Contains(StringTable.Get(1990463433)))
            {
                weight = 300;
            }
        }
    }

    public static void WriteDoubleArgument(StringBuilder builder, double value)
    {
        builder.Append(StringTable.Get(1990441145));
        // The value is written with the invariant culture, so the decimal separator is always a
        // dot.
        builder.Append(value.ToString(CultureInfo.InvariantCulture));
        builder.Append(StringTable.Get(1990441163));
    }

    public static void WriteFontFamily(StringBuilder builder, string family, bool force)
    {
        var item = new ChildItem
        {
            Text = family,
            Flags = ElementFlags2.Name
        };
        string text = item.Text;
        // The non-short-circuit | gives the same result as ||: the family is written unless it
        // equals the default string and force is false. Spaces in it become commas.
        if (text != StringTable.Get(1990441182) | force)
        {
            builder.Append(StringTable.Get(1990441186));
            builder.Append(item.Text.Replace(' ', ','));
            builder.Append(StringTable.Get(1990441212));
        }
    }

    /// <summary>
    /// At most one keyword is written, with italic taking precedence over oblique and oblique over
    /// normal; the trailing space is added only when some flag is set.
    /// </summary>
    public static void WriteFontStyle(StringBuilder builder, bool isItalic, bool isOblique, bool isNormal)
    {
        if (isItalic)
        {
            builder.Append(StringTable.Get(1990442758));
        }
        else
        {
            if (isOblique)
            {
                builder.Append(StringTable.Get(1990442776));
            }
            else
            {
                if (isNormal)
                {
                    builder.Append(StringTable.Get(1990442803));
                }
            }
        }
        if (isItalic || isOblique || isNormal)
        {
            builder.Append(' ');
        }
    }

    public static void WriteFontName(StringBuilder builder, string name)
    {
        // Null, empty or whitespace-only names write nothing.
        if (string.IsNullOrWhiteSpace(name))
        {
            return;
        }
        builder.Append(StringTable.Get(1990442837));
        builder.Append(name);
        builder.Append(StringTable.Get(1990336400));
    }

    public static void WriteWeight(StringBuilder builder, int weight, bool force)
    {
        // Weight 400 is omitted unless forced.
        if (weight != 400 || force)
        {
            builder.Append(StringTable.Get(1990442849));
            builder.Append(weight);
            builder.Append(StringTable.Get(1990336400));
        }
    }

    public static void WriteAlignment(StringBuilder builder, TextAlignment alignment, bool force)
    {
        // None is never written and Left only when forced; the keyword is the lowercased enum
        // name, so Center gives "center".
        if (alignment != TextAlignment.None && (alignment != TextAlignment.Left || force))
        {
            builder.Append(StringTable.Get(1990442877));
            builder.Append(alignment.ToString().ToLower());
            builder.Append(StringTable.Get(1990336400));
        }
    }

    public static void WriteRotatedPosition(StringBuilder builder, Rectangle2 bounds, double pageHeight, int rotation)
    {
        string transform = string.Empty;
        // Rotations other than 90, 180 and 270 leave the transform text empty.
        switch (rotation)
        {
            case 90:
                transform = StringTable.Get(1990442888);
                break;
            case 180:
                transform = StringTable.Get(1990442924);
                break;
            case 270:
                transform = StringTable.Get(1990442944);
                break;
        }
        // The top is flipped against the page height and each coordinate is truncated toward zero;
        // example: page height 792 and top 100.7 give 691.
        builder.Append(string.Format(StringTable.Get(1990442980), new object[]
        {
           (int)bounds.Left,
           (int)(pageHeight - bounds.Top),
           transform
        }));
    }

    public static void WriteRotatedBounds(StringBuilder builder, Rectangle2 bounds, double pageHeight, int rotation)
    {
        string text = string.Empty;
        switch (rotation)
        {
            case 90:
                text = StringTable.Get(1990442888);
                break;
            case 180:
                text = StringTable.Get(1990442924);
                break;
            case 270:
                text = StringTable.Get(1990442944);
                break;
        }
        // Same flipping and truncation as WriteRotatedPosition, with width and height inserted
        // before the transform text.
        builder.Append(string.Format(StringTable.Get(1990442512), new object[]
        {
            (int)bounds.Left,
            (int)(pageHeight - bounds.Top),
            (int)bounds.Width,
            (int)bounds.Height,
            text
        }));
    }

    /// <summary>
    /// Children are written first, so a parent's line follows all its descendants' lines; their
    /// target page numbers are collected for the parent's own entry.
    /// </summary>
    public static void WriteOutlineEntries(StringBuilder builder, Node2 node, double pageHeight, int level, int maxLevel)
    {
        var list = new List<int>();
        if (node.Children != null)
        {
            foreach (Node2 child in node.Children)
            {
                WriteOutlineEntries(builder, child, pageHeight, level + 1, maxLevel);
                if (child.Target != null)
                {
                    list.Add(child.Target.PageNumber);
                }
            }
        }
        var array = StringTable.Get(1990442639).Split(new char[]
        {
            ','
        });
        // The fragment cycles through the comma-separated list by level, wrapping with the modulo.
        string text = array[level % array.Length];
        // The entry's prefix depends on whether the node has a target and, if not, whether it is
        // open, followed by the id and the joined child page numbers.
        string text2 = string.Concat(new string[]
        {
            (node.Target != null) ? StringTable.Get(1990442674) : (node.IsOpen ? StringTable.Get(1990442671) : StringTable.Get(1990442660)),
            node.Id.ToString(),
            StringTable.Get(1990501209),
            string.Join<int>(StringTable.Get(1990520718), list),
            StringTable.Get(1990501217)
        });
        string arg = string.Format(StringTable.Get(1990442693), text, text2);
        var rect = new BoundingRect(node.Bounds.GetLeft(), pageHeight - node.Bounds.GetTop(), node.Bounds.GetWidth(), node.Bounds.GetHeight());
        // Padding shrinks by one per level: with maxLevel 3, level 0 inflates by 4 and level 3 by
        // 1, so shallower boxes grow more than deeper ones.
        rect.Inflate(maxLevel - level + 1, maxLevel - level + 1);
        builder.AppendLine(string.Format(StringTable.Get(1990442319), new object[]
        {
            rect.X,
            rect.Y,
            rect.Width,
            rect.Height,
            text,
            1,
            arg
        }));
    }

    /// <summary>
    /// Reports whether the document object at index is a FormXObject.
    /// </summary>
    public static bool IsImageAt(Document3 document, int index)
    {
        return document.Objects[index] is FormXObject;
    }

    internal enum TextAlignment
    {
        None,
        Left,
        Right,
        Center,
        Justify
    }

    internal enum ListMarkerStyle
    {
        None,
        Disc,
        Square,
        Circle,
        Decimal,
        LowerRoman,
        UpperRoman,
        LowerAlpha,
        UpperAlpha
    }
}
