/// <summary>
/// Collects flattening settings, turns them into a pipe-separated option string, and sends it to
/// each PDF page through the page handle's InvokeMethod. Each reply is split into similarity
/// numbers, which are stored per page in Similarities, and trailing log text, which is appended to
/// FlattenLog. Both page overloads check the license first, and the document overload passes the
/// catalog's page tree to the page-set overload. The page-set overload validates every page before
/// touching any, so one non-PDF page stops the whole call before any page is flattened.
/// </summary>
[System.ComponentModel.Category("Component")]
internal sealed class FlattenTransOperation : OperationBase
{
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private double resolution;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private double backdropAlpha;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ColorModels.ColorModel colorSpace;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string grayProfilePath = "DEFAULT";

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string rgbProfilePath = "DEFAULT";

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string cmykProfilePath = "DEFAULT";

	/// <summary>
	/// Only ParseResult changes this, and only by appending, so text from earlier calls stays ahead
	/// of later text.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string flattenLog;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool antiAliasText = true;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool antiAliasPolygons;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool flattenAnnotations = true;

	private FlattenConfidence confidence;

	/// <summary>
	/// Keyed by page: flattening a page again overwrites its entry, and an entry is null when the
	/// reply carried no numbers.
	/// </summary>
	private System.Collections.Generic.Dictionary<PageRef, float[]> similarities = new System.Collections.Generic.Dictionary<PageRef, float[]>();

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("FlattenTransOperation constructor.")]
	public FlattenTransOperation()
	{
		// Defaults are 72 dpi, an opaque backdrop and RGB compositing; the other settings take
		// their field initializers.
		resolution = 72.0;
		backdropAlpha = 1.0;
		colorSpace = ColorModels.ColorModel.Rgb;
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Gets or sets a value indicating whether annotations are to be flattened.")]
	public bool FlattenAnnotations
	{
		get
		{
			return flattenAnnotations;
		}
		set
		{
			flattenAnnotations = value;
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The rasterized resolution in dots per inch.")]
	public double ResolutionDpi
	{
		get
		{
			return resolution;
		}
		set
		{
			resolution = value;
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Whether to anti-alias rasterized text.")]
	public bool AntiAliasText
	{
		get
		{
			return antiAliasText;
		}
		set
		{
			antiAliasText = value;
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Whether to anti-alias rasterized polygons.")]
	public bool AntiAliasPolygons
	{
		get
		{
			return antiAliasPolygons;
		}
		set
		{
			antiAliasPolygons = value;
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Compositing ColorSpace (Gray (Grey), RGB, CMYK)")]
	public ColorModels.ColorModel ColorSpace
	{
		get
		{
			return colorSpace;
		}
		set
		{
			colorSpace = value;
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Log message with details on the previous Flattening operation")]
	public string FlattenLog
	{
		get
		{
			return flattenLog;
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The alpha of the backdrop, range 0..1 (default 1)")]
	public double BackdropAlpha
	{
		get
		{
			return backdropAlpha;
		}
		set
		{
			// NaN fails both comparisons, so it is rejected along with values outside 0..1.
			if (!(value >= 0.0) || !(value <= 1.0))
			{
				throw WebAlvetor.ImageGlue.Internal.IGException.Create("Alpha must be in range 0.0 -> 1.0");
			}
			backdropAlpha = value;
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The path to the default Gray ICC color profile.")]
	public string GrayProfilePath
	{
		get
		{
			return grayProfilePath;
		}
		set
		{
			grayProfilePath = value;
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The path to the default RGB ICC color profile.")]
	public string RgbProfilePath
	{
		get
		{
			return rgbProfilePath;
		}
		set
		{
			rgbProfilePath = value;
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The path to the default CMYK ICC color profile.")]
	public string CmykProfilePath
	{
		get
		{
			return cmykProfilePath;
		}
		set
		{
			cmykProfilePath = value;
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("In addition to flattening, compute the confidence of the Flattening operation")]
	public FlattenConfidence Confidence
	{
		get
		{
			return confidence;
		}
		set
		{
			confidence = value;
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The before and after similarity for the completed Flattening operation.")]
	public System.Collections.Generic.Dictionary<PageRef, float[]> Similarities
	{
		get
		{
			return similarities;
		}
		set
		{
			similarities = value;
		}
	}

	[System.ComponentModel.Category("Operation")]
	public void Flatten(Document2 canvas)
	{
		Flatten(canvas.IndirectObjectStore.Catalog.Pages);
	}

	[System.ComponentModel.Category("Operation")]
	public void Flatten(PageRef canvasBoxes)
	{
		CheckLicense();
		if (canvasBoxes.Soup == null)
		{
			throw WebAlvetor.ImageGlue.Internal.IGException.Create("You cannot Flatten a non-PDF page or box.");
		}
		string message = BuildOptions();
		string str = canvasBoxes.Handle.InvokeMethod(LookupKeys2.LookupKey007, 0, 0, message);
		Similarities[canvasBoxes] = ParseResult(str);
		// GC.KeepAlive keeps the page reachable until its reply has been parsed and stored.
		System.GC.KeepAlive(canvasBoxes);
	}

	[System.ComponentModel.Category("Operation")]
	public void Flatten(PageNode canvasSet)
	{
		CheckLicense();
		System.Collections.Generic.List<PageRef> pages = canvasSet.CollectPages();
		// An empty page set returns right after the license check, so BuildOptions and its range
		// check never run.
		if (pages.Count <= 0)
		{
			return;
		}
		foreach (PageRef item in pages)
		{
			if (item.Soup == null)
			{
				throw WebAlvetor.ImageGlue.Internal.IGException.Create("You cannot Flatten a non-PDF page or box.");
			}
		}
		string message = BuildOptions();
		foreach (PageRef page in pages)
		{
			_ = page.Soup;
			string str = page.Handle.InvokeMethod(LookupKeys2.LookupKey007, 0, 0, message);
			Similarities[page] = ParseResult(str);
			System.GC.KeepAlive(page);
		}
	}

	private static void CheckLicense()
	{
		if (!ImageGlueSettings.IsLicensedState())
		{
			throw WebAlvetor.ImageGlue.Internal.IGException.Create("Flatten ImageOperation cannot be applied because you lack the PDF to Image Component license");
		}
	}

	/// <summary>
	/// The last '|'-separated part is log text and every earlier part is an invariant-culture
	/// float, so "0.98|0.95|done" yields {0.98, 0.95} and appends "done". A reply with no '|' gives
	/// null and counts entirely as log text. A trailing '|' leaves nothing to append, and a
	/// non-numeric field makes float.Parse throw.
	/// </summary>
	private float[] ParseResult(string r)
	{
		// A null reply returns null and adds no log text.
		if (r == null)
		{
			return null;
		}
		System.Globalization.CultureInfo invariantCulture = System.Globalization.CultureInfo.InvariantCulture;
		float[] values = null;
		string[] parts = r.Split('|');
		int count = parts.Length - 1;
		if (count > 0)
		{
			values = new float[count];
			if (count > 0)
			{
				for (int i = 0; i < count; i++)
				{
					values[i] = float.Parse(parts[i], invariantCulture);
				}
			}
		}
		// Split always yields at least one part, so parts[count] is the log part even when count
		// is 0.
		if (parts[count] != "")
		{
			flattenLog += parts[count];
		}
		return values;
	}

	/// <summary>
	/// Confidence must cast to 0, 1 or 2. The fields are written in a fixed order, each followed by
	/// '|', so the defaults give "72|DEFAULT|DEFAULT|DEFAULT|Rgb|1|TRUE|FALSE|TRUE|0|". Profile
	/// paths are inserted as they are, so the field positions hold only while no path contains '|'.
	/// </summary>
	private string BuildOptions()
	{
		int confidenceLevel = (int)Confidence;
		if (confidenceLevel < 0 || confidenceLevel > 2)
		{
			throw new System.ArgumentOutOfRangeException("IceOp");
		}
		System.IFormatProvider invariantCulture = System.Globalization.CultureInfo.InvariantCulture;
		return resolution.ToString(invariantCulture) + "|" + grayProfilePath + "|" + rgbProfilePath + "|" + cmykProfilePath + "|" + colorSpace.ToString() + "|" + backdropAlpha.ToString(invariantCulture) + "|" + (antiAliasText ? "TRUE" : "FALSE") + "|" + (antiAliasPolygons ? "TRUE" : "FALSE") + "|" + (flattenAnnotations ? "TRUE" : "FALSE") + "|" + confidenceLevel.ToString(invariantCulture) + "|";
	}
}
