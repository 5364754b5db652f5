/*
 * Configures and runs an export pass over a Document3. The constructor sets writer defaults, and
 * the Get/Set pairs keep options either in fields here or in the shared ExportState. Export reads
 * those options in one pass: it groups pages by level, turns fragments into chain, text and image
 * items numbered per level through StartLevel, and rewrites content streams with
 * ContentStreamWriter3. It then creates one object per group under a stack of parents, attaches
 * list and table nodes through Link, and writes a table of level rows. Optional font and
 * TaggedContentWriter passes run next, and root entries are set last.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

[System.ComponentModel.Category ( "Component" )]
internal sealed partial class ExportOptions
	{
	[System.ComponentModel.Category ( "Settings" )]
	[System.ComponentModel.Description ( "Default constructor." )]
	public ExportOptions ( Document3 session )
		{
		// The state must exist before the calls below, since GetDocument and GetWriter read it.
		// The keep-structure value set on the writer here is replaced at the start of Export by
		// this object's own keepStructure field, which defaults to false.
		this.state = new ExportState ( session );

		GetDocument().SetUseOriginal ( true );
		GetWriter().SetOptimize ( false );
		GetWriter().SetKeepStructure ( false );
		GetWriter().SetTolerance ( 0.375 );
		}

	[DebuggerBrowsable ( DebuggerBrowsableState.Never )]
	private ExportState state;
	public PageContents GetDocument() { return this.state.GetDocument(); }
	/// <summary>
	/// Passes the value on only when it differs from the current one by the != operator, so setting
	/// the same document again makes no call into the state.
	/// </summary>
	public void SetDocument ( PageContents value ) { if ( this.state.GetDocument() != value ) { this.state.SetDocument ( value ); } }

	/// <summary>
	/// Read only at the start of Export, where it is copied to the writer.
	/// </summary>
	private bool keepStructure;
	public bool GetKeepStructure() { return this.keepStructure; }
	public void SetKeepStructure ( bool value ) { this.keepStructure = value; }
	/// <summary>
	/// Checked in Export together with the scanner's marked ids to decide whether a rewritten
	/// stream goes through SwapMarkedRuns.
	/// </summary>
	internal bool GetCompressText() { return this.compressText; }
	internal void SetCompressText ( bool value ) { this.compressText = value; }

	[DebuggerBrowsable ( DebuggerBrowsableState.Never )]
	private bool emitTagging = true;
	public bool GetEmitTagging() { return this.emitTagging; }
	public void SetEmitTagging ( bool value ) { this.emitTagging = value; }
	[DebuggerBrowsable ( DebuggerBrowsableState.Never )]
	private bool emitForms = true;
	public bool GetEmitForms() { return this.emitForms; }
	public void SetEmitForms ( bool value ) { this.emitForms = value; }
	[DebuggerBrowsable ( DebuggerBrowsableState.Never )]
	private bool compressText = true;
	[DebuggerBrowsable ( DebuggerBrowsableState.Never )]
	private bool includeEmpty = true;
	public bool GetIncludeEmpty() { return this.includeEmpty; }
	public void SetIncludeEmpty ( bool value ) { this.includeEmpty = value; }
	internal ExportState GetState() { return this.state; }
	internal ExportWriter GetWriter() { return this.state.GetWriter(); }
	/// <summary>
	/// These options live in the shared ExportState rather than in fields here, so anything reading
	/// the state through GetState sees the same values.
	/// </summary>
	public bool GetSmoothing() { return GetState().GetSmoothing(); }
	public void SetSmoothing ( bool value ) { GetState().SetSmoothing ( value ); }
	public bool GetEmbedFonts() { return GetState().GetEmbedFonts(); }
	public void SetEmbedFonts ( bool value ) { GetState().SetEmbedFonts ( value ); }
	public bool GetOmitHidden() { return GetState().GetOmitHidden(); }
	public void SetOmitHidden ( bool value ) { GetState().SetOmitHidden ( value ); }
	public bool GetFlattenLayers() { return GetState().GetFlattenLayers(); }
	public void SetFlattenLayers ( bool value ) { GetState().SetFlattenLayers ( value ); }
	public bool GetKeepLinks() { return GetState().GetKeepLinks(); }
	public void SetKeepLinks ( bool value ) { GetState().SetKeepLinks ( value ); }

	public ColorMode GetColorMode() { return GetState().GetColorMode(); }
	public void SetColorMode ( ColorMode value ) { GetState().SetColorMode ( value ); }

	public void Export()
		{
		ExportWriter igpolicy = this.state.GetWriter();
		igpolicy.SetKeepStructure ( this.GetKeepStructure() );
		Document3 document = igpolicy.GetContents().GetDocument();
		// EnableHyphenation is a static field, so this comparison on the root's info sets it for
		// every reader until the next Export. It picks the text direction below, and in the table
		// pass it decides whether cells are visited in order or reversed.
		StyleHelpers.EnableHyphenation = document.GetInfo ( document.Root, StringTable.Get ( 1990454380 ) ) != StringTable.Get ( 1990469680 );
		igpolicy.SetTextDirection ( StyleHelpers.EnableHyphenation ? TextStyle.TextDirection2.LeftToRight : TextStyle.TextDirection2.RightToLeft );

		// run may be null, and then every page gets level 0. Otherwise it is indexed by page
		// position, so it needs at least as many entries as there are pages.
		List< Page > xml = this.state.GetPages();
		int[] run = this.state.GetLevels();

		// parts holds the page groups in order. types maps a key and offset position to the items
		// created there, for ContentStreamWriter3. spans collects every series seen so that chains
		// can claim siblings later. min maps a level to its next free index and max maps a key to
		// its level; both are updated only through StartLevel. maxOld is the current key, maxNew
		// its level and minValue the running index for that level.
		List< PageGroup > parts = new List< PageGroup >();
		Dictionary< PositionKey, List< PageItem > > types = new Dictionary< PositionKey, List< PageItem > >();
		HashSet< SeriesData > spans = new HashSet< SeriesData >();
		SortedDictionary< int, int > min = new SortedDictionary< int, int >();
		SortedDictionary< int, int > max = new SortedDictionary< int, int >();
		int minValue = 0;
		int maxOld = 0;
		int maxNew = 0;
		PageGroup bin = null;
		for ( int pm = 0; pm < xml.Count; pm++ )
			{
			Page page = xml[ pm ];
			int pos2 = ( run != null ) ? run[ pm ] : 0;
			// A new group starts for the first page, for any page with level 0 or less, and
			// whenever the level changes; pages with the same positive level share a group. With
			// levels 0, 2, 2, 3 the groups are {p0}, {p1, p2}, {p3}.
			if ( null == bin || pos2 <= 0 || pos2 != bin.Level )
				{
				bin = new PageGroup ( page );
				bin.Level = pos2;
				parts.Add ( bin );
				}
			// At most one chain is open at a time, and it is closed at the end of each page, so
			// chains never cross pages. Later ranges on the same page extend it for as long as
			// TryAppend accepts them.
			ChainRun wsPart = null;

			foreach ( PageFragment fragment in page.Fragments )
				{
				if ( null != fragment.Ranges )
					{
					foreach ( CharRange range in fragment.Ranges )
						{
						spans.Add ( range.GetSeries() );
						// When the open chain rejects the range, it is closed into the group and a
						// fresh chain is started for this range below.
						if ( null != wsPart && ! wsPart.TryAppend ( range ) )
							{
							bin.Items.Add ( wsPart );
							wsPart = null;
							}
						if ( null == wsPart )
							{
							wsPart = new ChainRun ( igpolicy );
							wsPart.TryAppend ( range );
							// Only a change of key switches counters, so consecutive chains with
							// the same key keep numbering from the same running index.
							if ( wsPart.NumericValue() != maxOld )
								{
								StartLevel ( min, max, ref maxOld, ref maxNew, ref minValue, wsPart.NumericValue(), wsPart.GetLevel() );
								}
							wsPart.Owner = ( null != page.StructNode ) ? page.StructNode.Owner : null;
							// Only chains with no owner take an index from the running counter;
							// owned chains are not given an index here.
							if ( null == wsPart.Owner )
								{
								wsPart.Index = minValue++;
								}
							PositionKey key = new PositionKey ( range.GetKey(), range.GetOffset() );
							List< PageItem > items = null;
							// Several chains may share a position key, so they accumulate in one
							// list.
							if ( false == types.TryGetValue ( key, out items ) )
								{
								items = new List< PageItem >();
								types[ key ] = items;
								}
							items.Add ( wsPart );
							}
						}
					}
				if ( null != fragment.Text )
					{
					// Text fragments switch counters when the key changes. The level used is the
					// key itself when StyleHelpers.IsImageAt reports an image at that key, and
					// otherwise the fragment's level.
					if ( fragment.Key != maxOld )
						{
						int level = StyleHelpers.IsImageAt ( document, fragment.Key ) ? fragment.Key : fragment.Level;
						StartLevel ( min, max, ref maxOld, ref maxNew, ref minValue, fragment.Key, level );
						}
					PositionKey textKey = new PositionKey ( fragment.Key, fragment.Offset );
					RenderSlot textItem = new RenderSlot ( document, fragment.Level, fragment.Key, minValue++, fragment.Text, fragment.Rect, fragment.Style );
					List< PageItem > textItems = new List< PageItem >();
					textItems.Add ( textItem );
					bin.Items.Add ( textItem );
					// Assigning rather than appending replaces any chains already recorded at the
					// same position with this single text item.
					types[ textKey ] = textItems;
					}
				if ( null != fragment.Image )
					{
					// Unlike the two cases above, an image compares its level with the current
					// level, not its key with the current key, and it takes no index from
					// minValue.
					if ( fragment.Level != maxNew )
						{
						StartLevel ( min, max, ref maxOld, ref maxNew, ref minValue, fragment.Key, fragment.Level );
						}
					IndexedItem imageItem = new IndexedItem ( document, fragment.Level, fragment.Image, fragment.Rect, fragment.Style );
					bin.Items.Add ( imageItem );
					}
				}

			// Closes the page's last open chain, which no later range would otherwise flush.
			if ( null != wsPart )
				{
				bin.Items.Add ( wsPart );
				}
			}

		// StartLevel saves a level's counter only when switching away, so the counter of the final
		// level is stored here. A current key of 0 means no key was ever started.
		if ( maxOld != 0 ) { min[ maxNew ] = minValue; }

		// Runs after every page is grouped, so each chain sees the full set of series in spans.
		foreach ( PageGroup el in parts )
			{
			foreach ( PageItem item in el.Items )
				{
				ChainRun chain = item as ChainRun;
				if ( null != chain )
					{
					chain.ClaimSiblings ( spans );
					}
				}
			}

		HashSet< string > tags = new HashSet< string >() { StringTable.Get ( 1990502319 ), StringTable.Get ( 1990502321 ), StringTable.Get ( 1990502309 ), StringTable.Get ( 1990500603 ), StringTable.Get ( 1990502156 ) };
		// The scanner receives the position map and the key-to-level map built above, and it fills
		// builders, keyed by object id, with the new text for each stream.
		ContentStreamWriter3 scan = new ContentStreamWriter3 ( igpolicy.GetContents(), tags );
		scan.RunsByKey = types;
		scan.IndexMap = max;
		scan.Process();

		foreach ( KeyValuePair< int, System.Text.StringBuilder > entry in scan.builders )
			{
			// Ids that do not resolve to a ContentStream are skipped, and their builder text is
			// dropped.
			ContentStream stream = igpolicy.GetContents().GetDocument().Objects[ entry.Key ] as ContentStream;
			if ( null != stream )
				{
				stream.Clear();
				string sb = entry.Value.ToString();
				// The text is parsed into atoms and reordered only when compression is on and the
				// scanner marked this id. If SwapMarkedRuns moved nothing, the plain text is
				// written instead; otherwise the serialized bytes are stored without their first
				// and last byte.
				if ( this.GetCompressText() && scan.markedIds.Contains ( entry.Key ) )
					{
					AtomList atoms = AtomList.Parse ( sb );
					if ( SwapMarkedRuns ( document, atoms ) )
						{
						byte[] bytes = atoms.ToBytes();
						stream.SetData ( bytes, 1, bytes.Length - 2 );
						sb = null;
						}
					}
				if ( null != sb ) stream.SetText ( sb );
				stream.Finish();
				}
			}

		// Each level recorded in min gets one group row, in ascending level order since min is
		// sorted. The level number is also used as the object id that receives that row's index,
		// and lastKey remembers the row index for each level for the item passes below.
		List< TableRow > rels = new List< TableRow >();
		SortedDictionary< int, int > lastKey = new SortedDictionary< int, int >();
		foreach ( KeyValuePair< int, int > counter in min )
			{
			document.SetInfo ( counter.Key, StringTable.Get ( 1990454421 ), rels.Count );
			lastKey[ counter.Key ] = rels.Count;
			rels.Add ( new TableRow ( true ) );
			}
		// lastAt maps a structure node to the group object made for it, which the list and table
		// passes link as content. slimIndex and slimParent record the value read from the parent
		// at that moment and the parent object itself; they become Link's index and parent when
		// lists and tables hang off that node's page.
		Dictionary< Node2, int > lastAt = new Dictionary< Node2, int >();
		Dictionary< Node2, int > slimIndex = new Dictionary< Node2, int >();
		Dictionary< Node2, int > slimParent = new Dictionary< Node2, int >();
		Dictionary< string, int > names = new Dictionary< string, int >();

		// bldr and work are linked both ways with the same two keys that Link uses for the child
		// and parent entries.
		int bldr = document.AddObject ( StringTable.Get ( 1990454446 ) );
		int work = document.AddObject ( StringTable.Get ( 1990454472 ) );

		document.SetInfo ( bldr, StringTable.Get ( 1990454515 ), work );
		document.SetInfo ( work, StringTable.Get ( 1990468091 ), bldr );

		// atLast is the stack of possible parents by level. work always stays at the bottom,
		// because popping stops once the depth reaches a positive level.
		Stack< int > atLast = new Stack< int >();
		atLast.Push ( work );

		foreach ( PageGroup el in parts )
			{
			if ( 0 == el.Items.Count ) { continue; }
			bool cid = true;
			// A group holding exactly one text item or one image item gets its own object kind;
			// every other group, including one holding a single chain, takes the first branch.
			RenderSlot ne = ( 1 == el.Items.Count ) ? el.Items[ 0 ] as RenderSlot : null;
			IndexedItem ge = ( 1 == el.Items.Count ) ? el.Items[ 0 ] as IndexedItem : null;

			int ndx = 0;
			int src = 0;
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			if ( null == ne && null == ge )
				{
				ndx = document.AddObject ( StringTable.Get ( 1990451970 ) );
				document.SetInfo ( ndx, StringTable.Get ( 1990452043 ), el.Source.GetRect().Text );
				if ( this.includeEmpty )
					{
					document.SetInfo ( ndx, StringTable.Get ( 1990452070 ), el.Source.GetTitle() );
					}
				if ( el.Level > 0 )
					{
					document.SetInfo ( ndx, StringTable.Get ( 1990452093 ), StringTable.Get ( 1990452102 ) + el.Level.ToString() );
					}
				string name = el.Source.GetPrefix() + el.Source.GetSuffix();
				int nameId = 0;
				if ( false == names.TryGetValue ( name, out nameId ) )
					{
					ParseContext nameObject = new ParseContext();
					nameObject.Content = new TextAtom ( name );
					nameId = document.Objects.Add ( nameObject );
					names[ name ] = nameId;
					}
				document.SetInfo ( ndx, StringTable.Get ( 1990452111 ), nameId );
				// Builds a bracketed list of item indices, writing an index together with its span
				// when the span is positive. src ends up as the start of the last item with a
				// non-negative index, or stays 0 if no item qualifies.
				sb.Append ( '[' );
				foreach ( PageItem item in el.Items )
					{
					if ( item.Index < 0 ) { continue; }
					src = item.GetStart();
					int left = item.GetSpan();
					if ( left > 0 )
						{
						sb.AppendLine ( StringTable.Get ( 1990452122 ) );
						sb.AppendLine ( item.Index.ToString() );
						sb.Append ( StringTable.Get ( 1990452157 ) );
						sb.Append ( left.ToString() );
						sb.AppendLine ( StringTable.Get ( 1990646207 ) );
						}
					else
						{
						sb.AppendLine ( item.Index.ToString() );
						}
					// The item's level must already be a key in lastKey, filled from min above or
					// by an earlier image group, since the indexer throws for a missing key.
					int idx = lastKey[ item.GetLevel() ];
					rels[ idx ].Targets.Add ( ndx );
					}
				sb.Append ( ']' );

				Node2 node = el.Source.StructNode;
				// A group whose page node has a nonzero kind or a caption is not linked into the
				// level tree. Instead, lastAt lets the list or table pass link it, and clearing
				// cid skips the stack step at the end.
				if ( null != node && ( node.GetKind() != 0 || node.Caption != null ) )
					{
					lastAt[ node ] = ndx;
					slimIndex[ node ] = document.GetInfoInt ( atLast.Peek(), StringTable.Get ( 1990452161 ) );
					slimParent[ node ] = atLast.Peek();
					cid = false;
					}
				}

			else if ( null != ge )
				{
				src = ge.Position();
				// The target's type chooses one of three object kinds, and anything not matching
				// the first two falls to the third.
				if ( ge.Target.Type == StringTable.Get ( 1990483908 ) )
					{
					ndx = document.AddObject ( StringTable.Get ( 1990452176 ) );
					}
				else if ( ge.Target.Type == StringTable.Get ( 1990499338 ) )
					{
					ndx = document.AddObject ( StringTable.Get ( 1990451749 ) );
					}
				else
					{
					ndx = document.AddObject ( StringTable.Get ( 1990451818 ) );
					}
				document.SetInfo ( ndx, StringTable.Get ( 1990452043 ), ge.Bounds.Text );
				sb.AppendLine ( StringTable.Get ( 1990451896 ) );
				sb.AppendLine ( ge.Target.Id.ToString() );
				sb.Append ( StringTable.Get ( 1990451933 ) );
				sb.Append ( ge.Position().ToString() );
				sb.AppendLine ( StringTable.Get ( 1990451949 ) );
				// The target id gets the index of a new non-group row, and lastKey maps that id to
				// it, replacing any level row of the same number for later lookups.
				document.SetInfo ( ge.Target.Id, StringTable.Get ( 1990451965 ), rels.Count );
				lastKey[ ge.Target.Id ] = rels.Count;
				TableRow rel = new TableRow ( false );
				rels.Add ( rel );
				rel.Targets.Add ( ndx );
				}

			else if ( null != ne )
				{
				src = ne.GetWidth();
				ndx = document.AddObject ( StringTable.Get ( 1990451477 ) );
				document.SetInfo ( ndx, StringTable.Get ( 1990451556 ), ne.Label );
				document.SetInfo ( ndx, StringTable.Get ( 1990452043 ), ne.Region.Text );
				// The row level defaults to the width and switches to the height when an image is
				// at that height; in that case the index is written together with the height.
				int level = ne.GetWidth();
				if ( StyleHelpers.IsImageAt ( document, ne.GetHeight() ) )
					{
					level = ne.GetHeight();
					sb.Append ( StringTable.Get ( 1990452122 ) );
					sb.Append ( ne.Index.ToString() );
					sb.Append ( StringTable.Get ( 1990451572 ) );
					sb.Append ( ne.GetHeight().ToString() );
					sb.Append ( StringTable.Get ( 1990646207 ) );
					}
				else
					{
					sb.AppendLine ( ne.Index.ToString() );
					}
				int idx = lastKey[ level ];
				rels[ idx ].Targets.Add ( ndx );
				}

			// Groups without an object, or with a source value of zero, get no content entry and
			// no parent link. src is passed to Link as its group value.
			if ( 0 != ndx && 0 != src )
				{
				document.SetInfo ( ndx, StringTable.Get ( 1990451577 ), sb.ToString() );
				if ( cid )
					{
					// For a positive level, the stack is popped until its depth is at most the
					// level, the object is linked under the top, and it is pushed if the depth is
					// below level + 1. Starting from [work], levels 1, 2, 1 give: link to work and
					// push g1; link to g1 and push g2; pop back to [work], link to work and push
					// the new group. Level 0 groups link under the current top and leave the stack
					// alone.
					if ( el.Level > 0 )
						{
						while ( atLast.Count > el.Level ) { atLast.Pop(); }
						}
					Link ( document, atLast.Peek(), ndx, src );
					if ( el.Level > 0 )
						{
						int depth = el.Level + 1;
						if ( atLast.Count < depth )
							{
							atLast.Push ( ndx );
							}
						}
					}
				}
			}

		// Each list node is placed under the group object of its page's node at the recorded index
		// when that node was recorded above. Otherwise it goes under work with no index. The list
		// key is passed to Link as its group.
		if ( null != this.state.GetLists() )
			{
			foreach ( KeyValuePair< int, List< Node2 > > entry in this.state.GetLists() )
				{
				int group = entry.Key;
				foreach ( Node2 lastKeyPrev in entry.Value )
					{
					Page lastParentPrev = lastKeyPrev.GetPage();
					Node2 lastKeyParentPrev = ( null != lastParentPrev ) ? lastParentPrev.StructNode : null;
					int lastParent;
					if ( null == lastKeyParentPrev || ! slimIndex.TryGetValue ( lastKeyParentPrev, out lastParent ) ) { lastParent = -1; }
					int bin2 = document.AddObject ( StringTable.Get ( 1990451586 ) );
					document.SetInfo ( bin2, StringTable.Get ( 1990451684 ), lastKeyPrev.Label.Format ( null ) );
					document.SetInfo ( bin2, StringTable.Get ( 1990451698 ), lastKeyPrev.GetKind().ToString() );
					int parent;
					if ( null == lastKeyParentPrev || ! slimParent.TryGetValue ( lastKeyParentPrev, out parent ) ) { parent = work; }
					Link ( document, parent, bin2, group, lastParent );
					// Children become item objects under the list, and each is linked on to its
					// group object when lastAt has one for that child.
					for ( int n = 0; n < lastKeyPrev.Children.Count; n++ )
						{
						Node2 child = lastKeyPrev.Children[ n ];
						int itemId = document.AddObject ( StringTable.Get ( 1990451217 ) );
						document.SetInfo ( itemId, StringTable.Get ( 1990452043 ), child.Label.Format ( null ) );
						Link ( document, bin2, itemId, group );
						int contentId = 0;
						lastAt.TryGetValue ( child, out contentId );
						if ( contentId > 0 )
							{
							Link ( document, itemId, contentId, group );
							}
						}
					}
				}
			}

		if ( null != this.state.GetTables() )
			{
			foreach ( KeyValuePair< int, List< Node2 > > entry in this.state.GetTables() )
				{
				int group = entry.Key;
				foreach ( Node2 table in entry.Value )
					{
					// Tables without a caption are skipped entirely.
					if ( null != table.Caption )
						{
						TextAccumulator headText = default ( TextAccumulator );
						TextAccumulator bodyText = default ( TextAccumulator );
						// The first HeaderRows children count as header rows. Their labels and
						// those of the remaining rows are gathered separately for the head and
						// body objects.
						for ( int n = 0; n < table.Children.Count; n++ )
							{
							Node2 child = table.Children[ n ];
							if ( n < table.HeaderRows )
								{
								headText.Append ( child.Label );
								}
							else
								{
								bodyText.Append ( child.Label );
								}
							}

						Page tablePage = table.GetPage();
						Node2 lastKeyParentNext = ( null != tablePage ) ? tablePage.StructNode : null;
						int lastParent;
						if ( null == lastKeyParentNext || ! slimIndex.TryGetValue ( lastKeyParentNext, out lastParent ) ) { lastParent = -1; }
						int tableId = document.AddObject ( StringTable.Get ( 1990451291 ) );
						document.SetInfo ( tableId, StringTable.Get ( 1990452043 ), table.Label.Format ( null ) );
						int parent;
						if ( null == lastKeyParentNext || ! slimParent.TryGetValue ( lastKeyParentNext, out parent ) ) { parent = work; }
						Link ( document, parent, tableId, group, lastParent );

						// With no header rows, no head or body objects are made, and every row
						// links straight to the table object.
						int head = tableId;
						int body = tableId;
						if ( table.HeaderRows > 0 )
							{
							head = document.AddObject ( StringTable.Get ( 1990451368 ) );
							document.SetInfo ( head, StringTable.Get ( 1990452043 ), headText.Format ( null ) );
							Link ( document, tableId, head, group );

							body = document.AddObject ( StringTable.Get ( 1990451453 ) );
							document.SetInfo ( body, StringTable.Get ( 1990452043 ), bodyText.Format ( null ) );
							Link ( document, tableId, body, group );
							}

						for ( int row = 0; row < table.Children.Count; row++ )
							{
							Node2 rowNode = table.Children[ row ];
							int rowId = document.AddObject ( StringTable.Get ( 1990453058 ) );
							document.SetInfo ( rowId, StringTable.Get ( 1990452043 ), rowNode.Label.Format ( null ) );
							Link ( document, row < table.HeaderRows ? head : body, rowId, group );

							for ( int c = 0; c < rowNode.Children.Count; c++ )
								{
								// Cells are taken in order when EnableHyphenation is true and
								// reversed otherwise; with three cells, c = 0 reads index 2.
								Node2 cell = rowNode.Children[ StyleHelpers.EnableHyphenation ? c : rowNode.Children.Count - c - 1 ];
								int cellId = 0;
								if ( row < table.HeaderRows )
									{
									cellId = document.AddObject ( StringTable.Get ( 1990453140 ) );
									}
								else
									{
									cellId = document.AddObject ( StringTable.Get ( 1990453214 ) );
									}
								document.SetInfo ( cellId, StringTable.Get ( 1990452043 ), cell.Label.Format ( null ) );
								Link ( document, rowId, cellId, group );
								for ( int k = 0; k < cell.Children.Count; k++ )
									{
									Node2 content = cell.Children[ k ];
									int contentId = 0;
									lastAt.TryGetValue ( content, out contentId );
									if ( contentId > 0 )
										{
										Link ( document, cellId, contentId, group );
										}
									}
								if ( 0 == cell.Children.Count && this.includeEmpty )
									{
									document.SetInfo ( cellId, StringTable.Get ( 1990452070 ), string.Empty );
									}
								}
							}
						}
					}
				}
			}

		// Each row's position and target are recorded on the row table object. A group row becomes
		// a new object whose text wraps every target in the table format and closes with ']'; a
		// group row with no targets still produces an object. Every other row holds exactly one
		// target from the image branch and points at it directly.
		int relsId = document.AddObject ( StringTable.Get ( 1990452768 ) );
		document.SetInfo ( bldr, StringTable.Get ( 1990452788 ), relsId );
		document.SetInfo ( bldr, StringTable.Get ( 1990452802 ), rels.Count );

		for ( int n = 0; n < rels.Count; n++ )
			{
			TableRow rel = rels[ n ];
			if ( rel.IsGroup )
				{
				System.Text.StringBuilder text = new System.Text.StringBuilder ( StringTable.Get ( 1990501209 ) );
				foreach ( int target in rel.Targets )
					{
					text.Append ( string.Format ( StringTable.Get ( 1990452839 ), target ) );
					}
				text.Append ( ']' );

				int arrayId = document.AddObject ( text.ToString() );
				document.SetInfo ( relsId, StringTable.Get ( 1990452854 ), n );
				document.SetInfo ( relsId, StringTable.Get ( 1990452864 ), arrayId );
				}
			else
				{
				document.SetInfo ( relsId, StringTable.Get ( 1990452854 ), n );
				document.SetInfo ( relsId, StringTable.Get ( 1990452864 ), rel.Targets[ 0 ] );
				}
			}

		if ( this.GetEmitTagging() )
			{
			// The set keeps each font once, however many pages or atoms refer to it.
			HashSet< FontObject > fonts = new HashSet< FontObject >();
			foreach ( Page2 page in document.Objects.Catalog.Pages.GetAllPages() )
				{
				foreach ( WebAlvetor.IG.Atoms.Atom atom in page.CollectAtoms ( StringTable.Get ( 1990498619 ), true, true, true, true, null ) )
					{
					FontObject font = page.Resolve ( atom ) as FontObject;
					if ( null != font ) { fonts.Add ( font ); }
					}
				}
			foreach ( FontObject font in fonts )
				{
				// For a composite font, one entry is set only when another entry matches a table
				// string and a third entry is empty. A new compressed stream is created and stored
				// in the font's content when the existing item does not resolve to a
				// ContentStream.
				if ( font.IsComposite )
					{
					int fontId = font.GetId();
					if ( document.GetInfo ( fontId, StringTable.Get ( 1990643411 ) ) == StringTable.Get ( 1990496896 ) &&
						document.GetInfo ( fontId, StringTable.Get ( 1990452882 ) ) == string.Empty )
						{
						document.SetInfo ( fontId, StringTable.Get ( 1990452910 ), StringTable.Get ( 1990452921 ) );
						}
					ContentStream stream = document.Objects.Catalog.Resolve ( WebAlvetor.IG.Atoms.Atom.GetItem ( font.Content, StringTable.Get ( 1990473288 ) ) ) as ContentStream;
					if ( null == stream )
						{
						stream = new ContentStream ( document.Objects );
						stream.SetText ( StringTable.Get ( 1990452937 ) );
						stream.Compress();
						WebAlvetor.IG.Atoms.Atom.SetItem ( font.Content, StringTable.Get ( 1990473288 ), new ReferenceAtom ( stream ) );
						}
					}
				}
			}

		// Runs when either forms or tagging is on. Any exception from the writer is caught and
		// ignored, so the root entries below are still written.
		if ( this.GetEmitForms() || this.GetEmitTagging() ) try
			{
			List< string > errors = new List< string >();
			List< string > warnings = new List< string >();
			using ( TaggedContentWriter writer = new TaggedContentWriter ( document, this.GetEmitForms(), this.GetEmitTagging() ) )
				{
				if ( false == writer.Failed() )
					{
					writer.CollectErrors ( errors );
					writer.CollectWarnings ( warnings );
					Diagnostics2.Report ( document.Log, writer.GetLog() );
					}
				}
			}
		catch
			{
			}

		// A default is set on the root only when neither bldr nor the root already has that entry.
		// The last line points the root at bldr.
		if ( document.GetInfo ( bldr, StringTable.Get ( 1990452343 ) ) == string.Empty &&
			document.GetInfo ( document.Root, StringTable.Get ( 1990452343 ) ) == string.Empty )
			{
			document.SetInfo ( document.Root, StringTable.Get ( 1990452343 ), StringTable.Get ( 1990452347 ) );
			}
		document.SetInfo ( document.Root, StringTable.Get ( 1990452366 ), StringTable.Get ( 1990452382 ) );
		document.SetInfo ( document.Root, StringTable.Get ( 1990452429 ), StringTable.Get ( 1990524859 ) );
		document.SetInfo ( document.Root, StringTable.Get ( 1990452471 ), bldr );
		}

	/// <summary>
	/// Links with no index, so the parent gets the plain child key.
	/// </summary>
	private static void Link ( Document3 document, int parent, int child, int group )
		{
		Link ( document, parent, child, group, -1 );
		}

	/// <summary>
	/// Writes a parent-to-child entry, using a key built from the index when the index is 0 or more
	/// and the plain child key otherwise. It then writes the child's back link to the parent. A
	/// group above 0 is also stored on the child; 0 or less leaves that entry unset.
	/// </summary>
	private static void Link ( Document3 document, int parent, int child, int group, int index )
		{
		if ( index >= 0 )
			{
			document.SetInfo ( parent, StringTable.Get ( 1990449929 ) + index.ToString() + StringTable.Get ( 1990205243 ), child );
			}
		else
			{
			document.SetInfo ( parent, StringTable.Get ( 1990454515 ), child );
			}
		document.SetInfo ( child, StringTable.Get ( 1990468091 ), parent );
		if ( group > 0 )
			{
			document.SetInfo ( child, StringTable.Get ( 1990449939 ), group );
			}
		}

	/// <summary>
	/// Switches numbering to a new key. It saves the running counter under the current level unless
	/// the current key is 0, takes the level recorded for the new key (or records defaultLevel for
	/// it), then resumes that level's counter or starts it at 0. Example: key 5 at level 2 numbers
	/// 0, 1, 2; switching to key 7 at level 3 saves 3 for level 2 and starts at 0; returning to key
	/// 5 finds level 2 and resumes at 3.
	/// </summary>
	private static void StartLevel ( IDictionary< int, int > counters, IDictionary< int, int > levels, ref int currentKey, ref int currentLevel, ref int counter, int newKey, int defaultLevel )
		{
		if ( currentKey != 0 )
			{
			counters[ currentLevel ] = counter;
			}
		currentKey = newKey;
		if ( ! levels.TryGetValue ( currentKey, out currentLevel ) )
			{
			currentLevel = defaultLevel;
			levels[ currentKey ] = currentLevel;
			}
		if ( ! counters.TryGetValue ( currentLevel, out counter ) )
			{
			counter = 0;
			counters[ currentLevel ] = 0;
			}
		}

	/// <summary>
	/// Walks three operator kinds in the atom list. The first records a start position and the
	/// second clears it. The third, while a start is set, moves the seven atoms ending at the match
	/// to the start position, keeping their order and shifting the atoms in between to the right.
	/// Returns whether any move happened.
	/// </summary>
	private static bool SwapMarkedRuns ( Document3 document, AtomList atoms )
		{
		bool swapped = false;
		int start = -1;
		foreach ( Tuple< string, int > match in ContentScanner.FindOperators ( atoms, new string[] { StringTable.Get ( 1990524383 ), StringTable.Get ( 1990524384 ), StringTable.Get ( 1990524170 ) } ) )
			{
			ContentScanner.Prepare ( atoms, match.Item2 );
			string op = match.Item1;
			if ( op == StringTable.Get ( 1990524383 ) )
				{
				start = match.Item2;
				}
			else if ( op == StringTable.Get ( 1990524384 ) )
				{
				start = -1;
				}
			else if ( op == StringTable.Get ( 1990524170 ) )
				{
				if ( start >= 0 )
					{
					swapped = true;
					int from = match.Item2 - 6;
					for ( int n = 0; n < 7; n++ )
						{
						// Each insert shifts the source atoms one place right, so the old copy is
						// removed at from + n + 1. With start 2 and from 10, atom 10 is inserted
						// at 2 and its old copy, now at 11, is removed; the next source atom is
						// then back at 11 for n = 1.
						atoms.Insert ( start + n, atoms[ from + n ] );
						atoms.RemoveAt ( from + n + 1 );
						}
					}
				}
			}
		return swapped;
		}

	/// <summary>
	/// Targets is a list reference, so adding through rels[idx] changes the shared list even though
	/// the struct itself is copied.
	/// </summary>
	private struct TableRow
		{
		public List< int > Targets;
		public bool IsGroup;
		public TableRow ( bool isGroup )
			{
			Targets = new List< int >();
			IsGroup = isGroup;
			}
		}

	/// <summary>
	/// One run of consecutive pages sharing a level. Source is its first page, whose rect, title,
	/// name parts and node describe the group object.
	/// </summary>
	private sealed class PageGroup
		{
		public List< PageItem > Items;
		public Page Source;
		public int Level;
		public PageGroup ( Page source )
			{
			Source = source;
			Items = new List< PageItem >();
			Level = 0;
			}
		}
	}
