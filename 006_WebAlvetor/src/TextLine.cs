/*
 * Groups text blocks into one line: a line starts with a single block, and TryAppend admits each
 * further block only if it matches the line's words in font, size, rotation and horizontal
 * alignment. The bottom-edge gap between the first two words is kept in LastGap, which later joins
 * must stay proportionally close to and which GetIndentText reports. The other getters read the
 * first word or vote over all words, and Serialize joins the votes into one specification string.
 */
using System;
using System.Collections.Generic;
using System.Text;

sealed class TextLine
{

	public int RunIndex;
	/// <summary>
	/// Set only when the second word joins; zero before that, so a one-word line gives an empty
	/// indent text.
	/// </summary>
	public double LastGap;
	public Cluster Page;
	public List<TextBlock> Words = new List<TextBlock>();
	public bool IsOpen = true;

	private TextLine() { }

	public TextLine(TextBlock chunk)
	{
		this.Words.Add(chunk);
	}

// Add a chunk to the end of the line.
	public bool TryAppend(TextBlock chunk, TextBlock next, double tolerance)
	{

		if (chunk != null && chunk.Encoding != null) return false;

		if (this.Words.Count == 1)
		{

			// CanJoin takes the candidate first, so inside it 'next' is the word already in the
			// line.
			if (CanJoin(chunk, this.Words[0], tolerance) == false) return false;

			// Make sure we aren't adding in a big space.
			double kern = Gap(this.Words[0], chunk);
			if (next != null)
			{
				// If the following block would also join the candidate at a clearly smaller gap,
				// the candidate is refused so it can pair with that block; e.g. kern 20, nkern 10,
				// tolerance 0.2 gives |1 - 2| = 1, not close.
				if (CanJoin(next, chunk, tolerance) == true)
				{
					double nkern = Gap(chunk, next);
					if (nkern < kern && RatioClose(kern, nkern, tolerance) == false) return false;
				}
			}

			if (kern > ListMarkers.MaxHeadingLevel * chunk.FontSize) return false;

			this.LastGap = kern;

		}
		else
		{
			// Later words are compared only with the last word; CanJoin also checks their gap
			// against LastGap.
			if (CanJoin(chunk, this.Words[this.Words.Count - 1], tolerance) == false) return false;
		}

		this.Words.Add(chunk);
		return true;
	}

	/// <summary>
	/// This getter and GetFontSize, GetBaseline, GetWeight, GetRepeatCount, GetRotation,
	/// GetFontInfo and GetColorInfo read the first word only, returning None, 0 or null for an
	/// empty line.
	/// </summary>
	public ListMarkers.ListMarker GetStyle()
	{
		if (this.Words.Count <= 0) return ListMarkers.ListMarker.None;
		return this.Words[0].Marker;
	}

	public int GetFontSize()
	{
		if (this.Words.Count <= 0) return 0;
		return this.Words[0].Position;
	}

	public int GetBaseline()
	{
		if (this.Words.Count <= 0) return 0;
		return this.Words[0].Baseline;
	}

	public int GetWeight()
	{
		if (this.Words.Count <= 0) return 0;
		return this.Words[0].Extent;
	}

	public int GetRepeatCount()
	{
		if (this.Words.Count <= 0) return 0;
		return this.Words[0].Level;
	}

	public bool HasRepeatedWord()
	{
		foreach (TextBlock chunk in this.Words) if (chunk.Level > 1) return true;
		return false;
	}

	public int GetRepeatedIndex()
	{
		// PageIndex of the first word whose Level exceeds 1, or -1 when none does.
		foreach (TextBlock chunk in this.Words) if (chunk.Level > 1) return chunk.PageIndex;
		return -1;
	}

	public int GetRotation()
	{
		if (this.Words.Count <= 0) return 0;
		return this.Words[0].Rotation;
	}

	public string GetPageName()
	{
		if (this.Page == null) return null;
		return this.Page.Role;
	}

	public PixMap GetFontInfo()
	{
		if (this.Words.Count <= 0) return null;
		return this.Words[0].Source;
	}

