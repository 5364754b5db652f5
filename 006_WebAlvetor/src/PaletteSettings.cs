/// <summary>
/// Describes a palette choice and serializes it into one text line of the form PALETTE "name"
/// COLORS n "c1"... PALDATA n 0xHH.... The name comes from the file path when one is set, otherwise
/// from the kind. The fixed colors and raw palette data are optional sections.
/// </summary>
[System.ComponentModel.Category("Component")]
internal sealed class PaletteSettings
{
	internal enum PaletteKind
	{
		WindowsType48,
		WindowsType56,
		WindowsType68,
		Websafe,
		Websafe216,
		BW,
		Sepia,
		Gray,
		Custom
	}

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private PaletteKind kind;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string filePath;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private byte[] data;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.Collections.Generic.List<PdfColor> fixedColors;

	/// <summary>
	/// ColorCount defaults to 256 and takes no part in Serialize.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int colorCount = 256;

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("XPalette constructor.")]
	public PaletteSettings()
	{
		kind = PaletteKind.WindowsType48;
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("XPalette constructor.")]
	public PaletteSettings(PaletteKind type)
	{
		kind = type;
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The type of palette.")]
	public PaletteKind Kind
	{
		get
		{
			return kind;
		}
		set
		{
			kind = value;
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The palette file path.")]
	public string FilePath
	{
		get
		{
			return filePath;
		}
		set
		{
			filePath = value;
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The palette data.")]
	public byte[] Data
	{
		get
		{
			return data;
		}
		set
		{
			data = value;
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The palette fixed colors.")]
	public System.Collections.Generic.IList<PdfColor> FixedColors
	{
		get
		{
			return fixedColors;
		}
		set
		{
			// The setter copies the incoming list, so later changes to the caller's list do not
			// show here, while the getter returns the stored list itself. A null value makes the
			// List constructor throw.
			fixedColors = new System.Collections.Generic.List<PdfColor>(value);
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The target number of colors in the palette.")]
	internal int ColorCount
	{
		get
		{
			return colorCount;
		}
		set
		{
			colorCount = value;
		}
	}

	internal string GetPaletteTypeName()
	{
		// Any non-null file path wins over kind. An empty path is returned too, and
		// BuildPaletteString then leaves out the PALETTE section.
		if (filePath != null)
		{
			return filePath;
		}
		switch (kind)
		{
		// The default branch covers WindowsType48, Custom and any unlisted value, and maps all of
		// them to the plain Windows reference name.
		default:
			return "GLUE_REF_WINDOWS";
		case PaletteKind.WindowsType56:
			return "GLUE_REF_WINDOWS56";
		case PaletteKind.WindowsType68:
			return "GLUE_REF_WINDOWS68";
		case PaletteKind.Websafe:
			return "GLUE_REF_WEBSAFE";
		case PaletteKind.Websafe216:
			return "GLUE_REF_WEBSAFE216";
		case PaletteKind.BW:
			return "GLUE_REF_BW";
		case PaletteKind.Sepia:
			return "GLUE_REF_SEPIA";
		case PaletteKind.Gray:
			return "GLUE_REF_GRAY";
		}
	}

	internal System.Collections.Generic.IList<PdfColor> GetFixedColorArray()
	{
		// Null and empty both give null, so Serialize writes no COLORS section.
		if (fixedColors == null || fixedColors.Count == 0)
		{
			return null;
		}
		PdfColor[] colors = new PdfColor[fixedColors.Count];
		for (int i = 0; i < colors.Length; i++)
		{
			colors[i] = fixedColors[i];
		}
		return colors;
	}

	internal string Serialize()
	{
		return BuildPaletteString(GetPaletteTypeName(), GetFixedColorArray(), Data);
	}

	/// <summary>
	/// For example, kind Gray with data {1, 2} and no colors gives PALETTE "GLUE_REF_GRAY" PALDATA
	/// 2 0x01 0x02.
	/// </summary>
	private static string BuildPaletteString(string name, System.Collections.Generic.IEnumerable<PdfColor> colors, byte[] paletteData)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		if (name != null && name.Length > 0)
		{
			stringBuilder.AppendFormat("PALETTE \"{0}\"", name);
		}
		if (colors != null)
		{
			System.Text.StringBuilder colorBuilder = new System.Text.StringBuilder();
			int count = 0;
			foreach (PdfColor item in colors)
			{
				count++;
				// Spaces in a color's string become underscores, which keeps each color a single
				// quoted token.
				colorBuilder.AppendFormat(" \"{0}\"", item.NativeColor.GetString().Replace(' ', '_'));
			}
			if (count > 0)
			{
				stringBuilder.AppendFormat(" COLORS {0}{1}", count, colorBuilder.ToString());
			}
		}
		// Each byte becomes a 0x-prefixed two-digit hex token after the length, so {0x0A, 0xFF}
		// gives " PALDATA 2 0x0A 0xFF".
		if (paletteData != null)
		{
			System.Text.StringBuilder dataBuilder = new System.Text.StringBuilder();
			foreach (byte value in paletteData)
			{
				dataBuilder.AppendFormat(" 0x{0}", value.ToString("X2"));
			}
			stringBuilder.AppendFormat(" PALDATA {0}{1}", paletteData.Length, dataBuilder.ToString());
		}
		return stringBuilder.ToString().TrimEnd(' ');
	}
}
