/*
 * Holds a fixed set of image rendering options: a transform, three weight arrays, two index maps,
 * an intensity, a channel, four margins, flags, brightness, contrast and a smoothing switch. Every
 * setter is private, so values come only from the internal constructor or from Clone. The
 * constructor turns an integer mode into flag bits. Clone makes a deep copy of the arrays and
 * transform but drops the binding. Validate hands a name to that binding, when there is one, and
 * always accepts it.
 */
using System;
using System.ComponentModel;

internal sealed partial class ImageOptions : ICloneable, INameValidator
{
	private string name;

	private AffineTransform pixelBuffer;

	private double[] weightsA;

	private double[] weightsB;

	private double[] weightsC;

	private int[] indexMapA;

	private int[] indexMapB;

	private double intensity;

	private int channel;

	private double marginLeft;

	private double marginTop;

	private double marginRight;

	private double marginBottom;

	private OptionFlags flags;

	private double brightness;

	private double contrast;

	private bool smoothed;

	/// <summary>
	/// Receives names passed to Validate; it may be null, and a clone always has null here.
	/// </summary>
	private PinnedBufferBinding binding;

	/// <summary>
	/// Used only by Clone, which fills every field afterwards; the transform created here is
	/// disposed there.
	/// </summary>
	private ImageOptions()
	{
		SetPixelBuffer(new AffineTransform());
	}

	/// <summary>
	/// Arrays and the buffer are stored by reference, not copied, so later changes by the caller
	/// show through the getters.
	/// </summary>
	internal ImageOptions(PinnedBufferBinding binding, AffineTransform buffer, string name, double[] weightsA, double[] weightsB, double[] weightsC, int[] indexMapA, int[] indexMapB, double intensity, int channel, double marginLeft, double marginTop, double marginRight, double marginBottom, int mode, double brightness, double contrast, bool smoothed)
	{
		SetBinding(binding);
		SetPixelBuffer(buffer);
		SetName(name);
		SetWeightsA(weightsA);
		SetWeightsB(weightsB);
		SetWeightsC(weightsC);
		SetIndexMapA(indexMapA);
		SetIndexMapB(indexMapB);
		Intensity = intensity;
		Channel = channel;
		SetMarginLeft(marginLeft);
		SetMarginTop(marginTop);
		SetMarginRight(marginRight);
		SetMarginBottom(marginBottom);
		// Modes 0 to 7 map to flag sets: mode 6 sets Mask, Invert and Outline, mode 7 sets Outline
		// only, mode 3 sets nothing, and any mode above 7 sets nothing.
		if (mode == 0 || mode == 2 || mode == 4 || mode == 6)
		{
			SetFlags(GetFlags() | OptionFlags.Mask);
		}
		if (mode == 1 || mode == 2 || mode == 5 || mode == 6)
		{
			SetFlags(GetFlags() | OptionFlags.Invert);
		}
		if (mode == 4 || mode == 5 || mode == 6 || mode == 7)
		{
			SetFlags(GetFlags() | OptionFlags.Outline);
		}
		SetBrightness(brightness);
		SetContrast(contrast);
		SetSmoothed(smoothed);
	}

	/// <summary>
	/// Always returns true, so no name is ever rejected here; the only effect is the optional call
	/// to Apply.
	/// </summary>
	public bool Validate(string value)
	{
		if (GetBinding() != null)
		{
			GetBinding().Apply(value);
		}
		return true;
	}

	public object Clone()
	{
		// The new object already owns a fresh transform from the private constructor, which is
		// disposed before a copy of this one's Values replaces it.
		ImageOptions copy = new ImageOptions();
		// The binding is not carried over, so Validate on the copy has no effect.
		copy.SetBinding(null);
		copy.SetName(GetName());
		copy.GetPixelBuffer().Dispose();
		copy.SetPixelBuffer(new AffineTransform(GetPixelBuffer().Values));
		// A null array stays null in the copy; otherwise the elements are copied into a new array.
		copy.SetWeightsA((GetWeightsA() == null) ? null : ((double[])GetWeightsA().Clone()));
		copy.SetWeightsB((GetWeightsB() == null) ? null : ((double[])GetWeightsB().Clone()));
		copy.SetWeightsC((GetWeightsC() == null) ? null : ((double[])GetWeightsC().Clone()));
		copy.SetIndexMapA((GetIndexMapA() == null) ? null : ((int[])GetIndexMapA().Clone()));
		copy.SetIndexMapB((GetIndexMapB() == null) ? null : ((int[])GetIndexMapB().Clone()));
		copy.Intensity = Intensity;
		copy.Channel = Channel;
		copy.SetMarginLeft(GetMarginLeft());
		copy.SetMarginTop(GetMarginTop());
		copy.SetMarginRight(GetMarginRight());
		copy.SetMarginBottom(GetMarginBottom());
		copy.SetFlags(GetFlags());
		copy.SetBrightness(GetBrightness());
		copy.SetContrast(GetContrast());
		copy.SetSmoothed(IsSmoothed());
		return copy;
	}