	public Annotation2 GetColorInfo()
	{
		if (this.Words.Count <= 0) return null;
		return this.Words[0].Template;
	}

	public int GetTotalLength()
	{
		int result = 0;
		foreach (TextBlock chunk in this.Words)
		{
			result += chunk.Text.Length;
		}
		return result;
	}

	public XRect2 GetBounds()
	{
		XRect2 result = new XRect2();
		foreach (TextBlock chunk in this.Words) result.Enclose(chunk.Box);
		return result;
	}

	public string GetText()
	{
		StringBuilder result = new StringBuilder();
		foreach (TextBlock chunk in this.Words) result.AppendLine(chunk.Text);
		return result.ToString();
	}


	public string GetMostCommonValue()
	{

		Dictionary<string, int> countfont = new Dictionary<string, int>();
		foreach (TextBlock chunk in this.Words)
		{
			// Blank family names get no vote; if all are blank the result is an empty string.
			if (!string.IsNullOrWhiteSpace(chunk.FontFamily))
			{
				int count = 0;
				countfont.TryGetValue(chunk.FontFamily, out count);
				countfont[chunk.FontFamily] = count + 1;
			}
		}

		// "Vote" for the most popular one.
		int votes = -1;
		string result = string.Empty;
		{
			foreach (KeyValuePair<string, int> pair in countfont)
			{
				// Strictly greater, so on a tie the key enumerated first wins.
				if (pair.Value > votes)
				{
					result = pair.Key;
					votes = pair.Value;
				}
			}

			return result;
		}
	}

	public bool IsMostlyUpright()
	{
		// Counts IsItalic; true only when italic words strictly outnumber the rest, so a tie or an
		// empty line gives false.
		int not = 0;
		int bold = 0;
		foreach (TextBlock chunk in this.Words)
		{
			if (chunk.IsItalic)
			{
				bold++;
			}
			else
			{
				not++;
			}
		}

		return bold > not;
	}

	public bool IsMostlyBold()
	{
		int not = 0;
		int italic = 0;
		foreach (TextBlock chunk in this.Words)
		{
			if (chunk.IsFixedPitch)
			{
				italic++;
			}
			else
			{
				not++;
			}
		}

		return italic > not;
	}

	public int GetMostCommonCode()
	{
		SortedDictionary<int, int> countweight = new SortedDictionary<int, int>();
		foreach (TextBlock chunk in this.Words)
		{
			int count = 0;
			countweight.TryGetValue(chunk.Weight, out count);
			countweight[chunk.Weight] = count + 1;
		}

		// "Vote" for the most popular one.
		int votes = -1;
		// 400 comes back only for an empty line; the sorted keys make a tie go to the lowest
		// weight.
		int result = 400;
		foreach (KeyValuePair<int, int> pair in countweight)
		{
			if (pair.Value > votes)
			{
				result = pair.Key;
				votes = pair.Value;
			}
		}

		return result;
	}

	public double GetMostCommonSize()
	{
		// Sizes are counted by exact equality, so 11.99 and 12.0 are separate votes; zero for an
		// empty line.
		Dictionary<double, int> counthsize = new Dictionary<double, int>();
		foreach (TextBlock chunk in this.Words)
		{
			int count = 0;
			counthsize.TryGetValue(chunk.FontSize, out count);
			counthsize[chunk.FontSize] = count + 1;
		}

		// "Vote" for the most popular one.
		int votes = -1;
		double result = 0;
		foreach (KeyValuePair<double, int> pair in counthsize)
		{
			if (pair.Value > votes)
			{
				result = pair.Key;
				votes = pair.Value;
			}
		}

		return result;
	}

