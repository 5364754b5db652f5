/*
 * Reads colour-fill lists, stroke lists and path records from a RecordParser. Every step returns
 * null on success or a resolved message on failure, and adds the bytes it consumed to a shared
 * position counter. Stream, position and reset state live in the wrapped DualListCache, and one of
 * four RecordReaderBase variants is handed to it as its list reader. The variants differ in how
 * counts are encoded, whether colours take three or four bytes, and which stroke layout is read.
 * ReadPaths and ReadPathsWithDefaultPaint turn decoded edges into PathBuilder2 objects through
 * PathSegmentBuilder.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// As a struct, a copy shares only the reader instances already created; a Get call made on the
/// copy before that creates its own reader.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct RecordReader : IDisposable
{
	/// <summary>
	/// All stream access goes through this cache; the stream and position methods below only
	/// forward to it.
	/// </summary>
	private DualListCache<ColorSpaceBase, NumericSlotBase> cache;
	private RecordReader.PackedRecordReader packedReader;
	private RecordReader.PackedRecordReaderV2 packedReaderV2;
	private RecordReader.WideRecordReader wideReader;
	private RecordReader.WideIndexedReader wideIndexedReader;

	public RecordParser GetStream()
	{
		return this.cache.GetStream();
	}

	public void SetStream(RecordParser stream)
	{
		this.cache.SetStream(stream);
	}

	public uint GetPosition()
	{
		return this.cache.GetPosition();
	}

	public void SetPosition(uint position)
	{
		this.cache.SetPosition(position);
	}

	/// <summary>
	/// Each Get method creates its reader on the first call and returns the same instance
	/// afterwards; the readers have no fields, so one per kind is enough.
	/// </summary>
	public RecordReader.RecordReaderBase GetPackedRecordReader()
	{
		if (this.packedReader == null)
		{
			this.packedReader = new RecordReader.PackedRecordReader();
		}
		return this.packedReader;
	}

	public RecordReader.RecordReaderBase GetPackedRecordReaderV2()
	{
		if (this.packedReaderV2 == null)
		{
			this.packedReaderV2 = new RecordReader.PackedRecordReaderV2();
		}
		return this.packedReaderV2;
	}

	public RecordReader.RecordReaderBase GetWideRecordReader()
	{
		if (this.wideReader == null)
		{
			this.wideReader = new RecordReader.WideRecordReader();
		}
		return this.wideReader;
	}

	public RecordReader.RecordReaderBase GetWideIndexedReader()
	{
		if (this.wideIndexedReader == null)
		{
			this.wideIndexedReader = new RecordReader.WideIndexedReader();
		}
		return this.wideIndexedReader;
	}

	public void Dispose()
	{
		this.cache.Dispose();
	}

	public void Reset()
	{
		this.cache.Reset();
	}

	public string ReadPaths(ref List<PathBuilder2> paths, RecordReader.RecordReaderBase reader)
	{
		// ReadFlags runs only when ReadLists returns null, and a message from either returns
		// before paths is touched.
		string text = this.cache.ReadLists(reader) ?? this.cache.ReadFlags();
		if (text != null)
		{
			return text;
		}
		// A given list is reused and its earlier contents cleared; a null list is replaced by a
		// new one that the ref parameter hands back to the caller.
		if (paths == null)
		{
			paths = new List<PathBuilder2>();
		}
		else
		{
			paths.Clear();
		}
		// PathSegmentBuilder appends each completed path to this same list.
		return this.cache.ReadPaths(new RecordReader.PathSegmentBuilder(paths), reader);
	}

	public string ReadPathsWithDefaultPaint(ref List<PathBuilder2> paths, RecordReader.RecordReaderBase reader)
	{
		// Skips ReadLists, reads only the flags, then seeds the cache's first item with
		// ColorSpaceBase.Default before reading paths.
		string text = this.cache.ReadFlags();
		if (text != null)
		{
			return text;
		}
		this.cache.SetFirstItem(ColorSpaceBase.Default);
		if (paths == null)
		{
			paths = new List<PathBuilder2>();
		}
		else
		{
			paths.Clear();
		}
		return this.cache.ReadPaths(new RecordReader.PathSegmentBuilder(paths), reader);
	}

	/// <summary>
	/// Reads count fixed-size stroke records in batches that fit in 8192 bytes; each record is a
	/// little-endian 16-bit weight followed by a colour of GetRecordSize bytes, so the stride is 2
	/// plus that size.
	/// </summary>
	private static string ReadStrokes(RecordParser parser, ref List<NumericSlotBase> strokes, int count, ref uint position, RecordReader.RecordReaderBase reader)
	{
		// Initial capacity is capped at 2048 so a large count does not allocate everything up
		// front; the list still grows past it as records are added.
		int num = Math.Min(2048, count);
		if (strokes == null)
		{
			strokes = new List<NumericSlotBase>(num);
		}
		else
		{
			strokes.Clear();
			if (strokes.Capacity < num)
			{
				strokes.Capacity = num;
			}
		}
		BitStreamReader stream = parser.GetReader();
		byte[] array = parser.GetBytes();
		int num2 = 2 + reader.GetRecordSize();
		// Example with a 3-byte colour: stride 5 gives 8192 / 5 = 1638 records (8190 bytes) per
		// batch; for count 2000 the loop reads 1638, shrinks the batch to the remaining 362 (1810
		// bytes), reads those and stops.
		int num3 = Math.Min(8192 / num2, count);
		int num4 = num2 * num3;
		// The parser's buffer is replaced through SetBuf when it is smaller than one batch.
		if (array.Length < num4)
		{
			parser.SetBuf(array = new byte[num4]);
		}
		for (;;)
		{
			// A short read returns the read-failure message before position is advanced for that
			// batch.
			if (stream.ReadRaw(array, 0, num4) != num4)
			{
				return ManifestStrings.ResolveString(-42048684);
			}
			// Position advances by the whole batch at once, before the records in it are decoded.
			position += (uint)num4;
			int num5 = 0;
			while (num5 < num4)
			{
				LinkHolder holder = new LinkHolder();
				holder.Weight = BitStreamReader.GetUInt16LittleEndian(array, num5);
				holder.Link = reader.ReadCoordinate(array, num5 + 2);
				strokes.Add(holder);
				num5 += num2;
			}
			if (count <= num3)
			{
				break;
			}
			count -= num3;
			if (count < num3)
			{
				num3 = count;
				num4 = num2 * num3;
			}
		}
		return null;
	}

	/// <summary>
	/// Reads count variable-length layer records one at a time: 4 fixed bytes, an optional 2-byte
	/// scale, then a full fill or a bare colour. Example with a 4-byte colour reader, a non-zero
	/// join and no fill flag: 4 + 4 = 8 bytes per record.
	/// </summary>
	private static string ReadExtendedStrokes(RecordParser parser, ref List<NumericSlotBase> strokes, int count, ref uint position, RecordReader.RecordReaderBase reader)
	{
		int num = Math.Min(2048, count);
		if (strokes == null)
		{
			strokes = new List<NumericSlotBase>(num);
		}
		else
		{
			strokes.Clear();
			if (strokes.Capacity < num)
			{
				strokes.Capacity = num;
			}
		}
		BitStreamReader stream = parser.GetReader();
		byte[] array = parser.GetBytes();
		uint num2 = (uint)reader.GetRecordSize();
		for (int i = 0; i < count; i++)
		{
			if (stream.ReadRaw(array, 0, 4) != 4)
			{
				return ManifestStrings.ResolveString(-42048684);
			}
			position += 4u;
			LayerInfo layer = new LayerInfo();
			// Bytes 0-1 hold the weight and bytes 2-3 the transform bits, both read little-endian.
			layer.Weight = BitStreamReader.GetUInt16LittleEndian(array, 0);
			layer.transform.SetBits(BitStreamReader.GetUInt16LittleEndian(array, 2));
			// When the value from GetJoin is non-zero, the scale is set to 3 and no bytes are read
			// for it. Otherwise the scale is read from the stream and counts toward the position.
			if ((int)layer.transform.GetJoin() != 0)
			{
				layer.scale.SetInteger(3);
			}
			else
			{
				if (!stream.TryReadUInt16(array, ref layer.scale.Raw))
				{
					return ManifestStrings.ResolveString(-42048684);
				}
				position += 2u;
			}
			// The IsFilled flag decides between a full fill record, with its own kind byte, and a bare
			// colour wrapped as a solid fill.
			if (layer.transform.IsFilled())
			{
				// ReadFill advances position by its own bytes, including its kind byte.
				string text = RecordReader.ReadFill(parser, ref layer.clip, ref position, reader);
				if (text != null)
				{
					return text;
				}
			}
			else
			{
				SolidFill solid = new SolidFill();
				if (!reader.ReadColor(parser, ref solid.Brush))
				{
					return ManifestStrings.ResolveString(-42048684);
				}
				// Only the bare-colour branch adds the colour size here, since ReadColor takes no
				// position.
				position += num2;
				layer.clip = solid;
			}
			strokes.Add(layer);
		}
		return null;
	}

	/// <summary>
	/// Reads count fills in sequence through ReadFill; the first failure returns its message and
	/// leaves the fills read so far in the list.
	/// </summary>
	private static string ReadFills(RecordParser parser, ref List<ColorSpaceBase> fills, int count, ref uint position, RecordReader.RecordReaderBase reader)
	{
		int num = Math.Min(2048, count);
		if (fills == null)
		{
			fills = new List<ColorSpaceBase>();
		}
		else
		{
			fills.Clear();
			if (fills.Capacity < num)
			{
				fills.Capacity = num;
			}
		}
		parser.GetReader();
		// fill is reused as the out slot, but every successful ReadFill assigns a new object, so
		// the list entries are distinct.
		ColorSpaceBase fill = null;
		for (uint num2 = 0u; num2 < (uint)count; num2 += 1u)
		{
			string text = RecordReader.ReadFill(parser, ref fill, ref position, reader);
			if (text != null)
			{
				return text;
			}
			fills.Add(fill);
		}
		return null;
	}

	/// <summary>
	/// Reads one kind byte and dispatches on PaintKind; each branch builds a new fill and adds its
	/// own bytes to position. An unknown kind returns a different message from the one used for
	/// failed reads, and fill is left unchanged on any failure.
	/// </summary>
	private static string ReadFill(RecordParser parser, ref ColorSpaceBase fill, ref uint position, RecordReader.RecordReaderBase reader)
	{
		byte kind = 0;
		if (!parser.ReadByte(ref kind))
		{
			return ManifestStrings.ResolveString(-42048684);
		}
		position += 1u;
		switch ((PaintKind)kind)
		{
		case PaintKind.Solid:
		{
			SolidFill solid = new SolidFill();
			if (!reader.ReadColor(parser, ref solid.Brush))
			{
				return ManifestStrings.ResolveString(-42048684);
			}
			// Counts only the colour size, because the kind byte was already added above.
			position += (uint)reader.GetRecordSize();
			fill = solid;
			break;
		}
		case PaintKind.LinearGradient:
		{
			LinearGradientFill linear = new LinearGradientFill();
			string text = RecordReader.ReadGradient(parser, linear, ref position, reader);
			if (text != null)
			{
				return text;
			}
			fill = linear;
			break;
		}
		case PaintKind.RadialGradient:
		{
			RadialGradientSpec radial = new RadialGradientSpec();
			string text2 = RecordReader.ReadGradient(parser, radial, ref position, reader);
			if (text2 != null)
			{
				return text2;
			}
			fill = radial;
			break;
		}
		case PaintKind.FocalGradient:
		{
			FocalGradientSource focal = new FocalGradientSource();
			string text3 = RecordReader.ReadGradient(parser, focal, ref position, reader);
			if (text3 != null)
			{
				return text3;
			}
			// Focal gradients carry an extra 16-bit fixed-point radius after the shared gradient
			// data, converted with ToSingle and counted as 2 bytes.
			FixedPoint radius = default(FixedPoint);
			if (!parser.ReadInt16(ref radius.Raw))
			{
				return ManifestStrings.ResolveString(-42048684);
			}
			focal.FocalRadius = radius.ToSingle();
			position += 2u;
			fill = focal;
			break;
		}
		case PaintKind.AntiAliasedBitmapTile:
		{
			// The four bitmap kinds share ReadBitmapFill and differ only in the object type
			// created.
			AntiAliasedTileTag antiAliasedTile = new AntiAliasedTileTag();
			string text4 = RecordReader.ReadBitmapFill(parser, antiAliasedTile, ref position);
			if (text4 != null)
			{
				return text4;
			}
			fill = antiAliasedTile;
			break;
		}
		case PaintKind.AntiAliasedBitmap:
		{
			AntiAliasedBitmapSource antiAliasedBitmap = new AntiAliasedBitmapSource();
			string text5 = RecordReader.ReadBitmapFill(parser, antiAliasedBitmap, ref position);
			if (text5 != null)
			{
				return text5;
			}
			fill = antiAliasedBitmap;
			break;
		}
		case PaintKind.AliasedBitmapTile:
		{
			AliasedBitmapFill aliasedTile = new AliasedBitmapFill();
			string text6 = RecordReader.ReadBitmapFill(parser, aliasedTile, ref position);
			if (text6 != null)
			{
				return text6;
			}
			fill = aliasedTile;
			break;
		}
		case PaintKind.AliasedBitmap:
		{
			AliasedBitmapStyle aliasedBitmap = new AliasedBitmapStyle();
			string text7 = RecordReader.ReadBitmapFill(parser, aliasedBitmap, ref position);
			if (text7 != null)
			{
				return text7;
			}
			fill = aliasedBitmap;
			break;
		}
		default:
			return ManifestStrings.ResolveString(-42048637);
		}
		return null;
	}

	/// <summary>
	/// Reads a gradient as a matrix, one header byte and a stop table; GetRecordCount on the header
	/// gives the stop count, and each stop is a 1-byte position followed by a colour, so the stride
	/// is 1 plus the record size.
	/// </summary>
	private static string ReadGradient(RecordParser parser, PartsNode gradient, ref uint position, RecordReader.RecordReaderBase reader)
	{
		TransformState bounds = default(TransformState);
		// ReadMatrix advances position itself.
		if (!parser.ReadMatrix(ref bounds, ref position))
		{
			return ManifestStrings.ResolveString(-42048684);
		}
		gradient.Primary = bounds;
		BitStreamReader stream = parser.GetReader();
		byte[] array = parser.GetBytes();
		if (stream.ReadRaw(array, 0, 1) != 1)
		{
			return ManifestStrings.ResolveString(-42048684);
		}
		position += 1u;
		gradient.Secondary.FromByte(array[0]);
		uint num = gradient.Secondary.GetRecordCount();
		// The count is unsigned, so this is the zero case; Children is then null, not an empty
		// array.
		if (num <= 0u)
		{
			gradient.Children = null;
		}
		else
		{
			int num2 = 1 + reader.GetRecordSize();
			// Example: 3 stops with a 4-byte colour take 3 × 5 = 15 bytes, read in one call after
			// growing the buffer if it is smaller.
			int i = num2 * (int)num;
			if (array.Length < i)
			{
				parser.SetBuf(array = new byte[i]);
			}
			if (stream.ReadRaw(array, 0, i) != i)
			{
				return ManifestStrings.ResolveString(-42048684);
			}
			position += (uint)i;
			PositionedValue[] array2 = new PositionedValue[(int)num];
			int num3 = 0;
			uint num4 = 0u;
			while (num4 < num)
			{
				array2[(int)num4].Position = array[num3];
				array2[(int)num4].Color = reader.ReadCoordinate(array, num3 + 1);
				num4 += 1u;
				num3 += num2;
			}
			gradient.Children = array2;
		}
		return null;
	}

	/// <summary>
	/// Reads a 16-bit object id, maps it through the parser's object resolver, then reads a matrix.
	/// </summary>
	private static string ReadBitmapFill(RecordParser parser, ReferenceHolder bitmap, ref uint position)
	{
		ushort num = 0;
		if (!parser.ReadUInt16(ref num))
		{
			return ManifestStrings.ResolveString(-42048684);
		}
		position += 2u;
		// The as cast leaves Primary null when the resolved object is not an ElementBase, and no
		// error is returned for that case.
		bitmap.Primary = parser.GetObjectResolver().Invoke(num) as ElementBase;
		if (!parser.ReadMatrix(ref bitmap.Secondary, ref position))
		{
			return ManifestStrings.ResolveString(-42048684);
		}
		return null;
	}

	/// <summary>
	/// Extended 16-bit counts, fixed stroke records and 4-byte colours decoded as RGBA.
	/// </summary>
	private sealed class WideRecordReader : RecordReader.RecordReaderBase
	{
		public override bool ReadCount(RecordParser parser, ref ushort count, ref uint position)
		{
			return parser.ReadExtendedUInt16(ref count, ref position);
		}

		public override string ReadSecondList(RecordParser parser, ref List<NumericSlotBase> items, int count, ref uint position)
		{
			return RecordReader.ReadStrokes(parser, ref items, count, ref position, this);
		}

		public override int GetRecordSize()
		{
			return 4;
		}

		public override Color32 ReadCoordinate(byte[] bytes, int offset)
		{
			return RecordParser.DecodeRgba(bytes, offset);
		}

		public override bool ReadColor(RecordParser parser, ref Color32 color)
		{
			return parser.ReadRgba(ref color);
		}
	}

	/// <summary>
	/// The count is a single byte widened to 16 bits and counted as 1 byte of position; colours are
	/// 3-byte RGB.
	/// </summary>
	private sealed class PackedRecordReader : RecordReader.RecordReaderBase
	{
		public override bool ReadCount(RecordParser parser, ref ushort count, ref uint position)
		{
			if (!parser.ReadByteAsUInt16(ref count))
			{
				return false;
			}
			position += 1u;
			return true;
		}

		public override string ReadSecondList(RecordParser parser, ref List<NumericSlotBase> items, int count, ref uint position)
		{
			return RecordReader.ReadStrokes(parser, ref items, count, ref position, this);
		}

		public override int GetRecordSize()
		{
			return 3;
		}

		public override Color32 ReadCoordinate(byte[] bytes, int offset)
		{
			return RecordParser.DecodeRgb(bytes, offset);
		}

		public override bool ReadColor(RecordParser parser, ref Color32 color)
		{
			return parser.ReadRgb(ref color);
		}
	}

	/// <summary>
	/// Same as PackedRecordReader except that counts use the extended 16-bit encoding, which
	/// advances position itself.
	/// </summary>
	private sealed class PackedRecordReaderV2 : RecordReader.RecordReaderBase
	{
		public override bool ReadCount(RecordParser parser, ref ushort count, ref uint position)
		{
			return parser.ReadExtendedUInt16(ref count, ref position);
		}

		public override string ReadSecondList(RecordParser parser, ref List<NumericSlotBase> items, int count, ref uint position)
		{
			return RecordReader.ReadStrokes(parser, ref items, count, ref position, this);
		}

		public override int GetRecordSize()
		{
			return 3;
		}

		public override Color32 ReadCoordinate(byte[] bytes, int offset)
		{
			return RecordParser.DecodeRgb(bytes, offset);
		}

		public override bool ReadColor(RecordParser parser, ref Color32 color)
		{
			return parser.ReadRgb(ref color);
		}
	}

	/// <summary>
	/// Same encodings as WideRecordReader, but strokes use the variable-length layer layout of
	/// ReadExtendedStrokes.
	/// </summary>
	private sealed class WideIndexedReader : RecordReader.RecordReaderBase
	{
		public override bool ReadCount(RecordParser parser, ref ushort count, ref uint position)
		{
			return parser.ReadExtendedUInt16(ref count, ref position);
		}

		public override string ReadSecondList(RecordParser parser, ref List<NumericSlotBase> items, int count, ref uint position)
		{
			return RecordReader.ReadExtendedStrokes(parser, ref items, count, ref position, this);
		}

		public override int GetRecordSize()
		{
			return 4;
		}

		public override Color32 ReadCoordinate(byte[] bytes, int offset)
		{
			return RecordParser.DecodeRgba(bytes, offset);
		}

		public override bool ReadColor(RecordParser parser, ref Color32 color)
		{
			return parser.ReadRgba(ref color);
		}
	}

	/// <summary>
	/// Every variant reads the fill list the same way; counts, stroke layout and colour size come
	/// from the subclass.
	/// </summary>
	internal abstract class RecordReaderBase : DualListCache<ColorSpaceBase, NumericSlotBase>.IListReader
	{
		public abstract bool ReadCount(RecordParser parser, ref ushort count, ref uint position);

		public abstract string ReadSecondList(RecordParser parser, ref List<NumericSlotBase> items, int count, ref uint position);

		public abstract int GetRecordSize();

		public abstract Color32 ReadCoordinate(byte[] bytes, int offset);

		public abstract bool ReadColor(RecordParser parser, ref Color32 color);

		public string ReadFirstList(RecordParser parser, ref List<ColorSpaceBase> items, int count, ref uint position)
		{
			return RecordReader.ReadFills(parser, ref items, count, ref position, this);
		}

		protected RecordReaderBase()
		{
		}
	}

	/// <summary>
	/// Collects line and curve edges into PathBuilder2 paths, keeping the current path open while
	/// each new edge starts where the previous one ended and the style has not changed.
	/// </summary>
	private sealed class PathSegmentBuilder : DualListCache<ColorSpaceBase, NumericSlotBase>.IPathSink
	{
		private List<PathBuilder2> paths;
		private PathBuilder2 current;
		private IntPair lastPoint;
		private Triple<ColorSpaceBase, NumericSlotBase> currentStyle;
		private bool styleChanged;

		/// <summary>
		/// Flushes the open path, if any; without this call the last path is never added to the
		/// list.
		/// </summary>
		public void Finish()
		{
			if (this.current == null)
			{
				return;
			}
			this.current.SegmentList.TrimExcess();
			this.paths.Add(this.current);
			this.current = null;
		}

		public bool ShouldSkipFill()
		{
			return false;
		}

		/// <summary>
		/// The paint and stroke arguments are ignored; these calls only mark that the next edge
		/// must compare its style.
		/// </summary>
		public void ApplyFirstPaint(ColorSpaceBase paint)
		{
			this.styleChanged = true;
		}

		public void ApplySecondPaint(ColorSpaceBase paint)
		{
			this.styleChanged = true;
		}

		public void ApplyStroke(NumericSlotBase stroke)
		{
			this.styleChanged = true;
		}

		public void AddCurve(Triple<ColorSpaceBase, NumericSlotBase> style, IntPair start, IntPair control, IntPair target)
		{
			this.BeginSegment(style, start);
			PathBuilder2.CurvePath curve = new PathBuilder2.CurvePath();
			curve.Control = control;
			curve.Target = this.lastPoint = target;
			this.current.SegmentList.Add(curve);
		}

		public void AddLine(Triple<ColorSpaceBase, NumericSlotBase> style, IntPair start, IntPair target)
		{
			this.BeginSegment(style, start);
			PathBuilder2.LinePath line = new PathBuilder2.LinePath();
			line.Target = this.lastPoint = target;
			this.current.SegmentList.Add(line);
		}

		/// <summary>
		/// Continues the current path when the edge starts at lastPoint and either no Apply call
		/// has happened since the path began or all three style parts match by ==. Example: lines
		/// (0,0)-(10,0) and (10,0)-(10,5) with no Apply call between them form one path of two
		/// segments; a next edge starting at (3,3) opens a new path.
		/// </summary>
		private void BeginSegment(Triple<ColorSpaceBase, NumericSlotBase> style, IntPair start)
		{
			if (this.current != null)
			{
				if (start == this.lastPoint)
				{
					if (!this.styleChanged || (style.First == currentStyle.First && style.Second == currentStyle.Second && style.Third == currentStyle.Third))
					{
						return;
					}
				}
				// The finished path is trimmed and stored before the new one replaces it.
				this.current.SegmentList.TrimExcess();
				this.paths.Add(this.current);
			}
			this.current = new PathBuilder2();
			this.current.SegmentList = new List<PathBuilder2.PathSegment2>();
			this.current.origin = start;
			// The new path's style becomes the reference for later comparisons, and styleChanged
			// is cleared.
			this.current.StyleMap = this.currentStyle = style;
			this.styleChanged = false;
		}

		public PathSegmentBuilder(List<PathBuilder2> paths)
		{
			this.paths = paths;
		}
	}
}
