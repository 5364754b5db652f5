/*
 * Collects text styling for an element: font family, size, weight, direction, language, offsets, a
 * colour string in Text, and italic and underline flags. Load fills a fresh instance from
 * attributes resolved on a ButtonEventController. MergeFrom decides, property by property, between
 * inheriting from a parent instance, resetting to a default and parsing a new value. Both rely on
 * ParseWeight, which clamps weights to 100..900, and on ParseSize, which maps keywords to fixed
 * point sizes.
 */
using System.Globalization;

internal sealed class RenderSettings2
{
	public string FontFamily;

	public string Language;

	public int Weight;

	public string Direction;

	public double Size;

	public double[] Offsets;

	public bool Italic;

	public bool Underline;

	public string Text;

	/// <summary>
	/// Defaults (empty family, weight 400, 10 points) are set first, so any attribute Load does not
	/// find keeps them.
	/// </summary>
	public RenderSettings2(ButtonEventController documento)
	{
		FontFamily = string.Empty;
		Weight = 400;
		Size = 10.0;
		Load(documento);
	}

	public RenderSettings2(LookupFlags tabla)
	{
		FontFamily = string.Empty;
		Weight = 400;
		Size = 10.0;
	}

	private static int ParseWeight(string plus, ButtonEventController documento, ParseContext2 fields)
	{
		int weight;
		if (plus == StringTable.adwg(1990518097))
		{
			weight = 400;
		}
		else if (plus == StringTable.adwg(1990513160))
		{
			weight = 700;
		}
		else if (plus == StringTable.adwg(1990283019) || plus == StringTable.adwg(1990283033))
		{
			// Each relative keyword adds or subtracts one step, and the next value is fetched one
			// index further along. The final absolute value, or 400 when none is found, is then
			// shifted 100 per step, so 400 with two increments gives 600. Lookups go through
			// fields when it is given and otherwise through documento.
			int num = 0;
			int startIndex = 0;
			while (plus == StringTable.adwg(1990283019) || plus == StringTable.adwg(1990283033))
			{
				num += ((plus == StringTable.adwg(1990283019)) ? (-1) : 1);
				plus = ((fields == null) ? documento.ResolveIndexedAttribute(StringTable.adwg(1990283054), startIndex - 1, ref startIndex) : fields.Lookup(StringTable.adwg(1990283054), startIndex - 1, ref startIndex));
			}
			weight = plus == null ? 400 : ParseWeight(plus, documento, fields);
			weight += num * 100;
		}
		else
		{
			// Any other text must be an integer, since int.Parse throws a FormatException
			// otherwise.
			weight = int.Parse(plus, NumberFormatInfo.InvariantInfo);
		}
		// Clamps to 100..900, so 50 becomes 100 and 1200 becomes 900.
		if (weight <= 100)
		{
			return 100;
		}
		if (900 <= weight)
		{
			return 900;
		}
		return weight;
	}

	private static Measurement ParseSize(string text, RenderSettings settings)
	{
		// The seven keyword sizes step by a factor of 1.2 around 10 points, from 10/1.2² ≈ 6.94 up
		// to 10·1.2³ = 20.736. Anything else is parsed as a Measurement.
		if (text == StringTable.adwg(1990283064))
		{
			return new Measurement(12.0, LengthUnit.Points, settings);
		}
		if (text == StringTable.adwg(1990283085))
		{
			return new Measurement(14.4, LengthUnit.Points, settings);
		}
		if (text == StringTable.adwg(1990283089))
		{
			return new Measurement(10.0, LengthUnit.Points, settings);
		}
		if (text == StringTable.adwg(1990283109))
		{
			return new Measurement(17.28, LengthUnit.Points, settings);
		}
		if (text == StringTable.adwg(1990283115))
		{
			return new Measurement(8.333333333333334, LengthUnit.Points, settings);
		}
		if (text == StringTable.adwg(1990283129))
		{
			return new Measurement(20.736, LengthUnit.Points, settings);
		}
		if (text == StringTable.adwg(1990283144))
		{
			return new Measurement(6.944444444444445, LengthUnit.Points, settings);
		}
		return new Measurement(text, settings);
	}

