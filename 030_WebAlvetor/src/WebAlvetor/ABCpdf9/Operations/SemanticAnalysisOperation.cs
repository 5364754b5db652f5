namespace WebAlvetor.ABCpdf9.Operations
{
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Text;
	using System.Linq;

	using WebAlvetor.ABCpdf9;
	using WebAlvetor.ABCpdf9.Atoms;
	using WebAlvetor.ABCpdf9.Objects;
	using WebAlvetor.ABCpdf9.Matching;
	using WebAlvetor.ABCpdf9.Delta;

	/// <summary>
	/// An operation for computing semantic information about the
	/// actual textual contents of a page.  This analysis can be used
	/// to identify headings and paragraphs, retain the correct reading
	/// order, and to display information about the structure of a page.
	/// </summary>
	[Category("Component")]
		internal sealed class SemanticAnalysisOperation
	{
		private DocTextOperation _docOp;    // the configured operation
		private TextFormattingRecommendation _formattingOp;  // the configured text formatting operation
		private LinkTextOperation _linkOp;  // the configured link extraction operation
		private List<RawText> _rawlines;  // original text lines
		private List<TextRow> _rows;	// lines aggregated into logical rows [this is where the analysis takes place]
		private List<int> _rowPartitions;	// the size of each partition
		private Dictionary<string, string> _tagMapping; // maps font names to font tags
		private List<TextBlock> _textBlocks; // complete hierarchical representation of the analysis as text blocks

		// configuration parameters
		private double _indentParam = 0.15; // threshold value for indentation;

		/// <summary>
		/// Default constructor.
		/// </summary>
		[Description("Default constructor.")]
		[Category("Settings")]
		public SemanticAnalysisOperation(Doc doc)
		{
			_docOp = new DocTextOperation(doc);
		}

		/// <summary>
		/// Gets the configured DocTextOperation
		/// </summary>
		public DocTextOperation GetTextOperation()
		{
			return _docOp;
		}

		/// <summary>
		/// Sets the configured DocTextOperation
		/// </summary>
		public void SetTextOperation(DocTextOperation doc)
		{
			if (!object.ReferenceEquals(_docOp, doc))
			{
				_docOp = doc;
				_formattingOp = null;
				_linkOp = null;
			}
		}

		/// <summary>
		/// Gets the text formatting recommendation operation
		/// </summary>
		public TextFormattingRecommendation GetFormattingRecommendation()
		{
			if (_formattingOp == null)
			{
				_formattingOp = new TextFormattingRecommendation(_docOp.GetDoc());
				_formattingOp.SetTextOperation(_docOp);
			}
			return _formattingOp;
		}
		/// <summary>
		/// Gets the operation that extracts the links of the document.
		/// </summary>
		public LinkTextOperation GetLinkOperation()
		{
			if (_linkOp == null)
			{
				_linkOp = new LinkTextOperation(_docOp.GetDoc());
				_linkOp.SetTextOperation(_docOp);
			}
			return _linkOp;
		}

		/// <summary>
		/// Gets the text blocks that result from analyzing the doc
		/// </summary>
		/// <returns>List of text blocks on the page</returns>
		public List<TextBlock> GetTextBlocks()
		{
			if (_textBlocks == null)
				Analyze();
			return _textBlocks;
		}

		/// <summary>
		/// Analyze the document -- perform the main analysis operation
		/// that can be accessed via GetTextBlocks(), ToMarkup() or ToDebugString().
		/// </summary>
		public void Analyze()
		{
			// The document is analyzed by invoking the formatting recommendation
			// for the configured DocTextOperation.  This returns the raw text
			// fragments of each line separated by tab characters, which are then
			// parsed into the _rawlines collection for convenient processing.

			// Get the recommended formatting (raw strings before information loss)
			var doc = GetFormattingRecommendation();
			// The raw text must keep each fragment separate, so the tab break character is used to
			// split a line back into its fragments below.
			doc.SetRawFormattingText(false);
			doc.SetFormattedRawBreakChar('\t');
			var docXDoc = doc.GetFormattedRaw();

			// De-serialize into a data structure (collection of RawText objects),
			// that will be more convenient during data analysis
			string[] lines = docXDoc.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

			var fontCache = new Dictionary<string, GlyphInfo[]>();

			// Build RawText structures for the fragments of each line
			_rawlines = new List<RawText>();
			// Character position of each fragment within the formatted raw string. It grows by the
			// fragment length, plus one for each tab separator, plus two at the end of each line
			// for the line break. RemoveEmptyEntries drops blank lines, and those add nothing
			// here.
			int offset = 0;  // character offset

			for (int i = 0; i < lines.Length; i++)
			{

				string[] rawtexts = lines[i].Split('\t');

				// To simplify further processing, we will use the following convention
				// for analysis within each line:
				// - combine whitespace at the beginning and end of each RawText object
				// - discard empty RawText objects

				// Determine how much whitespace needs to be removed from each rawtext
				int[] heads = new int[rawtexts.Length];
				int[] tails = new int[rawtexts.Length];
				int nparts = rawtexts.Length;
				for (int t = 0; t < rawtexts.Length; t++)
				{
					string rawtext = rawtexts[t];
					int head = 0;
					int tail = 0;
					for (int j = 0; j < rawtext.Length; j++)
					{
						if (!Char.IsWhiteSpace(rawtext[j]) && rawtext[j] != '\uFFFD')
							break;
						head++;
					}
					// The trailing scan stops at head so that a fragment made only of whitespace
					// is not counted twice. For example, "  ab " gives head 2 and tail 1, so the
					// text is "ab" and it starts at offset + 2.
					for (int j = rawtext.Length - 1; j >= head; j--)
					{
						if (!Char.IsWhiteSpace(rawtext[j]) && rawtext[j] != '\uFFFD')
							break;
						tail++;
					}

					heads[t] = head;
					tails[t] = tail;
					// Count non-useful RawTexts -- i.e. empty or whitespace
					if (head + tail >= rawtext.Length)
						nparts--;
				}

				int nsegment = 0;
				// Build a RawText for each fragment that is not empty
				for (int j = 0; j < rawtexts.Length; j++)
				{
					string rawtext = rawtexts[j];
					int head = heads[j];
					int tail = tails[j];
					string text = head + tail < rawtext.Length ? rawtext.Substring(head, (rawtext.Length - tail) - head) : null;
					// nsegment counts only kept fragments, so segment indexes within a line run
					// from 0 to nparts - 1 with no gaps.
					RawText rt = text != null ? new RawText(fontCache, doc, i, nsegment, nparts, text, offset + head) : null;
					if (rt != null) nsegment++;
					// The offset advances by the untrimmed length, so positions stay aligned with
					// the raw string even for discarded fragments.
					offset += rawtext.Length;
					if (j != rawtexts.Length - 1)
						offset++;
					if (rt != null)
					{
						// Save the RawText
						_rawlines.Add(rt);
					}
				}
				offset += 2;
			}

			// Compute row groupings.  Each raw text is added to the current row when
			// its bounding box geometry places it on the same line.
			_rows = new List<TextRow>();

			TextRow current_row = null;
			foreach (var rawline in _rawlines)
			{
				// Rows are formed greedily in fragment order. A fragment that does not fit the
				// current row starts a new row, so a row is never reopened later.
				if (current_row == null || !current_row.TryAdd(rawline, _indentParam))
				{
					// Start next row
					current_row = new TextRow(rawline);
					current_row.RowNumber = _rows.Count;
					_rows.Add(current_row);
				}
			}

			// Augument the row groupings by adding any links on the page.  These
			// are handled separately so that they will not break up rows in the
			// document.

			int offsetLinks = lines.Length;	// create a fake line number for each link area

			var linkOp = GetLinkOperation();
			linkOp.UseContentBounds(false);
			foreach (var link in linkOp.Links())
			{
				var text = ConvertUtil.FromCodePoints(link.GetText().Decode(ConvertUtil.TrimEnd(link.GetText().GetBytes(), EncodedStrings.Get(-715252522))));
				if (text != null && text.Length > 0)
				{
					foreach (var area in link.GetAreas())
					{
						var bounds = new PointD[] { new PointD(0.0, 0.0), new PointD(1.0, 1.0) };
						area.GetActiveBoundingBox().Transform(bounds);
						var rect = BoundsRect.FromPoints(bounds);
						// Each link area becomes its own row and is never merged with text rows.
						var raw = new RawText(offsetLinks++, area.GetX(), area.GetY(), area.GetHeight(), link.GetText(), rect, text);
						var row = new TextRow(raw);
						row.RowNumber = _rows.Count;
						_rows.Add(row);
					}
				}
			}

			// Sort all rows by page and then by physical row order
			var pages = _docOp.GetDoc().GetObjectSoup().GetCatalog().GetPages().GetPageArray();
			var prtg = new System.Collections.Generic.SortedDictionary<int, int>();
			int j2 = 0, c;
			for (c = pages.Length, j2 = 0; j2 < c; j2++)
			{
				// Maps the page object ID to its 1-based position in the page array. The sort
				// below indexes this map, so a row whose page is not in the array throws
				// KeyNotFoundException.
				prtg[pages[j2].GetID()] = j2 + 1;
			}
			_rows.Sort(delegate(TextRow a, TextRow b)
			{
				// always sort by page first
				int a4 = prtg[a.GetPage()], b4 = prtg[b.GetPage()];
				// Within a page the RowNumber order holds, so link rows, numbered last, stay after
				// the text rows of their page.
				int c2 = a4 - b4;
				if (c2 == 0)
				{
					// then by row number (physical row order)
					c2 = a.RowNumber - b.RowNumber;
				}
				return c2;
			});

			// Partition the rows by page.
			_rowPartitions = new List<int>();
			int currPage = 0;
			int numLines = 0;
			foreach (var row in _rows)
			{
				// Zero means no page has been seen yet. This assumes no page object has ID 0.
				if (currPage == 0)
				{
					currPage = row.GetPage();
				}
				if (row.GetPage() == currPage)
				{
					numLines++;  // group the rows by page number
				}
				else
				{
					_rowPartitions.Add(numLines);
					currPage = row.GetPage();
					numLines = 1;  // first of the next list
				}
			}
			// The partition sizes add up to _rows.Count and follow the sorted page order, which
			// the block building below relies on when it takes consecutive slices.
			if (numLines > 0)
			{
				_rowPartitions.Add(numLines);  // remember the partition we are in
			}

			var visited = new HashSet<int>();
			visited.Add(0);
			while (visited.Count < _rows.Count)
			{
				for (int p = 1; p < _rows.Count; p++)
				{
					if (!visited.Contains(p))
					{
						// A row on the same line as its predecessor removes that predecessor from
						// the set, so it is visited again on the next sweep. The row itself is
						// marked visited, so each removal moves back one index per sweep and ends.
						if (TextRow.IsSameLine(_rows[p - 1], _rows[p], _indentParam) && p > 1)
						{
							visited.Remove(p - 1);
						}
						visited.Add(p);
					}
				}
			}

			// Assign a tag to each font; fonts of rows made of many fragments
			// get block tags, all others get text tags.
			_tagMapping = new Dictionary<string, string>();
			var fontCounts = new Dictionary<string, int>();
			var blockFonts = new HashSet<string>();
			foreach (var row in _rows)
			{
				int count = 0;
				string font = row.GetFontKey();
				// TryGetValue leaves count at 0 for a font not seen yet, so the first row of a
				// font starts its total.
				fontCounts.TryGetValue(font, out count);
				fontCounts[font] = count + row.GetCharCount();
				// One row above the threshold is enough to give its font a block tag for every row
				// that uses it.
				if (row.Texts.Count > AnalysisFormat.BlockTagThreshold)
				{
					blockFonts.Add(font);
				}
			}
			var sortedFonts = new List<KeyValuePair<string, int>>(fontCounts.Count);
			foreach (var pair in fontCounts)
			{
				sortedFonts.Add(pair);
			}
			sortedFonts.Sort(delegate(KeyValuePair<string, int> a, KeyValuePair<string, int> b)
			{
				// Ascending by character count, so the least used font gets tag number 1 and the
				// most used gets the highest number.
				return a.Value - b.Value;
			});
			int textTag = 1;
			int blockTag = 1;
			foreach (var pair in sortedFonts)
			{
				if (blockFonts.Contains(pair.Key))
				{
					_tagMapping[pair.Key] = EncodedStrings.Get(-715251764) + blockTag.ToString();
					blockTag++;
				}
				else
				{
					_tagMapping[pair.Key] = EncodedStrings.Get(-715251751) + textTag.ToString();
					textTag++;
				}
			}

			// Organize the rows of each page into text blocks; this will be the
			// final text output order
			_textBlocks = new List<TextBlock>();
			int offsetRows = 0;
			foreach (int partitionSize in _rowPartitions)
			{
				// Text on one page is not merged with text on other pages, and the
				// page rotation decides the direction of the first grouping.
				var newRowRen = new List<TextBlock>();
				List<TextBlock> currPartition = TextBlock.Convert(_rows, offsetRows, partitionSize);
				var page = currPartition.Count > 0 ? _docOp.GetDoc().GetObjectSoup()[currPartition[0].GetPage()] as PageObject : null;
				int rotation = page != null ? page.GetRotation() : 0;
				// At 0 or 180 degrees the first grouping forms rows along X first. At 90 or 270
				// degrees the axes are swapped.
				bool isFlipped = ((rotation == 0) || (rotation == 180));
				bool isX = !isFlipped;
				bool isFirstPass = true;

				bool isTop = true;
				// Each pass groups the current blocks along one axis, then the axis flips for the
				// next pass. The loop ends when a pass no longer reduces the block count while the
				// overlap check is already off.
				while (true)
				{
					var current_frame = new List<TextBlock>(currPartition);
					int curr_row_count2 = 0, new_offset = 0, new_row_count = 0;
					TextBlock currRow = new TextBlock(isX);
					newRowRen.Add(currRow);
					while (true)
					{
						bool more = false;
						int c3 = currPartition.Count;
						// new_offset skips the leading run of elements that already have a parent,
						// so later scans do not revisit them.
						for (int j3 = new_offset; j3 < c3; j3++)
						{
							TextBlock element = currPartition[j3];
							if (element.parent != null)
							{
								if (!more)
								{
									new_offset = j3 + 1;
								}
							}
							else
							{
								more = true;
								// The element joins the current block if it is aligned with it
								// and the grown block does not overlap other elements of the frame.
								if (currRow.AddX(element, isTop ? current_frame : null))
								{
									curr_row_count2++;
									// After one element is accepted the scan restarts, so the
									// grown bounds and alignment flags apply to the next
									// candidates.
									break;
								}
							}
						}
						if (currPartition.Count == curr_row_count2) break;
						// A full scan that added nothing means no free element fits the current
						// block, so a new block is started.
						if( curr_row_count2 == new_row_count )
						{
							currRow = new TextBlock(isX);
							newRowRen.Add(currRow);
						}
						new_row_count = curr_row_count2;
					}
					// If a pass formed as many blocks as it had inputs, nothing merged. The first
					// time, the overlap check is dropped and the loop retries. The second time,
					// the loop ends.
					if (newRowRen.Count >= currPartition.Count)
					{
						if (!isTop) break;
						// otherwise, ensure we do another pass
						isTop = false;
					}

					// Build the next partition from the blocks just formed.  Blocks
					// with a single child are replaced by that child.
					currPartition = new List<TextBlock>();
					foreach (TextBlock rend in newRowRen)
					{
						// Only on the first pass, a block whose children are all single-chunk rows
						// is split back into those rows, so they can be regrouped along the other
						// axis. A child with several chunks keeps the block whole.
						if (isFirstPass && rend.children != null && rend.children.Count > 1)
						{
							// Inline script check
							bool isInLineScript = false;
							foreach (TextBlock subRend in rend.children)
							{
								isInLineScript = isInLineScript || subRend.GetChunkCount() > 1;
								if (isInLineScript) break;
							}
							if (!isInLineScript)
							{
								foreach (TextBlock subRend in rend.children)
								{
									// Children must lose their parent before they go back into the
									// next partition, because the scan treats any element with a
									// parent as already placed.
									subRend.parent = null;
								}
								currPartition.AddRange(rend.children);
								continue;
							}
						}
						var useRend = rend;
						// A block that wraps a single child adds no structure, so the child
						// replaces it.
						if (useRend.children != null && useRend.children.Count == 1)
						{
							useRend = rend.children[0];
							useRend.parent = null;
						}
						currPartition.Add(useRend);
					}

					newRowRen = new List<TextBlock>();
					isX = !isX;
					isFirstPass = false;
				}  // end of refinement iterations

				// Combine the blocks of the page into one block
				offsetRows += partitionSize;
				var pageBlock = new TextBlock(currPartition, isFlipped);

				bool xFlip = AnalysisFormat.DefaultTextXFlip;
				bool yFlip = AnalysisFormat.DefaultTextYFlip;
				// Rotation inverts the reading direction on one or both axes relative to the
				// default flips.
				if (rotation == 90)
				{
					xFlip = !xFlip;
				}
				if (rotation == 180)
				{
					xFlip = !xFlip;
					yFlip = !yFlip;
				}
				if (rotation == 270)
				{
					yFlip = !yFlip;
				}
				pageBlock.SortReadingOrder(yFlip, xFlip);
				_textBlocks.Add(pageBlock);
			} // end of partition loop
		}

		/// <summary>
		/// Provide the analyzed document as markup listing the font tags,
		/// the pages, and the position, font and text runs of each row.
		/// </summary>
		/// <returns>The markup, or an empty string if the document has not been analyzed</returns>
		public string ToMarkup()
		{
			if (_rows == null || _textBlocks == null)
			{
				return string.Empty;
			}

			var pageText = new StringBuilder();
			Doc theDoc = _docOp.GetDoc();
			// SelectPage and SetPage change the document's current page. Page and TopDown are
			// restored in finally, so callers see the document unchanged even if building the
			// markup fails.
			int savedPage = theDoc.GetPage();
			bool savedTopDown = theDoc.GetTopDown();
			string result;
			try
			{
				var sb = new StringBuilder(EncodedStrings.Get(-715251793));
				sb.AppendLine();
				sb.AppendLine(EncodedStrings.Get(-715251782));
				sb.AppendLine(EncodedStrings.Get(-715251831));
				foreach (KeyValuePair<string, string> tag in _tagMapping)
				{
					sb.Append(EncodedStrings.Get(-715251817));
					sb.Append(tag.Value);
					sb.Append(EncodedStrings.Get(-715252114));
					sb.Append(tag.Key);
					sb.AppendLine(EncodedStrings.Get(-715252103));
				}
				theDoc.SelectPage(1);
				// The page 1 media box is the default size. Later pages state their size only when
				// it differs from this.
				int pageWidth = (int)theDoc.GetMediaBox().Width();
				int pageHeight = (int)theDoc.GetMediaBox().Height();
				sb.AppendLine(string.Format(EncodedStrings.Get(-715252112), pageWidth, pageHeight));
				sb.AppendLine(EncodedStrings.Get(-715252174));
				sb.AppendLine(EncodedStrings.Get(-715252221));
				sb.AppendLine(EncodedStrings.Get(-715252207));

				int currPage = 0;
				int currLine = -1;
				AnalysisFormat.BlockKind kind = AnalysisFormat.BlockKind.None;
				var root = new TextBlock(_textBlocks, true);
				List<TextRow> rows = root.ToRawTextArray(new List<TextRow>());
				foreach (TextRow row in rows)
				{
					// Pages are detected by change of page ID, so rows must arrive grouped by
					// page, as the flattened block tree gives them.
					if (currPage != row.GetPage())
					{
						if (currPage != 0)
						{
							// Outline text is collected per page and written after that page's
							// rows.
							sb.Append(pageText);
							pageText.Clear();
						}
						if (currPage != 0)
						{
							sb.AppendLine(EncodedStrings.Get(-715251983));
						}
						currPage = row.GetPage();
						theDoc.SetPage(row.GetPage());
						if ((int)theDoc.GetMediaBox().Width() == pageWidth && (int)theDoc.GetMediaBox().Height() == pageHeight)
						{
							sb.AppendLine(string.Format(EncodedStrings.Get(-715252018)));
						}
						else
						{
							sb.AppendLine(string.Format(EncodedStrings.Get(-715252056), (int)theDoc.GetMediaBox().Width(), (int)theDoc.GetMediaBox().Height()));
						}
						foreach (TextBlock block in _textBlocks)
						{
							if (block.GetPage() == currPage)
							{
								AnalysisFormat.AppendBlockOutline(pageText, block, pageHeight, 0, block.GetRowCount());
							}
						}
					}
					// Closes the previous block kind and opens the new one only when the kind
					// changes, so consecutive rows of one kind share a single block element.
					if (kind != row.GetBlockKind())
					{
						sb.AppendLine(AnalysisFormat.GetBlockTag(kind, false));
						kind = row.GetBlockKind();
						if (kind != AnalysisFormat.BlockKind.None)
						{
							sb.AppendLine(AnalysisFormat.GetBlockTag(kind, true));
						}
					}
					// A line is outlined only once, and only when it was split into more than one
					// fragment.
					if (row.Texts.Count > 0 && currLine != row.Texts[0].Line && row.Texts[0].PartCount > 1)
					{
						// outline the whole line once
						currLine = row.Texts[0].Line;
						var lineBounds = new BoundsRect();
						foreach (RawText raw in _rawlines)
						{
							if (raw.Line == currLine)
							{
								lineBounds.Union(raw.Bounds);
							}
							// The break relies on _rawlines being in ascending line order, as
							// Analyze builds it.
							if (raw.Line > currLine)
							{
								break;
							}
						}
						// Y is flipped to a top-down position by subtracting the top from the
						// media box height.
						pageText.AppendLine(string.Format(EncodedStrings.Get(-715252073), (int)lineBounds.Left(), (int)(theDoc.GetMediaBox().Height() - lineBounds.Top()), (int)lineBounds.Width(), (int)lineBounds.Height()));
					}
					BoundsRect bounds = row.GetBounds();
					pageText.AppendLine(string.Format(EncodedStrings.Get(-715235042), (int)bounds.Left(), (int)(pageHeight - bounds.Top()), (int)bounds.Width(), (int)bounds.Height(), row.RowNumber));
					sb.Append(kind == AnalysisFormat.BlockKind.None ? EncodedStrings.Get(-715503571) : EncodedStrings.Get(-715235235));
					sb.Append(string.Format(EncodedStrings.Get(-715235296), _tagMapping[row.GetFontKey()]));
					sb.Append(EncodedStrings.Get(-715235275));
					AnalysisFormat.AppendPosition(sb, bounds, theDoc.GetMediaBox().Height(), row.GetAngle());
					AnalysisFormat.AppendEscaped(sb, row.GetText(true), false);
					sb.Append('\'');
					sb.AppendLine(EncodedStrings.Get(-715235326));
					foreach (RawText raw in row.Texts)
					{
						string prefix = raw.Prefix == null ? string.Empty : raw.Prefix;
						string rest = raw.Prefix == null ? raw.Text : raw.Text.Substring(raw.Prefix.Length);
						// A fragment is wrapped in its own styled run only where its font, style,
						// size or color differ from the row's own values. Only the differing
						// attributes are written.
						bool isStyled = raw.Font != row.GetFont() || raw.Style != row.GetStyle() || raw.Size != row.GetSize() || raw.Color != row.GetColor();
						if (isStyled)
						{
							sb.Append(EncodedStrings.Get(-715235302));
							if (raw.Font != row.GetFont() || raw.Style != row.GetStyle())
							{
								AnalysisFormat.AppendFont(sb, raw.Font, raw.Style, true);
							}
							if (raw.Size != row.GetSize())
							{
								AnalysisFormat.AppendSize(sb, raw.Size, true);
							}
							if (raw.Color != row.GetColor())
							{
								AnalysisFormat.AppendColor(sb, raw.Color, true);
							}
							sb.Append(EncodedStrings.Get(-715235090));
						}
						sb.Append(XmlUtil.Escape(prefix));
						sb.Append(XmlUtil.Escape(rest));
						if (isStyled)
						{
							sb.Append(EncodedStrings.Get(-715235079));
						}
						sb.AppendLine(EncodedStrings.Get(-715235081));
					}
					sb.AppendLine(kind == AnalysisFormat.BlockKind.None ? EncodedStrings.Get(-715503580) : EncodedStrings.Get(-715235136));
				}
				if (kind != AnalysisFormat.BlockKind.None)
				{
					sb.AppendLine(AnalysisFormat.GetBlockTag(kind, false));
				}
				if (currPage != 0)
				{
					sb.Append(pageText);
					pageText.Clear();
				}
				if (currPage != 0)
				{
					sb.AppendLine(EncodedStrings.Get(-715235108));
				}
				sb.AppendLine(EncodedStrings.Get(-715235157));
				sb.AppendLine(EncodedStrings.Get(-715235143));
				result = sb.ToString();
			}
			finally
			{
				theDoc.SetPage(savedPage);
				theDoc.SetTopDown(savedTopDown);
			}
			return result;
		}

		/// <summary>
		/// Provide the analyzed document as numbered blocks of plain text.
		/// </summary>
		/// <returns></returns>
		public string ToDebugString()
		{
			// _textBlocks is set at the end of Analyze, after _rows, so a non-null _rows alone
			// does not prove the blocks exist.
			if (_rows == null)
			{
				return string.Empty;
			}

			Doc theDoc = _docOp.GetDoc();
			int savedPage = theDoc.GetPage();
			bool savedTopDown = theDoc.GetTopDown();
			try
			{
				var sb = new StringBuilder();
				int number = 1;
				foreach (TextBlock tblock in _textBlocks)
				{
					sb.AppendLine(string.Format(EncodedStrings.Get(-715234093), number++));
					sb.AppendLine();
					tblock.ToStringChunks(sb);
					sb.AppendLine();
					sb.AppendLine();
				}
				return sb.ToString();
			}
			finally
			{
				theDoc.SetPage(savedPage);
				theDoc.SetTopDown(savedTopDown);
			}
		}

	}
}