	public string GetMostCommonName()
	{
		Dictionary<string, int> countecolor = new Dictionary<string, int>();
		foreach (TextBlock chunk in this.Words)
		{
			int count = 0;
			countecolor.TryGetValue(chunk.ColorSpace, out count);
			countecolor[chunk.ColorSpace] = count + 1;
		}

		// "Vote" for the most popular one.
		int votes = -1;
		string result = string.Empty;
		foreach (KeyValuePair<string, int> pair in countecolor)
		{
			if (pair.Value > votes)
			{
				result = pair.Key;
				votes = pair.Value;
			}
		}

		return result;
	}

// Generate a font specification string.
	public string Serialize()
	{
		// Otherwise appends size, family, the two majority flags, weight and colour-space name, in
		// that order.
		if (this.Words.Count == 0) return string.Empty;

		StringBuilder result = new StringBuilder();
		ListMarkers.AppendLength(result, GetMostCommonSize());
		ListMarkers.AppendNonBlank(result, GetMostCommonValue());
		ListMarkers.AppendDecorations(result, IsMostlyUpright(), IsMostlyBold(), false);
		ListMarkers.AppendWidth(result, GetMostCommonCode(), false);
		ListMarkers.AppendPrefixedValue(result, GetMostCommonName(), false);

		return result.ToString();
	}

	public string GetIndentText()
	{
		if (this.Words.Count == 0) return string.Empty;

		StringBuilder result = new StringBuilder();
		// Math.Round rounds halves to even, so a gap of 2.5 gives 2; a zero or negative rounded
		// gap appends nothing.
		int kern = (int)Math.Round(this.LastGap);

		if (kern > 0)
		{
			result.Append(ManifestStrings.ResolveString(-42392712));
			result.Append(kern.ToString());
			result.Append(ManifestStrings.ResolveString(-42391067));
		}

		return result.ToString();
	}

	private bool CanJoin(TextBlock chunk, TextBlock next, double tolerance)
	{

		// chunk is the candidate and next the existing word; Position, family, size within
		// BaselineRatio, horizontal overlap and rotation must all match before the style and
		// alignment tests.
		if (next.Position != chunk.Position) return false;
		if (next.FontFamily != chunk.FontFamily) return false;
		if (!NearlyEqual(next.FontSize, chunk.FontSize, ListMarkers.BaselineRatio)) return false;
		if (ListMarkers.AutoWrapEnabled && chunk.Transform.Bottom > next.Transform.Bottom) return false;
		// From the third word on, the new gap must be close to LastGap: LastGap 10, gap 12,
		// tolerance 0.25 gives |1 - 1.2| = 0.2, accepted.
		if (this.Words.Count > 1 && !RatioClose(next.Transform.Bottom - chunk.Transform.Bottom, this.LastGap, tolerance)) return false;
		if (Overlap(next, chunk) < 0) return false;
		if (next.Rotation != chunk.Rotation) return false;
		// If Level differs, or Level is above 1 and the existing Height is not one below the
		// candidate's, only italic, fixed-pitch, weight and colour-space matching decide, and the
		// alignment tests are skipped.
		if (next.Level != chunk.Level || (next.Level > 1 && next.Height + 1 != chunk.Height)) return next.IsItalic == chunk.IsItalic && next.IsFixedPitch == chunk.IsFixedPitch && next.Weight == chunk.Weight && next.ColorSpace == chunk.ColorSpace;

		// Test for alignment consistency.
		if (this.GetStyle() != ListMarkers.ListMarker.None && chunk.Marker != ListMarkers.ListMarker.None) return false;

		// For the second word any shared alignment is enough; after that the pair must share the
		// alignment GetAlignment reports for the line so far.
		if (this.Words.Count == 1)
		{
			if (GetAlignments(next, chunk).Count == 0) return false;
		}
		else
		{
			ListMarkers.TextAlign preferred = this.GetAlignment(false);
			if (!(GetAlignments(next, chunk).Contains(preferred))) return false;
		}
		return true;
	}

	private static double Overlap(TextBlock x, TextBlock y)
	{
		return Overlap(x.Transform, y.Transform);
	}

	private static double Overlap(XRect2 x, XRect2 y)
	{
		// Span of the x extent of the shorter element.
		double sum_minwidth = Math.Min(x.Width, y.Width);

		double nx_xmax_nextxmin = Math.Max(x.Left, y.Left);

		// Overlap as a fraction of the narrower width: spans 0 to 10 and 5 to 20 give (10 - 5) /
		// 10 = 0.5; disjoint spans give a negative value.
		return (Math.Min(x.Right, y.Right) - nx_xmax_nextxmin) / sum_minwidth;
	}

