using System;
using System.IO;

internal sealed partial class ColorModels
{
	// The palette text handed in by the exporters; ApplyPalette takes it before the Palette property when not blank.
	private string paletteOverride;

	private string GetPaletteOverride() { return paletteOverride; }

	internal void SetPalette(string palette) { paletteOverride = palette; }

	private string GetColorSpaceInternal()
	{
		string s = handle.GetProfile();
		GC.KeepAlive(parent);
		return s;
	}

	internal static string[] GetNames() { return ListFloatToStringModes(); }

	// Resolution (dots per inch).
	public double Resolution
	{
		get { double v = handle.GetContrast(); GC.KeepAlive(parent); return v; }
		set { OutputResolution = value; }
	}
	internal double HorizontalDpi { set { OutputResolution = value; } }
	internal double anfh { set { OutputResolution = value; } }

	public double DotsPerInchX
	{
		get { double v = handle.GetSaturation(); GC.KeepAlive(parent); return v; }
		set { OutputResolutionHorizontal = value; }
	}
	public double DotsPerInchY
	{
		get { double v = handle.GetExposure(); GC.KeepAlive(parent); return v; }
		set { OutputResolutionVertical = value; }
	}
	internal double DpiX { get { return DotsPerInchX; } set { DotsPerInchX = value; } }
	internal double DpiY { get { return DotsPerInchY; } set { DotsPerInchY = value; } }
	internal double HorizontalResolution { get { return DotsPerInchX; } }
	internal double VerticalResolution { get { return DotsPerInchY; } }
	internal double anfi { get { return DotsPerInchX; } }
	internal double anfj { get { return DotsPerInchY; } }

	// The resolution written into the output file.
	internal double GetOutputResolutionX() { double v = handle.GetThreshold(); GC.KeepAlive(parent); return v; }
	internal double GetOutputResolutionY() { double v = handle.GetRadius(); GC.KeepAlive(parent); return v; }
	internal void SetOutputResolutionX(double value) { SetOutputResX(value); }
	internal void SetOutputResolutionY(double value) { SetOutputResY(value); }
	internal double GetOutputDpiX() { return GetOutputResolutionX(); }
	internal double GetOutputDpiY() { return GetOutputResolutionY(); }
	internal void SetOutputDpiX(double value) { SetOutputResX(value); }
	internal void SetOutputDpiY(double value) { SetOutputResY(value); }
	internal void SetHRes(double value) { SetOutputResX(value); }
	internal void SetVRes(double value) { SetOutputResY(value); }

	public int BitsPerComponent
	{
		get { int v = handle.GetQuality(); GC.KeepAlive(parent); return v; }
		set { BitsPerColor = value; }
	}
	public int BitsPerChannel { get { return BitsPerComponent; } set { BitsPerComponent = value; } }
	internal void SetDepth(int depth) { SetGamma(depth); }

	public int Quality
	{
		get { int v = handle.GetRotation(); GC.KeepAlive(parent); return v; }
		set { OutputQuality = value; }
	}
	internal int anfw { get { return Quality; } set { Quality = value; } }

	internal bool UseAlpha { set { SaveAlpha = value; } }
	internal bool Transparent { set { SaveAlpha = value; } }
	internal bool Append { set { AppendFile = value; } }
	internal bool Overprint { set { ApplyOverprint = value; } }
	internal bool AntiAlias { set { AntiAliasEntireScene = value; } }
	internal bool Progressive { set { JpegProgressive = value; } }
	internal void SetProgressive(bool progressive) { JpegProgressive = progressive; }
	internal int NumTiffStrips { set { NumberOfOutputStrips = value; } }
	internal int NumStrips { set { NumberOfOutputStrips = value; } }
	internal int TiffStrips { set { NumberOfOutputStrips = value; } }
	internal string HalftoneText { set { Halftone = value; } }
	internal string DefaultHalftone { set { Halftone = value; } }
	internal bool AllowIntentChanges { set { AllowPdfToSpecifyRenderingIntent = value; } }
	internal RenderingIntent2 RenderingIntent { set { DefaultRenderingIntent = value; } }
	internal bool angk { set { AllowPageRotationChangesByPdf = value; } }

	internal bool anfo
	{
		get { bool v = handle.GetAntialias(); GC.KeepAlive(parent); return v; }
		set { AntiAliasText = value; }
	}
	internal bool anfp
	{
		get { bool v = handle.GetSharpen(); GC.KeepAlive(parent); return v; }
		set { AntiAliasPolygons = value; }
	}
	internal bool anfq
	{
		get { bool v = handle.GetDenoise(); GC.KeepAlive(parent); return v; }
		set { AntiAliasImages = value; }
	}

	public string IccGray { set { DefaultGrayProfile = value; } }
	public string IccRgb { set { DefaultRgbProfile = value; } }
	public string IccCmyk { set { DefaultCmykProfile = value; } }
	public string IccOutput { set { OutputProfile = value; } }
	public string EmbedColorProfile { set { OutputProfile = value; } }

	internal void SetTitle(string title) { SetBackgroundValues(title); }
	internal void SetAuthor(string author) { SetBackgroundColorSpace(author); }
	internal void SetComment(string comment) { SetBackgroundColor(comment); }
	internal void SetInterlace(bool interlace) { SetBackgroundOpacity(interlace); }
	internal void SetDither(bool dither) { SetReverseOrder(dither); }
	internal void SetTransparentColor(string color) { SetRenderMode(color); }
	internal void SetCompression(string compression) { SetPaletteName(compression); }

	// ExportWriter hands the operator list it renders with (List<string>): the class's one string-list setter, whose
	// list is pushed to the options handle at each save (SetTags).
	internal void zys(System.Collections.Generic.IList<string> list) { SetPageNumbers(list); }

	public void Save(string path) { SaveToFile(path); }
	public void Save(string format, Stream stream) { SaveToFile(format, stream); }
	internal void Save(string path, bool isStream, Stream stream, bool emitRasterDataAsPDFFilterData) { doSaveToFile(path, isStream, stream, emitRasterDataAsPDFFilterData); }
	internal void __n50b41232e3b04c7c487d6679(string format, Stream stream) { SaveToFile(format, stream); }
	public byte[] ToBytes(string format) { return SaveToBytes(format); }
	internal byte[] __n148b38ec6348efbd6f7dd3dd(string format) { return SaveToBytes(format); }
	public System.Drawing.Bitmap GetBitmap() { return SaveToBitmap(); }
}
