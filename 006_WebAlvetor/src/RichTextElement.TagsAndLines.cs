/*
 * Holds two nested helpers of the text element. TagReplacer is a regex match evaluator that turns
 * markup matches into plain text: paragraph and break tags become replacement strings, other tags
 * vanish, and character references are decoded, while a content flag stops empty paragraphs from
 * emitting separators. LineEnumerator splits plain text into lines of glyph entries whose summed
 * advances and kerning fit a maximum width. It scans the text through one shared position and
 * reuses a single list for every line it yields.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class RichTextElement {
    private sealed partial class TagReplacer
    {
	    internal string ReplaceMatch(System.Text.RegularExpressions.Match match)
        {
            // Text between the previous match and this one passes through Regex.Replace unchanged,
            // so any gap means visible content exists.
            if (match.Index > this._lastEnd)
            {
                this._hasContent = true;
            }
            // Recording where this match ends lets the next call detect such a gap.
            this._lastEnd = match.Index + match.Value.Length;
            var text = match.Value;
            switch (text[0])
            {
                case '<':
                    if (text.Length >= 3)
                    {
                        // Matches an opening or closing paragraph tag in either case when the name
                        // is followed by '>' or whitespace; '<p>', '<P class=x>' and '</p>' match,
                        // '<pre>' does not.
                        if (((text[1] == 'p' || text[1] == 'P') && (text[2] == '>' || char.IsWhiteSpace(text[2]))) || (text.Length >= 4 && text[1] == '/' && (text[2] == 'p' || text[2] == 'P') && (text[3] == '>' || char.IsWhiteSpace(text[3]))))
                        {
                            // With no content since the last paragraph boundary the tag is
                            // dropped, so leading or back-to-back paragraph tags add nothing;
                            // otherwise the flag resets and one separator string is returned.
                            if (!this._hasContent)
                            {
                                return string.Empty;
                            }
                            this._hasContent = false;
                            return ManifestStrings.ResolveString(-42056023);
                        }
                    }
                    // A break tag, with '>', '/' or whitespace after the name, always yields its
                    // replacement, whatever the content flag says.
                    if (text.Length >= 4 &&  (text[1] == 'b' || text[1] == 'B') && (text[2] == 'r' || text[2] == 'R') && (text[3] == '>' || text[3] == '/' || char.IsWhiteSpace(text[3])))
                    {
                        return ManifestStrings.ResolveString(-42045813);
                    }
                    // Every other tag is removed.
                    return string.Empty;
                case '&':
                    // Numeric references assume one closing character after the digits, which
                    // Substring drops: '&#65;' parses '65' and '&#x41;' parses '41' as hex, both
                    // giving 'A'.
                    if (text[1] == '#')
                    {
                        if (text[2] != 'x' && text[2] != 'X')
                        {
                            // NumberStyles.None accepts digits only; a value above 65535 fails
                            // ushort parsing and falls through so the reference is kept as text.
                            if (ushort.TryParse(text.Substring(2, text.Length - 3), System.Globalization.NumberStyles.None, System.Globalization.NumberFormatInfo.InvariantInfo, out var result))
                            {
                                var c = (char)result;
                                // A decoded whitespace character does not count as content, but
                                // once the flag is true it stays true.
                                if (!this._hasContent)
                                {
                                    this._hasContent = !char.IsWhiteSpace(c);
                                }
                                return c.ToString();
                            }
                        }
                        else if (ushort.TryParse(text.Substring(3, text.Length - 4), System.Globalization.NumberStyles.AllowHexSpecifier, System.Globalization.NumberFormatInfo.InvariantInfo, out var result))
                        {
                            var c = (char)result;
                            if (!this._hasContent)
                            {
                                this._hasContent = !char.IsWhiteSpace(c);
                            }
                            return c.ToString();
                        }
                    }
                    else
                    {
                        // The entity name is the text between '&' and the final character.
                        string r = RichTextElement.LookupEntity(text.Substring(1, text.Length - 2));
                        if (r != null)
                        {
                            // Only a single non-whitespace character marks content; a
                            // multi-character replacement leaves the flag as it was.
                            if (!this._hasContent)
                            {
                                this._hasContent = r.Length == 1 && !char.IsWhiteSpace(r[0]);
                            }
                            return r;
                        }
                    }
                    // An unknown or unparsable reference is kept verbatim and counts as content.
                    this._hasContent = true;
                    return text;
            }
            // A match starting with neither '<' nor '&' yields a fixed replacement and leaves the
            // content flag untouched.
            return ManifestStrings.ResolveString(-42056028);
	    }
    }

	private sealed partial class LineEnumerator : IEnumerator<IEnumerable<TextRun.GlyphEntry>>, IEnumerator, IDisposable
    {
        /// <summary>
        /// Builds an enumerator over empty text, whose first MoveNext returns false without
        /// touching the scanner.
        /// </summary>
        private LineEnumerator()
        {
            this._text = string.Empty;
        }

        internal LineEnumerator(ScannerBase scanner, string text, double maxWidth)
        {
            this._scanner = scanner;
            this._text = text;
            this._maxWidth = maxWidth;
        }

        /// <summary>
        /// Throws before the first successful MoveNext and after the end is reached; the returned
        /// list is cleared and refilled by later MoveNext calls, so a kept reference changes.
        /// </summary>
        public IEnumerable<TextRun.GlyphEntry> Current
        {
            get
            {
                if (this._current == null)
                {
                    throw new InvalidOperationException(ManifestStrings.ResolveString(-42056004));
                }
                return this._current;
            }
        }

        /// <summary>
        /// Returns the text index of the first character at or after the current position that
        /// appears in the scanner buffer, with its buffer index in glyph; characters missing from
        /// the buffer are skipped, and text length with glyph -1 means none is left.
        /// </summary>
        private int FindNextGlyph(out int glyph)
        {
            for (int i = this._position; i < this._text.Length; i++)
            {
                int index = Array.IndexOf(this._scanner.Buffer, this._text[i]);
                if (index >= 0)
                {
                    glyph = index;
                    return i;
                }
            }
            glyph = -1;
            return this._text.Length;
        }

        public void Dispose()
        {
        }

        object IEnumerator.Current => this.Current;

        /// <summary>
        /// Fills the list with the next run of glyphs whose accumulated advances and kerning stay
        /// within the maximum width. A line always takes its first glyph even if that glyph alone
        /// is too wide, so each true return consumes at least one character and the enumeration
        /// reaches the end.
        /// </summary>
        public bool MoveNext()
        {
            if (this._position >= this._text.Length)
            {
                this._current = null;
                return false;
            }
            int glyph;
            int index = this.FindNextGlyph(out glyph);
            if (index >= this._text.Length)
            {
                this._current = null;
                this._position = this._text.Length;
                return false;
            }
            int start = index;
            if (this._current == null)
            {
                this._current = new List<TextRun.GlyphEntry>();
            }
            else
            {
                this._current.Clear();
            }
            TableHeader.Record[] kerning = this._scanner.Context.Ranges;
            short[] advances = this._scanner.Context.Offsets;
            int total = 0;
            short kern = 0;
            TextRun.GlyphEntry item = default(TextRun.GlyphEntry);
            while (true)
            {
                // Example with limit 100, advances of 40 and no kerning: totals 40 and 80 keep two
                // glyphs, 120 overflows, so the line holds two glyphs and the third starts the
                // next line.
                short advance = advances[glyph];
                total += kern + advance;
                // On overflow the current glyph is not consumed, because _position still points
                // just past the previous glyph, so the next call starts with it.
                if (total > this._maxWidth && index > start)
                {
                    item.Width += kern;
                    this._current.Add(item);
                    return true;
                }
                // Each item is added one step late, once the following glyph is known to fit, so
                // the pending item can still take the kerning amount on overflow.
                if (index > start)
                {
                    this._current.Add(item);
                }
                item.CharIndex = (uint)glyph;
                item.Width = advance;
                kern = 0;
                // Moving the shared position past this glyph is what lets FindNextGlyph look for
                // the next one.
                this._position = index + 1;
                if (index >= this._text.Length - 1)
                {
                    this._current.Add(item);
                    return true;
                }
                int nextGlyph;
                int next = this.FindNextGlyph(out nextGlyph);
                if (next >= this._text.Length)
                {
                    this._current.Add(item);
                    this._position = this._text.Length;
                    return true;
                }
                // Kerning is a linear search over pair records keyed by the raw characters; the
                // first matching pair wins and its value enters the total on the next step.
                if (kerning != null)
                {
                    for (int j = 0; j < kerning.Length; j++)
                    {
                        if (kerning[j].First == this._text[index] && kerning[j].Last == this._text[next])
                        {
                            kern = kerning[j].Value;
                            break;
                        }
                    }
                }
                glyph = nextGlyph;
                index = next;
            }
        }

        public void Reset()
        {
            // Only the position is reset; Current keeps returning the last line until MoveNext
            // runs again.
            this._position = 0;
        }
    }
}
