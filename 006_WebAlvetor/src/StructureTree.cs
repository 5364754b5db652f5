/*
 * Wraps the document catalog's structure-tree root and runs operations over it. The constructor
 * wraps the root entry when the catalog has one, and EnsureStructure creates the root and its
 * supporting lists when they are missing. Most public operations throw when there is no root, then
 * hand the root to one of the walkers. ReorderMarkedContent and ApplyLanguage group elements'
 * marked-content numbers by page, parse each page's content with ContentTag, edit operand atoms in
 * place and write the bytes back to the page. Page numbers come from a map built once by stepping
 * the document through its pages.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class StructureTree {

	[DebuggerBrowsable( DebuggerBrowsableState.Never )] private Document2 _h;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )] private Catalog _doc;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )] private LinkIndex _weakCache;
	/// <summary>
	/// Object id to zero-based page index, built on first use by _GetPageRefToPageNum and never
	/// refreshed.
	/// </summary>
	[DebuggerBrowsable( DebuggerBrowsableState.Never )] private Dictionary<int, int> _refToPageNum;

	/// <summary>
	/// This and _parentTree wrap the same root atom through two element types.
	/// </summary>
	[DebuggerBrowsable( DebuggerBrowsableState.Never )] private SvgDocument _structureTreeRoot;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )] private ValueElement _parentTree;

	private StructureTree() { }
	public StructureTree( Document2 h ) {
		_h = h;
		_doc = h.IndirectObjectStore.Catalog;
		// Without this entry the root, its second wrapper and the ID mapper stay null, and most
		// operations below throw.
		Atom _structTreeRootAtom = Atom.GetChild( _doc.Content, ManifestStrings.ResolveString( -42073717 ) );
		if ( _structTreeRootAtom != null ) {
			_structureTreeRoot = new SvgDocument( _structTreeRootAtom, _doc );
			_parentTree = new ValueElement( _structTreeRootAtom, _doc );
			_weakCache = new LinkIndex( this );
		}
	}

	public Catalog GetCatalog() { return _doc; }
	public SvgDocument GetStructTree() { return _structureTreeRoot; }
	internal ValueElement GetRoleMap() { return _parentTree; }
	public LinkIndex GetIdMapper() { return _weakCache; }

	/// <summary>
	/// This ensures that the needed lists are in place to support tagged PDFs.
	/// </summary>
	public void EnsureStructure() {
		// Each missing part is created and existing ones are kept, while two flags are switched on
		// each time. A newly created root is wrapped again afterwards so later calls work on that
		// object.
		PageElement3 document = new PageElement3( _doc );

		if ( document.GetPageBounds() == null ) {
			document.SetPageBounds( new CollectionElement( document, CreateMode.Default ) );
		}
		document.GetPageBounds().SetSixthFlag( true );

		if ( document.GetPageRotation() == null ) {
			document.SetPageRotation( new MarkInfoDictionary( document, CreateMode.Default ) );
		}
		document.GetPageRotation().SetEnabled( true );

		// A root counts as missing when it has no object behind it; the new one starts with index
		// 0.
		if ( _structureTreeRoot?.GetOwningDocument() == null ) {
			ValueElement newStructureTreeRoot = new ValueElement( document, CreateMode.Default );
			newStructureTreeRoot.SetName( ManifestStrings.ResolveString( -42073717 ) );
			newStructureTreeRoot.SetIndex( 0 );

			document.SetPageTransitions( newStructureTreeRoot );

			_structureTreeRoot = new SvgDocument( newStructureTreeRoot.GetOwningDocument() );
			_parentTree = new ValueElement( newStructureTreeRoot.GetOwningDocument() );
			_weakCache = new LinkIndex( this );
		}

		if ( _parentTree.GetItems() == null ) {
			_parentTree.SetItems( new ArrayElement<SvgDocument>( _parentTree, CreateMode.Default ) );
		}

		if ( _parentTree.GetChildren() == null ) {
			_parentTree.SetChildren( new ElementArray<Element>( _parentTree, CreateMode.Default ) );
		}

		if ( _parentTree.GetChildren().GetEntries() == null ) {
			_parentTree.GetChildren().SetNumbers( new ArrayElement<Element>( _parentTree, CreateMode.Default ) );
		}

		if ( _parentTree.GetRoleElement() == null || !( _parentTree.GetRoleElement().GetAtom() is DictAtom ) ) {
			_parentTree.SetRoleElement( new Element( new DictAtom(), _parentTree.GetDocument() ) );
		}

		if ( _parentTree.GetClassMap() == null || !( _parentTree.GetClassMap().GetAtom() is DictAtom ) ) {
			_parentTree.SetClassMap( new DictElement<ArrayElement<AnnotatedElement>>( _parentTree, CreateMode.Default ) );
		}

		ElementNumberTree<Element> parentTree = new ElementNumberTree<Element>( _parentTree.GetChildren() );

		int newParentTreeNextKey = _parentTree.GetIndex().GetValueOrDefault();

		// Make sure the next index is greater than every key already in the tree
		int highestParentTreeNumber = -1;
		using ( NameOrNumberTree<int, Element>.KeyCollection.KeyEnumerator keys = parentTree.GetKeyCollection().GetKeyEnumerator() ) {
			while ( keys.MoveNext() ) {
				highestParentTreeNumber = Math.Max( highestParentTreeNumber, keys.Current );
			}
		}

		// The stored next key only moves up: a stored 4 with keys up to 7 becomes 8. With no keys,
		// highest stays -1, so the stored value is kept unless it is below 0.
		_parentTree.SetIndex( Math.Max( newParentTreeNextKey, highestParentTreeNumber + 1 ) );
	}

	public string GetDocumentTitle() {
		DocumentMetadata info = _h.IndirectObjectStore.Catalog.Metadata;
		return info != null ? info.Title : null;
	}
	public void SetDocumentTitle( string title ) {
		// Metadata is created on the first set.
		if ( _h.IndirectObjectStore.Catalog.Metadata == null ) {
			_h.IndirectObjectStore.Catalog.Metadata = new DocumentMetadata( _h.IndirectObjectStore );
		}
		_h.IndirectObjectStore.Catalog.Metadata.Title = title;
	}

	/// <summary>
	/// Preorder search, parent before children, following only structure children; a match needs
	/// exact string equality with GetClass.
	/// </summary>
	public List<SvgDocument> FindByTag( string type ) {
		if ( _structureTreeRoot == null ) {
			throw new Exception( ManifestStrings.ResolveString( -42369786 ) );
		}
		List<SvgDocument> results = new List<SvgDocument>();
		_FindElementsOfType( _structureTreeRoot, results, type );
		return results;
	}
	private void _FindElementsOfType( SvgDocument element, List<SvgDocument> results, string type ) {
		if ( element == null ) {
			return;
		}
		if ( element.GetClass() == type ) {
			results.Add( element );
		}
		if ( element.GetDefs() != null ) {
			foreach ( Element child in element.GetDefs() ) {
				if ( child is SvgDocument ) {
					_FindElementsOfType( (SvgDocument)child, results, type );
				}
			}
		}
	}

	/// <summary>
	/// Preorder list starting with startPoint; non-structure children appear in place among the
	/// structure elements around them.
	/// </summary>
	internal List<Element> CollectDescendants( SvgDocument startPoint ) {
		List<Element> allItems = new List<Element>();
		_GetAllStructureElementsAndContentItems( startPoint, allItems );
		return allItems;
	}
	private void _GetAllStructureElementsAndContentItems( SvgDocument element, List<Element> results ) {
		if ( element == null ) {
			return;
		}
		results.Add( element );
		if ( element.GetDefs() != null ) {
			foreach ( Element child in element.GetDefs() ) {
				SvgDocument childSvElement = child as SvgDocument;
				if ( childSvElement == null ) {
					results.Add( child );
				} else {
					_GetAllStructureElementsAndContentItems( childSvElement, results );
				}
			}
		}
	}

	public StringBuilder DumpText( bool compact ) {
		return DumpText( false, compact );
	}

	/// <summary>
	/// The page map is built before the dump so page numbers can be printed.
	/// </summary>
	internal StringBuilder DumpText( bool includeOwners, bool compact ) {
		if ( _structureTreeRoot == null ) {
			throw new Exception( ManifestStrings.ResolveString( -42369786 ) );
		}
		return TreeDumpWriter.Dump( _GetPageRefToPageNum(), _structureTreeRoot, includeOwners, compact );
	}

	public void ColorizeMarkedContent() {
		if ( _structureTreeRoot == null ) {
			throw new Exception( ManifestStrings.ResolveString( -42369786 ) );
		}
		ColorMarkingWalker.ApplyColors( _h, _structureTreeRoot );
	}

	/// <summary>
	/// Nothing happens when both flags are false. The arguments pass to the walker as its
	/// clear-text flag, collect-text flag and separator, in that order.
	/// </summary>
	public void ReplaceText( bool replaceSubstrings, bool wholeWords, string replacement ) {
		if ( _structureTreeRoot == null ) {
			throw new Exception( ManifestStrings.ResolveString( -42369786 ) );
		}

		if ( replaceSubstrings || wholeWords ) {
			TextReplaceWalker.Replace( _h, _structureTreeRoot, replaceSubstrings, wholeWords, replacement );
		}
	}

	public void FilterByTags( string[] names ) {
		if ( _structureTreeRoot == null ) {
			throw new Exception( ManifestStrings.ResolveString( -42369786 ) );
		}
		// A null array means no filter set, so the walker removes only content whose numbers have
		// no range.
		HashSet<string> tagNamesHashSet = names != null ? new HashSet<string>( names ) : null;
		TagFilterWalker.Filter( _h, _structureTreeRoot, tagNamesHashSet );
	}

	/// <summary>
	/// Per page, the image gets a resource name, and every name operand of one operator inside the
	/// given elements' ranges is pointed at that name. The page content is then rewritten.
	/// </summary>
	public void ReorderMarkedContent( List<SvgDocument> svElements, PixMap pixMap ) {
		if ( _structureTreeRoot == null ) {
			throw new Exception( ManifestStrings.ResolveString( -42369786 ) );
		}
		ContentTag content;
		int i;
		PageRef page;
		HashSet<string> replacedNames;
		NameAtom nameAtom;
		byte[] bytes;
		IList<Tuple<string, int>> tokens;
		OperatorAtom op;
		int nameIndex;
		string name, resourceName;
		ContentTag.MarkedRange range;
		foreach ( KeyValuePair<PageRef, HashSet<int>> entry in _GetElementsByPage( svElements ) ) {
			page = entry.Key;
			content = new ContentTag( page, page );
			content.ParseRanges();
			// The returned name is the one the rewritten page content refers to.
			resourceName = page.GetNamedValue( pixMap, ManifestStrings.ResolveString( -42064151 ), ManifestStrings.ResolveString( -42369689 ) + pixMap.ObjectId.ToString() );
			replacedNames = new HashSet<string>();
			foreach ( int mcid in entry.Value ) {
				if ( content.GetRanges().TryGetValue( mcid, out range ) ) {
					for ( i = range.GetStart(); i <= range.GetEnd(); i++ ) {
						op = content.GetContent()[i] as OperatorAtom;
						if ( op != null && op.Text == ManifestStrings.ResolveString( -42046454 ) && i != 0 ) {
							nameAtom = content.GetContent()[i - 1] as NameAtom;
							if ( nameAtom != null ) {
								replacedNames.Add( nameAtom.Text );
								nameAtom.Text = resourceName;
							}
						}
					}
				}
			}
			// The new bytes are written to the page, leaving out the first and last byte of the
			// serialized array.
			bytes = content.GetContent().GetBytes();
			AtomUtilities.ApplyBytes( page, bytes, 1, bytes.Length - 2 );
			// A replaced name still used by that operator elsewhere on the page is kept out of the
			// set. The rest, no longer referenced in the content, are passed to SetEntry for the
			// page.
			tokens = OperatorAtom.GetTokens( content.GetContent(), new string[] { ManifestStrings.ResolveString( -42046454 ) } );
			for ( i = 0; i < tokens.Count; i++ ) {
				nameIndex = tokens[i].Item2 - 1;
				if ( nameIndex >= 0 ) {
					name = Atom.GetNameText( content.GetContent()[nameIndex] );
					if ( name != null ) {
						replacedNames.Remove( name );
					}
				}
			}
			foreach ( string unusedName in replacedNames ) {
				AtomUtilities.SetEntry( page, ManifestStrings.ResolveString( -42064151 ), unusedName );
			}
		}
	}

	/// <summary>
	/// Groups the numbers of every content item under each element by page. The element's own
	/// binding gives the page; without one, the first descendant structure element that has a
	/// binding supplies it for the remaining items. Items met before any page is known are dropped,
	/// and only non-negative number atoms count.
	/// </summary>
	private Dictionary<PageRef, HashSet<int>> _GetElementsByPage( List<SvgDocument> svElements ) {
		PageRef lastPage;
		Dictionary<PageRef, HashSet<int>> elementsByPage = new Dictionary<PageRef, HashSet<int>>();
		HashSet<int> mcids;
		int mcid;
		foreach ( SvgDocument svElement in svElements ) {
			lastPage = ElementExtensions.GetElementBinding( svElement, this );
			foreach ( Element childElement in CollectDescendants( svElement ) ) {
				if ( lastPage == null && childElement is SvgDocument ) {
					lastPage = ElementExtensions.GetElementBinding( (SvgDocument)childElement, this );
				}
				if ( lastPage != null ) {
					mcid = childElement.GetAtom() is NumberAtom ? ( (NumberAtom)childElement.GetAtom() ).IntValue : -1;
					if ( mcid >= 0 ) {
						mcids = null;
						if ( !elementsByPage.TryGetValue( lastPage, out mcids ) ) {
							mcids = new HashSet<int>();
							elementsByPage[lastPage] = mcids;
						}
						mcids.Add( mcid );
					}
				}
			}
		}
		return elementsByPage;
	}

	/// <summary>
	/// Per page, each text-showing operator inside the given elements' ranges gets its text
	/// replaced, using a font that can show it. A font without an embedded subset is kept, while a
	/// subset font is replaced by a newly added Latin-encoded font with the same PostScript name.
	/// </summary>
	public void ApplyLanguage( List<SvgDocument> svElements, string replacement ) {
		if ( _structureTreeRoot == null ) {
			throw new Exception( ManifestStrings.ResolveString( -42369786 ) );
		}
		ContentTag content;
		int i;
		OperatorAtom op;
		string fontName;
		PageRef page;
		Dictionary<string, string> fontNames;
		StringAtom textAtom;
		NameAtom fontAtom;
		int j, k;
		Atom item;
		ArrayAtom array;
		string newFontName;
		FontObject font;
		byte[] bytes;
		int fontId;
		IDictionary<string, Atom> fonts;
		ContentTag.MarkedRange range;
		int count;
		Atom fontRef;
		foreach ( KeyValuePair<PageRef, HashSet<int>> entry in _GetElementsByPage( svElements ) ) {
			page = entry.Key;
			content = new ContentTag( page, page );
			content.ParseRanges();
			fontNames = new Dictionary<string, string>();
			fonts = page.GetNamedEntries( page.ObjectId, ManifestStrings.ResolveString( -42072043 ) );
			foreach ( int mcid in entry.Value ) {
				if ( content.GetRanges().TryGetValue( mcid, out range ) ) {
					for ( i = range.GetStart(); i <= range.GetEnd(); i++ ) {
						op = content.GetContent()[i] as OperatorAtom;
						// i != 0 ensures there is an operand slot before the operator.
						if ( op != null && i != 0 ) {
							textAtom = null;
							array = null;
							if ( op.Text == ManifestStrings.ResolveString( -42060173 ) ) {
								array = content.GetContent()[i - 1] as ArrayAtom;
								count = array != null ? array.Count : 0;
								// For array operands, the last string is the one that receives the
								// replacement text; numeric adjustments are zeroed and every string
								// is blanked only once a replacement font is known.
								for ( k = 0; k < count; k++ ) {
									item = array[k];
									if ( item is StringAtom ) {
										textAtom = (StringAtom)item;
									}
								}
							} else if ( op.Text == ManifestStrings.ResolveString( -42060166 ) || op.Text == ManifestStrings.ResolveString( -42054799 ) || op.Text == ManifestStrings.ResolveString( -42053583 ) ) {
								textAtom = content.GetContent()[i - 1] as StringAtom;
							}
							if ( textAtom != null ) {
								fontAtom = null;
								// The font operator is searched backwards from two before the text
								// operator and needs a name two atoms before it, so the search
								// stops at 2 to keep j - 2 in range.
								for ( j = i - 2; j >= 2; j-- ) {
									op = content.GetContent()[j] as OperatorAtom;
									if ( op != null && op.Text == ManifestStrings.ResolveString( -42046265 ) ) {
										fontAtom = content.GetContent()[j - 2] as NameAtom;
										if ( fontAtom != null ) {
											break;
										}
									}
								}
								if ( fontAtom != null ) {
									fontName = fontAtom.Text;
									// The choice is made once per font name on the page; null
									// means no usable font, and such text is left unchanged.
									if ( !fontNames.ContainsKey( fontName ) ) {
										newFontName = null;
										fontRef = null;
										if ( fonts.TryGetValue( fontName, out fontRef ) ) {
											font = page.ResolveObject( fontRef ) as FontObject;
											if ( font != null ) {
												if ( !font.HasEmbeddedSubset ) {
													newFontName = fontName;
												} else {
													fontId = _h.AddFont( font.PostScriptName, TextEncoding.Latin, false );
													// A zero id from AddFont leaves the name null.
													if ( fontId != 0 ) {
														newFontName = page.GetNamedValue( _h.IndirectObjectStore[fontId], ManifestStrings.ResolveString( -42072043 ), ManifestStrings.ResolveString( -42369680 ) + fontId.ToString() );
													}
												}
											}
										}
										fontNames[fontName] = newFontName;
									}
									if ( fontNames[fontName] != null ) {
										if ( fontName != fontNames[fontName] ) {
											fontAtom.Text = fontNames[fontName];
										}
										for ( k = 0; array != null && k < array.Count; k++ ) {
											item = array[k];
											if ( item is NumberAtom ) {
												( (NumberAtom)item ).IntValue = 0;
											} else if ( item is StringAtom ) {
												( (StringAtom)item ).Text = string.Empty;
											}
										}
										textAtom.Text = replacement;
									}
								}
							}
						}
					}
				}
			}
			// Bytes are written back even when nothing changed, leaving out the first and last
			// byte as ReorderMarkedContent does.
			bytes = content.GetContent().GetBytes();
			AtomUtilities.ApplyBytes( page, bytes, 1, bytes.Length - 2 );
		}
	}

	/// <summary>
	/// Moves the document through every page to read each page object's id, then restores the
	/// current page. The map is built once, so pages added later are missing, and GetPageNumber
	/// then throws KeyNotFoundException for them.
	/// </summary>
	private Dictionary<int, int> _GetPageRefToPageNum() {
		if ( _refToPageNum == null ) {
			int currentPage = _h.CurrentPage;
			_refToPageNum = new Dictionary<int, int>();
			for ( int i = 0; i < _h.PageCount; i++ ) {
				_h.PageNumber = i + 1;
				PageRef page = _h.IndirectObjectStore[_h.CurrentPage] as PageRef;
				_refToPageNum[page.ObjectId] = i;
			}
			_h.CurrentPage = currentPage;
		}
		return _refToPageNum;
	}

	/// <summary>
	/// Pages are pushed into the tree only when the ID mapper's Materialize reports true.
	/// </summary>
	internal bool TryFlatten() {
		if ( _weakCache.Materialize() ) {
			_AddPagesToTree( _structureTreeRoot, 0 );
			return true;
		}
		return false;
	}
	/// <summary>
	/// Returns the element's bound page, or the single page shared by all its structure children. A
	/// child with no page, or one on a different page, makes the result null and stops the scan, so
	/// later children are not processed. When all agree, a non-root element gets the page bound to
	/// it and its structure children lose their styles; the root at level 0 never gets a binding.
	/// </summary>
	private PageRef _AddPagesToTree( SvgDocument element, int level ) {
		PageRef page = ElementExtensions.GetElementBinding( element );
		if ( page != null ) {
			return page;
		}
		if ( page == null && element.GetDefs() != null ) {
			int count = element.GetDefs().Count;
			for ( int i = 0; i < count; i++ ) {
				SvgDocument childSv = element.GetDefs()[i] as SvgDocument;
				if ( childSv != null ) {
					PageRef childPage = _AddPagesToTree( childSv, level + 1 );
					if ( childPage == null ) {
						return null;
					}
					if ( page == null ) {
						page = childPage;
					} else if ( childPage.ObjectId != page.ObjectId ) {
						return null;
					}
				}
			}
			if ( page != null && level != 0 ) {
				ElementExtensions.SetElementBinding( element, page );
				for ( int i = 0; i < count; i++ ) {
					SvgDocument childSv = element.GetDefs()[i] as SvgDocument;
					if ( childSv != null ) {
						childSv.SetStyle( null );
					}
				}
			}
		}
		return page;
	}

	public int GetPageNumber( PageRef page ) {
		return GetPageNumber( page.ObjectId );
	}
	/// <summary>
	/// Pages are counted from 1: the third page is stored as 2 and returned as 3.
	/// </summary>
	public int GetPageNumber( int pageNum ) {
		return _GetPageRefToPageNum()[pageNum] + 1;
	}
}
