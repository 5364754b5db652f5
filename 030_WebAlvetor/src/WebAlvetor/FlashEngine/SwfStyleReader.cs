/*
 * Parses the style and edge records of a shape tag into a list of SwfPath objects. The struct
 * wraps a SwfBaseStyleReader, which drives the reading, and one ConditionalReader per shape tag
 * variant supplies what differs between variants: how style counts are read, color width (3 or 4
 * bytes) and line-style layout. ReadShapeWithStyle reads the style arrays, then the style bit
 * counts, then the edges; ReadShape skips the arrays. Edges go to an EdgeSink, which groups
 * connected edges of one style into paths. Every read step returns null on success or an error
 * string such as FlashString.EOF, and adds the bytes it consumes to a running count.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine {
	// --------------------------------------------------------------
	// SwfStyleReader
	// --------------------------------------------------------------
	[StructLayout(LayoutKind.Auto)]
	internal struct SwfStyleReader : IDisposable {
		public SwfTagReader TagReader {
			get { return _reader.TagReader; }
			set { _reader.TagReader = value; }
		}

		/// <summary>
		/// Forwarded to the wrapped reader; the static helpers below add every byte they consume to
		/// the counter they receive by ref.
		/// </summary>
		public UInt32 ByteCount {
			get { return _reader.ByteCount; }
			set { _reader.ByteCount = value; }
		}

		// ByteCount indicates all it has read
		private SwfBaseStyleReader<SwfFillStyle, SwfLineStyle> _reader;

		/// <summary>
		/// Created on first use and cached in a field of this struct; since SwfStyleReader is a
		/// value type, the cached instance exists only in the copy the getter ran on, and another
		/// copy creates its own.
		/// </summary>
		public ConditionalReader DefineShapeConditionalReader {
			get {
				if (_defineShapeCondReader == null) {
					_defineShapeCondReader = new DefineShapeConditionalReaderT();
				}
				return _defineShapeCondReader;
			}
		}
		private DefineShapeConditionalReaderT _defineShapeCondReader;

		public ConditionalReader DefineShape2ConditionalReader {
			get {
				if (_defineShape2CondReader == null) {
					_defineShape2CondReader = new DefineShape2ConditionalReaderT();
				}
				return _defineShape2CondReader;
			}
		}
		private DefineShape2ConditionalReaderT _defineShape2CondReader;

		public ConditionalReader DefineShape3ConditionalReader {
			get {
				if (_defineShape3CondReader == null) {
					_defineShape3CondReader = new DefineShape3ConditionalReaderT();
				}
				return _defineShape3CondReader;
			}
		}
		private DefineShape3ConditionalReaderT _defineShape3CondReader;

		public ConditionalReader DefineShape4ConditionalReader {
			get {
				if (_defineShape4CondReader == null) {
					_defineShape4CondReader = new DefineShape4ConditionalReaderT();
				}
				return _defineShape4CondReader;
			}
		}
		private DefineShape4ConditionalReaderT _defineShape4CondReader;

		public void Dispose() {
			_reader.Dispose();
		}

		public void Clear() {
			_reader.Clear();
		}

		/// <summary>
		/// Reads the fill and line style arrays through condReader, then the bit counts, then the
		/// edge records into outV; the first error string stops the sequence and is returned,
		/// leaving outV untouched.
		/// </summary>
		public string ReadShapeWithStyle(ref List<SwfPath> outV, ConditionalReader condReader) {
			// cache style counts
			string ss = _reader.ReadStyleArrays(condReader);
			// Bit counts are read only when the style arrays succeeded; a non-null ss from either
			// step skips the rest and is returned below.
			if (ss == null) {
				ss = _reader.ReadStyleBitCounts();
			}
			if (ss != null) {
				return ss;
			}

			// A list that is passed in is reused, so its capacity carries over between shapes; any
			// earlier paths are discarded.
			if (outV == null) {
				outV = new List<SwfPath>();
			} else {
				outV.Clear();
			}

			// read each edge
			return _reader.ReadEdgeArray(new EdgeSink(outV), condReader);
		}

		/// <summary>
		/// Same sequence as ReadShapeWithStyle but the data holds no style arrays, so only bit
		/// counts and edges are read.
		/// </summary>
		public string ReadShape(ref List<SwfPath> outV, ConditionalReader condReader) {
			// cache style counts
			string ss = _reader.ReadStyleBitCounts();
			if (ss != null) {
				return ss;
			}

			// Styles are set to SwfFillStyle.Default because no style arrays precede the edges
			// here.
			_reader.SetStylesToDefault(SwfFillStyle.Default);

			if (outV == null) {
				outV = new List<SwfPath>();
			} else {
				outV.Clear();
			}

			// read each edge
			return _reader.ReadEdgeArray(new EdgeSink(outV), condReader);
		}

		// --------------------------------------------------------------
		static string ReadSimpleLineStyleArray(SwfTagReader reader, ref List<SwfLineStyle> outV,
			int count, ref UInt32 outByteCount, ConditionalReader condReader) {
			// SimpleLineStyle
			// -- BitCountPairs must already be read
			// -- reads full array, contiguously stored in buffer

			const int MaxLimit = 2048;
			const int MaxMemory = 8192;

			// Initial capacity is capped at 2048, so a large declared count does not preallocate a
			// huge list; the list still grows past that as records are added.
			int bufCount = Math.Min(MaxLimit, count);
			if (outV == null) {
				outV = new List<SwfLineStyle>(bufCount);
			} else {
				outV.Clear();
				if (outV.Capacity < bufCount) {
					// do not shrink capacity
					outV.Capacity = bufCount;
				}
			}

			SwfSimpleLineStyle t;
			BitStream baseReader = reader.BaseStream;
			byte[] buf = reader.Buffer;

			// 2-Bytes Width + Color
			int recordSize = 2 + condReader.ColorByteCount;
			// Records are read in chunks of at most 8192 bytes. Example with RGBA and count 3000:
			// recordSize is 6, readCount is 8192/6 = 1365 and bufSize is 8190.
			int readCount = Math.Min(MaxMemory / recordSize, count);
			int bufSize = recordSize * readCount;
			if (buf.Length < bufSize) {
				reader.Buffer = buf = new byte[bufSize];
			}

			for (; ;) {
				// A short read means the tag data ended; records from earlier chunks stay in outV.
				if (baseReader.Read(buf, 0, bufSize) != bufSize) {
					return FlashString.EOF;
				}
				outByteCount += (UInt32)bufSize;

				for (int o = 0; o < bufSize; o += recordSize) {
					t = new SwfSimpleLineStyle();
					t.Width = BitStream.ToUInt16(buf, o);
					t.Color = condReader.ToColor(buf, o + 2);
					outV.Add(t);
				}

				// Continuing the example: after chunk one, count becomes 1635, which is still not
				// below 1365; after chunk two, count becomes 270, so readCount and bufSize shrink
				// to 270 and 1620, and the third pass ends here with 3000 records.
				if (readCount >= count) {
					// last one
					break;
				}

				// complete the rest
				count -= readCount;
				if (count < readCount) {
					// less than memory allotment, ergo last one
					readCount = count;
					bufSize = recordSize * readCount;
				}
			}

			return null;
		}

		// --------------------------------------------------------------
		static string ReadStrokeStyleArray(SwfTagReader reader, ref List<SwfLineStyle> outV,
			int count, ref UInt32 outByteCount, ConditionalReader condReader) {
			// StrokeStyle -- cannot buffer because of HasFill
			// -- reads one at a time

			const int MaxLimit = 2048;

			SwfStrokeStyle t;
			BitStream baseReader = reader.BaseStream;

			int bufCount = Math.Min(MaxLimit, count);
			if (outV == null) {
				outV = new List<SwfLineStyle>(bufCount);
			} else {
				outV.Clear();
				if (outV.Capacity < bufCount) {
					// do not shrink capacity
					outV.Capacity = bufCount;
				}
			}

			byte[] buf = reader.Buffer;
			UInt32 colorByteCount = (UInt32)condReader.ColorByteCount;

			// Records vary in length, so they are read field by field rather than as one buffered
			// block. Example: a miter join with no fill flag in an RGBA tag takes 4 + 2 + 4 = 10
			// bytes.
			for (int i = 0; i < count; ++i) {
				// 2-Byte-Width + 2-Byte-StrokeFlags = 4-Bytes
				if (baseReader.Read(buf, 0, 4) != 4) {
					return FlashString.EOF;
				}
				outByteCount += 4;

				t = new SwfStrokeStyle();
				t.Width = BitStream.ToUInt16(buf, 0);
				t.StrokeFlags.RawUInt16 = BitStream.ToUInt16(buf, 2);

				// Only the two miter joins store a 2-byte miter limit; any other join gets a limit
				// of 3 through FromUInt and consumes no bytes.
				if (t.StrokeFlags.Join == LineJoin.Miter || t.StrokeFlags.Join == LineJoin.MiterClipped) {
					// 2-Byte: Miter Limit
					if (!baseReader.ReadUInt16(buf, ref t.MiterLimit.RawUInt16)) {
						return FlashString.EOF;
					}
					outByteCount += 2;
				} else {
					t.MiterLimit.FromUInt(3);
				}

				// A set HasFill flag means a full fill style record follows; otherwise a plain
				// color follows and is wrapped in a solid fill, so FillStyle is assigned on every
				// successful path.
				if (t.StrokeFlags.HasFill) {
					string ss = ReadFillStyle(reader, ref t.FillStyle, ref outByteCount, condReader);
					if (ss != null) {
						return ss;
					}
				} else {
					SwfSolidFillStyle t2 = new SwfSolidFillStyle();
					if (!condReader.ReadColor(reader, ref t2.Color)) {
						return FlashString.EOF;
					}
					outByteCount += colorByteCount;
					t.FillStyle = t2;
				}

				outV.Add(t);
			}

			return null;
		}

		// --------------------------------------------------------------
		static string ReadFillStyleArray(SwfTagReader reader, ref List<SwfFillStyle> outV,
			int count, ref UInt32 outByteCount, ConditionalReader condReader) {
			// FillStyle -- cannot buffer because color format depends on type
			// -- reads one at a time

			const int MaxLimit = 2048;

			// A reused list only has its capacity raised, up to 2048, and never shrunk.
			int bufCount = Math.Min(MaxLimit, count);
			if (outV == null) {
				outV = new List<SwfFillStyle>();
			} else {
				outV.Clear();
				if (outV.Capacity < bufCount) {
					// do not shrink capacity
					outV.Capacity = bufCount;
				}
			}

			// t is passed by ref and replaced with a newly built style on each successful read, so
			// every list entry is a distinct object.
			SwfFillStyle t = null;
			for (UInt32 i = 0; i < count; ++i) {
				string ss = ReadFillStyle(reader, ref t, ref outByteCount, condReader);
				if (ss != null) {
					return ss;
				}

				outV.Add(t);
			}

			return null;
		}

		// --------------------------------------------------------------
		static string ReadFillStyle(SwfTagReader reader, ref SwfFillStyle outV, ref UInt32 outByteCount, ConditionalReader condReader) {
			// Reads a 1-byte type, then the body that type needs, and stores the new style in outV
			// only on success; an unknown type returns FlashString.FillStyleType after the type
			// byte has already been counted.
			byte bType = 0;
			if (!reader.ReadByte(ref bType)) {
				return FlashString.EOF;
			}
			outByteCount += 1;

			SwfFillStyleType type = (SwfFillStyleType)bType;
			switch (type) {
				case SwfFillStyleType.Solid: {
						SwfSolidFillStyle t = new SwfSolidFillStyle();
						if (!condReader.ReadColor(reader, ref t.Color)) {
							return FlashString.EOF;
						}
						// Example: a solid fill in an RGBA variant counts 1 type byte plus 4 color
						// bytes, 5 in all.
						outByteCount += (UInt32)condReader.ColorByteCount;
						outV = t;
						break;
					}

				case SwfFillStyleType.LinearGradient: {
						SwfLinearGradientFillStyle t = new SwfLinearGradientFillStyle();
						string ss = ReadGradientFillStyleBody(reader, t, ref outByteCount, condReader);
						if (ss != null) {
							return ss;
						}
						outV = t;
						break;
					}

				case SwfFillStyleType.RadialGradient: {
						SwfRadialGradientFillStyle t = new SwfRadialGradientFillStyle();
						string ss = ReadGradientFillStyleBody(reader, t, ref outByteCount, condReader);
						if (ss != null) {
							return ss;
						}
						outV = t;
						break;
					}

				case SwfFillStyleType.FocalGradient: {
						SwfFocalGradientFillStyle t = new SwfFocalGradientFillStyle();
						string ss = ReadGradientFillStyleBody(reader, t, ref outByteCount, condReader);
						if (ss != null) {
							return ss;
						}
						// A focal gradient is a gradient body followed by a 2-byte signed
						// fixed-point focal point, which is converted to float.
						Fixed16 fp = new Fixed16();
						if (!reader.ReadInt16(ref fp.RawInt16)) {
							return FlashString.EOF;
						}
						t.FocalPoint = fp.Float;
						outByteCount += 2;
						outV = t;
						break;
					}

				case SwfFillStyleType.AntiAliasedBitmapTile: {
						SwfAntiAliasedBitmapTileFillStyle t = new SwfAntiAliasedBitmapTileFillStyle();
						string ss = ReadBitmapFillStyleBody(reader, t, ref outByteCount);
						if (ss != null) {
							return ss;
						}
						outV = t;
						break;
					}

				case SwfFillStyleType.AntiAliasedBitmap: {
						SwfAntiAliasedBitmapFillStyle t = new SwfAntiAliasedBitmapFillStyle();
						string ss = ReadBitmapFillStyleBody(reader, t, ref outByteCount);
						if (ss != null) {
							return ss;
						}
						outV = t;
						break;
					}

				case SwfFillStyleType.AliasedBitmapTile: {
						SwfAliasedBitmapTileFillStyle t = new SwfAliasedBitmapTileFillStyle();
						string ss = ReadBitmapFillStyleBody(reader, t, ref outByteCount);
						if (ss != null) {
							return ss;
						}
						outV = t;
						break;
					}

				case SwfFillStyleType.AliasedBitmap: {
						SwfAliasedBitmapFillStyle t = new SwfAliasedBitmapFillStyle();
						string ss = ReadBitmapFillStyleBody(reader, t, ref outByteCount);
						if (ss != null) {
							return ss;
						}
						outV = t;
						break;
					}

				default:
					return FlashString.FillStyleType;
			}

			return null;
		}

		// --------------------------------------------------------------
		static string ReadGradientFillStyleBody(SwfTagReader reader, SwfGradientFillStyle outV,
			ref UInt32 outByteCount, ConditionalReader condReader) {
			// ::RadialGradientFillStyle|FocalGradientFillStyle
			SwfMatrix t = new SwfMatrix();
			// Layout is matrix, one flags byte, then the gradient records; the matrix reader is
			// given outByteCount to count its own bytes.
			if (!reader.ReadSwfMatrix(ref t, ref outByteCount)) {
				return FlashString.EOF;
			}
			outV.Matrix = t;

			// read stop count
			BitStream baseReader = reader.BaseStream;
			byte[] buf = reader.Buffer;
			if (baseReader.Read(buf, 0, 1) != 1) {
				return FlashString.EOF;
			}
			outByteCount += 1;
			// The record count is taken from this flags byte through GradientFlags.RecordCount.
			outV.GradientFlags.RawByte = buf[0];

			// read all gradient records
			UInt32 count = outV.GradientFlags.RecordCount;
			// count is unsigned, so this holds only for zero, and Records is then null rather than
			// an empty array.
			if (count <= 0) {
				outV.Records = null;
			} else {
				// 1-Byte-Ratio + Color = 4/5-Bytes
				int recordSize = 1 + condReader.ColorByteCount;
				// Example: 3 records in an RGBA variant give a recordSize of 5 and a bufSize of
				// 15, read in one call.
				int bufSize = recordSize * (int)count;
				// A larger buffer is stored back on the tag reader, so later reads reuse it
				// instead of reallocating.
				if (buf.Length < bufSize) {
					reader.Buffer = buf = new byte[bufSize];
				}

				int offset;
				if (baseReader.Read(buf, 0, bufSize) != bufSize) {
					return FlashString.EOF;
				}
				outByteCount += (UInt32)bufSize;

				SwfGradientRecord[] t2 = new SwfGradientRecord[count];
				offset = 0;
				for (int i = 0; i < count; ++i) {
					t2[i].Ratio = buf[offset];
					t2[i].Color = condReader.ToColor(buf, offset + 1);
					offset += recordSize;
				}

				outV.Records = t2;
			}

			return null;
		}

		/// <summary>
		/// Reads a 2-byte character id, resolves it with MapDefinition, then reads the matrix
		/// directly into outV.
		/// </summary>
		static string ReadBitmapFillStyleBody(SwfTagReader reader, SwfBitmapFillStyle outV,
			ref UInt32 outByteCount) {
			UInt16 t16 = 0;
			if (!reader.ReadUInt16(ref t16)) {
				return FlashString.EOF;
			}
			outByteCount += 2;
			// The as cast gives null when the id maps to something that is not a
			// SwfDefineBitsBaseTag, and the read still continues.
			outV.Character = reader.MapDefinition(t16) as SwfDefineBitsBaseTag;

			if (!reader.ReadSwfMatrix(ref outV.Matrix, ref outByteCount)) {
				return FlashString.EOF;
			}

			return null;
		}
		#region Nested type: ConditionalReader
		// --------------------------------------------------------------
		public abstract class ConditionalReader : SwfBaseStyleReader<SwfFillStyle, SwfLineStyle>.IConditionalReader {
			#region SwfBaseStyleReader<...>.IConditionalReader Members
			/// <summary>
			/// These are the members the base reader calls; the subclasses differ in how the style
			/// count is read and which line-style layout is used.
			/// </summary>
			public abstract bool ReadCountUInt16(SwfTagReader reader, ref ushort outV, ref UInt32 outByteCount);
			public abstract string ReadLineStyleArray(
				SwfTagReader reader, ref List<SwfLineStyle> outV, int count, ref UInt32 outByteCount);
			#endregion

			/// <summary>
			/// All variants share one fill style layout, so this method is not virtual; the
			/// per-variant color format comes in by passing this.
			/// </summary>
			public string ReadFillStyleArray(SwfTagReader reader, ref List<SwfFillStyle> outV,
				int count, ref UInt32 outByteCount) {
				return SwfStyleReader.ReadFillStyleArray(reader, ref outV, count, ref outByteCount, this);
			}

			/// <summary>
			/// Bytes per color in this variant, used to size buffered records and to count bytes;
			/// it must match what ToColor and ReadColor consume.
			/// </summary>
			public abstract int ColorByteCount {
				get;
			}

			public abstract Color ToColor(byte[] buffer, int offset);
			public abstract bool ReadColor(SwfTagReader reader, ref Color outV);
		}
		#endregion

		#region Nested type: DefineShape2ConditionalReaderT
		// --------------------------------------------------------------
		sealed class DefineShape2ConditionalReaderT : ConditionalReader {
			#region ConditionalReader Members
			/// <summary>
			/// This variant uses 3-byte RGB colors, a count read by ReadConditionalCountUInt16, and
			/// simple width-plus-color line styles.
			/// </summary>
			public override int ColorByteCount {
				get { return 3; }
			}

			public override bool ReadCountUInt16(SwfTagReader reader, ref ushort outV, ref UInt32 outByteCount) {
				return reader.ReadConditionalCountUInt16(ref outV, ref outByteCount);
			}

			public override string ReadLineStyleArray(SwfTagReader reader, ref List<SwfLineStyle> outV,
				int count, ref UInt32 outByteCount) {
				return ReadSimpleLineStyleArray(reader, ref outV, count, ref outByteCount, this);
			}

			public override Color ToColor(byte[] buffer, int offset) {
				return SwfTagReader.ToRgb(buffer, offset);
			}

			public override bool ReadColor(SwfTagReader reader, ref Color outV) {
				return reader.ReadRgb(ref outV);
			}
			#endregion
		}
		#endregion

		#region Nested type: DefineShape3ConditionalReaderT
		// --------------------------------------------------------------
		sealed class DefineShape3ConditionalReaderT : ConditionalReader {
			#region ConditionalReader Members
			/// <summary>
			/// Like the DefineShape2 variant, but its colors are 4 bytes read as RGBA.
			/// </summary>
			public override int ColorByteCount {
				get { return 4; }
			}

			public override bool ReadCountUInt16(SwfTagReader reader, ref ushort outV, ref UInt32 outByteCount) {
				return reader.ReadConditionalCountUInt16(ref outV, ref outByteCount);
			}

			public override string ReadLineStyleArray(SwfTagReader reader, ref List<SwfLineStyle> outV,
				int count, ref UInt32 outByteCount) {
				return ReadSimpleLineStyleArray(reader, ref outV, count, ref outByteCount, this);
			}

			public override Color ToColor(byte[] buffer, int offset) {
				return SwfTagReader.ToRgba(buffer, offset);
			}

			public override bool ReadColor(SwfTagReader reader, ref Color outV) {
				return reader.ReadRgba(ref outV); // this is RGBA, NOT ARGB
			}
			#endregion
		}
		#endregion

		#region Nested type: DefineShape4ConditionalReaderT
		// --------------------------------------------------------------
		sealed class DefineShape4ConditionalReaderT : ConditionalReader {
			#region ConditionalReader Members
			/// <summary>
			/// Uses 4-byte RGBA colors and the variable-length stroke style records instead of
			/// simple line styles.
			/// </summary>
			public override int ColorByteCount {
				get { return 4; }
			}

			public override bool ReadCountUInt16(SwfTagReader reader, ref ushort outV, ref UInt32 outByteCount) {
				return reader.ReadConditionalCountUInt16(ref outV, ref outByteCount);
			}

			public override string ReadLineStyleArray(SwfTagReader reader, ref List<SwfLineStyle> outV,
				int count, ref UInt32 outByteCount) {
				return ReadStrokeStyleArray(reader, ref outV, count, ref outByteCount, this);
			}

			public override Color ToColor(byte[] buffer, int offset) {
				return SwfTagReader.ToRgba(buffer, offset);
			}

			public override bool ReadColor(SwfTagReader reader, ref Color outV) {
				return reader.ReadRgba(ref outV);
			}
			#endregion
		}
		// --------------------------------------------------------------
		#endregion

		#region Nested type: DefineShapeConditionalReaderT
		sealed class DefineShapeConditionalReaderT : ConditionalReader {
			#region ConditionalReader Members
			/// <summary>
			/// This variant uses RGB colors and simple line styles, and its style counts come from
			/// a single byte.
			/// </summary>
			public override int ColorByteCount {
				get { return 3; }
			}

			public override bool ReadCountUInt16(SwfTagReader reader, ref ushort outV, ref UInt32 outByteCount) {
				// The byte is widened into outV, and outByteCount grows by 1 only if the read
				// succeeded.
				if (!reader.ReadUInt16FromByte(ref outV)) {
					return false;
				}
				outByteCount += 1;
				return true;
			}

			public override string ReadLineStyleArray(SwfTagReader reader, ref List<SwfLineStyle> outV,
				int count, ref UInt32 outByteCount) {
				return ReadSimpleLineStyleArray(reader, ref outV, count, ref outByteCount, this);
			}

			public override Color ToColor(byte[] buffer, int offset) {
				return SwfTagReader.ToRgb(buffer, offset);
			}

			public override bool ReadColor(SwfTagReader reader, ref Color outV) {
				return reader.ReadRgb(ref outV);
			}
			#endregion
		}
		// --------------------------------------------------------------
		#endregion

		#region Nested type: EdgeSink
		// --------------------------------------------------------------
		sealed class EdgeSink : SwfBaseStyleReader<SwfFillStyle, SwfLineStyle>.IEdgeSink {
			/// <summary>
			/// Destination list; finished paths are appended in the order they are completed.
			/// </summary>
			private List<SwfPath> _pathList;
			/// <summary>
			/// The path being built; it is null before the first edge and after Close.
			/// </summary>
			private SwfPath _path;
			/// <summary>
			/// End point of the last edge added, compared with the next edge's start to detect a
			/// gap.
			/// </summary>
			private Point _point;
			/// <summary>
			/// Style of the current path, compared by reference in MakePath.
			/// </summary>
			private SwfStyle<SwfFillStyle, SwfLineStyle> _style;
			/// <summary>
			/// Set by the style callbacks and cleared when a new path starts.
			/// </summary>
			private bool _styleChanged;

			public EdgeSink(List<SwfPath> pathList) {
				_pathList = pathList;
			}
			/// <summary>
			/// Appends the path still being built; without this call the last path never reaches
			/// the list. A second call does nothing because _path is cleared.
			/// </summary>
			public void Close() {
				if (_path == null) {
					return;
				}

				// save significant memory
				_path.Edges.TrimExcess();
				_pathList.Add(_path);
				_path = null;
			}

			public bool IgnoreStyles {
				get { return false; }
			}

			/// <summary>
			/// Only records that a style change happened; the argument is ignored, since the actual
			/// styles arrive with each edge.
			/// </summary>
			public void SetFillStyle0(SwfFillStyle fillStyle) {
				_styleChanged = true;
			}
			public void SetFillStyle1(SwfFillStyle fillStyle) {
				_styleChanged = true;
			}
			public void SetLineStyle(SwfLineStyle lineStyle) {
				_styleChanged = true;
			}

			/// <summary>
			/// The path keeps its start point, so a curve stores only its control and end points.
			/// </summary>
			public void AddCurve(SwfStyle<SwfFillStyle, SwfLineStyle> style, Point startPoint,
				Point controlPoint, Point endPoint) {
				// handle gap
				MakePath(style, startPoint);

				// add edge
				SwfPath.Curve curve = new SwfPath.Curve();
				curve.ControlPoint = controlPoint;
				curve.EndPoint = _point = endPoint;
				_path.Edges.Add(curve);
			}
			public void AddLine(SwfStyle<SwfFillStyle, SwfLineStyle> style, Point startPoint, Point endPoint) {
				// handle gap
				MakePath(style, startPoint);

				// add edge
				SwfPath.Line line = new SwfPath.Line();
				line.EndPoint = _point = endPoint;

				_path.Edges.Add(line);
			}

			// --------------------------------------------------------------
			private void MakePath(SwfStyle<SwfFillStyle, SwfLineStyle> style, Point startPoint) {
				// Extends the current path when the new edge starts where the last one ended and
				// the styles are unchanged; otherwise it stores the current path and opens a new
				// one at startPoint.
				if (_path != null) {
					// Example: a line (0,0)-(10,0) followed by (10,0)-(10,10) with no style
					// callback forms one path of two edges; if the second started at (20,0), a new
					// path would begin there.
					if (startPoint == _point) {
						// Even after a style callback, the path continues if all three styles are
						// the same objects as before; equal but distinct style objects still start
						// a new path.
						if (!_styleChanged || ((object)style.FillStyle0 == (object)_style.FillStyle0 &&
							(object)style.FillStyle1 == (object)_style.FillStyle1 && (object)style.LineStyle == (object)_style.LineStyle)) {
							return;
						}
					}

					// Trimming before the path is stored frees unused list capacity, as Close
					// does.
					_path.Edges.TrimExcess();

					_pathList.Add(_path);
				}
				// Each new path records its start point and style, since its edges store only
				// their later points.
				_path = new SwfPath();
				_path.Edges = new List<SwfPath.Edge>();
				_path.StartPoint = startPoint;
				_path.Style = _style = style;
				_styleChanged = false;
			}
		}
		// --------------------------------------------------------------
		#endregion
	}
}
