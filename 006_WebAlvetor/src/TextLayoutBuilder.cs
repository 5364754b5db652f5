using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using WebAlvetor.IG.Atoms;
using WebAlvetor.ImageGlue.Internal;

[Category("Component")]
internal sealed class TextLayoutBuilder
{
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private PageContents pageContents;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private TextOperation textOperation;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private LinkCollector linkCollector;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private bool includeLinks = true;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private bool includeFormFields = true;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private double joinTolerance = 0.15;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private int maxTabColumns = 2;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private List<TextBlock> blocks;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private Dictionary<int, List<TextBlock>> blocksByLine;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private List<TextLine> lines;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private List<int> pageLineCounts;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private Dictionary<string, string> styleClasses;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private List<Cluster> regions;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private bool clusterRows;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private Dictionary<int, List<Cluster>> rowClusters;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private bool splitColumns;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private Dictionary<int, List<Cluster>> columnGroups;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private bool sortByTop;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private bool sortByBottom;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private bool useLabelAssignment;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private List<TextLine> finalLines;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private List<string> lineStyles;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private List<string> lineTexts;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private HashSet<string> excludedStyles;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private int[] outputIndices;

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private ExportSettings4.OutputMode columnMode = ExportSettings4.OutputMode.Layout;
	
	/// <summary>
	/// Default constructor.
	/// </summary>
	[Category("Settings"), Description("Default constructor.")]
	public TextLayoutBuilder(Document2 document)
	{
		pageContents = new PageContents(document);
		pageContents.SetOptionOne(false);
		pageContents.SetIsLocked(true);
	}
	public bool GetClusterRows()
	{
		return clusterRows;
	}

	public void SetClusterRows(bool value)
	{
		clusterRows = value;
	}

	public Dictionary<int, List<Cluster>> GetRowClusters()
	{
		return rowClusters;
	}

	public bool GetSplitColumns()
	{
		return splitColumns;
	}

	public void SetSplitColumns(bool value)
	{
		splitColumns = value;
	}

	public Dictionary<int, List<Cluster>> GetColumnGroups()
	{
		return columnGroups;
	}

	public bool GetSortByTop()
	{
		return sortByTop;
	}

	public void SetSortByTop(bool value)
	{
		sortByTop = value;
	}

	public bool GetSortByBottom()
	{
		return sortByBottom;
	}

	public void SetSortByBottom(bool value)
	{
		sortByBottom = value;
	}

	internal bool GetUseLabelAssignment()
	{
		return useLabelAssignment;
	}

	internal void SetUseLabelAssignment(bool value)
	{
		useLabelAssignment = value;
	}

	internal ExportSettings4.OutputMode GetColumnMode()
	{
		return columnMode;
	}

	internal void SetColumnMode(ExportSettings4.OutputMode value)
	{
		columnMode = value;
	}

	public PageContents GetImageSession()
	{
		return pageContents;
	}

	public void SetImageSession(PageContents value)
	{
		// Changing the session discards the cached extractor and collector, which were bound to
		// the previous page source.
		if (pageContents != value)
		{
			pageContents = value;
			textOperation = null;
			linkCollector = null;
		}
	}

	public TextOperation GetTextExtractor()
	{
		if (textOperation == null)
		{
			textOperation = new TextOperation(pageContents.GetDocument());
			textOperation.SetDocument(pageContents);
		}
		return textOperation;
	}

	public LinkCollector GetRegionAnalyzer()
	{
		if (linkCollector == null)
		{
			linkCollector = new LinkCollector(pageContents.GetDocument());
			linkCollector.SetDocument(pageContents);
		}
		return linkCollector;
	}

	public List<TextLine> GetFinalLines()
	{
		if (finalLines == null)
		{
			BuildLines();
		}
		return finalLines;
	}

	public int[] GetOutputIndices()
	{
		if (finalLines == null)
		{
			BuildLines();
		}
		return outputIndices;
	}

	public void BuildLines()
	{
		// BuildLines needs OptionOne off and IsLocked on, which the constructor sets. It rebuilds
		// all derived state every time it runs.
		if (pageContents.GetOptionOne())
		{
			throw IGException.Create("Webpages must be analyzed in windowed mode.");
		}
		if (!pageContents.GetIsLocked())
		{
			throw IGException.Create("An instance of the program must be running.");
		}
		ExtractBlocks();
		lines = new List<TextLine>();
		BuildTextLines();
		if (includeLinks)
		{
			AddTileLinks();
		}
		if (includeFormFields)
		{
			AddFormFields();
		}
		SortLinesByPage();
		BuildRegions();
		// The steps that follow read regions, so BuildRegions must run before them. Style
		// assignment reads the Page links that those steps set.
		if (sortByTop || sortByBottom)
		{
			MarkRepeatedLines();
		}
		if (splitColumns)
		{
			GroupListItems();
		}
		if (clusterRows)
		{
			BuildTables();
		}
		AssignStyleClasses();
		if (useLabelAssignment)
		{
			BuildOutputIndices();
		}
	}

