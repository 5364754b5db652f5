/*
 * List-based element with a label and two string entries. CollectFieldNames and GetFlagsForName
 * add local keys to the base class's field set. WriteContent writes the label through a three-way
 * choice before entering the two text keys, and the text entries are read and written through
 * GetStringValue and SetStringValue.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using Atom = WebAlvetor.IG.Atoms.Atom;

internal sealed class NamedValueElement : ListElement2
{
	public NamedValueElement() {}
	public NamedValueElement( Atom a, ParseContext b ) : this()
	{
		if (!Accepts( a, b ))
		{
			throw new System.ArgumentException(StringTable.GetString(1990498551));
		}
	}
	public NamedValueElement( ParseContext a ) : this()
	{
		if (!Accepts( a ))
		{
			throw new System.ArgumentException(StringTable.GetString(1990500139));
		}
	}
	public NamedValueElement( Element a, InitMode b = InitMode.Default ) : this()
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
	/// <summary>
	/// Base names come first, then the single label key is appended. The two text keys are not
	/// added here.
	/// </summary>
	internal override void CollectFieldNames( List<string> a ) // overridden base method
	{
		base.CollectFieldNames( a );
		a.AddRange( new string[]{StringTable.GetString(1990524646)} );
	}
	/// <summary>
	/// Base flags win when they are not None. The label key and both text keys map to Simple, and
	/// any other key returns None.
	/// </summary>
	public override ElementFlags GetFlagsForName( string a )
	{
		ElementFlags result = base.GetFlagsForName( a );
		if (result != ElementFlags.None)
		{
			return result;
		}
		if (a == StringTable.GetString(1990524646))
		{
			return ElementFlags.Simple;
		}
		if (a == StringTable.GetString(1990515627) || a == StringTable.GetString(1990469812))
		{
			return ElementFlags.Simple;
		}
		return result;
	}
	public override void WriteContent( ElementWriter a ) // overridden base method
	{
		try
		{
			if (!a.Enter( this ))
			{
				return;
			}
			base.WriteContent( a );
			WithContext( a );
			a.Enter(StringTable.GetString(1990524646));
			// A null label writes a null value, a label equal to one particular table string
			// writes nothing, and any other label is written as is. For example, a null label
			// takes only the first branch, because the second test also requires b != null.
			string b = Label();
			if (b == null)
			{
				a.WriteNull();
			}
			if (b != StringTable.GetString(1990483510) && b != null)
			{
				a.WriteValue( b );
			}
			a.Enter(StringTable.GetString(1990515627));
			GetPrimaryText();
			a.Enter(StringTable.GetString(1990469812));
			GetSecondaryText();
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
	public string GetPrimaryText()
	{
		return GetStringValue( StringTable.GetString(1990515627) );
	}
	public void SetPrimaryText( string a )
	{
		SetStringValue( StringTable.GetString(1990515627), a );
	}
	public string GetSecondaryText()
	{
		return GetStringValue( StringTable.GetString(1990469812) );
	}
	public void SetSecondaryText( string a )
	{
		SetStringValue( StringTable.GetString(1990469812), a );
	}
	public override void ResetFields() // overridden base method
	{
		base.ResetFields();
	}
}
