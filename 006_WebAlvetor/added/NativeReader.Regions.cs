using System;

// Restored for the build: the two readers NativeReader's callers use and the code no longer declares, ported from the
// older copy's reader of the same native message format (030 ABCpdf11 Internal/MessageReader.cs, whose ReadClipper/
// ReadPath/ReadSpan/ReadContent are field for field this struct's ReadShapeSet/ReadPath/ReadSpan/ReadMetrics):
// - ReadClip (CommandDispatcher, command 6 -> ChangeInfo.AddLink(RuleSet)) = ReadClipRegion: rectangular flag, Int16 point
//   count, that many type bytes inline, that many points inline (PointF), then the bounds as left, bottom, width, height;
//   RuleSet(isRectangular, types, points, bounds) has exactly ClipRegion's constructor shape.
// - Read (NativeTextRun.Layout's result -> PendingFontData) = ReadMarks: kind byte, Int32 count + points, Int32 count +
//   counts, bounds (left, bottom, width, height), even-odd flag, Int32 count + path type bytes; PendingFontData(kind,
//   points, counts, bounds, flag, types) has exactly Marks' constructor shape.
// The points travel as System.Drawing.PointF (the older reader's element type) and are handed on as the code's point values.
internal partial struct NativeReader {
	public RuleSet ReadClip(){
		bool isRectangular =ReadBool();
		int count =ReadShort();
		byte[] types =ReadBytesInline( count );
		System.Drawing.PointF[] points =ReadStructs<System.Drawing.PointF>( count );
		double left =ReadDouble();
		double bottom =ReadDouble();
		double width =ReadDouble();
		double height =ReadDouble();
		RuleSet.PointType[] entries =Array.ConvertAll( types, b => (RuleSet.PointType)b );
		dje_zETDZ9A22VWVZFL5RXPA4THX4JKTP83DS9RTP77FV4JQBE5Q_ejd[] rules =Array.ConvertAll( points, p => new dje_zETDZ9A22VWVZFL5RXPA4THX4JKTP83DS9RTP77FV4JQBE5Q_ejd( p.X, p.Y ));
		return new RuleSet( isRectangular, entries, rules, XRect2.FromSpan( left, bottom, width, height ));
	}
	public PendingFontData Read(){
		NativeTextRun.ColorSpace2 kind =(NativeTextRun.ColorSpace2)ReadByte();
		NativeGlyphHandle[] glyphs =null;
		int count =ReadIntValue();
		if( count > 0 ) glyphs =Array.ConvertAll( ReadStructs<System.Drawing.PointF>( count ), p => new NativeGlyphHandle( p.X, p.Y ));
		int[] indices =null;
		count =ReadIntValue();
		if( count > 0 ) indices =ReadInt32sInline( count );
		double left =ReadDouble();
		double bottom =ReadDouble();
		double width =ReadDouble();
		double height =ReadDouble();
		bool evenOdd =ReadBool();
		byte[] types =null;
		count =ReadIntValue();
		if( count > 0 ) types =ReadBytesInline( count );
		return new PendingFontData( kind, glyphs, indices, XRect2.FromSpan( left, bottom, width, height ), evenOdd, types );
	}
}
