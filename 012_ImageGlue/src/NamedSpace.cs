internal sealed class NamedSpace : ColorSpace
{
	/// <summary>Alternate String</summary>
	public readonly string Label;

	/// <summary>
	/// Always reports four components, whatever the label.
	/// </summary>
	public override ComponentCount GetComponents()
	{
		return ComponentCount.Four;
	}

	#region Add All Formats
	/// <summary>
	/// These statics are created during type initialisation, so the provider call must already be
	/// usable at that point.
	/// </summary>
	public static readonly ColorValue2 Zero = CreateNamed(ColorSpace.acji(), ColorIndex.Default, null);

	public static readonly ColorValue2 One = CreateNamed(ColorSpace.acji(), ColorIndex.Alpha, null);

	public static readonly ColorValue2 ZeroFallback = CreateUnnamed(ColorIndex.Default);

	public static readonly ColorValue2 OneFallback = CreateUnnamed(ColorIndex.Alpha);
	#endregion

	#region Constructors
	public NamedSpace(ColorSpaceBase dProvider, PdfObjectKind imgData, string fConv, string altString) : base(dProvider, imgData, fConv)
	{
		Label = altString;
	}

	private NamedSpace(ColorSpaceBase dProvider, string bsFC, string altString) : base(dProvider, bsFC)
	{
		Label = altString;
	}

	private NamedSpace(NamedSpace rep, aat[] ioSchemeMap) : base(rep, ioSchemeMap)
	{
		Label = rep.Label;
	}
	#endregion

	#region Statics
	/// <summary>
	/// Creates a color value in a new named space with the given label.
	/// </summary>
	public static ColorValue2 CreateNamed(ColorSpaceBase dProvider, ColorIndex format, string alternateString)
	{
		// Every call builds a separate space instance, so values created from it never share a
		// space.
		return new ColorSpace.chy(new NamedSpace(dProvider, "Colorspace", alternateString), format);
	}

	/// <summary>
	/// Creates a color value in a new named space without a label.
	/// </summary>
	public static ColorValue2 CreateUnnamed(ColorIndex format)
	{
		return new ColorSpace.chy(new NamedSpace(ColorSpace.acji(), "Colorspace", null), format);
	}
	#endregion Statics End
}
