using System;
using System.Runtime.InteropServices;

internal sealed class LayerState : ObjectCloner {
	public AffineMatrix2 Geometry;
	public cfo Transform;
	public PairedArrays Style;
	public DoubleArrayPair Metadata;
	public ClipWriter Bounds;
	public ColorValue3[] Items;
	public ColorValue3 Owner;
	public PointD2 Center;
	public PointD2 Size;
	public LayerState() {
	}
	public override bool Equals(object obj) {
		var other=obj as LayerState;
		if (other==null) return false;
		if (!Geometry.Equals(other.Geometry)) return false;
		if (!Transform.Equals(other.Transform)) return false;
		// Style and Metadata may be null. A null and a non-null are unequal, while two nulls are
		// equal.
		if ((Style!=null && other.Style==null) || (Style==null && other.Style!=null)) return false;
		if (Style!=null && other.Style!=null && !Style.Equals(other.Style)) return false;
		if ((Metadata!=null && other.Metadata==null) || (Metadata==null && other.Metadata!=null)) return false;
		if (Metadata!=null && other.Metadata!=null && !Metadata.Equals(other.Metadata)) return false;
		if (!Bounds.Equals(other.Bounds)) return false;
		if (!ArrayEquality.ArraysEqual(Items,other.Items)) return false;
		if (!Owner.Equals(other.Owner)) return false;
		if (!Center.Equals(other.Center)) return false;
		if (!Size.Equals(other.Size)) return false;
		return true;
	}
	public override int GetHashCode() {
		var hash=0;
		HashCombiner.aisa(ref hash,this.Geometry.GetHashCode());
		HashCombiner.aisa(ref hash,this.Transform.GetHashCode());
		// A null Style or Metadata adds nothing to the hash, in line with Equals treating two
		// nulls as equal.
		if (Style!=null) HashCombiner.aisa(ref hash,Style.GetHashCode());
		if (Metadata!=null) HashCombiner.aisa(ref hash,Metadata.GetHashCode());
		HashCombiner.aisa(ref hash,Bounds.GetHashCode());
		// Items is passed as the array itself, not as its GetHashCode.
		HashCombiner.aisa(ref hash,Items);
		HashCombiner.aisa(ref hash,Owner.GetHashCode());
		HashCombiner.aisa(ref hash,Center.GetHashCode());
		HashCombiner.aisa(ref hash,Size.GetHashCode());
		return hash;
	}
	public void Initialize<PointT>(PointFList<PointT> points) {
		Geometry.aitl();
		Style=new PairedArrays();
		Metadata=new DoubleArrayPair();
		Bounds.whe<PointT>(points);
		// Starts with a single white item.
		Items=new ColorValue3[]{ColorValue3.White()};
		var rect=Bounds.whl();
		// Center is the midpoint of the bounds. For example, X 10 with width 20 gives 20.
		Center.agai=rect.X+rect.Width/2.0;
		Center.Y=rect.Y+rect.Height/2.0;
	}
	public void Initialize([In] ref ClipWriter clip) {
		Geometry.aitl();
		Style=new PairedArrays();
		Metadata=new DoubleArrayPair();
		Bounds.whe(ref clip);
		Items=new ColorValue3[]{ColorValue3.White()};
		var rect=Bounds.whl();
		Center.agai=rect.X+rect.Width/2.0;
		Center.Y=rect.Y+rect.Height/2.0;
	}
	public void Duplicate(LayerState target) {
		var copy=target;
		copy.Geometry=Geometry;
		copy.Transform=Transform;
		// Items is cloned shallowly. Style and Metadata go through their own calls, and value-type
		// fields are copied by assignment.
		copy.Style=Style!=null ? Style.abfn() : null;
		copy.Metadata=Metadata!=null ? Metadata.sye() : null;
		copy.Bounds=Bounds;
		copy.Items=Items!=null ? (ColorValue3[])Items.Clone() : null;
		copy.Owner=Owner;
		copy.Center=Center;
		copy.Size=Size;
	}
}
