using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Atoms;

sealed internal partial class GroupElement2 : Element
{
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	protected AtomicArrayElement<string> StringValues;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	protected ArrayElement<Element> ChildElements;

	// Constructors
	public GroupElement2()
	{
	}

	/// <summary>
	/// Initializes a new instance of the GroupElement2 class.  
	/// </summary>
	/// <param name="atom">The atom.</param>
	/// <param name="context">The parse context.</param>
	public GroupElement2( Atom atom, ParseContext context )
		: this()
	{
		if ( !Accepts( atom, context ) )
			throw new ArgumentException( StringTable.GetString( 1990498551 ) );
	}

	/// <summary>
	/// Initializes a new instance of the GroupElement2 class.  
	/// </summary>
	/// <param name="context">The parse context.</param>
	public GroupElement2( ParseContext context )
		: this()
	{
		if ( !Accepts( context ) )
			throw new ArgumentException( StringTable.GetString( 1990500139 ) );
	}

	/// <summary>
	/// Initializes a new instance of the GroupElement2 class.  
	/// </summary>
	/// <param name="src">The element to copy atoms from.</param>
	/// <param name="state">The state to assign to immediate sub-elements.</param>
	public GroupElement2( Element src, InitMode state = InitMode.Unchanged )
		: this()
	{
		// Selection is set before the content is taken from src.
		if ( state == InitMode.Selected )
			Select( true );

		if ( state == InitMode.Unselected )
			Select( false );

		EstablishContent( src.GetContent() );
	}

	/// <summary>
	/// Determines whether the initializer is a valid one.
	/// </summary>
	/// <param name="atom">The atom to consider.</param>
	/// <param name="context">The parse context.</param>
	public override bool Accepts( Atom atom, ParseContext context )
	{
		// Base acceptance must hold first; then the atom must be a dictionary, since the keys
		// below are dictionary entries.
		return base.Accepts( atom, context ) && GetAtom() is AtomDictionary;
	}

	/// <summary>
	/// The keys must match those handled in GetAttributeKind and WriteTo.
	/// </summary>
	internal override void CollectKeys( List<string> names )
	{
		base.CollectKeys( names );
		names.AddRange
		(
			new string[]
			{
				StringTable.GetString( 1990524616 ),
				StringTable.GetString( 1990499613 ),
				StringTable.GetString( 1990496761 ),
				StringTable.GetString( 1990477562 ),
			}
		);
	}

	/// <summary>
	/// Gets the kind of an attribute.
	/// </summary>
	/// <param name="tag">The tag name.</param>
	/// <returns>The kind.</returns>
	public override ElementFlags GetAttributeKind( string tag )
	{
		// A kind the base class already knows takes precedence; None means the tag is not a base
		// attribute.
		ElementFlags result = base.GetAttributeKind( tag );
		if ( result != ElementFlags.None )
			return result;

		// All four own keys are deferred; any other tag stays None.
		if ( tag == StringTable.GetString( 1990524616 ) )
			result = ElementFlags.Deferred;
		else
		if ( tag == StringTable.GetString( 1990499613 ) )
			result = ElementFlags.Deferred;
		else
		if ( tag == StringTable.GetString( 1990496761 ) )
			result = ElementFlags.Deferred;
		else
		if ( tag == StringTable.GetString( 1990477562 ) )
			result = ElementFlags.Deferred;
		return result;
	}