	private void Load(ButtonEventController documento)
	{
		FontFamily = (documento.ResolveAttribute(StringTable.adwg(1990286042), LookupFlags.FontFamily) ?? documento.GetContext().wae().GetUnit());
		string text = documento.ResolveAttribute(StringTable.adwg(1990468097), LookupFlags.FontSize);
		if (text != null)
		{
			Size = ParseSize(text, documento.GetContext().wae()).ToPoints();
		}
		Direction = documento.ResolveAttribute(StringTable.adwg(1990283167), LookupFlags.Direction);
		string text2 = documento.ResolveAttribute(StringTable.adwg(1990283054), LookupFlags.FontWeight);
		if (text2 != null)
		{
			Weight = ParseWeight(text2, documento, null);
		}
		Language = documento.ResolveAttribute(StringTable.adwg(1990283177), LookupFlags.Language);
		string text3 = documento.ResolveAttribute(StringTable.adwg(1990520359), LookupFlags.Offsets);
		if (text3 != null)
		{
			Offsets = PointParser.ParseDoubleArray(text3);
		}
		string s = documento.ResolveAttribute(StringTable.adwg(1990285573), LookupFlags.Text);
		// A value equal to this string leaves Text null instead of going through ColorParser.
		if (s != null && s != StringTable.adwg(1990518150))
		{
			ColorParser parser = new ColorParser(documento, null, s, StringTable.adwg(1990285573));
			Text = parser.ToRgbString();
		}
		// One attribute feeds both flags, and each flag is set only when the value equals its own
		// string.
		string s2 = documento.ResolveAttribute(StringTable.adwg(1990285740), LookupFlags.Decoration);
		if (s2 == StringTable.adwg(1990513184))
		{
			Italic = true;
		}
		if (s2 == StringTable.adwg(1990283194))
		{
			Underline = true;
		}
	}

	public void MergeFrom(ButtonEventController documento, ParseContext2 fields, RenderSettings2 e)
	{
		string text;
		// For each property, a lookup that is not found inherits from e. A lookup found with null
		// resets the default, so a null size gives 10.0, a null weight gives 400 and a null family
		// gives the context unit. Found text is parsed.
		bool flag = fields.TryLookup(StringTable.adwg(1990286042), LookupFlags.FontFamily, out text);
		if (!flag)
		{
			FontFamily = e.FontFamily;
		}
		else if (text != null)
		{
			FontFamily = text;
		}
		else
		{
			FontFamily = documento.GetContext().wae().GetUnit();
		}
		string text2;
		bool flag2 = fields.TryLookup(StringTable.adwg(1990468097), LookupFlags.FontSize, out text2);
		if (!flag2)
		{
			Size = e.Size;
		}
		else if (text2 == null)
		{
			Size = 10.0;
		}
		else
		{
			Size = ParseSize(text2, documento.GetContext().wae()).ToPoints();
		}
		// Direction and Language take the found value as is, including null.
		bool flag3 = fields.TryLookup(StringTable.adwg(1990283167), LookupFlags.Direction, out string text3);
		if (!flag3)
		{
			Direction = e.Direction;
		}
		else
		{
			Direction = text3;
		}
		string text4;
		bool flag4 = fields.TryLookup(StringTable.adwg(1990283054), LookupFlags.FontWeight, out text4);
		if (!flag4)
		{
			Weight = e.Weight;
		}
		else if (text4 == null)
		{
			Weight = 400;
		}
		else
		{
			// Passing fields lets relative weight steps resolve through the same lookup.
			Weight = ParseWeight(text4, documento, fields);
		}
		string text5;
		bool flag5 = fields.TryLookup(StringTable.adwg(1990283177), LookupFlags.Language, out text5);
		if (!flag5)
		{
			Language = e.Language;
		}
		else
		{
			Language = text5;
		}
		string text6;
		bool flag6 = fields.TryLookup(StringTable.adwg(1990520359), LookupFlags.Offsets, out text6);
		if (!flag6)
		{
			Offsets = e.Offsets;
		}
		else
		{
			Offsets = ((text6 == null) ? null : PointParser.ParseDoubleArray(text6));
		}
		string text7;
		bool flag7 = fields.TryLookup(StringTable.adwg(1990285573), LookupFlags.Text, out text7);
		if (!flag7)
		{
			Text = e.Text;
		}
		else if (text7 == null || text7 == StringTable.adwg(1990518150))
		{
			Text = null;
		}
		else
		{
			ColorParser parser = new ColorParser(documento, fields, text7, StringTable.adwg(1990285573));
			Text = parser.ToRgbString();
		}
		string text8;
		bool flag8 = fields.TryLookup(StringTable.adwg(1990285740), LookupFlags.Decoration, out text8);
		if (!flag8)
		{
			Italic = e.Italic;
			Underline = e.Underline;
			return;
		}
		// Unlike Load, both flags are reassigned here, so a found value clears whichever flag it
		// does not match.
		Italic = text8 == StringTable.adwg(1990513184);
		Underline = text8 == StringTable.adwg(1990283194);
	}
}
