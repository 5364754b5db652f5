/*
 * PolylineShape reads a points attribute into PagePoints, sets Bounds from them and emits a move
 * followed by line segments when the clip mode allows it. RasterReader locks a PixMap's pixel
 * buffer after forcing three components and a bit depth matching the color space, and it checks
 * the buffer size against stride times height. It then narrows to a region through a byte offset,
 * and the reported width and height change to that region's size.
 */
using System;
using System.Collections.Generic;

internal sealed class PolylineShape : ButtonEventController
{
	private List<PagePoint> points;

	/// <summary>
	/// The element name is set before ReadAttributes, because attributes are read right away in the
	/// constructor.
	/// </summary>
	public PolylineShape(ElementBase2 doc) : base(doc, new ButtonEventController.ButtonEventState())
	{
		ElementName = StringTable.GetString(1990286618);
		ReadAttributes();
	}

	public override void ReadAttributes()
	{
		base.ReadAttributes();

		// Every attribute is visited; a repeated points attribute replaces the earlier list, and
		// the reader is moved back to the element afterwards.
		if (reader.HasAttributes)
		{
			while (reader.MoveToNextAttribute())
			{
				if (reader.Name == StringTable.GetString(1990286613))
				{
					string attrPoints = reader.Value;

					points = PointParser.ParsePoints(attrPoints);
				}
			}

			// Move back to the element
			reader.MoveToElement();
		}
	}

	public sealed override void Apply(ContentStreamWriter writer, PageState state, DrawArgs args)
	{
		// With no points, nothing is emitted, not even ClosePath.
		if (points == null || points.Count <= 0)
			return;

		PagePoint gen;
		// The cursor is taken from Advance only when args exist, and it is restored through
		// SetTarget at the end.
		ElementBase2.Cursor cursor = (null != args) ? Advance(args) : null;
		int i;

		writer.ClosePath();

		BoundsAccumulator rec = new BoundsAccumulator();
		for (int index = 0; index < points.Count; index++)
		{
			PagePoint node = points[index];
			rec.Include(node.X, node.Y);
		}

		Bounds = rec.GetBounds();

		ButtonEventController.DrawMode clipped = Apply(writer);

		// With DrawMode.None no segments are written, but DispatchEvent still runs.
		if (clipped != ButtonEventController.DrawMode.None && points.Count > 0)
		{
			gen = points[0];
			writer.MoveTo(gen.X, gen.Y);
			for (i = 1; i < points.Count; i++)
			{
				gen = points[i];
				writer.LineTo(gen.X, gen.Y); //  add to the path
			}
		}

		DispatchEvent(writer, clipped);

		if (cursor != null)
			SetTarget(cursor);
	}
}

internal sealed partial class RasterReader : IDisposable
{
	#region Constructors

	/// <summary>
	/// When copyData is true, the reader works on a clone added to the document's atoms, and
	/// Dispose releases that clone. When it is false, the caller's PixMap is changed in place.
	/// </summary>
	internal RasterReader(PixMap data, CellBounds rect, ColorSpaceKind2 colorSpace, bool copyData)
	{
		_data = data;
		_rect = rect;
		_copyData = copyData;
		InitWidth(_data.Width);
		InitHeight(_data.Height);
		InitColorSpace(colorSpace);
		Open();
	}

	/// <summary>
	/// Dispose suppresses finalization, so this runs only when Dispose was never called.
	/// </summary>
	~RasterReader()
	{
		Dispose();
	}

	#endregion Constructors

	#region Methods

	/// <summary>
	/// On a second call the fields are already null, so only the sizes and color space are reset.
	/// </summary>
	public void Dispose()
	{
		if (_buffer != null)
			_buffer.Dispose();
		_buffer = null;
		if (_data != null && _copyData)
			_data.Dispose();
		_data = null;
		InitStride(0);
		InitBitsPerComponent(0);
		InitHeight(0);
		InitWidth(0);
		InitColorSpace(ColorSpaceKind2.Undefined);
		System.GC.SuppressFinalize(this);
	}

	public int GetWidth()
	{
		return _width;
	}

	private void InitWidth(int value)
	{
		_width = value;
	}

	public int GetHeight()
	{
		return _height;
	}

	private void InitHeight(int value)
	{
		_height = value;
	}

	public ColorSpaceKind2 GetColorSpace()
	{
		return _colorSpace;
	}

	private void InitColorSpace(ColorSpaceKind2 value)
	{
		_colorSpace = value;
	}

