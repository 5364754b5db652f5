/*
 * Contains static parsers that split text on a separator set from StringTable into points, doubles
 * and measurements. It also contains two Element subclasses, each of which stores its values under
 * string keys, reports flags for those keys and serializes them in a fixed order inside an
 * Enter/Leave pair. GlyphTable builds GlyphEntry items that share its font program and metrics and
 * take a per-index child of its glyph map.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;

internal static class PointParser
{
	#region Methods

	/// <summary>
	/// Consecutive non-empty tokens are paired into a single point whose Text joins the pair with
	/// another StringTable separator. For example, tokens "1", "", "2", "3" produce one point from
	/// "1" and "2"; the unpaired "3" is dropped.
	/// </summary>
	public static List<PagePoint> ParsePoints(string text)
	{
		int index;
		string[] coords;
		List<PagePoint> map = new List<PagePoint>();

		coords = text.Split(StringTable.GetString(1990283015).ToCharArray());
		// The index also advances inside the body, so this loop's own increment steps past the
		// second token of each pair.
		for (index = 0; index < coords.Length; index++)
		{
			string str0;
			PagePoint point = new PagePoint();
			// Empty tokens come from adjacent separators and are skipped.
			for (; index < coords.Length && coords[index].Length == 0; index++)
				;
			if (index == coords.Length)
				return map;

			str0 = coords[index++];
			for (; index < coords.Length && coords[index].Length == 0; index++)
				;
			// A first token with no partner ends parsing, and that token is discarded.
			if (index == coords.Length)
				return map;

			str0 = str0 + StringTable.GetString(1990514570) + coords[index];
			point.Text = str0;
			map.Add(point);
		}
		return map;
	}

	/// <summary>
	/// If the marker is found after position 0, the text before it is divided by 100, so "50"
	/// followed by the marker gives 0.5. If the marker is missing or comes first, the whole text is
	/// parsed.
	/// </summary>
	public static double ParsePercent(string text)
	{
		int index = text.IndexOf(StringTable.GetString(1990286328), System.StringComparison.Ordinal);
		if (index > 0)
		{
			return ParseDouble(text.Substring(0, index)) / (double)100;
		}
		return ParseDouble(text);
	}

	/// <summary>
	/// Only null returns the fallback value; any other string goes through the strict parse.
	/// </summary>
	public static double ParseDouble(string text, double val)
	{
		if (text == null)
			return val;
		return ParseDouble(text);
	}

	/// <summary>
	/// Uses the invariant culture, so '.' is the decimal separator on every machine; malformed text
	/// raises FormatException.
	/// </summary>
	public static double ParseDouble(string text)
	{
		return double.Parse(text,
		                    System.Globalization.NumberFormatInfo.InvariantInfo);
	}

	/// <summary>
	/// Uses two passes: the first counts the non-empty tokens so the array gets its exact length,
	/// and the second parses them. For example, "1  2" yields {1, 2}.
	/// </summary>
	public static double[] ParseDoubleArray(string text)
	{
		string[] items = text.Split(StringTable.GetString(1990283015).ToCharArray());

		int tokenCount = 0;
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i].Length > 0)
				tokenCount++;
		}
		double[] parsedCoords = new double[tokenCount];

		int itp = 0;
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i].Length > 0)
			{
				parsedCoords[itp++] = ParseDouble(items[i]);
			}
		}
		return parsedCoords;
	}

	/// <summary>
	/// Uses the same count-then-fill pattern as ParseDoubleArray, with each token parsed by
	/// Measurement.Parse using the given settings.
	/// </summary>
	public static Measurement[] ParseRecords(string text, RenderSettings settings)
	{
		string[] items = text.Split(StringTable.GetString(1990283015).ToCharArray());

		int tokenCount = 0;
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i] != string.Empty)
				tokenCount++;
		}
		int itp;
		Measurement[] ret = new Measurement[tokenCount];
		itp = 0;
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i] != string.Empty)
			{
				ret[itp] = Measurement.Parse(items[i], settings);
				itp++;
			}
		}
		return ret;
	}

	public static Measurement ParseRecord(string text, RenderSettings settings)
	{
		if (text != null)
		{
			return Measurement.Parse(text, settings);
		}
		// A null text yields a zero measurement instead of a parse.
		return new Measurement(0);
	}

	/// <summary>
	/// Any exception from the check is swallowed and reported as false.
	/// </summary>
	public static bool FileExists(string text)
	{
		try
		{
			return System.IO.File.Exists(text);
		}
		catch
		{
		}
		return false;
	}
	#endregion Methods
}

internal sealed partial class FieldGroupElement : FormField
{

	/// <summary>
	/// This field is hidden from the debugger and cleared by Reset.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element Thickness;

	public FieldGroupElement()
	{
	}

	/// <summary>
	/// The atom is only checked; if IsSupported rejects it, the constructor throws
	/// ArgumentException.
	/// </summary>
	public FieldGroupElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext context)
		: this()
	{
		if (!IsSupported(atom, context))
		{
			throw new System.ArgumentException(StringTable.GetString(1990498551));
		}
	}

	public FieldGroupElement(ParseContext context)
		: this()
	{
		if (!IsSupported(context))
		{
			throw new System.ArgumentException(StringTable.GetString(1990500139));
		}
	}

	/// <summary>
	/// Default leaves ownership untouched, while Owned and Unowned set it explicitly; after that
	/// the element shares the given element's atom.
	/// </summary>
	public FieldGroupElement(WebAlvetor.IG.Elements.Element element, InitMode value = InitMode.Default)
		: this()
	{
		if (value == InitMode.Owned)
		{
			SetOwned(true);
		}
		if (value == InitMode.Unowned)
		{
			SetOwned(false);
		}
		SetAtom(element.GetAtom());
	}

	internal override void AddKeys(System.Collections.Generic.List<string> exceptions)
	{
		base.AddKeys(exceptions);
		exceptions.AddRange((new[]{
			StringTable.GetString(1990524646), 
			StringTable.GetString(1990515627), 
		}));
	}

	/// <summary>
	/// A non-None answer from the base class wins; otherwise these three keys are reported as
	/// Obsolete and every other key as None.
	/// </summary>
	public override ElementFlags GetNodeType(string key)
	{
		ElementFlags retval = base.GetNodeType(key);
		if (retval != ElementFlags.None)
		{
			return retval;
		}
		if (key == StringTable.GetString(1990524646)
			|| key == StringTable.GetString(1990515627)
			|| key == StringTable.GetString(1990497407))
		{
			retval = ElementFlags.Obsolete;
		}
		return retval;
	}

	/// <summary>
	/// Exceptions are reported through ReportError and are not rethrown. When Enter(this) returns
	/// false nothing is written, but the finally block still clears the writer and calls Leave.
	/// </summary>
	public override void Write(ElementWriter serializer)
	{
		try
		{
			if (!serializer.Enter(this))
			{
				return;
			}
			base.Write(serializer);
			SetCurrentWriter(serializer);
			serializer.Enter(StringTable.GetString(1990524646));
			WebAlvetor.IG.Elements.Element thickness;
			string border = GetKind();
			// A null value writes the empty marker. A value equal to the StringTable default
			// writes nothing, and any other value is written as data.
			if (border == null)
			{
				serializer.WriteEmpty();
			}
			if (!(border == StringTable.GetString(1990500241)) && (null != border))
			{
				serializer.WriteData(border);
			}
			serializer.Enter(StringTable.GetString(1990515627));

			thickness = GetStyle();
			// A constructed ArrayElement<> has each non-null item serialized, and then the array
			// itself is also serialized below.
			if (thickness != null
					&& thickness.GetType().IsGenericType
					&& thickness.GetType().GetGenericTypeDefinition() == typeof(WebAlvetor.IG.Elements.ArrayElement<>))
			{
				IList<WebAlvetor.IG.Elements.Element> items = (IList<WebAlvetor.IG.Elements.Element>)thickness;
				if (items != null)
				{
					int count = items.Count;
					for (int index = 0; index < count; index++)
					{
						WebAlvetor.IG.Elements.Element item = items[index];
						if (item != null)
							item.Serialize(serializer);
					}
				}
			}
			if (thickness != null)
				thickness.Serialize(serializer);
			serializer.Enter(StringTable.GetString(1990497407));
			GetIsExpanded();
		}
		catch (System.Exception exception)
		{
			serializer.ReportError(this, exception);
		}
		finally
		{
			SetCurrentWriter(null);
			serializer.Leave(this);
		}
	}

	public bool? GetIsExpanded()
	{
		return GetBoolValue(StringTable.GetString(1990497407));
	}

	public void SetIsExpanded(bool? value)
	{
		SetBoolValue(StringTable.GetString(1990497407), value);
	}

	public override void Reset()
	{
		base.Reset();
		Thickness = null;
	}

	private static class DescriptorCache
	{
		public static WebAlvetor.IG.Elements.Element.ElementDefault Descriptor;
	}
}

internal sealed class FieldValueElement : WebAlvetor.IG.Elements.Element
{

	public FieldValueElement()
	{
	}

	public FieldValueElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext context)
		: this()
	{
		if (!IsSupported(atom, context))
		{
			throw new System.ArgumentException(StringTable.GetString(1990498551));
		}
	}

	public FieldValueElement(ParseContext context)
		: this()
	{
		if (!IsSupported(context))
		{
			throw new System.ArgumentException(StringTable.GetString(1990500139));
		}
	}

	public FieldValueElement(WebAlvetor.IG.Elements.Element element, InitMode value = InitMode.Default)
		: this()
	{
		if (value == InitMode.Owned)
		{
			SetOwned(true);
		}
		if (value == InitMode.Unowned)
		{
			SetOwned(false);
		}
		SetAtom(element.GetAtom());
	}

	/// <summary>
	/// The base check must pass and the resolved atom must also be a dictionary.
	/// </summary>
	public override bool IsSupported(WebAlvetor.IG.Atoms.Atom value, ParseContext owner)
	{
		return (base.IsSupported(value, owner) && (base.GetResolvedAtom() is AtomDictionary));
	}

	internal override void CollectNames(System.Collections.Generic.List<string> exceptions)
	{
		base.CollectNames(exceptions);
		exceptions.AddRange((new[]{
			StringTable.GetString(1990524616), 
		}));
	}

	/// <summary>
	/// When the base class returns None, the label, order and format keys are reported as Advanced.
	/// </summary>
	public override ElementFlags ResolveFlag(string key)
	{
		ElementFlags retval = base.ResolveFlag(key);
		if (retval != ElementFlags.None)
		{
			return retval;
		}
		if (key == StringTable.GetString(1990524616)
			|| key == StringTable.GetString(1990481595)
			|| key == StringTable.GetString(1990481614))
		{
			retval = ElementFlags.Advanced;
		}
		return retval;
	}

	public override void Serialize(ElementWriter serializer)
	{
		try
		{
			if (!serializer.Enter(this))
			{
				return;
			}
			base.Serialize(serializer);
			SetCurrentWriter(serializer);
			serializer.Enter(StringTable.GetString(1990524616));
			// Null writes the empty marker, a value equal to the StringTable default is skipped,
			// and anything else is written as data.
			string label = GetLabel();
			if (label == null)
			{
				serializer.WriteEmpty();
			}
			if (!(label == StringTable.GetString(1990482723)) && (null != label))
			{
				serializer.WriteData(label);
			}
			serializer.Enter(StringTable.GetString(1990481595));
			GetOrder();
			serializer.Enter(StringTable.GetString(1990481614));
			GetFormat();
		}
		catch (System.Exception exception)
		{
			serializer.ReportError(this, exception);
		}
		finally
		{
			SetCurrentWriter(null);
			serializer.Leave(this);
		}
	}

	public string GetLabel()
	{
		return GetStringValue(StringTable.GetString(1990524616));
	}

	public void SetLabel(string value)
	{
		SetStringValue(StringTable.GetString(1990524616), value);
	}

	public int? GetOrder()
	{
		return GetIntValue(StringTable.GetString(1990481595));
	}

	public void SetOrder(int? value)
	{
		SetIntValue(StringTable.GetString(1990481595), value);
	}

	/// <summary>
	/// Format is read through the text accessor, whereas Label uses the string accessor.
	/// </summary>
	public string GetFormat()
	{
		return GetTextValue(StringTable.GetString(1990481614));
	}

	public void SetFormat(string value)
	{
		SetTextValue(StringTable.GetString(1990481614), value);
	}

	public override void ClearState()
	{
		base.ClearState();
	}
}

internal sealed class GlyphTable : ElementTemplate
{
	// Fields
	public FontProgram FontProgram;
	public FontMetrics FontMetrics;
	public ConstantLookupBase GlyphMap;

	// Methods
	public GlyphTable()
	{
	}

	public override bool IsEnabled()
	{
		return true;
	}

	/// <summary>
	/// The magnitude and glyph-map child are chosen by the index value, while the font program and
	/// metrics are shared references copied from the table.
	/// </summary>
	public override IMeasuredItem CreateItem(ushort value)
	{
		return new GlyphTable.GlyphEntry()
		{
			Magnitude = pattern.ValueAt(value),
			FontProgram = FontProgram,
			FontMetrics = FontMetrics,
			GlyphMap = GlyphMap.GetChild(value)
		};
	}

	private sealed class GlyphEntry : ElementTemplate.ScalarBase, IPaintSource, IMeasuredItem, IIndexedLookup
	{
		public FontProgram FontProgram;
		public FontMetrics FontMetrics;
		public IPartNode GlyphMap;

		public GlyphEntry()
		{
		}

		public override bool IsVisible()
		{
			return true;
		}

		FontProgram IPaintSource.GetPaint()
		{
			return FontProgram;
		}

		/// <summary>
		/// The opacity reported to IPaintSource is the scale from FontMetrics.
		/// </summary>
		float IPaintSource.GetOpacity()
		{
			return FontMetrics.GetScale();
		}

		IPartNode IPaintSource.GetRoot()
		{
			return GlyphMap;
		}
	}
}
