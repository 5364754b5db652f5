using System;
using System.Collections.Generic;

internal partial struct RangeSplitter
{
	public IdSequenceList Factory;
	public SortedRangeList Entries;

	private ComObjectWrapper range;
	private ComObjectWrapper workRange;
	private ComObjectWrapper matches;
	private string label;
	private ComObjectWrapper extraRange;

	private static string AddMethod => "[RangeSplitter.AddMethod]";
	private static string WindowChild => "[RangeSplitter.WindowChild]";
	private static string WindowCount => "[RangeSplitter.WindowCount]";
	private static string AddressSeparator => "[RangeSplitter.AddressSeparator]";

	/// <summary>Releases only the temporary wrappers; range may still be the caller's source.</summary>
	public void ReleaseRanges()
	{
		if (workRange != null)
		{
			workRange.Dispose();
			workRange = null;
		}
		if (matches != null)
		{
			matches.Dispose();
			matches = null;
		}
		if (extraRange != null)
		{
			extraRange.Dispose();
			extraRange = null;
		}
	}

	/// <summary>Labels the slot, then adds a link carrying the slot's reference over the range; the range's three
	/// settings are saved before and written back after.</summary>
	public void ReportChange(ComObjectWrapper target, ReferenceSlot slot)
	{
		if (label != null)
		{
			slot.SetValue(label);
		}
		List<ChunkRecord> records = ChunkRecord.CollectRecords(range);
		target.InvokeMethod(AddMethod, new object[] { range.GetComObject(), slot.ToString() });
		ChunkRecord.SaveRecords(records);
	}

	/// <summary>Narrows source to the part worth reporting and returns the slot found inside it, or a new slot.
	/// count == int.MaxValue marks the range as rejected.</summary>
	public ReferenceSlot SplitRange(ComObjectWrapper source, bool singleMatch, int span, ReferenceSlot.ReferenceField field)
	{
		object[] bounds = null;
		range = source;
		workRange = null;
		matches = null;
		label = null;
		int padStart = 0;
		int padEnd = 0;
		bool trimmed = false;
		int boundaryIndex = 0;
		int start = (int)range.GetProperty(ManifestStrings.ResolveString(-42010681));
		int end = (int)range.GetProperty(ManifestStrings.ResolveString(-42063711));
		int count = 0;
		if (!singleMatch && span > 0 && span < int.MaxValue && end - start > span)
		{
			workRange = range.GetChild(ManifestStrings.ResolveString(-42300912));
			bounds = new object[] { start, start + span };
			workRange.InvokeMethod(ManifestStrings.ResolveString(-42300832), bounds);
			matches = workRange.GetChild(ManifestStrings.ResolveString(-42300813));
			count = matches.GetCount();
			if (count <= 0 && FindTextBounds(workRange, ref padStart, ref padEnd))
			{
				trimmed = true;
				int trimStart = start;
				int trimEnd = start + span;
				if (padStart > 0 || padEnd > 0)
				{
					if (padStart > 0)
					{
						bounds[0] = (trimStart = start + padStart);
					}
					if (padEnd > 0)
					{
						bounds[1] = (trimEnd = start + span - padEnd);
					}
					workRange.InvokeMethod(ManifestStrings.ResolveString(-42300832), bounds);
				}
				if (FindBoundary(Entries, ref boundaryIndex, trimStart, trimEnd) >= 0)
				{
					trimmed = false;
					count = int.MaxValue;
				}
				range = workRange;
			}
			if (!ReferenceEquals(range, workRange))
			{
				if (FindBoundary(Entries, ref boundaryIndex, start, end) >= 0)
				{
					count = int.MaxValue;
				}
				else
				{
					bounds[1] = end;
					workRange.InvokeMethod(ManifestStrings.ResolveString(-42300832), bounds);
				}
			}
			bounds = null;
		}
		else if (span <= 0 || FindBoundary(Entries, ref boundaryIndex, start, end) >= 0)
		{
			count = int.MaxValue;
		}
		if (count <= 0 && matches == null)
		{
			matches = range.GetChild(ManifestStrings.ResolveString(-42300813));
			count = matches.GetCount();
		}
		bool labelRejected = false;
		if (singleMatch && count == 1)
		{
			ComObjectWrapper item = matches.ItemAt(1);
			try
			{
				label = ReadText(item);
			}
			finally
			{
				item?.Dispose();
			}
			if (ReferenceSlot.IsReference(label))
			{
				label = null;
				labelRejected = true;
				count = int.MaxValue;
			}
		}
		ReferenceSlot found = null;
		if (count > (singleMatch ? 1 : 0))
		{
			int scanStart = start;
			int scanEnd = end;
			if (start < end)
			{
				if (workRange == null)
				{
					workRange = range.GetChild(ManifestStrings.ResolveString(-42300912));
				}
				if (!singleMatch || labelRejected)
				{
					bounds = ScanForRange(workRange, ref start, end, span, !singleMatch, 0, 1, out scanStart, out scanEnd, null, Factory, Entries, boundaryIndex, field, out found);
					found = null;
				}
				if (bounds == null || scanStart < start)
				{
					if (bounds != null)
					{
						scanEnd = start;
					}
					else if (scanStart >= scanEnd)
					{
						return null;
					}
					object[] previousBounds = bounds;
					string[] labels = new string[1];
					bounds = ScanForRange(workRange, ref scanStart, scanEnd, span, !singleMatch, 1, -1, out _, out _, labels, Factory, Entries, boundaryIndex, field, out found);
					if (bounds == null)
					{
						if (previousBounds == null)
						{
							return null;
						}
						bounds = previousBounds;
						workRange.InvokeMethod(ManifestStrings.ResolveString(-42300832), bounds);
					}
					label = labels[0];
				}
			}
			if (bounds != null)
			{
				range = workRange;
				trimmed = false;
			}
		}
		if (!trimmed && bounds == null)
		{
			if (!FindTextBounds(range, ref padStart, ref padEnd))
			{
				return null;
			}
			if (padStart > 0 || padEnd > 0)
			{
				if (workRange == null)
				{
					workRange = range.GetChild(ManifestStrings.ResolveString(-42300912));
				}
				start = (int)range.GetProperty(ManifestStrings.ResolveString(-42010681));
				end = (int)range.GetProperty(ManifestStrings.ResolveString(-42063711));
				bounds = new object[] { start + padStart, end - padEnd };
				workRange.InvokeMethod(ManifestStrings.ResolveString(-42300832), bounds);
				range = workRange;
			}
		}
		if (found == null)
		{
			return Factory.CreateNext();
		}
		label = null;
		return found;
	}