	private void ExtractBlocks()
	{
		string[] cells;
		int cellIndex;
		int lineIndex;
		int offset;
		TextBlock block;
		int index;
		TextOperation operation = GetTextExtractor();
		operation.SetHyphenate(false);
		operation.SetSpaceChar('\t');
		// Lines are split on CR and LF with empty entries removed, and tabs stand in for spaces,
		// so a tab separates cells inside a line.
		string[] textLines = operation.GetText().Split(new char[2] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
		List<TextBlock> lineBlocks;
		string cell;
		int[] leading;
		int[] trailing;
		int filledCells;
		Dictionary<string, InstalledFont[]> fontCache = new Dictionary<string, InstalledFont[]>();
		blocks = new List<TextBlock>();
		blocksByLine = new Dictionary<int, List<TextBlock>>();
		offset = 0;
		for (lineIndex = 0; lineIndex < textLines.Length; lineIndex++)
		{
			cells = textLines[lineIndex].Split('\t');
			// A line with at most maxTabColumns cells that starts with a list marker is kept as
			// one cell. The tab after the marker then does not split it into columns.
			if (cells.Length <= maxTabColumns && ListMarkers.TryReadMarker(textLines[lineIndex], true))
			{
				cells = new string[1] { textLines[lineIndex] };
			}
			leading = new int[cells.Length];
			trailing = new int[cells.Length];
			// filledCells counts only the cells that hold something other than blanks. It goes to
			// each TextBlock as its count of columns on that line.
			filledCells = cells.Length;
			for (index = 0; index < cells.Length; index++)
			{
				string part = cells[index];
				int lead = ListMarkers.CountLeadingBlanks(part);
				int trail = ListMarkers.CountTrailingBlanks(part, lead);
				leading[index] = lead;
				trailing[index] = trail;
				if (lead + trail >= part.Length)
				{
					filledCells--;
				}
			}
			int blockCount = 0;
			// Only lines with more than one cell get an entry in blocksByLine. Single-cell lines
			// have no entry.
			lineBlocks = ((cells.Length > 1) ? new List<TextBlock>(cells.Length) : null);
			if (lineBlocks != null)
			{
				blocksByLine[lineIndex] = lineBlocks;
			}
			for (cellIndex = 0; cellIndex < cells.Length; cellIndex++)
			{
				cell = cells[cellIndex];
				bool blank = leading[cellIndex] + trailing[cellIndex] >= cell.Length;
				// When AutoFitEnabled is set, blanks are trimmed from the block text and its start
				// offset moves past the leading blanks. Otherwise the cell text is kept whole.
				int start = (ListMarkers.AutoFitEnabled ? leading[cellIndex] : 0);
				int end = (ListMarkers.AutoFitEnabled ? trailing[cellIndex] : 0);
				string content = (blank ? null : cell.Substring(start, cell.Length - end - start));
				block = ((content != null) ? new TextBlock(fontCache, operation, lineIndex, blockCount, filledCells, content, offset + start, !ListMarkers.AutoFitEnabled) : null);
				// A block that yields no glyphs is dropped and does not use up a blockCount
				// position.
				if (block != null && block.Glyphs.Count == 0)
				{
					block = null;
				}
				if (block != null)
				{
					blockCount++;
				}
				// offset is the character position in the extracted text. Each cell adds its
				// length, plus 1 for the tab that follows every cell but the last.
				offset += cell.Length;
				if (cellIndex != cells.Length - 1)
				{
					offset++;
				}
				if (block != null)
				{
					blocks.Add(block);
					if (lineBlocks != null)
					{
						lineBlocks.Add(block);
					}
				}
			}
			// Two characters are added for each line end. Offsets therefore stay aligned only if
			// every line in the text ends with two end characters.
			offset += 2;
		}
	}

	private void BuildTextLines()
	{
		TextLine line = null;
		for (int i = 0; i < blocks.Count; i++)
		{
			TextBlock block = blocks[i];
			TextBlock next = ((i < blocks.Count - 1) ? blocks[i + 1] : null);
			// A block joins the current line when TryAppend accepts it within joinTolerance. The
			// next block is passed so the join decision can look ahead.
			if (line == null || !line.TryAppend(block, next, joinTolerance))
			{
				line = new TextLine(block);
				line.IsOpen = GetTextExtractor().GetJustification() != TextStyle3.Justification.Full;
				// RunIndex records the order of creation. SortLinesByPage uses it as the
				// tie-break, so lines on the same page keep their extraction order.
				line.RunIndex = lines.Count;
				lines.Add(line);
			}
		}
	}

	private void AddTileLinks()
	{
		LinkCollector collector = GetRegionAnalyzer();
		collector.SetIncludeLinks(false);
		IList<TileSet> tileSets = collector.CollectLinks();
		Dictionary<RenderTile, string> tileLinks = new Dictionary<RenderTile, string>();
		if (pageContents.GetDocument().webRenderer != null)
		{
			List<PageRenderer.JumpLink> jumpLinks = pageContents.GetDocument().webRenderer.GetAllJumpLinks();
			if (jumpLinks.Count > 0)
			{
				Dictionary<int, List<PageRenderer.JumpLink>> linksByPage = new Dictionary<int, List<PageRenderer.JumpLink>>();
				foreach (PageRenderer.JumpLink jumpLink in jumpLinks)
				{
					List<PageRenderer.JumpLink> pageLinks = null;
					linksByPage.TryGetValue(jumpLink.pageNumber, out pageLinks);
					if (pageLinks == null)
					{
						pageLinks = new List<PageRenderer.JumpLink>();
						linksByPage[jumpLink.pageNumber] = pageLinks;
					}
					pageLinks.Add(jumpLink);
				}
				foreach (TileSet linkedSet in tileSets)
				{
					foreach (RenderTile linkedTile in linkedSet.GetTiles())
					{
						List<PageRenderer.JumpLink> candidates = null;
						if (!linksByPage.TryGetValue(linkedTile.Column(), out candidates))
						{
							continue;
						}
						PointD2[] corners = new PointD2[2]
						{
							new PointD2(0.0, 0.0),
							new PointD2(1.0, 1.0)
						};
						linkedTile.Transform().TransformPoints(corners);
						XRect2 tileRect = XRect2.FromPoints(corners);
						PageRenderer.JumpLink best = null;
						// A link is matched to a tile only when the intersected area is more than
						// 10 percent of the larger of the two rectangles. The best match wins.
						double bestRatio = 0.1;
						foreach (PageRenderer.JumpLink candidate in candidates)
						{
							XRect2 linkRect = new XRect2(candidate.origin.Text);
							double largestArea = Math.Max(Math.Abs(tileRect.Width * tileRect.Height), Math.Abs(linkRect.Width * linkRect.Height));
							// Pairs whose larger rectangle is under 4 square units are skipped,
							// which also avoids dividing by a near-zero area.
							if (largestArea >= 4.0)
							{
								// The link rectangle is overwritten with the tile rectangle here.
								// Its area after that step is the value measured against
								// largestArea.
								linkRect.CopyFrom(tileRect);
								double ratio = Math.Abs(linkRect.Width * linkRect.Height) / largestArea;
								if (ratio > bestRatio)
								{
									bestRatio = ratio;
									best = candidate;
								}
							}
						}
						if (best != null)
						{
							tileLinks[linkedTile] = best.destination;
						}
					}
				}
			}
		}
		// Tile-link blocks are numbered after the extracted blocks. Because that count does not
		// change here, form-field blocks also start from blocks.Count.
		int blockIndex = blocks.Count;
		foreach (TileSet tileSet in tileSets)
		{
			string pageLink = Atom.GetTextValue(tileSet.GetPage().ResolveAtom(Atom.GetChild(tileSet.GetPage().Content, "html")));
			// A tile set is skipped only when its page has no html link and no tile on any page
			// got a jump link.
			if (string.IsNullOrEmpty(pageLink) && tileLinks.Count == 0)
			{
				continue;
			}
			foreach (RenderTile tile in tileSet.GetTiles())
			{
				string tileLink = null;
				tileLinks.TryGetValue(tile, out tileLink);
				// A jump link matched to the tile takes precedence over the link of the page.
				string link = (string.IsNullOrEmpty(tileLink) ? pageLink : tileLink);
				if (string.IsNullOrEmpty(link))
				{
					continue;
				}
				PointD2[] points = new PointD2[2]
				{
					new PointD2(0.0, 0.0),
					new PointD2(1.0, 1.0)
				};
				tile.Transform().TransformPoints(points);
				XRect2 rect = XRect2.FromPoints(points);
				TextLine line = new TextLine(new TextBlock(blockIndex++, tile.Column(), tile.Row(), tile.Left(), tileSet.GetPage(), rect, link));
				line.IsOpen = GetTextExtractor().GetJustification() != TextStyle3.Justification.Full;
				line.RunIndex = lines.Count;
				lines.Add(line);
			}
		}
	}

	private void AddFormFields()
	{
		int blockIndex = blocks.Count;
		foreach (int pageId in GetImageSession().GetLoadedEntries().Keys)
		{
			// Setting PageNumber changes the current page of the shared page source, and the
			// lookup on the next line depends on it. The page source is left on the last loaded
			// page.
			pageContents.GetDocument().PageNumber = pageId;
			PageRef page = pageContents.GetDocument().IndirectObjectStore[pageContents.GetDocument().CurrentPage] as PageRef;
			Annotation2[] fields = page.GetFormFields();
			if (Atom.GetChild(page.Content, "igframeset") == null)
			{
				Atom.SetChild(page.Content, "igframeset", new NameAtom(ManifestStrings.ResolveString(-42045496)));
			}
			foreach (Annotation2 field in fields)
			{
				if ((field.Flags & Annotation2.FormFieldFlags.Hidden) == Annotation2.FormFieldFlags.Hidden)
				{
					continue;
				}
				string text = pageContents.GetDocument().GetInfo(field.ObjectId, "userText");
				// Text generated for a field is stored back as userText, so later builds reuse it
				// and do not generate it again.
				if (string.IsNullOrEmpty(text))
				{
					if (field.Subtype == ManifestStrings.ResolveString(-42021142))
					{
						text = field.FieldType + " by " + field.FieldValue;
					}
					else
					{
						text = field.Subtype + " split";
					}
					pageContents.GetDocument().SetInfo(field.ObjectId, "userText", text);
				}
				TextLine line = new TextLine(new TextBlock(blockIndex++, page.ObjectId, field, text));
				line.IsOpen = GetTextExtractor().GetJustification() != TextStyle3.Justification.Full;
				line.RunIndex = lines.Count;
				lines.Add(line);
			}
		}
	}

	private void SortLinesByPage()
	{
		PageRef[] pages = pageContents.GetDocument().IndirectObjectStore.Catalog.Pages.GetPageArray();
		SortedDictionary<int, int> pageOrder = new SortedDictionary<int, int>();
		for (int i = 0; i < pages.Length; i++)
		{
			pageOrder[pages[i].ObjectId] = i + 1;
		}
		// Lines are ordered first by the position of their page in the page array and then by
		// RunIndex. A line whose key is not in the page array throws KeyNotFoundException.
		lines.Sort(delegate(TextLine first, TextLine second)
		{
			int firstOrder = pageOrder[first.GetFontSize()];
			int secondOrder = pageOrder[second.GetFontSize()];
			int result = firstOrder - secondOrder;
			if (result == 0)
			{
				result = first.RunIndex - second.RunIndex;
			}
			return result;
		});
		pageLineCounts = new List<int>();
		int currentPage = 0;
		int count = 0;
		foreach (TextLine line in lines)
		{
			// A key of 0 marks the start of the count. Page runs are then counted as contiguous
			// groups, which holds only because the list was sorted just before.
			if (currentPage == 0)
			{
				currentPage = line.GetFontSize();
			}
			if (line.GetFontSize() == currentPage)
			{
				count++;
				continue;
			}
			pageLineCounts.Add(count);
			currentPage = line.GetFontSize();
			count = 1;
		}
		// No count is added for an empty line list, so pageLineCounts has one entry per page that
		// has lines.
		if (count > 0)
		{
			pageLineCounts.Add(count);
		}
	}

	private void BuildRegions()
	{
		regions = new List<Cluster>();
		int start = 0;
		foreach (int count in pageLineCounts)
		{
			List<Cluster> items = Cluster.WrapItems(lines, start, count);
			// The region takes the page of its first item. If there are no items, or the item does
			// not resolve to a PageRef, the region is skipped, but start still moves forward.
			PageRef page = ((items.Count <= 0) ? null : (pageContents.GetDocument().IndirectObjectStore[items[0].GetItemIndex()] as PageRef));
			if (page != null)
			{
				Cluster region = null;
				switch (GetColumnMode())
				{
				case ExportSettings4.OutputMode.Flat:
					region = new Cluster(items, false);
					break;
				case ExportSettings4.OutputMode.Layout:
					region = BuildLayout(page, items);
					break;
				case ExportSettings4.OutputMode.Sorted:
					region = new Cluster(items, false);
					// Sorted modes build the region from the items first and then sort the same
					// list in place.
					Cluster.SortByTolerance(items, 1.0, false);
					break;
				case ExportSettings4.OutputMode.SortedGrouped:
					region = new Cluster(items, false);
					Cluster.SortByTolerance(items, 1.0, true);
					break;
				}
				regions.Add(region);
			}
			start += count;
		}
		Cluster root = new Cluster(regions, true);
		finalLines = root.CollectItems(new List<TextLine>());
	}

	private Cluster BuildLayout(PageRef page, List<Cluster> items)
	{
		LinkedList<Cluster> pending = new LinkedList<Cluster>(items);
		int rotation = ((page != null) ? page.Rotation : 0);
		bool upright = rotation == 0 || rotation == 180;
		bool vertical = !upright;
		bool firstPass = true;
		bool checkOverlap = true;
		List<int> counts = new List<int>();
		counts.Add(pending.Count);
		int groupId = 0;
		Dictionary<Cluster, Cluster> attached = new Dictionary<Cluster, Cluster>();
		List<Cluster> fontClusters = new List<Cluster>();
		foreach (Cluster item in pending)
		{
			if (item.Line != null && item.Line.GetFontInfo() != null)
			{
				fontClusters.Add(item);
			}
		}
		foreach (Cluster fontCluster in fontClusters)
		{
			Cluster overlap = fontCluster.FindOverlap(pending, null);
			if (overlap != null)
			{
				attached[fontCluster] = overlap;
				pending.Remove(fontCluster);
			}
		}
		while (true)
		{
			List<Cluster> snapshot = new List<Cluster>(pending);
			List<Cluster> groups = new List<Cluster>();
			int previousCount = 0;
			Cluster group = null;
			while (pending.Count > 0)
			{
				// A new group starts when the last sweep over pending took nothing, so every sweep
				// either grows the current group or opens a new one.
				if (group == null || pending.Count >= previousCount)
				{
					group = new Cluster(vertical);
					group.Id = groupId++;
					groups.Add(group);
				}
				previousCount = pending.Count;
				LinkedListNode<Cluster> node = pending.First;
				while (node != null)
				{
					bool tooFar = false;
					if (group.Children.Count > 0)
					{
						Cluster last = group.Children[group.Children.Count - 1];
						double limit = group.GetMeanExtent() * ListMarkers.DefaultScale;
						// A candidate farther than the mean extent times DefaultScale from the
						// last child along the group axis is not added to this group.
						tooFar = BoundsRect2.Gap(group.IsColumn, last.Box, node.Value.Box) > limit;
					}
					// The next node is read before removal, so removing the taken node does not
					// break the walk through the list.
					LinkedListNode<Cluster> taken = ((!tooFar && group.TryAddChecked(node.Value, checkOverlap ? snapshot : null)) ? node : null);
					node = node.Next;
					if (taken != null)
					{
						pending.Remove(taken);
					}
				}
			}
			pending = new LinkedList<Cluster>();
			foreach (Cluster candidate in groups)
			{
				// On the first pass only, a group in which no child has an item key above 1 is
				// split back into its children, so those children are grouped again on the next
				// pass.
				if (firstPass && candidate.Children != null && candidate.Children.Count > 1)
				{
					bool keyed = false;
					foreach (Cluster child in candidate.Children)
					{
						keyed = keyed || child.GetItemKey() > 1;
						if (keyed)
						{
							break;
						}
					}
					if (!keyed)
					{
						foreach (Cluster child in candidate.Children)
						{
							child.Parent = null;
						}
						foreach (Cluster child in candidate.Children)
						{
							pending.AddLast(child);
						}
						continue;
					}
				}
				Cluster single = candidate;
				// A group with one child is replaced by that child, so wrappers with a single
				// child do not pile up over the passes.
				if (single.Children != null && single.Children.Count == 1)
				{
					single = candidate.Children[0];
					single.Parent = null;
				}
				pending.AddLast(single);
			}
			counts.Add(pending.Count);
			// The loop stops once the pending count has stopped falling over the last three
			// passes. The first time that happens, the overlap check is turned off and grouping
			// runs again without it. Stopping needs a second stable result.
			if (counts.Count > 3)
			{
				bool stable = false;
				for (int i = counts.Count - 3; i < counts.Count; i++)
				{
					stable = pending.Count >= counts[i];
					if (!stable)
					{
						break;
					}
				}
				if (stable && checkOverlap)
				{
					checkOverlap = false;
				}
				if (stable && !checkOverlap)
				{
					break;
				}
			}
			// Each pass alternates between row grouping and column grouping.
			vertical = !vertical;
			firstPass = false;
		}
		Cluster root = new Cluster(new List<Cluster>(pending), upright);
		foreach (KeyValuePair<Cluster, Cluster> pair in attached)
		{
			Cluster target = pair.Value.Parent;
			if (target == null)
			{
				target = root;
			}
			target.Children.Insert(0, pair.Key);
		}
		bool wrap = ListMarkers.AutoWrapEnabled;
		bool fit = ListMarkers.AutoFitEnabled;
		// The page rotation flips the sort directions. At 90 only wrap flips, at 180 both flip,
		// and at 270 only fit flips.
		if (rotation == 90)
		{
			wrap = !wrap;
		}
		if (rotation == 180)
		{
			wrap = !wrap;
			fit = !fit;
		}
		if (rotation == 270)
		{
			fit = !fit;
		}
		root.SortChildren(fit, wrap);
		return root;
	}
	private void MarkRepeatedLines()
	{
		// With fewer regions than one comparison window, nothing can repeat, and no line is
		// marked.
		if (regions.Count < ListMarkers.DefaultIndentLevel)
		{
			return;
		}
		List<List<Cluster>> candidates = new List<List<Cluster>>();
		for (int i = 0; i < regions.Count; i++)
		{
			List<Cluster> leaves = new List<Cluster>();
			regions[i].CollectItemsAndLeaves(null, leaves);
			// Leaves are put in reading order so that index 0 is the top line. For the bottom-line
			// pass the lists are reversed in place, so the top pass must run first.
			Cluster.SortByTolerance(leaves, 1.0, false);
			List<Cluster> plain = new List<Cluster>();
			foreach (Cluster leaf in leaves)
			{
				if (leaf.Line.Words.Count <= 0)
				{
					continue;
				}
				TextBlock first = leaf.Line.Words[0];
				// Only lines whose first word has neither Source nor Template can be marked as
				// repeating. Tile-link and form-field text is never marked.
				if (first.Source == null && first.Template == null)
				{
					plain.Add(leaf);
				}
			}
			candidates.Add(plain);
		}
		if (sortByTop)
		{
			MarkRepeated(candidates, "*rows*");
		}
		if (!sortByBottom)
		{
			return;
		}
		foreach (List<Cluster> list in candidates)
		{
			list.Reverse();
		}
		MarkRepeated(candidates, "*columns*");
	}

	private void GroupListItems()
	{
		columnGroups = new Dictionary<int, List<Cluster>>();
		foreach (Cluster region in regions)
		{
			List<Cluster> leaves = new List<Cluster>();
			region.CollectItemsAndLeaves(null, leaves);
			List<Cluster> groups = new List<Cluster>();
			columnGroups[region.GetItemIndex()] = groups;
			ListMarkers.ListMarker previousMarker = ListMarkers.ListMarker.None;
			Cluster group = new Cluster(true);
			foreach (Cluster leaf in leaves)
			{
				ListMarkers.ListMarker marker = leaf.Line.GetStyle();
				if (marker != previousMarker)
				{
					// Runs of the same list marker shorter than DefaultCellSpacing are not kept as
					// list groups. Leaves with no marker are never appended.
					if (group.Children.Count >= ListMarkers.DefaultCellSpacing)
					{
						groups.Add(group);
					}
					group = new Cluster(true);
				}
				if (marker != 0)
				{
					group.TryAppend(leaf);
				}
				previousMarker = marker;
			}
			if (group.Children.Count >= ListMarkers.DefaultCellSpacing)
			{
				groups.Add(group);
			}
			foreach (Cluster listGroup in groups)
			{
				List<double> gaps = new List<double>(listGroup.Children.Count);
				foreach (Cluster item in listGroup.Children)
				{
					if (item.Line.Words.Count > 1)
					{
						gaps.Add(item.Line.LastGap);
					}
				}
				gaps.Sort();
				// Each item of a list group gets the upper median of the last gaps of its
				// multi-word items. With gaps of 2, 5 and 9, every item gets 5. If no item has
				// more than one word, the gap is 0.
				double medianGap = ((gaps.Count > 0) ? gaps[gaps.Count / 2] : 0.0);
				foreach (Cluster item in listGroup.Children)
				{
					item.Line.Page = item;
					item.Line.LastGap = medianGap;
				}
			}
		}
	}

	private void BuildTables()
	{
		Cluster root = new Cluster(regions, true);
		rowClusters = new Dictionary<int, List<Cluster>>();
		Dictionary<int, List<Cluster>> extras = new Dictionary<int, List<Cluster>>();
		root.Distribute(rowClusters, extras);
		Dictionary<int, List<Cluster>> merged = new Dictionary<int, List<Cluster>>();
		foreach (KeyValuePair<int, List<Cluster>> entry in rowClusters)
		{
			List<Cluster> candidates = entry.Value;
			int previousCount;
			while (true)
			{
				previousCount = candidates.Count;
				List<Cluster> joined = new List<Cluster>();
				// Any clusters in the same row whose boxes intersect are merged into the first
				// one. This repeats until a pass merges nothing, because a merge can grow a box
				// into new overlaps.
				for (int i = 0; i < candidates.Count; i++)
				{
					Cluster first = candidates[i];
					if (first == null)
					{
						continue;
					}
					candidates[i] = null;
					joined.Add(first);
					for (int j = 0; j < candidates.Count; j++)
					{
						Cluster other = candidates[j];
						if (other != null && first.Box.Intersects(other.Box))
						{
							candidates[j] = null;
							foreach (Cluster child in other.Children)
							{
								first.TryAppend(child);
							}
						}
					}
				}
				merged[entry.Key] = joined;
				if (joined.Count >= previousCount)
				{
					break;
				}
				candidates = joined;
			}
		}
		rowClusters = merged;
		foreach (KeyValuePair<int, List<Cluster>> entry in rowClusters)
		{
			List<Cluster> tables = entry.Value;
			for (int k = 0; k < tables.Count; k++)
			{
				Cluster table = tables[k];
				if (table == null)
				{
					continue;
				}
				List<Cluster> leftovers = null;
				extras.TryGetValue(table.GetItemIndex(), out leftovers);
				if (leftovers == null)
				{
					continue;
				}
				for (int l = 0; l < leftovers.Count; l++)
				{
					Cluster leftover = leftovers[l];
					// A leftover cluster is added to a table only when its area ratio against the
					// table box is above ShadowOffset.
					if (leftover.Box.ClampedAreaRatio(table.Box) > ListMarkers.ShadowOffset)
					{
						table.TryAppend(leftover);
					}
				}
			}
		}
		foreach (KeyValuePair<int, List<Cluster>> entry in rowClusters)
		{
			List<Cluster> tables = entry.Value;
			for (int index = tables.Count - 1; index >= 0; index--)
			{
				// Tables with fewer than DefaultBorderWidth times DefaultCellPadding cells are
				// dropped before rows are formed.
				if (tables[index].Children.Count < ListMarkers.DefaultBorderWidth * ListMarkers.DefaultCellPadding)
				{
					tables.RemoveAt(index);
				}
			}
		}
		foreach (KeyValuePair<int, List<Cluster>> entry in rowClusters)
		{
			List<Cluster> tableList = entry.Value;
			for (int t = tableList.Count - 1; t >= 0; t--)
			{
				Cluster table = tableList[t];
				// The cells are sorted as a column, and then the flag is cleared before they are
				// grouped into rows.
				table.IsColumn = true;
				table.SortChildren(true, true);
				table.IsColumn = false;
				List<Cluster> cells = table.Children;
				List<Cluster> rows = new List<Cluster>();
				int cellCount = cells.Count;
				for (int c = 0; c < cellCount; c++)
				{
					Cluster cell = cells[c];
					bool added = false;
					for (int r = 0; r < rows.Count; r++)
					{
						added = rows[r].TryAddChecked(cell, cells);
						if (added)
						{
							break;
						}
					}
					if (!added)
					{
						Cluster row = new Cluster(true);
						added = row.TryAddChecked(cell, cells);
						rows.Add(row);
					}
				}
				table.Children = rows;
				int rowCount;
				// Rows are sorted by node count, largest first, and joined again until the row
				// count stops changing.
				do
				{
					table.Children.Sort((Cluster first, Cluster second) => Math.Sign(second.GetItemNodeCount() - first.GetItemNodeCount()));
					List<Cluster> currentRows = table.Children;
					List<Cluster> joinedRows = new List<Cluster>();
					rowCount = currentRows.Count;
					for (int r = 0; r < rowCount; r++)
					{
						Cluster row = currentRows[r];
						bool joined = false;
						for (int q = 0; q < joinedRows.Count; q++)
						{
							joined = joinedRows[q].TryJoinRow(row, joinedRows);
							if (joined)
							{
								break;
							}
						}
						if (!joined)
						{
							Cluster newRow = new Cluster(true);
							joined = newRow.TryJoinRow(row, joinedRows);
							joinedRows.Add(newRow);
						}
					}
					table.Children = joinedRows;
				}
				while (table.Children.Count != rowCount);
				for (int p = 0; p < table.Children.Count; p++)
				{
					table.Children[p].ReparentLeaves();
				}
				int fullRows = 0;
				foreach (Cluster row in table.Children)
				{
					// Rows with fewer than DefaultCellPadding cells lose their column flag, so
					// they do not join a column part below.
					if (row.Children.Count < ListMarkers.DefaultCellPadding)
					{
						row.IsColumn = false;
					}
					else
					{
						fullRows++;
					}
				}
				// A table with fewer than DefaultBorderWidth full rows is removed. Because the
				// loop walks backwards, removing entries and appending parts does not skip any
				// table still to be checked.
				if (fullRows < ListMarkers.DefaultBorderWidth)
				{
					tableList.RemoveAt(t);
				}
				else
				{
					Dictionary<Cluster, HashSet<int>> columnSlots = new Dictionary<Cluster, HashSet<int>>();
					table.IsColumn = false;
					table.SortChildren(true, true);
					List<Cluster> sortedRows = table.Children;
					List<Cluster> parts = new List<Cluster>();
					for (int s = 0; s < sortedRows.Count; s++)
					{
						Cluster row = sortedRows[s];
						bool joined = false;
						if (row.IsColumn)
						{
							for (int q = 0; q < parts.Count; q++)
							{
								joined = parts[q].TryJoinColumn(row, sortedRows, columnSlots);
								if (joined)
								{
									break;
								}
							}
						}
						if (!joined)
						{
							Cluster part = new Cluster(true);
							part.Parent = root;
							joined = part.TryJoinColumn(row, sortedRows, columnSlots);
							parts.Add(part);
						}
					}
					for (int s = 0; s < parts.Count; s++)
					{
						Cluster part = parts[s];
						if (s == 0)
						{
							// The first part replaces the table in place. Further parts are
							// appended at the end, after the backward loop has already passed
							// them.
							tableList[t] = part;
						}
						else
						{
							tableList.Add(part);
						}
					}
				}
			}
			for (int t = tableList.Count - 1; t >= 0; t--)
			{
				Cluster table = tableList[t];
				if (table.Children.Count <= 1)
				{
					continue;
				}
				// Each column box becomes an anchor, and every cell remembers its column so it can
				// be placed back after the rows are rebuilt.
				BoundsRect2[] anchors = new BoundsRect2[table.Children.Count];
				Dictionary<Cluster, int> columnOf = new Dictionary<Cluster, int>();
				for (int column = 0; column < table.Children.Count; column++)
				{
					Cluster columnCluster = table.Children[column];
					anchors[column] = columnCluster.Box;
					foreach (Cluster child in columnCluster.Children)
					{
						columnOf[child] = column;
					}
				}
				table.ReparentLeaves();
				table.IsColumn = true;
				table.SortChildren(true, true);
				List<Cluster> rows = new List<Cluster>();
				for (int c = 0; c < table.Children.Count; c++)
				{
					Cluster cell = table.Children[c];
					bool added = false;
					for (int r = 0; r < rows.Count; r++)
					{
						added = rows[r].TryAddChecked(cell, rows);
						if (added)
						{
							break;
						}
					}
					if (!added)
					{
						Cluster row = new Cluster(false);
						added = row.TryAddChecked(cell, rows);
						rows.Add(row);
					}
				}
				for (int r = 0; r < rows.Count; r++)
				{
					rows[r].SortChildren(true, true);
				}
				table.ClearChildren();
				for (int r = 0; r < rows.Count; r++)
				{
					Cluster sourceRow = rows[r];
					Cluster tableRow = table.AddWrapper();
					for (int a = 0; a < anchors.Length; a++)
					{
						tableRow.AddWrapper().ColumnBounds = anchors;
					}
					for (int c = 0; c < sourceRow.Children.Count; c++)
					{
						int column = 0;
						Cluster cell = sourceRow.Children[c];
						// A cell not found in columnOf goes into column 0.
						columnOf.TryGetValue(cell, out column);
						cell.ColumnBounds = anchors;
						tableRow.Children[column].TryAppend(cell);
					}
					tableRow.RecalculateBounds();
				}
				table.ColumnBounds = anchors;
				table.RecalculateBounds();
				string[] columnKeys = new string[table.ColumnBounds.Length];
				int[] repeatCounts = new int[table.ColumnBounds.Length];
				HashSet<int> mixedColumns = new HashSet<int>();
				for (int r = 0; r < table.Children.Count; r++)
				{
					if (mixedColumns.Count >= table.ColumnBounds.Length)
					{
						break;
					}
					Cluster tableRow = table.Children[r];
					for (int column = 0; column < tableRow.Children.Count; column++)
					{
						if (mixedColumns.Contains(column))
						{
							continue;
						}
						List<TextLine> cellLines = tableRow.Children[column].CollectItems(new List<TextLine>());
						int longest = 0;
						string key = null;
						foreach (TextLine cellLine in cellLines)
						{
							if (cellLine.GetText().Length > longest)
							{
								longest = cellLine.GetText().Length;
								key = cellLine.Serialize() + cellLine.GetIndentText();
							}
						}
						// A column counts rows whose longest line has the same style key as the
						// first row. After one differing row the column is marked mixed and stops
						// counting.
						if (columnKeys[column] == null)
						{
							columnKeys[column] = key;
							repeatCounts[column]++;
						}
						else if (columnKeys[column] == key)
						{
							repeatCounts[column]++;
						}
						else
						{
							mixedColumns.Add(column);
						}
					}
				}
				List<int> sortedCounts = new List<int>(repeatCounts);
				sortedCounts.Sort();
				// The header row count is the upper median of the per-column repeat counts. It is
				// set to 0 if it is above MinHeadingLevel or above half the rows.
				int headerRows = sortedCounts[sortedCounts.Count / 2];
				if (headerRows > ListMarkers.MinHeadingLevel || headerRows > table.Children.Count / 2)
				{
					headerRows = 0;
				}
				table.HeaderRows = headerRows;
				for (int r = 0; r < table.Children.Count; r++)
				{
					Cluster tableRow = table.Children[r];
					for (int column = 0; column < tableRow.Children.Count; column++)
					{
						foreach (Cluster leaf in tableRow.Children[column].Children)
						{
							if (leaf.Line != null)
							{
								leaf.Line.Page = leaf;
							}
						}
					}
				}
			}
		}
	}

	private void AssignStyleClasses()
	{
		styleClasses = new Dictionary<string, string>();
		lineStyles = new List<string>(finalLines.Count);
		Dictionary<string, Dictionary<int, int>> gapsByStyle = new Dictionary<string, Dictionary<int, int>>();
		foreach (TextLine item in finalLines)
		{
			string style = item.Serialize();
			lineStyles.Add(style);
			// Only lines with more than one word give a gap sample. Single-word lines then take
			// the most common rounded gap of their style, unless that gap is 0.
			if (item.Words.Count <= 1)
			{
				continue;
			}
			Dictionary<int, int> gapCounts = null;
			gapsByStyle.TryGetValue(style, out gapCounts);
			if (gapCounts == null)
			{
				gapCounts = new Dictionary<int, int>();
				gapsByStyle[style] = gapCounts;
			}
			int gap = (int)Math.Round(item.LastGap);
			int seen = 0;
			gapCounts.TryGetValue(gap, out seen);
			gapCounts[gap] = seen + 1;
		}
		Dictionary<string, int> commonGaps = new Dictionary<string, int>();
		foreach (KeyValuePair<string, Dictionary<int, int>> styleGaps in gapsByStyle)
		{
			// Ties between gap counts go to the gap that comes first in the dictionary
			// enumeration.
			int bestCount = int.MinValue;
			int bestGap = 0;
			foreach (KeyValuePair<int, int> gapCount in styleGaps.Value)
			{
				if (gapCount.Value > bestCount)
				{
					bestCount = gapCount.Value;
					bestGap = gapCount.Key;
				}
			}
			commonGaps[styleGaps.Key] = bestGap;
		}
		for (int i = 0; i < finalLines.Count; i++)
		{
			TextLine line = finalLines[i];
			if (line.Words.Count > 1)
			{
				continue;
			}
			string key = lineStyles[i];
			int commonGap = 0;
			commonGaps.TryGetValue(key, out commonGap);
			if (commonGap != 0)
			{
				line.LastGap = commonGap;
			}
		}
		Dictionary<string, int> lengths = new Dictionary<string, int>();
		lineTexts = new List<string>(finalLines.Count);
		excludedStyles = new HashSet<string>();
		HashSet<string> kindStyles = new HashSet<string>();
		HashSet<string> tableStyles = new HashSet<string>();
		HashSet<string> redundantStyles = new HashSet<string>();
		string previousStyle = null;
		int run = 0;
		for (int j = 0; j < finalLines.Count; j++)
		{
			TextLine line = finalLines[j];
			string style = lineStyles[j];
			lineTexts.Add(line.GetText());
			int total = 0;
			lengths.TryGetValue(style, out total);
			lengths[style] = total + line.GetTotalLength();
			Cluster owner = line.Page;
			// The style category is decided line by line. A style can be in more than one set, and
			// the first matching set in the order kind, table, repeated run picks its class.
			if (owner != null && owner.GetItemKind() != 0)
			{
				kindStyles.Add(style);
			}
			else if (owner != null && owner.ColumnBounds != null)
			{
				tableStyles.Add(style);
			}
			else
			{
				if (style != previousStyle)
				{
					run = 0;
				}
				run += line.Words.Count;
				// A style whose consecutive plain lines together hold more than MaxListDepth words
				// is treated as repeated body text.
				if (run > ListMarkers.MaxListDepth)
				{
					redundantStyles.Add(style);
				}
				previousStyle = style;
			}
		}
		excludedStyles.UnionWith(kindStyles);
		excludedStyles.UnionWith(tableStyles);
		excludedStyles.UnionWith(redundantStyles);
		List<KeyValuePair<string, int>> ranked = new List<KeyValuePair<string, int>>(lengths.Count);
		foreach (KeyValuePair<string, int> length in lengths)
		{
			ranked.Add(length);
		}
		// The sort is ascending by total length with ties by key, then reversed. The result is
		// descending by length, and among equal lengths the larger key comes first. Numbering
		// within each class follows this order, so number 1 is the style with the most text.
		ranked.Sort((KeyValuePair<string, int> first, KeyValuePair<string, int> second) => (first.Value == second.Value) ? first.Key.CompareTo(second.Key) : (first.Value - second.Value));
		ranked.Reverse();
		int primeNumber = 1;
		int annexNumber = 1;
		int contentNumber = 1;
		int redundantNumber = 1;
		foreach (KeyValuePair<string, int> current in ranked)
		{
			if (kindStyles.Contains(current.Key))
			{
				styleClasses[current.Key] = "g-prime" + primeNumber;
				primeNumber++;
			}
			else if (tableStyles.Contains(current.Key))
			{
				styleClasses[current.Key] = "g-annex" + annexNumber;
				annexNumber++;
			}
			else if (redundantStyles.Contains(current.Key))
			{
				styleClasses[current.Key] = "g-redundant" + redundantNumber;
				redundantNumber++;
			}
			else
			{
				styleClasses[current.Key] = "g-content" + contentNumber;
				contentNumber++;
			}
		}
	}

	private void BuildOutputIndices()
	{
		Dictionary<string, List<WordTreeNode>> nodesByLabel = new Dictionary<string, List<WordTreeNode>>();
		// The root weight of double.MaxValue makes every size compare as smaller than it, so the
		// size search can always stop at the root.
		WordTreeNode root = WordTreeNode.Create(ManifestStrings.ResolveString(-42380946), double.MaxValue, null);
		root.count = 0;
		WordTreeNode current = root;
		for (int i = 0; i < lineStyles.Count; i++)
		{
			TextLine line = finalLines[i];
			// Lines with a page name, font info or color info are left out of the hierarchy. Their
			// text is also cleared.
			if (line.GetPageName() != null || line.GetFontInfo() != null || line.GetColorInfo() != null)
			{
				lineTexts[i] = null;
				continue;
			}
			string label = lineStyles[i];
			if (excludedStyles.Contains(label))
			{
				label = null;
			}
			else
			{
				label = styleClasses[lineStyles[i]];
			}
			// Each line moves the cursor in the tree. Lines with an excluded style get a null
			// label and can later be pruned or skipped.
			current = current.Insert(label, i, line.GetMostCommonSize(), nodesByLabel);
		}
		root.Prune();
		outputIndices = new int[lineStyles.Count];
		// Lines never reached by the fill keep level 0.
		root.FillOutputIndices(outputIndices, 0, ListMarkers.MaxRowSpan);
	}

	public string ExportBlocksText()
	{
		// Before BuildLines has run there is nothing to export.
		if (lines == null)
		{
			return string.Empty;
		}
		int currentPage = pageContents.GetDocument().CurrentPage;
		bool measureFromTop = pageContents.GetDocument().MeasureFromTop;
		// The page source current page and its measuring direction are restored even if printing
		// the tree throws.
		try
		{
			StringBuilder stringBuilder = new StringBuilder();
			int num = 1;
			foreach (Cluster region in regions)
			{
				stringBuilder.AppendLine($"Region: {num++}");
				stringBuilder.AppendLine();
				region.AppendTree(stringBuilder);
				stringBuilder.AppendLine();
				stringBuilder.AppendLine();
			}
			return stringBuilder.ToString();
		}
		finally
		{
			pageContents.GetDocument().CurrentPage = currentPage;
			pageContents.GetDocument().MeasureFromTop = measureFromTop;
		}
	}

	private void MarkRepeated(List<List<Cluster>> candidates, string role)
	{
		// For each region, depths holds the longest run of leading candidates found to repeat
		// across a set of regions.
		int[] depths = new int[regions.Count];
		// A window of span regions spaced step apart must agree line by line. With span 3 and step
		// 2, starting at region 0, the window checks regions 0, 2 and 4.
		int span = ListMarkers.DefaultIndentLevel;
		for (int step = 1; step <= ListMarkers.DefaultColumnSpan; step++)
		{
			for (int start = 0; start < regions.Count; start++)
			{
				int depth = 0;
				while (true)
				{
					bool matches = true;
					// Region k == 0 is the reference, and every other region in the window is
					// compared with it at the same depth.
					for (int k = 0; k < span; k++)
					{
						int index = start + k * step;
						// If the window runs past the last region, the run ends. Regions near the
						// end can then only take depths from earlier windows.
						matches = index < candidates.Count;
						if (!matches)
						{
							break;
						}
						matches = candidates[index].Count > depth;
						if (!matches)
						{
							break;
						}
						matches = k == 0 || LabelsMatch(candidates[start][depth], candidates[index][depth], regions.Count);
						if (!matches)
						{
							break;
						}
					}
					if (!matches)
					{
						break;
					}
					depth++;
				}
				// Each region keeps the deepest match from any window and step, so a shallow later
				// window never lowers an earlier result.
				for (int k = 0; k < span; k++)
				{
					int index = start + k * step;
					if (index < depths.Length && depths[index] < depth)
					{
						depths[index] = depth;
					}
				}
			}
		}
		for (int r = 0; r < regions.Count; r++)
		{
			int depth = depths[r];
			if (depth <= 0)
			{
				continue;
			}
			List<Cluster> list = candidates[r];
			// The first depth candidates of a region are the matching lines. Their line points
			// back to the cluster so the role can be found later when styles are assigned.
			for (int m = 0; m < depth; m++)
			{
				Cluster cluster = list[m];
				cluster.Role = role;
				cluster.Line.Page = cluster;
			}
		}
	}

	private bool LabelsMatch(Cluster first, Cluster second, int regionCount)
	{
		if (first.Dump() == second.Dump())
		{
			return true;
		}
		int result = 0;
		int result2 = 0;
		if (!int.TryParse(first.Dump(), out result))
		{
			return false;
		}
		if (result < 1 || result > regionCount)
		{
			return false;
		}
		if (!int.TryParse(second.Dump(), out result2))
		{
			return false;
		}
		if (result2 < 1 || result2 > regionCount)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Node of the heading tree. A node covers count consecutive lines that start at outputIndex,
	/// and weight is the most common text size of the line.
	/// </summary>
	private sealed class WordTreeNode
	{
		public string label;

		public double weight;

		public int count;

		public int outputIndex;

		public WordTreeNode parent;

		public List<WordTreeNode> children = new List<WordTreeNode>();

		public WordTreeNode Insert(string nodeLabel, int index, double size, Dictionary<string, List<WordTreeNode>> nodesByLabel)
		{
			// A line with the same label as the current node extends that node, which is why
			// FillOutputIndices writes count consecutive entries.
			if (nodeLabel == label)
			{
				count++;
				return this;
			}
			WordTreeNode ancestor = parent;
			// This searches for an ancestor that has the same label. When one is found, the new
			// node becomes a sibling of it under that ancestor's parent.
			while (ancestor != null)
			{
				bool found = ancestor.label == nodeLabel;
				ancestor = ancestor.parent;
				if (found)
				{
					break;
				}
			}
			if (ancestor == null && nodeLabel != null)
			{
				// For a new label, the node is placed under the nearest ancestor whose size
				// exceeds this size by more than size times HairlineWidth. Larger text therefore
				// ranks higher.
				double tolerance = size * ListMarkers.HairlineWidth;
				for (ancestor = parent; ancestor != null; ancestor = ancestor.parent)
				{
					if (ancestor.weight - size > tolerance)
					{
						break;
					}
				}
			}
			if (ancestor == null)
			{
				ancestor = this;
			}
			// A node with a null label is never a parent unless it is the root.
			if (ancestor.label == null && ancestor.parent != null)
			{
				ancestor = ancestor.parent;
			}
			WordTreeNode node = Create(nodeLabel, size, ancestor);
			if (nodeLabel != null && nodesByLabel != null)
			{
				List<WordTreeNode> sameLabel = null;
				nodesByLabel.TryGetValue(nodeLabel, out sameLabel);
				if (sameLabel == null)
				{
					sameLabel = new List<WordTreeNode>();
					nodesByLabel[nodeLabel] = sameLabel;
				}
				sameLabel.Add(node);
			}
			node.outputIndex = index;
			return node;
		}

		public static WordTreeNode Create(string nodeLabel, double nodeWeight, WordTreeNode nodeParent)
		{
			WordTreeNode node = new WordTreeNode();
			node.label = nodeLabel;
			node.weight = nodeWeight;
			node.count = 1;
			if (nodeParent != null)
			{
				node.parent = nodeParent;
				nodeParent.children.Add(node);
			}
			return node;
		}

		public void Prune()
		{
			// The loop walks backwards because children are removed during it. Labelled leaves are
			// dropped, while null-label nodes and labelled nodes with children stay.
			for (int i = children.Count - 1; i >= 0; i--)
			{
				WordTreeNode child = children[i];
				if (child.label == null)
				{
					continue;
				}
				if (child.children.Count > 0)
				{
					child.Prune();
				}
				else
				{
					children.Remove(child);
				}
			}
		}

		public void FillOutputIndices(int[] indices, int level, int maxLevel)
		{
			// Null-label nodes and anything below them are not filled, and neither are levels
			// deeper than maxLevel.
			if (label == null)
			{
				return;
			}
			if (level > maxLevel)
			{
				return;
			}
			for (int i = 0; i < count; i++)
			{
				indices[outputIndex + i] = level;
			}
			foreach (WordTreeNode child in children)
			{
				child.FillOutputIndices(indices, level + 1, maxLevel);
			}
		}

		public int GetDepth()
		{
			int depth = 0;
			foreach (WordTreeNode child in children)
			{
				depth = Math.Max(depth, child.GetDepth());
			}
			return depth + 1;
		}

		public void CollectKeys(List<string> keys)
		{
			CollectKeys(string.Empty, keys);
		}

		public void CollectKeys(string prefix, List<string> keys)
		{
		}
	}
}
