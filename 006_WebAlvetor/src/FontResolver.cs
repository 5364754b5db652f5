/*
 * Finds a font that can draw a given text by trying, in turn, the fonts this resolver already
 * created, a standard font when a plain Latin map covers the text, and the first installed system
 * font with a glyph for every character. Each new font is added to the document through AddFont,
 * fetched back from IndirectObjectStore by the returned index, and appended to the resolver's
 * cache for reuse. The whole lookup runs under a lock on the document object, so concurrent calls
 * that share that document are serialized.
 */
using System.Collections.Generic;
using System.Text;

internal sealed class FontResolver
{
    private Document2 document;

    /// <summary>
    /// Fonts created by this resolver, in creation order; the first one whose width table covers
    /// the text is returned before any new font is added.
    /// </summary>
    private List<FontObject> fonts;

    public FontResolver(Document2 document)
    {
        this.document = document;
        fonts = new List<FontObject>();
    }

    public FontObject FindFont(string text)
    {
        lock (document)
        {
            // Long texts are reduced to their distinct characters in first-seen order, so each
            // coverage check tests a character once; for example 25 repetitions of "ab" become
            // "ab". Texts of 20 characters or fewer are checked with their duplicates.
            if (text.Length > 20)
            {
                StringBuilder stringBuilder = new StringBuilder();
                HashSet<char> hashSet = new HashSet<char>();
                char[] array = text.ToCharArray();
                foreach (char item in array)
                {
                    if (!hashSet.Contains(item))
                    {
                        stringBuilder.Append(item);
                    }
                    hashSet.Add(item);
                }
                text = stringBuilder.ToString();
            }
            // Any font covers an empty text, so the first cached font is returned when one exists.
            foreach (FontObject item2 in fonts)
            {
                if (CoversText(item2, text))
                {
                    return item2;
                }
            }
            // flag ends true only when the match came from the extended pass; encoding stays
            // Unicode when no candidate covered the text in either pass.
            bool flag = false;
            TextEncoding encoding = TextEncoding.Unicode;
            // The extended pass runs only when the plain pass found no match, so a plain match
            // is kept.
            for (int i = 0; i < 2 && encoding == TextEncoding.Unicode; i++)
            {
                // Candidates are tried in this order, and the first whose map contains every
                // character wins, so text covered by Latin and by a later map takes Latin. i is 0
                // for the plain maps and 1 for the extended ones.
                TextEncoding[] array2 = new TextEncoding[5]
                {
                    TextEncoding.Latin,
                    TextEncoding.Japanese,
                    TextEncoding.Korean,
                    TextEncoding.ChineseS,
                    TextEncoding.ChineseT
                };
                foreach (TextEncoding candidate in array2)
                {
                    if (CoversText(candidate, i == 1, text))
                    {
                        flag = i == 1;
                        encoding = candidate;
                        break;
                    }
                }
            }
            // Only text covered by plain Latin gets the standard font, which is added to the cache.
            if (encoding == TextEncoding.Latin && !flag)
            {
                // The returned number indexes IndirectObjectStore, whose entry is the new font
                // object. An empty text with an empty cache also lands here, since the Latin map
                // trivially covers zero characters.
                int num = document.AddFont(ManifestStrings.ResolveString(-42065746), encoding, false);
                FontObject font = (FontObject)document.IndirectObjectStore[num];
                fonts.Add(font);
                return font;
            }
            // Otherwise the first installed font with a glyph for every character is embedded,
            // using the Unicode path when no predefined encoding matched. The result is added to
            // the cache.
            foreach (InstalledFont item4 in InstalledFont.GetInstalledFonts())
            {
                if (CoversText(item4, text))
                {
                    // The extra true argument is passed only on that Unicode path; a matched
                    // encoding, plain or extended, goes to the three-argument overload.
                    int index = ((encoding == TextEncoding.Unicode) ? document.AddFont(item4.PostScriptName, encoding, false, true) : document.AddFont(item4.PostScriptName, encoding, false));
                    FontObject embedded = (FontObject)document.IndirectObjectStore[index];
                    fonts.Add(embedded);
                    return embedded;
                }
            }
            // When no installed font covers the text, null is returned and the cache is left
            // unchanged.
            return null;
        }
    }

    /// <summary>
    /// True when every character is a key of the encoding's plain or extended Unicode map; an empty
    /// text gives true.
    /// </summary>
    private bool CoversText(TextEncoding encoding, bool extended, string text)
    {
        IDictionary<char, char> dictionary = FontObject.GetUnicodeMap(encoding, extended);
        char[] array = text.ToCharArray();
        foreach (char key in array)
        {
            if (!dictionary.ContainsKey(key))
            {
                return false;
            }
        }
        return true;
    }

    private bool CoversText(FontObject font, string text)
    {
        IDictionary<char, int> dictionary = font.CharWidths;
        char[] array = text.ToCharArray();
        foreach (char key in array)
        {
            if (!dictionary.ContainsKey(key))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Installed fonts keep widths in an array indexed by character code, with -1 marking a missing
    /// glyph. Codes past the end also count as missing, so with a 256-entry array the character
    /// U+0100 fails.
    /// </summary>
    private bool CoversText(InstalledFont font, string text)
    {
        int[] array = font.CharWidths;
        char[] array2 = text.ToCharArray();
        foreach (char c in array2)
        {
            if (c >= array.Length || array[c] == -1)
            {
                return false;
            }
        }
        return true;
    }
}
