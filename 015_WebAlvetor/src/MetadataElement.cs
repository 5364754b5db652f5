/*
 * Wraps a dictionary atom that holds two array-valued parts, each kept in its own field.
 * Constructors either check an atom or context through Accepts or copy another element.
 * LookupAttribute marks both keys as Array once the base has no answer, WriteTo enters each key
 * and writes the part when it is present, and Reset clears both fields after the base state.
 */
using System;
using System.Diagnostics;
using System.Text;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using Atom = WebAlvetor.IG.Atoms.Atom;

internal sealed partial class MetadataElement : Element
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected LayoutElement5 Preferences;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ReportSection Metadata;
	public MetadataElement() {}
	/// <summary>
	/// Throws ArgumentException unless base validation passes and the atom is an AtomDictionary.
	/// </summary>
	public MetadataElement( Atom a, ParseContext b ) : this()
	{
		if (!Accepts( a, b ))
		{
			throw new System.ArgumentException(StringTable.GetString(1990498551));
		}
	}
	public MetadataElement( ParseContext a ) : this()
	{
		if (!Accepts( a ))
		{
			throw new System.ArgumentException(StringTable.GetString(1990500139));
		}
	}
	public MetadataElement( Element a, InitMode b = InitMode.Default ) : this()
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
	public override ElementFlags LookupAttribute( string a )
	{
		ElementFlags result = base.LookupAttribute( a );
		if (result != ElementFlags.None)
		{
			return result;
		}
		// Either of the two local keys maps to Array. Every other key falls through to the base
		// result, which is None at this point.
		if (a == StringTable.GetString(1990483283) || a == StringTable.GetString(1990483301))
		{
			return ElementFlags.Array;
		}
		else
		{
			return result;
		}
	}
	/// <summary>
	/// Write errors are handed to ReportError, and the finally block clears the context and leaves
	/// the element even on the early return.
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
			a.Enter(StringTable.GetString(1990483283));
			LayoutElement5 b = GetPreferences();
			if (b != null)
			{
				b.WriteTo( a );
			}
			a.Enter(StringTable.GetString(1990483301));
			ReportSection c = GetMetadata();
			if (c != null)
			{
				c.WriteTo( a );
			}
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
	public override void Reset() // overridden base method
	{
		base.Reset();
		Preferences = null;
		Metadata = null;
	}
}
