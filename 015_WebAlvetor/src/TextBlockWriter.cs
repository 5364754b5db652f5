/*
 * Turns one section of laid-out text items into XML elements appended to a document body, building
 * a LayoutLine of TextRuns for each item with bounds taken from the text matrix multiplied by the
 * page transform. Render runs a fixed sequence: leading spacer frames, the content frame and its
 * properties element, spacing, indent, tab stops inferred from wide gaps between runs, default run
 * properties, the runs themselves, then trailing spacers. Writers are chained with SetPrevious and
 * SetNext, and that chain sets the space above and below and lets only the first writer emit
 * column breaks. Gaps inside text become counted space runs with their own spacing, and width too
 * small for a space is carried and spread over the next text written.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

/// <summary>
/// Holds the per-section writing state; _tabStops, _spaceAbove, _extraBelow and _breaksWritten are
/// filled during Render and read by later steps, so the steps depend on Render's order.
/// </summary>
internal sealed class TextBlockWriter<TNumber, TToBeNumber> : Markup, IDisposable
	where TNumber : Codecs.Builder<TNumber, TToBeNumber>, new()
{
	private DocumentContext<TNumber, TToBeNumber> _context;
	private XmlElement _frame;
	private XmlElement _properties;
	private XmlElement _spacer;
	private ComponentSet _section;
	private RunStyle _defaultStyle;
	private ScanSettings _settings;
	private LayoutLine[] _lines;
	private TextBlockWriter<TNumber, TToBeNumber> _previous;
	private TextBlockWriter<TNumber, TToBeNumber> _next;
	private double _spaceAbove;
	private double _extraBelow;
	private bool _breaksWritten;
	private SortedDictionary<ulong, int> _tabStops = new SortedDictionary<ulong, int>();

	public TextBlockWriter(DocumentContext<TNumber, TToBeNumber> page, ScanSettings settings)
	{
		// Only the context and settings are stored here; _section, _lines and _defaultStyle keep
		// their default values.
		_context = page;
		_settings = settings;
	}

	public TextBlockWriter(DocumentContext<TNumber, TToBeNumber> page, ComponentSet section, ScanSettings settings)
	{
		_context = page;
		_section = section;
		_settings = settings;
		// One LayoutLine per section item, in item order, so _lines and the section items share
		// indexes.
		_lines = new LayoutLine[section.GetItems().Length];
		for (int i = 0; i < _lines.Length; i++)
		{
			_lines[i] = new LayoutLine(section.GetItems()[i], this);
		}
		// The default style comes from the first run of the first line; with no lines or no runs,
		// RunStyle gets null and falls back to the context's default item.
		_defaultStyle = new RunStyle(_lines.Length > 0 ? _lines[0].GetRuns() != null && _lines[0].GetRuns().Length > 0 ? _lines[0].GetRuns()[0] : null : null, _context);
	}

	public void Dispose()
	{
		// Disposing the writer disposes each LayoutLine, which in turn disposes its runs.
		Glue.Dispose(_lines);
	}

	public bool Render(XmlBuilder page, ref OverflowDoc overflow)
	{
		// Spacers are written before CreateElements so their frames precede the content frame in
		// the body, and WriteLeadingSpacers records _spaceAbove, which WriteParagraphProperties
		// then subtracts.
		WriteLeadingSpacers(page, ref overflow);
		CreateElements(page);
		// bump stays 0 unless WriteParagraphProperties finds negative space below; WriteLines then
		// spreads it over the line baselines.
		double bump = 0;
		WriteParagraphProperties(page, ref bump);
		WriteIndent(page, _properties, IsSuppressed());
		// Must run before WriteLines, which reads _tabStops to decide where to emit tab runs.
		WriteTabStops(page);
		WriteDefaultRunProperties(page);
		WriteLines(page, ref overflow, bump);
		WriteTrailingSpacers(page, ref overflow);
		// Returns true on every path; problems surface only as exceptions from the calls above.
		return true;
	}

	public void CreateElements(XmlBuilder page)
	{
		// The content frame goes straight into the body, and its properties element is its first
		// child, which is later filled by the paragraph, indent, tab and run property steps.
		_frame = page.AppendElement(Document(), Body(), page.Create(StringTable.Get(1990322999)));
		_properties = page.AppendElement(Document(), _frame, page.Create(StringTable.Get(1990323699)));
		if (IsSuppressed())
		{
			// A suppressed section is placed absolutely: leftmost line start as x, first line top
			// as y, widest extent as width and total height as height.
			WriteFramePosition(page, _properties, GetMinimumTop(), GetFirstLineTop(), GetExtent(), GetTotalHeight());
		}
	}

	private void WriteSpacer(XmlBuilder page, ref OverflowDoc overflow, double height)
	{
		// Each spacer gets its own frame; _spacer keeps the newest properties element so
		// GetActiveElement returns it until WriteLeadingSpacers clears it.
		XmlElement frame = page.AppendElement(Document(), Body(), page.Create(StringTable.Get(1990322999)));
		_spacer = page.AppendElement(Document(), frame, page.Create(StringTable.Get(1990323699)));
		WriteFrameProperties(page, ref overflow, frame, _spacer, height, IsSuppressed(), true);
	}

	private void WriteFrameProperties(XmlBuilder page, ref OverflowDoc overflow, XmlElement frame, XmlElement properties, double height, bool suppressed, bool writeBreaks)
	{
		// The same three elements with the same attribute value are written here and in
		// WriteParagraphProperties, so spacer and content frames share these settings.
		page.AppendWithAttributes(Document(), properties, page.Create(StringTable.Get(1990323207)), new XmlBuilder.XmlAttribute2[] { page.Create(StringTable.Get(1990322797), StringTable.Get(1990523847)) });
		page.AppendWithAttributes(Document(), properties, page.Create(StringTable.Get(1990323219)), new XmlBuilder.XmlAttribute2[] { page.Create(StringTable.Get(1990322797), StringTable.Get(1990523847)) });
		page.AppendWithAttributes(Document(), properties, page.Create(StringTable.Get(1990323247)), new XmlBuilder.XmlAttribute2[] { page.Create(StringTable.Get(1990322797), StringTable.Get(1990523847)) });
		// Only the height attribute varies; it is the spacer height passed through
		// MathUtil.ToTwips.
		page.AppendWithAttributes(Document(), properties, page.Create(StringTable.Get(1990323270)), new XmlBuilder.XmlAttribute2[]
		{
			page.Create(StringTable.Get(1990323286), StringTable.Get(1990523847)),
			page.Create(StringTable.Get(1990323301), StringTable.Get(1990523847)),
			page.Create(StringTable.Get(1990323307), NumberText.FormatNumber(MathUtil.ToTwips(height))),
			page.Create(StringTable.Get(1990323320), StringTable.Get(1990323337))
		});
		CreateRunProperties(page, properties, _defaultStyle);
		WriteIndent(page, properties, suppressed);
		// writeBreaks is true only for spacers, so column breaks land in the first spacer frame
		// when one exists; _breaksWritten then stops WriteLines from repeating them.
		if (writeBreaks && NeedsColumnBreaks())
		{
			WriteColumnBreaks(page, ref overflow, frame);
		}
	}

	private void WriteFramePosition(XmlBuilder page, XmlElement properties, double x, double y, double width, double height)
	{
		// The width gets 10 added before conversion, while height, x and y are converted
		// unchanged.
		page.AppendWithAttributes(Document(), properties, page.Create(StringTable.Get(1990323357)), new XmlBuilder.XmlAttribute2[]
		{
			page.Create(StringTable.Get(1990323878), NumberText.FormatNumber(MathUtil.ToTwips(width + 10))),
			page.Create(StringTable.Get(1990323880), NumberText.FormatNumber(MathUtil.ToTwips(height))),
			page.Create(StringTable.Get(1990323373), StringTable.Get(1990323337)),
			page.Create(StringTable.Get(1990323379), StringTable.Get(1990518150)),
			page.Create(StringTable.Get(1990323392), StringTable.Get(1990198719)),
			page.Create(StringTable.Get(1990323408), StringTable.Get(1990198719)),
			page.Create(StringTable.Get(1990323424), NumberText.FormatNumber(MathUtil.ToTwips(x))),
			page.Create(StringTable.Get(1990323434), NumberText.FormatNumber(MathUtil.ToTwips(y)))
		});
	}

	private void WriteTabStops(XmlBuilder page)
	{
		// For each adjacent pair of runs, the gap is the left of run j minus the right of run j-1.
		// The threshold is 18 when the chosen indent is 0, otherwise 4 times the indent, taken
		// from run j when positive, else from run j-1. Example: indent 2.5 gives threshold 10, so
		// a gap of 12 adds a stop at run j's converted left.
		for (int i = 0; i < _lines.Length; i++)
		{
			LayoutLine line = _lines[i];
			if (line.GetRuns() != null)
			{
				LayoutLine.TextRun[] runs = line.GetRuns();
				for (int j = 1; j < runs.Length; j++)
				{
					double gap = runs[j].GetLeft() - runs[j - 1].GetRight();
					double indent = runs[j].GetIndentScaled() > 0 ? runs[j].GetIndentScaled() : runs[j - 1].GetIndentScaled();
					if (gap > (indent == 0 ? 18 : 4 * indent))
					{
						ulong position = MathUtil.ToTwips(runs[j].GetLeft());
						if (!_tabStops.ContainsKey(position))
						{
							// Stops are counted by position, but only the keys are read later.
							_tabStops.Add(position, 1);
						}
						else
						{
							_tabStops[position]++;
						}
					}
				}
			}
		}
		// No wide gaps means no tab element at all.
		if (_tabStops.Count == 0)
		{
			return;
		}
		XmlElement tabs = page.AppendElement(Document(), _properties, page.Create(StringTable.Get(1990323452)));
		// The column is picked by _section.GetCount() as an index, and each stop is written
		// relative to that column's left edge, in ascending order because the dictionary is
		// sorted.
		Rectangle2 column = _context.GetLayout().GetColumns()[_section.GetCount()];
		foreach (ulong stop in _tabStops.Keys)
		{
			page.AppendWithAttributes(Document(), tabs, page.Create(StringTable.Get(1990320897)), new XmlBuilder.XmlAttribute2[]
			{
				page.Create(StringTable.Get(1990322797), StringTable.Get(1990520148)),
				page.Create(StringTable.Get(1990320917), NumberText.FormatNumber(stop - MathUtil.ToTwips(column.Left)))
			});
		}
	}

	private void WriteLines(XmlBuilder page, ref OverflowDoc overflow, double bump)
	{
		// Column breaks go at the start of the content frame when no spacer frame already took
		// them.
		if (NeedsColumnBreaks())
		{
			WriteColumnBreaks(page, ref overflow, _frame);
		}
		double totalHeight = GetTotalHeight();
		double firstTop = GetFirstLineTop();
		StringBuilder pending = null;
		for (int i = 0; i < _lines.Length; i++)
		{
			LayoutLine line = _lines[i];
			if (line.GetObjects() != null)
			{
				foreach (LayoutLine.EmbeddedObject item in line.GetObjects())
				{
					WriteEmbedded(page, ref overflow, item, _frame);
				}
			}
			if (line.GetRuns() == null)
			{
				continue;
			}
			LayoutLine.TextRun[] runs = line.GetRuns();
			double baseY = line.GetBaseY();
			if (bump != 0)
			{
				// The bump is spread in proportion to how far each baseline lies below the first
				// line top. Example: bump -6, total height 30, baseline 15 below the top gives a
				// shift of -3; the first line stays put.
				baseY += bump * (baseY - firstTop) / totalHeight;
			}
			// lastRight starts at the line's leftmost run edge so the first run's leading gap is
			// measured from there.
			double lastRight = line.GetStartY();
			for (int j = 0; j < runs.Length; j++)
			{
				LayoutLine.TextRun run = runs[j];
				if (run.IsHidden())
				{
					continue;
				}
				// A run that is leading but not trailing is skipped when its primary type has
				// Alpha 0. A run that is trailing but not leading is skipped when its other type
				// has Alpha 0. Runs that are both or neither are kept.
				if (run.IsLeading() ? !run.IsTrailing() && run.GetFont().GetPrimaryType().Alpha == 0 : run.IsTrailing() && run.GetFont().GetOtherType().Alpha == 0)
				{
					continue;
				}
				RunStyle style = new RunStyle(run, _context);
				ulong left = MathUtil.ToTwips(run.GetLeft());
				bool atTab = false;
				// Only a run whose converted left matches a stop exactly gets tabs. One tab run is
				// emitted per stop past the previous run's right, up to and including this stop.
				// Example: stops 1000, 2000, 3000, previous right 1500, left 3000 gives two tabs.
				if (_tabStops.ContainsKey(left))
				{
					atTab = true;
					ulong previous = MathUtil.ToTwips(lastRight);
					foreach (ulong stop in _tabStops.Keys)
					{
						if (stop > previous)
						{
							WriteRun(page, _frame, style, null, 0, 0, true);
						}
						if (stop == left)
						{
							break;
						}
					}
				}
				string text = run.GetText();
				if (text.Length > 0)
				{
					double position = baseY - run.GetStartOffset();
					// Width of one space: the scaled indent if the style's indent is positive,
					// else the scaled margin if positive, else half the scaled padding when
					// padding is in (0, 0.5], else a quarter of the scale. Example: scale 10 with
					// all three zero gives 2.5.
					double spaceWidth = run.GetStyle().GetIndent() > 0 ? run.GetIndentScaled() : run.GetStyle().GetMargin() > 0 ? run.GetMarginScaled() : run.GetStyle().GetPadding() > 0 && run.GetStyle().GetPadding() <= 0.5 ? run.GetPaddingScaled() / 2 : run.GetScale() * 0.25;
					double x = run.GetLeft();
					// written marks where output already ends: the run's own left after tabs,
					// otherwise the previous run's right, so the gap before the first character
					// becomes spaces.
					double written = atTab ? run.GetLeft() : lastRight;
					double carried = 0;
					if (pending != null)
					{
						// pending is shared across runs and must be emptied so text from an
						// earlier run is not written again.
						pending.Clear();
					}
					double extra = 0;
					int start = 0;
					for (int k = 0; k < text.Length; k++)
					{
						// The gap between where the character should start (x plus its adjustment
						// offset) and what is already written goes to WriteGap, which either emits
						// spaces or adds the gap to carried.
						WriteGap(page, _frame, style, ref pending, spaceWidth, position, text, ref start, k, ref carried, x + run.GetCharOffset(k) - written);
						// extra is the advance beyond the glyph width for this character and is
						// left as a gap for the next iteration.
						extra = run.GetCharExtraWidth(k);
						// A tab character is not written: text before it is copied into pending,
						// and its width is added to extra instead of x, so the next WriteGap sees
						// it as a gap to fill with spaces.
						if (text[k] == '\t')
						{
							extra += run.GetCharWidth(k);
							if (pending == null)
							{
								pending = new StringBuilder(text, start, k - start, text.Length - start - 1);
							}
							else if (pending.Length <= 0)
							{
								pending.Append(text, start, k - start);
							}
						}
						else
						{
							x += run.GetCharWidth(k);
							// Once pending holds text, each later character goes into it too, so
							// pending and the text from start stay in step.
							if (pending != null && pending.Length > 0)
							{
								pending.Append(text[k]);
							}
						}
						// written ends at the glyph body; the following x += extra opens the gap
						// that the next WriteGap call measures.
						written = x;
						x += extra;
					}
					if (j < runs.Length - 1)
					{
						double gapToNext = runs[j + 1].GetLeft() - run.GetRight();
						// Only a real overlap with the next run, beyond MathUtil tolerance,
						// triggers trimming.
						if (gapToNext < 0 && !MathUtil.IsNegligible(gapToNext))
						{
							// If this character's extra advance can absorb the overlap, x is
							// simply pulled back.
							if (extra + gapToNext >= 0)
							{
								x += gapToNext;
							}
							else
							{
								// Otherwise the extra advance is dropped and, when the text ends
								// in a space, trailing spaces are removed at perChar width each.
								// Example: spaceWidth 3, carried 0, "ab   ", extra 1, overlap -8:
								// extra becomes -7, needed is about 2.33, three spaces go, extra
								// becomes 2 and x moves right by 2.
								x -= extra;
								if (!MathUtil.IsNegligible(extra + gapToNext))
								{
									if (pending != null && pending.Length > 0 ? pending[pending.Length - 1] == ' ' : start < text.Length && text[text.Length - 1] == ' ')
									{
										// the run overlaps the next one, so drop trailing spaces until it fits
										extra += gapToNext;
										int length = pending != null && pending.Length > 0 ? pending.Length : text.Length - start;
										double perChar = spaceWidth + carried / length;
										double needed = (-extra - MathUtil.Tolerance()) / perChar;
										int remove = needed <= length ? (int)Math.Ceiling(needed) : length;
										if (pending != null && pending.Length > 0)
										{
											// The backward scan stops at the first non-space, so
											// remove never exceeds the count of trailing spaces.
											int n = length;
											while (n > length - remove)
											{
												n--;
												if (pending[n] != ' ')
												{
													remove = length - (n + 1);
													break;
												}
											}
										}
										else
										{
											int n = length;
											while (n > length - remove)
											{
												n--;
												if (text[start + n] != ' ')
												{
													remove = length - (n + 1);
													break;
												}
											}
										}
										if (remove > 0)
										{
											// Removing everything empties pending and moves start
											// to the end so no run is written for this text.
											if (remove >= length)
											{
												if (pending != null)
												{
													pending.Clear();
												}
												start = text.Length;
											}
											else if (pending == null)
											{
												pending = new StringBuilder(text, start, length - remove, length - remove);
											}
											else if (pending.Length <= 0)
											{
												pending.Append(text, start, length - remove);
											}
											else
											{
												pending.Remove(length - remove, remove);
											}
											// Each removed space gives back perChar width; a
											// positive balance is added back to x.
											extra += remove * perChar;
											if (extra > 0)
											{
												x += extra;
											}
										}
									}
								}
							}
						}
					}
					// A final WriteGap with end at the text length fills or carries the gap before
					// x, so it may flush text before the remaining run.
					WriteGap(page, _frame, style, ref pending, spaceWidth, position, text, ref start, text.Length, ref carried, x - written);
					string rest = null;
					if (pending != null && pending.Length > 0)
					{
						rest = pending.ToString();
					}
					else if (start < text.Length)
					{
						rest = text.Substring(start, text.Length - start);
					}
					if (rest != null)
					{
						// Whatever text is left is written with the carried width spread evenly
						// over its characters.
						WriteRun(page, _frame, style, rest, carried / rest.Length, position, false);
					}
				}
				lastRight = run.GetRight();
				// After the last run of every line except the section's last item, a break element
				// with content is appended to the frame.
				if (j == runs.Length - 1 && i < _section.GetItems().Length - 1)
				{
					page.AppendWithContent(Document(), _frame, page.Create(StringTable.Get(1990320921)), page.Create(StringTable.Get(1990322830)));
				}
			}
		}
	}

	private void WriteGap(XmlBuilder page, XmlElement parent, RunStyle style, ref StringBuilder pending, double spaceWidth, double position, string text, ref int start, int end, ref double carried, double gap)
	{
		int count = 0;
		// Spaces are used only when the gap exceeds half a space. The count is the rounded ratio,
		// capped at 2048. Example: spaceWidth 2.5, gap 6 gives ratio 2.4, so 2 spaces, remainder 1
		// and spacing 0.5 each.
		if (spaceWidth > 0 && gap > spaceWidth / 2)
		{
			double ratio = gap / spaceWidth;
			count = ratio <= 2048 ? (int)Math.Round(ratio, 0) : 2048;
		}
		if (count <= 0)
		{ // doesn't actually fill the space
			// Too small for a space, the gap is carried and later spread over the next written
			// text.
			carried += gap;
			return;
		}
		double remainder = gap - spaceWidth * count;
		double spacing = remainder / count;
		if (pending != null && pending.Length > 0 || start < end)
		{
			// When each space's spacing matches the spacing pending text would get (carried over
			// its length), the spaces join the text in pending so both go out as one run, and the
			// remainder joins carried.
			if (MathUtil.IsNegligible(spacing - carried / (pending != null && pending.Length > 0 ? pending.Length : end - start)))
			{
				if (pending == null)
				{
					pending = new StringBuilder(text, start, end - start, text.Length - start + count);
				}
				else if (pending.Length <= 0)
				{
					pending.Append(text, start, end - start);
				}
				pending.Append(' ', count);
				carried += remainder;
				return;
			}
		}
		// we must flush a complete string
		string segment = null;
		if (pending != null && pending.Length > 0)
		{
			segment = pending.ToString();
		}
		else if (start < end)
		{
			segment = text.Substring(start, end - start);
		}
		if (segment != null)
		{
			WriteRun(page, parent, style, segment, carried / segment.Length, position, false);
			if (pending != null)
			{
				pending.Clear();
			}
			start = end;
		}
		string spaces = new string(' ', count);
		WriteRun(page, parent, style, spaces, spacing, 0, false);
		carried = 0;
	}

	private void WriteEmbedded(XmlBuilder page, ref OverflowDoc overflow, LayoutLine.EmbeddedObject item, XmlElement parent)
	{
		// A flat resource gets its own absolutely positioned frame in the body, with height 0 and
		// no breaks; any other object writes into the frame passed in.
		if (item.HasContent())
		{
			parent = page.AppendElement(Document(), Body(), page.Create(StringTable.Get(1990322999)));
			XmlElement properties = page.AppendElement(Document(), parent, page.Create(StringTable.Get(1990323699)));
			WriteFramePosition(page, properties, item.GetX(), item.GetY(), item.GetWidth(), item.GetHeight());
			WriteFrameProperties(page, ref overflow, parent, properties, 0, true, false);
		}
		// The run holds a properties element with one fixed child, then the resource writes itself
		// into the run.
		XmlElement run = page.AppendElement(Document(), parent, page.Create(StringTable.Get(1990323001)));
		XmlElement runProperties = page.AppendElement(Document(), run, page.Create(StringTable.Get(1990323011)));
		page.AppendElement(Document(), runProperties, page.Create(StringTable.Get(1990323031)));
		item.WriteTo(run);
	}

	private XmlElement WriteRun(XmlBuilder page, XmlElement parent, RunStyle style, string text, double spacing, double position, bool tab)
	{
		// An empty string writes nothing and returns null, while null text still builds a run,
		// which is how WriteColumnBreaks gets a run to hold breaks and how tab runs are made.
		if (text != null && text.Length == 0)
		{ // nothing to write
			return null;
		}
		XmlElement run = page.AppendElement(Document(), parent, page.Create(StringTable.Get(1990323001)));
		if (style != null)
		{
			XmlElement properties = WriteRunProperties(page, run, style);
			if (spacing != 0)
			{
				// Spacing is converted with its sign kept and is omitted when it rounds to zero.
				long twips = MathUtil.ToSignedTwips(spacing);
				if (twips != 0)
				{
					page.AppendWithAttributes(Document(), properties, page.Create(StringTable.Get(1990323270)), new XmlBuilder.XmlAttribute2[] { page.Create(StringTable.Get(1990322797), NumberText.FormatNumber(twips)) });
				}
			}
			if (style.Run() != null && style.Run().GetHorizontalScale() != 1)
			{
				// Horizontal scale is written as a percentage: 0.9 becomes 90.
				page.AppendWithAttributes(Document(), properties, page.Create(StringTable.Get(1990323878)), new XmlBuilder.XmlAttribute2[] { page.Create(StringTable.Get(1990322797), NumberText.FormatNumber(style.Run().GetHorizontalScale() * 100)) });
			}
			// Position is converted to half points; space runs pass 0 so they carry no vertical
			// offset.
			if (position != 0)
			{
				page.AppendWithAttributes(Document(), properties, page.Create(StringTable.Get(1990320940)), new XmlBuilder.XmlAttribute2[] { page.Create(StringTable.Get(1990322797), NumberText.FormatNumber(MathUtil.ToHalfPoints(position))) });
			}
			if (style.Run() != null && style.Run().IsTrailing() && !style.Run().IsLeading())
			{
				page.AppendWithAttributes(Document(), properties, page.Create(StringTable.Get(1990320957)), new XmlBuilder.XmlAttribute2[] { page.Create(StringTable.Get(1990322797), StringTable.Get(1990500549)) });
			}
			if (style.Run() != null && style.Run().HasWideSpacing())
			{
				page.AppendWithAttributes(Document(), properties, page.Create(StringTable.Get(1990320973)), new XmlBuilder.XmlAttribute2[] { page.Create(StringTable.Get(1990322797), StringTable.Get(1990524859)) });
				page.AppendWithAttributes(Document(), properties, page.Create(StringTable.Get(1990320983)), new XmlBuilder.XmlAttribute2[] { page.Create(StringTable.Get(1990322797), StringTable.Get(1990524859)) });
			}
		}
		if (text != null)
		{
			text = MapBullets(text, style);
			XmlElement content = page.AppendWithContent(Document(), run, page.Create(StringTable.Get(1990322830)), page.Create(StringTable.Get(1990322830), text));
			// The extra attribute is added only when the text is empty or contains a space,
			// newline or tab.
			if (text.Length == 0 || text.IndexOfAny(new char[] { ' ', '\n', '\t' }) >= 0)
			{
				content.SetAttributeNode(page.CreateAttribute(Document(), StringTable.Get(1990465839), StringTable.Get(1990320987), StringTable.Get(1990322848)));
			}
		}
		else if (tab)
		{
			page.AppendElement(Document(), run, page.Create(StringTable.Get(1990320897)));
		}
		return run;
	}

	private string MapBullets(string text, RunStyle style)
	{
		// The bullet swap applies only when the font name equals one table entry or contains
		// another.
		if (style.GetFontName() == StringTable.Get(1990648925) || style.GetFontName().Contains(StringTable.Get(1990321038)))
		{
			text = text.Replace('•', '·');
		}
		return text;
	}

	private void WriteLeadingSpacers(XmlBuilder page, ref OverflowDoc overflow)
	{
		// Suppressed sections are positioned absolutely and need no spacer frames.
		if (IsSuppressed())
		{
			return;
		}
		double space = Math.Max(0, GetSpaceAbove());
		if (space > 0)
		{
			double lineHeight = GetAverageLineHeight();
			// The space is split into frames of the average line height, and the last one absorbs
			// the remainder. Example: space 25, line height 10 gives frames 10 and 15. Space 4
			// gives count 1 and remainder -6, so one frame of 4.
			int count = space > lineHeight ? (int)(space / lineHeight) : 1;
			double remainder = space > lineHeight ? space % lineHeight : space - lineHeight;
			for (int i = 0; i < count; i++)
			{
				WriteSpacer(page, ref overflow, i == count - 1 ? lineHeight + remainder : lineHeight);
			}
			// Recording the emitted space lets WriteParagraphProperties subtract it from the space
			// before; clearing _spacer makes GetActiveElement return the content properties again.
			_spaceAbove = space;
			_spacer = null;
		}
	}

	private void WriteTrailingSpacers(XmlBuilder page, ref OverflowDoc overflow)
	{
		// Trailing spacers cover only the _extraBelow that WriteParagraphProperties moved out of
		// the space after, and the last writer gets none.
		if (IsSuppressed() || IsLast())
		{
			return;
		}
		if (_extraBelow > 0)
		{
			double lineHeight = GetAverageLineHeight();
			int count = _extraBelow > lineHeight ? (int)(_extraBelow / lineHeight) : 1;
			double remainder = _extraBelow > lineHeight ? _extraBelow % lineHeight : _extraBelow - lineHeight;
			for (int i = 0; i < count; i++)
			{
				WriteSpacer(page, ref overflow, i == count - 1 ? lineHeight + remainder : lineHeight);
			}
		}
	}

	private bool NeedsColumnBreaks()
	{
		// Breaks come only from the first writer of a non-suppressed section with a nonzero count,
		// and only once.
		return !IsSuppressed() && IsFirst() && _section.GetCount() > 0 && !_breaksWritten;
	}

	private void WriteColumnBreaks(XmlBuilder page, ref OverflowDoc overflow, XmlElement parent)
	{
		if (_breaksWritten)
		{
			return;
		}
		XmlElement run = WriteRun(page, parent, _defaultStyle, null, 0, 0, false);
		// overflow._curPage is shared across writers by reference, so each break advances it until
		// it reaches the section count. Example: curPage 0 and count 2 writes two breaks; a later
		// writer with count 2 writes none.
		while (overflow._curPage < _section.GetCount())
		{
			page.AppendWithAttributes(Document(), run, page.Create(StringTable.Get(1990320921)), new XmlBuilder.XmlAttribute2[] { page.Create(StringTable.Get(1990321052), StringTable.Get(1990321057)) });
			overflow._curPage++;
		}
		_breaksWritten = true;
	}

	private void WriteParagraphProperties(XmlBuilder page, ref double bump)
	{
		page.AppendWithAttributes(Document(), _properties, page.Create(StringTable.Get(1990323207)), new XmlBuilder.XmlAttribute2[] { page.Create(StringTable.Get(1990322797), StringTable.Get(1990523847)) });
		page.AppendWithAttributes(Document(), _properties, page.Create(StringTable.Get(1990323219)), new XmlBuilder.XmlAttribute2[] { page.Create(StringTable.Get(1990322797), StringTable.Get(1990523847)) });
		page.AppendWithAttributes(Document(), _properties, page.Create(StringTable.Get(1990323247)), new XmlBuilder.XmlAttribute2[] { page.Create(StringTable.Get(1990322797), StringTable.Get(1990523847)) });
		XmlElement spacing = page.AppendElement(Document(), _properties, page.Create(StringTable.Get(1990323270)));
		double height = GetTotalHeight();
		if (!IsSuppressed())
		{
			// The last writer gets no space after; the space before excludes what leading spacers
			// already covered.
			double after = IsLast() ? 0 : GetSpaceBelow();
			double before = GetSpaceAbove() - _spaceAbove;
			// A negative space before is folded into the space after.
			if (before < 0)
			{
				after += before;
				before = 0;
			}
			// A negative space after moves the content up: bump takes it, capped at -height, and
			// height shrinks. Example: height 30, after -10 gives bump -10 and height 20.
			if (after < 0)
			{
				bump += height + after >= 0 ? after : -height;
				height = Math.Max(0, height + after);
				after = 0;
			}
			// A space after larger than the block's height is moved to _extraBelow and emitted as
			// trailing spacer frames instead.
			if (after > height)
			{
				_extraBelow = after;
				after = 0;
			}
			spacing.SetAttributeNode(page.CreateAttribute(Document(), StringTable.Get(1990323286), NumberText.FormatNumber(MathUtil.ToTwips(before))));
			spacing.SetAttributeNode(page.CreateAttribute(Document(), StringTable.Get(1990323301), NumberText.FormatNumber(MathUtil.ToTwips(after))));
		}
		// The per-line value is the adjusted height divided by the line count, or 0 with no lines;
		// suppressed writers still get it, just without before and after.
		spacing.SetAttributeNode(page.CreateAttribute(Document(), StringTable.Get(1990323307), NumberText.FormatNumber(MathUtil.ToSignedTwips(_lines.Length == 0 ? 0 : height / _lines.Length))));
		spacing.SetAttributeNode(page.CreateAttribute(Document(), StringTable.Get(1990323320), StringTable.Get(1990323337)));
	}

	private void WriteIndent(XmlBuilder page, XmlElement properties, bool suppressed)
	{
		if (suppressed)
		{
			WriteAlignment(page, properties, ComponentSet.LayerKind.Left);
			return;
		}
		// The indent is the leftmost line start minus the column's left edge, kept signed so text
		// left of the column gives a negative value.
		Rectangle2 column = _context.GetLayout().GetColumns()[_section.GetCount()];
		double indent = GetMinimumTop() - column.Left;
		page.AppendWithAttributes(Document(), properties, page.Create(StringTable.Get(1990321078)), new XmlBuilder.XmlAttribute2[] { page.Create(StringTable.Get(1990323485), NumberText.FormatNumber(MathUtil.ToSignedTwips(indent))) });
		WriteAlignment(page, properties, ComponentSet.LayerKind.Left);
	}

	private void WriteAlignment(XmlBuilder page, XmlElement properties, ComponentSet.LayerKind kind)
	{
		// None writes nothing; other kinds write one element whose value depends on the kind, and
		// WriteIndent passes Left in both branches.
		if (kind == ComponentSet.LayerKind.None)
		{
			return;
		}
		XmlElement alignment = page.AppendElement(Document(), properties, page.Create(StringTable.Get(1990321082)));
		switch (kind)
		{
			case ComponentSet.LayerKind.Left:
				alignment.SetAttributeNode(page.CreateAttribute(Document(), StringTable.Get(1990322797), StringTable.Get(1990520148)));
				break;
			case ComponentSet.LayerKind.Center:
				alignment.SetAttributeNode(page.CreateAttribute(Document(), StringTable.Get(1990322797), StringTable.Get(1990520161)));
				break;
			case ComponentSet.LayerKind.Both:
				alignment.SetAttributeNode(page.CreateAttribute(Document(), StringTable.Get(1990322797), StringTable.Get(1990321101)));
				break;
			case ComponentSet.LayerKind.Right:
				alignment.SetAttributeNode(page.CreateAttribute(Document(), StringTable.Get(1990322797), StringTable.Get(1990513633)));
				break;
		}
	}

	private void WriteDefaultRunProperties(XmlBuilder page)
	{
		// Default run properties are written only when the first line has runs, that is, when
		// _defaultStyle came from a real run.
		if (_lines.Length == 0 || _lines[0].GetRuns() == null || _lines[0].GetRuns().Length == 0)
		{
			return;
		}
		CreateRunProperties(page, _properties, _defaultStyle);
	}

	private XmlElement WriteRunProperties(XmlBuilder page, XmlElement parent, RunStyle style)
	{
		return CreateRunProperties(page, parent, style);
	}

	private XmlElement CreateRunProperties(XmlBuilder page, XmlElement parent, RunStyle style)
	{
		// A null style yields an empty properties element rather than none.
		XmlElement properties = page.AppendElement(Document(), parent, page.Create(StringTable.Get(1990323011)));
		if (style == null)
		{
			return properties;
		}
		string fontName = style.GetFontName();
		page.AppendWithAttributes(Document(), properties, page.Create(StringTable.Get(1990321104)), new XmlBuilder.XmlAttribute2[]
		{
			page.Create(StringTable.Get(1990321127), fontName),
			page.Create(StringTable.Get(1990321141), fontName),
			page.Create(StringTable.Get(1990321147), fontName)
		});
		page.AppendWithAttributes(Document(), properties, page.Create(StringTable.Get(1990320654)), new XmlBuilder.XmlAttribute2[] { page.Create(StringTable.Get(1990322797), style.GetSizeText()) });
		// One half-point size from the run scale goes on two elements, so the default style, with
		// scale 1, converts 1.
		long size = MathUtil.ToHalfPoints(style.GetRunScale());
		page.AppendWithAttributes(Document(), properties, page.Create(StringTable.Get(1990322778)), new XmlBuilder.XmlAttribute2[] { page.Create(StringTable.Get(1990322797), NumberText.FormatNumber(size)) });
		page.AppendWithAttributes(Document(), properties, page.Create(StringTable.Get(1990322809)), new XmlBuilder.XmlAttribute2[] { page.Create(StringTable.Get(1990322797), NumberText.FormatNumber(size)) });
		// Bold and italic each add a pair of elements only when the style also needs emulation;
		// the italic pair uses the same elements WriteRun writes for wide spacing.
		if (style.Run() != null && style.Run().GetStyle().IsBold() && style.Run().GetStyle().NeedsEmulation())
		{
			page.AppendWithAttributes(Document(), properties, page.Create(StringTable.Get(1990320668)), new XmlBuilder.XmlAttribute2[] { page.Create(StringTable.Get(1990322797), StringTable.Get(1990524859)) });
			page.AppendWithAttributes(Document(), properties, page.Create(StringTable.Get(1990320678)), new XmlBuilder.XmlAttribute2[] { page.Create(StringTable.Get(1990322797), StringTable.Get(1990524859)) });
		}
		if (style.Run() != null && style.Run().GetStyle().IsItalic() && style.Run().GetStyle().NeedsEmulation())
		{
			page.AppendWithAttributes(Document(), properties, page.Create(StringTable.Get(1990320973)), new XmlBuilder.XmlAttribute2[] { page.Create(StringTable.Get(1990322797), StringTable.Get(1990524859)) });
			page.AppendWithAttributes(Document(), properties, page.Create(StringTable.Get(1990320983)), new XmlBuilder.XmlAttribute2[] { page.Create(StringTable.Get(1990322797), StringTable.Get(1990524859)) });
		}
		return properties;
	}

	public XmlElement GetContentElement()
	{
		return _properties;
	}

	private bool IsLast()
	{
		return Next() == null;
	}

	private bool IsFirst()
	{
		return Previous() == null;
	}

	public double GetFirstLineTop()
	{
		LayoutLine first = _lines.Length > 0 ? _lines[0] : null;
		if (first != null)
		{
			return first.GetTopY();
		}
		return 0;
	}

	public double GetLastLineBottom()
	{
		LayoutLine last = _lines.Length > 0 ? _lines[_lines.Length - 1] : null;
		if (last != null)
		{
			// Includes _extraBelow, so after Render the bottom takes in the trailing spacer
			// frames.
			return last.GetBottomY() + _extraBelow;
		}
		return _extraBelow;
	}

	public double GetMinimumTop()
	{
		// Starts from the layout width so any line start is smaller; with no lines the layout
		// width itself comes back.
		double result = _context.GetLayout().GetWidth();
		foreach (LayoutLine line in _lines)
		{
			if (result > line.GetStartY())
			{
				result = line.GetStartY();
			}
		}
		return result;
	}

	public double GetMaximumRight()
	{
		double result = 0;
		foreach (LayoutLine line in _lines)
		{
			if (result < line.GetEndY())
			{
				result = line.GetEndY();
			}
		}
		return result;
	}

	public double GetExtent()
	{
		double min = _context.GetLayout().GetWidth();
		double max = 0;
		foreach (LayoutLine line in _lines)
		{
			if (min > line.GetStartY())
			{
				min = line.GetStartY();
			}
			if (max < line.GetEndY())
			{
				max = line.GetEndY();
			}
		}
		return max - min;
	}

	public double GetTotalHeight()
	{
		if (_lines.Length == 0)
		{
			return 0;
		}
		// Spans from the first line's top to the last line's bottom, so it depends on lines being
		// in vertical order.
		return _lines[_lines.Length - 1].GetBottomY() - _lines[0].GetTopY();
	}

	public int GetLineCount()
	{
		return _section.GetCount();
	}

	private double GetSpaceAbove()
	{
		if (Previous() != null)
		{
			return 0;
		}
		// Only the first writer has space above, measured from the layout top to its first line
		// top.
		return GetFirstLineTop() - _context.GetLayout().GetTop();
	}

	private double GetSpaceBelow()
	{
		LayoutLine last = _lines.Length > 0 ? _lines[_lines.Length - 1] : null;
		double bottom = last != null ? last.GetBottomY() : 0;
		if (Next() != null)
		{
			// Space below reaches the next writer's first line top; for the last writer it reaches
			// the page height minus the layout's bottom value.
			return Next().GetFirstLineTop() - bottom;
		}
		return Layout().GetHeight() - bottom - _context.GetLayout().GetBottom();
	}

	public double GetAverageLineHeight()
	{
		if (_lines.Length > 0)
		{
			return GetTotalHeight() / _lines.Length;
		}
		return 0;
	}

	public bool IsSuppressed()
	{
		// False when there is no section.
		return _section != null && _section.IsFlagged();
	}

	public XmlElement GetActiveElement()
	{
		// Returns the newest spacer's properties while one is pending, otherwise the content
		// properties.
		if (_spacer != null)
		{
			return _spacer;
		}
		return GetContentElement();
	}

	public TextBlockWriter<TNumber, TToBeNumber> Previous()
	{
		return _previous;
	}

	public void SetPrevious(TextBlockWriter<TNumber, TToBeNumber> previous)
	{
		_previous = previous;
	}

	public TextBlockWriter<TNumber, TToBeNumber> Next()
	{
		return _next;
	}

	public void SetNext(TextBlockWriter<TNumber, TToBeNumber> next)
	{
		_next = next;
	}

	private XmlDocument Document()
	{
		return _context.GetDocument();
	}

	private PageLayoutWriter Layout()
	{
		return _context.GetLayout();
	}

	private DocumentContext<TNumber, TToBeNumber> Context()
	{
		return _context;
	}

	private XmlElement Body()
	{
		return _context.GetBody();
	}

	private sealed class RunStyle
	{
		private readonly DocumentContext<TNumber, TToBeNumber> _context;
		private LayoutLine.TextRun _run;
		private ResolvedItem<TNumber, TToBeNumber> _item;

		public RunStyle(LayoutLine.TextRun run, DocumentContext<TNumber, TToBeNumber> context)
		{
			_context = context;
			// A null run takes the context's default item, and then Run() returns null, which the
			// property writers check before using run data.
			if (run != null)
			{
				_run = run;
				_item = _run.GetFont();
				return;
			}
			_item = context.GetDefaultItem();
		}

		/// <summary>
		/// Two styles are equal when their items have the same id.
		/// </summary>
		public override bool Equals(object obj)
		{
			RunStyle other = (RunStyle)obj;
			return _item.GetId() == other._item.GetId();
		}

		public override int GetHashCode()
		{
			return _item.GetHashCode();
		}

		public string GetSizeText()
		{
			// Leading runs take the primary type and the others take the other type. A default
			// style without a run takes the primary type.
			return NumberText.FormatTriplet(_run == null || _run.IsLeading() ? _item.GetPrimaryType() : _item.GetOtherType());
		}

		public string GetFontName()
		{
			return _context.GetFontTable().GetFontName(_item.GetSource());
		}

		public double GetRunScale()
		{
			// The default style has no run and so uses scale 1.
			if (_run == null)
			{
				return 1;
			}
			return _run.GetScale();
		}

		public LayoutLine.TextRun Run()
		{
			return _run;
		}
	}

	private sealed class LayoutLine : IDisposable
	{
		private TextRun[] _runs;
		private EmbeddedObject[] _objects;
		private LayerPart _part;
		private TextBlockWriter<TNumber, TToBeNumber> _owner;
		private double _startY;
		private double _endY;
		private double _baseY;
		private double _bottomY;
		private double _topY;

		public LayoutLine(LayerPart part, TextBlockWriter<TNumber, TToBeNumber> owner)
		{
			_part = part;
			_owner = owner;
			// A part without channels keeps _runs null and all extents at zero, and WriteLines
			// then writes only its embedded objects.
			if (part.GetChannels() != null && part.GetChannels().Length > 0)
			{
				_runs = new TextRun[part.GetChannels().Length];
				for (int i = 0; i < _runs.Length; i++)
				{
					Channel channel = part.GetChannels()[i];
					CurveHolder holder = owner.Context().GetResource(channel.GetFontKey()) as CurveHolder;
					if (holder == null)
					{
						// Each channel's font key must resolve to a CurveHolder, otherwise
						// construction fails.
						throw WebAlvetor.ImageGlue.Internal.IGException.Create(StringTable.Get(1990323657));
					}
					_runs[i] = new TextRun(holder, channel, owner.Context().GetItem(channel.GetFontKey()), owner.Layout().GetTransform(), owner.Layout().GetHeight());
				}
				ComputeExtents();
			}
			if (part.GetObjects() != null && part.GetObjects().Length > 0)
			{
				_objects = new EmbeddedObject[part.GetObjects().Length];
				for (int i = 0; i < _objects.Length; i++)
				{
					_objects[i] = new EmbeddedObject(part.GetObjects()[i].GetKey(), owner.Context());
				}
			}
		}

		public void Dispose()
		{
			Glue.Dispose(_runs);
		}

		private void ComputeExtents()
		{
			// Extremes start from page width and height so any run narrows them. _startY ends up
			// as the smallest run left, _endY as the largest right, and _baseY as the largest
			// start offset.
			_startY = _owner.Layout().GetWidth();
			_endY = 0;
			_topY = _owner.Layout().GetHeight();
			_bottomY = 0;
			_baseY = 0;
			for (int i = 0; i < _runs.Length; i++)
			{
				if (_startY > _runs[i].GetLeft())
				{
					_startY = _runs[i].GetLeft();
				}
				if (_endY < _runs[i].GetRight())
				{
					_endY = _runs[i].GetRight();
				}
				// The top subtracts the scaled spacing from the start offset and the bottom
				// subtracts the scaled leading.
				double top = _runs[i].GetStartOffset() - _runs[i].GetSpacingScaled();
				double bottom = _runs[i].GetStartOffset() - _runs[i].GetLeadingScaled();
				if (_topY > top)
				{
					_topY = top;
				}
				if (_bottomY < bottom)
				{
					_bottomY = bottom;
				}
				if (_baseY < _runs[i].GetStartOffset())
				{
					_baseY = _runs[i].GetStartOffset();
				}
			}
		}

		public double GetStartY()
		{
			return _startY;
		}

		public double GetEndY()
		{
			return _endY;
		}

		public double GetBaseY()
		{
			return _baseY;
		}

		public double GetTopY()
		{
			return _topY;
		}

		public double GetBottomY()
		{
			return _bottomY;
		}

		public TextRun[] GetRuns()
		{
			return _runs;
		}

		public EmbeddedObject[] GetObjects()
		{
			return _objects;
		}

		internal sealed class TextRun : IDisposable
		{
			private CurveHolder _holder;
			private ResolvedItem<TNumber, TToBeNumber> _item;
			private Channel _channel;
			private BoundingBox2 _bounds;
			private Matrix2 _transform;
			private double _advance;
			private double _pageHeight;
			private double _scale;

			public TextRun(CurveHolder holder, Channel channel, ResolvedItem<TNumber, TToBeNumber> item, Matrix2 transform, double pageHeight)
			{
				_pageHeight = pageHeight;
				_holder = holder;
				_channel = channel;
				_item = item;
				// The transform starts as a copy of the text's own matrix and is then multiplied
				// by the layout transform, so bounds are in page terms.
				_transform = new Matrix2(_holder.GetText().GetMatrix().Values, _holder.GetText().GetMatrix());
				_transform.Multiply(transform);
				ComputeBounds();
			}

			public void Dispose()
			{
			}

			private void ComputeAdvance()
			{
				// The advance sums per-character advances minus adjustments, then divides by 100.
				// Example: advances 500 and 600 with adjustment 100 on the first gives 10.
				double[] adjustments = _holder.GetText().GetAdjustments();
				_advance = 0;
				for (int i = 0; i < GetCharCount(); i++)
				{
					if (adjustments != null && i < adjustments.Length)
					{
						_advance -= adjustments[i];
					}
					_advance += _holder.GetText().GetAdvances()[i];
				}
				_advance /= 100;
			}

			private void ComputeBounds()
			{
				ComputeAdvance();
				double width = _advance;
				// Height is |ascent| plus |descent|; vertical runs swap width and height before
				// transforming.
				double height = Math.Abs(GetStyle().GetAscent()) + Math.Abs(GetStyle().GetDescent());
				if (IsHorizontal())
				{
					_transform.TransformRect(0, 0, width, height, out _bounds.X, out _bounds.Y, out _bounds.Width, out _bounds.Height);
				}
				else
				{
					_transform.TransformRect(0, 0, height, width, out _bounds.X, out _bounds.Y, out _bounds.Width, out _bounds.Height);
				}
			}

			public string GetText()
			{
				return _holder.GetText().GetString();
			}

			public int GetCharCount()
			{
				return _holder.GetText().GetAdvances().Length;
			}

			public double GetHorizontalScale()
			{
				return _holder.GetText().GetHorizontalScale();
			}

			internal bool IsLeading()
			{
				return _holder.GetText().IsFill();
			}

			internal bool IsTrailing()
			{
				return _holder.GetText().IsStroke();
			}

			internal bool IsHidden()
			{
				return _holder.GetText().IsHidden();
			}

			public double GetLeft()
			{
				return _bounds.X;
			}

			public double GetRight()
			{
				return _bounds.X + _bounds.Width;
			}

			public double GetStartOffset()
			{
				// With a positive page height the coordinate is flipped against it; vertical runs
				// use x instead of y.
				if (_pageHeight > 0)
				{
					return _pageHeight - (IsHorizontal() ? _bounds.Y : _bounds.X);
				}
				return IsHorizontal() ? _bounds.Y : _bounds.X;
			}

			public bool IsHorizontal()
			{
				return _channel.GetDirection() == Channel.ChannelType.Horizontal;
			}

			public double GetDescentScaled()
			{
				return GetStyle().GetDescent() * GetScale();
			}

			public double GetAscentScaled()
			{
				return GetStyle().GetAscent() * GetScale();
			}

			public double GetLeadingScaled()
			{
				return GetStyle().GetLeading() * GetScale();
			}

			public double GetSpacingScaled()
			{
				return GetStyle().GetSpacing() * GetScale();
			}

			public double GetHeightScaled()
			{
				return GetStyle().GetHeight() * GetScale();
			}

			public double GetWidthScaled()
			{
				return GetStyle().GetWidth() * GetScale();
			}

			public double GetCharWidth(int index)
			{
				return _channel.GetWidths()[index] * GetScale();
			}

			public bool HasWideSpacing()
			{
				// True when A is positive and C divided by A exceeds 0.2.
				return _transform.A > 0 && _transform.C / _transform.A > 0.2;
			}

			public double GetCharExtraWidth(int index)
			{
				if (index < 0 || index >= GetCharCount())
				{
					throw new ArgumentOutOfRangeException(StringTable.Get(1990323654));
				}
				// Advance divided by 100 minus the channel width, scaled. Example: advance 600,
				// width 5, scale 2 gives 2.
				return (_holder.GetText().GetAdvances()[index] / 100 - _channel.GetWidths()[index]) * GetScale();
			}

			public double GetCharOffset(int index)
			{
				double[] adjustments = _holder.GetText().GetAdjustments();
				if (adjustments != null && index < adjustments.Length)
				{
					// The adjustment is negated, divided by 100 and scaled; characters beyond the
					// adjustment array get 0.
					return -adjustments[index] / 100 * GetScale();
				}
				return 0;
			}

			public double GetScale()
			{
				// The scale is cached after the first call; a computed 0 is recomputed on each
				// call.
				if (_scale > 0)
				{
					return _scale;
				}
				_scale = _transform.GetScale();
				return _scale;
			}

			public double GetPaddingScaled()
			{
				return GetStyle().GetPadding() * GetScale();
			}

			public double GetMarginScaled()
			{
				return GetStyle().GetMargin() * GetScale();
			}

			public double GetIndentScaled()
			{
				return GetStyle().GetIndent() * GetScale();
			}

			public ResolvedItem<TNumber, TToBeNumber> GetFont()
			{
				return _item;
			}

			public Candidate GetStyle()
			{
				return _item.GetSource();
			}
		}

		internal sealed class EmbeddedObject
		{
			private XmlBackedResource<TNumber, TToBeNumber> _resource;
			private ResolvedItem<TNumber, TToBeNumber> _item;
			private string _name;

			public EmbeddedObject(string key, DocumentContext<TNumber, TToBeNumber> context)
			{
				// The key must resolve to an XmlBackedResource, otherwise construction fails.
				_resource = context.GetResource(key) as XmlBackedResource<TNumber, TToBeNumber>;
				if (_resource == null)
				{
					throw WebAlvetor.ImageGlue.Internal.IGException.Create(StringTable.Get(1990323613));
				}
				_name = context.GetResourceName(key);
				_item = context.GetItem(key);
				if (_resource.IsFlat())
				{
					_resource.SetName(_name);
				}
			}

			public void WriteTo(XmlElement parent)
			{
				// The name is set again before writing, so the resource carries this object's
				// name.
				_resource.SetName(_name);
				_resource.WriteToXml(parent);
			}

			public double GetX()
			{
				return _resource.GetBoundsLeft();
			}

			public double GetY()
			{
				return _resource.GetBoundsTop();
			}

			public double GetWidth()
			{
				return _resource.GetBoundsRight();
			}

			public double GetHeight()
			{
				return _resource.GetBoundsBottom();
			}

			public bool HasContent()
			{
				return _resource.IsFlat();
			}

			public XmlBackedResource<TNumber, TToBeNumber> GetEmbedded()
			{
				return _resource;
			}

			public ResolvedItem<TNumber, TToBeNumber> GetFontRef()
			{
				return _item;
			}
		}
	}
}
