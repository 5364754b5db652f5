/*
 * Describes a LinkTarget-derived record and checks its members in Serialize. The checks cover a
 * name limited to one allowed value, a required target with one allowed value, required weights,
 * and a required three-element origin. They also cover an optional two-element dimensions list, an
 * optional three-element bounds list whose values must lie between 0 and 1, several values read
 * without checks, and an optional child text element. Each array is read through its own held
 * array element, which gets the current writer only while it is read. Wrong lengths are reported
 * with the expected and actual counts but do not stop the read.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.IG.Atoms;

internal sealed partial class GeometryRecord : LinkTarget
{
	/// <summary>
	/// Array element for the weights. Serialize attaches the writer to it while the list is read,
	/// and ResetFields sets it to null.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<double> Weights;

	[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<double> Origin;

	[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<int> Dimensions;

	[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<double> Bounds;

	[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
	protected TextElement8 Child;

	public GeometryRecord()
	{
	}

	public GeometryRecord( Atom a, ParseContext b )
		: this()
	{
		if( !IsValid( a, b ) ) { throw new ArgumentException( StringTable.Get( 1990498551 ) ); }
	}

	public GeometryRecord( ParseContext a )
		: this()
	{
		if( !IsValid( a ) ) { throw new ArgumentException( StringTable.Get( 1990500139 ) ); }
	}

	public GeometryRecord( WebAlvetor.IG.Elements.Element a, InitMode b = InitMode.Default )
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

	internal override void AddKeys( System.Collections.Generic.List<string> a )
	{
		base.AddKeys( a );
		// The base keys come first, and three of the local keys are appended after them.
		a.AddRange( new string[] { StringTable.Get( 1990499613 ), StringTable.Get( 1990487409 ), StringTable.Get( 1990499430 ) } );
	}

	public override ElementFlags GetFlagFor( string a )
	{
		ElementFlags b;
		b = base.GetFlagFor( a );
		if( b != ElementFlags.Unspecified )
		{
			return b;
		}
		// All ten local names map to Text, including the two literal one-letter names further
		// down.
		if( a == StringTable.Get( 1990524616 ) )
		{
			b = ElementFlags.Text;
		}
		else if( a == StringTable.Get( 1990499613 ) )
		{
			b = ElementFlags.Text;
		}
		else if( a == StringTable.Get( 1990487409 ) )
		{
			b = ElementFlags.Text;
		}
		else if( a == StringTable.Get( 1990487471 ) )
		{
			b = ElementFlags.Text;
		}
		else if( a == StringTable.Get( 1990499430 ) )
		{
			b = ElementFlags.Text;
		}
		else if( a == StringTable.Get( 1990487308 ) )
		{
			b = ElementFlags.Text;
		}
		else if( a == StringTable.Get( 1990487481 ) )
		{
			b = ElementFlags.Text;
		}
		else if( a == "C" )
		{
			b = ElementFlags.Text;
		}
		else if( a == StringTable.Get( 1990487490 ) )
		{
			b = ElementFlags.Text;
		}
		else if( a == "S" )
		{
			b = ElementFlags.Text;
		}
		return b;
	}

	public override void Serialize( ElementWriter a )
	{
		try
		{
			if( !a.Begin( this ) ) { return; }
			base.Serialize( a );
			SetWriter( a );
			a.Begin( StringTable.Get( 1990524616 ) );
			string name;
			name = GetName();
			// The name may be absent, but if present it must equal the single allowed string.
			if( ( name != null ) && ( name != StringTable.Get( 1990487516 ) ) )
			{
				a.ReportInvalidValue( name );
			}
			a.Begin( StringTable.Get( 1990499613 ) );
			string target;
			target = GetTarget();
			// The target is required. Null is reported only as missing, and any other non-matching
			// value is reported as invalid.
			if( target == null )
			{
				a.ReportMissing();
			}
			if( ( target != null ) && ( target != StringTable.Get( 1990487209 ) ) )
			{
				a.ReportInvalidValue( target );
			}
			a.Begin( StringTable.Get( 1990487409 ) );
			System.Collections.Generic.IList<double> weights;
			weights = GetWeights();
			if( weights == null )
			{
				a.ReportMissing();
			}
			if( weights != null )
			{
				int count;
				count = weights.Count;
				try
				{
					Weights.SetWriter( GetWriter() );
					for( int i = 0 ; i < count ; i++ )
					{
						double value;
						value = weights[ i ];
					}
				}
				finally
				{
					Weights.SetWriter( null );
				}
			}
			a.Begin( StringTable.Get( 1990487471 ) );
			// The label is read but not checked. Any exception from the read goes to ReportError
			// in the catch below.
			GetLabel();
			a.Begin( StringTable.Get( 1990499430 ) );
			System.Collections.Generic.IList<double> origin;
			origin = GetOrigin();
			if( origin == null )
			{
				a.ReportMissing();
			}
			if( origin != null )
			{
				int count;
				count = origin.Count;
				// The length is reported but not enforced. With 2 values, ReportWrongCount(3, 2)
				// is called and both values are still read.
				if( count != 3 ) { a.ReportWrongCount( 3, count ); }
				try
				{
					Origin.SetWriter( GetWriter() );
					for( int i = 0 ; i < count ; i++ )
					{
						double value;
						value = origin[ i ];
					}
				}
				finally
				{
					Origin.SetWriter( null );
				}
			}
			a.Begin( StringTable.Get( 1990487308 ) );
			System.Collections.Generic.IList<int> dimensions;
			dimensions = GetDimensions();
			// Dimensions are optional. When present, they are expected to hold exactly 2 integers.
			if( dimensions != null )
			{
				int count;
				count = dimensions.Count;
				if( count != 2 ) { a.ReportWrongCount( 2, count ); }
				try
				{
					Dimensions.SetWriter( GetWriter() );
					for( int i = 0 ; i < count ; i++ )
					{
						int value;
						value = dimensions[ i ];
					}
				}
				finally
				{
					Dimensions.SetWriter( null );
				}
			}
			a.Begin( StringTable.Get( 1990487481 ) );
			GetScale();
			a.Begin( StringTable.Get( 1990499804 ) );
			System.Collections.Generic.IList<double> bounds;
			bounds = GetBounds();
			// Bounds are optional. When present, there should be 3 values, each within the closed
			// range 0 to 1.
			if( bounds != null )
			{
				int count;
				count = bounds.Count;
				if( count != 3 ) { a.ReportWrongCount( 3, count ); }
				try
				{
					Bounds.SetWriter( GetWriter() );
					for( int i = 0 ; i < count ; i++ )
					{
						double value;
						value = bounds[ i ];
						// Each bound is checked against both ends separately. For example, 1.5 or
						// -0.2 is reported, while 0 and 1 themselves pass.
						if( value < 0 ) { a.ReportInvalidValue( value.ToString() ); }
						if( value > 1 ) { a.ReportInvalidValue( value.ToString() ); }
					}
				}
				finally
				{
					Bounds.SetWriter( null );
				}
			}
			a.Begin( StringTable.Get( 1990487490 ) );
			GetDescription2();
			a.Begin( StringTable.Get( 1990524646 ) );
			TextElement8 child;
			child = GetChild();
			if( child != null )
			{
				// A child with no parent is registered with the writer as an orphan before it
				// serializes itself. With no writer attached, nothing is registered.
				if( child.GetParent() == null && GetWriter() != null )
				{
					GetWriter().RegisterOrphan();
				}
				child.Serialize( a );
			}
		}
		catch( System.Exception ex )
		{
			//	Ensure to include the source of any exceptions
			a.ReportError( this, ex );
		}
		finally
		{
			SetWriter( null );
			a.End( this );
		}
	}

	public string GetLabel()
	{
		// The label is held as a name value rather than a plain string, so it uses GetNameValue
		// and SetNameValue.
		return GetNameValue( StringTable.Get( 1990487471 ) );
	}

	public void SetLabel( string a )
	{
		SetNameValue( StringTable.Get( 1990487471 ), a );
	}

	public System.Nullable<double> GetScale()
	{
		return GetNumber( StringTable.Get( 1990487481 ) );
	}

	public void SetScale( Nullable<double> a )
	{
		SetNumber( StringTable.Get( 1990487481 ), a );
	}

	public string GetDescription2()
	{
		return GetNameValue( StringTable.Get( 1990487490 ) );
	}

	public void SetDescription2( string a )
	{
		SetNameValue( StringTable.Get( 1990487490 ), a );
	}

	public override void ResetFields()
	{
		base.ResetFields();
		// Drops all five held member elements so that none carries over past a reset.
		Weights = null;
		Origin = null;
		Dimensions = null;
		Bounds = null;
		Child = null;
	}
}