	private static bool RatioClose(double val1, double val2, double tolerance)
	{
		// A zero only matches an exact zero, which also avoids dividing by zero.
		if (val1 == 0 || val2 == 0) return val1 == val2;
		return (Math.Abs(1.0 - (val1 / val2)) < tolerance);

	}

	private static bool NearlyEqual(double val1, double val2, double tolerance)
	{
		return (Math.Abs(val1 - val2) < tolerance);
	}

	private static double Gap(TextBlock x, TextBlock y)
	{
		return x.Transform.Bottom - y.Transform.Bottom;
	}
	public ListMarkers.TextAlign GetAlignment(bool allowJustify)
	{

		// Rotation % 90 == 0 includes zero, so unrotated lines go through RotateBox too.
		XRect2 blob = GetRotation() % 90 == 0 ? ListMarkers.RotateBox(GetBounds(), GetRotation()) : GetBounds();

		// Determine horizontal alignment from gross position of kerning/positioning elements.
		bool leftAligned = true;
		bool rightAligned = true;
		bool centerAligned = true;
		double tolerance;
		bool lastAligned = false;
		// Only words before the last are tested; each must stay within DefaultLineSpacing times
		// its own font size of the bounds' edge or centre to keep that flag.
		for (int index = 0; index < Words.Count - 1; index++)
		{
			TextBlock chunk = Words[index];
			tolerance = ListMarkers.DefaultLineSpacing * chunk.FontSize;

			double dl = Math.Abs((chunk.Transform.Left - blob.Left));
			double dr = Math.Abs((chunk.Transform.Right - blob.Right));
			double cx = chunk.Transform.Left + chunk.Transform.Width / 2.0;
			double centerX = blob.Left + blob.Width / 2.0;
			double dc = Math.Abs((cx - centerX));

			leftAligned = leftAligned && (dl < tolerance);
			rightAligned = rightAligned && (dr < tolerance);
			centerAligned = centerAligned && (dc < tolerance);

			// True only if both edges still hold at the final tested word, which is what allows
			// Justify.
			lastAligned = (index == (Words.Count - 2) && leftAligned && rightAligned);
		}

		if (lastAligned && allowJustify && Words.Count > 1) return ListMarkers.TextAlign.Justify;

		// With one word the loop never runs and every flag stays true, so the result is Left when
		// AutoFitEnabled and Right otherwise.
		if (ListMarkers.AutoFitEnabled)
		{
			if (leftAligned) return ListMarkers.TextAlign.Left;
			if (rightAligned) return ListMarkers.TextAlign.Right;
		}
		else
		{
			if (rightAligned) return ListMarkers.TextAlign.Right;
			if (leftAligned) return ListMarkers.TextAlign.Left;
		}

		if (centerAligned) return ListMarkers.TextAlign.Center;
		return ListMarkers.TextAlign.Left;
	}

	private static HashSet<ListMarkers.TextAlign> GetAlignments(TextBlock x, TextBlock y)
	{
		HashSet<ListMarkers.TextAlign> result = new HashSet<ListMarkers.TextAlign>();

		// Determine horizontal alignment from gross position of kerning/positioning elements.
		double tolerance = ListMarkers.DefaultLineSpacing * x.FontSize;

		double dleftdelta = Math.Abs((x.Transform.Left - y.Transform.Left));
		double drightdelta = Math.Abs((x.Transform.Right - y.Transform.Right));

		double xcenter = x.Transform.Left + x.Transform.Width / 2.0;
		double ycenter = y.Transform.Left + y.Transform.Width / 2.0;
		double dcenterdelta = Math.Abs((xcenter - ycenter));

		bool leftAligned = dleftdelta < tolerance;
		bool rightAligned = drightdelta < tolerance;
		bool centerAligned = dcenterdelta < tolerance;

		if (leftAligned) result.Add(ListMarkers.TextAlign.Left);
		if (rightAligned) result.Add(ListMarkers.TextAlign.Right);
		if (centerAligned) result.Add(ListMarkers.TextAlign.Center);

		return result;
	}


}