	/// <summary>
	/// Writes the element to a writer.
	/// </summary>
	/// <param name="writer">Writer to write to.</param>
	public override void WriteTo( ElementWriter writer )
	{
		try
		{
			// A false return from Begin means this element is not written; the finally block still
			// clears the writer and calls End, so Begin and End stay paired on every path.
			if ( !writer.Begin( this ) )
				return;

			// Base attributes go out first, and the writer is attached only after that, so only
			// this element's own keys see it.
			base.WriteTo( writer );
			SetWriter( writer );

			writer.Begin( StringTable.GetString( 1990524616 ) );
			string sName = GetName();
			if ( sName == null )
				writer.ParseNull();
			// A null name is written as null; a name equal to the table value is written as
			// nothing, so that value is never emitted as a token.
			if ( sName != StringTable.GetString( 1990482736 ) && sName != null )
				writer.ParseToken( sName );

			writer.Begin( StringTable.GetString( 1990499613 ) );
			string sTitle = GetTitle();
			if ( sTitle == null )
				writer.ParseNull();
			// Same rule as the name: null is written as null, and the one table value is left out.
			if ( sTitle != StringTable.GetString( 1990482132 ) && sTitle != null )
				writer.ParseToken( sTitle );

			writer.Begin( StringTable.GetString( 1990496761 ) );
			IList<string> oValues = GetStringValues();
			if ( oValues == null )
				writer.ParseNull();
			if ( oValues != null )
			{
				int nCount = oValues.Count;
				try
				{
					// The backing array gets the current writer only for this loop and loses it in
					// the finally block, even if a token write throws.
					StringValues.SetWriter( GetWriter() );
					for ( int n = 0; n < nCount; n++ )
					{
						string sValue = oValues[ n ];
						// Null entries and three table values are skipped, so the written list can
						// be shorter than nCount; an empty list writes the key and no tokens.
						if ( sValue != StringTable.GetString( 1990477069 )
							&& sValue != StringTable.GetString( 1990477079 )
							&& sValue != StringTable.GetString( 1990477081 )
							&& sValue != null )
						{
							writer.ParseToken( sValue );
						}
					}
				}
				finally
				{
					StringValues.SetWriter( null );
				}
			}

			writer.Begin( StringTable.GetString( 1990477562 ) );
			ArrayElement<Element> oChildren = GetChildElements();
			if ( oChildren == null )
				writer.ParseNull();
			if ( oChildren != null )
			{
				int nCount = oChildren.Count;
				try
				{
					// Children share this writer; a null child is skipped rather than ending the
					// loop.
					ChildElements.SetWriter( GetWriter() );
					for ( int n = 0; n < nCount; n++ )
					{
						Element oItem = oChildren[ n ];
						// Each child writes itself, so a child that fails reports through its own
						// WriteTo and the remaining children are still written.
						if ( oItem != null )
							oItem.WriteTo( writer );
					}
				}
				finally
				{
					ChildElements.SetWriter( null );
				}
			}
		}
		catch ( Exception ex )
		{
			// Any failure is reported against this element instead of propagating, so one bad
			// element does not stop writing its siblings.
			writer.ReportError( this, ex );
		}
		finally
		{
			// The writer is detached before End so no later call on this element can reach a
			// writer that has finished with it.
			SetWriter( null );
			writer.End( this );
		}
	}

	public string GetName()
	{
		return GetTextAttribute( StringTable.GetString( 1990524616 ) );
	}

	public void SetName( string value )
	{
		SetTextAttribute( StringTable.GetString( 1990524616 ), value );
	}

	public string GetTitle()
	{
		return GetTextAttribute( StringTable.GetString( 1990499613 ) );
	}

	public void SetTitle( string value )
	{
		SetTextAttribute( StringTable.GetString( 1990499613 ), value );
	}

	/// <summary>
	/// Clears all reference elements.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		// Clearing the cached arrays makes later reads rebuild them from the current content.
		StringValues = null;
		ChildElements = null;
	}

	private static class ElementDefaults
	{
		public static Element.ElementDefault Descriptor;
	}
}

sealed internal partial class BoxElement : Element
{
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	protected MatrixElement Child;

	// Constructors
	public BoxElement()
	{
	}

	/// <summary>
	/// Initializes a new instance of the BoxElement class.  
	/// </summary>
	/// <param name="atom">The atom.</param>
	/// <param name="context">The parse context.</param>
	public BoxElement( Atom atom, ParseContext context )
		: this()
	{
		if ( !Accepts( atom, context ) )
			throw new ArgumentException( StringTable.GetString( 1990498551 ) );
	}

	/// <summary>
	/// Initializes a new instance of the BoxElement class.  
	/// </summary>
	/// <param name="context">The parse context.</param>
	public BoxElement( ParseContext context )
		: this()
	{
		if ( !Accepts( context ) )
			throw new ArgumentException( StringTable.GetString( 1990500139 ) );
	}

