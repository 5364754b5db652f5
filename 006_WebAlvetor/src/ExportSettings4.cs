/*
 * Builds structure objects for a Document2 from a text layout. ExportSettings4 holds export flags
 * and forwards several more to a TextLayoutBuilder. BuildOutput walks the builder's final lines
 * and groups their content into nodes. It then rewrites content streams through
 * ContentStreamWriter, creates and links structure objects, column groups and tables, and writes
 * an entry index, fonts and catalog info. The constructor must run first, because every forwarded
 * getter and setter goes through the builder it creates. BuildOutput keeps its state in locals,
 * but it also sets the static ListMarkers.AutoFitEnabled, which later steps read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;


[Category("Component")]
internal sealed partial class ExportSettings4 {
	/// <summary>
	/// The only layout builder, created in the constructor; page contents, the text extractor,
	/// final lines and cluster groups all come from it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TextLayoutBuilder builder;
	
	/// <summary>
	/// Defaults to false; BuildOutput passes it to the extractor's SetKeepNested before reading
	/// lines, replacing the value the constructor set.
	/// </summary>
	private bool forceRebuild;
	
	/// <summary>
	/// Defaults to true; when set, BuildOutput updates composite fonts found on every page and runs
	/// the ExportOptions step.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool embedMetadata = true;
	
	/// <summary>
	/// Defaults to true; this flag alone is enough for BuildOutput to run the ExportOptions step.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool includeHidden = true;
	
	/// <summary>
	/// Defaults to true; only when set are flagged streams tokenized and passed to
	/// ReorderMarkedContent before being written back.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool compressStreams = true;
	
	/// <summary>
	/// Defaults to true; decides whether grouped nodes get their line text and whether empty table
	/// cells get an empty-string entry.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool emitEmptyValues = true;
	
	
	/// <summary>
	/// Creates the builder for the document, then sets starting options: option three on the page
	/// contents, word merging and nested keeping off, and a scale factor of 0.375.
	/// </summary>
	[Category("Settings")]
	[Description("Default constructor.")]
	public ExportSettings4(Document2 document) {
		this.builder = new TextLayoutBuilder(document);
		this.GetPageContents().SetOptionThree(true);
		this.GetLayoutOptions().SetMergeWords(false);
		this.GetLayoutOptions().SetKeepNested(false);
		this.GetLayoutOptions().SetScaleFactor(0.375);
	}
	
	
	public PageContents GetPageContents() {
		return this.builder.GetImageSession();
	}
	
	
	/// <summary>
	/// Hands the session to the builder only when a different instance is passed; passing the
	/// current one does nothing.
	/// </summary>
	public void SetDocument(PageContents value) {
		if (this.builder.GetImageSession() != value) {
			this.builder.SetImageSession(value);
		}
	}
	
	
	public bool GetEmbedMetadata() {
		return this.embedMetadata;
	}
	
	
	public void SetEmbedMetadata(bool value) {
		this.embedMetadata = value;
	}
	
	
	public bool GetIncludeHidden() {
		return this.includeHidden;
	}
	
	
	public void SetIncludeHidden(bool value) {
		this.includeHidden = value;
	}
	
	
	internal bool GetCompressStreams() {
		return this.compressStreams;
	}
	
	
	internal void SetCompressStreams(bool value) {
		this.compressStreams = value;
	}
	
	
	public bool GetEmitEmptyValues() {
		return this.emitEmptyValues;
	}
	
	
	public void SetEmitEmptyValues(bool value) {
		this.emitEmptyValues = value;
	}
	
	
	/// <summary>
	/// The pairs from here to OutputMode keep no state of their own: each reads or writes a value
	/// on the builder, so they reflect whatever the builder holds.
	/// </summary>
	public bool GetShowPageBreaks() {
		return this.GetBridge().GetClusterRows();
	}
	
	
	public void SetShowPageBreaks(bool value) {
		this.GetBridge().SetClusterRows(value);
	}
	
	
	public bool GetWrapText() {
		return this.GetBridge().GetSplitColumns();
	}
	
	
	public void SetWrapText(bool value) {
		this.GetBridge().SetSplitColumns(value);
	}
	
	
	public bool GetKeepLayout() {
		return this.GetBridge().GetSortByTop();
	}
	
	
	public void SetKeepLayout(bool value) {
		this.GetBridge().SetSortByTop(value);
	}
	
	
	public bool GetSkipEmpty() {
		return this.GetBridge().GetSortByBottom();
	}
	
	
	public void SetSkipEmpty(bool value) {
		this.GetBridge().SetSortByBottom(value);
	}
	
	
	public bool GetRelativeLinks() {
		return this.GetBridge().GetUseLabelAssignment();
	}
	
	
	public void SetRelativeLinks(bool value) {
		this.GetBridge().SetUseLabelAssignment(value);
	}
	
	
	public ExportSettings4.OutputMode GetOutputMode() {
		return this.GetBridge().GetColumnMode();
	}
	
	
	public void SetOutputMode(ExportSettings4.OutputMode value) {
		this.GetBridge().SetColumnMode(value);
	}
	
	
	public bool GetForceRebuild() {
		return this.forceRebuild;
	}
	
	
	public void SetForceRebuild(bool value) {
		this.forceRebuild = value;
	}
	
	
	/// <summary>
	/// Returns the builder itself, so callers can reach options not forwarded here.
	/// </summary>
	internal TextLayoutBuilder GetBridge() {
		return this.builder;
	}
	
	
	/// <summary>
	/// Shortcut to the builder's text extractor; BuildOutput fetches the same object directly.
	/// </summary>
	internal TextOperation GetLayoutOptions() {
		return this.builder.GetTextExtractor();
	}
	
	
	/// <summary>
	/// Runs the export in a fixed order: group lines, rewrite streams, build structure objects,
	/// then column groups, tables, the entry index, fonts, export options and catalog keys. Ids
	/// recorded in earlier phases (entryIndex, elementIds, parentKeys, parentIds) are looked up in
	/// later ones, so the phases cannot be reordered.
	/// </summary>
	public void BuildOutput() {
		TextOperation operation = this.builder.GetTextExtractor();
		operation.SetKeepNested(this.GetForceRebuild());
		Document2 document = operation.GetDocument().GetDocument();
		// The static flag stays set after this call and also decides the cell order in the table
		// phase.
		ListMarkers.AutoFitEnabled = document.GetInfo(document.RootCatalogId, ManifestStrings.ResolveString(-42369726)) != ManifestStrings.ResolveString(-42026722);
		operation.SetJustification(ListMarkers.AutoFitEnabled ? TextStyle3.Justification.Left : TextStyle3.Justification.Right);
		List<TextLine> lines = this.builder.GetFinalLines();
		// levels may be null, in which case every line is treated as level 0; when present it is
		// indexed in step with lines.
		int[] levels = this.builder.GetOutputIndices();
		List<ExportSettings4.ExportNode> nodes = new List<ExportSettings4.ExportNode>();
		// Maps a position key to the resolvers found there and is handed to the stream writer;
		// chains append to an existing list, elements replace it.
		Dictionary<GridPosition, List<CodeResolver>> contentsByKey = new Dictionary<GridPosition, List<CodeResolver>>();
		// Every text store seen in any segment; chains use the complete set once grouping is done.
		HashSet<RunInfo> textStores = new HashSet<RunInfo>();
		// sectionCounts holds the running index per section, and sectionIds maps a code to its
		// section; both are kept in step by StartSection.
		SortedDictionary<int, int> sectionCounts = new SortedDictionary<int, int>();
		SortedDictionary<int, int> sectionIds = new SortedDictionary<int, int>();
		// A currentCode of 0 means no section has started yet.
		int currentCode = 0;
		int currentSection = 0;
		int nextIndex = 0;
		ExportSettings4.ExportNode node = null;
		for (int lineIndex = 0; lineIndex < lines.Count; lineIndex++) {
			TextLine line = lines[lineIndex];
			int level = (levels != null) ? levels[lineIndex] : 0;
			// A new node starts for the first line, for every line with level 0 or below, and
			// whenever the level changes. Levels 0,2,2,3 therefore give nodes of 1, 2 and 1 lines.
			if (((node == null) || (level <= 0)) || (level != node.level)) {
				node = new ExportSettings4.ExportNode(line);
				node.level = level;
				nodes.Add(node);
			}
			// The chain resets for every line, so a chain never spans two lines.
			ChainTracker chain = null;
			foreach (TextBlock block in line.Words) {
				if (block.Glyphs != null) {
					foreach (TextSegment segment in block.Glyphs) {
						textStores.Add(segment.GetTextStore());
						// A segment that cannot extend the open chain closes it into the node, and
						// the branch below starts a new chain with that segment.
						if ((chain != null) && !chain.TryAppend(segment)) {
							node.items.Add(chain);
							chain = null;
						}
						if (chain == null) {
							chain = new ChainTracker(operation);
							chain.TryAppend(segment);
							// A code change starts or resumes a section; the chain's resolved code
							// is used only if that code has no section yet.
							if (chain.GetAltCode() != currentCode) {
								ExportSettings4.StartSection(sectionCounts, sectionIds, ref currentCode, ref currentSection, ref nextIndex, chain.GetAltCode(), chain.ResolveCode());
							}
							// Chains on a page with a role take its name; only unnamed chains draw
							// the next sequential index.
							chain.Name = ((line.Page != null) ? line.Page.Role : null);
							if (chain.Name == null) {
								chain.Priority = nextIndex++;
							}
							// Chains are keyed by their first segment's left and right insets;
							// later chains with the same key join the same list.
							GridPosition position = new GridPosition(segment.GetLeftInset(), segment.GetRightInset());
							List<CodeResolver> entries = null;
							if (!contentsByKey.TryGetValue(position, out entries)) {
								entries = new List<CodeResolver>();
								contentsByKey[position] = entries;
							}
							entries.Add(chain);
						}
					}
				}
				if (block.Source != null) {
					if (block.Baseline != currentCode) {
						// The section for a new code is the baseline itself when a bullet exists
						// there, otherwise the block's position.
						int section = ListMarkers.IsBulletAt(document, block.Baseline) ? block.Baseline : block.Position;
						ExportSettings4.StartSection(sectionCounts, sectionIds, ref currentCode, ref currentSection, ref nextIndex, block.Baseline, section);
					}
					GridPosition extent = new GridPosition(block.Baseline, block.Extent);
					// Every element draws one index from nextIndex, just as unnamed chains do.
					ElementDescriptor element = new ElementDescriptor(document, block.Position, block.Baseline, nextIndex++, block.Source, block.Text, block.Box);
					List<CodeResolver> elementEntries = new List<CodeResolver>();
					elementEntries.Add(element);
					node.items.Add(element);
					// An element replaces any list already stored under its key instead of
					// appending to it.
					contentsByKey[extent] = elementEntries;
				}
				if (block.Template != null) {
					if (block.Position != currentSection) {
						ExportSettings4.StartSection(sectionCounts, sectionIds, ref currentCode, ref currentSection, ref nextIndex, block.Baseline, block.Position);
					}
					ObjectRecord2 record = new ObjectRecord2(document, block.Position, block.Template, block.Text, block.Box);
					node.items.Add(record);
				}
			}
			// The line's last open chain is added after all its blocks, so items keep their order
			// within the node.
			if (chain != null) {
				node.items.Add(chain);
			}
		}
		// Stores the count for the final section; earlier sections are stored by StartSection when
		// the code changes.
		if (currentCode != 0) {
			sectionCounts[currentSection] = nextIndex;
		}
		// Runs only after every line is read, because the set of text stores must be complete.
		foreach (ExportSettings4.ExportNode exportNode in nodes) {
			foreach (CodeResolver item in exportNode.items) {
				ChainTracker tracker = item as ChainTracker;
				if (tracker != null) {
					tracker.CollectIsolatedNodes(textStores);
				}
			}
		}
		HashSet<string> streamNames = new HashSet<string> {ManifestStrings.ResolveString(-42060159), ManifestStrings.ResolveString(-42060129), ManifestStrings.ResolveString(-42060149), ManifestStrings.ResolveString(-42061355), ManifestStrings.ResolveString(-42060254)};
		ContentStreamWriter writer = new ContentStreamWriter(operation.GetDocument(), streamNames);
		writer.ContentsByKey = contentsByKey;
		writer.ObjectIdMap = sectionIds;
		// Process fills Buffers keyed by object id and fills FlaggedIds; ids that do not resolve
		// to a stream are skipped below.
		writer.Process();
		foreach (KeyValuePair<int, StringBuilder> streamText in writer.Buffers) {
			StreamObject stream = operation.GetDocument().GetDocument().IndirectObjectStore[streamText.Key] as StreamObject;
			if (stream != null) {
				stream.Decode();
				string text = streamText.Value.ToString();
				// When a reorder happened, the token bytes minus the first and last byte replace
				// the stream data, and text is cleared so it is not written over them. Otherwise
				// the unchanged text is written.
				if (this.GetCompressStreams() && writer.FlaggedIds.Contains(streamText.Key)) {
					ArrayAtom tokens = ArrayAtom.FromText(text);
					if (ExportSettings4.ReorderMarkedContent(document, tokens)) {
						byte[] data = tokens.GetBytes();
						stream.SetData(data, 1, data.Length - 2);
						text = null;
					}
				}
				if (text != null) {
					stream.WriteText(text);
				}
				stream.Reset();
			}
		}
		List<ExportSettings4.ExportEntry> entryList = new List<ExportSettings4.ExportEntry>();
		SortedDictionary<int, int> entryIndex = new SortedDictionary<int, int>();
		// Each section gets one group entry in ascending section order, with its entry number
		// stored on the section object and in entryIndex. Sections 4 and 9 give entries 0 and 1.
		foreach (KeyValuePair<int, int> sectionCount in sectionCounts) {
			document.SetInfo(sectionCount.Key, ManifestStrings.ResolveString(-42369605), entryList.Count);
			entryIndex[sectionCount.Key] = entryList.Count;
			entryList.Add(new ExportSettings4.ExportEntry(true));
		}
		// elementIds maps held-back page clusters to their struct ids; parentKeys and parentIds
		// keep their would-be parent for the column and table phases.
		Dictionary<Cluster, int> elementIds = new Dictionary<Cluster, int>();
		Dictionary<Cluster, int> parentKeys = new Dictionary<Cluster, int>();
		Dictionary<Cluster, int> parentIds = new Dictionary<Cluster, int>();
		Dictionary<string, int> serializedIds = new Dictionary<string, int>();
		// The root and document objects point at each other. The document object sits at the
		// bottom of parents, and pops never go below one entry, so Peek cannot fail.
		int rootId = document.AddObject(ManifestStrings.ResolveString(-42369664));
		int documentId = document.AddObject(ManifestStrings.ResolveString(-42369562));
		document.SetInfo(rootId, ManifestStrings.ResolveString(-42369571), documentId);
		document.SetInfo(documentId, ManifestStrings.ResolveString(-42028843), rootId);
		Stack<int> parents = new Stack<int>();
		parents.Push(documentId);
		foreach (ExportSettings4.ExportNode current in nodes) {
			if (current.items.Count != 0) {
				bool linkToParent = true;
				// A node holding exactly one element or one record is emitted as that item; any
				// other node, including one with a single chain, becomes a grouped object.
				ElementDescriptor element = (current.items.Count == 1) ? (current.items[0] as ElementDescriptor) : null;
				ObjectRecord2 record = (current.items.Count == 1) ? (current.items[0] as ObjectRecord2) : null;
				int structId = 0;
				int code = 0;
				StringBuilder content = new StringBuilder();
				if ((element == null) && (record == null)) {
					structId = document.AddObject(ManifestStrings.ResolveString(-42372564));
					document.SetInfo(structId, ManifestStrings.ResolveString(-42372507), current.document.GetBounds().Text);
					if (this.emitEmptyValues) {
						document.SetInfo(structId, ManifestStrings.ResolveString(-42372536), current.document.GetText());
					}
					if (current.level > 0) {
						document.SetInfo(structId, ManifestStrings.ResolveString(-42372525), ManifestStrings.ResolveString(-42372440) + current.level.ToString());
					}
					// Identical serialized strings share one indirect object, so a repeated style
					// is stored only once.
					string serialized = current.document.Serialize() + current.document.GetIndentText();
					int serializedId = 0;
					if (!serializedIds.TryGetValue(serialized, out serializedId)) {
						IndirectObject serializedObject = new IndirectObject();
						serializedObject.Content = new StringAtom(serialized);
						serializedId = document.IndirectObjectStore.AddObject(serializedObject);
						serializedIds[serialized] = serializedId;
					}
					document.SetInfo(structId, ManifestStrings.ResolveString(-42372447), serializedId);
					content.Append('[');
					foreach (CodeResolver item in current.items) {
						// Items with negative priority are left out. code keeps the default code
						// of the last included item and stays 0 when none is included, which
						// prevents linking below.
						if (item.Priority >= 0) {
							code = item.GetDefaultCode();
							int itemCode = item.GetCode();
							// A positive item code gives a three-line form with priority and code;
							// otherwise only the priority is written.
							if (itemCode > 0) {
								content.AppendLine(ManifestStrings.ResolveString(-42372428));
								content.AppendLine(item.Priority.ToString());
								content.Append(ManifestStrings.ResolveString(-42372461));
								content.Append(itemCode.ToString());
								content.AppendLine(ManifestStrings.ResolveString(-42186607));
							} else {
								content.AppendLine(item.Priority.ToString());
							}
							// The item's resolved code must already be a key here; sections were
							// registered from these codes during grouping.
							int itemEntry = entryIndex[item.ResolveCode()];
							entryList[itemEntry].indices.Add(structId);
						}
					}
					content.Append(']');
					Cluster page = current.document.Page;
					// Pages with a nonzero item kind or a header are kept out of the tree here;
					// their id and current parent are recorded so the column or table phase can
					// attach them.
					if ((page != null) && ((page.GetItemKind() != 0) || (page.Header != null))) {
						elementIds[page] = structId;
						parentKeys[page] = document.GetInfoInt(parents.Peek(), ManifestStrings.ResolveString(-42372369));
						parentIds[page] = parents.Peek();
						linkToParent = false;
					}
				} else if (record != null) {
					code = record.GetDefaultCode();
					// The object type follows the owner's type name, with a third type as
					// fallback. Each record gets its own non-group entry holding only this struct
					// id.
					if (record.Owner.TypeName == ManifestStrings.ResolveString(-42021142)) {
						structId = document.AddObject(ManifestStrings.ResolveString(-42372354));
					} else if (record.Owner.TypeName == ManifestStrings.ResolveString(-42070748)) {
						structId = document.AddObject(ManifestStrings.ResolveString(-42372341));
					} else {
						structId = document.AddObject(ManifestStrings.ResolveString(-42372284));
					}
					document.SetInfo(structId, ManifestStrings.ResolveString(-42372507), record.Bounds.Text);
					content.AppendLine(ManifestStrings.ResolveString(-42372202));
					content.AppendLine(record.Owner.ObjectId.ToString());
					content.Append(ManifestStrings.ResolveString(-42372109));
					content.Append(record.GetDefaultCode().ToString());
					content.AppendLine(ManifestStrings.ResolveString(-42372157));
					document.SetInfo(record.Owner.ObjectId, ManifestStrings.ResolveString(-42372141), entryList.Count);
					entryIndex[record.Owner.ObjectId] = entryList.Count;
					ExportSettings4.ExportEntry recordEntry = new ExportSettings4.ExportEntry(false);
					entryList.Add(recordEntry);
					recordEntry.indices.Add(structId);
				} else if (element != null) {
					code = element.GetDefaultCode();
					structId = document.AddObject(ManifestStrings.ResolveString(-42373061));
					document.SetInfo(structId, ManifestStrings.ResolveString(-42373046), element.Name);
					document.SetInfo(structId, ManifestStrings.ResolveString(-42372507), element.Bounds.Text);
					int elementCode = element.GetDefaultCode();
					// When a bullet exists at the alt code, the element is filed under that code's
					// entry and written with it; otherwise it is filed under its default code.
					if (ListMarkers.IsBulletAt(document, element.GetAltCode())) {
						elementCode = element.GetAltCode();
						content.Append(ManifestStrings.ResolveString(-42372428));
						content.Append(element.Priority.ToString());
						content.Append(ManifestStrings.ResolveString(-42373030));
						content.Append(element.GetAltCode().ToString());
						content.Append(ManifestStrings.ResolveString(-42186607));
					} else {
						content.AppendLine(element.Priority.ToString());
					}
					int elementEntry = entryIndex[elementCode];
					entryList[elementEntry].indices.Add(structId);
				}
				// Objects lacking an id or a code are neither stored nor linked.
				if ((structId != 0) && (code != 0)) {
					document.SetInfo(structId, ManifestStrings.ResolveString(-42373033), content.ToString());
					if (linkToParent) {
						if (current.level > 0) {
							// For a positive level, the stack is cut to level entries so the
							// parent is the last object pushed at a lower level; level 0 goes
							// under the current top.
							while (parents.Count > current.level) {
								parents.Pop();
							}
						}
						ExportSettings4.AddChild(document, parents.Peek(), structId, code);
						if (current.level > 0) {
							// Pushing only when the stack is shorter than level+1 lets deeper
							// nodes nest. From [doc], level 1 adds under doc and pushes s1; level
							// 2 adds under s1 and pushes; a later level 1 pops back to [doc].
							int depth = current.level + 1;
							if (parents.Count < depth) {
								parents.Push(structId);
							}
						}
					}
				}
			}
		}
		// Each cluster becomes a group object under its first page's recorded parent, at that
		// page's key position if known, otherwise appended to the document object.
		if (this.builder.GetColumnGroups() != null) {
			foreach (KeyValuePair<int, List<Cluster>> columnGroup in this.builder.GetColumnGroups()) {
				int groupCode = columnGroup.Key;
				foreach (Cluster cluster in columnGroup.Value) {
					TextLine firstLine = cluster.FindFirstItem();
					Cluster firstPage = (firstLine != null) ? firstLine.Page : null;
					int groupKey;
					if ((firstPage == null) || !parentKeys.TryGetValue(firstPage, out groupKey)) {
						groupKey = -1;
					}
					int groupId = document.AddObject(ManifestStrings.ResolveString(-42372948));
					document.SetInfo(groupId, ManifestStrings.ResolveString(-42372918), cluster.Box.Format(null));
					document.SetInfo(groupId, ManifestStrings.ResolveString(-42372900), cluster.GetItemKind().ToString());
					int groupParent;
					if ((firstPage == null) || !parentIds.TryGetValue(firstPage, out groupParent)) {
						groupParent = documentId;
					}
					ExportSettings4.AddChild(document, groupParent, groupId, groupCode, groupKey);
					for (int childIndex = 0; childIndex < cluster.Children.Count; childIndex++) {
						Cluster child = cluster.Children[childIndex];
						int childId = 0;
						childId = document.AddObject(ManifestStrings.ResolveString(-42372801));
						document.SetInfo(childId, ManifestStrings.ResolveString(-42372507), child.Box.Format(null));
						ExportSettings4.AddChild(document, groupId, childId, groupCode);
						int childElementId = 0;
						// Child clusters held back during grouping are attached under their child
						// object; the others leave it empty.
						elementIds.TryGetValue(child, out childElementId);
						if (childElementId > 0) {
							ExportSettings4.AddChild(document, childId, childElementId, groupCode);
						}
					}
				}
			}
		}
		if (this.builder.GetRowClusters() != null) {
			foreach (KeyValuePair<int, List<Cluster>> tableGroup in this.builder.GetRowClusters()) {
				int tableCode = tableGroup.Key;
				foreach (Cluster table in tableGroup.Value) {
					// Tables without a header are skipped entirely.
					if (table.Header != null) {
						BoundsRect2 headBounds = default(BoundsRect2);
						BoundsRect2 bodyBounds = default(BoundsRect2);
						for (int boundsIndex = 0; boundsIndex < table.Children.Count; boundsIndex++) {
							Cluster boundsRow = table.Children[boundsIndex];
							// The first HeaderRowCount rows are unioned into the head bounds and
							// the rest into the body bounds, both starting from default values.
							if (boundsIndex < table.HeaderRowCount) {
								headBounds.Union(boundsRow.Box);
							} else {
								bodyBounds.Union(boundsRow.Box);
							}
						}
						TextLine firstLine = table.FindFirstItem();
						Cluster firstPage = (firstLine != null) ? firstLine.Page : null;
						int tableKey;
						if ((firstPage == null) || !parentKeys.TryGetValue(firstPage, out tableKey)) {
							tableKey = -1;
						}
						int tableId = document.AddObject(ManifestStrings.ResolveString(-42372747));
						document.SetInfo(tableId, ManifestStrings.ResolveString(-42372507), table.Box.Format(null));
						int tableParent;
						if ((firstPage == null) || !parentIds.TryGetValue(firstPage, out tableParent)) {
							tableParent = documentId;
						}
						ExportSettings4.AddChild(document, tableParent, tableId, tableCode, tableKey);
						// With no header rows, rows hang directly under the table object.
						int headId = tableId;
						int bodyId = tableId;
						if (table.HeaderRowCount > 0) {
							headId = document.AddObject(ManifestStrings.ResolveString(-42372730));
							document.SetInfo(headId, ManifestStrings.ResolveString(-42372507), headBounds.Format(null));
							ExportSettings4.AddChild(document, tableId, headId, tableCode);
							bodyId = document.AddObject(ManifestStrings.ResolveString(-42372653));
							document.SetInfo(bodyId, ManifestStrings.ResolveString(-42372507), bodyBounds.Format(null));
							ExportSettings4.AddChild(document, tableId, bodyId, tableCode);
						}
						for (int rowIndex = 0; rowIndex < table.Children.Count; rowIndex++) {
							Cluster tableRow = table.Children[rowIndex];
							int rowId = document.AddObject(ManifestStrings.ResolveString(-42371476));
							document.SetInfo(rowId, ManifestStrings.ResolveString(-42372507), tableRow.Box.Format(null));
							ExportSettings4.AddChild(document, (rowIndex < table.HeaderRowCount) ? headId : bodyId, rowId, tableCode);
							for (int cellIndex = 0; cellIndex < tableRow.Children.Count; cellIndex++) {
								// Cells are visited in order when AutoFitEnabled is set and in
								// reverse otherwise; with 3 cells and the flag clear, the order is
								// 2, 1, 0.
								Cluster cell = tableRow.Children[ListMarkers.AutoFitEnabled ? cellIndex : tableRow.Children.Count - cellIndex - 1];
								int cellId = 0;
								if (rowIndex < table.HeaderRowCount) {
									cellId = document.AddObject(ManifestStrings.ResolveString(-42371398));
								} else {
									cellId = document.AddObject(ManifestStrings.ResolveString(-42371344));
								}
								document.SetInfo(cellId, ManifestStrings.ResolveString(-42372507), cell.Box.Format(null));
								ExportSettings4.AddChild(document, rowId, cellId, tableCode);
								for (int contentIndex = 0; contentIndex < cell.Children.Count; contentIndex++) {
									Cluster cellContent = cell.Children[contentIndex];
									int contentId = 0;
									elementIds.TryGetValue(cellContent, out contentId);
									if (contentId > 0) {
										ExportSettings4.AddChild(document, cellId, contentId, tableCode);
									}
								}
								if ((cell.Children.Count == 0) && this.emitEmptyValues) {
									document.SetInfo(cellId, ManifestStrings.ResolveString(-42372536), string.Empty);
								}
							}
						}
					}
				}
			}
		}
		// Writes one pair per entry, numbered from 0. Group entries point to a new array object
		// listing their struct ids; record entries point straight at their single id.
		int parentTreeId = document.AddObject(ManifestStrings.ResolveString(-42371314));
		document.SetInfo(rootId, ManifestStrings.ResolveString(-42371302), parentTreeId);
		document.SetInfo(rootId, ManifestStrings.ResolveString(-42371220), entryList.Count);
		for (int entryId = 0; entryId < entryList.Count; entryId++) {
			ExportSettings4.ExportEntry entry = entryList[entryId];
			if (entry.isGroup) {
				StringBuilder array = new StringBuilder(ManifestStrings.ResolveString(-42061193));
				foreach (int index in entry.indices) {
					array.Append(string.Format(ManifestStrings.ResolveString(-42371255), index));
				}
				array.Append(']');
				int arrayId = document.AddObject(array.ToString());
				document.SetInfo(parentTreeId, ManifestStrings.ResolveString(-42371240), entryId);
				document.SetInfo(parentTreeId, ManifestStrings.ResolveString(-42371154), arrayId);
			} else {
				document.SetInfo(parentTreeId, ManifestStrings.ResolveString(-42371240), entryId);
				document.SetInfo(parentTreeId, ManifestStrings.ResolveString(-42371154), entry.indices[0]);
			}
		}
		if (this.GetEmbedMetadata()) {
			HashSet<FontObject> fonts = new HashSet<FontObject>();
			// The set ensures a font used on several pages is updated only once.
			foreach (PageRef pageRef in document.IndirectObjectStore.Catalog.Pages.CollectPages()) {
				foreach (WebAlvetor.IG.Atoms.Atom atom in pageRef.CollectAtoms(ManifestStrings.ResolveString(-42072043), true, true, true, true, null)) {
					FontObject resolved = pageRef.ResolveObject(atom) as FontObject;
					if (resolved != null) {
						fonts.Add(resolved);
					}
				}
			}
			foreach (FontObject fontObject in fonts) {
				if (fontObject.IsComposite) {
					int descriptorId = fontObject.GetDescriptorId();
					// Adds an entry to the descriptor of a composite font only when one key has a
					// given value and another key is empty.
					if ((document.GetInfo(descriptorId, ManifestStrings.ResolveString(-42180611)) == ManifestStrings.ResolveString(-42073170)) && (document.GetInfo(descriptorId, ManifestStrings.ResolveString(-42371140)) == string.Empty)) {
						document.SetInfo(descriptorId, ManifestStrings.ResolveString(-42371200), ManifestStrings.ResolveString(-42371177));
					}
					// A missing child stream is created with fixed text and linked into the font's
					// content.
					StreamObject map = document.IndirectObjectStore.Catalog.ResolveObject(WebAlvetor.IG.Atoms.Atom.GetChild(fontObject.Content, ManifestStrings.ResolveString(-42031258))) as StreamObject;
					if (map == null) {
						map = new StreamObject(document.IndirectObjectStore);
						map.WriteText(ManifestStrings.ResolveString(-42371097));
						map.IsWellFormed();
						WebAlvetor.IG.Atoms.Atom.SetChild(fontObject.Content, ManifestStrings.ResolveString(-42031258), new ReferenceAtom2(map));
					}
				}
			}
		}
		// Runs if either flag is set; any exception here is discarded, so the catalog keys below
		// are still written.
		if (this.GetIncludeHidden() || this.GetEmbedMetadata()) {
			try {
				List<string> names = new List<string>();
				List<string> aliases = new List<string>();
				using (ExportOptions options = new ExportOptions(document, this.GetIncludeHidden(), this.GetEmbedMetadata())) {
					if (options.IsSupported()) {
						options.SetNames(names);
						options.SetAliases(aliases);
						ImageGlueHelpers.RunChecked(document.nativeDocument, options.CreateHandle());
					}
				}
			} catch (Exception) {
			}
		}
		// The default is written only when neither the root nor the catalog already has this key.
		if ((document.GetInfo(rootId, ManifestStrings.ResolveString(-42371751)) == string.Empty) && (document.GetInfo(document.RootCatalogId, ManifestStrings.ResolveString(-42371751)) == string.Empty)) {
			document.SetInfo(document.RootCatalogId, ManifestStrings.ResolveString(-42371751), ManifestStrings.ResolveString(-42371755));
		}
		document.SetInfo(document.RootCatalogId, ManifestStrings.ResolveString(-42371680), ManifestStrings.ResolveString(-42371664));
		document.SetInfo(document.RootCatalogId, ManifestStrings.ResolveString(-42371613), ManifestStrings.ResolveString(-42045803));
		// Finally the catalog points at the root object created before the structure was built.
		document.SetInfo(document.RootCatalogId, ManifestStrings.ResolveString(-42371623), rootId);
	}
	
	
	/// <summary>
	/// Appends without an index by passing -1 to the full overload.
	/// </summary>
	private static void AddChild(Document2 document, int parentId, int childId, int code) {
		ExportSettings4.AddChild(document, parentId, childId, code, -1);
	}
	
	
	/// <summary>
	/// A non-negative index writes the child under a key built from that index; a negative one uses
	/// the same key as the root-to-document link. The back link is always written, and the code
	/// only when positive.
	/// </summary>
	private static void AddChild(Document2 document, int parentId, int childId, int code, int index) {
		if (index >= 0) {
			document.SetInfo(parentId, ManifestStrings.ResolveString(-42382809) + index.ToString() + ManifestStrings.ResolveString(-42299883), childId);
		} else {
			document.SetInfo(parentId, ManifestStrings.ResolveString(-42369571), childId);
		}
		document.SetInfo(childId, ManifestStrings.ResolveString(-42028843), parentId);
		if (code > 0) {
			document.SetInfo(childId, ManifestStrings.ResolveString(-42382787), code);
		}
	}
	
	
	/// <summary>
	/// Saves the running count of the section being left (if any), then reuses the section already
	/// mapped to newCode or maps it to newSection, and resumes that section's count or starts it at
	/// 0. If code 5 mapped to section 12 with count 3, returning to 5 resumes 12 at 3 whatever
	/// newSection is.
	/// </summary>
	private static void StartSection(IDictionary<int, int> counts, IDictionary<int, int> sections, ref int code, ref int section, ref int count, int newCode, int newSection) {
		if (code != 0) {
			counts[section] = count;
		}
		code = newCode;
		if (!sections.TryGetValue(code, out section)) {
			section = newSection;
			sections[code] = section;
		}
		if (!counts.TryGetValue(section, out count)) {
			count = 0;
			counts[section] = 0;
		}
	}
	
	
	/// <summary>
	/// Scans three operators in token order: the first marks a start position, the second clears
	/// it, and the third moves seven tokens to that start while it is set. The result is true if
	/// any move happened.
	/// </summary>
	private static bool ReorderMarkedContent(Document2 document, ArrayAtom tokens) {
		int offset;
		int start = -1;
		bool changed = false;
		foreach (Tuple<string, int> token in OperatorAtom.GetTokens(tokens, new string[] {ManifestStrings.ResolveString(-42046223), ManifestStrings.ResolveString(-42046258), ManifestStrings.ResolveString(-42046428)})) {
			string name = token.Item1;
			OperatorAtom.FindOperands(tokens, token.Item2);
			if (name == ManifestStrings.ResolveString(-42046223)) {
				start = token.Item2;
			} else if (name == ManifestStrings.ResolveString(-42046258)) {
				start = -1;
			} else if ((name == ManifestStrings.ResolveString(-42046428)) && (start >= 0)) {
				changed = true;
				int source = token.Item2 - 6;
				for (offset = 0; offset < 7; offset++) {
					tokens.Insert(start + offset, tokens[source + offset]);
					tokens.RemoveAt(source + offset + 1);
				}
			}
		}
		return changed;
	}
	
	/// <summary>
	/// Groups consecutive lines sharing a level; document holds the group's first line, and items
	/// collects chains, elements and records in line order.
	/// </summary>
	private sealed class ExportNode {
		public List<CodeResolver> items;
		public TextLine document;
		public int level;
		public ExportNode(TextLine line) {
			this.document = line;
			this.items = new List<CodeResolver>();
			this.level = 0;
		}
	}
	/// <summary>
	/// The struct's list is a reference, so entryList[i].indices.Add changes the stored entry even
	/// though indexing returns a copy.
	/// </summary>
	private struct ExportEntry {
		public List<int> indices;
		public bool isGroup;
		public ExportEntry(bool group) {
			this.indices = new List<int>();
			this.isGroup = group;
		}
	}
}
