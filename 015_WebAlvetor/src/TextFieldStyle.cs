/*
 * Packs sixteen on/off text-field options into one ushort with one bit each; every getter tests
 * its bit and every setter goes through UpdateFlag. GetValue and SetValue expose the raw bits, and
 * a default struct has all options off. PointD is a pair of doubles compared field by field
 * through double.Equals.
 */
using System;

internal struct TextFieldStyle
{
	#region Fields

	private TextFieldFlag _flags;

	/// <summary>
	/// Only the given bit is changed: clearing ReadOnly (8) from 40 (ReadOnly | Multiline) leaves
	/// 32.
	/// </summary>
	private void UpdateFlag(TextFieldFlag flag
			, bool value)
	{
		if (value)
			_flags |= flag;
		else
			_flags = ((TextFieldFlag)((ushort)_flags & ~(ushort)flag));
	}

	#endregion Fields

	#region Methods

	/// <summary>
	/// Flags formatting lists the set names, so 9 gives "HasFont, ReadOnly"; with no zero member,
	/// an empty value prints "0".
	/// </summary>
	public override string ToString()
	{
		return _flags.ToString();
	}

	public ushort GetValue()
	{
		return (ushort)_flags;
	}

	/// <summary>
	/// Any ushort is accepted, and each of its 16 bits maps to a named flag.
	/// </summary>
	public void SetValue(ushort value)
	{
		_flags = (TextFieldFlag)value;
	}

	public bool GetHasFont()
	{
		return (_flags & TextFieldFlag.HasFont) != 0;
	}

	public void SetHasFont(bool value)
	{
		UpdateFlag(TextFieldFlag.HasFont, value);
	}

	public bool GetHasMaxLength()
	{
		return (_flags & TextFieldFlag.HasMaxLength) != 0;
	}

	public void SetHasMaxLength(Boolean value)
	{
		UpdateFlag(TextFieldFlag.HasMaxLength, value);
	}

	public bool GetHasColor()
	{
		return (_flags & TextFieldFlag.HasColor) != 0;
	}

	public void SetHasColor(Boolean value)
	{
		UpdateFlag(TextFieldFlag.HasColor, value);
	}

	public bool GetReadOnly()
	{
		return (_flags & TextFieldFlag.ReadOnly) != 0;
	}

	public void SetReadOnly(bool value)
	{
		UpdateFlag(TextFieldFlag.ReadOnly, value);
	}

	public bool GetPassword()
	{
		return (_flags & TextFieldFlag.Password) != 0;
	}

	public void SetPassword(bool value)
	{
		UpdateFlag(TextFieldFlag.Password, value);
	}

	public bool GetMultiline()
	{
		return (_flags & TextFieldFlag.Multiline) != 0;
	}

	public void SetMultiline(bool value)
	{
		UpdateFlag(TextFieldFlag.Multiline, value);
	}

	public bool GetWordWrap()
	{
		return (_flags & TextFieldFlag.WordWrap) != 0;
	}

	public void SetWordWrap(bool value)
	{
		UpdateFlag(TextFieldFlag.WordWrap, value);
	}

	public bool GetHasText()
	{
		return (_flags & TextFieldFlag.HasText) != 0;
	}

	public void SetHasText(Boolean value)
	{
		UpdateFlag(TextFieldFlag.HasText, value);
	}

	public bool GetUseOutlines()
	{
		return (_flags & TextFieldFlag.UseOutlines) != 0;
	}

	public void SetUseOutlines(bool value)
	{
		UpdateFlag(TextFieldFlag.UseOutlines, value);
	}

	public bool GetHtml()
	{
		return (_flags & TextFieldFlag.Html) != 0;
	}

	public void SetHtml(bool value)
	{
		UpdateFlag(TextFieldFlag.Html, value);
	}

	public bool GetStatic()
	{
		return (_flags & TextFieldFlag.Static) != 0;
	}

	public void SetStatic(bool value)
	{
		UpdateFlag(TextFieldFlag.Static, value);
	}

	public bool GetBorder()
	{
		return (_flags & TextFieldFlag.Border) != 0;
	}

	public void SetBorder(bool value)
	{
		UpdateFlag(TextFieldFlag.Border, value);
	}

	public bool GetNoSelect()
	{
		return (_flags & TextFieldFlag.NoSelect) != 0;
	}

	public void SetNoSelect(bool value)
	{
		UpdateFlag(TextFieldFlag.NoSelect, value);
	}

	public bool GetHasLayout()
	{
		return (_flags & TextFieldFlag.HasLayout) != 0;
	}

	public void SetHasLayout(bool value)
	{
		UpdateFlag(TextFieldFlag.HasLayout, value);
	}

	public bool GetAutoSize()
	{
		return (_flags & TextFieldFlag.AutoSize) != 0;
	}

	public void SetAutoSize(bool value)
	{
		UpdateFlag(TextFieldFlag.AutoSize, value);
	}

	public bool GetHasFontClass()
	{
		return (_flags & TextFieldFlag.HasFontClass) != 0;
	}

	public void SetHasFontClass(bool value)
	{
		UpdateFlag(TextFieldFlag.HasFontClass, value);
	}
	#endregion Methods

	#region Nested Types

	/// <summary>
	/// The members are the powers of two from 1 to 32768, covering every bit of a ushort.
	/// </summary>
	[Flags]
	private enum TextFieldFlag : ushort
	{
		HasFont = 1,
		HasMaxLength = 2,
		HasColor = 4,
		ReadOnly = 8,
		Password = 16,
		Multiline = 32,
		WordWrap = 64,
		HasText = 128,
		UseOutlines = 256,
		Html = 512,
		Static = 1024,
		Border = 2048,
		NoSelect = 4096,
		HasLayout = 8192,
		AutoSize = 16384,
		HasFontClass = 32768,
	}

	#endregion Nested Types
}
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal struct PointD : System.IEquatable<PointD>
{
	public double X;
	public double Y;

	public PointD(double x, double y)
	{
		X = x;
		Y = y;
	}

	/// <summary>
	/// Falls back to ValueType's field-by-field comparison.
	/// </summary>
	public override bool Equals(object other)
	{
		return base.Equals(other);
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}

	/// <summary>
	/// double.Equals treats NaN as equal to NaN and 0.0 as equal to -0.0, so two NaN points compare
	/// equal here and in the operators.
	/// </summary>
	public bool Equals(PointD other)
	{
		return X.Equals(other.X) && Y.Equals(other.Y);
	}

	public static bool operator ==(PointD a, PointD b)
	{
		return a.X.Equals(b.X) && a.Y.Equals(b.Y);
	}

	public static bool operator !=(PointD a, PointD b)
	{
		return !a.X.Equals(b.X) || !a.Y.Equals(b.Y);
	}
}
