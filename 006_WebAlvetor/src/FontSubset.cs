/*
 * Two helper classes. FontSubset.Open walks from a font object through its descendant font (when
 * the font is composite), an info object and an embedded font stream, and returns null as soon as
 * a link is missing or has an unaccepted type. LoadData decompresses that stream and builds a
 * CffFontReader over the bytes. SaveSubset picks the glyphs to keep, asks the reader for reduced
 * font data, and rewires cloned objects into the object soup only when the re-encoded stream is
 * shorter. InvariantConverter formats and parses numbers, points, rects and booleans with the
 * invariant culture, and replaces characters that XML does not allow.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Xml;
using WebAlvetor.IG.Atoms;
internal sealed partial class FontSubset
{
    public FontObject Primary;
    /// <summary>
    /// The first descendant font when Primary is composite, otherwise Primary itself; SaveSubset
    /// compares the two ObjectIds to tell these cases apart.
    /// </summary>
    public FontObject Secondary;
    /// <summary>
    /// Object resolved from Secondary's content; it holds the reference to Stream and is cloned and
    /// relinked when a smaller subset is saved.
    /// </summary>
    public IndirectObject Info;
    public StreamObject Stream;
    /// <summary>
    /// Chooses the keep-set in SaveSubset: numeric glyph codes when true, glyph names from the
    /// reader when false.
    /// </summary>
    public bool UsesSubset;
    /// <summary>
    /// Decompressed stream bytes, replaced by the subset bytes only when SaveSubset accepts them.
    /// </summary>
    public byte[] Data;
    /// <summary>
    /// Encoded length of the current stream; a new subset is kept only if it encodes shorter than
    /// this.
    /// </summary>
    public int Length;
    /// <summary>
    /// Null until LoadData runs; SaveSubset uses null as the signal to load lazily.
    /// </summary>
    public CffFontReader Codec;
    /// <summary>
    /// Private, so instances come only from Open, which fills every reference field.
    /// </summary>
    FontSubset()
    {
    }
    public static FontSubset Open(FontObject font)
    {
        if (font == null)
        {
            return null;
        }
        string text = Atom.GetNameText(font.ResolveAtom(Atom.GetChild(font.Content, ManifestStrings.ResolveString(-42022160))));
        // True when the font's name child matches either of two accepted values; symbolic fonts
        // are rejected unless this holds.
        bool usesSubset = text != null && (text == ManifestStrings.ResolveString(-42181520) || text == ManifestStrings.ResolveString(-42181567));
        if (!usesSubset && (font.DescriptorFlags & FontObject.PatternType.Symbolic) == FontObject.PatternType.Symbolic)
        {
            return null;
        }
        FontObject secondary = null;
        if (font.IsComposite)
        {
            // For a composite font only element 0 of the descendants array is used; a non-font
            // entry ends the search with null.
            Atom descendants = font.ResolveAtom(Atom.GetChild(font.Content, ManifestStrings.ResolveString(-42031242)));
            secondary = (font.ResolveObject(Atom.GetChild(descendants, 0)) as FontObject);
            if (secondary == null)
            {
                return null;
            }
        }
        else
        {
            string result = Atom.GetNameText(font.ResolveAtom(Atom.GetChild(font.Content, ManifestStrings.ResolveString(-42070989))));
            // A simple font must carry one of two accepted type names and then serves as its own
            // Secondary.
            if (result != ManifestStrings.ResolveString(-42022518) && result != ManifestStrings.ResolveString(-42022441))
            {
                return null;
            }
            secondary = font;
        }
        // Looked up in Secondary's content but resolved through Primary, so both objects share one
        // resolver.
        IndirectObject info = font.ResolveObject(Atom.GetChild(secondary.Content, ManifestStrings.ResolveString(-42073340)));
        if (info == null)
        {
            return null;
        }
        StreamObject stream = font.ResolveObject(Atom.GetChild(info.Content, ManifestStrings.ResolveString(-42024555))) as StreamObject;
        if (stream == null)
        {
            return null;
        }
        string result2 = Atom.GetNameText(font.ResolveAtom(Atom.GetChild(stream.Content, ManifestStrings.ResolveString(-42070989))));
        // The stream's own type name, read under the same key as the simple-font check, must be
        // one of two other accepted values.
        if (!(result2 == ManifestStrings.ResolveString(-42021558)) && !(result2 == ManifestStrings.ResolveString(-42021561)))
        {
            return null;
        }
        return new FontSubset
        {
            Primary = font,
            Secondary = secondary,
            Info = info,
            Stream = stream,
            UsesSubset = usesSubset
        };
    }
    public void LoadData()
    {
        // A decompression failure throws before Codec is set, so a later SaveSubset call tries
        // loading again.
        if (!this.Stream.Decompress())
        {
            throw new Exception(ManifestStrings.ResolveString(-42427046));
        }
        this.Data = this.Stream.GetBytes();
        this.Stream.IsWellFormed();
        // Captured before any subsetting and used as the baseline size.
        this.Length = this.Stream.EncodedLength;
        this.Codec = new CffFontReader(new MemoryStream(this.Data));
    }
    /// <summary>
    /// Returns true only when the subset bytes differ from Data and the re-encoded stream is
    /// shorter than Length; on false, Data keeps the old bytes.
    /// </summary>
    public bool SaveSubset(string characters, FontSubset.MatchMode mode)
    {
        if (this.Codec == null)
        {
            this.LoadData();
        }
        HashSet<string> hashSet = null;
        HashSet<uint> hashSet2 = null;
        if (this.UsesSubset)
        {
            if (mode == FontSubset.MatchMode.Unicode)
            {
                hashSet2 = new HashSet<uint>();
                HashSet<char> hashSet3 = new HashSet<char>(characters);
                // Keeps each glyph code whose mapped character appears in characters; e.g.
                // characters "AB" with map {3→'A', 7→'C'} keeps 3 but not 7.
                foreach (KeyValuePair<char, char> current in this.Primary.GlyphToUnicode)
                {
                    if (hashSet3.Contains(current.Value))
                    {
                        hashSet2.Add(current.Key);
                    }
                }
                // Every glyph with a multi-character mapping is kept regardless of characters.
                foreach (KeyValuePair<char, string> current2 in this.Primary.GlyphToUnicodeStrings)
                {
                    hashSet2.Add(current2.Key);
                }
            }
            else
            {
                hashSet2 = new HashSet<uint>();
                string text = characters;
                for (int i = 0; i < text.Length; i++)
                {
                    char c = text[i];
                    hashSet2.Add(c);
                }
            }
        }
        else
        {
            if (mode == FontSubset.MatchMode.Unicode)
            {
                // Name-based path; the numeric set stays null, so the reader receives exactly one
                // non-null set.
                hashSet = this.Codec.GetGlyphNamesForChars(characters);
            }
            else
            {
                // Two comma-separated lists are read from document info for this font: the first
                // is indexed by character code as a base name table, the second as per-code
                // overrides.
                string[] array = this.Primary.Document.GetInfo(this.Primary.ObjectId, ManifestStrings.ResolveString(-42426945)).Split(new char[]
                {
                    ','
                }, StringSplitOptions.None);
                string[] array2 = this.Primary.Document.GetInfo(this.Primary.ObjectId, ManifestStrings.ResolveString(-42427006)).Split(new char[]
                {
                    ','
                }, StringSplitOptions.None);
                // With fewer than 256 base entries, naming is left to the reader using only the
                // override list.
                if (array == null || array.Length < 256)
                {
                    hashSet = this.Codec.GetGlyphNamesForText(characters, array2);
                }
                else
                {
                    hashSet = new HashSet<string>();
                    string text2 = characters;
                    for (int j = 0; j < text2.Length; j++)
                    {
                        char c2 = text2[j];
                        // An override name wins when present and non-empty, otherwise the base
                        // entry at that code is used; e.g. code 65 with an empty override and base
                        // "A" keeps "A". Codes past both lists add nothing.
                        string text3 = (array2 != null && c2 < array2.Length) ? array2[c2] : null;
                        if (!string.IsNullOrEmpty(text3))
                        {
                            hashSet.Add(text3);
                        }
                        else
                        {
                            if (c2 < array.Length)
                            {
                                hashSet.Add(array[c2]);
                            }
                        }
                    }
                }
            }
        }
        byte[] array3 = this.Codec.SubsetFontData(hashSet, hashSet2);
        bool flag = !FontSubset.BytesEqual(array3, this.Data);
        if (flag)
        {
            // The stream is cloned and added to the soup before Decode and SetData, so the
            // original object is not modified.
            this.Stream = (this.Stream.CloneObject() as StreamObject);
            this.Primary.ObjectSoup.AddObject(this.Stream);
            this.Stream.Decode();
            this.Stream.SetData(array3);
            this.Stream.IsWellFormed();
            // From here flag means the new encoding is smaller; only then are references
            // redirected to the clone.
            flag = (this.Stream.EncodedLength < this.Length);
            if (flag)
            {
                // Separate ids mean a composite font: its descendant is cloned too and Primary is
                // pointed at the clone so the original descendant stays untouched.
                bool flag2 = this.Primary.ObjectId != this.Secondary.ObjectId;
                if (flag2)
                {
                    this.Secondary = (this.Secondary.CloneObject() as FontObject);
                    this.Primary.ObjectSoup.AddObject(this.Secondary);
                    this.Primary.SetIndex(this.Secondary.ObjectId);
                }
                // Info is cloned before one child is removed, then linked from whichever font
                // holds it, then given a reference to the new stream.
                this.Info = this.Info.CloneObject();
                this.Primary.ObjectSoup.AddObject(this.Info);
                Atom.RemoveChild(this.Info.Content, ManifestStrings.ResolveString(-42024565));
                if (flag2)
                {
                    this.Secondary.SetStoredIndex(this.Info.ObjectId);
                }
                else
                {
                    this.Primary.SetStoredIndex(this.Info.ObjectId);
                }
                Atom.SetChild(this.Info.Content, ManifestStrings.ResolveString(-42024555), new ReferenceAtom2(this.Stream));
            }
        }
        this.Data = (flag ? array3 : this.Data);
        this.Length = this.Stream.EncodedLength;
        return flag;
    }
    public static bool BytesEqual(byte[] first, byte[] second)
    {
        // Different lengths return false without comparing bytes.
        if (first.Length != second.Length)
        {
            return false;
        }
        for (int i = 0; i < first.Length; i++)
        {
            if (first[i] != second[i])
            {
                return false;
            }
        }
        return true;
    }
}
/// <summary>
/// Every conversion uses NumberFormatInfo.InvariantInfo, so the decimal separator is '.' whatever
/// the current culture is.
/// </summary>
internal static class InvariantConverter
{
    public static NumberFormatInfo InvariantFormat()
    {
        return NumberFormatInfo.InvariantInfo;
    }
    public static string IntToString(int value)
    {
        return value.ToString(InvariantFormat());
    }
    public static string DoubleToString(double value)
    {
        // NaN and infinities are written as 0, so the text always holds a finite number.
        bool flag = double.IsNaN(value) || double.IsInfinity(value);
        if (flag)
        {
            value = 0.0;
        }
        return InvariantConverter.DoubleToStringWith(value, InvariantConverter.InvariantFormat());
    }
    public static string DoubleToStringWith(double value, NumberFormatInfo format)
    {
        return value.ToString(ManifestStrings.ResolveString(-42217175), format);
    }
    /// <summary>
    /// Formats and reparses the value so it carries only the precision the written text would; if
    /// parsing fails, TryParse leaves 0.
    /// </summary>
    public static double NormalizeDouble(double value)
    {
        NumberFormatInfo nfi = InvariantConverter.InvariantFormat();
        double.TryParse(InvariantConverter.DoubleToStringWith(value, nfi), NumberStyles.Float, nfi, out value);
        return value;
    }
    public static string PointToString(Point point)
    {
        return InvariantConverter.DoubleToString(point.X) + ManifestStrings.ResolveString(-42047742) + InvariantConverter.DoubleToString(point.Y);
    }
    public static string DoublesToString(IEnumerable<Point> points)
    {
        // Each point is followed by a separator and the result is trimmed, so trailing whitespace
        // is dropped.
        string text = string.Empty;
        using (IEnumerator<Point> enumerator = points.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Point current = enumerator.Current;
                text = text + InvariantConverter.PointToString(current) + ManifestStrings.ResolveString(-42056028);
            }
        }
        return text.Trim();
    }
    public static string RectToString(Rect rect)
    {
        // Writes top-left X and Y, then width and height, in the order ParseRect passes to the
        // Rect constructor.
        return InvariantConverter.PointToString(rect.TopLeft) + ManifestStrings.ResolveString(-42047742) + InvariantConverter.DoubleToString(rect.Width) + ManifestStrings.ResolveString(-42047742) + InvariantConverter.DoubleToString(rect.Height);
    }
    public static string BoolToString(bool value)
    {
        // bool.ToString ignores the provider; lowering gives "true" or "false".
        return value.ToString(InvariantConverter.InvariantFormat()).ToLowerInvariant();
    }
    public static string DoublesToString(IEnumerable<int> values)
    {
        string text = string.Empty;
        using (IEnumerator<int> enumerator = values.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                int current = enumerator.Current;
                text = text + InvariantConverter.IntToString(current) + ManifestStrings.ResolveString(-42056028);
            }
        }
        return text.Trim();
    }
    public static string DoublesToString(IEnumerable<double> values)
    {
        string text = string.Empty;
        using (IEnumerator<double> enumerator = values.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                double current = enumerator.Current;
                text = text + InvariantConverter.DoubleToString(current) + ManifestStrings.ResolveString(-42056028);
            }
        }
        return text.Trim();
    }
    public static Point ParsePoint(string text)
    {
        string[] array = text.Split(new char[]
        {
            ','
        });
        if (array.Length != 2)
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42433420));
        }
        NumberFormatInfo format = InvariantConverter.InvariantFormat();
        return new Point(Convert.ToDouble(array[0], format), Convert.ToDouble(array[1], format));
    }
    public static List<Point> ParsePoints(string text)
    {
        // Null or empty input throws; every part must then pass ParsePoint, so one malformed part
        // fails the whole list.
        if (text == null || text.Length == 0)
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42433451));
        }
        List<Point> list = new List<Point>();
        string[] array = text.Split(default(ReadOnlySpan<char>));
        for (int i = 0; i < array.Length; i++)
        {
            string part = array[i];
            list.Add(InvariantConverter.ParsePoint(part));
        }
        return list;
    }
    public static Rect ParseRect(string text)
    {
        if (text == null || text.Length == 0)
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42433401));
        }
        string[] array = text.Split(new char[]
        {
            ','
        });
        // Needs exactly four values: x, y, width, height. Rect's constructor also throws on
        // negative width or height.
        if (array.Length != 4)
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42433401));
        }
        NumberFormatInfo format = InvariantConverter.InvariantFormat();
        return new Rect(Convert.ToDouble(array[0], format), Convert.ToDouble(array[1], format), Convert.ToDouble(array[2], format), Convert.ToDouble(array[3], format));
    }
    /// <summary>
    /// Returns the input unchanged, without allocating, when every character is allowed; otherwise
    /// copies it into a char array once and writes U+FFFD for each rejected character.
    /// </summary>
    public static string StripInvalidXmlChars(string text)
    {
        char[] array = null;
        int num = 0;
        int num2 = 0;
        for (int i = 0; i < text.Length; i++)
        {
            if (!XmlConvert.IsXmlChar(text[i]))
            {
                bool flag = char.IsSurrogatePair(text, i);
                // A valid surrogate pair is kept whole by stepping over its low half.
                bool flag2 = !flag || !XmlConvert.IsXmlSurrogatePair(text[i + 1], text[i]);
                if (flag2)
                {
                    if (array == null)
                    {
                        array = text.ToCharArray();
                    }
                    // num counts characters dropped from the result and num2 marks where the next
                    // unshifted run begins; that run is moved left by num before each write.
                    if (num > 0 && i > num2)
                    {
                        Array.Copy(array, num2, array, num2 - num, i - num2);
                    }
                    array[i - num] = '�';
                    num2 = i + 1;
                    if (flag)
                    {
                        num++;
                    }
                }
                else
                {
                    i++;
                }
            }
        }
        bool flag3 = array == null;
        string result;
        if (flag3)
        {
            result = text;
        }
        else
        {
            bool flag4 = num > 0 && array.Length > num2;
            if (flag4)
            {
                // Moves the last pending run left, then the string is cut num characters short.
                Array.Copy(array, num2, array, num2 - num, array.Length - num2);
            }
            result = new string(array, 0, array.Length - num);
        }
        return result;
    }
}
