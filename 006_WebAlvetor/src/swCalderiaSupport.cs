using System;
using System.Globalization;

/// <summary>
/// Provides the ability to access dimensional unit data.
/// </summary>
internal sealed class CssLength
{
	#region members

	private LengthUnit _type;

	private double _amount;

	private ExportSettings2 _dpi;
	#endregion

	#region constructors

	/// <summary>
	/// Leaves every field at its default, with no resolution settings.
	/// </summary>
	private CssLength()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="T:CssLength" /> class.
	/// </summary>
	public CssLength(double value)
	{
		_amount = value;
		_type = LengthUnit.Pixels;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="T:CssLength" /> class.
	/// </summary>
	public CssLength(int value)
	{
		_amount = value;
		_type = LengthUnit.Pixels;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="T:CssLength" /> class.
	/// </summary>
	public CssLength(string valueAndType, ExportSettings2 dpi)
		: this(valueAndType, LengthUnit.Pixels, dpi)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="T:CssLength" /> class.
	/// </summary>
	public CssLength(double value, LengthUnit type, ExportSettings2 dpi)
	{
		_amount = value;
		_type = type;
		_dpi = dpi;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="T:CssLength" /> class.
	/// </summary>
	internal CssLength(string valueAndType, LengthUnit defaultType, ExportSettings2 dpi)
	{
		// A null string keeps the field defaults for amount and unit; only the resolution settings
		// are stored.
		_dpi = dpi;
		if (valueAndType == null)
		{
			return;
		}
		string text = valueAndType.Trim();
		// An empty string or the keyword gives Auto, which IsUnset reports as unset.
		if (text.Length == 0 || text == ManifestStrings.ResolveString(-42044248))
		{
			_amount = 0.0;
			_type = LengthUnit.Auto;
		}
		else
		{
			// Finds the last character that looks numeric, wherever it is. For "12px" this is
			// index 1, so the string splits into "12" and "px". An exponent letter does not count,
			// so "1e3" splits into "1" and "e3".
			int num = -1;
			int length = text.Length;
			for (int i = 0; i < length; i++)
			{
				char c = text[i];
				if (char.IsDigit(text, i) || c == '-' || c == '.' || c == '+')
				{
					num = i;
				}
			}
			if (num < 0)
			{
				throw new ArgumentException(ManifestStrings.ResolveString(-42218875) + valueAndType);
			}
			num++;
			// With no trailing unit text, the caller's default unit applies.
			if (num < length)
			{
				string unitaryText = text.Substring(num).Trim();
				_type = ParseUnit(unitaryText.ToLowerInvariant());
				_amount = 0.0;
			}
			else
			{
				_type = defaultType;
			}
			// Parsing uses the invariant culture, so "1,5" has no unit and fails with a
			// FormatException.
			if (!double.TryParse(text.Substring(0, num), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out _amount))
			{
				throw new FormatException(ManifestStrings.ResolveString(-42218775) + valueAndType);
			}
		}
	}
	#endregion

	#region static methods

	/// <summary>
	/// Creates a length instance from a string; a null string gives an unset length.
	/// </summary>
	public static CssLength Parse(string valueAndType, ExportSettings2 dpi)
	{
		return new CssLength(valueAndType, dpi);
	}

	/// <summary>
	/// Matching is exact against lowercase text. An empty or unknown unit falls back to Pixels.
	/// </summary>
	private static LengthUnit ParseUnit(string unitaryText)
	{
		if (unitaryText == null || unitaryText.Length == 0)
		{
			return LengthUnit.Pixels;
		}
		if (unitaryText == ManifestStrings.ResolveString(-42218766))
		{
			return LengthUnit.Pixels;
		}
		if (unitaryText == ManifestStrings.ResolveString(-42028233))
		{
			return LengthUnit.Points;
		}
		if (unitaryText == ManifestStrings.ResolveString(-42218805))
		{
			return LengthUnit.Picas;
		}
		if (unitaryText == ManifestStrings.ResolveString(-42218816))
		{
			return LengthUnit.Inches;
		}
		if (unitaryText == ManifestStrings.ResolveString(-42218791))
		{
			return LengthUnit.Millimeters;
		}
		if (unitaryText == ManifestStrings.ResolveString(-42046428))
		{
			return LengthUnit.Centimeters;
		}
		if (unitaryText == ManifestStrings.ResolveString(-42218794))
		{
			return LengthUnit.Percentage;
		}
		return LengthUnit.Pixels;
	}

	/// <summary>
	/// Maps each unit back to the text ParseUnit accepts; Auto and any other value give an empty
	/// string.
	/// </summary>
	private string FormatUnit(LengthUnit type)
	{
		switch (type)
		{
		case LengthUnit.Pixels:
			return ManifestStrings.ResolveString(-42218766);
		case LengthUnit.Points:
			return ManifestStrings.ResolveString(-42028233);
		case LengthUnit.Picas:
			return ManifestStrings.ResolveString(-42218805);
		case LengthUnit.Inches:
			return ManifestStrings.ResolveString(-42218816);
		case LengthUnit.Millimeters:
			return ManifestStrings.ResolveString(-42218791);
		case LengthUnit.Centimeters:
			return ManifestStrings.ResolveString(-42046428);
		case LengthUnit.Percentage:
			return ManifestStrings.ResolveString(-42218794);
		default:
			return string.Empty;
		}
	}
	#endregion

	#region publics

	/// <summary>
	/// Return True when unset.
	/// </summary>
	public bool IsUnset()
	{
		return _type == LengthUnit.Auto;
	}

	/// <summary>
	/// Gets the type of unit of the dimension.
	/// </summary>
	public LengthUnit GetUnit()
	{
		// An unset length reports Pixels, so converting it uses its amount of 0.
		if (!IsUnset())
		{
			return _type;
		}
		return LengthUnit.Pixels;
	}

	/// <summary>
	/// Gets the amount (value) of the dimension as a double.
	/// </summary>
	public double GetValue()
	{
		return _amount;
	}

	/// <summary>
	/// Tests equality for two CssLength instances.
	/// </summary>
	public static bool operator ==(CssLength left, CssLength right)
	{
		// Two nulls are equal. Otherwise the unit and the amount must both match exactly, so 1in
		// and 72pt are unequal.
		if ((object)left != null)
		{
			if ((object)right != null && left._type == right._type)
			{
				return left._amount == right._amount;
			}
			return false;
		}
		return (object)right == null;
	}

	/// <summary>
	/// Tests inequality for two CssLength instances.
	/// </summary>
	public static bool operator !=(CssLength left, CssLength right)
	{
		return !(left == right);
	}

	/// <summary>
	/// Converts an integer to a <see cref="T:CssLength" /> in pixels.
	/// </summary>
	public static implicit operator CssLength(int value)
	{
		return new CssLength(value);
	}

	/// <summary>
	/// Tests equality of the dimension objects.
	/// </summary>
	public override bool Equals(object other)
	{
		CssLength cssLength = other as CssLength;
		if (cssLength != null && _type == cssLength._type)
		{
			return _amount == cssLength._amount;
		}
		return false;
	}

	/// <summary>
	/// Returns the hash code of the dimension object.
	/// </summary>
	public override int GetHashCode()
	{
		// Combines the unit and the amount, so lengths that are equal have equal hashes.
		return (_type.GetHashCode() << 2) | _amount.GetHashCode();
	}

	/// <summary>
	/// Returns a string representation of the dimension.
	/// </summary>
	public override string ToString()
	{
		if (IsUnset())
		{
			return string.Empty;
		}
		// The double is formatted with the current culture, so the decimal separator follows the
		// thread culture.
		return _amount + FormatUnit(_type);
	}

	/// <summary>
	/// Converts the dimension using the resolution of the export settings.
	/// </summary>
	public double ToPoints()
	{
		// Physical units scale by the resolution from the settings, which must be non-null; the
		// numeric constructors leave them unset. At 96 dpi, 2in gives 192, 2.54cm gives 96 and
		// 72pt gives 96.
		switch (GetUnit())
		{
		case LengthUnit.UserUnits:
			return GetValue();
		case LengthUnit.Pixels:
			return GetValue();
		case LengthUnit.Inches:
			return GetValue() * _dpi.GetDpi();
		case LengthUnit.Centimeters:
			return GetValue() * _dpi.GetDpi() / 2.54;
		case LengthUnit.Millimeters:
			return GetValue() * _dpi.GetDpi() / 25.4;
		case LengthUnit.Picas:
			return GetValue() * _dpi.GetDpi() / 6.0;
		case LengthUnit.Points:
			return GetValue() * _dpi.GetDpi() / 72.0;
		default:
			return 0.0;
		}
	}

	/// <summary>
	/// Converts the dimension taking into account percentages against the specified size.
	/// </summary>
	public double ToPoints(double percent)
	{
		// A percentage scales against the given size: 50 against 400 gives 200. Other units ignore
		// the size.
		if (GetUnit() == LengthUnit.Percentage)
		{
			return percent * GetValue() / 100.0;
		}
		return ToPoints();
	}
	#endregion
}

/// <summary>
/// Packs a shape record's flags into one byte. The edge bit count uses the low four bits, which are
/// the same bits as the style flags, and 0x10 serves both HasNewStyles and IsStraightEdge.
/// </summary>
internal struct ShapeRecordFlags
{
	[Flags]
	private enum ShapeFlagBits : byte
	{
		HasMoveTo = 1,
		HasFillStyle0 = 2,
		HasFillStyle1 = 4,
		HasLineStyle = 8,
		HasNewStyles = 0x10,
		EdgeBitCountMask = 0xF,
		IsStraightEdge = 0x10,
		IsEdge = 0x20
	}

	private ShapeFlagBits _value;

	private void SetFlag(ShapeFlagBits f, bool setIt)
	{
		if (setIt)
		{
			_value |= f;
		}
		else
		{
			// Clears only the given bits and leaves all the others unchanged.
			_value &= (ShapeFlagBits)(byte)(~(byte)f);
		}
	}

	public override string ToString()
	{
		return _value.ToString();
	}

	public byte GetByte()
	{
		return (byte)_value;
	}

	public void SetByte(byte value)
	{
		_value = (ShapeFlagBits)value;
	}

	public bool IsEdge2()
	{
		return (_value & ShapeFlagBits.IsEdge) != 0;
	}

	public void SetIsEdge(bool value)
	{
		SetFlag(ShapeFlagBits.IsEdge, value);
	}

	public bool HasMoveTo2()
	{
		return (_value & ShapeFlagBits.HasMoveTo) != 0;
	}

	public void SetHasMoveTo(bool value)
	{
		SetFlag(ShapeFlagBits.HasMoveTo, value);
	}

	public bool HasFillStyle02()
	{
		return (_value & ShapeFlagBits.HasFillStyle0) != 0;
	}

	public void SetHasFillStyle0(bool value)
	{
		SetFlag(ShapeFlagBits.HasFillStyle0, value);
	}

	public bool HasFillStyle12()
	{
		return (_value & ShapeFlagBits.HasFillStyle1) != 0;
	}

	public void SetHasFillStyle1(bool value)
	{
		SetFlag(ShapeFlagBits.HasFillStyle1, value);
	}

	public bool HasLineStyle2()
	{
		return (_value & ShapeFlagBits.HasLineStyle) != 0;
	}

	public void SetHasLineStyle(bool value)
	{
		SetFlag(ShapeFlagBits.HasLineStyle, value);
	}

	public bool HasNewStyles2()
	{
		return (_value & ShapeFlagBits.HasNewStyles) != 0;
	}

	public void SetHasNewStyles(bool value)
	{
		SetFlag(ShapeFlagBits.HasNewStyles, value);
	}

	public bool HasNewStylesBit()
	{
		return (_value & ShapeFlagBits.HasNewStyles) != 0;
	}

	public void SetNewStylesBit(bool value)
	{
		SetFlag(ShapeFlagBits.HasNewStyles, value);
	}

	public byte GetEdgeBitCount()
	{
		return (byte)((uint)_value & 0xFu);
	}

	public void SetEdgeBitCount(byte bitcount)
	{
		// Keeps the upper four bits and ORs in the count, so the count must fit in 0 to 15; higher
		// bits would change the upper flags.
		_value = (ShapeFlagBits)(byte)((byte)(_value & (ShapeFlagBits)240) | bitcount);
	}
}
