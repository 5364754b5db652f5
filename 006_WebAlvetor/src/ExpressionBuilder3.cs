/*
 * Abstract base for builder nodes whose flags, argument array and condition array are readonly;
 * the convenience With methods each wrap one value in a one-element array and pass it to the
 * subclass's WithArgs or WithConditions, which return the resulting builder.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Atoms;

internal abstract class ExpressionBuilder3 {

	public readonly AtomFlag Flags;
	public readonly FlaggedBase[] Arguments;
	public readonly FlagBase[] Conditions;

	public abstract SpecVersion CreateRenderer();
	public abstract PdfObjectKind CreateLayout();
	public abstract ColorSpaceBase2 CreateStyle();
	public abstract AtomKind CreateFormat();
	/// <summary>
	/// StatePair is passed by reference, so an implementation can fill or clear the caller's pair
	/// in place.
	/// </summary>
	public abstract ExpressionBuilder3 Apply( DocumentContext p0, IndirectObject p1, Atom p2, Atom p3, List<ExpressionBuilder3> p4, ref ExpressionBuilder3.StatePair p5 );
	
	public abstract ExpressionBuilder3 WithArgs( FlaggedBase[] p0 );
	public abstract ExpressionBuilder3 WithConditions( FlagBase[] p0 );

	protected ExpressionBuilder3( AtomFlag a, FlaggedBase[] b, FlagBase[] e ){
		Flags =a; Arguments =b; Conditions =e;
	}
	static protected SpecVersion CreateDefaultStyle(){
		return ColorSpaceBase2.CreateMinValue();
	}
	public ExpressionBuilder3 WithIndex( int a){
		return WithArgs( new FlaggedBase[]{ new IntegerElement( a )});
	}
	public ExpressionBuilder3 WithCount( int a){
		return WithArgs( new FlaggedBase[]{ new IndexedNode( a )});
	}
	public ExpressionBuilder3 WithNamedString( int a, string b){
		return WithArgs( new FlaggedBase[]{ new NamedEntry( a, b )});
	}
	public ExpressionBuilder3 WithDouble( int a, double b){
		return WithArgs( new FlaggedBase[]{ new ScaledNumericNode( a, b )});
	}
	public ExpressionBuilder3 WithIntPair( int a, int b){
		return WithArgs( new FlaggedBase[]{ new IndexedAtom( a, b )});
	}
	public ExpressionBuilder3 WithSubquery( int a, ExpressionBuilder3 b, string e){
		return WithArgs( new FlaggedBase[]{ new LabeledNode( a, b, e )});
	}
	public ExpressionBuilder3 WithCondition( int a, DescriptorFlags b){
		return WithConditions( new FlagBase[]{ new NumberedNode( a, b )});
	}
	public ExpressionBuilder3 WithFlag( int a){
		// Same as the two-argument overload with false as the boolean.
		return WithConditions( new FlagBase[]{ new ModeOption( false, a )});
	}
	public ExpressionBuilder3 WithFlag( int a, bool b){
		return WithConditions( new FlagBase[]{ new ModeOption( b, a )});
	}

	/// <summary>
	/// A null first array returns the second array itself, not a copy; otherwise the result is a
	/// new array of a's items followed by b's, so [1, 2] and [3] give [1, 2, 3].
	/// </summary>
	public static T[] Concat<T>( T[] a, T[] b ){
		if( a == null ) return b; 
		T[] result =new T[ a.Length +b.Length ];
		Array.Copy( a, result, a.Length );Array.Copy( b, 0, result, a.Length, b.Length );
		return result;
	}
	[StructLayout(LayoutKind.Auto)]
	internal struct StatePair {
		public ColorSpaceBase2 Primary;
		public ColorSpaceBase2 Secondary;
		public void Clear(){
			Primary =null;
			Secondary =null;
		}
	}
}
