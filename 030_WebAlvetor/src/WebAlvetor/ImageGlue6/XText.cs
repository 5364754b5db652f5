using System;
using WebAlvetor.ABCpdf8;
using System.Collections.Generic;
using WebAlvetor.ImageGlue.Internal;
using GC = System.GC;
using System.Globalization;
using System.Text;

namespace WebAlvetor.ImageGlue6 {
    /// <summary>
    /// Draws one text string onto a canvas, either as a single block or one character at a time
    /// along Options.Points; every text object it adds is kept so Delete can remove them.
    /// </summary>
    internal sealed class XText {
        private const double LeadingW = 4.0;
        private const double LeadingH = 2.0;
        //
		private string mText;
		private	Canvas mCanvas;
		private	DrawOptions mOptions;
		private	int mFontId = 0;
		private	XFont mFont = null;
		private	IGRect mDrawnArea;
		private int mDrawnLines = 0;
		private	int mDrawnChars = 0;
		private List<int> mTextIds = new List<int>();
		//---
		internal XText(string inText, Canvas inCanvas, DrawOptions inOptions){
			mText = inText;
			mCanvas = inCanvas;
			mOptions = inOptions;
			// Language must be set before SetFont, because AddFont passes Options.Language to the
			// canvas.
			SetLanguage();
			SetFont();
		}
		//---
		// external accessors
		//---
		public string Text { get { return mText; } }
		//
		internal	double FontAscent { get { return TextConv.ToDouble(Canvas.Doc.GetInfo(FontId, "Ascent")); } }
		/// <summary>
		/// Descent is negated so that FontAscent + FontDescent gives the full line height as a
		/// positive sum.
		/// </summary>
		internal	double FontDescent { get { return TextConv.ToDouble(Canvas.Doc.GetInfo(FontId, "Descent")) * -1.0; } }
		internal	double LineHeightD { get { return CoordUtils.FromPdfScale(FontLineHeight * PdfTextSize / 1000.0); } }
		internal	double FontLineHeight { get { return FontAscent + FontDescent; } }
		internal	double[] WidthsD { get {	double[] va = FontWidths;
											if(va != null){
												// Font widths are in thousandths of the text size,
												// so a width of 500 at a PdfTextSize of 16 gives 8
												// PDF units before conversion to image scale.
												for(int i=0; i<va.Length; i++) va[i] = CoordUtils.FromPdfScale(va[i] * PdfTextSize / 1000.0);
											}
											return va; } }
		internal double[] FontWidths { get {	string srectValues = Canvas.Doc.GetInfo(FontId, string.Format(NumberFormatInfo.InvariantInfo, "widths {0}", Text));
											return TextConv.ToDoubles(srectValues);	} }
		internal double TextWidthD { get { double szd = 0.0;
										   double[] vd = FontWidths;
										   if(vd == null) return szd;
										   foreach(double d in vd) szd += CoordUtils.FromPdfScale(d) + Options.Kerning;
										   return szd * PdfTextSize / 1000.0; } }
		//
		internal int DrawnChars { get { return mDrawnChars; } }
		internal int DrawnLines { get { return mDrawnLines; } }
		internal IGRect DrawnArea { get { return mDrawnArea; } }



