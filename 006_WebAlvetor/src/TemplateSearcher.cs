/*
 * Holds a set of text metric settings and three style options, then measures the width of a string
 * in a font through ImageGlueHelpers.MeasureTextWidth. The settings come from a TextStyle3, from
 * explicit values, or stay at their defaults. Paired getters and setters map onto them under other
 * names; for example, GetThreshold reads metrics.PointSize and IsMirrored reads metrics.IsBold.
 * Match uses the instance's template font, passes the instance itself as the options source and
 * records the returned index. MatchWithOptions takes the current font from a Document2 and keeps
 * no state. MatchSource adapts a FontObject's glyph tables, widths and kerning pairs for the
 * measuring call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed partial class TemplateSearcher : ImageGlueHelpers.ITextOptions
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ImageGlueHelpers.TextMetricsSettings metrics;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool flagSet;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TextStyle3.KerningMode mode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private UsageLevel level;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TextStyle3.Justification kind;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FontObject template;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int lastMatchIndex;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IList<double> scores;

	public TemplateSearcher()
	{
		// Only mode is set here, so metrics, level and kind keep their default values and template
		// stays null. Match therefore throws for non-empty text until SetTemplate is called.
		mode = TextStyle3.KerningMode.Normal;
	}

	public TemplateSearcher(TextStyle3 style)
	{
		if (style == null)
		{
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42384207));
		}
		// The metrics are built from the style's nativeStyle together with the style itself. The
		// four option fields below are copied by value, so later changes to those style properties
		// do not reach this instance.
		metrics = new ImageGlueHelpers.TextMetricsSettings(style.nativeStyle, style);
		flagSet = style.PreserveWhitespace;
		mode = style.Kerning;
		level = style.CharacterUsage;
		kind = style.TextDirection;
	}

	public TemplateSearcher(TextStyle3 style, double pointSize, double leftSpacing, double rightSpacing, bool isBold, bool isItalic, double baselineShift)
	{
		metrics = new ImageGlueHelpers.TextMetricsSettings(pointSize, leftSpacing, rightSpacing, isBold, isItalic, baselineShift);
		// Unlike the one-argument constructor, this one accepts a null style; the options then
		// fall back to no whitespace preservation, Normal kerning, UsageLevel.None and Left.
		if (style == null)
		{
			flagSet = false;
			mode = TextStyle3.KerningMode.Normal;
			level = UsageLevel.None;
			kind = TextStyle3.Justification.Left;
		}
		else
		{
			flagSet = style.PreserveWhitespace;
			mode = style.Kerning;
			level = style.CharacterUsage;
			kind = style.TextDirection;
		}
	}

	public double GetThreshold()
	{
		return metrics.PointSize;
	}

	public void SetThreshold(double value)
	{
		metrics.PointSize = value;
	}

	public double GetStep()
	{
		return metrics.LeftSpacing;
	}

	public void SetStep(double value)
	{
		metrics.LeftSpacing = value;
	}

	public double GetOffset()
	{
		return metrics.RightSpacing;
	}

	public void SetOffset(double value)
	{
		metrics.RightSpacing = value;
	}

	public bool IsMirrored()
	{
		return metrics.IsBold;
	}

	public void SetMirrored(bool value)
	{
		metrics.IsBold = value;
	}

	public bool IsInverted()
	{
		return metrics.IsItalic;
	}

	public void SetInverted(bool value)
	{
		metrics.IsItalic = value;
	}

	public double GetScale()
	{
		return metrics.BaselineShift;
	}

	public void SetScale(double value)
	{
		metrics.BaselineShift = value;
	}

	[SpecialName]
	public bool IsFlagSet()
	{
		return flagSet;
	}

	public void SetEnabled(bool value)
	{
		flagSet = value;
	}

	public TextStyle3.KerningMode GetMode()
	{
		return mode;
	}

	public void SetMode(TextStyle3.KerningMode value)
	{
		mode = value;
	}

	public UsageLevel GetLevel()
	{
		return level;
	}

	public void SetLevel(UsageLevel value)
	{
		level = value;
	}

	public TextStyle3.Justification GetKind()
	{
		return kind;
	}

	public void SetKind(TextStyle3.Justification value)
	{
		kind = value;
	}

	TextStyle3.KerningMode ImageGlueHelpers.ITextOptions.GetPrimaryMode()
	{
		return mode;
	}

	UsageLevel ImageGlueHelpers.ITextOptions.GetSecondaryMode()
	{
		return level;
	}

	TextStyle3.Justification ImageGlueHelpers.ITextOptions.GetTertiaryMode()
	{
		return kind;
	}

	public FontObject GetTemplate()
	{
		return template;
	}

	public void SetTemplate(FontObject value)
	{
		template = value;
	}

	public int GetLastMatchIndex()
	{
		return lastMatchIndex;
	}

	public void SetLastMatchIndex(int value)
	{
		lastMatchIndex = value;
	}

	public IList<double> GetScores()
	{
		return scores;
	}

	public void SetScores(IList<double> value)
	{
		scores = value;
	}

	public double Match(string text)
	{
		// The index is reset before the empty check, so null or empty text returns 0.0 and leaves
		// GetLastMatchIndex at 0 rather than at the previous result.
		lastMatchIndex = 0;
		if (string.IsNullOrEmpty(text))
		{
			return 0.0;
		}
		if (template == null)
		{
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42072043));
		}
		MatchSource source = new MatchSource
		{
			Source = template
		};
		// Passes this as the options source, so the explicit GetPrimaryMode, GetSecondaryMode and
		// GetTertiaryMode supply mode, level and kind. The scores field is passed as it stands and
		// is null unless SetScores was called.
		double width = ImageGlueHelpers.MeasureTextWidth<MatchSource, CodePoint, KeyPair<CodePoint, CodePoint>>(template.Handle, ref source, text, in metrics, this, -1, ManifestStrings.ResolveString(-42384244), out var index, scores);
		// Keeps template reachable until after the measuring call that used its Handle.
		GC.KeepAlive(template);
		lastMatchIndex = index;
		return width;
	}

	internal static double MatchWithOptions(Document2 document, string text, in ImageGlueHelpers.TextMetricsSettings settings, int option)
	{
		if (string.IsNullOrEmpty(text))
		{
			return 0.0;
		}
		// The as cast yields null when the stored object is not a FontObject, and that case ends
		// in the ArgumentException below rather than an InvalidCastException.
		FontObject font = document.IndirectObjectStore[document.CurrentFontId] as FontObject;
		if (font == null)
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42384226), ManifestStrings.ResolveString(-42072043));
		}
		MatchSource source = new MatchSource
		{
			Source = font
		};
		// No options object, extra string or scores list is passed, and the out index is
		// discarded, so only the caller's settings and option shape the result.
		double width = ImageGlueHelpers.MeasureTextWidth<MatchSource, CodePoint, KeyPair<CodePoint, CodePoint>>(font.Handle, ref source, text, in settings, null, option, null, out var _, null);
		GC.KeepAlive(font);
		return width;
	}

	private partial struct MatchSource : ImageGlueHelpers.IGlyphMetrics<CodePoint, KeyPair<CodePoint, CodePoint>>
	{
		/// <summary>
		/// The adapter holds only this reference, and each accessor reads the matching table from
		/// it on every call.
		/// </summary>
		public FontObject Source;

		[SpecialName]
		public ICharacterRangeMap<CodePoint> GetRuneMap()
		{
			return Source.glyphTables;
		}

		[SpecialName]
		public IDictionary<CodePoint, int> GetSingleMetrics()
		{
			return Source.GlyphWidths;
		}

		[SpecialName]
		public IDictionary<KeyPair<CodePoint, CodePoint>, int> GetPairMetrics()
		{
			return Source.KerningPairs;
		}

		[SpecialName]
		public int GetDefaultWidth()
		{
			return Source.DefaultWidth;
		}

		/// <summary>
		/// Builds the key type that GetPairMetrics lookups use from two code points.
		/// </summary>
		public KeyPair<CodePoint, CodePoint> CreatePair(CodePoint first, CodePoint second)
		{
			return new KeyPair<CodePoint, CodePoint>(in first, in second);
		}
	}
}
