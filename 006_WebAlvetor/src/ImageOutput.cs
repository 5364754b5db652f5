/*
 * Abstract base for an encoded image result. Subclasses supply the size, the bytes, the writing,
 * and the format chosen for given ExportOptions. The base maps that format to a file extension and
 * a MIME type. ExportOptions carries a quality value and either a fixed output format or, with a
 * null format, a render mode.
 */
using System;
using WebAlvetor.ImageGlue;

abstract partial class ImageOutput : IDisposable
{
	public readonly CodecOptions codec;

	public abstract void Dispose();

	public abstract int GetWidth();

	public abstract int GetHeight();

	public abstract EncodedFormat GetFormat(in ExportOptions options);

	public abstract byte[] ToBytes();

	public abstract void WriteTo(System.IO.Stream stream, in ExportOptions options);

	public abstract GeometryOperation CreateWriter();

	protected ImageOutput(CodecOptions codecOptions)
	{
		codec = codecOptions;
	}

	public string GetFileExtension(in ExportOptions options)
	{
		// Jpeg, Tiff and HdPhoto each have their own extension; every other format falls back to
		// the default string.
		switch (GetFormat(in options))
		{
			case EncodedFormat.Jpeg:
			return ManifestStrings.ResolveString(-42287510);

			case EncodedFormat.Tiff:
			return ManifestStrings.ResolveString(-42287492);

			case EncodedFormat.HdPhoto:
			return ManifestStrings.ResolveString(-42207424);
		}

		return ManifestStrings.ResolveString(-42287519);
	}

	public string GetMimeType(in ExportOptions options)
	{
		// Same mapping as GetFileExtension, with a default MIME type for any format not listed.
		switch (GetFormat(in options))
		{
			case EncodedFormat.Jpeg:
			return ManifestStrings.ResolveString(-42207313);

			case EncodedFormat.Tiff:
			return ManifestStrings.ResolveString(-42207300);

			case EncodedFormat.HdPhoto:
			return ManifestStrings.ResolveString(-42207347);
		}

		return ManifestStrings.ResolveString(-42207393);
	}

	internal partial struct ExportOptions
	{
		public PdfImageSupport.DisposableResource resource;
		public EncodedFormat? format;
		public int quality;
		public RenderFlag2 mode;

		public ExportOptions(PdfImageSupport.DisposableResource target, EncodedFormat outputFormat, int outputQuality)
		{
			resource = target;
			format = outputFormat;
			quality = outputQuality;
			mode = 0;
		}

		public ExportOptions(PdfImageSupport.DisposableResource target, int outputQuality, RenderFlag2 renderMode)
		{
			resource = target;
			// The format stays null here, while the first constructor sets a format and a mode of
			// 0.
			format = null;
			quality = outputQuality;
			mode = renderMode;
		}
	}
}
