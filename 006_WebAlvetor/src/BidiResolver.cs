/*
 * Reorders text for display by giving each code point a left-to-right or right-to-left level, then
 * writing runs of equal level to an output builder and reversing the right-to-left runs. Classify
 * looks up a class for each code point through NativeHandle5.CreateFromIndex, and ResolveWeakTypes
 * rewrites the weak and separator classes. ResolveSegment maps each class to a level and flushes
 * the open run whenever the level changes. If a call ends with a run open at a non-default level,
 * that run goes onto a stack, and the next Flush writes it after the run being flushed, so runs
 * from several calls come out newest first. The class of each call's last code point carries into
 * the next call as its context.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class BidiResolver
{
	public enum TextDirection
	{
		LeftToRight = 0,
		RightToLeft = 1,
		Mixed = 2
	}

	public enum EmbeddingLevel
	{
		LeftToRight = 0,
		RightToLeft = 1
	}

	private TextDirection direction;

	private EmbeddingLevel defaultLevel;

	private EmbeddingLevel currentLevel;

	private StringBuilder output;

	/// <summary>
	/// When not null, each ResolveSegment call adds one entry. Flush overwrites the newest entry
	/// with the output position where the run it writes starts, or for a reversed run where that
	/// run's first original character ends up.
	/// </summary>
	public List<int> IndexMap;

	/// <summary>
	/// Holds one class per code point plus a context entry at index 0, so classes[i + 1] pairs with
	/// chars[i].
	/// </summary>
	private List<CharClass> classes = new List<CharClass>();

	private List<char> chars = new List<char>();

	private StringBuilder segment = new StringBuilder();

	/// <summary>
	/// Runs left open at a non-default level, each paired with the IndexMap entry to fill when
	/// Flush writes it. Flush pops them last-in, first-out.
	/// </summary>
	private Stack<Tuple<StringBuilder, int>> pendingSegments = new Stack<Tuple<StringBuilder, int>>();

	private BidiResolver()
	{
	}

	public BidiResolver(TextDirection textDirection, EmbeddingLevel level)
	{
		SetDirection(textDirection);
		SetDefaultLevel(level);
		SetCurrentLevel(level);
	}

	public TextDirection GetDirection()
	{
		return direction;
	}

	public void SetDirection(TextDirection value)
	{
		direction = value;
	}

	public EmbeddingLevel GetDefaultLevel()
	{
		return defaultLevel;
	}

	public void SetDefaultLevel(EmbeddingLevel value)
	{
		defaultLevel = value;
	}

	public EmbeddingLevel GetCurrentLevel()
	{
		return currentLevel;
	}

	public void SetCurrentLevel(EmbeddingLevel value)
	{
		currentLevel = value;
	}

	public StringBuilder GetOutput()
	{
		return output;
	}

	public void SetOutput(StringBuilder value)
	{
		output = value;
	}

	public string Resolve(string text)
	{
		// Output is replaced on every call, but the current level and the context class left by an
		// earlier call carry over.
		SetOutput(new StringBuilder());
		ResolveSegment(text);
		Flush();
		return GetOutput().ToString();
	}

	public void ResolveSegment(string text)
	{
		if (IndexMap != null)
		{
			// Placeholder entry for this call, filled later by Flush either now or when a parked
			// run is written.
			IndexMap.Add(-1);
		}
		Classify(text);
		ResolveWeakTypes();
		for (int i = 0; i < chars.Count; i++)
		{
			EmbeddingLevel level = GetCurrentLevel();
			// The index is offset by one because classes[0] is the context entry. Neutrals follow
			// the default level, and FirstStrongIsolate and PopDirectionalIsolate keep the current
			// level.
			switch (classes[i + 1])
			{
			case CharClass.LeftToRight:
				level = EmbeddingLevel.LeftToRight;
				break;
			case CharClass.RightToLeft:
			case CharClass.ArabicLetter:
				level = EmbeddingLevel.RightToLeft;
				break;
			case CharClass.EuropeanNumber:
			case CharClass.EuropeanSeparator:
			case CharClass.EuropeanTerminator:
			case CharClass.ArabicNumber:
			case CharClass.CommonSeparator:
			case CharClass.NonSpacingMark:
			case CharClass.BoundaryNeutral:
				level = EmbeddingLevel.LeftToRight;
				break;
			case CharClass.ParagraphSeparator:
			case CharClass.SegmentSeparator:
			case CharClass.WhiteSpace:
			case CharClass.OtherNeutral:
				level = GetDefaultLevel();
				break;
			case CharClass.LeftToRightEmbedding:
				level = EmbeddingLevel.LeftToRight;
				break;
			case CharClass.LeftToRightOverride:
				level = EmbeddingLevel.LeftToRight;
				break;
			case CharClass.RightToLeftEmbedding:
				level = EmbeddingLevel.RightToLeft;
				break;
			case CharClass.RightToLeftOverride:
				level = EmbeddingLevel.RightToLeft;
				break;
			case CharClass.LeftToRightIsolate:
				level = EmbeddingLevel.LeftToRight;
				break;
			case CharClass.RightToLeftIsolate:
				level = EmbeddingLevel.RightToLeft;
				break;
			case CharClass.FirstStrongIsolate:
			case CharClass.PopDirectionalIsolate:
				break;
			}
			// The open run is flushed before the new level is set, because Flush reads the current
			// level to decide whether to reverse the run.
			if (level != GetCurrentLevel())
			{
				Flush();
				SetCurrentLevel(level);
			}
			segment.Append(chars[i]);
		}
		if (segment.Length > 0)
		{
			// At the default level the run is written now. Otherwise it is parked, and a later
			// Flush writes it.
			if (GetCurrentLevel() == GetDefaultLevel())
			{
				Flush();
				return;
			}
			int item = ((IndexMap != null) ? (IndexMap.Count - 1) : (-1));
			pendingSegments.Push(new Tuple<StringBuilder, int>(segment, item));
			segment = new StringBuilder();
		}
	}

	private void Classify(string text)
	{
		// The context entry is the previous call's last class, or on the first call a strong class
		// matching the default level.
		CharClass item = (classes.Count <= 0) ? ((GetDefaultLevel() != EmbeddingLevel.LeftToRight) ? CharClass.RightToLeft : CharClass.LeftToRight) : classes[classes.Count - 1];
		classes.Clear();
		classes.Add(item);
		chars.Clear();
		for (int i = 0; i < text.Length; i++)
		{
			bool flag = char.IsSurrogatePair(text, i);
			// ConvertToUtf32 combines a surrogate pair into one code point, so a pair yields one
			// class and one char entry, and the loop skips the pair's second half.
			CharClass item2 = NativeHandle5.CreateFromIndex((uint)char.ConvertToUtf32(text, i));
			classes.Add(item2);
			chars.Add(flag ? text[i + 1] : text[i]);
			if (flag)
			{
				i++;
			}
		}
	}

	private void ResolveWeakTypes()
	{
		// For right-to-left direction the list is flipped while the context entry stays at index
		// 0, e.g. [S,a,b,c] becomes [S,c,b,a], so the passes below run over the code points in
		// reverse order. The same steps at the end restore [S,a,b,c].
		if (GetDirection() == TextDirection.RightToLeft)
		{
			classes.Add(classes[0]);
			classes.RemoveAt(0);
			classes.Reverse();
		}
		for (int i = 1; i < classes.Count - 1; i++)
		{
			// A nonspacing mark copies the class before it, or becomes OtherNeutral when the next
			// class lies in the enum range LeftToRightIsolate..PopDirectionalIsolate. The loop
			// stops before the last entry, so a trailing mark stays unchanged.
			if (classes[i] == CharClass.NonSpacingMark)
			{
				CharClass b = classes[i + 1];
				if (b >= CharClass.LeftToRightIsolate && b <= CharClass.PopDirectionalIsolate)
				{
					classes[i] = CharClass.OtherNeutral;
				}
				else
				{
					classes[i] = classes[i - 1];
				}
			}
		}
		for (int j = 1; j < classes.Count; j++)
		{
			if (classes[j] != CharClass.EuropeanNumber)
			{
				continue;
			}
			// Searches back to the nearest strong class, including the context entry, and a
			// European number found after ArabicLetter becomes ArabicNumber. Setting num to -1
			// ends the search.
			for (int num = j - 1; num >= 0; num--)
			{
				CharClass item = classes[num];
				if (item == CharClass.LeftToRight || item == CharClass.RightToLeft)
				{
					num = -1;
				}
				else if (item == CharClass.ArabicLetter)
				{
					classes[j] = CharClass.ArabicNumber;
					num = -1;
				}
			}
		}
		for (int k = 1; k < classes.Count; k++)
		{
			if (classes[k] == CharClass.ArabicLetter)
			{
				classes[k] = CharClass.RightToLeft;
			}
		}
		// A single separator between two numbers of the same kind joins them, e.g. EN CS EN
		// becomes EN EN EN, while EN ES AN stays as it is.
		for (int l = 1; l < classes.Count - 1; l++)
		{
			if (classes[l] == CharClass.EuropeanSeparator && classes[l - 1] == CharClass.EuropeanNumber && classes[l + 1] == CharClass.EuropeanNumber)
			{
				classes[l] = CharClass.EuropeanNumber;
			}
			if (classes[l] == CharClass.CommonSeparator)
			{
				if (classes[l - 1] == CharClass.EuropeanNumber && classes[l + 1] == CharClass.EuropeanNumber)
				{
					classes[l] = CharClass.EuropeanNumber;
				}
				else if (classes[l - 1] == CharClass.ArabicNumber && classes[l + 1] == CharClass.ArabicNumber)
				{
					classes[l] = CharClass.ArabicNumber;
				}
			}
		}
		for (int m = 1; m < classes.Count; m++)
		{
			// Only direct neighbours count, and the left one has already been updated. So EN ET ET
			// becomes all EN, while in ET ET EN only the second ET changes.
			if (classes[m] == CharClass.EuropeanTerminator)
			{
				if (classes[m - 1] == CharClass.EuropeanNumber)
				{
					classes[m] = CharClass.EuropeanNumber;
				}
				else if (m + 1 < classes.Count && classes[m + 1] == CharClass.EuropeanNumber)
				{
					classes[m] = CharClass.EuropeanNumber;
				}
			}
		}
		// Separators and terminators that were not absorbed into a number become OtherNeutral.
		for (int n = 1; n < classes.Count; n++)
		{
			CharClass b2 = classes[n];
			switch (b2)
			{
			case CharClass.EuropeanSeparator:
			case CharClass.EuropeanTerminator:
			case CharClass.CommonSeparator:
			case CharClass.ParagraphSeparator:
			case CharClass.SegmentSeparator:
				classes[n] = CharClass.OtherNeutral;
				break;
			}
		}
		// Each European number takes the nearest earlier L or R, with ArabicLetter already turned
		// into R. If no strong class is found, it stays EuropeanNumber.
		for (int num2 = 1; num2 < classes.Count; num2++)
		{
			if (classes[num2] != CharClass.EuropeanNumber)
			{
				continue;
			}
			for (int num3 = num2 - 1; num3 >= 0; num3--)
			{
				CharClass item2 = classes[num3];
				switch (item2)
				{
				case CharClass.LeftToRight:
					classes[num2] = CharClass.LeftToRight;
					num3 = -1;
					break;
				case CharClass.RightToLeft:
					classes[num2] = CharClass.RightToLeft;
					num3 = -1;
					break;
				}
			}
		}
		if (GetDirection() == TextDirection.RightToLeft)
		{
			classes.Add(classes[0]);
			classes.RemoveAt(0);
			classes.Reverse();
		}
	}

	/// <summary>
	/// Writes the open run first, then every pending run newest first, reversing each one when the
	/// current level is right-to-left. With 10 characters already written, a reversed "abc" records
	/// 10 + 3 - 1 = 12. An empty right-to-left run records the output length minus one.
	/// </summary>
	public void Flush()
	{
		int num = GetOutput().Length;
		if (GetCurrentLevel() != EmbeddingLevel.LeftToRight)
		{
			ReverseInPlace(segment);
			num += segment.Length - 1;
		}
		GetOutput().Append(segment);
		segment.Clear();
		if (IndexMap != null)
		{
			IndexMap[IndexMap.Count - 1] = num;
		}
		while (pendingSegments.Count > 0)
		{
			Tuple<StringBuilder, int> tuple = pendingSegments.Pop();
			int num2 = GetOutput().Length;
			if (GetCurrentLevel() != EmbeddingLevel.LeftToRight)
			{
				ReverseInPlace(tuple.Item1);
				num2 += tuple.Item1.Length - 1;
			}
			GetOutput().Append(tuple.Item1);
			if (IndexMap != null)
			{
				IndexMap[tuple.Item2] = num2;
			}
		}
	}

	/// <summary>
	/// Swaps mirrored pairs while the left index is below its partner. For length 5 it swaps 0/4
	/// and 1/3 and leaves the middle character, and lengths 0 and 1 change nothing.
	/// </summary>
	private static void ReverseInPlace(StringBuilder builder)
	{
		int num = builder.Length - 1;
		int i = 0;
		int num2 = num;
		while (i < num2 - i)
		{
			char value = builder[i];
			builder[i] = builder[num2 - i];
			builder[num2 - i] = value;
			i++;
		}
	}
}
