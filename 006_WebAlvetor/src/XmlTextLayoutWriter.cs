/*
 * Turns a non-empty run of laid-out glyph elements into an XML fragment collected in a
 * StringBuilder. The constructor records the first element's positions, finds the dominant theme
 * (the GetLayoutCache value most elements share) and the highest version, and opens a fragment
 * writer. WriteDocument feeds elements in order through _writeTextElement, which appends
 * characters to _pageText and turns horizontal gaps into spaces, leftover spacing or a new
 * segment. LineMarker records text offsets where an element with another theme or baseline starts
 * and ends, and _writeSegment nests elements at those offsets. Call GetOutput after WriteDocument.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

internal sealed class XmlTextLayoutWriter<T0, T1> : IDisposable where T0 : PdfImageSupport.ICodec<T0, T1>, new()
{
    private StringBuilder _pageText = new StringBuilder();

    private List<LineMarker> _seg = new List<LineMarker>();

    /// <summary>
    /// Spacing not turned into whole spaces in the current segment; _writeSegment spreads it as
    /// letter spacing and resets it.
    /// </summary>
    private double _cpOfPendingExtraSpaces;

    private StringBuilder _textSb = new StringBuilder();

    private ImageMapWriter<T0, T1> _rc;

    private GlyphRunLayout<T0, T1>[] _originalElements;

    private XmlWriter _xw;

    private double _x;

    private double _prevRight;

    /// <summary>
    /// Width unit for converting gaps into spaces; taken from each element after the first, and
    /// zero stops space counting.
    /// </summary>
    private double _charWid;

    private double _baseHei;

    /// <summary>
    /// Baseline of the first element; elements whose baseline differs are nested, offset by the
    /// rounded difference.
    /// </summary>
    private double _firstTop;

    private TimedEntry<T0, T1> _mostCommonTheme;

    private uint _maxElementDepth;

    private FontDescriptor _defaultBox;

    public XmlTextLayoutWriter(ImageMapWriter<T0, T1> rc, GlyphRunLayout<T0, T1>[] originalElements)
    {
        _rc = rc;
        _originalElements = originalElements;
        _keepAccountOfXAndTheme();
        // The settings a writer reports are read-only, so a clone is changed; Fragment conformance
        // allows output without a single root or declaration.
        XmlWriterSettings settings = rc.GetXmlWriter().Settings;
        if (settings != null)
            settings = settings.Clone();
        else
            settings = new XmlWriterSettings();
        settings.Indent = false;
        settings.NewLineOnAttributes = false;
        settings.ConformanceLevel = ConformanceLevel.Fragment;
        settings.OmitXmlDeclaration = true;
        _xw = XmlWriter.Create(_textSb, settings);
    }

    public void Dispose()
    {
        if (_xw != null)
        {
            _xw.Close();
        }
    }

    public void WriteDocument()
    {
        // The outer element names a theme only when the dominant one differs from the digest of
        // rc.FindPrimaryElement().
        WriteLineStart(_mostCommonTheme.GetDigest() == _rc.FindPrimaryElement().GetDigest() ? null : _mostCommonTheme, null);
        _xw.WriteAttributeString(ManifestStrings.ResolveString(-42281484), ManifestStrings.ResolveString(-42293547));
        for (int i = 0; i < _originalElements.Length; i++)
            _writeTextElement(i);
        _writeSegment();
        WriteLineEnd();
    }

    public void WriteLineStart(TimedEntry<T0, T1> masterTh, GlyphRunLayout<T0, T1> firstEl)
    {
        _xw.WriteStartElement(ManifestStrings.ResolveString(-42293444));
        if (masterTh != null)
            _xw.WriteAttributeString(ManifestStrings.ResolveString(-42292218), masterTh.GetLabel());
        if (firstEl != null)
        {
            // Offset rounded to whole units: baseline 112.4 against a first baseline of 100 gives
            // 12; zero writes no attribute.
            double leftPad = System.Math.Round(firstEl.GetBaseline() - _firstTop, 0);
            if (leftPad != 0d)
            {
                _xw.WriteAttributeString(ManifestStrings.ResolveString(-42281484), string.Format(ManifestStrings.ResolveString(-42293493), NumberFormatter.ToInvariantString(leftPad)));
            }
        }
    }

    public void WriteLineEnd()
    {
        _xw.WriteFullEndElement();
    }

    private void _keepAccountOfXAndTheme()
    {
        _x = _originalElements[0].GetLeft();
        _prevRight = _originalElements[0].GetRight();
        _charWid = _originalElements[0].GetWidth();
        _baseHei = _originalElements[0].GetTop();
        _firstTop = _originalElements[0].GetBaseline();
        Dictionary<TimedEntry<T0, T1>, List<GlyphRunLayout<T0, T1>>> themeCounter = new Dictionary<TimedEntry<T0, T1>, List<GlyphRunLayout<T0, T1>>>();
        foreach (GlyphRunLayout<T0, T1> el in _originalElements)
        {
            List<GlyphRunLayout<T0, T1>> themeList;
            // Groups elements by their GetLayoutCache value; for themes A, B, A, group A has two
            // elements and becomes dominant, and a tie keeps the group enumerated first.
            if (!themeCounter.TryGetValue(el.GetLayoutCache(), out themeList))
            {
                themeList = new List<GlyphRunLayout<T0, T1>>();
                themeCounter.Add(el.GetLayoutCache(), themeList);
            }
            themeList.Add(el);
            if (el.GetVersion() > _maxElementDepth)
            {
                _maxElementDepth = el.GetVersion();
            }
        }
        int maxThemeCount = 0;
        foreach (TimedEntry<T0, T1> th in themeCounter.Keys)
        {
            List<GlyphRunLayout<T0, T1>> els = themeCounter[th];
            if (els.Count > maxThemeCount)
            {
                _mostCommonTheme = th;
                _defaultBox = els[0].GetLayout();
                maxThemeCount = els.Count;
            }
        }
    }

    private void _writeSegment()
    {
        // Empty text writes nothing and keeps pending markers.
        if (_pageText.Length == 0)
        {
            return;
        }
        int j, i;
        // When the only markers are a start at 0 and its matching end at the text's end, the
        // segment itself takes that element's top and theme and no nesting is written.
        GlyphRunLayout<T0, T1> elWithCustomLeftPad = _seg.Count == 2 && _seg[0].GetOffset() == 0 && _seg[1].GetOffset() == _pageText.Length
            && _seg[0].ComputeMarkerKind() == _seg[1].GetMarkerFlags()
            ? _seg[0].GetBlock()
            : null;
        _xw.WriteStartElement(ManifestStrings.ResolveString(-42291362));
        StringBuilder lineClass = new StringBuilder();
        lineClass.AppendFormat(ManifestStrings.ResolveString(-42293401), NumberFormatter.ToInvariantString(elWithCustomLeftPad == null ? _baseHei : elWithCustomLeftPad.GetTop()), NumberFormatter.ToInvariantString(_x), NumberFormatter.ToInvariantString(_maxElementDepth));
        // Leftover spacing per character, scaled by the dominant theme's duration: 6 leftover over
        // 12 characters with duration 10 gives 0.05, rounded to three places; zero adds nothing.
        double letterSp = _pageText.Length <= 0 ? 0d : System.Math.Round((1d / _mostCommonTheme.GetDuration()) * (_cpOfPendingExtraSpaces / _pageText.Length), 3);
        if (letterSp != 0)
        {
            lineClass.AppendFormat(ManifestStrings.ResolveString(-42293331), NumberFormatter.ToInvariantString(letterSp));
        }
        _xw.WriteAttributeString(ManifestStrings.ResolveString(-42281484), lineClass.ToString());
        if (elWithCustomLeftPad != null && elWithCustomLeftPad.GetLayoutCache().GetDigest() != _mostCommonTheme.GetDigest())
        {
            _xw.WriteAttributeString(ManifestStrings.ResolveString(-42292218), elWithCustomLeftPad.GetLayoutCache().GetLabel());
        }
        if (_seg.Count == 0 || elWithCustomLeftPad != null)
        {
            _writeTextForTextLine(_xw, _pageText.ToString());
        }
        else
        {
            {
                int j2;
                j = 0;
                j2 = 0;
                // Text is cut at each marker offset: pending text from j2 is written, then every
                // marker at that offset is emitted in list order.
                for (i = 0; i < _pageText.Length; i++)
                {
                    while (j < _seg.Count && _seg[j].GetOffset() == i)
                    {
                        if (i > j2)
                        {
                            _writeTextForTextLine(_xw, _pageText.ToString().Substring(j2, i - j2));
                            j2 = i;
                        }
                        _seg[j++].Emit();
                    }
                }
                _writeTextForTextLine(_xw, _pageText.ToString().Substring(j2));
                // One marker placed at the end offset is emitted after the trailing text.
                if (j < _seg.Count && _seg[j].GetOffset() == _pageText.Length)
                {
                    _seg[j++].Emit();
                }
            }
        }
        _xw.WriteFullEndElement();
        _pageText = new StringBuilder();
        _cpOfPendingExtraSpaces = 0d;
        _seg.Clear();
    }

    private void _writeTextForTextLine(XmlWriter xw, string text)
    {
        _rc.GetClipBounds().SetCurrentLevel(BidiResolver.EmbeddingLevel.LeftToRight);
        xw.WriteString(_rc.GetClipBounds().Resolve(text));
    }

    private bool _isInvordinatedWidForCurChar(GlyphRunLayout<T0, T1> currEl)
    {
        double currWid = currEl.GetLeft() - _prevRight;
        return _isInvordinatedWidForCurChar(currWid);
    }

    private bool _isInvordinatedWidForCurChar(double currWid)
    {
        // A gap is wide when over four character widths, or over 4 units while the width is zero
        // or less: with width 5, a gap of 21 is wide and 20 is not.
        return _charWid > 0 ? currWid > (4 * _charWid) : currWid > 4;
    }

    private void _computeSpaces(double x, double currWidCurEl, LineMarker segAutocreateOnWideEl)
    {
        if (currWidCurEl <= 0)
        {
            return;
        }
        if (_isInvordinatedWidForCurChar(currWidCurEl))
        {
            // A wide gap ends the segment. An open nested element with no text yet is dropped;
            // otherwise a closing copy goes at the current end. After the flush the marker reopens
            // at offset 0 in the new segment, which starts at x plus the gap.
            if (segAutocreateOnWideEl != null)
            {
                if (segAutocreateOnWideEl.GetOffset() == _pageText.Length)
                {
                    _seg.Remove(segAutocreateOnWideEl);
                }
                else
                {
                    _seg.Add(segAutocreateOnWideEl.CloneAt(_pageText.Length));
                }
            }
            _writeSegment();
            if (segAutocreateOnWideEl != null)
            {
                segAutocreateOnWideEl.SetOffset(0);
                _seg.Add(segAutocreateOnWideEl);
            }
            _x = x + currWidCurEl;
            return;
        }
        else if (_charWid == 0)
        {
            return;
        }
        // Whole spaces by rounding, and the remainder is kept: a gap of 13 with width 5 gives 3
        // spaces and adds -2; Math.Round sends 2.5 to 2.
        int nSpaces = (int)System.Math.Round(currWidCurEl / _charWid);
        _cpOfPendingExtraSpaces += (currWidCurEl - (_charWid * nSpaces));
        while (nSpaces-- > 0)
        {
            _pageText.Append(' ');
        }
    }

    private void _writeTextElement(int i)
    {
        GlyphRunLayout<T0, T1> currEl = _originalElements[i];
        // Starts from the element's value at glyph index -1; later elements add their gap from the
        // previous right edge and set the width unit from this element.
        double currWidCurEl = currEl.GetGlyphX(-1);
        if (i > 0)
        {
            _charWid = currEl.GetWidth();
            currWidCurEl += currEl.GetLeft() - _prevRight;
        }
        if (currWidCurEl > 0)
        {
            _computeSpaces(_prevRight, currWidCurEl, null);
        }
        // A theme other than the dominant one, or a baseline differing from the first after
        // rounding to four places, nests this element in its own line element.
        bool mustCutLine = currEl.GetLayoutCache().GetDigest() != _mostCommonTheme.GetDigest();
        if (!mustCutLine && System.Math.Round(currEl.GetBaseline() - _firstTop, 4) != 0)
        {
            mustCutLine = true;
        }
        LineMarker segAutocreateOnWideEl = null;
        if (mustCutLine)
        {
            segAutocreateOnWideEl = new(LineMarker.MarkerKind.LineStart, this, currEl, _pageText.Length);
            _seg.Add(segAutocreateOnWideEl);
        }
        // Each character of the GetFontName string is appended, then its per-glyph value is tested
        // as a gap.
        for (int i2 = 0; i2 < currEl.GetFontName().Length; i2++)
        {
            _pageText.Append(currEl.GetFontName()[i2]);
            double currJ = currEl.GetGlyphX(i2);
            bool isLastjInLastElement =
                i2 == (currEl.GetFontName().Length - 1) &&
                i < (_originalElements.Length - 1);
            // For the last character before another element, an overlap with the next element
            // (negative distance) shrinks the gap.
            if (isLastjInLastElement)
            {
                double nextEldRight = _originalElements[i + 1].GetLeft() - currEl.GetRight();
                currJ += (nextEldRight < 0) ? nextEldRight : 0;
            }
            // Values over half a width, or over 4 when the width is zero, become spaces; smaller
            // ones add to leftover spacing.
            if ((_charWid > 0 ? currJ > _charWid / 2 : _charWid == 0 && currJ > 4))
            {
                _computeSpaces(currEl.GetLeft() + currEl.GetGlyphEnd(i2), currJ, segAutocreateOnWideEl);
                continue;
            }
            _cpOfPendingExtraSpaces += currJ;
        }
        _prevRight = currEl.GetRight();
        if (segAutocreateOnWideEl != null)
        {
            _seg.Add(segAutocreateOnWideEl.CloneAt(_pageText.Length));
        }
    }

    public uint GetMaxLevel()
    {
        return _maxElementDepth;
    }

    public XmlWriter GetWriter()
    {
        return _xw;
    }

    public StringBuilder GetOutput()
    {
        _xw.Flush();
        return _textSb;
    }

    public TimedEntry<T0, T1> GetDominantFont()
    {
        return _mostCommonTheme;
    }



    /// <summary>
    /// Records an offset in _pageText where a nested element opens or closes, with the element
    /// whose theme and baseline it uses.
    /// </summary>
    private sealed class LineMarker
    {
        public enum MarkerKind
        {
            None = 0,
            LineStart = 1,
            LineEnd = 2
        }

        private MarkerKind _ntlFstEl;

        private int _si;

        private GlyphRunLayout<T0, T1> _currEl;

        private XmlTextLayoutWriter<T0, T1> _ng;

        public LineMarker(XmlTextLayoutWriter<T0, T1> ng, GlyphRunLayout<T0, T1> currEl, int si)
        {
            _ntlFstEl = MarkerKind.None;
            _ng = ng;
            _currEl = currEl;
            _si = si;
        }

        public LineMarker(MarkerKind ntlFstEl, XmlTextLayoutWriter<T0, T1> ng, GlyphRunLayout<T0, T1> currEl, int si)
        {
            _ntlFstEl = ntlFstEl;
            _ng = ng;
            _currEl = currEl;
            _si = si;
        }

        public LineMarker CloneAt(int i)
        {
            LineMarker sOut = new LineMarker(_ng, _currEl, i);
            // Clones of a start marker become end markers; clones of anything else carry no kind,
            // so Emit does nothing for them.
            sOut._ntlFstEl |= ComputeMarkerKind();
            return sOut;
        }

        public MarkerKind ComputeMarkerKind()
        {
            if ((GetMarkerFlags() & MarkerKind.LineStart) == MarkerKind.LineStart)
                return MarkerKind.LineEnd;
            return MarkerKind.None;
        }

        public void Emit()
        {
            if ((GetMarkerFlags() & MarkerKind.LineStart) == MarkerKind.LineStart)
            {
                // The nested element names its theme only when it differs from the dominant one,
                // and gets the baseline offset from WriteLineStart.
                _ng.WriteLineStart(_currEl.GetLayoutCache().GetDigest() == _ng.GetDominantFont().GetDigest() ? null : _currEl.GetLayoutCache(), _currEl);
            }
            else if ((GetMarkerFlags() & MarkerKind.LineEnd) == MarkerKind.LineEnd)
                _ng.WriteLineEnd();
        }

        public MarkerKind GetMarkerFlags()
        {
            return _ntlFstEl;
        }

        public int GetOffset()
        {
            return _si;
        }

        public void SetOffset(int value)
        {
            _si = value;
        }

        public GlyphRunLayout<T0, T1> GetBlock()
        {
            return _currEl;
        }
    }
}
