/*
 * Describes a NameElement-based record with a name, an integer level and a kind string, and checks
 * them in WriteTo. ResolveKeyFlags maps all three local keys to Integers after the base lookup
 * declines. WriteTo accepts the name only as one fixed string, the level only from 1 to 3, and the
 * kind only as one of two strings. An absent value passes each check, because nothing here reports
 * a missing value.
 */
using System;

using WebAlvetor.IG.Atoms;

internal sealed class LevelRecord : NameElement
{
	public LevelRecord()
	{
	}

	public LevelRecord( Atom a, ParseContext b )
		: this()
	{
		// Throws with the atom-and-context message key when IsValid rejects the pair.
		if( !IsValid( a, b ) ) { throw new ArgumentException( StringTable.Get( 1990498551 ) ); }
	}

	public LevelRecord( ParseContext a )
		: this()
	{
		if( !IsValid( a ) ) { throw new ArgumentException( StringTable.Get( 1990500139 ) ); }
	}

	public LevelRecord( WebAlvetor.IG.Elements.Element a, InitMode b = InitMode.Default )
		: this()
	{
		// InitMode.Default leaves the implicit flag as the base sets it. Only Enable or Disable
		// changes it here.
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

	public override ElementFlags ResolveKeyFlags( string a )
	{
		ElementFlags b;
		b = base.ResolveKeyFlags( a );
		// The base class answers first. The local keys are consulted only when it returns
		// Unspecified.
		if( b != ElementFlags.Unspecified )
		{
			return b;
		}
		if( a == StringTable.Get( 1990524616 ) )
		{
			b = ElementFlags.Integers;
		}
		else if( a == StringTable.Get( 1990499619 ) )
		{
			b = ElementFlags.Integers;
		}
		else if( a == StringTable.Get( 1990497220 ) )
		{
			b = ElementFlags.Integers;
		}
		return b;
	}

	public override void WriteTo( ElementWriter a )
	{
		try
		{
			// A refused Begin returns early, but the finally block still clears the writer and
			// calls End.
			if( !a.Begin( this ) ) { return; }
			base.WriteTo( a );
			SetWriter( a );
			a.Begin( StringTable.Get( 1990524616 ) );
			string name;
			name = Name();
			// A null name passes. Any other string but the one allowed value is reported.
			if( ( name != null ) && ( name != StringTable.Get( 1990485523 ) ) )
			{
				a.ReportInvalidValue( name );
			}
			a.Begin( StringTable.Get( 1990499619 ) );
			System.Nullable<int> level;
			level = GetLevel();
			// A null level passes. For example, 0 or 4 is reported as invalid, while 1, 2 and 3
			// pass.
			if( ( ( null != level ) && ( level < 1 ) ) || ( ( null != level ) && ( level > 3 ) ) ) { a.ReportInvalidValue( level.ToString() ); }
			a.Begin( StringTable.Get( 1990497220 ) );
			string kind;
			kind = GetKind();
			// A null kind passes. Only the two listed strings are accepted otherwise.
			if( ( kind != null ) && ( kind != StringTable.Get( 1990485545 ) ) && ( kind != StringTable.Get( 1990500549 ) ) )
			{
				a.ReportInvalidValue( kind );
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

	public System.Nullable<int> GetLevel()
	{
		// The level is read as a nullable integer, so an absent key yields null rather than 0.
		return GetInteger( StringTable.Get( 1990499619 ) );
	}

	public void SetLevel( Nullable<int> a )
	{
		SetInteger( StringTable.Get( 1990499619 ), a );
	}

	public string GetKind()
	{
		return GetString( StringTable.Get( 1990497220 ) );
	}

	public void SetKind( string a )
	{
		SetString( StringTable.Get( 1990497220 ), a );
	}

	public override void ClearFields()
	{
		// The record holds no member elements of its own, so clearing defers entirely to the base
		// class.
		base.ClearFields();
	}
}
