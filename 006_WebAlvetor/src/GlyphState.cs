/*
 * Holds one set of glyph drawing state and supports value comparison, hashing and copying. Equals
 * checks all nine fields, and a null Transform or Outline matches only another null. GetHashCode
 * skips those two when they are null, so equal states hash alike. Both Initialize overloads reset
 * Font's scale and give new Transform and Outline objects and a single full color. They then set
 * Bounds from points or from a path and place Origin at the centre of its bounding rectangle.
 * Duplicate writes this state into another instance.
 */
using System;

internal sealed class GlyphState :ObjectCloner {
	public AffineMatrix2 Font ;
	public WrapModeCode Brush ;
	public ItemWeightSet Transform ;
	public TransferCoefficients Outline  ;
	public GeometryPath Bounds ;
	public ColorValue[] Glyphs ;
	public ColorValue Anchor ;
	public Point2D Origin ;
	public Point2D Advance ;

	public GlyphState() {}

	public override bool Equals(Object obj)
	{
		GlyphState op = obj as GlyphState;
		if (op == null) return false;
		if (!Font.Equals(op.Font)) return false;
		if (!Brush.Equals(op.Brush)) return false;
		if (Transform == null && op.Transform != null)return false;
		if (Transform != null && op.Transform == null)return false;
		if (Transform != null && op.Transform != null && !Transform.Equals(op.Transform))return false;
		if (Outline == null && op.Outline != null)return false;
		if (Outline != null && op.Outline == null)return false;
		if (Outline != null && op.Outline != null && !Outline.Equals(op.Outline))return false;
		if (!Bounds.Equals(op.Bounds)) return false;
		if (!ValueArrays.ArrayEquals(Glyphs,op.Glyphs)) return false;
		if (!Anchor.Equals(op.Anchor)) return false;
		if (!Origin.Equals(op.Origin)) return false;
		if (!Advance.Equals(op.Advance)) return false;
		return true;
	}

	public override int GetHashCode() {
		int hash = 0;
		HashCodeHelper.CombineHash(ref hash , Font.GetHashCode() );
		HashCodeHelper.CombineHash(ref hash , Brush.GetHashCode() );
		if (Transform != null)
		HashCodeHelper.CombineHash(ref hash , Transform.GetHashCode() );
		if (Outline != null)
		HashCodeHelper.CombineHash(ref hash , Outline.GetHashCode() );
		HashCodeHelper.CombineHash(ref hash , Bounds.GetHashCode() );
		HashCodeHelper.CombineHash(ref hash , Glyphs);
		HashCodeHelper.CombineHash(ref hash , Anchor.GetHashCode() );
		HashCodeHelper.CombineHash(ref hash , Origin.GetHashCode() );
		HashCodeHelper.CombineHash(ref hash , Advance.GetHashCode() );
		return hash;
	}
	
	/// <summary>
	/// Brush, Anchor and Advance are not touched here, so a reused state keeps their earlier
	/// values.
	/// </summary>
	public void Initialize<PointT>(IndexedView<PointT> points){
		Font.ResetScale();
		Transform = new ItemWeightSet();
		Outline = new TransferCoefficients();
		Bounds.InitializeFromPoints<PointT>(points);
		Glyphs = new ColorValue[] {ColorValue.CreateFull()};
		RectangleD rect = Bounds.GetBounds();
		// Centre of the bounds: X 10, Width 20, Y 0, Height 4 give Origin (20, 2).
		Origin.X = rect.X+rect.Width/2;
		Origin.Y = rect.Y+rect.Height/2;
	}
	
	/// <summary>
	/// Follows the same steps as the point-based overload, except that Bounds is copied from the
	/// given path.
	/// </summary>
	public void Initialize(ref GeometryPath path){
		Font.ResetScale();
		Transform = new ItemWeightSet();
		Outline = new TransferCoefficients();
		Bounds.CopyFrom(ref path );
		Glyphs = new ColorValue[] {ColorValue.CreateFull()};
		RectangleD rect = Bounds.GetBounds();
		Origin.X = rect.X+rect.Width/2;
		Origin.Y = rect.Y+rect.Height/2;
	}
	
	/// <summary>
	/// Transform, Outline and Glyphs are copied so they are not shared with this instance, while
	/// the rest are copied by assignment. The copy is written into the given state.
	/// </summary>
	public void Duplicate(GlyphState copy){
		copy.Font = Font;
		copy.Brush = Brush;
		copy.Transform = (Transform != null)?Transform.Copy():null;
		copy.Outline = (Outline != null)? Outline.Copy(): null;
		copy.Bounds = Bounds;
		copy.Glyphs = (Glyphs != null)? (ColorValue[])Glyphs.Clone() : null ;
		copy.Anchor = Anchor;
		copy.Origin = Origin;
		copy.Advance = Advance;
	} 
}