		//---
		// set up the text
		//
		private void SetLanguage(){
			// A charset that needs Unicode or any non-zero code page switches the font language to
			// Unicode; only a code page also re-decodes the text.
			if(Canvas.CharSetRequiresUnicode(Options.TextCharset) || Options.CodePage != 0 ){
				Options.Language = "Unicode";
				if(Options.CodePage != 0) {
					// Each char is truncated to its low byte, so this treats the string as one
					// byte per char; chars above 255 lose their high byte.
					byte[] bytes = MCBSToByte(mText);
					Encoding enc = Encoding.GetEncoding(Options.CodePage);
					
					mText = enc.GetString(bytes);
				}
			}
		}
		private void SetFont(){
			if(AddFont()){
				string fontname = Canvas.Doc.GetInfo(FontId, "Name");
				XFont[] f = XFont.FindByName(fontname);
				if(f.Length < 1) {
					throw IGException.Create("Could not get font");
				}
				mFont = f[0];
			} else {
				throw IGException.Create("Could not add font");
			}
		}
		private bool AddFont(){
			FontId = Canvas.AddFont(Options.TextFont, Options.Language);
			if(FontId > 0) return true;
			return false;
		}
		private byte[] MCBSToByte(string s){
			byte[] bf = new byte[s.Length];
			int i = 0;
			foreach(char c in s)
			{
				bf[i++] = (byte)c;
			}
			return bf;
		}
		//
		//
		// Drawing text
		//
		internal IGRect Draw(){
			// works including DrawOptions.ResizeType.ResizeDefaultOrBigger (shouldn't be used for inner rects)
			if(Options.ResizeCanvas == DrawOptions.ResizeType.ResizeDefault) {
				// A plain default resize is widened so the canvas may also grow to fit the drawn
				// text.
				Options.ResizeCanvas = DrawOptions.ResizeType.ResizeDefaultOrBigger;
			}
			//
			Canvas.Doc.Font = FontId;
			Canvas.Doc.TextStyle.Size = PdfTextSize;
			Canvas.Doc.Color.SetColor(Options.TextColor.mColor);
			Canvas.SetTextSize(Options.TextSize);
			Canvas.SetFontTextStyle(Options.TextStyle);
			//
			// get the correct rect in image (iguana) coords 
			IGRect rect = Options.GetRect(Canvas.GetSize());
			// A zero-height rect would clip all text, so it is given one line height.
			if(rect.Height == 0) rect.Height = LineHeightD;
			Options.SetDocRect(Canvas, rect);
			// now in pdf coords
			//
			if(Options.Points.Count > 0) {
				// Any points at all select curve layout; in that case the rect is not used for
				// layout and is only returned as the drawn area.
				DrawShapedText(rect);
			} else {
				DrawNormalText();
			}
			//
			Options.ResizeTheCanvas(Canvas, DrawnArea);
			//
			return DrawnArea;
		}
		//
		private void DrawNormalText(){
			// draw in doc coords (DrawnArea is in image i.e. pdf image coords)
			Canvas.Doc.TextStyle.CharSpacing = TextKerning;
			Canvas.Doc.VPos = Options.TextVAlign;
			Canvas.Doc.HPos = Options.TextHAlign;
			int id = Canvas.Doc.AddText(Text);
			if(id <= 0) {
				throw IGException.Create(string.Format("Could not draw text: {0}", Text));
			}
			mDrawnArea = CoordUtils.FromPdf(new IGRect(Canvas.Doc.GetInfo(id, "Rect")));
			// make text line height = actual FontLineHeight plus a bit of leading all round
            double dxmin = Math.Min(LeadingW, DrawnArea.Left);
            // The leading is capped at the distance to the left or top edge, so the area never
            // moves to negative coordinates; the full leading is still added on the right and
            // bottom.
            double dymin = Math.Min(LeadingH, DrawnArea.Top);
			DrawnArea.Move(-dxmin, -dymin);
			DrawnArea.Width += dxmin + LeadingW;
			DrawnArea.Height += dymin + LeadingH;
			//
			mDrawnChars = TextConv.ToInt(Canvas.Doc.GetInfo(id, "Characters"));
			mDrawnLines = TextConv.ToInt(Canvas.Doc.GetInfo(id, "Lines"));
			mTextIds.Add(id);
		}
		//
		private	void DrawShapedText(IGRect inRect){
			AlignmentType align = AlignmentType.Left;
			// Only an exact 0.5 counts as centred; anything above it is right-aligned and anything
			// below it is left-aligned.
			if(Options.TextHAlign == 0.5) align = AlignmentType.Middle;
			else if(Options.TextHAlign > 0.5) align = AlignmentType.Right;
			//
			if(align == AlignmentType.Left){
				DrawShapedText(DirectionType.LeftToRight, 0, 0);
			}else if(align == AlignmentType.Right){
				// Right alignment walks backwards from the last curve point with the last
				// character.
				DrawShapedText(DirectionType.RightToLeft, Options.Points.Count - 1, Text.Length - 1);
			}else if(align == AlignmentType.Middle){
				int mipidx = GetCurveMidpoint();
				int txidx = GetTextMidpoint();
				DrawShapedText(DirectionType.LeftToRight, mipidx, txidx);
				// Centred text is drawn outward from the middle in two passes: the second half
				// goes forward from the midpoints, and the first half goes backward from the
				// indices just before them.
				DrawShapedText(DirectionType.RightToLeft, mipidx-1, txidx-1);
			}
			//
			mDrawnArea = inRect;
		}
		//
		private enum AlignmentType {Left, Middle, Right}
		private	enum DirectionType {LeftToRight, RightToLeft}
		//
		private	void DrawShapedText(DirectionType direction, int pointIdx, int textIdx){
			// An out-of-range text index draws nothing, which covers empty text and a midpoint of
			// 0 in the backward pass.
			if(textIdx < 0 || textIdx >= Text.Length){
				return;
			}
			if(pointIdx < 0){
				pointIdx = 0;
			}
			if(pointIdx >= Options.Points.Count){
				pointIdx = Options.Points.Count-1;
			}
			//
			IGPoint startPoint = new IGPoint(Options.Points[pointIdx]);
			IGPoint endPoint = new IGPoint(Options.Points[pointIdx]);
			while(true){
				// find end of char
                pointIdx = GetCharPos(direction, WidthsD[textIdx] + 1, startPoint, pointIdx, out endPoint);
				if(direction == DirectionType.LeftToRight){
					if(pointIdx >= Options.Points.Count){
						return;
					}
				}else{
					// Running off either end of the curve ends the pass silently, so long text is
					// truncated.
					if(pointIdx < 0){
						return;
					}
				}
				//
				// draw the char
				DrawChar(direction, startPoint, endPoint, textIdx);
				//
				// update for next char
				if(direction == DirectionType.LeftToRight){
					if((++textIdx) >= Text.Length){
						return;
					}
				}else{
					if((--textIdx) < 0){
						return;
					}
				}
				//
				// find start of next char
				if(TextKerning != 0.0){
					pointIdx = GetCharPos(direction, TextKerning, endPoint, pointIdx, out startPoint);
					// Only the forward bound is checked here; going backward, a negative index is
					// caught by the next GetCharPos check.
					if(pointIdx >= Options.Points.Count){
						return;
					}
				}else{
					startPoint.X = endPoint.X;
					startPoint.Y = endPoint.Y;
				}
				//
			}
		}
		//
		private	int GetCurveMidpoint(){
			double len = 0;
			double to = CurveLength * 0.5;
			for(int i=1; i<Options.Points.Count; i++){
				len += Options.Points[i-1].Distance(Options.Points[i]);
				if(len >= to){
					return i;
				}
			}
			// Returns 0 when the curve has fewer than two points or zero length.
			return 0;
		}
		//
		private	int GetTextMidpoint(){
			double[] charwidths = FontWidths;
			if(charwidths != null){
				double midpoint = 0;
				int idx;
				// Widths are assumed to have one entry per character of Text.
				for(idx=0; idx<Text.Length; idx++) midpoint += CoordUtils.FromPdfScale(charwidths[idx]) + Options.Kerning;
				midpoint /= 2.0;
				double curpos = 0;
				for(idx=0; idx<Text.Length; idx++){
					curpos += CoordUtils.FromPdfScale(charwidths[idx]) + Options.Kerning;
					if(curpos >= midpoint){
						return idx;
					}
				}
			}
			return 0;
		}
		//
		// this character drawing routine requires that all lines be horizontal (well
		// not vertical) i.e. need to divide the curve into lines that are all horizonal.
		// The character is drawn in this box rotated around its upper left and sheared
		// at right angles each way (or something). The box is left negative when drawing
		// right to left.
		// the next box must start where one character ends and the next begins, our
		// divisions of the curve outline may not match this and since the shear follows
		// the direction of the old line not the new one, letters after this will be off
		// in one direction or the other. Also the kerning, if any, and the starts and ends
		// of the text must be taken into account.
		//
		private	int GetCharPos(DirectionType inDirection, double inWidth, IGPoint inPoint, int inPointIndex, out IGPoint outPoint){
			outPoint = new IGPoint(inPoint);
			double dist = 0;
			for(;; inPointIndex = (inDirection == DirectionType.LeftToRight) ? inPointIndex+1 : inPointIndex-1){
				if(inDirection == DirectionType.LeftToRight){
					if(inPointIndex >= Options.Points.Count) return inPointIndex;
				}else{
					if(inPointIndex < 0) return inPointIndex;
				}
				dist = inPoint.Distance(Options.Points[inPointIndex]);
				if(dist >= inWidth) break;
			}
			//
			IGPoint curPoint = new IGPoint(Options.Points[inPointIndex]); 	// keep index and point in sync
			// When the first point tested is inPoint itself and inWidth is 0, magnif becomes 0 and
			// outPoint stays on inPoint.
			double magnif = (dist != 0.0) ? inWidth / dist : 0.0;
			outPoint.X = inPoint.X + (curPoint.X - inPoint.X) * magnif;
			outPoint.Y = inPoint.Y + (curPoint.Y - inPoint.Y) * magnif;
			return inPointIndex;
		}
		//
		private	bool DrawChar(DirectionType inDirection, IGPoint p1, IGPoint p2, int index){
			double angle = 0;
			double xd = p2.X - p1.X;
			double yd = p2.Y - p1.Y;
			IGPoint ul = new IGPoint();
			// negative if xd < 0.01 && xd > -0.01 else problem with angles near 90
			if(xd < 0.01 && xd > -0.01){
				if(inDirection == DirectionType.LeftToRight){
					angle = (yd > 0.0)
						? (Math.PI*2 - Math.PI/2) // 90 + 180
						: (Math.PI/2); // 90
				}else{
					angle = (yd > 0.0)
						? (Math.PI/2) // 90
						: (Math.PI*2 - Math.PI/2);	// 90 + 180
				}
			}else{
				angle = Math.Atan(-yd / xd);
				// Atan only returns angles between -90 and 90 degrees, so segments running against
				// the drawing direction get 180 degrees added.
				if( (inDirection == DirectionType.LeftToRight && xd < 0.0) ||
					(inDirection == DirectionType.RightToLeft && xd > 0.0)
				){
					angle += Math.PI;	// add 180 degrees
				}
			}

			if(inDirection == DirectionType.LeftToRight){
				ul.X = p1.X;
				ul.Y = p1.Y;
			}else{
				ul.X = p2.X;
				ul.Y = p2.Y;
			}
			
			//glyph bounding box in canvas coords i.e. y up from 0 at lower right
			IGRect bbox = new IGRect(ul.X, ul.Y, WidthsD[index] + LeadingW, LineHeightD);
			// bbox in doc coords i.e. y up from 0 at upper left
			Canvas.Doc.Rect.String = CoordUtils.ToPdf(bbox).String;
			double pdfOffsetV = CoordUtils.ToPdfScale(VertOffset);
			Canvas.Doc.Transform.Translate(0, pdfOffsetV);
			// we are in doc coords, so negate angle to get same direction as CCW from horizontal
			Canvas.Doc.Transform.AngleUnit = WebAlvetor.ABCpdf8.XTransform.AngleUnitType.Radians;
			// The rotation is undone after AddText, in reverse order with the translate, so the
			// document transform is left as it was for the next character.
			Canvas.Doc.Transform.Rotate(angle, Canvas.Doc.Rect.Left, Canvas.Doc.Rect.Top);
			int id = Canvas.Doc.AddText(Text.Substring(index, 1));
			if(id > 0){
				mDrawnChars++;
				mTextIds.Add(id);
			}
			Canvas.Doc.Transform.Rotate(-angle, Canvas.Doc.Rect.Left, Canvas.Doc.Rect.Top);
			Canvas.Doc.Transform.AngleUnit = WebAlvetor.ABCpdf8.XTransform.AngleUnitType.Degrees;
			Canvas.Doc.Transform.Translate(0, -pdfOffsetV);
			return true;
		}
		private	double VertOffset { get {
		                             // Top-aligned text drops a full line, centred text drops by
		                             // the ascent, and bottom-aligned text uses only the Offset
		                             // percentage of line height.
		                             if(Options.TextVAlign < 0.5) return CoordUtils.FromPdfScale((Options.Offset/100.0 * FontLineHeight + FontLineHeight) * PdfTextSize / 1000.0);
		                             if(Options.TextVAlign == 0.5) return CoordUtils.FromPdfScale((Options.Offset/100.0 * FontLineHeight + FontAscent) * PdfTextSize / 1000.0);
		                             return CoordUtils.FromPdfScale((Options.Offset/100.0 * FontLineHeight) * PdfTextSize / 1000.0); } }
		//
		private	double CurveLength { get {	if(Options.Points != null){
											double len = 0.0;
											for(int i=1; i<Options.Points.Count; i++) {
												len += Options.Points[i-1].Distance(Options.Points[i]);
											}
											return len;
										}
										return(0.0); } }
		//
		internal	void Delete(){
			foreach(int id in mTextIds) {
				Canvas.Doc.Delete(id);
			}
			mTextIds.Clear();
		}
		//
		//
		internal Canvas Canvas { get { return mCanvas; } }
		internal DrawOptions Options {get { return mOptions; } }
		//
		internal double TextKerning {get {	// better to use font size than text size, kern is measured in 1000th of a unit "user space unit" i.e. points				
											return Options.Kerning * CoordUtils.FromPdfScale(PdfTextSize) / 1000.0; } }
		internal XFont Font { get { return mFont; } }
		internal int FontId { get { return mFontId; } set { mFontId = value; } }
		/// <summary>
		/// Converts points to pixels at 96 per 72, so 12 pt gives 16.
		/// </summary>
		internal double PdfTextSize { get { return Options.TextSize * 96.0 / 72.0; } }
	}
}
