/*
 * Extracts plain text from loaded page contents. ParsePage reads each page's cached markup as an
 * XML fragment into per-page lists of runs. BuildRuns turns those runs into text segments,
 * filtered by page and by clip rectangles, and splits a run when only some of its characters fall
 * inside. RenderRuns joins the segments into one string, adding breaks, substituting characters
 * from the ligature table and rejoining hyphenated words. Runs are parsed once and cached in
 * runsByPage, and segments stay cached until a setter or a new page or clip filter clears them.
 * RenderRuns stamps every segment with its output offset, which SliceRuns later searches, so
 * GetText must run before SliceRuns.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Xml;
using System.IO;
using WebAlvetor.ImageGlue.Internal;

#pragma warning disable CA1822 // Member does not access instance data and can be marked as static
#pragma warning disable CA1310 // Specify StringComparison
#pragma warning disable CA1034 // Nested types should not be visible

/// <summary>
/// One instance owns a PageContents and both caches. The setters for scale factor, space character,
/// word merging and tag filtering clear the segment cache when the value changes. The other setters
/// do not clear it, so their values reach only the steps that run on later calls.
/// </summary>
[Category("Component")]
internal sealed class TextOperation {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private PageContents document;
	/// <summary>
	/// Runs keyed by page number, filled on the first BuildRuns call from the loaded entries. No
	/// shown member rebuilds it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private SortedDictionary<int,List<RunInfo>> runsByPage;
	/// <summary>
	/// Null means the next BuildRuns recomputes the segments. Once rendered, each segment's order
	/// holds its offset in the output text.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<TextSegment> segments;
	/// <summary>
	/// A SortedList, so iteration and replacement run in key order.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private IDictionary<char,string> ligatures=new SortedList<char,string>();
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private TextStyle3.Justification justification;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Double gapRatio=0.15;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Double scaleFactor=1;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Char spaceChar=' ';
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Boolean hyphenate=true;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Boolean mergeWords=true;
	/// <summary>
	/// When its magnitude exceeds 0.0001, partly clipped runs are tested with glyph quads instead
	/// of plain character points.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Double skewTolerance;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Boolean keepNested=true;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Boolean flatten=true;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Boolean useTagFilter;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Boolean captureAttributes;
	/// <summary>
	/// Lower and upper key bounds of the ligature table, recomputed before each render so
	/// ApplyLigatures can skip text with no character in that range.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Char ligatureMin;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Char ligatureMax;
	/// <summary>
	/// Null means no clipping. Set only by GetText when the requested rectangles differ from the
	/// stored ones.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private XRect2[] clipRects;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private int[] pageFilter;
	[Category("Settings"),Description("TextOperation constructor.")]
	public TextOperation(Document2 doc
	) {
		// The option flags set here are passed to PageContents, and their effect is decided there.
		document=new PageContents(doc);
		document.SetAllowNesting(false);
		document.SetOptionTwo(false);
		document.SetOptionFour(true);
		document.SetOptionFive(true);
		// Curly single quotes and primes share one replacement string, and the double quotes and
		// double primes share another. Dictionary Add throws on a repeated key, so each character
		// may appear only once.
		ligatures.Add('‘',ManifestStrings.ResolveString(-42053583)); ligatures.Add('’',ManifestStrings.ResolveString(-42053583)); ligatures.Add('‚',ManifestStrings.ResolveString(-42053583)); ligatures.Add('‛',ManifestStrings.ResolveString(-42053583)); ligatures.Add('′',ManifestStrings.ResolveString(-42053583)); ligatures.Add('‵',ManifestStrings.ResolveString(-42053583));
		ligatures.Add('“',ManifestStrings.ResolveString(-42054799)); ligatures.Add('”',ManifestStrings.ResolveString(-42054799)); ligatures.Add('„',ManifestStrings.ResolveString(-42054799)); ligatures.Add('‟',ManifestStrings.ResolveString(-42054799)); ligatures.Add('″',ManifestStrings.ResolveString(-42054799)); ligatures.Add('‶',ManifestStrings.ResolveString(-42054799));
		// The hyphen and dash variants share the replacement string that RenderRuns later checks
		// for when rejoining hyphenated words.
		ligatures.Add('‐',ManifestStrings.ResolveString(-42295777)); ligatures.Add('‑',ManifestStrings.ResolveString(-42295777)); ligatures.Add('‒',ManifestStrings.ResolveString(-42295777)); ligatures.Add('–',ManifestStrings.ResolveString(-42295777)); ligatures.Add('—',ManifestStrings.ResolveString(-42295777)); ligatures.Add('―',ManifestStrings.ResolveString(-42295777));
		ligatures.Add('ﬀ',ManifestStrings.ResolveString(-42039572)); ligatures.Add('ﬁ',ManifestStrings.ResolveString(-42037415)); ligatures.Add('ﬂ',ManifestStrings.ResolveString(-42037418)); ligatures.Add('ﬃ',ManifestStrings.ResolveString(-42039579)); ligatures.Add('ﬄ',ManifestStrings.ResolveString(-42039565)); ligatures.Add('ﬅ',ManifestStrings.ResolveString(-42390025)); ligatures.Add('ﬆ',ManifestStrings.ResolveString(-42390025));
	}

	/// <summary>
	/// Builds a throwaway operation that loads only the document's current page. With flatten off,
	/// the element-state stack is created and runs inside span groups are skipped.
	/// </summary>
	internal static String ExtractText(Document2 doc,Boolean optionOne
	) {
		TextOperation operation=new TextOperation(doc);
		operation.GetDocument().SetUseAlternate(false);
		operation.GetDocument().SetOptionOne(optionOne);
		operation.SetFlatten(false);
		operation.GetDocument().LoadPages(doc.PageNumber);
		return operation.GetText();
	}

	public PageContents GetDocument() {
		return document;
	}
	
	public void SetDocument(PageContents value
	) {
		document = value;
	}

	public TextStyle3.Justification GetJustification() {
		return justification;
	}

	public void SetJustification(TextStyle3.Justification value
	) {
		justification = value;
	}

	public Double GetGapRatio() {
		return gapRatio;
	}

	public void SetGapRatio(Double value
	) {
		gapRatio = value;
	}

	public Double GetScaleFactor() {
		return scaleFactor;
	}

	public void SetScaleFactor(Double value
	) {
		// Clears the cache only when the value really changes, so setting the same value again
		// keeps the segments.
		if (scaleFactor != value) {
			segments = null;
		}
		scaleFactor = value;
	}

	public Char GetSpaceChar() {
		return spaceChar;
	}

	public void SetSpaceChar(Char value
	) {
		if (spaceChar != value) {
			segments = null;
		}
		spaceChar = value;
	}

	public Boolean GetHyphenate() {
		return hyphenate;
	}

	public void SetHyphenate(Boolean value
	) {
		hyphenate = value;
	}

	public Boolean GetMergeWords() {
		return mergeWords;
	}

	public void SetMergeWords(Boolean value
	) {
		if (mergeWords != value) {
			segments = null;
		}
		mergeWords = value;
	}

	public Double GetSkewTolerance() {
		return skewTolerance;
	}

	public void SetSkewTolerance(Double value
	) {
		skewTolerance = value;
	}

	public Boolean GetKeepNested() {
		return keepNested;
	}

	public void SetKeepNested(Boolean value
	) {
		keepNested = value;
	}

	public Boolean GetFlatten() {
		return flatten;
	}

	public void SetFlatten(Boolean value
	) {
		flatten = value;
	}

	internal Boolean GetUseTagFilter() {
		return useTagFilter;
	}

	internal void SetUseTagFilter(Boolean value
	) {
		if (useTagFilter != value) {
			segments = null;
		}
		useTagFilter = value;
	}

	public Boolean GetCaptureAttributes() {
		return captureAttributes;
	}

	public void SetCaptureAttributes(Boolean value
	) {
		captureAttributes = value;
	}

	public IDictionary<char,string> GetLigatures() {
		return ligatures;
	}

	public void SetLigatures(IDictionary<char,string> value
	) {
		ligatures = value;
	}

	public String GetText() {
		// Passing null for both filters clears any earlier page or clip filter on this call.
		return GetText(null, null);
	}

	public String GetText(XRect2 rect,int page
	) {
		// A null rectangle means no clipping, but the page is always wrapped, so this overload
		// always filters to one page.
		return GetText(rect==null ? null : new XRect2[]{rect}, new int[]{page});
	}

	/// <summary>
	/// Compares the requested filters to the stored ones element by element: rectangles by
	/// reference or Equals, pages by value and in order. Only a difference replaces them and clears
	/// the segments and ligature bounds.
	/// </summary>
	public String GetText(XRect2[] rects,int[] pages
	) {
		int index;
		Boolean sameRects = true;
		Boolean samePages = true;
		if (rects!=null || clipRects!=null) {
			int oldRectCount = (clipRects==null) ? 0 : clipRects.Length;
			int newRectCount = (rects==null) ? 0 : rects.Length;
			sameRects = (oldRectCount==newRectCount);
			if (sameRects) {
				for (index = 0; index < oldRectCount; index++) {
					// The loop runs only when both arrays have the same nonzero length, so a null
					// stored array is never indexed here.
					sameRects = (ReferenceEquals(clipRects[index],rects[index]) || clipRects[index].Equals(rects[index]));
					if (!sameRects) { break; }
				}
			}
			// An empty array that matches an absent filter becomes null. For example, stored null
			// plus new XRect2[0] counts as the same, so nothing is rebuilt.
			if (sameRects && newRectCount == 0) { rects = null; }
		}
		if (pages!=null || pageFilter!=null) {
			int oldPageCount = (pageFilter==null) ? 0 : pageFilter.Length;
			int newPageCount = (pages==null) ? 0 : pages.Length;
			samePages = (oldPageCount==newPageCount);
			if (samePages) {
				for (int pageIndex = 0; pageIndex < oldPageCount; pageIndex++) {
					samePages = (pageFilter[pageIndex]==pages[pageIndex]);
					if (!samePages) { break; }
				}
			}
			if (samePages && newPageCount == 0) { pages = null; }
		}
		if (!sameRects || !samePages) {
			segments = null;
			ligatureMin = '\0';
			ligatureMax = '\0';
			clipRects = rects;
			pageFilter = pages;
		}
		// The cached segments are reused if still valid, but the text is rendered again on every
		// call.
		return BuildRuns();
	}

	internal String BuildRuns() {
		// Needs a document. SetDocument(null) makes every later extraction throw here.
		if (document==null) { throw IGException.Transcode(new NullReferenceException(ManifestStrings.ResolveString(-42381517)),true); }

		if (runsByPage == null) {
			runsByPage = new SortedDictionary<int,List<RunInfo>>();
			foreach (KeyValuePair<int,PageContents.CacheEntry> entry in document.GetLoadedEntries()) {
				ParsePage(entry.Key,entry.Value);
			}
		}
		if (segments == null) {
			var pages = pageFilter != null ? new HashSet<int>(pageFilter) : null;
			segments = new List<TextSegment>();
			Boolean unclipped = (clipRects==null || clipRects.Length==0);
			// Fast path: with no clip and word merging on, each run becomes one whole segment with
			// no per-character tests.
			if (unclipped && GetMergeWords()) {
				foreach (KeyValuePair<int,List<RunInfo>> page in runsByPage) {
					if (pages == null || pages.Contains(page.Key)) {
						foreach (RunInfo run in page.Value) {
							TextSegment segment = new TextSegment(run);
							segments.Add(segment);
						}
					}
				}
			} else {
				// Vertical ratios used to build glyph quads when skew tolerance is set. For
				// example, a tolerance of 0.2 gives a base band of 0.2 to 0.4 and a middle band of
				// 0.4 to 0.6.
				const double MidRatio = 0.5;
				const double BaseRatio = 0.30000001192092896;
				Boolean skewed = Math.Abs(skewTolerance)>0.0001;
				double lowMid,lowBase,highMid,highBase;
				lowMid = 0;
				lowBase = 1;
				highMid = 0;
				highBase = 0;
				if (skewed) {
					double half = skewTolerance/2;
					lowBase = BaseRatio-half;
					highBase = BaseRatio+half;
					lowMid = MidRatio-half;
					highMid = MidRatio+half;
				}
				foreach (KeyValuePair<int,List<RunInfo>> page in runsByPage) {
					if (pages == null || pages.Contains(page.Key)) {
						foreach (RunInfo run in page.Value) {
							// Runs with empty text are skipped, which also keeps the per-character
							// division below from dividing by zero.
							if (run.Size.Length>0) {
								// A whole run may be kept as one segment. That holds when words
								// are merged or the run has no viewport.
								Boolean whole = (GetMergeWords() || run.Target==null);
								TextSegment segment=new TextSegment(run);
								Boolean touches=unclipped;
								Boolean inside=unclipped;
								if (!unclipped) {
									foreach (XRect2 rect in clipRects) {
										// Any clip that SameBounds accepts marks the run as
										// touching. The search stops at the first clip that also
										// contains the run's bounds.
										if (rect!=null && rect.SameBounds(segment.GetBounds())) {
											touches=true;
											inside=rect.Contains(segment.GetBounds());
											if (inside) { break; }
										}
									}
								}
								if (touches) {
									if (inside && whole) {
										segments.Add(segment);
									} else {
										Point2D[] points = (skewed ? segment.GetGlyphQuads(lowMid,highMid,lowBase,highBase) : segment.GetCharacterPoints());
										// Points are laid out evenly per character. For example,
										// 20 points for a 5-character run gives 4 points per
										// character.
										int perChar = points.Length/run.Size.Length;
										Boolean[] keep = new Boolean[run.Size.Length];
										if (unclipped) {
											for (int x = 0; x < keep.Length; x++) {
												keep[x]=true;
											}
										}
										else {
											// A character is kept when all its points lie inside
											// at least one clip. Results from several clips are
											// OR-ed together.
											foreach (XRect2 clip in clipRects) {
												if (clip!=null) {
													for (int charIndex = 0; charIndex < keep.Length; charIndex++) {
														Boolean contained = true;

														for (int pointIndex = 0; pointIndex < perChar; pointIndex++) {
															Point2D point = points[charIndex*perChar+pointIndex];
															contained=contained && clip.Contains(point.X,point.Y); if(!contained){break;}
														}
														keep[charIndex] |= contained;
													}
												}
											}
										}
										// For runs under a viewport with merging off, each kept
										// character must also have every point pass IsInsideClip.
										if (!whole) {
											for (int charIndex = 0; charIndex < keep.Length; charIndex++) {
												if (keep[charIndex]) {
													for (int pointIndex = 0; pointIndex < perChar; pointIndex++) {
														keep[charIndex]=keep[charIndex] && segment.IsInsideClip(points[charIndex*perChar+pointIndex]); if (!keep[charIndex]) { break; }
													}
												}
											}
										}
										Boolean any=false;
										for (int x = 0; x < keep.Length; x++) {
											any = any || keep[x];
										}
										if (any) {
											// Splits the keep flags into contiguous kept
											// stretches, each becoming its own sub-segment. For
											// example, [F,T,T,F,T] yields characters 1 to 2 and
											// then character 4.
											int start=0,end,last=keep.Length-1;
											do {
												while (start < last && !keep[start]) { start++; }
												for (end=start; end < last && keep[end]; end++) { }
												// The scan stops at the first dropped character or
												// at the last index, so it steps back one when it
												// ended on a dropped character.
												if (!keep[end] && end>start) { end--; }
												if (keep[start]) { segments.Add(new TextSegment(run,start,end-start+1)); }
												start=end+1;
											} while (start < last);
										}
									}
								}
							}
						}
					}
				}
			}
			// Segments are sorted only when a justification is set, using a tolerance of 1.0.
			// Right-to-left order is used for any value other than Left.
			if (justification != 0) {
				SortSegments(segments,1.0,justification!=TextStyle3.Justification.Left);
			}
		}
		return RenderRuns(segments);
	}

	/// <summary>
	/// Sorts in place with PositionComparer, which groups segments into lines by Top and then
	/// orders each line horizontally.
	/// </summary>
	private static void SortSegments(List<TextSegment> list,Double tolerance,Boolean useRight) {
		PositionComparer comparer=new PositionComparer();
		comparer.Tolerance=tolerance;
		comparer.UseAltOrder=useRight;
		list.Sort(comparer.Compare);
	}

	/// <summary>
	/// Parses one page's markup into runs. Element names are matched case-insensitively, and text
	/// elements are skipped while they sit inside excluded groups or spans.
	/// </summary>
	private void ParsePage(int page,PageContents.CacheEntry entry) {
		TextReader textReader=null;
		XmlReader reader=null;

		try {
			textReader = entry.Text.OpenReader();
			var settings=new XmlReaderSettings();
			settings.ConformanceLevel=ConformanceLevel.Fragment;
			settings.IgnoreWhitespace=true;
			settings.IgnoreComments=true;
			reader=XmlReader.Create(textReader,settings);
			List<RunInfo> runs=new List<RunInfo>();
			// The list is registered before parsing, so if parsing throws, the page keeps the runs
			// read so far.
			runsByPage[page]=runs;
			// Path definitions by decorated name, looked up later when a viewport element refers
			// to them by key.
			Dictionary<string,PathDataReader> paths=new Dictionary<string,PathDataReader>();
			ViewportTransform viewport=null;
			AffineTransform transform=null;
			ScriptDescriptor script=null;
			Stack<ScriptDescriptor> scripts=new Stack<ScriptDescriptor>();
			// Trailing tokens that keep a tagged script from closing, taken from a comma-separated
			// resolved list.
			var enabledTags=useTagFilter ? new HashSet<string>(ManifestStrings.ResolveString(-42390068).Split(',')) : null;

			// The state stack is needed only when nested groups or spans can exclude runs.
			// Otherwise depths stay at zero.
			Stack<ElementState> states=(keepNested && flatten) ? null : new Stack<ElementState>();
			int groupDepth=0;
			int spanDepth=0;

			while (reader.Read()) {
				if (reader.Name.Equals(ManifestStrings.ResolveString(-42218218),StringComparison.InvariantCultureIgnoreCase)) {
					if (reader.NodeType==XmlNodeType.Element) {
						// The inverse of the element's transform is stored and attached to later
						// paths as their context.
						transform=new AffineTransform(reader.GetAttribute(ManifestStrings.ResolveString(-42392969)));
						transform.Invert();
					}
					else if (reader.NodeType!=XmlNodeType.EndElement || !useTagFilter) {
						continue;
					}
					continue;
				}

				if (reader.Name.Equals(ManifestStrings.ResolveString(-42057207),StringComparison.InvariantCultureIgnoreCase)) {
					// A run is read only when nesting is kept or it sits outside any group, and
					// flattening is on or it sits outside any span.
					if ((keepNested || groupDepth==0) && (flatten || spanDepth==0)) {
						if (reader.NodeType==XmlNodeType.Element) {
							RunInfo run=new RunInfo();
							run.Format = document;
							run.Order = entry.afrc;
							run.Alias = reader.GetAttribute(ManifestStrings.ResolveString(-42393017));
							run.Tag = reader.GetAttribute(ManifestStrings.ResolveString(-42393007));
							run.Text = reader.GetAttribute(ManifestStrings.ResolveString(-42392926));
							run.Font = reader.GetAttribute(ManifestStrings.ResolveString(-42218598));
							if (captureAttributes) { run.Color = reader.GetAttribute(ManifestStrings.ResolveString(-42392897)); }
							run.Offsets = reader.GetAttribute(ManifestStrings.ResolveString(-42392957));
							run.Key = reader.GetAttribute(ManifestStrings.ResolveString(-42381469));
							run.Path = reader.GetAttribute(ManifestStrings.ResolveString(-42381450));
							run.Prefix = reader.GetAttribute(ManifestStrings.ResolveString(-42381479));
							run.Target=viewport;
							run.Source=script;
							// Reads ahead to the run's content. If the next node is the child
							// element, every sibling child becomes a separate run that copies the
							// parent's attributes and overrides alias, offsets and extra data.
							if (!reader.Read()) {
								continue;
							}
							if (reader.Name.Equals(ManifestStrings.ResolveString(-42220002),StringComparison.InvariantCultureIgnoreCase)) {
								run.Children = new List<RunInfo>();
								do {
									run.Alias=reader.GetAttribute(ManifestStrings.ResolveString(-42393017));
									run.Offsets=reader.GetAttribute(ManifestStrings.ResolveString(-42392957));
									run.Extra=reader.GetAttribute(ManifestStrings.ResolveString(-42392944));
									// Level records the index of the child within its parent run.
									run.Level=run.Children.Count;
									// ReadString also advances the reader, which ReadToNextSibling
									// depends on to find the next child.
									run.Size=reader.ReadString();
									RunInfo child=new RunInfo(run);
									child.Children.Add(child);
									runs.Add(child);
									if (script!=null) { script.children.Add(child); }
								}
								while (reader.ReadToNextSibling(ManifestStrings.ResolveString(-42220002)));
							}
							else {
								// Without child elements, the value of the node after the start
								// tag is the run's text.
								run.Size=reader.Value;
								runs.Add(run);
								if (script!=null) { script.children.Add(run); }
							}
						}
						continue;
					}
				}
				
				if (reader.Name.Equals(ManifestStrings.ResolveString(-42215042),StringComparison.InvariantCultureIgnoreCase)) {
					if (reader.NodeType==XmlNodeType.Element) {
						PathDataReader path=new PathDataReader();
						path.Element = document;
						path.order = entry.afrc;
						path.context = transform;
						path.name = reader.GetAttribute(ManifestStrings.ResolveString(-42281473));

						reader.Read();
						// Skips a block of nested elements of this name, including everything
						// between its start and end, before reading the path attributes.
						while (reader.Name.Equals(ManifestStrings.ResolveString(-42217739),StringComparison.InvariantCultureIgnoreCase)) {
							reader.Read();
							while (!reader.Name.Equals(ManifestStrings.ResolveString(-42217739),StringComparison.InvariantCultureIgnoreCase)) { reader.Read(); }
							reader.Read();
						}
						path.pathData = reader.GetAttribute(ManifestStrings.ResolveString(-42041727));
						path.transformData = reader.GetAttribute(ManifestStrings.ResolveString(-42219372));

						reader.Read();
						paths[ManifestStrings.ResolveString(-42208171)+path.name+ManifestStrings.ResolveString(-42041671)]=path;
					}
				}
				else if (reader.Name.Equals(ManifestStrings.ResolveString(-42046290),StringComparison.InvariantCultureIgnoreCase)) {
					if (reader.NodeType==XmlNodeType.Element) {
						string key=reader.GetAttribute(ManifestStrings.ResolveString(-42392863));
						PathDataReader target=null;
						paths.TryGetValue(key,out target);
						if (target==null) { target = new PathDataReader(); }
						// Viewports form a chain through Parent. An end element steps back to the
						// enclosing one, and a missing key gets an empty path.
						viewport=new ViewportTransform(viewport);
						viewport.Path=target;
					}
					else if (reader.NodeType==XmlNodeType.EndElement) {
						if (viewport!=null) { viewport=viewport.Parent; }
					}
				}
				else if (useTagFilter || states!=null) {
					if (reader.Name.Equals(ManifestStrings.ResolveString(-42263871),StringComparison.InvariantCultureIgnoreCase)) {
						if (reader.NodeType==XmlNodeType.Element) {
							string tag=reader.GetAttribute(ManifestStrings.ResolveString(-42381546));
							if (tag!=null) {
								if (useTagFilter) {
									// With the tag filter on, only the opening tag, the closing
									// tag and tags inside an open script are acted on. All other
									// tags are skipped.
									Boolean opens=(tag==ManifestStrings.ResolveString(-42046223));
									Boolean closes=(tag==ManifestStrings.ResolveString(-42046258));
									Boolean enabled=false;
									if (script!=null && !closes) {
										string token=PageContents.GetTrailingToken(tag);
										// Inside a script, a tag whose trailing token is not in
										// the enabled set ends the script and sets isEnabled to
										// true.
										closes=!enabledTags.Contains(token);
										enabled=closes;
									}
									if (!opens && !closes) { continue; }
									string name=reader.GetAttribute(ManifestStrings.ResolveString(-42381469));
									string source=reader.GetAttribute(ManifestStrings.ResolveString(-42381450));
									if (opens) {
										if (script!=null) { scripts.Push(script); }
										script=new ScriptDescriptor();
										script.name=name;
										script.source=source;
									}
									else {
										// A close with no current script pops the outer one saved
										// on the stack. A close with an empty stack is ignored.
										if (script==null) {
											if (scripts.Count<=0) { continue; }
											script=scripts.Pop();
										}
										script.comment=source;
										script.isEnabled=enabled;
										script=null;
									}
								}
								if (states!=null) {
									// Tags ending in one of the two start suffixes push a state,
									// and tags ending in the end suffix pop one. Depth counters
									// change only for the kinds of element the popped state says
									// it opened.
									Boolean isStart=tag.EndsWith(ManifestStrings.ResolveString(-42060159));
									Boolean isOpen=tag.EndsWith(ManifestStrings.ResolveString(-42060129));
									Boolean isEnd=tag.EndsWith(ManifestStrings.ResolveString(-42060149));
									if (isStart || isOpen) {
										Boolean group=tag.StartsWith(ManifestStrings.ResolveString(-42392847));
										Boolean span=(group && tag.Contains(ManifestStrings.ResolveString(-42392895)));
										states.Push(new ElementState(group,span));
										if (group) { groupDepth++; }
										if (span) { spanDepth++; }
									}
									else if (isEnd && states.Count>0) {
										ElementState state=states.Pop();
										if (state.OpensGroup) { groupDepth--; }
										if (state.OpensSpan) { spanDepth--; }
									}
								}
							}
						}
					}
				}
			}
		}
		finally {
			// Closes both readers even when parsing throws.
			if (reader != null) {
				reader.Close();
			}
			if (textReader != null) {
				textReader.Dispose();
			}
		}
	}

	/// <summary>
	/// Records what an opening tag added to the group and span depths, so the matching end tag
	/// removes exactly that.
	/// </summary>
	private struct ElementState {
		public Boolean OpensGroup;
		public Boolean OpensSpan;
		public ElementState(Boolean opensGroup, Boolean opensSpan) {
			OpensGroup=opensGroup;
			OpensSpan=opensSpan;
		}
	}

	/// <summary>
	/// Maps an output character range back to segments using the orders set by the last render. For
	/// example, with offset 10 and length 5, a segment at order 8 with length 6 becomes a
	/// sub-segment starting 2 characters in and holding 4 characters.
	/// </summary>
	public IList<TextSegment> SliceRuns(int offset, int length
	) {
		// Throws unless segments have been built, so GetText must have run first.
		if (segments == null) { throw IGException.Create(ManifestStrings.ResolveString(-42392877)); }
		TextSegment probe=new TextSegment();
		probe.SetOrder(offset);
		int index=segments.BinarySearch(probe,new CheSortKeyComparer());
		// A miss gives the complement of the insertion point. The index is clamped to the last
		// segment and then walked back to the last segment that starts before the offset.
		if (index<0) { index=~index; }
		if (index>=segments.Count) { index=segments.Count-1; }
		while (index>0) {
			if (segments[index].GetOrder()<offset) {
				break;
			}
			index--;
		}
		List<TextSegment> result = new List<TextSegment>();
		if (index>=0) {
			for (int position=index; position<segments.Count; position++) {
				// A segment is taken only when the next one does not also start before the offset.
				// Iteration stops at the first segment that starts past the end of the range.
				if (position+1>=segments.Count || segments[position+1].GetOrder()>=offset) {
					TextSegment segment=segments[position];
					int order=segment.GetOrder();
					if (order>offset+length) { break; }
					int skip=offset-order;
					int count=length;
					// A segment starting after the offset loses the gap from the count. For
					// example, offset 10, length 5 and order 14 leave a count of 1 from its start.
					if (skip<0) { count+=skip; skip=0; }
					int available=segment.GetLength()-skip;
					count=Math.Min(count,available);
					int start=skip+segment.GetStart();
					if (count>0) {
						if (start!=segment.GetStart() || count!=segment.GetLength()) {
							segment=new TextSegment(segment,start,count);
						}
						result.Add(segment);
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Groups segments into blocks and starts a new block on each line break. The first segment
	/// always starts a block because an empty history yields LineBreak.
	/// </summary>
	public IList<ExpressionBuilder2> GroupBlocks(IList<TextSegment> list) {
		List<ExpressionBuilder2> blocks = new List<ExpressionBuilder2>();
		CircularBuffer<TextSegment> recent = new CircularBuffer<TextSegment>(2);
		Boolean ordered = (justification!=0);
		foreach (TextSegment segment in list) {
			TextSegment.BreakKind kind=(recent.GetCount()>0) ? TextSegment.GetBreakKind(recent,segment,gapRatio,scaleFactor,spaceChar,ordered) : TextSegment.BreakKind.LineBreak;
			if (kind!=TextSegment.BreakKind.LineBreak) {
				blocks[blocks.Count-1].Append(kind,segment,spaceChar);
				TrackRecent(recent,segment);
			}
			else {
				ExpressionBuilder2 block=new ExpressionBuilder2();
				block.Append(TextSegment.BreakKind.None,segment,spaceChar);
				blocks.Add(block);
				recent.Clear();
				TrackRecent(recent,segment);
			}
		}
		return blocks;
	}

	/// <summary>
	/// Writes the segments in list order. When justification is set, text goes through the bidi
	/// resolver, and afterwards the list is re-sorted by final output offset.
	/// </summary>
	internal String RenderRuns(List<TextSegment> list) {
		ComputeLigatureRange();
		StringBuilder builder=new StringBuilder();
		BidiResolver resolver = null;
		if (justification!=0) {
			resolver = new BidiResolver(BidiResolver.TextDirection.Mixed,(justification==TextStyle3.Justification.Left ? BidiResolver.EmbeddingLevel.LeftToRight : BidiResolver.EmbeddingLevel.RightToLeft));
			resolver.SetOutput(builder);
			resolver.IndexMap = new List<int>();
		}
		String text;
		TextSegment.BreakKind kind;
		int index;
		Boolean joining=false;
		CircularBuffer<TextSegment> recent = new CircularBuffer<TextSegment>(2);
		foreach (TextSegment segment in list) {
			text=ApplyLigatures(segment.GetText());
			kind=TextSegment.GetBreakKind(recent,segment,gapRatio,scaleFactor,spaceChar,resolver!=null);
			Boolean dehyphenate=false;
			// Dehyphenation runs only without the resolver, across a line break, when the previous
			// segment ends with the dash replacement string and that string is the only character
			// or follows a letter.
			if (resolver==null && hyphenate && kind==TextSegment.BreakKind.LineBreak && recent.GetCount()>0) {
				string previous=recent[0].GetFullText().Normalize();
				if (previous.EndsWith(ManifestStrings.ResolveString(-42295777),StringComparison.Ordinal)) {
					if (previous.Length<=1 || char.IsLetter(previous[previous.Length-2])) {
						dehyphenate = true;
					}
				}
			}
			if (dehyphenate) {
				// Drops the last character already written, so the hyphen and the line break both
				// vanish and the word is joined.
				builder.Length--;
				kind=TextSegment.BreakKind.None;
			}

			// While joining, a break other than None ends the join as a line break. With no break,
			// text up to the first whitespace is appended directly, and that whitespace becomes
			// the line break that the join removed.
			if (joining) {
				if (joining && kind!=TextSegment.BreakKind.None) { kind=TextSegment.BreakKind.LineBreak; joining=false; }
				if (joining) {
					for (index=0; index<text.Length; index++) {
						if (char.IsWhiteSpace(text[index])) {
							builder.Append(text,0,index);
							text=text.Substring(index+1,text.Length-index-1);
							kind=TextSegment.BreakKind.LineBreak;
							joining=false;
							break;
						}
					}
				}
			}

			builder.Append(TextSegment.GetBreakText(kind,spaceChar));
			// Records where this segment's text begins in the output. With the resolver on, this
			// value is replaced later from IndexMap.
			segment.SetOrder(builder.Length);
			String cleaned=text.Replace('\r','\u2028').Replace('\n','\u2028'); // avoid mixing cr and lf
			if (resolver!=null) { resolver.ResolveSegment(cleaned); } else { builder.Append(cleaned); }
			if (dehyphenate) { joining=true; }
			if (kind==TextSegment.BreakKind.LineBreak) {
				recent.Clear();
			}
			TrackRecent(recent,segment);
		}
		if (resolver!=null) {
			resolver.Flush();
			// IndexMap gives each segment's final offset in list order. Sorting by those offsets
			// restores output order for SliceRuns.
			for (int x=0; x<resolver.IndexMap.Count; x++) {
				list[x].SetOrder(resolver.IndexMap[x]);
			}
			list.Sort(OffsetComparer.SharedComparison ?? (OffsetComparer.SharedComparison = OffsetComparer.Instance.CompareOffsets));
		}
		
		return builder.ToString();
	}

	/// <summary>
	/// Keeps a history of recent segments for break detection, in a buffer created with size 2. The
	/// history resets to the newest segment unless every earlier segment's scale is below 90% of
	/// it; for example, 10 then 12 keeps both, while 10 then 11 resets.
	/// </summary>
	internal static void TrackRecent(CircularBuffer<TextSegment> recent,TextSegment segment) {
		recent.Add(segment);
		if (recent.GetCount()>1) {
			int last=recent.GetCount()-1;
			Double threshold=recent[last].GetScale()*0.9;
			for (int x=0; x<last; x++) {
				if (recent[x].GetScale()>=threshold) {
					recent.Clear();
					recent.Add(segment);
					break;
				}
			}
		}
	}

	/// <summary>
	/// For the default table, the bounds are U+2010 and U+FB06. An empty table leaves the minimum
	/// above the maximum, so no character matches.
	/// </summary>
	internal void ComputeLigatureRange() {
		if (ligatures==null) { return; }
		ligatureMin='\uffff';
		ligatureMax='\0';
		foreach (KeyValuePair<char,string> pair in ligatures) {
			if (pair.Key<ligatureMin) { ligatureMin = pair.Key; }
			if (pair.Key>ligatureMax) { ligatureMax = pair.Key; }
		}
	}

	/// <summary>
	/// The range test can accept characters that are not keys. That only costs the replacement
	/// passes, which leave such text unchanged.
	/// </summary>
	internal String ApplyLigatures(String text) {
		if (ligatures==null) { return text; }
		int index;
		Boolean found=false;
		string original=text;
		for (index=0; index<original.Length; index++) {
			char c=original[index];
			found=(c>=ligatureMin && c<=ligatureMax);
			if (found) { break; }
		}
		if (found) {
			foreach (KeyValuePair<char,string> pair in ligatures) {
				// Single-character replacements use the char overload of Replace. Longer ones
				// replace the key as a string.
				if (pair.Value.Length==1) {
					text=text.Replace(pair.Key,pair.Value[0]);
				}
				else {
					text=text.Replace(pair.Key.ToString(),pair.Value);
				}
			}
		}
		return text;
	}

	private sealed class PositionComparer {
		public Double Tolerance;
		public Boolean UseAltOrder;

		/// <summary>
		/// Segments whose Tops differ by more than the tolerance sort higher Top first. Within
		/// tolerance, they sort by Left ascending, or by Right descending in the alternate order;
		/// for example, with tolerance 1, Tops of 100 and 100.5 count as one line.
		/// </summary>
		internal int Compare(TextSegment first,TextSegment second) {
			Double delta=second.GetBounds().Top-first.GetBounds().Top;

			if (delta < -Tolerance) {
				return -1;
			}
			if (delta > Tolerance) {
				return 1;
			}

			Double across=UseAltOrder ? second.GetBounds().Right-first.GetBounds().Right : first.GetBounds().Left-second.GetBounds().Left;

			if (across < -Tolerance) {
				return -1;
			}
			if (across > Tolerance) {
				return 1;
			}

			return 0;
		}
	}

	[Serializable]
	private sealed class OffsetComparer {
		/// <summary>
		/// Delegate cached on first use by RenderRuns so that later sorts reuse it.
		/// </summary>
		public static Comparison<TextSegment> SharedComparison;
		public static readonly OffsetComparer Instance = new OffsetComparer();

		internal int CompareOffsets(TextSegment first,TextSegment second) {
			Double delta=first.GetOrder()-second.GetOrder();
			return delta<0 ? -1 : delta>0 ? 1 : 0;
		}
	}
}
