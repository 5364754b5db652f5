/*
 * Walks a structure tree depth-first and hands each node to TreeWalker subclasses that draw, dump,
 * filter, clear or gather text from it. TreeWalker.Walk carries the current page down the
 * recursion and turns each child into one callback. Nested elements recurse between OnElementStart
 * and OnElementEnd, labeled elements become OnStructReference, image resource elements become
 * OnObjectReference, and numbered items become OnMarkedContent. Subclasses push a stack entry on
 * each start and pop it on each end, so they know which element a content callback belongs to.
 * ContentTag parses the content of a page or stream into operator-index ranges per marked-content
 * number, plus text and bounds per operator index. ResolveTag caches one ContentTag per object for
 * the life of a walker, and ColorMarkingWalker runs a ReferenceCollector walk first so it can use
 * its per-page rectangles.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Text;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class StructureTree {

	/// <summary>
	/// Base for every walker here; each callback does nothing until overridden, so a subclass
	/// handles only the events it needs. Walk is the only public entry point, and ResolveTag gives
	/// subclasses a per-walker cache of parsed content.
	/// </summary>
	internal abstract class TreeWalker {
		/// <summary>
		/// Built on the first FindOwner call by MapOwners and kept for the rest of the walk; it
		/// maps a content stream to the page or form field whose content holds it.
		/// </summary>
		private Dictionary<IndirectObject, IndirectObject> _idToOwner;
		/// <summary>
		/// Keyed by the requested object only, so each object is parsed once per walker, whatever
		/// page argument later calls pass.
		/// </summary>
		private Dictionary<IndirectObject, ContentTag> _contentTags = new Dictionary<IndirectObject, ContentTag>();
		/// <summary>
		/// Set to the child's position in the parent's list before any callback for that child,
		/// including null children that are then skipped; TagFilterWalker relies on it to line its
		/// keep flags up with the list.
		/// </summary>
		protected int _childIndex;

		protected TreeWalker() { }

		public virtual void OnElementStart( SvgDocument element, PageRef page ) { }
		public virtual void OnMarkedContent( PageRef page, int mcid ) { }
		public virtual void OnObjectReference( StreamObject stream, IndirectObject owner, int mcid, PageRef page ) { }
		public virtual void OnStructReference( IndirectObject target ) { }
		public virtual void OnElementEnd( SvgDocument element, PageRef page ) { }
		public virtual void OnWarning( string message, Element element ) { }

		public void Walk( SvgDocument element ) {
			Walk( element, null );
		}

		/// <summary>
		/// currentPage is passed by value. A page switch made while visiting a nested element does
		/// not reach its parent, but a switch made by a direct labeled or image child carries over
		/// to later siblings and to this element's OnElementEnd.
		/// </summary>
		private void Walk( SvgDocument element, PageRef currentPage ) {
			Element child;
			// A page found on the element's own style replaces the inherited one for this element
			// and its subtree.
			PageRef page = element.GetStyle() != null ? element.GetStyle().GetOwningDocument() as PageRef : null;
			if ( page != null ) {
				currentPage = page;
			}

			OnElementStart( element, currentPage );

			ImageResourceElement image;
			SvgDocument childSv;
			StreamObject stream;
			LabeledElement childReference;
			StreamObject[] streams;
			IndirectObject target, owner;
			// The count is read once before the loop; a null list means no children, and null
			// entries are skipped.
			int elementCount = element.GetDefs() != null ? element.GetDefs().Count : 0;
			for ( int i = 0; i < elementCount; i++ ) {
				child = element.GetDefs()[i];
				_childIndex = i;
				if ( child == null ) {
					continue;
				}
				// The child's head is pointed back at this element when it has none, has no object
				// behind it, or its object differs by ObjectId from this element's, so the head
				// matches this element before the recursion.
				if ( child is SvgDocument ) {
					childSv = (SvgDocument)child;
					if ( childSv.GetHead() == null || childSv.GetHead().GetOwningDocument() == null ) {
						childSv.SetHead( element );
					} else if ( element.GetOwningDocument() != null && childSv.GetHead().GetOwningDocument().ObjectId != element.GetOwningDocument().ObjectId ) {
						childSv.SetHead( element );
					}
					Walk( childSv, currentPage );
				} else if ( child is LabeledElement ) {
					childReference = (LabeledElement)child;
					page = childReference.GetContent() != null ? childReference.GetContent().GetOwningDocument() as PageRef : null;
					if ( page != null ) {
						currentPage = page;
					}
					if ( currentPage == null ) {
						OnWarning( ManifestStrings.ResolveString( -42369922 ), child );
					}
					target = childReference.GetFallbackElement() != null ? childReference.GetFallbackElement().GetOwningDocument() : null;
					if ( target == null ) {
						OnWarning( ManifestStrings.ResolveString( -42369967 ), child );
					} else {
						OnStructReference( target );
					}
				} else if ( child is ImageResourceElement ) {
					image = (ImageResourceElement)child;
					page = image.GetColorSpace() != null ? image.GetColorSpace().GetOwningDocument() as PageRef : null;
					if ( page != null ) {
						currentPage = page;
					}
					owner = image.GetResource() != null ? image.GetResource().GetOwningDocument() : null;
					int? mcid = image.GetLength();
					stream = image.GetMask() != null ? image.GetMask().GetOwningDocument() as StreamObject : null;
					// With no stream of its own, the page's content streams are merged when there
					// are several, so one stream can stand for the page, and the page becomes the
					// owner. Zero streams, or a merge that still leaves several, gives a warning
					// here and a second one just below.
					if ( stream == null && currentPage != null ) {
						streams = currentPage.GetContentStreams();
						if ( streams.Length > 1 ) {
							currentPage.MergeContentStreams( true );
							streams = currentPage.GetContentStreams();
						}
						stream = streams.Length == 1 ? streams[0] : null;
						if ( stream == null ) {
							OnWarning( ManifestStrings.ResolveString( -42369912 ), image );
						}
						owner = currentPage;
					}
					if ( stream == null ) {
						OnWarning( ManifestStrings.ResolveString( -42369856 ), image );
					}
					// Nothing is reported when GetLength gives no value or no stream was found.
					// The page passed on is the one from this image's color space, which is null
					// when it has none, even if currentPage is set.
					if ( mcid.HasValue && stream != null ) {
						OnObjectReference( stream, owner, mcid.Value, page );
					}
				} else if ( child.GetNumber() != null ) {
					int number = child.GetNumber().IntValue;
					if ( currentPage != null ) {
						OnMarkedContent( currentPage, number );
					}
				}
			}

			OnElementEnd( element, currentPage );
		}

		/// <summary>
		/// Uses the object as its own page, so the content is read from the object itself unless it
		/// lacks both keys.
		/// </summary>
		public ContentTag ResolveTag( IndirectObject atom ) {
			return ResolveTag( atom, atom );
		}

		/// <summary>
		/// Returns null only for a null object. On a cache miss the tag first reads content from
		/// page, or from the object when page is null. If that owner has neither key, FindOwner
		/// supplies the page or form field holding the object, falling back to the object itself.
		/// Ranges are parsed before caching, so an exception while loading content leaves nothing
		/// cached.
		/// </summary>
		public ContentTag ResolveTag( IndirectObject atom, IndirectObject page ) {
			if ( atom == null ) {
				return null;
			}
			ContentTag result;
			_contentTags.TryGetValue( atom, out result );
			if ( result == null ) {
				result = new ContentTag( page != null ? page : atom, atom );
				if ( !result.HasKey() ) {
					result = new ContentTag( FindOwner( atom ), atom );
				}
				result.ParseRanges();
				_contentTags[atom] = result;
			}
			return result;
		}

		/// <summary>
		/// The owner map is built once, from the document the first requested object belongs to; an
		/// object missing from the map is its own owner.
		/// </summary>
		private IndirectObject FindOwner( IndirectObject atom ) {
			if ( _idToOwner == null ) {
				MapOwners( atom.ObjectSoup );
			}
			IndirectObject result;
			_idToOwner.TryGetValue( atom, out result );
			if ( result == null ) {
				return atom;
			}
			return result;
		}

		/// <summary>
		/// For each page, form fields are searched three levels deep under a fixed entry, then
		/// every content stream of the page is mapped to that page. Later assignments win, so a
		/// stream reached both ways from the same page ends up owned by the page.
		/// </summary>
		private void MapOwners( ObjectCollection doc ) {
			_idToOwner = new Dictionary<IndirectObject, IndirectObject>();
			foreach ( PageRef page in doc.Catalog.Pages.CollectPages() ) {
				foreach ( Annotation2 field in page.GetFormFields() ) {
					MapOwners( field, Atom.GetChild( field.Content, ManifestStrings.ResolveString( -42070976 ) ), 3 );
				}
				foreach ( StreamObject stream in page.GetContentStreams() ) {
					_idToOwner[stream] = page;
				}
			}
		}

		/// <summary>
		/// A stream found under key is mapped to the field and ends that branch; a dictionary has
		/// each of its values searched with one less depth. Starting at 3, a stream can sit under
		/// at most two nested dictionaries: depth 3 finds a dictionary, 2 finds another, 1 finds
		/// the stream, and 0 stops.
		/// </summary>
		private void MapOwners( IndirectObject atom, Atom key, int depth ) {
			if ( depth > 0 ) {
				StreamObject stream = atom.ResolveObject( key ) as StreamObject;
				if ( stream != null ) {
					_idToOwner[stream] = atom;
					return;
				}
				DictAtom dict = atom.ResolveAtom( key ) as DictAtom;
				if ( dict != null ) {
					using ( DictAtom.ValueCollection2.ValueEnumerator values = dict.ValueList.GetValueEnumerator() ) {
						while ( values.MoveNext() ) {
							MapOwners( atom, values.Current, depth - 1 );
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Draws a colored frame and label around each element's area on the document's pages, coloring
	/// by depth. Each element that has its own bounds is joined by a line to the previous such
	/// element.
	/// </summary>
	private sealed class ColorMarkingWalker : TreeWalker {
		private Document2 _h;
		/// <summary>
		/// The last element drawn with its own bounds; links chain across the whole walk in visit
		/// order, regardless of nesting.
		/// </summary>
		private MarkedNode _previousMc;
		/// <summary>
		/// Per-element, per-page rectangles from ReferenceCollector, used when an element has no
		/// bounds of its own.
		/// </summary>
		private Dictionary<SvgDocument, Dictionary<PageRef, XRect2>> _ownership;
		/// <summary>
		/// One list per open element, plus the root list pushed by ApplyColors. Count - 1 is the
		/// depth of the element being started, and the top list's Count is its position among
		/// siblings already started.
		/// </summary>
		private Stack<List<MarkedNode>> _stack = new Stack<List<MarkedNode>>();
		/// <summary>
		/// Stays -1 until the first SetColor, which then stores the first level drawn as the base
		/// of the color cycle.
		/// </summary>
		private int _colorCount = -1;

		public ColorMarkingWalker() { }

		/// <summary>
		/// The collector walk runs before this walk so the fallback rectangles exist. The root list
		/// is pushed first so the root's start has a parent list and gets depth 0.
		/// </summary>
		public static void ApplyColors( Document2 h, SvgDocument element ) {
			ColorMarkingWalker p = new ColorMarkingWalker { _h = h };
			p._stack.Push( new List<MarkedNode>() );
			p._ownership = ReferenceCollector.Collect( h, element );
			p.Walk( element );
		}

		public override void OnElementStart( SvgDocument element, PageRef page ) {
			XRect2 mcbounds;
			int svLevel = _stack.Count - 1;
			mcbounds = null;
			// Bounds are drawn only when a page is known; CurrentPage is set first because drawing
			// goes to the document's current page.
			if ( page != null ) {
				mcbounds = ElementExtensions.ExtractFirstValue( element );
				if ( mcbounds != null ) {
					_h.CurrentPage = page.ObjectId;
					DrawBox( element, mcbounds, svLevel );

					MarkedNode newMc = new MarkedNode( page, mcbounds );
					if ( _previousMc != null ) {
						DrawLink( _previousMc, newMc );
					}
					_previousMc = newMc;
				}
			}
			// fall back to the collected areas if the element itself has no bounds
			if ( mcbounds == null ) {
				XRect2 area;
				Dictionary<PageRef, XRect2> associatedContent;
				_ownership.TryGetValue( element, out associatedContent );
				if ( associatedContent != null ) {
					// Every page the element's children touched gets its own frame, with
					// CurrentPage switched to that page before drawing. The Clone result is
					// adjusted by SetBottomRight with the level minus 10, for example -8 and -8 at
					// depth 2.
					foreach ( KeyValuePair<PageRef, XRect2> kvp in associatedContent ) {
						_h.CurrentPage = kvp.Key.ObjectId;
						area = kvp.Value.Clone();
						area.SetBottomRight( svLevel - 10, svLevel - 10 );
						DrawBox( element, area, svLevel );
					}
				}
			}
			// Every element is recorded in its parent's list, bounded or not, so sibling positions
			// count all elements. The pushed list collects its children and is popped by
			// OnElementEnd.
			_stack.Peek().Add( new MarkedNode( page, mcbounds ) );
			_stack.Push( new List<MarkedNode>() );
		}

		private void DrawBox( SvgDocument element, XRect2 bounds, int level ) {
			SetColor( level );
			_h.DrawRectangle.Text = bounds.Text;
			_h.FrameRect();
			// For one specific element id, a fixed name replaces the GetClass value. The label
			// holds the tag, the depth and the sibling position. That position is read before this
			// element is added, so it is zero-based: the third child shows 2.
			string tag = ( element.GetId() == ManifestStrings.ResolveString( -42073717 ) ) ? ManifestStrings.ResolveString( -42008838 ) : element.GetClass();
			_h.AddText( $"{ManifestStrings.ResolveString( -42370047 )}{tag}{ManifestStrings.ResolveString( -42370019 )}{level}{ManifestStrings.ResolveString( -42369940 )}{_stack.Peek().Count}" );
		}

		public override void OnElementEnd( SvgDocument element, PageRef page ) {
			_stack.Pop();
		}

		/// <summary>
		/// On different pages the link is drawn in two halves: from the previous box's bottom-right
		/// to the visible page's bottom-right on the old page, then from the visible page's
		/// top-left to the new box's top-left on the new page.
		/// </summary>
		private void DrawLink( MarkedNode pm, MarkedNode cm ) {
			if ( pm.page.ObjectId != cm.page.ObjectId ) {
				_h.CurrentPage = pm.page.ObjectId;
				_h.AddLine( pm.bounds.Right, pm.bounds.Bottom,
											   _h.VisiblePageSize.Right, _h.VisiblePageSize.Bottom,
											   LineEndingStyle.kjb, LineEndingStyle.kjf, 5, 5 );
				_h.CurrentPage = cm.page.ObjectId;
				_h.AddLine( _h.VisiblePageSize.Left, _h.VisiblePageSize.Top,
											   cm.bounds.Left, cm.bounds.Top,
											   LineEndingStyle.kjb, LineEndingStyle.kjf, 5, 5 );

				return;
			}
			// On one page the line runs between facing edges. With the previous box spanning x 10
			// to 50 and the new one starting at x 60, x goes from 50 to 60; otherwise it goes from
			// the previous left edge to the new right edge. The y ends are chosen the same way
			// from Bottom and Top.
			double l2 = ( pm.bounds.Right < cm.bounds.Left ) ? pm.bounds.Right : pm.bounds.Left;
			double l1 = ( pm.bounds.Right < cm.bounds.Left ) ? cm.bounds.Left : cm.bounds.Right;
			double f2 = ( pm.bounds.Bottom > cm.bounds.Top ) ? pm.bounds.Bottom : pm.bounds.Top;
			double f1 = ( pm.bounds.Bottom > cm.bounds.Top ) ? cm.bounds.Top : cm.bounds.Bottom;
			_h.AddLine( l2, f2, l1, f1, LineEndingStyle.kjb, LineEndingStyle.kjf, 5, 5 );
		}

		/// <summary>
		/// Levels are made relative to the base level, with levels below the base first raised by
		/// 16, and the result modulo 16 picks one of sixteen colors. With base 1, level 0 becomes
		/// 16, then 15, giving case 15, while level 18 becomes 17, giving case 1. Text size and
		/// line width are reset on every call.
		/// </summary>
		private void SetColor( int level ) {
			if ( _colorCount < 0 ) {
				_colorCount = level;
			}
			while ( level < _colorCount ) {
				level += 16;
			}
			level -= _colorCount;
			_h.TextStyle.Size = 3.0;
			_h.LineWidth = 0.3;

			switch ( level % 16 ) {
				case 0:
					_h.DrawColor.SetRgb( ( 230 ), ( 20 ), ( 70 ) );
					break;
				case 1:
					_h.DrawColor.SetRgb( ( 60 ), ( 180 ), ( 70 ) );
					break;
				case 2:
					_h.DrawColor.SetRgb( ( 250 ), ( 220 ), ( 20 ) );
					break;
				case 3:
					_h.DrawColor.SetRgb( ( 0 ), ( 130 ), ( 200 ) );
					break;
				case 4:
					_h.DrawColor.SetRgb( ( 70 ), ( 240 ), ( 240 ) );
					break;
				case 5:
					_h.DrawColor.SetRgb( ( 140 ), ( 30 ), ( 180 ) );
					break;
				case 6:
					_h.DrawColor.SetRgb( ( 210 ), ( 240 ), ( 60 ) );
					break;
				case 7:
					_h.DrawColor.SetRgb( ( 250 ), ( 190 ), ( 210 ) );
					break;
				case 8:
					_h.DrawColor.SetRgb( ( 240 ), ( 50 ), ( 230 ) );
					break;
				case 9:
					_h.DrawColor.SetRgb( ( 240 ), ( 130 ), ( 50 ) );
					break;
				case 10:
					_h.DrawColor.SetRgb( ( 130 ), ( 130 ), ( 0 ) );
					break;
				case 11:
					_h.DrawColor.SetRgb( ( 130 ), ( 130 ), ( 130 ) );
					break;
				case 12:
					_h.DrawColor.SetRgb( ( 170 ), ( 110 ), ( 40 ) );
					break;
				case 13:
					_h.DrawColor.SetRgb( ( 0 ), ( 0 ), ( 130 ) );
					break;
				case 14:
					_h.DrawColor.SetRgb( ( 0 ), ( 130 ), ( 130 ) );
					break;
				case 15:
					_h.DrawColor.SetRgb( ( 130 ), ( 0 ), ( 0 ) );
					break;
			}
		}

		/// <summary>
		/// Bounds may be null for nodes recorded on the stack; only nodes with a page and bounds
		/// reach DrawLink.
		/// </summary>
		internal sealed class MarkedNode {
			public PageRef page;
			public XRect2 bounds;

			public MarkedNode( PageRef page, XRect2 bounds ) {
				this.page = page;
				this.bounds = bounds;
			}
		}
	}

	/// <summary>
	/// Lazy parsed view of one object's content: the content as an atom array, the operator-index
	/// range of each marked-content number, and text and bounds per operator index. owner is the
	/// object whose content is parsed and source the object that was asked for; each part is built
	/// at most once per instance.
	/// </summary>
	internal sealed class ContentTag {
		public readonly IndirectObject owner;
		public readonly IndirectObject source;
		public readonly NumberAtom firstKey;
		public readonly NumberAtom secondKey;
		private ArrayAtom _content;
		private IList<int> _mcids;
		private SortedDictionary<int, MarkedRange> _mcidRanges;
		private SortedDictionary<int, string> _text;
		private SortedDictionary<int, XRect2> _bounds;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private LinkIndex _weakCache;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private List<IndirectObject> _parents;

		private ContentTag() { }

		/// <summary>
		/// Both keys are read from the owner's dictionary under fixed names; each is null when
		/// missing or not a number.
		/// </summary>
		public ContentTag( IndirectObject c, IndirectObject page ) {
			owner = c;
			source = page;
			firstKey = c.ResolveAtom( Atom.GetChild( c.Content, ManifestStrings.ResolveString( -42071022 ) ) ) as NumberAtom;
			secondKey = c.ResolveAtom( Atom.GetChild( c.Content, ManifestStrings.ResolveString( -42023236 ) ) ) as NumberAtom;
		}

		/// <summary>
		/// Only this constructor sets the cache, so tags made with the two-argument form, as
		/// ResolveTag makes them, get null from GetReferencedObjects.
		/// </summary>
		internal ContentTag( IndirectObject c, IndirectObject page, LinkIndex weakCache ) : this( c, page ) {
			_weakCache = weakCache;
		}

		public ArrayAtom GetContent() {
			return _content;
		}
		private void SetContent( ArrayAtom value ) {
			_content = value;
		}
		internal IList<int> GetMcids() {
			return _mcids;
		}
		private void SetMcids( IList<int> value ) {
			_mcids = value;
		}
		public SortedDictionary<int, MarkedRange> GetRanges() {
			return _mcidRanges;
		}
		private void SetRanges( SortedDictionary<int, MarkedRange> value ) {
			_mcidRanges = value;
		}
		public SortedDictionary<int, string> GetTexts() {
			return _text;
		}
		private void SetTexts( SortedDictionary<int, string> value ) {
			_text = value;
		}
		public SortedDictionary<int, XRect2> GetGraphicsStates() {
			return _bounds;
		}
		private void SetGraphicsStates( SortedDictionary<int, XRect2> value ) {
			_bounds = value;
		}

		public bool HasKey() {
			return firstKey != null || secondKey != null;
		}
		public bool LacksKey() {
			return firstKey == null || secondKey == null;
		}
		/// <summary>
		/// Returns a value only when exactly one key is set. Both set makes LacksKey false and
		/// neither set makes HasKey false; either case yields null.
		/// </summary>
		public int? GetKey() {
			if ( !LacksKey() || !HasKey() ) {
				return null;
			}
			return ( firstKey != null ) ? firstKey.IntValue : secondKey.IntValue;
		}

		/// <summary>
		/// Could be null. Must check.
		/// </summary>
		internal List<IndirectObject> GetReferencedObjects() {
			// Built once under a lock on this instance. The first key is looked up in the cache's
			// atom map and resolved to one object; the second key's value must resolve to an
			// array, and each of its entries is resolved. Unresolvable entries are skipped, so the
			// list can be empty but is never rebuilt; it stays null without a cache or an owner.
			lock ( this ) {
				if ( _parents == null && _weakCache != null && owner != null ) {
					_parents = new List<IndirectObject>();
					if ( firstKey != null ) {
						Atom firstName = null;
						_weakCache.GetAtomMap().TryGetValue( firstKey.IntValue, out firstName );
						IndirectObject firstObject = owner.ResolveObject( firstName );
						if ( firstObject != null ) {
							_parents.Add( firstObject );
						}
					}

					if ( secondKey != null ) {
						Atom secondName = null;
						_weakCache.GetAtomMap().TryGetValue( secondKey.IntValue, out secondName );
						ArrayAtom secondValue = owner.ResolveAtom( secondName ) as ArrayAtom;
						if ( secondValue != null ) {
							foreach ( Atom secondValueChild in secondValue ) {
								IndirectObject secondValueChildObject = owner.ResolveObject( secondValueChild );
								if ( secondValueChildObject != null ) {
									_parents.Add( secondValueChildObject );
								}
							}
						}
					}
				}
			}
			return _parents;
		}

		/// <summary>
		/// Could be null. Must check.
		/// </summary>
		internal IndirectObject GetFirstReference() {
			// After the first call builds the list, later calls return that same list, so the
			// repeated calls do no extra building.
			if ( GetReferencedObjects() == null || GetReferencedObjects().Count <= 0 ) {
				return null;
			}
			return GetReferencedObjects()[0];
		}

		/// <summary>
		/// Does nothing once content is loaded. A page has qqj(false) called and its streams merged
		/// before reading, so the bytes come from the merged content. Throws when no bytes are
		/// found or parsing yields null; content then stays null, so a later call tries again.
		/// </summary>
		public void LoadContent() {
			if ( GetContent() != null ) {
				return;
			}
			IndirectObject p = owner;
			if ( p is PageRef ) {
				( (PageRef)p ).qqj( false );
				( (PageRef)p ).MergeContentStreams( true, false );
			}
			byte[] r = AtomUtilities.GetBytes( p );
			IList<int> mcids = null;
			SetContent( r != null ? ArrayAtom.FromBytes( r, out mcids ) : null );
			SetMcids( mcids );
			if ( GetContent() == null ) {
				throw new Exception( ManifestStrings.ResolveString( -42370642 ) );
			}
		}

		/// <summary>
		/// Dictionary of MCIDs to index ranges
		/// Not threadsafe.
		/// </summary>
		public void ParseRanges() {
			// Loading happens before the dictionary is created, so if loading throws the ranges
			// stay null and a later call retries. Each opening operator whose previous atom is a
			// dictionary with a number entry is matched to its closing operator by counting
			// nesting. The range spans both operator indices; openings without that dictionary are
			// not recorded but still count as nesting for outer ones.
			if ( GetRanges() != null ) {
				return;
			}
			LoadContent();
			SetRanges( new SortedDictionary<int, MarkedRange>() );
			IList<Tuple<string, int>> mcidlimits = OperatorAtom.GetTokens( GetContent(), new string[] { ManifestStrings.ResolveString( -42060129 ), ManifestStrings.ResolveString( -42060149 ) } );
			for ( int i = 0; i < mcidlimits.Count; i++ ) {
				Tuple<string, int> operatorInfoA = mcidlimits[i];
				if ( operatorInfoA.Item1 == ManifestStrings.ResolveString( -42060129 ) ) {
					DictAtom dictAtomB = operatorInfoA.Item2 > 0 ? GetContent()[operatorInfoA.Item2 - 1] as DictAtom : null;
					if ( dictAtomB != null ) {
						NumberAtom mcidA = Atom.GetChild( dictAtomB, ManifestStrings.ResolveString( -42018472 ) ) as NumberAtom;
						if ( mcidA != null ) {
							int depth = 1;
							// With an open at 5, an open at 9, a close at 14 and a close at 20,
							// depth goes 1, 2, 1, 0, so the number read before 5 maps to range 5
							// to 20. An opening never closed gets no range, and a repeated number
							// keeps the last range found.
							for ( int j = i + 1; j < mcidlimits.Count; j++ ) {
								Tuple<string, int> operatorInfoB = mcidlimits[j];

								if ( operatorInfoB.Item1 == ManifestStrings.ResolveString( -42060129 ) ) {
									depth++;
								} else if ( operatorInfoB.Item1 == ManifestStrings.ResolveString( -42060149 ) ) {
									depth--;
								}

								if ( depth == 0 ) {
									GetRanges()[mcidA.IntValue] = new MarkedRange( operatorInfoA.Item2, operatorInfoB.Item2 );
									break;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Texts become plain strings keyed by operator index; bounds are taken over as the
		/// extractor built them.
		/// </summary>
		public void ParseTexts() {
			if ( GetTexts() != null ) {
				return;
			}
			LoadContent();
			TextExtractor extractor = new TextExtractor();
			extractor.Extract( owner, GetContent(), true, true );
			SetTexts( new SortedDictionary<int, string>() );
			foreach ( KeyValuePair<int, StringBuilder> i in extractor.texts ) {
				GetTexts()[i.Key] = i.Value.ToString();
			}
			SetGraphicsStates( extractor.states );
		}

		/// <summary>
		/// Inclusive operator indices into the parsed content array; Contains2 accepts both ends.
		/// </summary>
		internal sealed class MarkedRange {
			private int _start;
			private int _end;

			public MarkedRange( int start, int end ) {
				SetStart( start );
				SetEnd( end );
			}

			public int GetStart() {
				return _start;
			}
			public void SetStart( int value ) {
				_start = value;
			}
			public int GetEnd() {
				return _end;
			}
			public void SetEnd( int value ) {
				_end = value;
			}

			internal bool Contains2( int index ) {
				return index >= GetStart() && index <= GetEnd();
			}
		}

		/// <summary>
		/// Content interpreter that records the text shown by each operator and the area it covers,
		/// keyed by the operator's index in the array being run.
		/// </summary>
		internal sealed class TextExtractor : ContentInterpreter2 {
			public SortedDictionary<int, StringBuilder> texts;
			public SortedDictionary<int, XRect2> states;
			private int _currentIndex;

			/// <summary>
			/// The listed operator groups are handed to SetSkipNames as one set; a nested extractor
			/// reuses its parent's set.
			/// </summary>
			public TextExtractor() {
				List<string> allowedTokens = new List<string>();
				allowedTokens.AddRange( ContentInterpreter2.OperatorGroups.ClippingOperators );
				allowedTokens.AddRange( ContentInterpreter2.OperatorGroups.TextBlockOperators );
				allowedTokens.AddRange( ContentInterpreter2.OperatorGroups.TextPositionOperators );
				allowedTokens.AddRange( ContentInterpreter2.OperatorGroups.TextShowOperators );
				allowedTokens.AddRange( ContentInterpreter2.OperatorGroups.TextSpacingOperators );
				allowedTokens.AddRange( ContentInterpreter2.OperatorGroups.XObjectOperators );
				SetSkipNames( new HashSet<string>( allowedTokens ) );
			}

			public TextExtractor( TextExtractor parent ) : base( parent ) {
				SetSkipNames( parent.GetSkipNames() );
			}

			/// <summary>
			/// Only the requested outputs are created; a null map turns off recording of that kind
			/// for this run.
			/// </summary>
			public void Extract( IndirectObject c, ArrayAtom operators, bool outputText, bool outputBounds ) {
				if ( outputText ) {
					texts = new SortedDictionary<int, StringBuilder>();
				}
				if ( outputBounds ) {
					states = new SortedDictionary<int, XRect2>();
				}
				ProcessContent( c, operators );
			}

			public override void ExecuteOperator( IndirectObject page, ArrayAtom ig, string op, int opIndex ) {
				// Stored before the base call so glyph runs drawn while the operator executes are
				// keyed to its index.
				_currentIndex = opIndex;
				base.ExecuteOperator( page, ig, op, opIndex );
				// For one operator, the name operand just before it is looked up as an XObject,
				// and anything but a form is ignored. The form's length is first read with a null
				// buffer, then its bytes are read into an array of that size and run by a child
				// extractor.
				if ( op == ManifestStrings.ResolveString( -42046454 ) ) {
					string xObject = ( (NameAtom)ig[opIndex - 1] ).Text;
					FormXObject formXObject = GetResolver().Lookup( page, LookupKind.XObject, xObject )?.GetContext() as FormXObject;
					if ( formXObject == null ) {
						return;
					}

					byte[] sw = new byte[formXObject.Read( null, 0, int.MaxValue )];
					formXObject.Read( sw, 0, int.MaxValue );
					ArrayAtom formXObjectIg = ArrayAtom.FromBytes( sw );
					TextExtractor fv = new TextExtractor( this );
					fv.PeekGraphicsState().GetPathBuffer().Assign( PeekGraphicsState().GetPathBuffer() );
					if ( formXObject.Matrix != null ) {
						fv.PeekGraphicsState().GetPathBuffer().Append( formXObject.Matrix );
					}
					fv.Extract( formXObject, formXObjectIg, texts != null, states != null );
					if ( texts != null ) {
						StringBuilder formResult = new StringBuilder();
						// Every text gathered by the nested extractor is joined with spaces and
						// stored under the form operator's index.
						foreach ( KeyValuePair<int, StringBuilder> i in fv.texts ) {
							if ( formResult.Length > 0 ) {
								formResult.Append( ' ' );
							}
							formResult.Append( i.Value );
						}
						texts[opIndex] = formResult;
					}
					// All of the child's areas are merged into one zone stored under the form
					// operator's index, replacing any earlier entry there.
					if ( states != null ) {
						XRect2 zone = new XRect2();
						foreach ( KeyValuePair<int, XRect2> i in fv.states ) {
							zone.Enclose( i.Value, true );
						}
						states[opIndex] = zone;
					}
				}
			}

			/// <summary>
			/// Text from consecutive glyph runs of one operator is appended to the same entry. The
			/// area starts as a rectangle of the run's advance by 1, or 1 by the advance when
			/// fuzzyBottom is true, so an advance of 12 gives 0,0 to 12,1. Its corners go through
			/// the text render matrix, and the box around them is merged with any earlier box for
			/// this operator.
			/// </summary>
			public override void DrawGlyphRun( List<int> startPurges, List<int> endPurges, List<double> startGlyphs, double advance, StringBuilder text, List<string> gid, bool fuzzyBottom ) {
				if ( texts != null ) {
					StringBuilder sb = null;
					texts.TryGetValue( _currentIndex, out sb );
					if ( sb == null ) {
						sb = new StringBuilder();
						texts[_currentIndex] = sb;
					}
					sb.Append( text.ToString() );
				}
				if ( states != null ) {
					XRect2 rect = ( fuzzyBottom == false )
						? XRect2.FromEdges( 0, 0, advance, 1 )
						: XRect2.FromEdges( 0, 0, 1, advance );
					XRect2 bounds = XRect2.FromPoints(
						GetTextState().CreateTextRenderMatrix( PeekGraphicsState() ).TransformPoints( rect.GetCorners() ) );
					XRect2 existing = null;
					states.TryGetValue( _currentIndex, out existing );
					if ( existing == null ) {
						states[_currentIndex] = bounds;
						return;
					}
					existing.Enclose( bounds );
				}
			}
		}
	}

	/// <summary>
	/// Writes the tree as indented text, one tab per depth; warnings raised while an element is
	/// open are buffered and written after that element's closing line.
	/// </summary>
	internal sealed class TreeDumpWriter : TreeWalker {
		/// <summary>
		/// Object id to zero-based page index; printed numbers add 1.
		/// </summary>
		private Dictionary<int, int> _pageNumbers;
		private int _depth;
		/// <summary>
		/// Set only when owners are requested; it maps an object to the owner of the tag its number
		/// entry belongs to.
		/// </summary>
		private Dictionary<IndirectObject, IndirectObject> _owners;
		public bool compact;
		public StringBuilder output = new StringBuilder();
		public List<string> pendingWarnings = new List<string>();

		public TreeDumpWriter() { }

		/// <summary>
		/// Owners are collected before the walk, so warnings from that step wait in the buffer and
		/// are written after the first element to close.
		/// </summary>
		public static StringBuilder Dump( Dictionary<int, int> pageNumbers, SvgDocument element, bool includeOwners, bool compact ) {
			TreeDumpWriter h = new TreeDumpWriter();
			h._pageNumbers = pageNumbers;
			h.compact = compact;
			if ( includeOwners ) {
				h.CollectOwners( element );
			}
			h.Walk( element );
			return h.output;
		}

		/// <summary>
		/// Builds a fresh StructureTree over the element's document to reach its ID mapper. For
		/// each key, a tag from the entry map is required. The mapped atom may be an array, whose
		/// entries are each resolved, or a single reference; other kinds are ignored. Each resolved
		/// object records the tag's owner, and later keys overwrite earlier ones.
		/// </summary>
		private void CollectOwners( SvgDocument element ) {
			_owners = new Dictionary<IndirectObject, IndirectObject>();
			Atom k;
			ContentTag at;
			StructureTree tree = new StructureTree( element.GetDocument().Document );
			IndirectObject value, r;
			foreach ( KeyValuePair<int, Atom> a in tree.GetIdMapper().GetAtomMap() ) {
				at = null;
				tree.GetIdMapper().GetEntryMap().TryGetValue( a.Key, out at );
				if ( at == null ) {
					OnWarning( $"{ManifestStrings.ResolveString( -42370682 )}{a.Key}{ManifestStrings.ResolveString( -42370591 )}", element );
				} else {
					k = element.GetDocument().ResolveAtom( a.Value );
					if ( k is ArrayAtom ) {
						foreach ( Atom j in (ArrayAtom)k ) {
							value = element.GetDocument().ResolveObject( j );
							if ( value == null ) {
								OnWarning( ManifestStrings.ResolveString( -42370617 ) + k.ToString() + ManifestStrings.ResolveString( -42369504 ), element );
							} else {
								_owners[value] = at.owner;
							}
						}
						continue;
					}
					if ( k is ReferenceAtom2 ) {
						r = element.GetDocument().ResolveObject( k );
						if ( r == null ) {
							OnWarning( ManifestStrings.ResolveString( -42369513 ) + k.ToString() + ManifestStrings.ResolveString( -42369504 ), element );
						} else {
							_owners[r] = at.owner;
						}
					}
				}
			}
		}

		/// <summary>
		/// The page number is shown only when the style's object is a known page; a missing object
		/// or an unknown page adds a warning instead. Object ids are left out in compact mode.
		/// </summary>
		public override void OnElementStart( SvgDocument element, PageRef page ) {
			string indent = new string( '\t', _depth );
			string tag = element.GetId() == ManifestStrings.ResolveString( -42073717 ) ? ManifestStrings.ResolveString( -42008838 ) : element.GetClass();
			output.Append( indent + ManifestStrings.ResolveString( -42053623 ) + tag );
			if ( element.GetStyle() != null ) {
				int parentInternalCode = 0;
				if ( element.GetStyle().GetOwningDocument() == null ) {
					OnWarning( ManifestStrings.ResolveString( -42369409 ), element );
				} else if ( _pageNumbers.TryGetValue( element.GetStyle().GetOwningDocument().ObjectId, out parentInternalCode ) == false ) {
					OnWarning( ManifestStrings.ResolveString( -42369363 ), element );
				} else {
					output.Append( $"{ManifestStrings.ResolveString( -42369300 )}{parentInternalCode + 1}{ManifestStrings.ResolveString( -42054799 )}" );
				}
			}
			if ( element.GetOwningDocument() != null ) {
				if ( compact == false ) {
					output.Append( $"{ManifestStrings.ResolveString( -42369296 )}{element.GetOwningDocument().ObjectId}{ManifestStrings.ResolveString( -42054799 )}" );
				}
				if ( _owners != null ) {
					IndirectObject paired = null;
					_owners.TryGetValue( element.GetOwningDocument(), out paired );
					if ( paired != null ) {
						output.Append( $"{ManifestStrings.ResolveString( -42369341 )}{paired.GetType().Name}{ManifestStrings.ResolveString( -42369321 )}{paired.ObjectId}{ManifestStrings.ResolveString( -42054799 )}" );
					}
				}
			}
			output.Append( ManifestStrings.ResolveString( -42369246 ) );
			// Mask and filter text is HTML-encoded and split on CR and LF with empty pieces
			// dropped, and each piece is written on its own indented line.
			if ( element.GetMask() != null ) {
				foreach ( string t in WebUtility.HtmlEncode( element.GetMask() ).Split( new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries ) ) {
					output.Append( indent + ManifestStrings.ResolveString( -42369224 ) + t + ManifestStrings.ResolveString( -42369268 ) );
				}
			}
			if ( element.GetFilter() != null ) {
				foreach ( string t in WebUtility.HtmlEncode( element.GetFilter() ).Split( new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries ) ) {
					output.Append( indent + ManifestStrings.ResolveString( -42369258 ) + t + ManifestStrings.ResolveString( -42369181 ) );
				}
			}
			// Incremented after the opening line, so this element's content callbacks indent with
			// _depth - 1, the same indent as the element itself.
			_depth++;
		}

		public override void OnMarkedContent( PageRef page, int mcid ) {
			string indent = new string( '\t', _depth - 1 );
			output.Append( $"{indent}{ManifestStrings.ResolveString( -42369166 )}{mcid}{ManifestStrings.ResolveString( -42369216 )}" );
		}

		/// <summary>
		/// The stream id is left out in compact mode; a page missing from the page map adds a
		/// warning and no number.
		/// </summary>
		public override void OnObjectReference( StreamObject stream, IndirectObject owner, int mcid, PageRef page ) {
			string indent = new string( '\t', _depth - 1 );
			output.Append( $"{indent}{ManifestStrings.ResolveString( -42369166 )}{mcid}{ManifestStrings.ResolveString( -42054799 )}" );
			if ( compact == false ) {
				output.Append( $"{ManifestStrings.ResolveString( -42369187 )}{stream.ObjectId}{ManifestStrings.ResolveString( -42054799 )}" );
			}
			if ( page != null ) {
				int pi = 0;
				if ( _pageNumbers.TryGetValue( page.ObjectId, out pi ) == false ) {
					OnWarning( ManifestStrings.ResolveString( -42369117 ), null );
				} else {
					output.Append( $"{ManifestStrings.ResolveString( -42369300 )}{pi + 1}{ManifestStrings.ResolveString( -42054799 )}" );
				}
			}
			output.Append( ManifestStrings.ResolveString( -42369042 ) );
		}

		public override void OnStructReference( IndirectObject target ) {
			string indent = new string( '\t', _depth - 1 );
			output.Append( $"{indent}{ManifestStrings.ResolveString( -42369030 )}" );
			if ( compact == false ) {
				output.Append( $"{ManifestStrings.ResolveString( -42369086 )}{target.ObjectId}{ManifestStrings.ResolveString( -42054799 )}" );
			}
			output.Append( $"{ManifestStrings.ResolveString( -42369058 )}{target.GetType().Name}{ManifestStrings.ResolveString( -42369216 )}" );
		}

		public override void OnElementEnd( SvgDocument element, PageRef page ) {
			// Decremented before use so the closing line matches the opening line's indent; then
			// every buffered warning is written and the buffer emptied.
			string indent = new string( '\t', --_depth );
			string tag = element.GetId() == ManifestStrings.ResolveString( -42073717 ) ? ManifestStrings.ResolveString( -42008838 ) : element.GetClass();
			output.Append( indent + ManifestStrings.ResolveString( -42370008 ) + tag + ManifestStrings.ResolveString( -42369246 ) );
			foreach ( string i in pendingWarnings ) {
				output.Append( indent + ManifestStrings.ResolveString( -42370015 ) + i + ManifestStrings.ResolveString( -42369996 ) );
			}
			pendingWarnings.Clear();
		}

		/// <summary>
		/// Only buffers the message; the element is not used.
		/// </summary>
		public override void OnWarning( string message, Element element ) {
			pendingWarnings.Add( message );
		}
	}

	/// <summary>
	/// Empties the dictionary of every structure element reached. Elements are collected during the
	/// walk and cleared only after it ends, so the walk sees the tree unchanged.
	/// </summary>
	private sealed class ClearingWalker : TreeWalker {
		private Document2 _h;
		private List<SvgDocument> _tags = new List<SvgDocument>();

		public ClearingWalker() { }

		public static void Clear( Document2 h, SvgDocument element ) {
			ClearingWalker n = new ClearingWalker { _h = h };
			n.Walk( element );
			foreach ( SvgDocument c in n._tags ) {
				// Elements whose atom is not a dictionary are left as they are.
				DictAtom dict = c.GetAtom() as DictAtom;
				if ( dict != null ) {
					dict.Clear();
				}
			}
		}

		public override void OnElementStart( SvgDocument element, PageRef page ) {
			_tags.Add( element );
		}
	}

	/// <summary>
	/// Removes children from the tree by keeping one flag per child of each open element and
	/// deleting flagged children when that element ends. A marked-content or object child is kept
	/// only if its number has a range in the relevant content. A structure child is flagged to keep
	/// at its own start, though its end can clear that flag.
	/// </summary>
	private sealed class TagFilterWalker : TreeWalker {
		private Document2 _h;
		// If _included == null, then the list of included tags is not filtered
		private HashSet<string> _included;
		/// <summary>
		/// One flag list per open element, indexed like its children; the list pushed by Filter
		/// holds the root's own flag.
		/// </summary>
		private Stack<List<bool>> _s = new Stack<List<bool>>();
		/// <summary>
		/// Numbers that have ranges in the content bound to each open element, used for its
		/// marked-content children.
		/// </summary>
		private Stack<HashSet<int>> _ids = new Stack<HashSet<int>>();

		public TagFilterWalker() { }

		public static void Filter( Document2 h, SvgDocument element, HashSet<string> included ) {
			TagFilterWalker f = new TagFilterWalker { _h = h };
			f._s.Push( new List<bool>() );
			f._included = included;
			f.Walk( element );
		}

		/// <summary>
		/// The element's own keep flag goes into its parent's list before its own lists are pushed.
		/// </summary>
		public override void OnElementStart( SvgDocument element, PageRef page ) {
			ContentTag owner = ResolveTag( ElementExtensions.GetElementBinding( element ) );
			AddFlag( true );
			_s.Push( new List<bool>() );
			_ids.Push( CollectIds( owner ) );
		}
		public override void OnMarkedContent( PageRef page, int mcid ) {
			ResolveTag( page );
			// Membership is tested against the set of the enclosing element, not against the page
			// passed in.
			AddFlag( _ids.Peek().Contains( mcid ) );
		}
		public override void OnObjectReference( StreamObject stream, IndirectObject owner, int mcid, PageRef page ) {
			ContentTag o = ResolveTag( stream, owner );
			AddFlag( CollectIds( o ).Contains( mcid ) );
		}
		public override void OnStructReference( IndirectObject target ) {
			ContentTag at = ResolveTag( target );
			AddFlag( at != null );
		}

		/// <summary>
		/// Pads with true up to the current child's position, since null children and children that
		/// raise no callback get no flag of their own. If children 0 and 1 produced nothing and
		/// child 2 is dropped, the list becomes true, true, false.
		/// </summary>
		private void AddFlag( bool keep ) {
			List<bool> flags = _s.Peek();
			while ( flags.Count < _childIndex ) {
				flags.Add( true );
			}
			flags.Add( keep );
		}
		/// <summary>
		/// Flags are applied from the end so removals do not shift the positions of children still
		/// to be checked; children beyond the list's length are kept.
		/// </summary>
		public override void OnElementEnd( SvgDocument element, PageRef page ) {
			List<bool> e = _s.Pop();
			_ids.Pop();
			for ( int ug = e.Count - 1; ug >= 0; --ug ) {
				if ( e[ug] == false ) {
					element.GetDefs().RemoveAt( ug );
				}
			}
			// With a filter set, an element left without children whose GetClass value is in the
			// set clears its own flag in the parent's list. That flag is the last entry there,
			// because later siblings have not been visited yet, so the parent then removes the
			// element.
			if ( _included != null ) {
				if ( ( element.GetDefs() == null ) || ( element.GetDefs().Count == 0 ) ) {
					if ( _included.Contains( element.GetClass() ) ) {
						List<bool> all = _s.Peek();
						all[all.Count - 1] = false;
					}
				}
			}
		}

		/// <summary>
		/// Takes an element and extracts all mcids
		/// </summary>
		private HashSet<int> CollectIds( ContentTag element ) {
			// A null tag gives an empty set; ResolveTag has already parsed the tag's ranges.
			HashSet<int> result = new HashSet<int>();
			if ( element != null ) {
				foreach ( KeyValuePair<int, ContentTag.MarkedRange> e in element.GetRanges() ) {
					result.Add( e.Key );
				}
			}
			return result;
		}
	}

	/// <summary>
	/// Optionally clears each element's mask. Optionally rebuilds it from the text of the element's
	/// direct content children, joined with the separator, together with the area that text covers.
	/// </summary>
	private sealed class TextReplaceWalker : TreeWalker {
		private bool _clearOutpuIntents;
		private bool _fixTextValue;
		private string _l = string.Empty;
		/// <summary>
		/// One text state per open element. Content callbacks add to the top one, so text from
		/// nested elements is not added to their ancestors.
		/// </summary>
		private Stack<TextState> _sc = new Stack<TextState>();

		public TextReplaceWalker() { }

		public static void Replace( Document2 h, SvgDocument element, bool clearText, bool collectText, string separator ) {
			new TextReplaceWalker() { _clearOutpuIntents = clearText, _fixTextValue = collectText, _l = separator }.Walk( element );
		}

		public override void OnElementStart( SvgDocument element, PageRef page ) {
			if ( _clearOutpuIntents ) {
				element.SetMask( null );
			}
			if ( _fixTextValue ) {
				_sc.Push( new TextState() );
			}
		}
		public override void OnMarkedContent( PageRef page, int mcid ) {
			if ( _fixTextValue ) {
				AppendText( ResolveTag( page ), mcid );
			}
		}
		public override void OnObjectReference( StreamObject stream, IndirectObject owner, int mcid, PageRef page ) {
			if ( _fixTextValue ) {
				AppendText( ResolveTag( stream, owner ), mcid );
			}
		}
		/// <summary>
		/// A structure reference adds the text spanning all of the target's numbers. Failures
		/// become a warning, which this class does not override, so the warning is dropped.
		/// </summary>
		public override void OnStructReference( IndirectObject target ) {
			if ( _fixTextValue ) {
				try {
					AppendText( ResolveTag( target ) );
				} catch ( Exception e ) {
					OnWarning( $"{ManifestStrings.ResolveString( -42370740 )}{target.ObjectId}{ManifestStrings.ResolveString( -42183525 )}{e.Message}", null );
				}
			}
		}
		/// <summary>
		/// Only non-empty text replaces the mask, together with the collected area; an element
		/// without a style gets one built from the page passed to OnElementEnd.
		/// </summary>
		public override void OnElementEnd( SvgDocument element, PageRef page ) {
			if ( _fixTextValue ) {
				TextState p = _sc.Pop();
				string c = p.text.ToString();
				if ( string.IsNullOrEmpty( c ) == false ) {
					element.SetMask( c );
					ElementExtensions.SetValueElement( element, p.state );
					if ( element.GetStyle() == null ) {
						element.SetStyle( new StyleRule( page ) );
					}
				}
			}
		}

		/// <summary>
		/// Keys come in ascending order from the sorted map, so this covers the lowest to the
		/// highest number.
		/// </summary>
		private void AppendText( ContentTag tag ) {
			tag.ParseRanges();
			if ( tag.GetRanges().Count == 0 ) {
				return;
			}
			List<int> keys = new List<int>( tag.GetRanges().Keys );
			AppendText( tag, keys[0], keys[keys.Count - 1] );
		}

		private void AppendText( ContentTag tag, int mcid ) {
			AppendText( tag, mcid, mcid );
		}

		/// <summary>
		/// Returns without change if either number has no range. Every operator index from the
		/// first range's start to the last range's end is scanned, including any between the two
		/// ranges: ranges 3 to 7 and 15 to 20 scan 3 through 20. Each non-empty text is appended
		/// after the separator, and each area found is merged with the current one and becomes the
		/// new current area.
		/// </summary>
		private void AppendText( ContentTag tag, int firstMcid, int lastMcid ) {
			tag.ParseTexts();
			TextState g;
			ContentTag.MarkedRange first;
			if ( tag.GetRanges().TryGetValue( firstMcid, out first ) == false ) {
				return;
			}
			ContentTag.MarkedRange second = first;
			if ( ( firstMcid != lastMcid ) && ( tag.GetRanges().TryGetValue( lastMcid, out second ) == false ) ) {
				return;
			}
			g = _sc.Peek();
			for ( int i = first.GetStart(); i <= second.GetEnd(); ++i ) {
				string text = null;
				tag.GetTexts().TryGetValue( i, out text );
				XRect2 zone = null;
				tag.GetGraphicsStates().TryGetValue( i, out zone );
				if ( string.IsNullOrEmpty( text ) == false ) {
					if ( g.text.Length > 0 ) {
						g.text.Append( _l );
					}
					g.text.Append( text );
				}
				if ( zone != null ) {
					zone.Enclose( g.state, false );
					g.state = zone;
				}
			}
		}

		internal sealed class TextState {
			public XRect2 state;
			public StringBuilder text = new StringBuilder();

			public TextState() { }
		}
	}

	/// <summary>
	/// For each element, merges the bounds of its direct structure children page by page; an
	/// element gets an entry only when at least one child has bounds on a known page.
	/// </summary>
	private sealed class ReferenceCollector : TreeWalker {
		private Document2 _h;
		private Stack<List<PendingEntry>> _s = new Stack<List<PendingEntry>>();
		private Dictionary<SvgDocument, Dictionary<PageRef, XRect2>> _ownership = new Dictionary<SvgDocument, Dictionary<PageRef, XRect2>>();

		public ReferenceCollector() { }

		public static Dictionary<SvgDocument, Dictionary<PageRef, XRect2>> Collect( Document2 h, SvgDocument element ) {
			ReferenceCollector c = new ReferenceCollector { _h = h };
			c._s.Push( new List<PendingEntry>() );
			c.Walk( element );
			return c._ownership;
		}

		/// <summary>
		/// The element's own first-value bounds and page are queued in its parent's list, and a new
		/// list is opened for its children.
		/// </summary>
		public override void OnElementStart( SvgDocument element, PageRef page ) {
			XRect2 bounds = ElementExtensions.ExtractFirstValue( element );
			_s.Peek().Add( new PendingEntry( page, bounds ) );
			_s.Push( new List<PendingEntry>() );
		}

		/// <summary>
		/// Children without a page or bounds are skipped. The first bounds seen for a page become
		/// that page's entry, and later ones are merged into it.
		/// </summary>
		public override void OnElementEnd( SvgDocument element, PageRef page ) {
			Dictionary<PageRef, XRect2> g = new Dictionary<PageRef, XRect2>();

			foreach ( PendingEntry e in _s.Peek() ) {
				if ( ( e.page != null ) && ( e.state != null ) ) {
					XRect2 j;
					g.TryGetValue( e.page, out j );
					if ( j == null ) {
						g[e.page] = e.state;
					} else {
						j.Enclose( e.state );
					}
				}
			}
			if ( g.Count > 0 ) {
				_ownership[element] = g;
			}
			_s.Pop();
		}

		internal sealed class PendingEntry {
			public PageRef page;
			public XRect2 state;

			public PendingEntry( PageRef page, XRect2 state ) {
				this.page = page;
				this.state = state;
			}
		}
	}
}
