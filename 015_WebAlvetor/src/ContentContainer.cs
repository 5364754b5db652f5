/*
 * Wraps a dictionary atom with eight sub-element slots, each held in its own field and written
 * under its own string-table key. Constructors either check an atom or context through Accepts or
 * copy another element. LookupAttribute classes all eight keys as Simple once the base has no
 * answer, WriteTo walks the keys in a fixed order, and Reset drops every held part.
 */
using System;
using System.Diagnostics;
using System.Text;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using Atom = WebAlvetor.IG.Atoms.Atom;

internal sealed partial class ContentContainer : Element
{
	/// <summary>
	/// Each slot field is read through its Get method and can be null. WriteTo still enters the key
	/// of a null slot and only skips writing its part.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected HeaderElement HeaderPart;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected XObjectElement FooterPart;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected StringValueElement SidebarPart;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ScaledElement ContentPart;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected TextElement6 LinkList;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ValueElement2 FieldList;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NamedArrayObject ActionList;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected NoteElement NotePart;
	public ContentContainer() {}
	/// <summary>
	/// Throws ArgumentException when base validation fails or the atom is not an AtomDictionary.
	/// </summary>
	public ContentContainer( Atom a, ParseContext b ) : this()
	{
		if (!Accepts( a, b ))
		{
			throw new System.ArgumentException(StringTable.GetString(1990498551));
		}
	}
	public ContentContainer( ParseContext a ) : this()
	{
		if (!Accepts( a ))
		{
			throw new System.ArgumentException(StringTable.GetString(1990500139));
		}
	}
	/// <summary>
	/// OwnType and LoseType set the own-type flag first, and Default keeps it. A null source throws
	/// NullReferenceException at CloneAtom.
	/// </summary>
	public ContentContainer( Element a, InitMode b = InitMode.Default ) : this()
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
	/// Base flags take precedence. Only when the base returns None are the eight local keys
	/// checked, and any other key returns None.
	/// </summary>
	public override ElementFlags LookupAttribute( string a )
	{
		ElementFlags result = base.LookupAttribute( a );
		if (result != ElementFlags.None)
		{
			return result;
		}
		if (a == StringTable.GetString(1990476088))
		{
			return ElementFlags.Simple;
		}
		if (a == StringTable.GetString(1990476132))
		{
			return ElementFlags.Simple;
		}
		if (a == StringTable.GetString(1990476139))
		{
			return ElementFlags.Simple;
		}
		if (a == StringTable.GetString(1990476152))
		{
			return ElementFlags.Simple;
		}
		if (a == StringTable.GetString(1990476182))
		{
			return ElementFlags.Simple;
		}
		if (a == StringTable.GetString(1990497358))
		{
			return ElementFlags.Simple;
		}
		if (a == StringTable.GetString(1990476163))
		{
			return ElementFlags.Simple;
		}
		if (a == StringTable.GetString(1990476106))
		{
			return ElementFlags.Simple;
		}
		return result;
	}
	/// <summary>
	/// An early return after Enter refuses still runs the finally block, so WithContext(null) and
	/// Leave still run. Exceptions go to ReportError instead of escaping, and the slots after the
	/// failing one are not written.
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
			a.Enter(StringTable.GetString(1990476088));
			HeaderElement b = GetHeaderPart();
			if (b != null)
			{
				b.WriteTo( a );
			}
			// The footer and action-list slots are written with Write, and the other six with
			// WriteTo.
			a.Enter(StringTable.GetString(1990476132));
			XObjectElement c = GetFooterPart();
			if (c != null)
			{
				c.Write( a );
			}
			a.Enter(StringTable.GetString(1990476139));
			StringValueElement d = GetSidebarPart();
			if (d != null)
			{
				d.WriteTo( a );
			}
			a.Enter(StringTable.GetString(1990476152));
			ScaledElement e = GetContentPart();
			if (e != null)
			{
				e.WriteTo( a );
			}
			a.Enter(StringTable.GetString(1990476182));
			TextElement6 f = GetLinkList();
			if (f != null)
			{
				f.WriteTo( a );
			}
			a.Enter(StringTable.GetString(1990497358));
			ValueElement2 g = GetFieldList();
			if (g != null)
			{
				g.WriteTo( a );
			}
			a.Enter(StringTable.GetString(1990476163));
			NamedArrayObject h = GetActionList();
			if (h != null)
			{
				h.Write( a );
			}
			a.Enter(StringTable.GetString(1990476106));
			NoteElement i = GetNotePart();
			if (i != null)
			{
				i.WriteTo( a );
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
	/// <summary>
	/// Clears the base state first, then sets all eight slot fields to null.
	/// </summary>
	public override void Reset() // overridden base method
	{
		base.Reset();
		HeaderPart = null;
		FooterPart = null;
		SidebarPart = null;
		ContentPart = null;
		LinkList = null;
		FieldList = null;
		ActionList = null;
		NotePart = null;
	}
}