	/// <summary>Scans from beginIndex toward endIndex, growing each window by bisection up to the step; returns the
	/// bounds of the first window whose link count satisfies maxCount/exactCount and which has text, or null.</summary>
	private static object[] ScanForRange(ComObjectWrapper target, ref int beginIndex, int endIndex, int stepMax, bool exactCount, int maxCount, int failLimit, out int firstFailure, out int lastFailure, string[] labels, IdSequenceList factory, SortedRangeList entries, int boundaryIndex, ReferenceSlot.ReferenceField field, out ReferenceSlot reference)
	{
		firstFailure = endIndex;
		lastFailure = endIndex;
		reference = null;
		int count;
		int index;
		int next;
		int position;
		object[] bounds = new object[2];
		for (position = beginIndex; position < endIndex; position = next)
		{
			int boundary;
			ComObjectWrapper bestItems = null;
			int bestCount = 0;
			int goodCount = 0;
			bool blocked = false;
			int limit = ((endIndex - beginIndex <= stepMax) ? endIndex : Math.Max(position + 1, beginIndex + stepMax));
			next = position + 1;
			int attempt = next;
			bounds[0] = position;
			while (true)
			{
				bounds[1] = attempt;
				target.InvokeMethod(ManifestStrings.ResolveString(-42300832), bounds);
				boundary = FindBoundary(entries, ref boundaryIndex, position, attempt);
				bool passes = boundary < 0;
				count = 0;
				if (passes)
				{
					ComObjectWrapper candidate = target.GetChild(ManifestStrings.ResolveString(-42300813));
					count = candidate.GetCount();
					if (count <= maxCount && count > bestCount)
					{
						bestCount = count;
						bestItems = candidate;
					}
					else
					{
						candidate.Dispose();
					}
				}
				if (passes && count <= maxCount && (!exactCount || count == maxCount))
				{
					goodCount = count;
					next = attempt;
					if (attempt >= limit)
					{
						break;
					}
					if (attempt <= position + 1)
					{
						attempt = limit;
						continue;
					}
					if (attempt + 1 >= limit)
					{
						break;
					}
					attempt = (attempt + limit) / 2;
					continue;
				}
				if (attempt <= position + 1)
				{
					if (boundary >= 0)
					{
						if (boundary > 0 && next < boundary)
						{
							next = Math.Min(endIndex, boundary);
						}
						blocked = true;
						break;
					}
					if (count > failLimit || (exactCount && count != failLimit))
					{
						break;
					}
					lastFailure = position;
					if (firstFailure < endIndex)
					{
						break;
					}
					firstFailure = position;
					break;
				}
				if (attempt <= next + 1)
				{
					bounds[1] = next;
					target.InvokeMethod(ManifestStrings.ResolveString(-42300832), bounds);
					count = goodCount;
					break;
				}
				attempt = (attempt + next) / 2;
			}
			if (!blocked)
			{
				int padStart = 0;
				int padEnd = 0;
				if (count <= maxCount && (!exactCount || count == maxCount) && FindTextBounds(target, ref padStart, ref padEnd))
				{
					index = bestCount;
					if (labels != null)
					{
						for (index = 0; index < bestCount; index++)
						{
							ComObjectWrapper item = bestItems.ItemAt(index + 1);
							try
							{
								labels[index] = ReadText(item);
							}
							finally
							{
								item?.Dispose();
							}
							if (!ReferenceSlot.IsReference(labels[index]))
							{
								continue;
							}
							bool accepted = false;
							if (reference == null)
							{
								accepted = true;
								reference = factory[ReferenceSlot.ParseReferenceIndex(labels[index])];
								if (reference.HasField(field))
								{
									reference = null;
									accepted = false;
								}
							}
							if (!accepted)
							{
								// only the first reference is taken, and only if its slot lacks the field
								Array.Clear(labels, 0, index + 1);
								break;
							}
						}
					}
					if (index >= bestCount)
					{
						bestItems?.Dispose();
						if (padStart > 0 || padEnd > 0)
						{
							if (padStart > 0)
							{
								bounds[0] = (int)bounds[0] + padStart;
							}
							if (padEnd > 0)
							{
								bounds[1] = (int)bounds[1] - padEnd;
							}
							target.InvokeMethod(ManifestStrings.ResolveString(-42300832), bounds);
						}
						beginIndex = position;
						break;
					}
				}
			}
			bestItems?.Dispose();
		}
		if (position >= endIndex)
		{
			return null;
		}
		return bounds;
	}

