using System;
using System.ComponentModel;

internal partial class ManagedImage
{
	/// <summary>The number of frames in the image.</summary>
	[Category("Settings"), Description("The number of frames in the image.")]
	public virtual int FrameCount
	{
		get {
			if (!IsImageSource())
				return this.StateC;
			int result = this.Engine.GetFrameCount();
			GC.KeepAlive(this);
			return result;
		}
	}

	/// <summary>The default frame rate for a moving image.</summary>
	[Category("Settings"), Description("The default frame rate for a moving image.")]
	public virtual double FrameRate
	{
		get {
			if (!IsImageSource())
				return this.Scale;
			double result = this.Engine.GetFrameRate();
			GC.KeepAlive(this);
			return result;
		}
	}

	/// <summary>The width of the current frame (pixels).</summary>
	[Category("Settings"), Description("The width of the current frame (pixels).")]
	public virtual int FrameWidth
	{
		get {
			if (!IsImageSource())
				return (int)this.Gamma;
			int result = this.Engine.GetWidth();
			GC.KeepAlive(this);
			return result;
		}
	}

	/// <summary>The height of the current frame (pixels).</summary>
	[Category("Settings"), Description("The height of the current frame (pixels).")]
	public virtual int FrameHeight
	{
		get {
			if (!IsImageSource())
				return (int)this.Threshold;
			int result = this.Engine.GetHeight();
			GC.KeepAlive(this);
			return result;
		}
	}

	/// <summary>Whether the image specifies the resolution.</summary>
	[Category("Settings"), Description("Whether the image specifies the resolution.")]
	public virtual bool HasResolution
	{
		get {
			// A managed reader never reports a real resolution.
			if (!IsImageSource())
				return false;
			bool result = this.Engine.HasRealRes();
			GC.KeepAlive(this);
			return result;
		}
	}

	/// <summary>The horizontal resolution of the current frame (DPI).</summary>
	[Category("Settings"), Description("The horizontal resolution of the current frame (DPI).")]
	public virtual double HorizontalResolution
	{
		get {
			if (!IsImageSource())
				return this.Tolerance;
			double result = this.Engine.GetHRes();
			GC.KeepAlive(this);
			return result;
		}
	}

	/// <summary>The vertical resolution of the current frame (DPI).</summary>
	[Category("Settings"), Description("The vertical resolution of the current frame (DPI).")]
	public virtual double VerticalResolution
	{
		get {
			if (!IsImageSource())
				return this.Opacity;
			double result = this.Engine.GetVRes();
			GC.KeepAlive(this);
			return result;
		}
	}

	/// <summary>The type of image.</summary>
	[Category("Settings"), Description("The type of image.")]
	public virtual string ImageType
	{
		get {
			if (IsImageSource()) {
				string result = this.Engine.GetImageType();
				GC.KeepAlive(this);
				return result;
			}
			// OpenOffice, Pdf and Svg readers all report "PDF". Any module not listed yields an
			// empty string.
			switch (this.loader.Module) {
				case ImportModuleKind.SwfVector: return "SWF";
				case ImportModuleKind.Xps: return "XPS";
				case ImportModuleKind.XpsAny: return "XPS";
				case ImportModuleKind.OpenOffice: return "PDF";
				case ImportModuleKind.Pdf: return "PDF";
				case ImportModuleKind.Svg: return "PDF";
				default: break;
			}
			return "";
		}
	}

	/// <summary>The physical bounds of the image in points.</summary>
	[Category("Settings"), Description("The physical bounds of the image in points.")]
	public virtual XRect2 PhysicalBounds
	{
		get {
			if (!IsImageSource())
				return this.BoundsCache;
			XRect2 result = new XRect2(this.Engine.GetBoundingBox(), this.FrameHeight, this);
			GC.KeepAlive(this);
			return result;
		}
	}

	/// <summary>The current selection rectangle.</summary>
	[Category("Settings"), Description("The current selection rectangle.")]
	public virtual XRect2 SelectionRectangle
	{
		get {
			if (!IsImageSource())
				return this.SelectionBox;
			XRect2 result = new XRect2(this.Engine.GetSelection(), this.FrameHeight, this);
			GC.KeepAlive(this);
			return result;
		}
	}

	/// <summary>The document a managed reader loaded the frames into.</summary>
	internal Document2 SourceDocument
	{
		get { return this.Frames; }
		set { this.Frames = value; }
	}

	/// <summary>The native image.</summary>
	internal ImageHandle2 NativeImage
	{
		get { return this.Engine; }
	}

	// CurrentFrame's getter: the frame the setter stored in managed mode, else the engine's frame.
	private int ReadCurrentFrame()
	{
		if (!IsImageSource())
			return this.SelectedFrame;
		int result = this.Engine.GetFrame();
		GC.KeepAlive(this);
		return result;
	}

	// AutoRotate: SetSmoothing stores it in Smoothing in managed mode, else sends it to the engine.
	internal bool GetSmoothing()
	{
		if (!IsImageSource())
			return this.Smoothing;
		bool result = this.Engine.GetAutoRotate();
		GC.KeepAlive(this);
		return result;
	}

	// The natural rotation: SetCompression stores the page rotation in managed mode
	// (XImage.SetImageAutoRotation hands it PageRef.Rotation), the engine reports it otherwise.
	internal int GetRotation()
	{
		if (!IsImageSource())
			return this.compression;
		int result = this.Engine.GetRotation();
		GC.KeepAlive(this);
		return result;
	}

	internal int GetDepth()
	{
		int result = this.Engine.GetDepth();
		GC.KeepAlive(this);
		return result;
	}

	internal double GetDuration()
	{
		double result = this.Engine.GetDuration();
		GC.KeepAlive(this);
		return result;
	}

	// The movie clock; SetFrameRate(time) sets it.
	internal double GetMovieTime()
	{
		double result = this.Engine.GetTime();
		GC.KeepAlive(this);
		return result;
	}

	internal bool HasColorProfile()
	{
		bool result = this.Engine.HasColorProfile();
		GC.KeepAlive(this);
		return result;
	}

	internal bool HasTransparentColor()
	{
		bool result = this.Engine.HasTransparentColor();
		GC.KeepAlive(this);
		return result;
	}

	internal bool IsRaster()
	{
		bool result = this.Engine.IsRaster();
		GC.KeepAlive(this);
		return result;
	}

	// SetProperty(ColorSpaceKind) sends (int)value; the engine reports the same code.
	internal ColorSpaceKind GetColorSpace()
	{
		ColorSpaceKind result = (ColorSpaceKind)this.Engine.GetColorSpace();
		GC.KeepAlive(this);
		return result;
	}

	/// <summary>
	/// The selection operation codes: SelectOptions casts its SelectionType straight to this type,
	/// "so the order None, All, Color, NotColor must match the operation codes".
	/// </summary>
	internal enum ImageOperation
	{
		None,
		All,
		Color,
		NotColor
	}
}
