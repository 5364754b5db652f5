/*
 * Describes a dictionary-backed record with a name, a dictionary of ColorSpaceElement entries, a
 * nested string list and a trailing named list. Constructors throw ArgumentException unless
 * IsCompatible accepts the atom, which must be an AtomDictionary. WriteContent visits the four
 * keys in a fixed order. It rejects a name outside two allowed values and has each non-null member
 * write itself. None of the members is reported as missing.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.IG.Atoms;

internal sealed partial class ContainerRecord : WebAlvetor.IG.Elements.Element
{
	/// <summary>
	/// Held dictionary of entries. ResetFields sets it to null together with the other two member
	/// fields.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
	protected WebAlvetor.IG.Elements.DictElement<ColorSpaceElement> Entries;

	[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
	protected StringListElement Nested;

	[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
	protected NamedListElement Tail;

	public ContainerRecord()
	{
	}

	public ContainerRecord( Atom a, ParseContext b )
		: this()
	{
		// Rejects any atom that is not an AtomDictionary, as well as anything the base check
		// refuses.
		if( !IsCompatible( a, b ) ) { throw new ArgumentException( StringTable.Get( 1990498551 ) ); }
	}

	public ContainerRecord( ParseContext a )
		: this()
	{
		if( !IsCompatible( a ) ) { throw new ArgumentException( StringTable.Get( 1990500139 ) ); }
	}

	public ContainerRecord( WebAlvetor.IG.Elements.Element a, InitMode b = InitMode.Default )
		: this()
	{
		// This class's default constructor does not set the implicit flag, so InitMode.Default
		// leaves the base behaviour in place.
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

	public override bool IsCompatible( Atom a, ParseContext b )
	{
		// Both the base checks and an underlying AtomDictionary must be present, so a list or
		// scalar atom fails.
		return base.IsCompatible( a, b ) && GetAtom() is AtomDictionary;
	}

	internal override void CollectFieldNames( System.Collections.Generic.List<string> a )
	{
		base.CollectFieldNames( a );
		// The base field names come first, and these two keys are appended after them.
		a.AddRange( new string[] { StringTable.Get( 1990484428 ), StringTable.Get( 1990484444 ) } );
	}

	public override ElementFlags GetFlagsForName( string a )
	{
		ElementFlags b;
		b = base.GetFlagsForName( a );
		if( b != ElementFlags.Unspecified )
		{
			return b;
		}
		// Only the second key maps to Integers. The other three local keys are classed as Other.
		if( a == StringTable.Get( 1990499613 ) )
		{
			b = ElementFlags.Other;
		}
		else if( a == StringTable.Get( 1990484428 ) )
		{
			b = ElementFlags.Integers;
		}
		else if( a == StringTable.Get( 1990484444 ) )
		{
			b = ElementFlags.Other;
		}
		else if( a == StringTable.Get( 1990484450 ) )
		{
			b = ElementFlags.Other;
		}
		return b;
	}

	public override void WriteContent( ElementWriter a )
	{
		try
		{
			// If Begin refuses this element, the method returns early, but the finally block still
			// detaches the writer and calls End.
			if( !a.Begin( this ) ) { return; }
			base.WriteContent( a );
			SetWriter( a );
			a.Begin( StringTable.Get( 1990499613 ) );
			string name;
			name = GetName();
			// A null name is accepted. Any non-null value other than the two allowed strings is
			// reported as invalid.
			if( ( name != null ) && ( name != StringTable.Get( 1990495165 ) ) && ( name != StringTable.Get( 1990484476 ) ) )
			{
				a.ReportInvalidValue( name );
			}
			a.Begin( StringTable.Get( 1990484428 ) );
			WebAlvetor.IG.Elements.DictElement<ColorSpaceElement> entries;
			entries = GetEntries();
			if( entries != null )
			{
				// The using block disposes the enumerator even if writing an entry throws. Entries
				// with a null value are skipped.
				using( var enumerator = entries.GetEntryEnumerator() )
				{
					while( enumerator.MoveNext() )
					{
						System.Collections.Generic.KeyValuePair<string, ColorSpaceElement> entry;
						entry = enumerator.Current;
						if( entry.Value != null )
						{
							entry.Value.Write( a );
						}
					}
				}
			}
			a.Begin( StringTable.Get( 1990484444 ) );
			StringListElement nested;
			nested = GetNested();
			// The nested list is optional, so a null value is passed over without a report.
			if( nested != null )
			{
				nested.WriteTo( a );
			}
			a.Begin( StringTable.Get( 1990484450 ) );
			NamedListElement tail;
			tail = GetTail();
			if( tail != null )
			{
				tail.Write( a );
			}
		}
		catch( System.Exception ex )
		{
			//	Ensure to include the source of any exceptions
			a.ReportError( this, ex );
		}
		finally
		{
			// Runs on every exit path, so the writer set for this pass never outlives it.
			SetWriter( null );
			a.End( this );
		}
	}

	public string GetName()
	{
		// The name is stored as a plain string under the same key that WriteContent opens first.
		return GetString( StringTable.Get( 1990499613 ) );
	}

	public void SetName( string a )
	{
		SetString( StringTable.Get( 1990499613 ), a );
	}

	public override void ResetFields()
	{
		base.ResetFields();
		Entries = null;
		Nested = null;
		Tail = null;
	}

	private static class ContainerDefaults
	{
		public static WebAlvetor.IG.Elements.Element.ElementDefault Default;
	}
}