	/// <summary>
	/// Initializes a new instance of the BoxElement class.  
	/// </summary>
	/// <param name="src">The element to copy atoms from.</param>
	/// <param name="state">The state to assign to immediate sub-elements.</param>
	public BoxElement( Element src, InitMode state = InitMode.Unchanged )
		: this()
	{
		if ( state == InitMode.Selected )
			Select( true );

		if ( state == InitMode.Unselected )
			Select( false );

		EstablishContent( src.GetContent() );
	}

	/// <summary>
	/// Determines whether the initializer is a valid one.
	/// </summary>
	/// <param name="atom">The atom to consider.</param>
	/// <param name="context">The parse context.</param>
	public override bool Accepts( Atom atom, ParseContext context )
	{
		// The atom must be a dictionary, as for the group element.
		return base.Accepts( atom, context ) && GetAtom() is AtomDictionary;
	}

	internal override void CollectKeys( List<string> names )
	{
		base.CollectKeys( names );
		names.AddRange
		(
			new string[]
			{
				StringTable.GetString( 1990524616 ),
			}
		);
	}

	/// <summary>
	/// Gets the kind of an attribute.
	/// </summary>
	/// <param name="tag">The tag name.</param>
	/// <returns>The kind.</returns>
	public override ElementFlags GetAttributeKind( string tag )
	{
		ElementFlags result = base.GetAttributeKind( tag );
		if ( result != ElementFlags.None )
			return result;

		// Four keys are simple here, though CollectKeys adds only the first.
		if ( tag == StringTable.GetString( 1990524616 ) )
			result = ElementFlags.Simple;
		else
		if ( tag == StringTable.GetString( 1990517117 ) )
			result = ElementFlags.Simple;
		else
		if ( tag == StringTable.GetString( 1990497407 ) )
			result = ElementFlags.Simple;
		else
		if ( tag == StringTable.GetString( 1990497220 ) )
			result = ElementFlags.Simple;
		return result;
	}

	/// <summary>
	/// Writes the element to a writer.
	/// </summary>
	/// <param name="writer">Writer to write to.</param>
	public override void WriteTo( ElementWriter writer )
	{
		try
		{
			if ( !writer.Begin( this ) )
				return;

			base.WriteTo( writer );
			SetWriter( writer );

			writer.Begin( StringTable.GetString( 1990524616 ) );
			string sName = GetName();
			if ( sName == null )
				writer.ParseNull();
			// A null name is written as null, and a name equal to this table value is left out.
			if ( sName != StringTable.GetString( 1990482829 ) && sName != null )
				writer.ParseToken( sName );

			writer.Begin( StringTable.GetString( 1990517117 ) );
			MatrixElement oChild = GetChild();
			// A missing child writes only its key, with no null marker.
			if ( oChild != null )
				oChild.Write( writer );

			writer.Begin( StringTable.GetString( 1990497407 ) );
			// Width and height write only their keys; the values read here are discarded.
			GetWidth();

			writer.Begin( StringTable.GetString( 1990497220 ) );
			GetHeight();
		}
		catch ( Exception ex )
		{
			writer.ReportError( this, ex );
		}
		finally
		{
			SetWriter( null );
			writer.End( this );
		}
	}

	public string GetName()
	{
		return GetTextAttribute( StringTable.GetString( 1990524616 ) );
	}

	public void SetName( string value )
	{
		SetTextAttribute( StringTable.GetString( 1990524616 ), value );
	}

	public double? GetWidth()
	{
		return GetNumberAttribute( StringTable.GetString( 1990497407 ) );
	}

	public void SetWidth( double? value )
	{
		SetNumberAttribute( StringTable.GetString( 1990497407 ), value );
	}

	public double? GetHeight()
	{
		return GetNumberAttribute( StringTable.GetString( 1990497220 ) );
	}

	public void SetHeight( double? value )
	{
		SetNumberAttribute( StringTable.GetString( 1990497220 ), value );
	}

	/// <summary>
	/// Clears all reference elements.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		Child = null;
	}
}
