/*
 * Finds structure elements of one class that have no value yet and that reference exactly one
 * marked-content range on one page. For each, it stores as the element's value the box enclosing
 * every rendered tile inside that range. Walking the tree drives OnElementStart, OnMarkedContent
 * and OnElementEnd, which keep a stack of records and group the qualifying ones by page. Collect
 * then visits each page to measure the tiles.
 */
using System;
using System.Collections.Generic;

internal sealed class PathCollector : StructureTree.TreeWalker {
	private StructureTree tree;
	private Stack<VisitRecord> stack = new Stack<VisitRecord>();
	/// <summary>
	/// Holds the qualifying records grouped by page; OnElementEnd fills it and Collect reads it.
	/// </summary>
	private Dictionary<PageRef, List<VisitRecord>> hits = new Dictionary<PageRef, List<VisitRecord>>();
	public PathCollector() {
	}
	/// <summary>
	/// The current page is switched for each group and restored in finally. Any exception ends the
	/// pass silently and leaves the boxes already set in place.
	/// </summary>
	public static void Collect(Document2 doc) {
		int n = doc.CurrentPage;
		try {
			PathCollector collector = new PathCollector();
			collector.tree = new StructureTree(doc);
			if(collector.tree.GetStructTree() != null) {
				collector.Walk(collector.tree.GetStructTree());
				XRect2 unit = XRect2.FromEdges(0d, 0d, 1d, 1d);
				foreach(PageRef page in collector.hits.Keys) {
					doc.CurrentPage = page.ObjectId;
					StructureTree.ContentTag tag = new StructureTree.ContentTag(page, page);
					tag.ParseRanges();
					LinkCollector links = new LinkCollector(doc);
					links.GetPageContents().LoadPages(doc.PageNumber);
					IList<TileSet> tileSets = links.CollectLinks();
					foreach(VisitRecord record in collector.hits[page]) {
						XRect2 box = new XRect2();
						// The record's index selects a range whose ends are positions in the MCID
						// list; they are replaced by the MCIDs themselves before tiles are tested.
						StructureTree.ContentTag.MarkedRange range = tag.GetRanges()[record.Index];
						range.SetStart(tag.GetMcids()[range.GetStart()]);
						range.SetEnd(tag.GetMcids()[range.GetEnd()]);
						foreach(TileSet tileSet in tileSets) {
							foreach(RenderTile tile in tileSet.GetTiles()) {
								int left = tile.Left();
								if(range.Contains2(left)) {
									// Mapping a tile's unit square through its transform gives its
									// bounds on the page, and box grows to enclose each matching
									// tile.
									XRect2 bounds = XRect2.FromPoints(tile.Transform().TransformPoints(unit.GetCorners()));
									box.Enclose(bounds);
								}
							}
						}
						if(box.HasArea) {
							ElementExtensions.SetValueElement(record.Node, box);
						}
					}
				}
			}
			return;
		} catch(Exception) {
			return;
		} finally {
			doc.CurrentPage = n;
		}
	}
	public override void OnElementStart(SvgDocument node, PageRef page) {
		// Pushes null for nodes that do not qualify, so Peek and Pop stay paired with OnElementEnd while
		// the callbacks skip them.
		stack.Push(node.GetClass() == ManifestStrings.ResolveString(-42247771) && ElementExtensions.ExtractFirstValue(node) == null ? new VisitRecord(node) : null);
	}
	public override void OnObjectReference(StreamObject stream, IndirectObject obj, int index, PageRef page) {
		OnMarkedContent(page, index);
	}
	public override void OnMarkedContent(PageRef page, int index) {
		VisitRecord item = stack.Peek();
		if(item == null) {
			return;
		}
		// A second reference, a different page, or a page with more than one content stream marks
		// the record as not unique. Because && binds tighter than ||, the page comparison applies
		// only when a page was already seen.
		if(item.Index >= 0 || (item.Key != null && !ReferenceEquals(item.Key, page) || page.GetContentStreams().Length > 1)) {
			item.Unique = false;
		}
		item.Key = page;
		item.Index = index;
	}
	public override void OnElementEnd(SvgDocument node, PageRef page) {
		VisitRecord item = stack.Pop();
		// Only records that saw exactly one reference survive. For example, an element with two
		// marked-content children is dropped because the second call found Index already set.
		if(item == null || !item.Unique || item.Key == null || item.Index < 0) {
			return;
		}
		List<VisitRecord> lists = null;
		hits.TryGetValue(item.Key, out lists);
		if(lists == null) {
			lists = new List<VisitRecord>();
			hits[item.Key] = lists;
		}
		lists.Add(item);
	}
	internal sealed class VisitRecord {
		public SvgDocument Node;
		public PageRef Key;
		public int Index = -1;
		public bool Unique = true;
		public VisitRecord(SvgDocument node) {
			Node = node;
		}
	}
}