	/// <summary>-1 when no kept range overlaps begin..end, 0 when one starts inside the window, else that range's end;
	/// searchIndex only moves forward.</summary>
	private static int FindBoundary(SortedRangeList collection, ref int searchIndex, int attemptBegin, int attemptEnd)
	{
		if (collection == null || attemptBegin >= attemptEnd)
		{
			return -1;
		}
		collection.EnsureSorted();
		while (searchIndex < collection.Items.Count)
		{
			ComObjectWrapper current = collection.Items[searchIndex];
			int rangeEnd = (int)current.GetProperty(ManifestStrings.ResolveString(-42063711));
			if (rangeEnd > attemptBegin)
			{
				int rangeBegin = (int)current.GetProperty(ManifestStrings.ResolveString(-42010681));
				if (rangeBegin < rangeEnd)
				{
					if (rangeBegin >= attemptEnd)
					{
						break;
					}
					if (rangeBegin > attemptBegin)
					{
						return 0;
					}
					return rangeEnd;
				}
			}
			searchIndex++;
		}
		return -1;
	}

	/// <summary>start: leading spaces, end: trailing line breaks, counted from the text's ends; false when the text is
	/// null or only whitespace.</summary>
	private static bool FindTextBounds(ComObjectWrapper collection, ref int start, ref int end)
	{
		string text = (string)collection.GetProperty(ManifestStrings.ResolveString(-42022451));
		if (text == null)
		{
			return false;
		}
		int offset = 0;
		try
		{
			using (ComObjectWrapper window = collection.GetChild(WindowChild))
			{
				offset = (int)window.GetProperty(WindowCount);
			}
			offset = ((offset >= text.Length) ? 0 : (text.Length - offset));
		}
		catch
		{
		}
		bool padStart = false;
		for (; offset < text.Length; offset++)
		{
			char c = text[offset];
			if (c == ' ' || c == '\u3000')
			{
				if (!padStart)
				{
					padStart = true;
					start = offset;
				}
				continue;
			}
			if (c == '\r' || c == '\n' || c == '\a')
			{
				continue;
			}
			if (!padStart)
			{
				start = offset;
			}
			end = text.Length - 1 - offset;
			int i = text.Length;
			while (--i > offset)
			{
				c = text[i];
				if (c != '\r' && c != '\n' && c != '\a')
				{
					end = text.Length - 1 - i;
					break;
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>A link's address, with its sub-address appended after a separator; null on any failure.</summary>
	public static string ReadText(ComObjectWrapper link)
	{
		try
		{
			string address = (string)link.GetProperty(ManifestStrings.ResolveString(-42300847));
			if (address == null)
			{
				return null;
			}
			string subAddress = (string)link.GetProperty(ManifestStrings.ResolveString(-42300765));
			if (!string.IsNullOrEmpty(subAddress))
			{
				address = address + AddressSeparator + subAddress;
			}
			return address;
		}
		catch (Exception)
		{
			return null;
		}
	}

	/// <summary>The ranges of one story group, in the order they are found (a second list starts as a copy of the
	/// first); sorted by start on first use.</summary>
	internal sealed class SortedRangeList
	{
		public readonly List<ComObjectWrapper> Items = new List<ComObjectWrapper>();

		private bool sorted;

		public void EnsureSorted()
		{
			if (sorted)
			{
				return;
			}
			sorted = true;
			if (Items.Count > 1)
			{
				Items.Sort(Compare);
			}
		}

		private static int Compare(ComObjectWrapper first, ComObjectWrapper second)
		{
			if (first == null)
			{
				return (second != null) ? (-1) : 0;
			}
			if (second == null)
			{
				return 1;
			}
			int firstStart = (int)first.GetProperty(ManifestStrings.ResolveString(-42010681));
			int secondStart = (int)second.GetProperty(ManifestStrings.ResolveString(-42010681));
			return firstStart.CompareTo(secondStart);
		}
	}
}
