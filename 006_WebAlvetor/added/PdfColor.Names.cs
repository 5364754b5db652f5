using System;

internal sealed partial class PdfColor
{
	internal int GetComponentCount()
	{
		int count = this.NativeColor.GetComponentCount();
		GC.KeepAlive(this);
		return count;
	}

	internal double GetComponent(int aindex)
	{
		if (aindex < 0 || aindex >= this.GetComponentCount())
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42385770));
		double value = this.NativeColor.GetComponent(aindex);
		GC.KeepAlive(this);
		return value;
	}

	internal double GetConvertedComponent(int acolorspace, int aindex)
	{
		using (PdfColor copy = new PdfColor(this.NativeColor.Copy()))
		{
			GC.KeepAlive(this);
			copy.ColorSpace = (PdfColor.Space) acolorspace;
			double value = copy.NativeColor.GetComponent(aindex);
			if (value < 0.0)
				value = 0.0;
			if (value > 1.0)
				value = 1.0;
			return value;
		}
	}

	internal double GetAlphaValue()
	{
		double value = this.NativeColor.GetAlphaExact();
		GC.KeepAlive(this);
		return value;
	}

	// ImageGlueHelpers.FormatRectangle hands a Color32 as (G, B, A, R): Color32 keeps the alpha first (R) and then red,
	// green, blue (G, B, A), as its FromBytes callers, the transform in ColorTransform3.cs (red scale on G, green on B, blue on A) and
	// InvariantNumbers.FormatTriple (the colour's three bytes G, B, A) use it: red, green, blue, alpha = SetRgb's four ints.
}
