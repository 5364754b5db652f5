/*
 * Builds morph-shape geometry and styles from a tag byte stream, where every point, width, color,
 * ratio and matrix holds one value for the start shape (Value0) and one for the end shape
 * (Value1). SwfMorphStyleReader reads the style arrays and then the first edge array through
 * Path0EdgeSink, which groups edges into SwfMorphPath objects holding only Value0 data. It then
 * reads the second edge array through Path1EdgeSink, which walks those same paths in order, fills
 * in Value1, and splits or trims paths where the two shapes disagree. The two edge arrays must be
 * read in that order, because the second pass edits the list the first pass produced. Line styles
 * come in a simple form or in a stroke form with its own fill, and SwfMorphStrokeStyle turns the
 * stroke form into a plain style at a given ratio.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// One morph path is a start point plus a run of connected edges that share one style. The end
	/// shape's coordinates sit beside the start shape's in each RatioPoint, so a single path
	/// describes both shapes at once.
	/// </summary>
	internal sealed class SwfMorphPath : ISwfMorphPath<SwfMorphFillStyle, SwfMorphLineStyle, SwfMorphPath.Edge, RatioPoint>
	{
		public SwfStyle<SwfMorphFillStyle, SwfMorphLineStyle> Style;
		/// <summary>
		/// Value0 is set by the first edge pass and Value1 by the second. A path that has only been
		/// through the first pass has a Value1 that is not yet meaningful.
		/// </summary>
		public RatioPoint StartPoint;
		public List<Edge> Edges;

		/// <summary>
		/// Reads the last edge, so it needs at least one edge in the list. The first pass only
		/// stores paths after adding an edge to them.
		/// </summary>
		public RatioPoint EndPoint { get { return Edges[Edges.Count - 1].EndPoint; } }

		SwfStyle<SwfMorphFillStyle, SwfMorphLineStyle> ISwfMorphPath<SwfMorphFillStyle, SwfMorphLineStyle, Edge, RatioPoint>.Style { get { return Style; } }
		RatioPoint ISwfMorphPath<SwfMorphFillStyle, SwfMorphLineStyle, Edge, RatioPoint>.StartPoint { get { return StartPoint; } }

		/// <summary>
		/// Both getters interpolate the stored pair at the given ratio, using the start point or
		/// the last edge's end point.
		/// </summary>
		public PointF GetStartPoint(ushort ratio) { return StartPoint.Interpolate(ratio); }
		public PointF GetEndPoint(ushort ratio) { return Edges[Edges.Count - 1].EndPoint.Interpolate(ratio); }

		List<Edge> ISwfMorphPath<SwfMorphFillStyle, SwfMorphLineStyle, Edge, RatioPoint>.Edges { get { return Edges; } }

		/// <summary>
		/// The edge is straight in both shapes, so only its end point needs interpolating.
		/// </summary>
		public sealed class Line : Edge
		{
			public override bool Straight { get { return true; } }
		}

		/// <summary>
		/// The edge is a quadratic curve in both shapes, with a control point for each shape.
		/// </summary>
		public sealed class Curve : Edge, ISwfMorphFullCurve<RatioPoint, RatioPointF>
		{
			public RatioPoint ControlPoint;

			public override bool Straight { get { return false; } }
			RatioPoint ISwfMorphFullCurve<RatioPoint, RatioPointF>.ControlPoint { get { return ControlPoint; } set { ControlPoint = value; } }
			PointF ISwfMorphFullCurve<RatioPoint, RatioPointF>.GetControlPoint(ushort ratio) { return ControlPoint.Interpolate(ratio); }
			/// <summary>
			/// The control pair is already stored, so the start point argument is not needed here.
			/// </summary>
			RatioPointF ISwfMorphCurve<RatioPoint, RatioPointF>.GetControlPoint(RatioPoint startPoint) { return ControlPoint; }
			public PointF GetControlPoint(ushort ratio, RatioPoint startPoint) { return ControlPoint.Interpolate(ratio); }
		}

		/// <summary>
		/// The edge is straight in the start shape and curved in the end shape. A straight segment
		/// is written as a quadratic curve whose control point is the midpoint of its ends, so that
		/// interpolation against the real curve still works.
		/// </summary>
		public sealed class LineCurve : Edge, ISwfMorphCurve<RatioPoint, RatioPointF>
		{
			public Point ControlPoint1;

			public override bool Straight { get { return false; } }
			/// <summary>
			/// Example: start (0,0) and end (10,20) in shape 0 give control Value0 (5,10), paired
			/// with ControlPoint1 as Value1.
			/// </summary>
			public RatioPointF GetControlPoint(RatioPoint startPoint) { return new RatioPointF(new PointF((float)((startPoint.Value0.X + EndPoint.Value0.X) / 2.0), (float)((startPoint.Value0.Y + EndPoint.Value0.Y) / 2.0)), ControlPoint1); }
			/// <summary>
			/// Applies the same midpoint rule as above, then blends it per axis with ControlPoint1
			/// at the given ratio.
			/// </summary>
			public PointF GetControlPoint(ushort ratio, RatioPoint startPoint) { return new PointF((float)RatioMath.Interpolate(ratio, (startPoint.Value0.X + EndPoint.Value0.X) / 2.0, ControlPoint1.X), (float)RatioMath.Interpolate(ratio, (startPoint.Value0.Y + EndPoint.Value0.Y) / 2.0, ControlPoint1.Y)); }		
		}

		/// <summary>
		/// This is the mirror of LineCurve: the edge is curved in the start shape and straight in
		/// the end shape. The end-shape control point is the midpoint of the Value1 start and end
		/// points.
		/// </summary>
		public sealed class CurveLine : Edge, ISwfMorphCurve<RatioPoint, RatioPointF>
		{
			public Point ControlPoint0;

			public override bool Straight { get { return false; } }
			/// <summary>
			/// Pairs the stored shape-0 control point with the midpoint of the shape-1 ends.
			/// Example: Value1 ends at (4,4) and (8,0) give (6,2).
			/// </summary>
			public RatioPointF GetControlPoint(RatioPoint startPoint) { return new RatioPointF(ControlPoint0, new PointF((float)((startPoint.Value1.X + EndPoint.Value1.X) / 2.0), (float)((startPoint.Value1.Y + EndPoint.Value1.Y) / 2.0))); }
			public PointF GetControlPoint(ushort ratio, RatioPoint startPoint) { return new PointF((float)RatioMath.Interpolate(ratio, ControlPoint0.X, (startPoint.Value1.X + EndPoint.Value1.X) / 2.0), (float)RatioMath.Interpolate(ratio, ControlPoint0.Y, (startPoint.Value1.Y + EndPoint.Value1.Y) / 2.0)); }
		}

		/// <summary>
		/// Base type for every edge. An edge holds only its end point; its start is the previous
		/// edge's end, or the path's StartPoint for the first edge.
		/// </summary>
		public abstract class Edge : ISwfMorphEdge<RatioPoint>
		{
			public RatioPoint EndPoint;

			public abstract bool Straight { get; }

			RatioPoint ISwfMorphEdge<RatioPoint>.EndPoint { get { return EndPoint; } set { EndPoint = value; } }
			public PointF GetEndPoint(ushort ratio) { return EndPoint.Interpolate(ratio); }
		}
	}

	/// <summary>
	/// Wraps the shared style reader and adds the morph-specific parts: paired style records and
	/// the two-pass edge reading. It is a struct, so a copy shares the wrapped reader's state only
	/// as far as that field's type allows.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct SwfMorphStyleReader : IDisposable
	{
		private SwfBaseStyleReader<SwfMorphFillStyle, SwfMorphLineStyle> _reader;
		private DefineMorphShapeConditionalReaderT _defineMorphShapeCondReader;
		private DefineMorphShape2ConditionalReaderT _defineMorphShape2CondReader;

		public SwfTagReader TagReader { get { return _reader.TagReader; } set { _reader.TagReader = value; } }
		public uint ByteCount { get { return _reader.ByteCount; } set { _reader.ByteCount = value; } }
		/// <summary>
		/// The conditional readers are created on first use and then reused. They select simple
		/// line styles (first tag kind) or stroke line styles (second tag kind).
		/// </summary>
		public ConditionalReader DefineMorphShapeConditionalReader { get { if (_defineMorphShapeCondReader == null) _defineMorphShapeCondReader = new DefineMorphShapeConditionalReaderT(); return _defineMorphShapeCondReader; } }
		public ConditionalReader DefineMorphShape2ConditionalReader { get { if (_defineMorphShape2CondReader == null) _defineMorphShape2CondReader = new DefineMorphShape2ConditionalReaderT(); return _defineMorphShape2CondReader; } }

		public void Dispose() { _reader.Dispose(); }
		public void Clear() { _reader.Clear(); }

		/// <summary>
		/// Returns null on success or an error string. endEdgesOffset comes in relative to the
		/// current ByteCount and marks where the second edge array begins. outV is reused when it
		/// is given and created when it is null.
		/// </summary>
		public string ReadShapeWithStyle(ref List<SwfMorphPath> outV, uint endEdgesOffset, ConditionalReader condReader)
		{
			// Turns the relative offset into the absolute ByteCount value that is expected after
			// the first edge array.
			endEdgesOffset += _reader.ByteCount;

			// Style arrays come first, then the bit counts for the first edge array. The first
			// error found stops the read.
			string error = _reader.ReadStyleArrays(condReader) ?? _reader.ReadStyleBitCounts();
			if (error != null) return error;

			// A reused list is emptied rather than replaced, so on early success with no paths the
			// caller keeps its own list.
			bool reusingList;
			if (outV == null)
			{
				reusingList = false;
				outV = new List<SwfMorphPath>();
			}
			else
			{
				reusingList = true;
				outV.Clear();
			}

			// The first pass builds paths holding only start-shape (Value0) data.
			error = _reader.ReadEdgeArray(new Path0EdgeSink(outV), condReader);
			if (error != null) return error;

			// If the edges were read past the declared offset, the shape is given up as empty but
			// still treated as a success. If they stopped short, the gap is skipped so that the
			// second array is read from the right place.
			if (_reader.ByteCount != endEdgesOffset)
			{
				if (_reader.ByteCount > endEdgesOffset) // hack to fix malformed SWFs
				{
					if (reusingList) outV.Clear();
					else outV = null;
					return null;
				}

				// Skip may replace the buffer, so the new one is stored back on the tag reader.
				SwfTagReader tagReader = _reader.TagReader;
				byte[] buffer = tagReader.Buffer;
				if (!tagReader.BaseStream.Skip(ref buffer, endEdgesOffset - _reader.ByteCount)) return Ag.GlobalResources.GetString(Ag.ServerStringResource.corruptGifFile);
				tagReader.Buffer = buffer;
			}

			// The second array has its own bit counts. Path1EdgeSink edits the paths already in
			// outV rather than adding new ones from scratch.
			return _reader.ReadStyleBitCounts() ?? _reader.ReadEdgeArray(new Path1EdgeSink(outV), condReader);
		}

		/// <summary>
		/// Each record is 12 bytes: start and end width as UInt16, then start and end RGBA colors
		/// of 4 bytes each. Records are read in chunks so the buffer never needs more than 682 × 12
		/// = 8184 bytes.
		/// </summary>
		private static string ReadSimpleLineStyleArray(SwfTagReader reader, ref List<SwfMorphLineStyle> outV, int count, ref uint outByteCount)
		{
			const int maxLineStyleCount = 682;  // 8192 / 12
			const int maxStyleRecordCount = 2048;
			// Preallocation is capped at 2048 entries so that a large count read from the stream
			// cannot reserve a large list up front.
			int initialCapacity = Math.Min(maxStyleRecordCount, count);
			if (outV == null) outV = new List<SwfMorphLineStyle>(initialCapacity);
			else
			{
				outV.Clear();
				if (outV.Capacity < initialCapacity) outV.Capacity = initialCapacity;
			}

			BitStream stream = reader.BaseStream;
			byte[] buffer = reader.Buffer;
			// Example: count 1000 reads 682 records (8184 bytes), then count becomes 318, so the
			// final read is 3816 bytes.
			int countPerRead = Math.Min(maxLineStyleCount, count);
			int bytesPerRead = 6 * 2 * countPerRead;
			// The enlarged buffer is stored back on the reader so that later reads reuse it.
			if (buffer.Length < bytesPerRead) reader.Buffer = buffer = new byte[bytesPerRead];
			while (true)
			{
				if (stream.Read(buffer, 0, bytesPerRead) != bytesPerRead) return Ag.GlobalResources.GetString(Ag.ServerStringResource.corruptGifFile);

				outByteCount += (uint)bytesPerRead;

				for (int i = 0; i < bytesPerRead; i += 12) // 6 * 2bytes
				{
					SwfSimpleMorphLineStyle obj = new SwfSimpleMorphLineStyle();
					obj.Width.Value0 = BitStream.ToUInt16(buffer, i);
					obj.Width.Value1 = BitStream.ToUInt16(buffer, i + 2);
					obj.Color.Value0 = SwfTagReader.ToRgba(buffer, i + 4);
					obj.Color.Value1 = SwfTagReader.ToRgba(buffer, i + 8);
					outV.Add(obj);
				}

				// When count is an exact multiple, such as 1364, the chunk size stays at 682 and
				// the loop ends after the second full chunk.
				if (count <= countPerRead) break;

				count -= countPerRead;
				if (count < countPerRead)
				{
					countPerRead = count;
					bytesPerRead = 6 * 2 * countPerRead;
				}
			}

			return null;
		}

		/// <summary>
		/// Each stroke record is read one at a time because its length varies. The base is 6 bytes
		/// (two widths and a flags word), plus an optional miter limit, plus either a full fill
		/// style or two RGBA colors.
		/// </summary>
		private static string ReadStrokeStyleArray(SwfTagReader reader, ref List<SwfMorphLineStyle> outV, int count, ref uint outByteCount)
		{
			const int maxStyleRecordCount = 2048;
			int initialCapacity = Math.Min(maxStyleRecordCount, count);
			if (outV == null) outV = new List<SwfMorphLineStyle>(initialCapacity);
			else
			{
				outV.Clear();
				if (outV.Capacity < initialCapacity) outV.Capacity = initialCapacity;
			}
			
			BitStream stream = reader.BaseStream;
			byte[] buffer = reader.Buffer;
			for (int i = 0; i < count; i++)
			{
				if (stream.Read(buffer, 0, 6) != 6) return Ag.GlobalResources.GetString(Ag.ServerStringResource.corruptGifFile);
				outByteCount += 6;

				SwfMorphStrokeStyle obj = new SwfMorphStrokeStyle();

				obj.Width.Value0 = BitStream.ToUInt16(buffer, 0);
				obj.Width.Value1 = BitStream.ToUInt16(buffer, 2);

				obj.StrokeFlags.RawUInt16 = BitStream.ToUInt16(buffer, 4);
				// A miter limit is stored only for miter joins. Any other join gets the fixed
				// value 3, so MiterLimit is always set.
				if (obj.StrokeFlags.Join == LineJoin.Miter || obj.StrokeFlags.Join == LineJoin.MiterClipped)
				{
					if (!stream.ReadUInt16(buffer, ref obj.MiterLimit.RawUInt16)) return Ag.GlobalResources.GetString(Ag.ServerStringResource.corruptGifFile);
					outByteCount += 2;
				}
				else obj.MiterLimit.FromUInt(3);

				// With HasFill set, any fill type can follow. Otherwise the record carries only a
				// start and end color, which are wrapped as a solid fill so that FillStyle is
				// never null.
				if (obj.StrokeFlags.HasFill)
				{
					string error = ReadFillStyle(reader, ref obj.FillStyle, ref outByteCount);
					if (error != null) return error;
				}
				else
				{
					if (stream.Read(buffer, 0, 8) != 8) return Ag.GlobalResources.GetString(Ag.ServerStringResource.corruptGifFile);
					outByteCount += 8;

					SwfSolidMorphFillStyle fillStyle = new SwfSolidMorphFillStyle();
					fillStyle.Color.Value0 = SwfTagReader.ToRgba(buffer, 0);
					fillStyle.Color.Value1 = SwfTagReader.ToRgba(buffer, 4);
					obj.FillStyle = fillStyle;
				}

				outV.Add(obj);
			}

			return null;
		}

		/// <summary>
		/// Reads count fill styles in sequence, adding to outByteCount. It stops at the first error
		/// and keeps any styles already added.
		/// </summary>
		private static string ReadFillStyleArray(SwfTagReader reader, ref List<SwfMorphFillStyle> outV, int count, ref uint outByteCount)
		{
			const int maxStyleRecordCount = 2048;
			int initialCapacity = Math.Min(maxStyleRecordCount, count);
			if (outV == null) outV = new List<SwfMorphFillStyle>();
			else
			{
				outV.Clear();
				if (outV.Capacity < initialCapacity) outV.Capacity = initialCapacity;
			}
			
			_ = reader.BaseStream;
			// ReadFillStyle assigns a new object on each success, so reusing cur does not make
			// list entries share one instance.
			SwfMorphFillStyle cur = null;
			for (uint i = 0; i < count; i++)
			{
				string error = ReadFillStyle(reader, ref cur, ref outByteCount);
				if (error != null) return error;
				outV.Add(cur);
			}
			return null;
		}

		/// <summary>
		/// Reads one type byte and then a body that depends on the type. outV is replaced only when
		/// the whole style was read; on error it keeps its earlier value.
		/// </summary>
		private static string ReadFillStyle(SwfTagReader reader, ref SwfMorphFillStyle outV, ref uint outByteCount)
		{
			byte type = 0;
			if (!reader.ReadByte(ref type)) return Ag.GlobalResources.GetString(Ag.ServerStringResource.corruptGifFile);
			outByteCount += 1;

			// The solid body is 8 bytes, holding the start and end RGBA colors.
			switch ((SwfFillStyleType)type)
			{
				case SwfFillStyleType.Solid:
				{
					byte[] buffer = reader.Buffer;
					BitStream stream = reader.BaseStream;
					if (stream.Read(buffer, 0, 8) != 8) return Ag.GlobalResources.GetString(Ag.ServerStringResource.corruptGifFile);
					outByteCount += 8;

					SwfSolidMorphFillStyle obj = new SwfSolidMorphFillStyle();
					obj.Color.Value0 = SwfTagReader.ToRgba(buffer, 0);
					obj.Color.Value1 = SwfTagReader.ToRgba(buffer, 4);
					outV = obj;
					break;
				}

				case SwfFillStyleType.LinearGradient:
				{
					SwfLinearGradientMorphFillStyle obj = new SwfLinearGradientMorphFillStyle();
					string error = ReadGradientFillStyleBody(reader, obj, ref outByteCount);
					if (error != null) return error;
					outV = obj;
					break;
				}

				case SwfFillStyleType.RadialGradient:
				{
					SwfRadialGradientMorphFillStyle obj = new SwfRadialGradientMorphFillStyle();
					string error = ReadGradientFillStyleBody(reader, obj, ref outByteCount);
					if (error != null) return error;
					outV = obj;
					break;
				}

				case SwfFillStyleType.FocalGradient:
				{
					SwfFocalGradientMorphFillStyle obj = new SwfFocalGradientMorphFillStyle();
					string error = ReadGradientFillStyleBody(reader, obj, ref outByteCount);
					if (error != null) return error;
					
					// The focal body is a gradient body followed by two Int16 focal values, one
					// for each shape.
					byte[] buffer = reader.Buffer;
					if (reader.BaseStream.Read(buffer, 0, 4) != 4) return Ag.GlobalResources.GetString(Ag.ServerStringResource.corruptGifFile);
					outByteCount += 4;

					obj.FocalPoint.Value0.RawInt16 = BitStream.ToInt16(buffer, 0);
					obj.FocalPoint.Value1.RawInt16 = BitStream.ToInt16(buffer, 2);
					outV = obj;
					break;
				}

				case SwfFillStyleType.AntiAliasedBitmapTile:
				{
					SwfAntiAliasedBitmapTileMorphFillStyle obj = new SwfAntiAliasedBitmapTileMorphFillStyle();
					string error = ReadBitmapFillStyleBody(reader, obj, ref outByteCount);
					if (error != null) return error;
					outV = obj;
					break;
				}

				case SwfFillStyleType.AntiAliasedBitmap:
				{
					SwfAntiAliasedBitmapMorphFillStyle obj = new SwfAntiAliasedBitmapMorphFillStyle();
					string error = ReadBitmapFillStyleBody(reader, obj, ref outByteCount);
					if (error != null) return error;
					outV = obj;
					break;
				}

				case SwfFillStyleType.AliasedBitmapTile:
				{
					SwfAliasedBitmapTileMorphFillStyle obj = new SwfAliasedBitmapTileMorphFillStyle();
					string error = ReadBitmapFillStyleBody(reader, obj, ref outByteCount);
					if (error != null) return error;
					outV = obj;
					break;
				}

				case SwfFillStyleType.AliasedBitmap:
				{
					SwfAliasedBitmapMorphFillStyle obj = new SwfAliasedBitmapMorphFillStyle();
					string error = ReadBitmapFillStyleBody(reader, obj, ref outByteCount);
					if (error != null) return error;
					outV = obj;
					break;
				}

				// Any type byte not listed here fails with an error string instead of being
				// skipped, because the length of its body is not known.
				default:
					return Ag.GlobalResources.GetString(Ag.ServerStringResource.flashEngineUnhandledFillStyle);
			}

			return null;
		}

		/// <summary>
		/// The body is two matrices (start and end), then one flags byte that gives the record
		/// count, then the records themselves.
		/// </summary>
		private static string ReadGradientFillStyleBody(SwfTagReader reader, SwfGradientMorphFillStyle outV, ref uint outByteCount)
		{
			if (!reader.ReadSwfMatrix(ref outV.Matrix.Value0, ref outByteCount)) return Ag.GlobalResources.GetString(Ag.ServerStringResource.corruptGifFile);
			if (!reader.ReadSwfMatrix(ref outV.Matrix.Value1, ref outByteCount)) return Ag.GlobalResources.GetString(Ag.ServerStringResource.corruptGifFile);

			BitStream stream = reader.BaseStream;
			byte[] buffer = reader.Buffer;
			if (stream.Read(buffer, 0, 1) != 1) return Ag.GlobalResources.GetString(Ag.ServerStringResource.corruptGifFile);
			outByteCount += 1;

			// The record count is taken from the flags byte and not from a separate field.
			outV.GradientFlags.RawByte = buffer[0];
			uint count = outV.GradientFlags.RecordCount;
			// With zero records, Records is set to null and no further bytes are read.
			if (count <= 0)
			{
				outV.Records = null;
				return null;
			}

			// Each record is 10 bytes: start ratio, start RGBA, end ratio, end RGBA. Example: 3
			// records read 30 bytes, and the second record starts at offset 10.
			int numBytes = 10 * (int)count; // 4 + 4 + 1 + 1
			if (buffer.Length < numBytes) reader.Buffer = buffer = new byte[numBytes];
			if (stream.Read(buffer, 0, numBytes) != numBytes) return Ag.GlobalResources.GetString(Ag.ServerStringResource.corruptGifFile);
			outByteCount += (uint)numBytes;

			// Record indexes and byte offsets advance together, i by 1 and j by 10.
			SwfGradientMorphFillStyle.Record[] records = new SwfGradientMorphFillStyle.Record[count];
			uint i = 0;
			int j = 0;
			while (i < count)
			{
				records[i].Ratio.Value0 = buffer[j];
				records[i].Color.Value0 = SwfTagReader.ToRgba(buffer, j + 1);
				records[i].Ratio.Value1 = buffer[j + 5];
				records[i].Color.Value1 = SwfTagReader.ToRgba(buffer, j + 6);
				i++;
				j += 10;
			}
			outV.Records = records;
			return null;
		}

		/// <summary>
		/// The body is a UInt16 character id followed by two matrices, 2 bytes plus the matrix
		/// lengths in all.
		/// </summary>
		private static string ReadBitmapFillStyleBody(SwfTagReader reader, SwfBitmapMorphFillStyle outV, ref uint outByteCount)
		{
			ushort id = 0;
			if (!reader.ReadUInt16(ref id)) return Ag.GlobalResources.GetString(Ag.ServerStringResource.corruptGifFile);
			outByteCount += 2;

			// The cast with 'as' leaves Character null when the id maps to something other than a
			// bitmap tag. Reading still continues.
			outV.Character = reader.MapDefinition(id) as SwfDefineBitsBaseTag;

			if (!reader.ReadSwfMatrix(ref outV.Matrix.Value0, ref outByteCount)) return Ag.GlobalResources.GetString(Ag.ServerStringResource.corruptGifFile);
			if (!reader.ReadSwfMatrix(ref outV.Matrix.Value1, ref outByteCount)) return Ag.GlobalResources.GetString(Ag.ServerStringResource.corruptGifFile);
			return null;
		}

		/// <summary>
		/// Supplies the tag-specific reads to the base style reader. Counts and fill arrays are
		/// read the same way for both tag kinds, while line styles differ.
		/// </summary>
		public abstract class ConditionalReader : SwfBaseStyleReader<SwfMorphFillStyle, SwfMorphLineStyle>.IConditionalReader
		{
			public bool ReadCountUInt16(SwfTagReader reader, ref ushort outV, ref uint outByteCount) { return reader.ReadConditionalCountUInt16(ref outV, ref outByteCount); }
			public string ReadFillStyleArray(SwfTagReader reader, ref List<SwfMorphFillStyle> outV, int count, ref uint outByteCount) { return SwfMorphStyleReader.ReadFillStyleArray(reader, ref outV, count, ref outByteCount); }
			public abstract string ReadLineStyleArray(SwfTagReader reader, ref List<SwfMorphLineStyle> outV, int count, ref uint outByteCount);
		}

		/// <summary>
		/// Reads fixed 12-byte line style records.
		/// </summary>
		private sealed class DefineMorphShapeConditionalReaderT : ConditionalReader
		{
			public override string ReadLineStyleArray(SwfTagReader reader, ref List<SwfMorphLineStyle> outV, int count, ref uint outByteCount) { return ReadSimpleLineStyleArray(reader, ref outV, count, ref outByteCount); }
		}

		/// <summary>
		/// Reads variable-length stroke records.
		/// </summary>
		private sealed class DefineMorphShape2ConditionalReaderT : ConditionalReader
		{
			public override string ReadLineStyleArray(SwfTagReader reader, ref List<SwfMorphLineStyle> outV, int count, ref uint outByteCount) { return ReadStrokeStyleArray(reader, ref outV, count, ref outByteCount); }
		}

		/// <summary>
		/// First edge pass. It gathers consecutive edges into paths, setting only Value0 fields. It
		/// starts a new path when the pen moves or when the style really changes.
		/// </summary>
		private sealed class Path0EdgeSink : SwfBaseStyleReader<SwfMorphFillStyle, SwfMorphLineStyle>.IEdgeSink
		{
			private List<SwfMorphPath> _pathList;
			private SwfMorphPath _path;
			private Point _point;
			private SwfStyle<SwfMorphFillStyle, SwfMorphLineStyle> _style;
			/// <summary>
			/// Set by any style call. Once a new path starts it is cleared, so the style comparison
			/// runs only after a style call.
			/// </summary>
			private bool _styleChanged;

			public Path0EdgeSink(List<SwfMorphPath> pathList) { _pathList = pathList; }
			/// <summary>
			/// Flushes the path still being built. Without this call the last path would be lost.
			/// </summary>
			public void Close()
			{
				if (_path == null) return;
				_path.Edges.TrimExcess();
				_pathList.Add(_path);
				_path = null;
			}
			public bool IgnoreStyles { get { return false; } }

			public void SetFillStyle0(SwfMorphFillStyle fillStyle) { _styleChanged = true; }
			public void SetFillStyle1(SwfMorphFillStyle fillStyle) { _styleChanged = true; }
			public void SetLineStyle(SwfMorphLineStyle lineStyle) { _styleChanged = true; }
			/// <summary>
			/// The curve's end becomes the point that the next edge must start from in order to
			/// continue this path.
			/// </summary>
			public void AddCurve(SwfStyle<SwfMorphFillStyle, SwfMorphLineStyle> style, Point startPoint, Point controlPoint, Point endPoint)
			{
				MakePath(style, startPoint);

				SwfMorphPath.Curve edge = new SwfMorphPath.Curve();
				edge.ControlPoint.Value0 = controlPoint;
				edge.EndPoint.Value0 = _point = endPoint;

				_path.Edges.Add(edge);
			}
			public void AddLine(SwfStyle<SwfMorphFillStyle, SwfMorphLineStyle> style, Point startPoint, Point endPoint)
			{
				MakePath(style, startPoint);

				SwfMorphPath.Line edge = new SwfMorphPath.Line();
				edge.EndPoint.Value0 = _point = endPoint;

				_path.Edges.Add(edge);
			}

			/// <summary>
			/// Keeps the current path when the new edge starts where the last one ended and the
			/// style is unchanged. Otherwise it trims and stores the current path and starts a new
			/// one at startPoint.
			/// </summary>
			private void MakePath(SwfStyle<SwfMorphFillStyle, SwfMorphLineStyle> style, Point startPoint)
			{
				if (_path != null)
				{
					// A style call that sets the same three styles again does not break the path.
					if (startPoint == _point && (!_styleChanged || (style.FillStyle0 == _style.FillStyle0 && style.FillStyle1 == _style.FillStyle1 && style.LineStyle == _style.LineStyle))) return;

					_path.Edges.TrimExcess();
					_pathList.Add(_path);
				}

				_path = new SwfMorphPath();
				_path.Edges = new List<SwfMorphPath.Edge>();
				_path.StartPoint.Value0 = startPoint;
				_path.Style = _style = style;
				_styleChanged = false;
			}
		}

		/// <summary>
		/// Second edge pass. It walks the first pass's paths edge by edge in order and writes
		/// Value1 into each one. Edges in this array that have no partner in the first pass are
		/// dropped.
		/// </summary>
		private sealed class Path1EdgeSink : SwfBaseStyleReader<SwfMorphFillStyle, SwfMorphLineStyle>.IEdgeSink
		{
			private List<SwfMorphPath> _pathList;
			private SwfMorphPath _path;
			/// <summary>
			/// _pathIndex and _edgeIndex point to the next first-pass edge waiting for its
			/// end-shape data.
			/// </summary>
			private int _pathIndex;
			private int _edgeIndex;
			/// <summary>
			/// Shape-0 end point of the last edge that was matched. It becomes the Value0 start of
			/// a path created by a split.
			/// </summary>
			private Point _startPathPoint;
			private Point _point;

			/// <summary>
			/// If the first pass produced no paths, _path stays null and every edge in this pass is
			/// ignored.
			/// </summary>
			public Path1EdgeSink(List<SwfMorphPath> pathList)
			{
				_pathList = pathList;
				if (pathList.Count > 0)
				{
					_path = pathList[0];
					_startPathPoint = _path.StartPoint.Value0;
				}
			}
			/// <summary>
			/// Drops the unmatched tail: any edges left in the current path and every later path.
			/// The list then holds only edges that have both shapes.
			/// </summary>
			public void Close() { if (_path == null) _path = null; else { List<SwfMorphPath.Edge> edges = _path.Edges; int count = edges.Count; if (_edgeIndex < count) { edges.RemoveRange(_edgeIndex, count - _edgeIndex); edges.TrimExcess(); } count = _pathList.Count; if (++_pathIndex < count) _pathList.RemoveRange(_pathIndex, count - _pathIndex); _path = null; } }
			public bool IgnoreStyles { get { return true; } }

			public void SetFillStyle0(SwfMorphFillStyle fillStyle) { }
			public void SetFillStyle1(SwfMorphFillStyle fillStyle) { }
			public void SetLineStyle(SwfMorphLineStyle lineStyle) { }
			/// <summary>
			/// A curve matched to a curve just gets its Value1 points. A curve matched to a line
			/// replaces that line with a LineCurve that keeps the line's shape-0 end.
			/// </summary>
			public void AddCurve(SwfStyle<SwfMorphFillStyle, SwfMorphLineStyle> style, Point startPoint, Point controlPoint, Point endPoint)
			{
				if (!MakeEdge(startPoint)) return;

				List<SwfMorphPath.Edge> edges = _path.Edges;

				// MakeEdge has ensured that _edgeIndex is inside this path's edge list.
				SwfMorphPath.Edge prevEdge = edges[_edgeIndex];
				SwfMorphPath.Curve curEdge = prevEdge as SwfMorphPath.Curve;
				if (curEdge != null)
				{
					curEdge.ControlPoint.Value1 = controlPoint;
					curEdge.EndPoint.Value1 = _point = endPoint;
				}
				else
				{
					SwfMorphPath.LineCurve edge = new SwfMorphPath.LineCurve();
					edge.EndPoint.Value0 = prevEdge.EndPoint.Value0;
					edge.ControlPoint1 = controlPoint;
					edge.EndPoint.Value1 = _point = endPoint;

					edges[_edgeIndex] = edge;
				}

				// Reads from prevEdge, so it takes the original edge's shape-0 end even when the
				// slot now holds a replacement.
				_startPathPoint = prevEdge.EndPoint.Value0;
				_edgeIndex++;
			}
			/// <summary>
			/// A line matched to a line gets its Value1 end. A line matched to a curve becomes a
			/// CurveLine that keeps the curve's shape-0 control and end points.
			/// </summary>
			public void AddLine(SwfStyle<SwfMorphFillStyle, SwfMorphLineStyle> style, Point startPoint, Point endPoint)
			{
				if (!MakeEdge(startPoint)) return;

				List<SwfMorphPath.Edge> edges = _path.Edges;

				SwfMorphPath.Edge prevEdge = edges[_edgeIndex];
				SwfMorphPath.Curve curEdge = prevEdge as SwfMorphPath.Curve;
				if (curEdge == null) prevEdge.EndPoint.Value1 = _point = endPoint;
				else
				{
					SwfMorphPath.CurveLine edge = new SwfMorphPath.CurveLine();
					edge.ControlPoint0 = curEdge.ControlPoint.Value0;
					edge.EndPoint.Value0 = curEdge.EndPoint.Value0;
					edge.EndPoint.Value1 = _point = endPoint;

					edges[_edgeIndex] = edge;
				}

				_startPathPoint = prevEdge.EndPoint.Value0;
				_edgeIndex++;
			}

			/// <summary>
			/// Moves the cursor to the edge that should receive the next end-shape edge. It returns
			/// false once every first-pass path has been used up.
			/// </summary>
			private bool MakeEdge(Point startPoint)
			{
				if (_path == null) return false;

				List<SwfMorphPath.Edge> edges = _path.Edges;
				int count = edges.Count;
				if (_edgeIndex < count)
				{
					// For the first edge of a path, the end-shape start point is recorded on the
					// path itself.
					if (_edgeIndex <= 0) _path.StartPoint.Value1 = startPoint;
					else if (startPoint != _point)
					{
						// The second shape moved the pen in the middle of a path. Example: path
						// edges e0 and e1, where shape 1 draws e0 and then moves. e1 is moved into
						// a new path that starts at e0's shape-0 end and at the point moved to,
						// with the style copied.
						SwfMorphPath path = new SwfMorphPath();
						path.Edges = edges.GetRange(_edgeIndex, count - _edgeIndex);
						path.StartPoint.Value0 = _startPathPoint;
						path.StartPoint.Value1 = startPoint;
						path.Style = _path.Style;

						// The new path is inserted right after the current one, so the order of
						// paths still matches the order of edges.
						_pathList.Insert(_pathIndex + 1, path);
						_path = path;
						_pathIndex++;

						edges.RemoveRange(_edgeIndex, count - _edgeIndex);
						edges.TrimExcess();

						_edgeIndex = 0;
					}

					return true;
				}

				// The current path is used up, so the cursor moves on to the next path that has
				// edges. The StartPoint.Value1 of each path visited is set to startPoint,
				// including paths with no edges.
				_edgeIndex = 0;

				count = _pathList.Count;
				do
				{
					if (++_pathIndex >= count)
					{
						_path = null;
						return false;
					}
					_path = _pathList[_pathIndex];
					_path.StartPoint.Value1 = startPoint;
				} while (_path.Edges.Count <= 0);

				// The previous shape-0 point resets to the new path's own start.
				_startPathPoint = _path.StartPoint.Value0;
				return true;
			}
		}
	}

	/// <summary>
	/// A morph line style that also has a miter limit and a fill. Its flags and miter limit are the
	/// same for both shapes.
	/// </summary>
	internal sealed class SwfMorphStrokeStyle : SwfMorphLineStyle
	{
		public SwfStrokeFlags StrokeFlags;
		public UFixed16 MiterLimit;
		public SwfMorphFillStyle FillStyle;

		public override bool IsStroke { get { return true; } }

		/// <summary>
		/// Builds a plain stroke style for one ratio. Only the width and the fill are interpolated,
		/// while the flags and miter limit are copied as they are.
		/// </summary>
		public override ISwfLineStyle ToLineStyle(ushort ratio)
		{
			StrokeStyle obj = new StrokeStyle();
			obj.Width = Width.Interpolate(ratio);
			obj.StrokeFlags = StrokeFlags;
			obj.MiterLimit = MiterLimit;
			obj.FillStyle = FillStyle.ToFillStyle(ratio);
			return obj;
		}

		private sealed class StrokeStyle : LineStyle, ISwfStrokeStyle
		{
			public SwfStrokeFlags StrokeFlags;
			public UFixed16 MiterLimit;
			public ISwfFillStyle FillStyle;

			public override bool IsStroke { get { return true; } }

			SwfStrokeFlags ISwfStrokeStyle.StrokeFlags { get { return StrokeFlags; } }
			/// <summary>
			/// The fixed-point miter limit is converted to a float for interface callers.
			/// </summary>
			float ISwfStrokeStyle.MiterLimit { get { return MiterLimit.Float; } }
			ISwfFillStyle ISwfStrokeStyle.FillStyle { get { return FillStyle; } }
		}
	}
}
