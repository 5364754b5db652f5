/*
 * Wraps a dictionary atom with a single string entry, read and written through GetStringValue and
 * SetStringValue under one string-table key. Constructors either check an atom or context through
 * Accepts or copy another element. LookupAttribute classes that key as Simple after the base
 * declines, and WriteTo enters the key between the writer's Enter and Leave calls.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using Atom = WebAlvetor.IG.Atoms.Atom;

internal sealed class LabelElement5 : Element
{
	public LabelElement5() {}
	public LabelElement5( Atom a, ParseContext b ) : this()
	{
		if (!Accepts( a, b ))
		{
			throw new System.ArgumentException(StringTable.GetString(1990498551));
		}
	}
	public LabelElement5( ParseContext a ) : this()
	{
		if (!Accepts( a ))
		{
			throw new System.ArgumentException(StringTable.GetString(1990500139));
		}
	}
	public LabelElement5( Element a, InitMode b = InitMode.Default ) : this()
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
	/// A non-None base result is returned first, and any key other than the local one yields None.
	/// </summary>
	public override ElementFlags LookupAttribute( string a )
	{
		ElementFlags result = base.LookupAttribute( a );
		if (result != ElementFlags.None)
		{
			return result;
		}
		if (a == StringTable.GetString(1990497792))
		{
			return ElementFlags.Simple;
		}
		return result;
	}
	/// <summary>
	/// The finally block also runs on the early return, so Leave is called whether or not Enter
	/// accepted this element.
	/// </summary>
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
			a.Enter(StringTable.GetString(1990497792));
			GetLabelText();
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
	public string GetLabelText()
	{
		return GetStringValue( StringTable.GetString(1990497792) );
	}
	public void SetLabelText( string a )
	{
		SetStringValue( StringTable.GetString(1990497792), a );
	}
	public override void Reset() // overridden base method
	{
		base.Reset();
	}
}
