/*
 * Describes a ListElement2-based record with a label and a list of integers, both required.
 * CollectFieldNames registers the two keys, and GetFlagsForName maps both to Integers once the
 * base lookup declines. WriteContent reports a null label or list as missing and rejects a label
 * other than one allowed value. It then reads each value with the held values array attached to
 * the current writer, detaching the writer in finally.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.IG.Atoms;

internal sealed partial class ListRecord : ListElement2
{
	/// <summary>
	/// Array element for the integer values. ResetFields sets it to null.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<int> Values;

	public ListRecord()
	{
	}

	public ListRecord( Atom a, ParseContext b )
		: this()
	{
		if( !IsValid( a, b ) ) { throw new ArgumentException( StringTable.Get( 1990498551 ) ); }
	}

	public ListRecord( ParseContext a )
		: this()
	{
		if( !IsValid( a ) ) { throw new ArgumentException( StringTable.Get( 1990500139 ) ); }
	}

	public ListRecord( WebAlvetor.IG.Elements.Element a, InitMode b = InitMode.Default )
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

	internal override void CollectFieldNames( System.Collections.Generic.List<string> a )
	{
		base.CollectFieldNames( a );
		// Appends the two local keys after the base field names.
		a.AddRange( new string[] { StringTable.Get( 1990524646 ), StringTable.Get( 1990515619 ) } );
	}

	public override ElementFlags GetFlagsForName( string a )
	{
		ElementFlags b;
		b = base.GetFlagsForName( a );
		if( b != ElementFlags.Unspecified )
		{
			return b;
		}
		if( a == StringTable.Get( 1990524646 ) )
		{
			b = ElementFlags.Integers;
		}
		else if( a == StringTable.Get( 1990515619 ) )
		{
			b = ElementFlags.Integers;
		}
		return b;
	}

	public override void WriteContent( ElementWriter a )
	{
		try
		{
			// An early return on a refused Begin still runs the finally block, which detaches the
			// writer and ends the element.
			if( !a.Begin( this ) ) { return; }
			base.WriteContent( a );
			SetWriter( a );
			a.Begin( StringTable.Get( 1990524646 ) );
			string label;
			label = Label();
			// The label is required. Null is reported as missing, and a non-null label must equal
			// the allowed string.
			if( label == null )
			{
				a.ReportMissing();
			}
			if( ( label != null ) && ( label != StringTable.Get( 1990483512 ) ) )
			{
				a.ReportInvalidValue( label );
			}
			a.Begin( StringTable.Get( 1990515619 ) );
			System.Collections.Generic.IList<int> values;
			values = GetValues();
			if( values == null )
			{
				a.ReportMissing();
			}
			// An empty list passes. Only a null list is reported as missing.
			if( values != null )
			{
				int count;
				count = values.Count;
				try
				{
					// The writer is attached to the values array only for the loop, and finally
					// detaches it even if reading throws.
					Values.SetWriter( GetWriter() );
					for( int i = 0 ; i < count ; i++ )
					{
						int value;
						value = values[ i ];
					}
				}
				finally
				{
					Values.SetWriter( null );
				}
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

	public override void ResetFields()
	{
		base.ResetFields();
		Values = null;
	}
}
