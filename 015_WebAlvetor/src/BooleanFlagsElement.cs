/*
 * Wraps a dictionary atom that holds three optional boolean entries, reading and writing each
 * through GetBoolValue and SetBoolValue under its own string-table key. An instance is built
 * either by checking an atom or parse context through Accepts, or by copying another element.
 * LookupAttribute lets the base class answer each key first and only then checks the three local
 * keys, and WriteTo enters those same keys on the writer in a fixed order.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using Atom = WebAlvetor.IG.Atoms.Atom;

internal sealed class BooleanFlagsElement : Element
{
	public BooleanFlagsElement() {}
	/// <summary>
	/// Throws ArgumentException when Accepts rejects the atom, so a constructed instance has passed
	/// the dictionary check.
	/// </summary>
	public BooleanFlagsElement( Atom a, ParseContext b ) : this()
	{
		if (!Accepts( a, b ))
		{
			throw new System.ArgumentException(StringTable.GetString(1990498551));
		}
	}
	public BooleanFlagsElement( ParseContext a ) : this()
	{
		if (!Accepts( a ))
		{
			throw new System.ArgumentException(StringTable.GetString(1990500139));
		}
	}
	/// <summary>
	/// OwnType and LoseType set the own-type flag before copying, and Default leaves it untouched.
	/// A null source throws NullReferenceException at CloneAtom.
	/// </summary>
	public BooleanFlagsElement( Element a, InitMode b = InitMode.Default ) : this()
	{
		if (b == InitMode.OwnType)
		{
			SetOwnType( true );
		}
		if (b == InitMode.LoseType)
		{
			SetOwnType( false );
		}
		CopyFromElement( a.CloneAtom() );
	}
	public override bool Accepts( Atom a, ParseContext b )
	{
		return base.Accepts( a, b ) && GetAtom() is AtomDictionary;
	}
	/// <summary>
	/// A non-None base result wins, and a key matching none of the three local ones returns None.
	/// </summary>
	public override ElementFlags LookupAttribute( string a )
	{
		ElementFlags result = base.LookupAttribute( a );
		if (result != ElementFlags.None)
		{
			return result;
		}
		if (a == StringTable.GetString(1990477906))
		{
			return ElementFlags.Simple;
		}
		if (a == StringTable.GetString(1990483667))
		{
			return ElementFlags.Optional;
		}
		if (a == StringTable.GetString(1990477927))
		{
			return ElementFlags.Optional | ElementFlags.Inherited;
		}
		return result;
	}
	public override void WriteTo( ElementWriter a ) // overridden base method
	{
		try
		{
			if (!a.Enter( this ))
			{
				return;
			}
			base.WriteTo( a );
			WithContext( a );
			a.Enter(StringTable.GetString(1990477906));
			GetFirstFlag();
			a.Enter(StringTable.GetString(1990483667));
			GetSecondFlag();
			a.Enter(StringTable.GetString(1990477927));
			GetThirdFlag();
		}
		catch (Exception e)
		{
			a.ReportError( this, e );
		}
		finally
		{
			WithContext( null );
			a.Leave( this );
		}
	}
	public bool? GetFirstFlag()
	{
		return GetBoolValue( StringTable.GetString(1990477906) );
	}
	public void SetFirstFlag( bool? a )
	{
		SetBoolValue( StringTable.GetString(1990477906), a );
	}
	public bool? GetSecondFlag()
	{
		return GetBoolValue( StringTable.GetString(1990483667) );
	}
	public void SetSecondFlag( bool? a )
	{
		SetBoolValue( StringTable.GetString(1990483667), a );
	}
	public bool? GetThirdFlag()
	{
		return GetBoolValue( StringTable.GetString(1990477927) );
	}
	public void SetThirdFlag( bool? a )
	{
		SetBoolValue( StringTable.GetString(1990477927), a );
	}
	public override void Reset() // overridden base method
	{
		base.Reset();
	}
}
