/*
 * Wraps a raster image whose pixels come from rendering the current page of the inherited canvas,
 * and normalizes them to 8-bit, three-component RGB. The stream constructor loads the data,
 * fetches the rendered pixel map, rejects indexed and soft-masked images, and converts the rest.
 * The size constructor only records the dimensions and a pixel format. Pixel access goes through
 * CreateRegion and ReleaseRegion, and each region should be released so its data is refreshed
 * before the lock is disposed.
 */
using System;
using System.IO;

internal sealed class ImageBitmap : RasterImageBase
{
	private ColorPalette2 palette;
	private ColorFlags format;

	private ImageBitmap()
	{
	}

	public ImageBitmap(Stream stream)
	{
		this.LoadFromStream(stream);
		PixMap pixMap = this.GetPixMap();
		if (pixMap.ColorSpaceType == ColorSpaceKind.Indexed)
		{
			throw new NotImplementedException(ManifestStrings.ResolveString(-42228523));
		}
		if (pixMap.SoftMask != null)
		{
			throw new NotImplementedException(ManifestStrings.ResolveString(-42228474));
		}
		// Any component count other than three is converted to DeviceRGB, and then the depth is
		// forced to 8 bits, so the 24bpp format recorded below matches the pixel map.
		if (pixMap.ComponentCount != 3)
		{
			pixMap.Convert(new ColorSpaceConverter(pixMap.Document.IndirectObjectStore, ColorSpaceKind.DeviceRGB));
		}
		if (pixMap.BitsPerComponent != 8)
		{
			pixMap.ConvertBitsPerComponent(8);
		}
		this.SetFormat(ColorFlags.Format24bppRgb);
	}

	public ImageBitmap(RasterImageBase image)
	{
		throw new NotImplementedException(ManifestStrings.ResolveString(-42228355));
	}

	public ImageBitmap(int width, int height, ColorFlags flags = ColorFlags.Format24bppRgb)
	{
		if (flags == ColorFlags.Format8bppIndexed)
		{
			throw new NotImplementedException(ManifestStrings.ResolveString(-42228523));
		}
		if (flags == ColorFlags.Format32bppPArgb)
		{
			throw new NotImplementedException(ManifestStrings.ResolveString(-42228474));
		}
		this.SetSize(width, height);
		this.SetFormat(flags);
	}

	~ImageBitmap()
	{
		this.Dispose();
	}

	public override void Dispose()
	{
		this.canvas.Dispose();
		GC.SuppressFinalize(this);
	}

	public ColorFlags GetFormat()
	{
		return this.format;
	}

	private void SetFormat(ColorFlags flags)
	{
		this.format = flags;
	}

	public PixelBufferLock CreateRegion(ElementBounds bounds, LockMode mode, ColorFlags flags)
	{
		// Only the far edges are checked, so a region whose Right equals the width is accepted.
		if (bounds.Right() > this.GetWidth() || bounds.Bottom() > this.GetHeight())
		{
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42228386), bounds, ManifestStrings.ResolveString(-42228395));
		}
		return new PixelBufferLock(this.GetPixMap(), bounds, flags, mode == LockMode.Read);
	}

	public void ReleaseRegion(PixelBufferLock region)
	{
		region.Refresh();
		region.Dispose();
	}

	private PixMap GetPixMap()
	{
		// If rendering gives no pixel map, the canvas is reset, re-read from a resource's bytes
		// and rendered once more; a second null is returned as is.
		PixMap pixMap = ((PageRef)(object)this.canvas.IndirectObjectStore[this.canvas.CurrentPage]).RenderPage(false);
		if (pixMap == null)
		{
			byte[] data = this.canvas.Resources.GetBytes(ManifestStrings.ResolveString(-42287519));
			this.canvas.Reset();
			this.canvas.Read(data);
			pixMap = ((PageRef)(object)this.canvas.IndirectObjectStore[this.canvas.CurrentPage]).RenderPage(false);
		}
		return pixMap;
	}

	public ColorPalette2 GetColorSpace()
	{
		return this.palette;
	}

	public void ValidateColorSpace(ColorPalette2 colorSpace)
	{
		if (!object.ReferenceEquals(this.palette, colorSpace))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42228340));
		}
	}

	public void Save(Stream stream, GuidIdentifier id)
	{
		this.Save(stream, null, null);
	}

	public void Save(Stream stream, ClassIdEntry classId, ItemHolder holder)
	{
		// Only the first item's Quality is passed on; with no holder the stream is written with no
		// value.
		int? itemId = holder == null ? null : holder.Items[0].Quality;
		this.WriteToStream(stream, itemId);
	}
}