	public string GetName()
	{
		return name;
	}

	private void SetName(string value)
	{
		name = value;
	}

	public AffineTransform GetPixelBuffer()
	{
		return pixelBuffer;
	}

	private void SetPixelBuffer(AffineTransform value)
	{
		pixelBuffer = value;
	}

	/// <summary>
	/// Returns the stored array itself, so a caller changing its elements changes these options and
	/// nothing else guards them.
	/// </summary>
	public double[] GetWeightsA()
	{
		return weightsA;
	}

	private void SetWeightsA(double[] value)
	{
		weightsA = value;
	}

	public double[] GetWeightsB()
	{
		return weightsB;
	}

	private void SetWeightsB(double[] value)
	{
		weightsB = value;
	}

	public double[] GetWeightsC()
	{
		return weightsC;
	}

	private void SetWeightsC(double[] value)
	{
		weightsC = value;
	}

	public int[] GetIndexMapA()
	{
		return indexMapA;
	}

	private void SetIndexMapA(int[] value)
	{
		indexMapA = value;
	}

	public int[] GetIndexMapB()
	{
		return indexMapB;
	}

	private void SetIndexMapB(int[] value)
	{
		indexMapB = value;
	}

	/// <summary>
	/// DefaultValue is metadata only and does not set the field; the constructor assigns the value
	/// given, and the private constructor leaves it at 0.
	/// </summary>
	[DefaultValue(1.0)]
	public double Intensity
	{
		get
		{
			return intensity;
		}
		private set
		{
			intensity = value;
		}
	}

	/// <summary>
	/// As with Intensity, the -1 default is not applied by any constructor here.
	/// </summary>
	[DefaultValue(-1)]
	public int Channel
	{
		get
		{
			return channel;
		}
		private set
		{
			channel = value;
		}
	}

	public double GetMarginLeft()
	{
		return marginLeft;
	}

	private void SetMarginLeft(double value)
	{
		marginLeft = value;
	}

	public double GetMarginTop()
	{
		return marginTop;
	}

	private void SetMarginTop(double value)
	{
		marginTop = value;
	}

	public double GetMarginRight()
	{
		return marginRight;
	}

	private void SetMarginRight(double value)
	{
		marginRight = value;
	}

	public double GetMarginBottom()
	{
		return marginBottom;
	}

	private void SetMarginBottom(double value)
	{
		marginBottom = value;
	}

	public OptionFlags GetFlags()
	{
		return flags;
	}

	private void SetFlags(OptionFlags value)
	{
		flags = value;
	}

	internal bool HasMask()
	{
		return (GetFlags() & OptionFlags.Mask) != 0;
	}

	internal bool HasInvert()
	{
		return (GetFlags() & OptionFlags.Invert) != 0;
	}

	/// <summary>
	/// True only when neither Mask nor Invert is set; Outline is not checked, so mode 7, which sets
	/// only Outline, counts as none.
	/// </summary>
	internal bool IsNone()
	{
		if (!HasMask())
		{
			return !HasInvert();
		}
		return false;
	}

	public double GetBrightness()
	{
		return brightness;
	}

	private void SetBrightness(double value)
	{
		brightness = value;
	}

	public double GetContrast()
	{
		return contrast;
	}

	private void SetContrast(double value)
	{
		contrast = value;
	}

	public bool IsSmoothed()
	{
		return smoothed;
	}

	private void SetSmoothed(bool value)
	{
		smoothed = value;
	}

	private PinnedBufferBinding GetBinding()
	{
		return binding;
	}

	private void SetBinding(PinnedBufferBinding value)
	{
		binding = value;
	}
}
