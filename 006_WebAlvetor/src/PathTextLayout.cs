/*
 * Lays a string out through a Canvas document, either as one text object or character by character
 * along the polyline held in the ImageRenderOptions points. The constructor first re-decodes the
 * text for a code page when one is set, then registers the font; that order matters because
 * PrepareText can set the language that AddFont passes to the canvas. Draw pushes font, size and
 * colour into the document and sizes a box. It then runs LayoutLine or LayoutOnPath, and records
 * bounds, counts and the ids of the added objects. Metrics come back as strings from Doc.GetInfo
 * in per-1000 font units and are scaled by the text size converted to pixels. ClearGlyphs deletes
 * every recorded object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using WebAlvetor.ImageGlue6;

internal sealed partial class PathTextLayout
{
	[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
	private string text;
	[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
	private Canvas canvas;
	[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
	private ImageRenderOptions layout;
	[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
	private int fontId;
	[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
	private InstalledFont font;
	[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
	private BoundingBox bounds;
	[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
	private int lineCount;
	[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
	private int glyphCount;
	[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
	private List<int> glyphIds = new List<int>();
	internal PathTextLayout( string text, Canvas canvas, ImageRenderOptions layout ) {
		this.text = text;
		this.canvas = canvas;
		this.layout = layout;
		PrepareText();
		LoadFont();
	}
	public string GetText() {
		return text;
	}
	internal double GetAscent() {
		return ValueParser2.ParseDouble( GetCanvas().Doc.GetInfo( GetFontId(), ManifestStrings.ResolveString( -42065447 ) ) );
	}
	internal double GetDescent() {
		// Negates the parsed value before GetLineHeight adds it to the ascent.
		return ValueParser2.ParseDouble( GetCanvas().Doc.GetInfo( GetFontId(), ManifestStrings.ResolveString( -42024757 ) ) ) * -1.0;
	}
	internal double GetTextWidth() {
		// Despite its name, this returns the line height scaled to pixels. For example, ascent 900
		// and descent 200 at text size 12 (16 scaled) give 1100 × 16 / 1000 = 17.6 before
		// IdentityReverse. Draw and PlaceGlyph use it as a box height.
		return CoordinateTransform.IdentityReverse( GetLineHeight() * GetScaledFontSize() / 1000.0 );
	}
	internal double GetLineHeight() {
		return GetAscent() + GetDescent();
	}
	internal double[] GetGlyphWidths() {
		// A fresh array from the document on every call, so converting it in place does not alter
		// any shared data. A null result is passed through unchanged.
		double[] widths = GetRawGlyphWidths();
		if ( widths != null ) {
			for ( int i = 0; i < widths.Length; i++ ) {
				widths[ i ] = CoordinateTransform.IdentityReverse( widths[ i ] * GetScaledFontSize() / 1000.0 );
			}
		}
		return widths;
	}
	internal double[] GetRawGlyphWidths() {
		// Queries per-character widths for the whole text in per-1000 units. The result can be
		// null, and callers check for that.
		return ValueParser2.ParseDoubles( GetCanvas().Doc.GetInfo( GetFontId(), string.Format( NumberFormatInfo.InvariantInfo, ManifestStrings.ResolveString( -42188466 ), GetText() ) ) );
	}
	internal double MeasureWidth() {
		double total = 0.0;
		double[] widths = GetRawGlyphWidths();
		if ( widths == null )
			return total;
		foreach ( double d in widths ) {
			// Adds the horizontal spacing per character in raw units, then scales the whole sum
			// once. For example, widths 500 and 600 with zero spacing at size 12 give 1100 × 16 /
			// 1000 = 17.6.
			total += CoordinateTransform.IdentityReverse( d ) + GetTextState().GetHTextSpacing();
		}
		return total * GetScaledFontSize() / 1000.0;
	}
	internal int GetGlyphCount() {
		return glyphCount;
	}
	internal int GetLineCount() {
		return lineCount;
	}
	internal BoundingBox GetBounds() {
		return bounds;
	}
	private void PrepareText() {
		// A non-zero layer index is used as a code page number.
		if ( Canvas.CharSetRequiresUnicode( GetTextState().GetOutputFormat() ) || GetTextState().GetLayerIndex() != 0 ) {
			GetTextState().SetLanguage( ManifestStrings.ResolveString( -42394859 ) );
			if ( GetTextState().GetLayerIndex() != 0 ) {
				// Each char becomes its low byte, so chars above 0xFF keep only their low 8 bits.
				// The bytes are then decoded again with the code page encoding.
				byte[] bytes = ToAnsiBytes( text );
				// If the provider has no encoding for the code page, Encoding.GetEncoding is
				// tried, and it throws when the code page is unknown.
				Encoding encoding = CodePagesEncodingProvider.Instance.GetEncoding( GetTextState().GetLayerIndex() ) ?? Encoding.GetEncoding( GetTextState().GetLayerIndex() );
				text = encoding.GetString( bytes );
			}
		}
	}
	private void LoadFont() {
		// A font id of zero or less means the canvas rejected the font, which throws. A name that
		// matches no installed font also throws. When several fonts match, the first is used.
		if ( AddFont() ) {
			InstalledFont[] fonts = InstalledFont.FindByName( GetCanvas().Doc.GetInfo( GetFontId(), ManifestStrings.ResolveString( -42008641 ) ) );
			if ( fonts.Length >= 1 ) {
				font = fonts[ 0 ];
				return;
			}
			throw IGException.Create( ManifestStrings.ResolveString( -42340682 ) );
		}
		throw IGException.Create( ManifestStrings.ResolveString( -42340708 ) );
	}
	private bool AddFont() {
		SetFontId( GetCanvas().AddFont( GetTextState().GetTextFont(), GetTextState().GetLanguage() ) );
		return GetFontId() > 0;
	}
	private byte[] ToAnsiBytes( string ascii_in ) {
		byte[] ascii_out = new byte[ ascii_in.Length ];
		int i = 0;
		foreach ( char c in ascii_in ) {
			ascii_out[ i++ ] = (byte)c;
		}
		return ascii_out;
	}
	internal BoundingBox Draw() {
		// A size mode of None is promoted to Auto before layout, so ApplySize at the end always
		// sees an active mode.
		if ( GetTextState().GetSizeMode() == ImageRenderOptions.SizeMode.None ) {
			GetTextState().SetSizeMode( ImageRenderOptions.SizeMode.Auto );
		}
		GetCanvas().Doc.CurrentFontId = GetFontId();
		GetCanvas().Doc.TextStyle.Size = GetScaledFontSize();
		GetCanvas().Doc.DrawColor.CopyFrom( GetTextState().GetTextColor().mColor );
		GetCanvas().SetTextSize( GetTextState().GetTextSize() );
		GetCanvas().SetFontTextStyle( GetTextState().GetTextStyle() );
		BoundingBox box = GetTextState().ComputeBoundsFromPoint( GetCanvas().GetSize() );
		// A box with no height gets one scaled line height.
		if ( box.GetHeight() == 0.0 ) {
			box.SetHeight( GetTextWidth() );
		}
		GetTextState().ApplyToCanvas( GetCanvas(), box );
		// Any points switch to path layout. In that case bounds become the computed box rather
		// than the measured text.
		if ( GetTextState().GetPoints().Count > 0 ) {
			LayoutOnPath( box );
		}
		else {
			LayoutLine();
		}
		GetTextState().ApplySize( GetCanvas(), GetBounds() );
		return GetBounds();
	}
	private void LayoutLine() {
		GetCanvas().Doc.TextStyle.CharacterSpacing = GetSpacing();
		GetCanvas().Doc.TextStyle.VerticalPositioning = GetTextState().GetVTextOffset();
		GetCanvas().Doc.TextStyle.HorizontalPositioning = GetTextState().GetHTextOffset();
		// The document returns an id of zero or less when it cannot add the text, and that throws
		// with the text in the message.
		int id = GetCanvas().Doc.AddText( GetText() );
		if ( id <= 0 ) {
			throw IGException.Create( string.Format( ManifestStrings.ResolveString( -42340614 ), GetText() ) );
		}
		bounds = CoordinateTransform.ApplyTransform( new BoundingBox( GetCanvas().Doc.GetInfo( id, ManifestStrings.ResolveString( -42059854 ) ) ) );
		// Pads the measured box. Left is capped at 4 and top at 2, the box is shifted back by
		// those amounts, and it is widened by left + 4 and heightened by top + 2. For example, a
		// left edge at 10 gives a shift of 4 and a width increase of 8, while a left edge at 1
		// gives a shift of 1 and an increase of 5.
		double left = Math.Min( 4.0, GetBounds().GetLeft() );
		double top = Math.Min( 2.0, GetBounds().GetTop() );
		GetBounds().Offset( -left, -top );
		BoundingBox grown = GetBounds();
		grown.SetWidth( grown.GetWidth() + ( left + 4.0 ) );
		grown = GetBounds();
		grown.SetHeight( grown.GetHeight() + ( top + 2.0 ) );
		// Overwrites the counts from the document's figures for the single text object.
		glyphCount = ValueParser2.ParseInt( GetCanvas().Doc.GetInfo( id, ManifestStrings.ResolveString( -42300864 ) ) );
		lineCount = ValueParser2.ParseInt( GetCanvas().Doc.GetInfo( id, ManifestStrings.ResolveString( -42340667 ) ) );
		glyphIds.Add( id );
	}
	private void LayoutOnPath( BoundingBox box ) {
		TextAnchor anchor = TextAnchor.Start;
		// An offset of exactly 0.5 centres the text, a larger offset ends it at the last point,
		// and a smaller one starts it at the first point.
		if ( GetTextState().GetHTextOffset() == 0.5 ) {
			anchor = TextAnchor.Middle;
		}
		else if ( GetTextState().GetHTextOffset() > 0.5 ) {
			anchor = TextAnchor.End;
		}
		if ( anchor == TextAnchor.Start ) {
			LayoutRun( TextDirection.Forward, 0, 0 );
		}
		else if ( anchor == TextAnchor.End ) {
			LayoutRun( TextDirection.Backward, GetTextState().GetPoints().Count - 1, GetText().Length - 1 );
		}
		else if ( anchor == TextAnchor.Middle ) {
			// Centred text is laid out in two runs. From the middle point, the middle character
			// and the characters after it run forward. The earlier characters run backward from
			// the point and character just before the middle ones.
			int point = FindMiddlePoint();
			int index = FindMiddleChar();
			LayoutRun( TextDirection.Forward, point, index );
			LayoutRun( TextDirection.Backward, point - 1, index - 1 );
		}
		bounds = box;
	}
	private void LayoutRun( TextDirection direction, int point, int index ) {
		// An index outside the text ends the run at once. This covers empty text and a backward
		// run whose middle character is the first one.
		if ( index < 0 || index >= GetText().Length ) {
			return;
		}
		if ( point < 0 ) {
			point = 0;
		}
		if ( point >= GetTextState().GetPoints().Count ) {
			point = GetTextState().GetPoints().Count - 1;
		}
		Vector2 start = new Vector2( GetTextState().GetPoints()[ point ] );
		Vector2 end = new Vector2( GetTextState().GetPoints()[ point ] );
		while ( true ) {
			// Each character needs its width plus 1 of path distance. An index past either end of
			// the points list means the path ran out, and the rest of the characters are dropped.
			point = Advance( direction, GetGlyphWidths()[ index ] + 1.0, start, point, out end );
			if ( direction == TextDirection.Forward ) {
				if ( point >= GetTextState().GetPoints().Count ) {
					return;
				}
			}
			else if ( point < 0 ) {
				return;
			}
			PlaceGlyph( direction, start, end, index );
			if ( direction == TextDirection.Forward ) {
				if ( ++index >= GetText().Length ) {
					return;
				}
			}
			else if ( --index < 0 ) {
				return;
			}
			// With non-zero spacing, the next character starts one spacing step further along.
			// Without spacing, it starts where the last one ended.
			if ( GetSpacing() != 0.0 ) {
				point = Advance( direction, GetSpacing(), end, point, out start );
				if ( point >= 0 && point < GetTextState().GetPoints().Count ) {
					continue;
				}
				return;
			}
			start.SetX( end.GetX() );
			start.SetY( end.GetY() );
		}
	}
	private int FindMiddlePoint() {
		double length = 0.0;
		// Returns the first index at which the cumulative length reaches half the total. For
		// example, points at 0, 10 and 30 along a line give a half of 15, and the result is index
		// 2. With fewer than two points, the result is 0.
		double half = GetPathLength() * 0.5;
		for ( int i = 1; i < GetTextState().GetPoints().Count; i++ ) {
			length += GetTextState().GetPoints()[ i - 1 ].DistanceTo( GetTextState().GetPoints()[ i ] );
			if ( length >= half ) {
				return i;
			}
		}
		return 0;
	}
	private int FindMiddleChar() {
		double[] widths = GetRawGlyphWidths();
		if ( widths != null ) {
			// Uses raw widths plus spacing, the same measure as MeasureWidth. For example, three
			// widths of 500 with no spacing give a half of 750, which is reached at index 1.
			double half = 0.0;
			for ( int i = 0; i < GetText().Length; i++ ) {
				half += CoordinateTransform.IdentityReverse( widths[ i ] ) + GetTextState().GetHTextSpacing();
			}
			half /= 2.0;
			double total = 0.0;
			for ( int i = 0; i < GetText().Length; i++ ) {
				total += CoordinateTransform.IdentityReverse( widths[ i ] ) + GetTextState().GetHTextSpacing();
				if ( total >= half ) {
					return i;
				}
			}
		}
		return 0;
	}
	/// <summary>
	/// Walks the points from point until one lies at least distance away in a straight line from
	/// `from`, not along the path. It then places `to` on the line toward that point. For example,
	/// from (0,0) with distance 10 toward (0,20), the ratio is 0.5 and `to` is (0,10). The returned
	/// index is out of range when the path ends first.
	/// </summary>
	private int Advance( TextDirection direction, double distance, Vector2 from, int point, out Vector2 to ) {
		to = new Vector2( from );
		double reached = 0.0;
		while ( true ) {
			reached = from.DistanceTo( GetTextState().GetPoints()[ point ] );
			if ( reached >= distance ) {
				break;
			}
			if ( direction == TextDirection.Forward ) {
				if ( ++point >= GetTextState().GetPoints().Count ) {
					return point;
				}
			}
			else if ( --point < 0 ) {
				return point;
			}
		}
		Vector2 target = new Vector2( GetTextState().GetPoints()[ point ] );
		double ratio = reached != 0.0 ? distance / reached : 0.0;
		to.SetX( from.GetX() + ( target.GetX() - from.GetX() ) * ratio );
		to.SetY( from.GetY() + ( target.GetY() - from.GetY() ) * ratio );
		return point;
	}
	private bool PlaceGlyph( TextDirection direction, Vector2 from, Vector2 to, int index ) {
		double angle = 0.0;
		double dx = to.GetX() - from.GetX();
		double dy = to.GetY() - from.GetY();
		Vector2 origin = new Vector2();
		// A near-vertical step, with |dx| under 0.01, gets π/2 or 3π/2 directly, which avoids
		// dividing by a tiny dx.
		if ( dx < 0.01 && dx > -0.01 ) {
			if ( direction == TextDirection.Forward ) {
				angle = dy > 0.0 ? Math.PI * 1.5 : Math.PI / 2;
			}
			else {
				angle = dy > 0.0 ? Math.PI / 2 : Math.PI * 1.5;
			}
		}
		else {
			// Atan only covers half a turn, so steps that go against the run direction add π. For
			// example, a forward step with dx = -10 and dy = 0 gives π.
			angle = Math.Atan( -dy / dx );
			if ( ( direction == TextDirection.Forward && dx < 0.0 ) || ( direction == TextDirection.Backward && dx > 0.0 ) ) {
				angle += Math.PI;
			}
		}
		// A forward run draws from the segment's start. A backward run walks right to left, so it
		// draws from the segment's end instead.
		if ( direction == TextDirection.Forward ) {
			origin.SetX( from.GetX() );
			origin.SetY( from.GetY() );
		}
		else {
			origin.SetX( to.GetX() );
			origin.SetY( to.GetY() );
		}
		BoundingBox box = new BoundingBox( origin.GetX(), origin.GetY(), GetGlyphWidths()[ index ] + 4.0, GetTextWidth() );
		GetCanvas().Doc.DrawRectangle.Text = CoordinateTransform.ApplyTransform( box ).GetString();
		double offset = CoordinateTransform.Identity( GetBaselineOffset() );
		// The shift, rotation and unit change are undone in reverse order after AddText, which
		// leaves the document transform as it was before this character. Angle units end as
		// Degrees.
		GetCanvas().Doc.Transform.Translate( 0.0, offset );
		GetCanvas().Doc.Transform.Units = AffineTransform.AngleUnit.Radians;
		GetCanvas().Doc.Transform.Rotate( angle, GetCanvas().Doc.DrawRectangle.Left, GetCanvas().Doc.DrawRectangle.Bottom );
		int id = GetCanvas().Doc.AddText( GetText().Substring( index, 1 ) );
		if ( id > 0 ) {
			glyphCount++;
			glyphIds.Add( id );
		}
		GetCanvas().Doc.Transform.Rotate( -angle, GetCanvas().Doc.DrawRectangle.Left, GetCanvas().Doc.DrawRectangle.Bottom );
		GetCanvas().Doc.Transform.Units = AffineTransform.AngleUnit.Degrees;
		GetCanvas().Doc.Transform.Translate( 0.0, -offset );
		return true;
	}
	private double GetBaselineOffset() {
		// Below 0.5, the baseline drops by a full line height, at 0.5 by the ascent, and above 0.5
		// by no extra amount. Each case adds VTextSpacing as a percent of the line height. For
		// example, 10 percent of a 1100 line height at size 12 gives (110 + 1100) × 16 / 1000 =
		// 19.36 below 0.5.
		if ( GetTextState().GetVTextOffset() < 0.5 ) {
			return CoordinateTransform.IdentityReverse( ( GetTextState().GetVTextSpacing() / 100.0 * GetLineHeight() + GetLineHeight() ) * GetScaledFontSize() / 1000.0 );
		}
		if ( GetTextState().GetVTextOffset() == 0.5 ) {
			return CoordinateTransform.IdentityReverse( ( GetTextState().GetVTextSpacing() / 100.0 * GetLineHeight() + GetAscent() ) * GetScaledFontSize() / 1000.0 );
		}
		return CoordinateTransform.IdentityReverse( GetTextState().GetVTextSpacing() / 100.0 * GetLineHeight() * GetScaledFontSize() / 1000.0 );
	}
	private double GetPathLength() {
		// Null points give a length of zero. The length is the sum of the straight segments
		// between consecutive points.
		if ( GetTextState().GetPoints() != null ) {
			double length = 0.0;
			for ( int i = 1; i < GetTextState().GetPoints().Count; i++ ) {
				length += GetTextState().GetPoints()[ i - 1 ].DistanceTo( GetTextState().GetPoints()[ i ] );
			}
			return length;
		}
		return 0.0;
	}
	internal void ClearGlyphs() {
		foreach ( int id in glyphIds ) {
			// Deletes every recorded object, then empties the list so a second call deletes
			// nothing again.
			GetCanvas().Doc.Delete( id );
		}
		glyphIds.Clear();
	}
	internal Canvas GetCanvas() {
		return canvas;
	}
	internal ImageRenderOptions GetTextState() {
		return layout;
	}
	internal double GetSpacing() {
		// Horizontal spacing is per 1000 of the scaled size. For example, 50 at text size 12 gives
		// 50 × IdentityReverse(16) / 1000.
		return GetTextState().GetHTextSpacing() * CoordinateTransform.IdentityReverse( GetScaledFontSize() ) / 1000.0;
	}
	internal InstalledFont GetFont() {
		return font;
	}
	internal int GetFontId() {
		return fontId;
	}
	internal void SetFontId( int id ) {
		fontId = id;
	}
	internal double GetScaledFontSize() {
		// Converts points to pixels at 96 per 72, so a size of 12 becomes 16.
		return GetTextState().GetTextSize() * 96.0 / 72.0;
	}
}
