/*
 * Wraps a list atom as an array of doubles and converts it to and from a ChildItem's number list.
 * GetVector creates the array element on first use from this element's atom and context and marks
 * it as Numbers. SetVector, ToValueList and LoadFromValueList all go through that one instance.
 * Construction fails unless the atom is an AtomList.
 */
using System;

using WebAlvetor.IG.Atoms;

internal sealed class VectorElement : WebAlvetor.IG.Elements.Element
{
	[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
	private WebAlvetor.IG.Elements.AtomicArrayElement<double> vector;

	public VectorElement()
	{
	}

	public VectorElement( Atom a, ParseContext b )
		: this()
	{
		if( !IsCompatible( a, b ) ) { throw new ArgumentException( StringTable.Get( 1990498551 ) ); }
	}

	public VectorElement( ParseContext a )
		: this()
	{
		if( !IsCompatible( a ) ) { throw new ArgumentException( StringTable.Get( 1990500139 ) ); }
	}

	public VectorElement( WebAlvetor.IG.Elements.Element a, InitMode b = InitMode.Default )
		: this()
	{
		if( b == InitMode.Enable )
		{
			SetImplicit( true );
		}
		if( b == InitMode.Disable )
		{
			SetImplicit( false );
		}
		InitializeFrom( a.GetContext() );
	}

	protected override void InitializeFrom( ParseContext a )
	{
		// Checks a new empty AtomList against the context. The boolean result is ignored, so
		// initialization never throws here.
		IsCompatible( new AtomList(), a );
	}

	public override bool IsCompatible( Atom a, ParseContext b )
	{
		// Both the base checks and an AtomList atom are required, so a dictionary atom fails.
		return base.IsCompatible( a, b ) && GetAtom() is AtomList;
	}

	public System.Collections.Generic.IList<double> GetVector()
	{
		// The array element is built only once, and later calls return the same instance.
		if( this.vector == null )
		{
			this.vector = new WebAlvetor.IG.Elements.AtomicArrayElement<double>( this.GetAtom(), this.GetContext() );
			if( this.vector != null )
			{
				this.vector.SetAtomicType( WebAlvetor.IG.Elements.AtomicTypes.Numbers );
			}
		}
		return this.vector;
	}

	public void SetVector( System.Collections.Generic.IList<double> a )
	{
		// Makes sure the array exists before its contents are replaced.
		if( this.vector == null )
		{
			this.GetVector();
		}
		if( this.vector == null )
		{
			return;
		}
		// Clearing first makes this a full replacement. For example, setting [1, 2] over [5, 6, 7]
		// leaves [1, 2], and a null input leaves the array empty.
		this.vector.Clear();
		if( a != null )
		{
			foreach( double value in a )
			{
				this.vector.Add( value );
			}
		}
	}

	public ChildItem ToValueList()
	{
		// Ensures the array exists. The loop below calls GetVector again and gets the same
		// instance.
		this.GetVector();
		ChildItem res;
		res = new ChildItem();
		res.Flags = ElementFlags2.Numbers;
		// The new item's number list is cleared before copying, so it ends up holding exactly this
		// vector's values in order.
		res.Numbers.Clear();
		foreach( double value in this.GetVector() )
		{
			res.Numbers.Add( value );
		}
		return res;
	}

	public ChildItem LoadFromValueList( ChildItem opts )
	{
		// Replaces the vector with the item's numbers and returns the same item unchanged.
		this.SetVector( opts.Numbers );
		return opts;
	}
}
