/*
 * Describes a record that must sit in a content stream, and checks its members when it is written.
 * The members are a child group, a mode, minimum, maximum and step counts, a ratios list and a
 * list of item elements. Constructors check the parent context and throw ArgumentException if it
 * is rejected. ResolveMember asks the base class first, then the child group, and only then the
 * record's own keys. WriteTo visits the keys in a fixed order, calling Begin for each key before
 * its checks so that reports attach to that key.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.IG.Atoms;

internal sealed partial class CompositeRecord : ModeElement
{
	/// <summary>
	/// Array element for the ratios list. WriteTo attaches the current writer to it only while the
	/// list is read, and Reset sets it to null.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<double> Ratios;

	[System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
	protected WebAlvetor.IG.Elements.ArrayElement<DoubleArrayElement2> Items;

	public CompositeRecord()
	{
		// Every instance starts implicit. Only InitMode.Disable in the element-based constructor
		// turns this off again.
		SetImplicit( true );
	}

	public CompositeRecord( Atom a, ParseContext b )
		: this()
	{
		// IsValidParent here also requires the parent context to be a ContentStream, so an atom
		// under any other parent makes construction fail.
		if( !IsValidParent( a, b ) ) { throw new ArgumentException( StringTable.Get( 1990498551 ) ); }
	}

	public CompositeRecord( ParseContext a )
		: this()
	{
		// The context-only check throws with a different message key from the atom-and-context
		// constructor above.
		if( !IsValidParent( a ) ) { throw new ArgumentException( StringTable.Get( 1990500139 ) ); }
	}

	public CompositeRecord( WebAlvetor.IG.Elements.Element a, InitMode b = InitMode.Default )
		: this()
	{
		// InitMode.Default keeps the true value set by the default constructor. Enable and Disable
		// force the flag before initialization runs.
		if( b == InitMode.Enable )
		{
			SetImplicit( true );
		}
		if( b == InitMode.Disable )
		{
			SetImplicit( false );
		}
		// The new record is initialized from the supplied element's context, not from a context
		// passed in directly.
		InitializeFrom( a.GetContext() );
	}

	protected override void InitializeFrom( ParseContext a )
	{
		// Checks a fresh ContentStream over the context's document as the parent. The boolean
		// result is discarded, so this step never throws.
		IsValidParent( new ContentStream( a.Document ) );
	}

	public override bool IsValidParent( Atom a, ParseContext b )
	{
		// Both the base checks and the ContentStream parent type must pass.
		return base.IsValidParent( a, b ) && GetParentContext() is ContentStream;
	}

	internal override void CollectNames( System.Collections.Generic.List<string> a )
	{
		// The base names go first, so the record's own key names are appended after the inherited
		// ones.
		base.CollectNames( a );
		a.AddRange( new string[] { StringTable.Get( 1990506060 ), StringTable.Get( 1990472876 ), StringTable.Get( 1990504572 ), StringTable.Get( 1990478613 ), StringTable.Get( 1990472900 ) } );
	}

	public override ElementFlags ResolveMember( string a )
	{
		ElementFlags b;
		b = base.ResolveMember( a );
		// An answer from the base class wins over both the child group and the local keys.
		if( b != ElementFlags.Unspecified )
		{
			return b;
		}
		ElementGroup6 c;
		c = GetChild();
		// With no child group, lookup falls straight through to the local keys.
		if( c != null )
		{
			b = c.GetFlagsForName( a );
			if( b != ElementFlags.Unspecified )
			{
				return b;
			}
		}
		// Each local key maps to Integers. Any other name leaves b at Unspecified, the value the
		// base returned.
		if( a == StringTable.Get( 1990506060 ) )
		{
			b = ElementFlags.Integers;
		}
		else if( a == StringTable.Get( 1990472876 ) )
		{
			b = ElementFlags.Integers;
		}
		else if( a == StringTable.Get( 1990504572 ) )
		{
			b = ElementFlags.Integers;
		}
		else if( a == StringTable.Get( 1990478613 ) )
		{
			b = ElementFlags.Integers;
		}
		else if( a == StringTable.Get( 1990520042 ) )
		{
			b = ElementFlags.Integers;
		}
		else if( a == StringTable.Get( 1990472900 ) )
		{
			b = ElementFlags.Integers;
		}
		return b;
	}

	public override void WriteTo( ElementWriter a )
	{
		try
		{
			// If the writer declines this element, the method returns early, but the finally block
			// still clears the writer and calls End.
			if( !a.Begin( this ) ) { return; }
			base.WriteTo( a );
			// The writer is stored on the element so that member arrays can reach it through
			// GetWriter during this pass.
			SetWriter( a );
			System.Collections.Generic.IList<double> ratios;
			ElementGroup6 child;
			child = GetChild();
			if( child != null )
			{
				child.WriteTo( a );
			}
			// A missing child group is reported, but the remaining keys are still checked.
			if( child == null )
			{
				a.ReportMissing();
			}
			a.Begin( StringTable.Get( 1990506060 ) );
			System.Nullable<int> mode;
			mode = Mode();
			if( !mode.HasValue )
			{
				a.ReportMissing();
			}
			// Only a mode of 4 is accepted. For example, a stored 2 is reported as invalid with
			// the text "2", while null is reported only as missing.
			if( mode.HasValue && mode.GetValueOrDefault() != 4 )
			{
				a.ReportInvalidValue( mode.ToString() );
			}
			a.Begin( StringTable.Get( 1990472876 ) );
			System.Nullable<int> minCount;
			minCount = GetMinCount();
			if( !minCount.HasValue )
			{
				a.ReportMissing();
			}
			a.Begin( StringTable.Get( 1990504572 ) );
			System.Nullable<int> maxCount;
			maxCount = GetMaxCount();
			if( !maxCount.HasValue )
			{
				a.ReportMissing();
			}
			a.Begin( StringTable.Get( 1990478613 ) );
			ratios = GetRatios();
			// The ratios list is required. Only null is reported; an empty list passes.
			if( ratios == null )
			{
				a.ReportMissing();
			}
			if( ratios != null )
			{
				int count;
				count = ratios.Count;
				try
				{
					// The writer stays on the ratios array only while it is read, and finally
					// detaches it even if reading throws.
					Ratios.SetWriter( GetWriter() );
					for( int i = 0 ; i < count ; i++ )
					{
						double value;
						value = ratios[ i ];
					}
				}
				finally
				{
					Ratios.SetWriter( null );
				}
			}
			a.Begin( StringTable.Get( 1990520042 ) );
			WebAlvetor.IG.Elements.ArrayElement<DoubleArrayElement2> items;
			items = GetItems();
			// Items are optional, so a null list is not reported. Null entries inside the list are
			// skipped, and each other item writes itself.
			if( items != null )
			{
				int count;
				count = items.Count;
				try
				{
					Items.SetWriter( GetWriter() );
					for( int i = 0 ; i < count ; i++ )
					{
						DoubleArrayElement2 item;
						item = items[ i ];
						if( item != null )
						{
							item.WriteTo( a );
						}
					}
				}
				finally
				{
					Items.SetWriter( null );
				}
			}
			a.Begin( StringTable.Get( 1990472900 ) );
			System.Nullable<int> stepCount;
			stepCount = GetStepCount();
			if( !stepCount.HasValue )
			{
				a.ReportMissing();
			}
		}
		catch( System.Exception ex )
		{
			//	Ensure to include the source of any exceptions
			a.ReportError( this, ex );
		}
		finally
		{
			// This runs on every exit path, including the early return, so no writer stays
			// attached after the pass.
			SetWriter( null );
			a.End( this );
		}
	}

	public ElementGroup6 GetChild()
	{
		return GetElementGroup();
	}

	public System.Nullable<int> GetMinCount()
	{
		return GetInteger( StringTable.Get( 1990472876 ) );
	}

	public void SetMinCount( Nullable<int> a )
	{
		SetInteger( StringTable.Get( 1990472876 ), a );
	}

	public System.Nullable<int> GetMaxCount()
	{
		return GetInteger( StringTable.Get( 1990504572 ) );
	}

	public void SetMaxCount( Nullable<int> a )
	{
		SetInteger( StringTable.Get( 1990504572 ), a );
	}

	public System.Nullable<int> GetStepCount()
	{
		return GetInteger( StringTable.Get( 1990472900 ) );
	}

	public void SetStepCount( Nullable<int> a )
	{
		SetInteger( StringTable.Get( 1990472900 ), a );
	}

	public override void Reset()
	{
		base.Reset();
		// Clears the held array elements for ratios and items so that none carries over past a
		// reset.
		Ratios = null;
		Items = null;
	}

	private static class CompositeDefaults
	{
		public static WebAlvetor.IG.Elements.Element.ElementDefault Defaults;
	}
}