	public int GetBitsPerComponent()
	{
		return _bitsPerComponent;
	}

	private void InitBitsPerComponent(int value)
	{
		_bitsPerComponent = value;
	}

	public int GetStride()
	{
		return _stride;
	}

	private void InitStride(int value)
	{
		_stride = value;
	}

	internal uint GetDataLength()
	{
		if (_buffer == null)
			return 0u;
		// Returns the bytes from the region's start offset to the end of the locked buffer.
		return _buffer.size - (uint)_offset;
	}

	private void Open()
	{
		if (_copyData)
		{
			PixMap copy = (PixMap)_data.Clone();
			_data.Document.Atoms.Add(copy);
			_data = copy;
		}

		if (!_data.IsValid())
			throw new Exception(StringTable.GetString(1990276304));

		// Any component count other than 3 is switched to DeviceRGB.
		if (_data.ComponentCount != 3)
			_data.SetColorSpace(new ColorSpace4(_data.Document.Atoms, ColorSpaceKind.DeviceRGB));

		ConfigureChannels();

		if (GetBitDepth(GetColorSpace()) != _data.BitsPerComponent)
			_data.SetBitsPerComponent(GetBitDepth(GetColorSpace()));

		// The stride rounds up to whole bytes: a width of 10 at 5 bits gives (50 + 7) / 8 = 7.
		InitStride((GetWidth() * GetBitsPerComponent() + 7) / 8);

		_buffer = _data.LockBuffer(false);
		if (_buffer == null)
			throw new Exception(StringTable.GetString(1990276351));

		// The locked buffer must hold exactly stride times height bytes, with no padding.
		if (GetStride() * GetHeight() != (long)_buffer.size)
			throw new Exception(StringTable.GetString(1990273831));

		SetRegion(_rect);
	}

	/// <summary>
	/// Reload does nothing for a copied raster. A 565 raster is switched to 24-bit with 8 bits per
	/// component before the stride is recomputed.
	/// </summary>
	internal void Reload()
	{
		if (_copyData)
			return;

		if (_buffer != null)
		{
			_buffer.Dispose();
			_buffer = null;
		}

		if (GetColorSpace() == ColorSpaceKind2.Format16bppRgb565)
		{
			_data.SetBitsPerComponent(8);
			InitColorSpace(ColorSpaceKind2.Format24bppRgb);
		}

		ConfigureChannels();

		InitStride((_data.Width * GetBitsPerComponent() + 7) / 8);
		_buffer = _data.LockBuffer(false);
	}

	internal void SetRegion(CellBounds rect)
	{
		// Corners are ordered first, so a rectangle with its edges reversed gives the same region.
		int left = Math.Min(rect.Left(), rect.Right());
		int top = Math.Min(rect.Top(), rect.Bottom());
		int right = Math.Max(rect.Left(), rect.Right());
		int bottom = Math.Max(rect.Top(), rect.Bottom());

		// Right and bottom may equal the width and height, so the region is checked against the
		// current size, which is already the previous region's size after an earlier call.
		if (left < 0 || top < 0 || right > GetWidth() || bottom > GetHeight())
			throw new ArgumentOutOfRangeException(StringTable.GetString(1990273875), rect, StringTable.GetString(1990276219));

		// The left edge must fall on a byte boundary: at 5 bits, left 3 gives 15 and is rejected,
		// while left 8 gives 40 and is accepted.
		if (left * GetBitsPerComponent() % 8 != 0)
			throw new ArgumentException(StringTable.GetString(1990273894));

		// At 8 bits with stride 30, top 2 and left 4, the offset is 30 * 2 + 4 = 64.
		_offset = GetStride() * top + GetBitsPerComponent() * left / 8;
		InitWidth(right - left);
		InitHeight(bottom - top);
	}

	internal static int GetBitDepth(ColorSpaceKind2 colorSpace)
	{
		if (colorSpace != ColorSpaceKind2.Format16bppRgb565)
			return 8;
		// Rgb565 uses 5 bits per component; every other color space uses 8.
		return 5;
	}

	#endregion Methods

	#region Fields

	private PixMap _data;
	private CellBounds _rect;
	private bool _copyData;
	private int _offset;
	private NativeHandle _buffer;
	private int _width;
	private int _height;
	private ColorSpaceKind2 _colorSpace;
	private int _bitsPerComponent;
	private int _stride;

	#endregion Fields
}
