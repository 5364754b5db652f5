using System;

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
