/*
 * Holds static text-layout helpers. They recognize list-marker prefixes at the start of a line,
 * count blank characters, rotate rectangles by right angles, split font names into family, style
 * and weight, and append formatting fragments to a StringBuilder. TryReadMarker optionally strips
 * leading blanks and then calls TryReadMarkerAt. TryReadMarkerAt asks ReadMarkerText to classify
 * the prefix and accepts it only when whitespace or the end of the text follows. Several Append
 * helpers write nothing for a default value unless force is set. The public static fields are
 * shared settings any caller can change.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

internal static class ListMarkers
{
    /// <summary>
    /// These fields are public, static and not readonly, so a change by any caller affects every
    /// later reader in the process.
    /// </summary>
    public static int MaxListDepth = 4;
    public static int MinHeadingLevel = 3;
    public static int MaxHeadingLevel = 5;
    public static double DefaultLineSpacing = 2d;
    public static double SpacingStep = 0.05;
    public static double BaselineRatio = 0.49;
    public static double ShadowOffset = 0.1;
    public static int DefaultBorderWidth = 2;
    public static int DefaultCellPadding = 3;
    public static int DefaultCellSpacing = 2;
    public static double ItalicSkew = 0.7;
    public static int DefaultIndentLevel = 3;
    public static int DefaultColumnSpan = 2;
    public static double HairlineWidth = 0.01;
    public static int MaxRowSpan = 6;
    public static double DefaultScale = 1d;
    public static bool AutoWrapEnabled = true;
    public static bool AutoFitEnabled = true;

    public static bool IsBlankChar(char c)
    {
        // The Unicode replacement character counts as blank along with all char.IsWhiteSpace
        // characters.
        return char.IsWhiteSpace(c) || c == '\uFFFD';
    }

    /// <summary>
    /// Empty text gives 0 and all-blank text gives its full length. For example, "  a" gives 2. A
    /// null argument throws on text.Length.
    /// </summary>
    public static int CountLeadingBlanks(string text)
    {
        int count = 0;
        for (int i = 0; i < text.Length; i++)
        {
            if (!IsBlankChar(text[i]))
                break;
            count++;
        }
        return count;
    }

    /// <summary>
    /// The scan runs from the end down to start inclusive and never counts below start. For
    /// example, "ab  " with start 0 gives 2. When start is past the last index, the loop does not
    /// run and 0 is returned.
    /// </summary>
    public static int CountTrailingBlanks(string text, int start)
    {
        int count = 0;
        for (int i = text.Length - 1; i >= start; i--)
        {
            if (!IsBlankChar(text[i]))
                break;
            count++;
        }
        return count;
    }

    public static XRect2 RotateBox(XRect2 rect, int angle)
    {
        // C# % keeps the sign of the dividend, so -90 % 360 is -90, which is why negative cases
        // are listed. 450 % 360 is 90. Any angle that is not a multiple of 90 reaches default and
        // throws.
        switch (angle % 360)
        {
            case 0:
                return rect;
            case 90:
            case -270:
                return XRect2.FromEdges(rect.Top, rect.Left, rect.Bottom, rect.Right);
            case 180:
            case -180:
                return XRect2.FromEdges(rect.Right, rect.Top, rect.Left, rect.Bottom);
            case 270:
            case -90:
                return XRect2.FromEdges(rect.Bottom, rect.Right, rect.Top, rect.Left);
            default:
                throw new ArgumentException(ManifestStrings.ResolveString(-42426436));
        }
    }

    /// <summary>
    /// Each known marker selects a string key. None and any unlisted value return an empty string
    /// before the open flag is looked at.
    /// </summary>
    public static string MarkerText(ListMarker marker, bool open)
    {
        int key;
        switch (marker)
        {
            case ListMarker.Disc:
                key = -42391480;
                break;
            case ListMarker.Square:
                key = -42391386;
                break;
            case ListMarker.Circle:
                key = -42391406;
                break;
            case ListMarker.Decimal:
                key = -42391346;
                break;
            case ListMarker.LowerRoman:
                key = -42391237;
                break;
            case ListMarker.UpperRoman:
                key = -42391192;
                break;
            case ListMarker.LowerAlpha:
                key = -42391207;
                break;
            case ListMarker.UpperAlpha:
                key = -42391207;
                break;
            default:
                return string.Empty;
        }
        // When open is false, every known marker gets the same closing string, and the selected
        // key goes unused.
        if (!open)
            return ManifestStrings.ResolveString(-42391428);
        return ManifestStrings.ResolveString(key);
    }

    /// <summary>
    /// Only the success flag is returned, and the detected text and kind are discarded. For
    /// example, "  1. item" with skipBlanks true drops 2 blanks, matches Decimal "1." followed by a
    /// space, and returns true.
    /// </summary>
    public static bool TryReadMarker(string text, bool skipBlanks)
    {
        ListMarker marker = ListMarker.None;
        string markerText = null;
        // With skipBlanks false, a leading blank is not a bullet, letter or number, so
        // ReadMarkerText returns null and the result is false. With skipBlanks true, null text
        // throws inside CountLeadingBlanks.
        int skip = skipBlanks ? CountLeadingBlanks(text) : 0;
        if (skip > 0)
            text = text.Substring(skip);
        return TryReadMarkerAt(text, ref markerText, ref marker);
    }

    /// <summary>
    /// Both ref arguments are written only on success. On failure the caller's values stay
    /// untouched.
    /// </summary>
    public static bool TryReadMarkerAt(string text, ref string markerText, ref ListMarker marker)
    {
        bool found = false;
        ListMarker kind = ListMarker.None;
        string found_text = ReadMarkerText(text, ref kind);
        if (found_text != null && found_text.Length <= text.Length)
        {
            // The prefix must fill the whole text or be followed by whitespace. For example, "1.5"
            // yields Decimal "1.", but '5' follows it, so the result is false.
            if (found_text.Length == text.Length || char.IsWhiteSpace(text[found_text.Length]))
            {
                markerText = found_text;
                marker = kind;
                found = true;
            }
        }
        return found;
    }

    /// <summary>
    /// The checks run in a fixed order: punctuation bullets, dingbats, Roman numerals, letters,
    /// then one- or two-digit numbers. The first match wins and sets marker. Null or empty text
    /// returns null and leaves marker unchanged.
    /// </summary>
    public static string ReadMarkerText(string text, ref ListMarker marker)
    {
        if (text == null || text.Length == 0)
            return null;
        // Any character from U+2022 through U+2026 counts as a Disc bullet, and the match is that
        // single character.
        if (text[0] >= '\u2022' && text[0] <= '\u2026')
        {
            marker = ListMarker.Disc;
            return new string(text[0], 1);
        }
        // The whole U+2700 to U+27BF Dingbats block also maps to Disc.
        if (text[0] >= '\u2700' && text[0] <= '\u27BF')
        {
            marker = ListMarker.Disc;
            return new string(text[0], 1);
        }
        // Roman detection needs more than 3 characters and looks at no more than the first 5. A
        // '.' must come after at least two Roman letters. For example, "i. x" breaks at index 1
        // because 1 is not greater than 1, so it falls through and matches LowerAlpha "i.". A ')'
        // after Roman letters never matches here.
        if (text.Length > 3)
        {
            int limit = Math.Min(text.Length, 6);
            for (int i = 0; i < limit - 1; i++)
            {
                if (text[i] != 'i' && text[i] != 'v' && text[i] != 'x')
                {
                    if (i <= 1 || text[i] != '.')
                        break;
                    marker = ListMarker.LowerRoman;
                    return text.Substring(0, i);
                }
            }
            for (int i = 0; i < limit - 1; i++)
            {
                if (text[i] != 'I' && text[i] != 'V' && text[i] != 'X')
                {
                    if (i <= 1 || text[i] != '.')
                        break;
                    marker = ListMarker.UpperRoman;
                    return text.Substring(0, i);
                }
            }
        }
        // A letter or digit marker needs at least one character after its terminator, so "a."
        // alone with length 2 is not matched. For example, "b) x" gives LowerAlpha "b)".
        if (text.Length > 2)
        {
            if (char.IsLetter(text[0]) && char.IsLower(text[0]))
            {
                if (text[1] == '.' || text[1] == ')')
                {
                    marker = ListMarker.LowerAlpha;
                    return text.Substring(0, 2);
                }
            }
            if (char.IsLetter(text[0]) && char.IsUpper(text[0]))
            {
                if (text[1] == '.' || text[1] == ')')
                {
                    marker = ListMarker.UpperAlpha;
                    return text.Substring(0, 2);
                }
            }
            // char.IsNumber also accepts non-ASCII digits and other numeric characters, not only
            // '0' to '9'.
            if (char.IsNumber(text[0]))
            {
                if (text[1] == '.' || text[1] == ')')
                {
                    marker = ListMarker.Decimal;
                    return text.Substring(0, 2);
                }
            }
            // This case covers two-digit numbers such as "12. x", which gives "12.". A third
            // leading digit is never matched.
            if (char.IsNumber(text[0]) && char.IsNumber(text[1]))
            {
                if (text[2] == '.' || text[2] == ')')
                {
                    marker = ListMarker.Decimal;
                    return text.Substring(0, 3);
                }
            }
        }
        return null;
    }

    /// <summary>
    /// FindByName results are stored per name, including empty arrays, so a failed lookup is not
    /// repeated. With a match, the first font gives the family, the italic flag and the weight, and
    /// oblique stays false. Without one, the name is split on its last '-'. The outputs start as
    /// the name itself, no style, and weight 400.
    /// </summary>
    public static void ResolveFontSpec(Dictionary<string, InstalledFont[]> cache, string name, out string family, out bool italic, out bool oblique, out int weight)
    {
        family = name;
        italic = oblique = false;
        weight = 400;
        InstalledFont[] fonts = null;
        if (!cache.TryGetValue(name, out fonts))
        {
            fonts = InstalledFont.FindByName(name);
            cache[name] = fonts;
        }
        if (fonts.Length != 0)
        {
            family = fonts[0].FamilyName;
            if (fonts[0].IsItalic)
                italic = true;
            weight = fonts[0].Weight;
            return;
        }
        if (name != null)
        {
            // dash > 0 means a leading '-' does not split the name. The style part keeps the dash.
            // For example, "Family-Style" gives family "Family" and style "-Style".
            int dash = name.LastIndexOf('-');
            string style = dash > 0 ? name.Substring(dash) : string.Empty;
            string baseName = dash > 0 ? name.Substring(0, dash) : name;
            family = baseName;
            if (style.Contains(ManifestStrings.ResolveString(-42295543)))
                italic = true;
            if (style.Contains(ManifestStrings.ResolveString(-42391154)))
                oblique = true;
            // The weight checks run in sequence, so when several tokens match, the last matching
            // check sets the weight.
            if (style.Contains(ManifestStrings.ResolveString(-42033507)))
                weight = 700;
            if (style.Contains(ManifestStrings.ResolveString(-42391144)))
                weight = 600;
            if (style.Contains(ManifestStrings.ResolveString(-42033433)))
                weight = 300;
        }
    }

    public static void AppendLength(StringBuilder sb, double value)
    {
        sb.Append(ManifestStrings.ResolveString(-42391145));
        // double.ToString uses the invariant culture, so the decimal separator is the same on
        // every machine.
        sb.Append(value.ToString(CultureInfo.InvariantCulture));
        sb.Append(ManifestStrings.ResolveString(-42391067));
    }

    /// <summary>
    /// The value passes through PdfColor with the RGB space and is read back from ColorString. It
    /// is written only when it differs from a fixed default string or force is set. Spaces in the
    /// colour text become commas.
    /// </summary>
    public static void AppendPrefixedValue(StringBuilder sb, string value, bool force)
    {
        PdfColor color = new PdfColor();
        color.ColorString = value;
        color.ColorSpace = PdfColor.Space.Rgb;
        if (color.ColorString != ManifestStrings.ResolveString(-42391056) || force)
        {
            sb.Append(ManifestStrings.ResolveString(-42391092));
            sb.Append(color.ColorString.Replace(' ', ','));
            sb.Append(ManifestStrings.ResolveString(-42391086));
        }
    }

    /// <summary>
    /// At most one decoration is written, chosen in the order underline, then line-through, then
    /// overline. The trailing space is added whenever any flag is set.
    /// </summary>
    public static void AppendDecorations(StringBuilder sb, bool underline, bool lineThrough, bool overline)
    {
        if (underline)
            sb.Append(ManifestStrings.ResolveString(-42389976));
        else if (lineThrough)
            sb.Append(ManifestStrings.ResolveString(-42389962));
        else if (overline)
            sb.Append(ManifestStrings.ResolveString(-42389987));
        if (underline || lineThrough || overline)
            sb.Append(' ');
    }

    /// <summary>
    /// Null, empty and whitespace-only values write nothing.
    /// </summary>
    public static void AppendNonBlank(StringBuilder sb, string value)
    {
        if (string.IsNullOrWhiteSpace(value))
            return;
        sb.Append(ManifestStrings.ResolveString(-42389893));
        sb.Append(value);
        sb.Append(ManifestStrings.ResolveString(-42430786));
    }

    /// <summary>
    /// 400 is the same default weight that ResolveFontSpec starts from, so it is omitted unless
    /// force is set.
    /// </summary>
    public static void AppendWidth(StringBuilder sb, int weight, bool force)
    {
        if (weight != 400 || force)
        {
            sb.Append(ManifestStrings.ResolveString(-42389937));
            sb.Append(weight);
            sb.Append(ManifestStrings.ResolveString(-42430786));
        }
    }

    /// <summary>
    /// None is never written, even with force. Left is written only with force. The enum name is
    /// lowercased, so Center gives "center".
    /// </summary>
    public static void AppendAlignment(StringBuilder sb, TextAlign align, bool force)
    {
        if (align != TextAlign.None && (align != TextAlign.Left || force))
        {
            sb.Append(ManifestStrings.ResolveString(-42389933));
            sb.Append(align.ToString().ToLower());
            sb.Append(ManifestStrings.ResolveString(-42430786));
        }
    }

    /// <summary>
    /// Only exactly 90, 180 and 270 get a rotation string. Other angles, including -90 or 450,
    /// which RotateBox would normalize, get an empty one.
    /// </summary>
    public static void AppendRotation(StringBuilder sb, XRect2 rect, double height, int angle)
    {
        string rotation = string.Empty;
        switch (angle)
        {
            case 90:
                rotation = ManifestStrings.ResolveString(-42389850);
                break;
            case 180:
                rotation = ManifestStrings.ResolveString(-42389886);
                break;
            case 270:
                rotation = ManifestStrings.ResolveString(-42389778);
                break;
        }
        // The y coordinate is flipped against height, and both coordinates are truncated to int.
        // For example, height 800 and Top 100.5 give (int)699.5, which is 699, and Left 12.9 gives
        // 12.
        sb.Append(string.Format(ManifestStrings.ResolveString(-42389814), (int)rect.Left, (int)(height - rect.Top), rotation));
    }

    public static bool IsBulletAt(Document2 doc, int index)
    {
        // The index is used directly on IndirectObjectStore, and the result is a type test for
        // FormXObject.
        return doc.IndirectObjectStore[index] is FormXObject;
    }

    /// <summary>
    /// AppendAlignment writes these member names in lowercase, so renaming a member changes the
    /// emitted text.
    /// </summary>
    internal enum TextAlign
    {
        None = 0,
        Left = 1,
        Right = 2,
        Center = 3,
        Justify = 4,
    }

    internal enum ListMarker
    {
        None = 0,
        Disc = 1,
        Square = 2,
        Circle = 3,
        Decimal = 4,
        LowerRoman = 5,
        UpperRoman = 6,
        LowerAlpha = 7,
        UpperAlpha = 8,
    }
}
