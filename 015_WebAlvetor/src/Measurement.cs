/*
 * Holds a length as an amount plus a LengthUnit, built either from numbers (always pixels) or by
 * parsing text such as "12.5pt". ToPoints converts it to one scale using the resolution from
 * RenderSettings. An Invalid unit marks the empty value: it prints as an empty string, reports
 * Pixels from GetUnit and converts to zero. Equality and hashing compare unit and amount together.
 */
using System;
using System.Globalization;

internal sealed class Measurement
{
	private LengthUnit unit;
	private double amount;
	private RenderSettings settings;
	private Measurement()
	{
	}
	/// <summary>
	/// The numeric constructors leave settings null, which does no harm because pixel values never
	/// read the resolution in ToPoints.
	/// </summary>
	public Measurement(double value)
	{
		amount = value;
		unit = LengthUnit.Pixels;
	}
	public Measurement(int value)
	{
		amount = value;
		unit = LengthUnit.Pixels;
	}
	public Measurement(string text, RenderSettings settings) : this(text, LengthUnit.Pixels, settings)
	{
	}
	public Measurement(double value, LengthUnit unit, RenderSettings settings)
	{
		amount = value;
		this.unit = unit;
		this.settings = settings;
	}
	internal Measurement(string text, LengthUnit defaultUnit, RenderSettings settings)
	{
		this.settings = settings;
		if (text == null)
		{
			return;
		}
		string trimmed = text.Trim();
		if (trimmed.Length == 0 || trimmed == "none")
		{
			amount = 0.0;
			unit = LengthUnit.Invalid;
			return;
		}
		// end lands on the last character that can belong to a number, not on the first
		// non-numeric one: for "12.5pt" it is 3, so after the increment the number is "12.5" and
		// the suffix is "pt".
		int end = -1;
		int length = trimmed.Length;
		int i;
		char ch;
		for (i = 0; i < length; i++)
		{
			ch = trimmed[i];
			if (char.IsDigit(trimmed, i) || ch == '-' || ch == '.' || ch == '+')
			{
				end = i;
			}
		}
		if (end < 0)
		{
			throw new ArgumentException("Bad dimension formatting: " + text);
		}
		end++;
		// The suffix is lowercased before lookup, so "PT" also means points; an unrecognized
		// suffix falls back to pixels rather than failing.
		if (end < length)
		{
			string suffix = trimmed.Substring(end).Trim();
			unit = ParseUnit(suffix.ToLowerInvariant());
			amount = 0.0;
		}
		else
		{
			unit = defaultUnit;
		}
		// Parses with invariant culture, so only '.' is a decimal point; a prefix such as "1-2"
		// from "1-2px" fails and throws FormatException.
		if (!double.TryParse(trimmed.Substring(0, end), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out amount))
		{
			throw new FormatException("Bad dimension formatting: " + text);
		}
	}
	public static Measurement Parse(string text, RenderSettings settings)
	{
		return new Measurement(text, settings);
	}
	private static LengthUnit ParseUnit(string suffix)
	{
		if (suffix == null || suffix.Length == 0)
		{
			return LengthUnit.Pixels;
		}
		switch (suffix)
		{
		case "px":
			return LengthUnit.Pixels;
		case "pt":
			return LengthUnit.Points;
		case "pc":
			return LengthUnit.Picas;
		case "in":
			return LengthUnit.Inches;
		case "mm":
			return LengthUnit.Millimeters;
		case "cm":
			return LengthUnit.Centimeters;
		case "%":
			return LengthUnit.Percent;
		default:
			return LengthUnit.Pixels;
		}
	}
	private string GetUnitSuffix(LengthUnit value)
	{
		return value switch
		{
			LengthUnit.Pixels => "px", 
			LengthUnit.Points => "pt", 
			LengthUnit.Picas => "pc", 
			LengthUnit.Inches => "in", 
			LengthUnit.Millimeters => "mm", 
			LengthUnit.Centimeters => "cm", 
			LengthUnit.Percent => "%", 
			_ => string.Empty, 
		};
	}
	public bool IsEmpty()
	{
		return unit == LengthUnit.Invalid;
	}
	public LengthUnit GetUnit()
	{
		if (!IsEmpty())
		{
			return unit;
		}
		return LengthUnit.Pixels;
	}
	public double GetAmount()
	{
		return amount;
	}
	/// <summary>
	/// Two nulls are equal and a null never equals a non-null; otherwise both unit and amount must
	/// match, so 12px and 12pt differ.
	/// </summary>
	public static bool operator ==(Measurement a, Measurement b)
	{
		if (a is object)
		{
			if (b is object && a.unit == b.unit)
			{
				return a.amount == b.amount;
			}
			return false;
		}
		return b is null;
	}
	public static bool operator !=(Measurement a, Measurement b)
	{
		return !(a == b);
	}
	public static implicit operator Measurement(int value)
	{
		return new Measurement(value);
	}
	public override bool Equals(object obj)
	{
		Measurement other = obj as Measurement;
		if (other != null && unit == other.unit)
		{
			return amount == other.amount;
		}
		return false;
	}
	public override int GetHashCode()
	{
		return (unit.GetHashCode() << 2) | amount.GetHashCode();
	}
	public override string ToString()
	{
		if (IsEmpty())
		{
			return string.Empty;
		}
		return amount + GetUnitSuffix(unit);
	}
	public double ToPoints()
	{
		// Worked values at resolution 96: 1in gives 96, 2.54cm gives 96, 72pt gives 96 and 6pc
		// gives 96. Percent falls to the default arm and yields 0 here.
		return GetUnit() switch
		{
			LengthUnit.Default => GetAmount(), 
			LengthUnit.Pixels => GetAmount(), 
			LengthUnit.Inches => GetAmount() * settings.GetResolution(), 
			LengthUnit.Centimeters => GetAmount() * settings.GetResolution() / 2.54, 
			LengthUnit.Millimeters => GetAmount() * settings.GetResolution() / 25.4, 
			LengthUnit.Picas => GetAmount() * settings.GetResolution() / 6.0, 
			LengthUnit.Points => GetAmount() * settings.GetResolution() / 72.0, 
			_ => 0.0, 
		};
	}
	public double ToPoints(double reference)
	{
		// Percent resolves against reference, so 50% of 200 gives 100; every other unit ignores
		// reference.
		if (GetUnit() == LengthUnit.Percent)
		{
			return reference * GetAmount() / 100.0;
		}
		return ToPoints();
	}
}
