/*
 * Describes a dictionary-backed record with a title, a URL string and a numeric timeout.
 * Constructors throw ArgumentException unless IsCompatible finds an AtomDictionary. WriteContent
 * accepts the title only as null or one allowed string, and the URL only as null or one of three
 * strings. The timeout is read without any check. Getters and setters store each value under the
 * same key that WriteContent opens before checking it.
 */
using System;

using WebAlvetor.IG.Atoms;

internal sealed class TextRecord : WebAlvetor.IG.Elements.Element
{
	public TextRecord()
	{
	}

	public TextRecord( Atom a, ParseContext b )
		: this()
	{
		// Throws with the atom-and-context message key when the atom is not an AtomDictionary or
		// the base check fails.
		if( !IsCompatible( a, b ) ) { throw new ArgumentException( StringTable.Get( 1990498551 ) ); }
	}

	public TextRecord( ParseContext a )
		: this()
	{
		if( !IsCompatible( a ) ) { throw new ArgumentException( StringTable.Get( 1990500139 ) ); }
	}

	public TextRecord( WebAlvetor.IG.Elements.Element a, InitMode b = InitMode.Default )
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

	public override bool IsCompatible( Atom a, ParseContext b )
	{
		// Requires both the base checks and an AtomDictionary atom, so a list atom is rejected.
		return base.IsCompatible( a, b ) && GetAtom() is AtomDictionary;
	}

	public override ElementFlags GetFlagsForName( string a )
	{
		ElementFlags b;
		b = base.GetFlagsForName( a );
		if( b != ElementFlags.Unspecified )
		{
			return b;
		}
		// Only the first key is classed as Numbers. The other two local keys are classed as Text.
		if( a == StringTable.Get( 1990524616 ) )
		{
			b = ElementFlags.Numbers;
		}
		else if( a == StringTable.Get( 1990495018 ) )
		{
			b = ElementFlags.Text;
		}
		else if( a == StringTable.Get( 1990495034 ) )
		{
			b = ElementFlags.Text;
		}
		return b;
	}

	public override void WriteContent( ElementWriter a )
	{
		try
		{
			if( !a.Begin( this ) ) { return; }
			base.WriteContent( a );
			SetWriter( a );
			a.Begin( StringTable.Get( 1990524616 ) );
			string title;
			title = GetTitle();
			// A null title passes. Any other value must match the single allowed string.
			if( ( title != null ) && ( title != StringTable.Get( 1990495049 ) ) )
			{
				a.ReportInvalidValue( title );
			}
			a.Begin( StringTable.Get( 1990495018 ) );
			string url;
			url = GetUrl();
			// A null URL passes. Otherwise it must equal one of three allowed strings, or it is
			// reported as invalid.
			if( ( url != null ) && ( url != StringTable.Get( 1990497407 ) ) && ( url != StringTable.Get( 1990497220 ) ) && ( url != StringTable.Get( 1990503333 ) ) )
			{
				a.ReportInvalidValue( url );
			}
			a.Begin( StringTable.Get( 1990495034 ) );
			// The timeout is read only so that any exception from the read is reported through
			// ReportError.
			GetTimeout();
		}
		catch( System.Exception ex )
		{
			//	Ensure to include the source of any exceptions
			a.ReportError( this, ex );
		}
		finally
		{
			// Runs after the early return too, so the writer never stays set once this pass ends.
			SetWriter( null );
			a.End( this );
		}
	}

	public string GetTitle()
	{
		return GetString( StringTable.Get( 1990524616 ) );
	}

	public void SetTitle( string a )
	{
		SetString( StringTable.Get( 1990524616 ), a );
	}

	public string GetUrl()
	{
		return GetString( StringTable.Get( 1990495018 ) );
	}

	public void SetUrl( string a )
	{
		SetString( StringTable.Get( 1990495018 ), a );
	}

	/// <summary>
	/// An absent timeout yields null rather than 0.
	/// </summary>
	public System.Nullable<double> GetTimeout()
	{
		return GetNumber( StringTable.Get( 1990495034 ) );
	}

	public void SetTimeout( Nullable<double> a )
	{
		SetNumber( StringTable.Get( 1990495034 ), a );
	}

	public override void ResetFields()
	{
		base.ResetFields();
	}
}
