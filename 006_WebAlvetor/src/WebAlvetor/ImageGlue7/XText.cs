/*
 * Places a string of text on a canvas's document, either as one text block or one character at a
 * time along a polyline held in the draw options. The constructor settles the language and code
 * page, then registers the font with the canvas and finds the matching installed font. Draw later
 * pushes font, size, colour and style into the document, swaps in a real bold or italic face when
 * the family has one, and lays the text out. Font metrics are read back from the document by font
 * id and scaled from thousandths of the text size, and every text item added is remembered so
 * Delete can remove them all.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ImageGlue.Internal;

namespace WebAlvetor.ImageGlue7
{

  [Category("Component")]
  [Description("Text to be drawn onto an image.")]
  public sealed partial class XText
  {

		#region Properties

    /// <summary>
    /// The text as given, replaced by SetLanguage with its code-page decoding when a code page is
    /// set; every later measurement and draw uses the replaced value.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string mText;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Canvas mCanvas;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private DrawOptions mOptions;

    /// <summary>
    /// Id returned by Canvas.AddFont for the chosen font and language; a value above zero means the
    /// font was added. MakePerfectFont briefly adds another face but puts this id back, so metrics
    /// keep coming from the base font.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int mFontId;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private InstalledFont mFont;

    /// <summary>
    /// Set by DrawNormalText or DrawShapedText and handed out as the same object by DrawnArea, so
    /// the offset and resizing in DrawNormalText change what callers receive.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private BoundingBox mDrawnArea;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int mDrawnLines;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int mDrawnChars;

    /// <summary>
    /// DrawNormalText widens the drawn area by up to two LeadingW and heightens it by up to two
    /// LeadingH, and DrawChar adds LeadingW to each character box.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		const double LeadingW = 4.0;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		const double LeadingH = 2.0;

    /// <summary>
    /// Id of every text item this instance added to the document, from DrawNormalText and DrawChar,
    /// so Delete can remove all of them.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		System.Collections.Generic.List<int> mTextIds = new System.Collections.Generic.List<int>();
		#endregion

    #region Constructors

		/// <summary>
		/// XText Constructor.
		/// </summary>
		/// 
    internal XText(string inText, Canvas inCanvas, DrawOptions inOptions)
		{
			mText = inText;
			mCanvas = inCanvas;
			mOptions = inOptions;

      // SetLanguage must run first, because AddFont inside SetFont passes Options.Language, which
      // SetLanguage may change.
      this.SetLanguage();
      this.SetFont();
		}
		#endregion

    #region Requests
    [Category("Settings")]
    [Description("The text to be drawn.")]
    public string Text
    {
			get
			{
				return mText;
			}
		}

    [Category("Settings")]
    [Description("The font ascent, in pixels.")]
    public double Ascent
		{
			get 
			{
				// The document metric is in thousandths of the text size: with FontAscent 800 and
				// TextSize 12, PdfTextSize is 16 and the value before IdentityReverse is 800 * 16
				// / 1000 = 12.8.
				return CoordinateTransform.IdentityReverse(this.FontAscent * this.PdfTextSize / 1000.0);
			}
		}
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal double FontAscent
		{
			get 
			{
				// Asks the document for a value of font mFontId under a resolved key and parses it
				// as a double; each read goes back to the document and nothing is cached here.
				return ValueParser2.ParseDouble(this.Canvas.Doc.GetInfo(mFontId, ManifestStrings.ResolveString(-42065447)));
			}
		}

    [Category("Settings")]
    [Description("The font descent, in pixels.")]
    public double Descent
		{
			get 
			{
				return CoordinateTransform.IdentityReverse(this.FontDescent * this.PdfTextSize / 1000.0);
			}
		}
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal double FontDescent
		{
			get 
			{
				// The sign is flipped before the value is added into FontLineHeight and
				// LineHeight.
				return ValueParser2.ParseDouble(this.Canvas.Doc.GetInfo(mFontId, ManifestStrings.ResolveString(-42024757))) * -1.0;
			}
		}

    [Category("Settings")]
    [Description("The font base, in pixels.")]
    public double Baseline
		{
			get 
			{
				return CoordinateTransform.IdentityReverse(this.FontBaseline * this.PdfTextSize / 1000.0);
			}
		}
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal double FontBaseline
		{
			get 
			{
				return ValueParser2.ParseDouble(this.Canvas.Doc.GetInfo(mFontId, ManifestStrings.ResolveString(-42072274)));
			}
		}

    [Category("Settings")]
    [Description("The font line height, in pixels.")]
    public double LineHeight
		{
			get 
			{
				return this.Ascent + this.Descent;
			}
		}
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal double FontLineHeight
		{
			get 
			{
        return this.FontAscent + this.FontDescent;
    	}
		}

    [Category("Settings")]
    [Description("The widths of the characters.")]
    public double[] Widths
		{
			get 
			{
				// The array from FontWidths is scaled entry by entry in place with the same factor
				// as Ascent; a null array is returned as null.
				double[] scaledWidths = this.FontWidths;
				if (scaledWidths != null)
				{
          for (int i = 0;i < scaledWidths.Length;++i)
					{
						scaledWidths[i] = CoordinateTransform.IdentityReverse(scaledWidths[i] * this.PdfTextSize / 1000.0);
					}
				}
				return scaledWidths;
			}
		}

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal double[] FontWidths
		{
			get 
			{
				// The text is put into a resolved format string with invariant formatting, and the
				// reply is parsed into one width per value, in thousandths of the text size.
				return ValueParser2.ParseDoubles(this.Canvas.Doc.GetInfo(mFontId, string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, ManifestStrings.ResolveString(-42188466), Text)));
			}
		}

    [Category("Settings")]
    [Description("The font line height, in pixels.")]
    public double TextWidth
    {
			get 
			{
				// Each width gets the kerning added after IdentityReverse, and the whole sum is
				// scaled by PdfTextSize / 1000 once at the end; when no widths come back the width
				// is zero.
				double width = 0;
				double[] theWidths = this.FontWidths;
				if (theWidths == null)
				{
					return width;
				}
				foreach (double cw in theWidths)
				{
          width += CoordinateTransform.IdentityReverse(cw) + this.Options.Kerning;
        }
				return width * this.PdfTextSize / 1000.0;
		}
    }

    [Category("Settings")]
    [Description("The text rectangle, in pixels.")]
    public XRect TextRect
    {
			get 
			{
				return new XRect(this.DrawnArea);
			}
		}

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal int DrawnChars
		{
			get 
			{
        return mDrawnChars;
			}
		}

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal int DrawnLines
		{
			get 
			{
        return mDrawnLines;
			}
		}

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal BoundingBox DrawnArea
		{
			get 
			{
        return mDrawnArea;
			}
		}

		#endregion

		#region Drawing

    void SetLanguage()
		{
			// The language is set when the charset needs Unicode or a code page is set; only the
			// code-page branch reinterprets the text.
			if (Canvas.CharSetRequiresUnicode(this.Options.TextCharset) || this.Options.CodePage != 0)
			{
				this.Options.Language = ManifestStrings.ResolveString(-42394859);
				if (this.Options.CodePage != 0)
				{
          // Each char is cast to one byte and the bytes are decoded in the code page; the
          // code-pages provider is asked first and Encoding.GetEncoding is used when it returns
          // null.
          byte[] bytes = MCBSToByte(mText);
          System.Text.Encoding encoding = System.Text.CodePagesEncodingProvider.Instance.GetEncoding(this.Options.CodePage) ?? System.Text.Encoding.GetEncoding(this.Options.CodePage); 
          mText = encoding.GetString(bytes);
        }
			}
		}
	
    /// <summary>
    /// Throws when the canvas rejects the font or when no installed font matches the name the
    /// document reports for the font id; otherwise mFont takes the first match.
    /// </summary>
    void SetFont()
		{
			if (this.AddFont())
			{
        InstalledFont[] fonts = InstalledFont.FindByName(this.Canvas.Doc.GetInfo(this.FontId, ManifestStrings.ResolveString(-42008641)));
				if (fonts.Length >= 1)
				{
					mFont = fonts[0];
        }
				else
				{
					throw IGException.Create(ManifestStrings.ResolveString(-42340682));
        }
      }
			else
			{
				throw IGException.Create(ManifestStrings.ResolveString(-42340708));
			}
		}

    /// <summary>
    /// Stores the id in mFontId as a side effect, which MakePerfectFont relies on and then undoes.
    /// </summary>
    bool AddFont()
		{
			mFontId = this.Canvas.AddFont(this.Options.TextFont, this.Options.Language);
			return mFontId > 0;
		}

    /// <summary>
    /// Builds one byte per char by a plain cast, so the array always has the same length as the
    /// string.
    /// </summary>
    byte[] MCBSToByte(string s)
    {
      byte[] b = new byte[s.Length];
      int i = 0;
      foreach (char ch in s)
      {
        b[i++] = (byte)ch;
      }
      return b; 
    }

    /// <summary>
    /// Draws the text with the current options and returns DrawnArea. The document's font, size,
    /// colour and style are set before MakePerfectFont, which reads the document's bold and italic
    /// flags and may clear them or change the current font.
    /// </summary>
    internal BoundingBox Draw()
		{
			// Context may have changed since initialization.
			this.Canvas.Doc.CurrentFontId = mFontId;
      this.Canvas.Doc.TextStyle.Size = this.PdfTextSize;
      this.Canvas.Doc.DrawColor.CopyFrom(this.Options.TextColor.mColor);
			this.Canvas.SetTextSize(this.Options.TextSize);
			this.Canvas.SetFontTextStyle(this.Options.TextStyle);

      MakePerfectFont();

			BoundingBox rect = this.Options.GetRect(this.Canvas.GetSize());
			// A rect with no height is given one LineHeight.
			if (rect.GetHeight() == 0)
			{
				rect.SetHeight(this.LineHeight);
			}

      this.Options.SetDocRect(this.Canvas, rect);

      // Any path points switch to per-character layout along the path; with none the text is added
      // as one block.
      if (this.Options.Points.Count > 0)
      {
        this.DrawShapedText(rect);
			}
      else
      {
        this.DrawNormalText();
      }

			// The canvas is resized from the area just measured, so this must follow the drawing
			// step.
			this.Options.ResizeTheCanvas(this.Canvas, this.DrawnArea);
			return DrawnArea;
		}

    /// <summary>
    /// Looks in the base font's family for a real bold, italic or bold italic face, trying bold
    /// italic first, then bold, then italic; the first face found wins. Example: bold and italic
    /// are requested but only an upright bold face resolves, so Bold is cleared and Italic stays
    /// set.
    /// </summary>
    void MakePerfectFont()
		{
      // Weird font approximations look terrible in PDF.
      // See if we can find a perfect font that's already been added.
      if (!(this.Canvas.Doc.TextStyle.Bold || this.Canvas.Doc.TextStyle.Italic))
			{
        return; 
      }

      InstalledFont font = Font;
			if (font == null)
			{
				return;
      }

      InstalledFont newFont = null;
      if (newFont == null && (this.Canvas.Doc.TextStyle.Bold && this.Canvas.Doc.TextStyle.Italic))
			{
        newFont = InstalledFont.Resolve(font.FamilyName, InstalledFont.FontWeight.Bold, true);
      }
			if (newFont == null && (this.Canvas.Doc.TextStyle.Bold))
			{
        newFont = InstalledFont.Resolve(font.FamilyName, InstalledFont.FontWeight.Bold, false);
      }
			if (newFont == null && (this.Canvas.Doc.TextStyle.Italic))
			{
        newFont = InstalledFont.Resolve(font.FamilyName, InstalledFont.FontWeight.Normal, true);
      }
			if (newFont == null)
      {
        return;
      }

      // A flag is cleared only when the found face has that weight or slant; the other flag stays
      // set.
      if (this.Canvas.Doc.TextStyle.Bold && newFont.Weight == (int)InstalledFont.FontWeight.Bold)
      {
        this.Canvas.Doc.TextStyle.Bold = false;
      }
			if (this.Canvas.Doc.TextStyle.Italic && newFont.IsItalic)
      {
        this.Canvas.Doc.TextStyle.Italic = false;
      }

			// The face is added through AddFont with a temporary TextFont and made current in the
			// document, then mFontId and TextFont are put back, so this XText keeps measuring and
			// redrawing from its base font.
			int fontId = mFontId;
      string fontString = this.Options.TextFont;

			this.Options.TextFont = newFont.FullName;
			this.AddFont();
			this.Canvas.Doc.CurrentFontId = mFontId;
			mFontId = fontId;
			this.Options.TextFont = fontString;
    }

    void DrawNormalText()
		{
      // The document text style is loaded from the options before AddText so the added text uses
      // them.
      this.Canvas.Doc.TextStyle.HorizontalScale = this.Options.Justification;
      this.Canvas.Doc.TextStyle.CharacterSpacing = this.TextKerning;
      this.Canvas.Doc.TextStyle.TextDirection = (TextStyle3.Justification)this.Options.TextDirection;
      this.Canvas.Doc.TextStyle.VerticalPositioning = this.Options.TextVAlign;
      this.Canvas.Doc.TextStyle.HorizontalPositioning = this.Options.TextHAlign;

      int textId = this.Canvas.Doc.AddText(this.Text);
      // An empty string may fail to add without an error; any other failure throws with the text
      // in the message.
      if (textId <= 0 && this.Text.Length > 0)
      {
        throw IGException.Create(string.Format(ManifestStrings.ResolveString(-42340614), Text));
      }

      double adjustLeft, adjustTop;
      // With a text id the area comes from the document's reported rect, or an empty box if none
      // is reported; otherwise it is the draw rectangle with zero width and a height of the text
      // size.
      if (textId != 0)
      {
        string rct = this.Canvas.Doc.GetInfo(textId, ManifestStrings.ResolveString(-42059854));
        mDrawnArea = (rct != null && rct.Length > 0 ? CoordinateTransform.ApplyTransform(new BoundingBox(rct)) : new BoundingBox());
      }
      else
      {
        BoundingBox rct = new BoundingBox(this.Canvas.Doc.DrawRectangle.Text);
        mDrawnArea = CoordinateTransform.ApplyTransform(rct);
        mDrawnArea.SetWidth(0);
        mDrawnArea.SetHeight(this.Canvas.Doc.TextStyle.Size);
      }

      // The box moves up and left by the smaller of the leading and its current left or top, and
      // grows by the amount moved plus the leading. Example: left 1 and top 10 give shifts 1 and
      // 2, so the box moves to left 0, top 8, and grows 5 wider and 4 taller. Width grows only
      // when a text id exists.
      adjustLeft = Math.Min(LeadingW, this.DrawnArea.GetLeft());
      adjustTop = Math.Min(LeadingH, this.DrawnArea.GetTop());
      this.DrawnArea.Offset(-adjustLeft, -adjustTop);
      if (textId != 0)
    	{
        this.DrawnArea.SetWidth(this.DrawnArea.GetWidth() + (adjustLeft + LeadingW));
      }
      this.DrawnArea.SetHeight(this.DrawnArea.GetHeight() + (adjustTop + LeadingH));

      // Character and line counts are read back from the document for this text id.
      mDrawnChars = ValueParser2.ParseInt(this.Canvas.Doc.GetInfo(textId, ManifestStrings.ResolveString(-42300864)));
      mDrawnLines = ValueParser2.ParseInt(this.Canvas.Doc.GetInfo(textId, ManifestStrings.ResolveString(-42340667)));
		
      mTextIds.Add(textId);
		}

    /// <summary>
    /// Lays the text along Options.Points by TextHAlign and finally sets DrawnArea to the given
    /// rect, not to the glyph bounds. Near 0 the text runs forward from the first point; near 1 it
    /// runs backward from the last point and last character.
    /// </summary>
    void DrawShapedText(BoundingBox inRect)
    {
      if (this.Options.TextHAlign < 0.01)
      {
        this.DrawShapedText(PathDirection.Left, 0, 0, true);
    }
      else if (this.Options.TextHAlign > 0.99)
      {
        this.DrawShapedText(PathDirection.Right, this.Options.Points.Count - 1, this.Text.Length - 1, true);
      }
      else
      {
        // For middle alignment an offset is estimated from TextWidth and a point is inserted
        // there. A pass without drawing finds where the text ends, then the offset is recomputed
        // from the curve length actually used before the real pass. Example: curve 200, width 80
        // and align 0.5 give a first offset of (200 - 80) * 0.5 = 60.
        double curveOffet = (this.CurveLength - this.TextWidth) * this.Options.TextHAlign;
        int pointIdx = this.GetCurveMidpoint(curveOffet);
        int endIdx = this.DrawShapedText(PathDirection.Left, pointIdx, 0, false);
        curveOffet = (this.CurveLength - this.GetCurveLength(pointIdx, endIdx)) * this.Options.TextHAlign;
        pointIdx = this.GetCurveMidpoint(curveOffet);
        this.DrawShapedText(PathDirection.Left, pointIdx, 0, true);
      }

      mDrawnArea = inRect;
    }

    /// <summary>
    /// Walks the path from pointIdx, one character per step from textIdx, and returns the point
    /// index where it stopped. An out-of-range textIdx returns at once, and pointIdx is clamped
    /// into the list.
    /// </summary>
    int DrawShapedText(PathDirection direction, int pointIdx, int textIdx, bool drawText)
    {
      // Invalid start idx.
      if (textIdx < 0 || textIdx >= this.Text.Length)
      {
        return pointIdx;
      }

      if (pointIdx < 0)
      {
        pointIdx = 0;
      }
      if (pointIdx >= this.Options.Points.Count)
      {
        pointIdx = this.Options.Points.Count - 1;
      }

      Vector2 p1 = new Vector2(this.Options.Points[pointIdx]);
      Vector2 p2 = new Vector2(this.Options.Points[pointIdx]);

			while (true)
			{
				// Each character ends one unit beyond its width from p1; the loop ends when the
				// walk runs off either end of the path.
				pointIdx = this.GetCharPos(direction, this.Widths[textIdx] + 1, p1, pointIdx, out p2);
        if (direction == PathDirection.Left)
			{
          if (pointIdx >= this.Options.Points.Count)
				{
						break;
					}
        }
				else
      {
          if (pointIdx < 0)
					{
						break;
					}
        }

				// With drawText false nothing is added, which lets the caller measure how far the
				// text reaches.
				if (drawText)
        {
          this.DrawChar(direction, p1, p2, textIdx);
        }

        if (direction == PathDirection.Left)
        {
          if (++textIdx >= this.Text.Length)
				{
						break;
					}
				}
				else
				{
          if (--textIdx < 0)
          {
            break;
          }
        }

        // Kerning is a further gap walked from p2 to the next start; with no kerning the next
        // character starts where this one ended.
        if (this.TextKerning != 0)
        {
          pointIdx = this.GetCharPos(direction, this.TextKerning, p2, pointIdx, out p1);

          if (pointIdx >= this.Options.Points.Count || pointIdx < 0)
					{
						break;
					}
				}
				else
    			{
          p1.SetX(p2.GetX());
          p1.SetY(p2.GetY());
        }
      }

      return pointIdx;
  }

    /// <summary>
    /// Finds the segment where the running length reaches targetLen, inserts an interpolated point
    /// there into Options.Points and returns its index. An exact match inserts nothing, and a
    /// targetLen beyond the whole path returns 0. Example: points (0,0),(10,0) and targetLen 4 give
    /// factor 0.4 and insert (4,0) at index 1.
    /// </summary>
    int GetCurveMidpoint(double targetLen)
    {
      double currLen = 0;
      for (int i = 1;i < this.Options.Points.Count;++i)
    {
        double segLen = this.Options.Points[i - 1].DistanceTo(this.Options.Points[i]);
        currLen += segLen;
        if (currLen >= targetLen)
      {
          // Insert a point at the right place.
          if (i > 0 && currLen != targetLen)
				{
            Vector2 newPoint = new Vector2(this.Options.Points[i]);
            newPoint.Subtract(this.Options.Points[i - 1]);
            double factor = 1 - (currLen - targetLen) / segLen;
            newPoint.Scale(factor, factor);
            newPoint.Add(this.Options.Points[i - 1]);
            this.Options.Points.Insert(i, newPoint);
          }
          return i;
        }
      }
    
			return 0;
    }

    double GetCurveLength(int startIdx, int endIdx)
			{
      double ret = 0;
      if (this.Options.Points != null)
      {
        // The end index is clamped to the last point, since the loop reads index endIdx.
        endIdx = Math.Min(endIdx, this.Options.Points.Count - 1);
        for (int i = startIdx + 1;i <= endIdx;++i)
        {
          ret += this.Options.Points[i - 1].DistanceTo(this.Options.Points[i]);
        }
      }
      return ret;
    }

    /// <summary>
    /// Steps through the points in the given direction until one lies at least inWidth in a
    /// straight line from inPoint, then places outPoint toward it at exactly inWidth. Example:
    /// inPoint (0,0), point (10,0) and width 4 give scale 0.4 and outPoint (4,0). Running off the
    /// end returns Count going forward or -1 going backward, with outPoint left equal to inPoint.
    /// </summary>
    int GetCharPos(PathDirection inDirection, double inWidth, Vector2 inPoint, int inPointIndex, out Vector2 outPoint)
    {
			outPoint = new Vector2(inPoint);
      double dist = 0;
      while (true)
      {
        dist = inPoint.DistanceTo(this.Options.Points[inPointIndex]);
        if (dist >= inWidth)
				{
          break;
        }

        if (inDirection == PathDirection.Left)
					{
          if (++inPointIndex >= this.Options.Points.Count)
					{
              return inPointIndex;
            }
          }
					else
					{
          if (--inPointIndex < 0)
						{
							break;
						}
					}
				}

      if (inPointIndex != -1)
  		{
        Vector2 p2 = new Vector2(this.Options.Points[inPointIndex]);
        double scale = dist != 0 ? inWidth / dist : 0;
        outPoint.SetX(inPoint.GetX() + (p2.GetX() - inPoint.GetX()) * scale);
        outPoint.SetY(inPoint.GetY() + (p2.GetY() - inPoint.GetY()) * scale);
     	}

      return inPointIndex;
    }

    /// <summary>
    /// Draws one character turned to follow the segment p1 to p2. The angle is Atan of -dY/dX, plus
    /// pi in the cases that face back along the direction; a segment with dX within 0.01 of zero
    /// takes a fixed quarter or three-quarter turn instead. Example: forward with dX 3 and dY -3
    /// gives Atan(1) = pi/4.
    /// </summary>
    void DrawChar(PathDirection inDirection, Vector2 p1, Vector2 p2, int index)
    {
      double angle = 0;
      double dX = p2.GetX() - p1.GetX();
      double dY = p2.GetY() - p1.GetY();

      Vector2 p = new Vector2();

      if (dX < 0.01 && dX > -0.01)
        {
        if (inDirection == PathDirection.Left)
            {
          angle = dY > 0 ? 3 * Math.PI / 2 : Math.PI / 2;
          }
				else 
            {
          angle = dY > 0 ? Math.PI / 2 : 3 * Math.PI / 2;
        }
			}
			else 
			{
        angle = Math.Atan(-dY / dX);
        if (inDirection == PathDirection.Left && dX < 0 || inDirection == PathDirection.Right && dX > 0)
        {
          angle += Math.PI;
        }
      }

      // The character is anchored at the segment start going forward and at its end going
      // backward.
      if (inDirection == PathDirection.Left)
        		{
          p.SetX(p1.GetX());
          p.SetY(p1.GetY());
        	}
			else 
        	{
				p.SetX(p2.GetX());
				p.SetY(p2.GetY());
			}

      // The box is far wider than the character, as the inline note says, and one LineHeight tall.
      BoundingBox box = new BoundingBox(p.GetX(), p.GetY(), (this.Widths[index] + LeadingW) * 100.0 /*unlimited*/, this.LineHeight);

      this.Canvas.Doc.DrawRectangle.Text = CoordinateTransform.ApplyTransform(box).GetString();

			// The offset, radian units and rotation about the draw rectangle's top-left are undone
			// in reverse order after AddText, with the units left as degrees.
			double vOffset = CoordinateTransform.Identity(this.VertOffset);
      this.Canvas.Doc.Transform.Translate(0, vOffset);
      this.Canvas.Doc.Transform.Units = AffineTransform.AngleUnit.Radians;
      this.Canvas.Doc.Transform.Rotate(angle, this.Canvas.Doc.DrawRectangle.Left, this.Canvas.Doc.DrawRectangle.Top);

      int textId = this.Canvas.Doc.AddText(this.Text.Substring(index, 1));

      // Only a successfully added character is counted and remembered for Delete.
      if (textId > 0)
      {
        mDrawnChars++;

        mTextIds.Add(textId);
      }

      this.Canvas.Doc.Transform.Rotate(-angle, this.Canvas.Doc.DrawRectangle.Left, this.Canvas.Doc.DrawRectangle.Top);
      this.Canvas.Doc.Transform.Units = AffineTransform.AngleUnit.Degrees;
			this.Canvas.Doc.Transform.Translate(0, -vOffset);
    }

    /// <summary>
    /// Vertical shift for characters on a path, with Offset taken as a percentage of the font line
    /// height. Below 0.5 the whole line height is added, at exactly 0.5 the ascent, and above 0.5
    /// nothing. Example: Offset 10 and a font line height of 1000 add 100 font units before scaling
    /// by PdfTextSize / 1000.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    double VertOffset
    {
		get
      {
        if (this.Options.TextVAlign < 0.5)
        {
          return CoordinateTransform.IdentityReverse((this.Options.Offset / 100.0 * this.FontLineHeight + this.FontLineHeight) * this.PdfTextSize / 1000.0);
        }
				else if (this.Options.TextVAlign == 0.5)
				{
          return CoordinateTransform.IdentityReverse((this.Options.Offset / 100.0 * this.FontLineHeight + this.FontAscent) * this.PdfTextSize / 1000.0);
        }
				else
				{
          return CoordinateTransform.IdentityReverse(this.Options.Offset / 100.0 * this.FontLineHeight * this.PdfTextSize / 1000.0);
        }
      }
    }

    /// <summary>
    /// Sum of straight segment lengths; zero for no list, one point or none.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    double CurveLength
    {
    get
			{
				if (this.Options.Points != null)
				{
          double ret = 0;
          for (int i = 1;i < this.Options.Points.Count;++i)
					{
            ret += this.Options.Points[i - 1].DistanceTo(this.Options.Points[i]);
          }
          return ret;
        }
				return 0;
      }
    }

    #endregion
  
		#region Operations

    /// <summary>
    /// Removes every text item this instance added and empties the list, so a second call does
    /// nothing.
    /// </summary>
    internal void Delete()
		{
      foreach (int textId in mTextIds)
      {
        this.Canvas.Doc.Delete(textId);
      }
      mTextIds.Clear();
		}

		#endregion

		#region Internal Accessors

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal Canvas Canvas
		{
			get 
			{
				return mCanvas;
      }
		}

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal DrawOptions Options
		{
			get 
			{
				return mOptions;
      }
    }

    /// <summary>
    /// Options.Kerning in thousandths of the text size, scaled by PdfTextSize after
    /// IdentityReverse; used as the document's character spacing and as the gap between path
    /// characters.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal double TextKerning
		{
			get
			{
          return this.Options.Kerning * CoordinateTransform.IdentityReverse(this.PdfTextSize) / 1000.0;
        }
    }

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal InstalledFont Font
		{
			get
			{
        return mFont;
      }
    }

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal int FontId
		{
			get
			{
        return mFontId;
      }
			set
			{
        mFontId = value;
  	}
    }

    /// <summary>
    /// Scales TextSize by 96 / 72, so 12 becomes 16; every metric above is scaled by this value.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal double PdfTextSize
		{
			get
			{
        return this.Options.TextSize * 96.0 / 72.0;
			}
		}

		#endregion
	}
}
