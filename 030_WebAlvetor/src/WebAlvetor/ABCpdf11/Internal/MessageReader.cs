/*
 * Decodes a binary message in native memory into managed element objects. A reader holds a base
 * pointer, a byte length and a cursor. Each primitive read checks that enough bytes remain, reads
 * at the cursor and advances it, so composite readers such as ReadText or ReadShape must consume
 * fields in exactly the order they were written. Many fields are not inline but pointers to
 * separate native buffers (strings, most arrays, streams); for those only the pointer's size is
 * consumed. Static overloads decode buffers addressed directly by pointer, usually prefixed with
 * an Int32 count.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Exporters;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf11.Internal {
	internal sealed class MessageReader {

		/// <summary>
		/// Number of floats copied per batch when widening a single-precision array to doubles.
		/// </summary>
		private const int CHUNK = 64;

		private IntPtr m_pData;
		private int m_nData;
		/// <summary>
		/// Cursor into the message; it starts at 0 and only ever moves forward.
		/// </summary>
		private int m_iData;

		public MessageReader(IntPtr pData, int nData) {
			// The cursor is left at its default of 0, so reading starts at pData itself.
			if (pData == IntPtr.Zero || nData <= 0) {
				throw new ABCpdfGlueException(ABCResources.Get(ABCResourceID.MessageReaderInvalidData));
			}
			m_pData = pData;
			m_nData = nData;
		}

		public Box ReadBox() {
			// Each coordinate is pointer-sized, so a box takes 16 bytes in a 32-bit process and 32
			// in a 64-bit one.
			IntPtr llx = ReadIntPtr();
			IntPtr lly = ReadIntPtr();
			IntPtr urx = ReadIntPtr();
			IntPtr ury = ReadIntPtr();
			return new Box(llx, lly, urx, ury);
		}

		public PageInfo ReadPageInfo() {
			Box box = ReadBox();
			int nKids = ReadInt32();
			return new PageInfo(box, nKids);
		}

		public Matrix ReadMatrix() {
			return new Matrix(ReadDoubleArray(6));
		}

		public Rectangle ReadRectangle() {
			double llx = ReadDouble();
			double lly = ReadDouble();
			double urx = ReadDouble();
			double ury = ReadDouble();
			// The corners are turned into origin plus size: llx 10, lly 20, urx 110, ury 70 passes
			// 10, 20, 100, 50.
			return Rectangle.Rect(llx, lly, urx - llx, ury - lly);
		}

		public Page ReadPage() {
			Box box = ReadBox();
			Matrix matrix = ReadMatrix();
			// The third pointer-sized field is a native handle wrapped in a NativeDoc.
			PageState pageState = new PageState(new NativeDoc(ReadIntPtr()), null);
			return new Page(box, matrix, pageState);
		}

		public Pixels ReadPixels() {
			Box box = ReadBox();
			System.IO.Stream stream;
			int nData;
			IntPtr pData = ReadIntPtr();
			// Each string field is a pointer to an ANSI string elsewhere, so the three strings use
			// three pointer slots.
			string image_format = ReadStringAnsi(), media_type = ReadStringAnsi(), palette_data = ReadStringAnsi();
			bool has_full_range = ReadBool();
			bool allow_fast_stream = ReadBool();
			Pixels.PixelFormat format = (Pixels.PixelFormat)ReadByte();
			bool premultiply = ReadBool();
			stream = null;
			nData = ReadInt32();
			// The stream is read only for a positive count; when the count is 0, no pointer
			// follows and the stream stays null.
			if (nData > 0) {
				stream = ReadStream(nData);
			}
			return new Pixels(box,
				pData,
				image_format,
				media_type,
				palette_data,
				has_full_range,
				allow_fast_stream,
				format,
				premultiply,
				stream);
		}

		public Text ReadText() {
			XObjectState xObjectState = ReadXObjectState();
			double[] textMatrix;
			int count;
			double[] verts;
			int v_count;
			int[] codes;
			int codes_count;
			int[] indices;
			int indices_count;
			Matrix matrix = ReadMatrix();
			// ReadString decodes through MarshalEx.ReadString, while the Pixels fields above use
			// the ANSI variant.
			string @string = ReadString();
			textMatrix = null;
			count = ReadInt32();
			// For each optional array, the count comes first. A zero or negative count consumes
			// nothing more and leaves the array null, so the layout of the message changes with
			// the count.
			if (count > 0) {
				// ReadDoubleArray(count) consumes an Int32 type code and then a pointer to the
				// values.
				textMatrix = ReadDoubleArray(count);
			}
			verts = null;
			v_count = ReadInt32();
			if (v_count > 0) {
				verts = ReadDoubleArray(v_count);
			}
			codes = null;
			codes_count = ReadInt32();
			if (codes_count > 0) {
				// ReadInt32Array(count) consumes only a pointer; the count already read gives the
				// length.
				codes = ReadInt32Array(codes_count);
			}
			indices = null;
			indices_count = ReadInt32();
			if (indices_count > 0) {
				indices = ReadInt32Array(indices_count);
			}
			double size = ReadDouble();
			int fontID = ReadInt32();
			double llx = ReadDouble();
			double lly = ReadDouble();
			double urx = ReadDouble();
			double ury = ReadDouble();
			int textRenderingMode = ReadInt32();
			double horzScaling = ReadDouble();
			double decodeFactor = ReadDouble();
			bool dataIsInText = ReadBool();
			return new Text(xObjectState, matrix,
				@string, textMatrix, verts, codes, indices, size, fontID,
				llx, lly, urx, ury, textRenderingMode, horzScaling, decodeFactor, dataIsInText);
		}

		public Clipper ReadClipper() {
			// A false leading flag yields a default Clipper, and nothing else is consumed.
			if (ReadBool()) {
				int i, j, n;
				Path[] paths;
				Rectangle[] rects;
				double txmin = ReadDouble();
				double tymin = ReadDouble();
				double txmax = ReadDouble();
				double tymax = ReadDouble();
				paths = null;
				n = ReadInt32();
				if (n > 0) {
					paths = new Path[n];
					for (i = 0; i < n; i++) {
						paths[i] = ReadPath();
					}
				}
				rects = null;
				n = ReadInt32();
				if (n > 0) {
					rects = new Rectangle[n];
					for (j = 0; j < n; j++) {
						rects[j] = ReadRectangle();
					}
				}
				return new Clipper(txmin, tymin, txmax, tymax, paths, rects);
			} else {
				return new Clipper();
			}
		}

		public Path ReadPath() {
			int i, n;
			SubPath[] subPaths;
			Path.PathStyle style = (Path.PathStyle)ReadByte();
			Path.PathFillRule fillRule = (Path.PathFillRule)ReadByte();
			// This count is stored as an Int16 and widened to int.
			int cnt = ReadInt16();
			bool hasDashInfo = ReadBool();
			subPaths = null;
			n = ReadInt32();
			if (n > 0) {
				subPaths = new SubPath[n];
				for (i = 0; i < n; i++) {
					subPaths[i] = ReadSubPath();
				}
			}
			return new Path(style, fillRule, cnt, hasDashInfo, subPaths);
		}

		public SubPath ReadSubPath() {
			int i, j, n;
			// Ops come before frames, each group preceded by its own Int32 count.
			Op[] ops = null;
			Frame[] frames = null;
			n = ReadInt32();
			if (n > 0) {
				ops = new Op[n];
				for (i = 0; i < n; i++) {
					ops[i] = ReadOp();
				}
			}
			n = ReadInt32();
			if (n > 0) {
				frames = new Frame[n];
				for (j = 0; j < n; j++) {
					frames[j] = ReadFrame();
				}
			}
			return new SubPath(ops, frames);
		}

		public Op ReadOp() {
			XObjectState xObjectState = ReadXObjectState();
			Op.OpType opType = (Op.OpType)ReadByte();
			int count = ReadInt32();
			// Unlike ReadDoubleArray, the coordinates sit inline at the cursor, so count * 8 bytes
			// are consumed here.
			double[] coords = ReadDoubleArrayInline(count);
			return new Op(xObjectState, opType, coords);
		}

		public Frame ReadFrame() {
			XObjectState xObjectState = ReadXObjectState();
			Matrix matrix = ReadMatrix();
			Rectangle rect = ReadRectangle();
			return new Frame(xObjectState, matrix, rect);
		}

		public XObjectState ReadXObjectState() {
			Box box = ReadBox();
			string name = ReadString();
			return new XObjectState(box, name);
		}

		public Extent ReadExtent() {
			return new Extent(ReadBox());
		}

		public Background ReadBackground() {
			Box box = ReadBox();
			Extent extent = ReadExtent();
			BackgroundKind kind = (BackgroundKind)ReadByte();
			return new Background(box, extent, kind);
		}

		public BlendState ReadBlendState() {
			double param1 = ReadDouble();
			double param2 = ReadDouble();
			double param3 = ReadDouble();
			BlendMode blendMode = (BlendMode)ReadByte();
			int flags = ReadInt32();
			return new BlendState(param1, param2, param3, blendMode, flags);
		}

		public Options ReadOptions() {
			int bg_color = ReadInt32();
			bool antialias = ReadBool();
			bool antialias_text = ReadBool();
			bool dither = ReadBool();
			bool translucency = ReadBool();
			Background background = ReadBackground();
			return new Options(bg_color, antialias, antialias_text, dither, translucency, background);
		}

		public Layer ReadLayer() {
			Content content = null;
			Layer.Result result = (Layer.Result)ReadByte();
			// Content follows only when the HasContent bit is set in the result byte.
			if ((result & Layer.Result.HasContent) == Layer.Result.HasContent) {
				content = ReadContent();
			}
			return new Layer(result, content);
		}

		public Branding ReadBranding() {
			int lum = ReadInt32();
			bool draw_border = ReadBool();
			int border_color = ReadInt32();
			IntPtr cache_key = ReadIntPtr();
			return new Branding(lum, draw_border, border_color, cache_key);
		}

		public XObject ReadXObject() {
			double alpha;
			BlendState blendState;
			Matrix matrix = ReadMatrix();
			int n1 = ReadInt32();
			int n2 = ReadInt32();
			string name = ReadStringAnsi();
			bool flag1 = ReadBool();
			bool flag2 = ReadBool();
			blendState = null;
			Layer layer = null;
			// Both branches below overwrite this default of 1.
			alpha = 1d;
			bool hasBlendState = ReadBool();
			// The flag decides the layout. If it is set, a BlendState and a Layer follow and alpha
			// comes from the blend state; otherwise a single double gives alpha.
			if (hasBlendState) {
				blendState = ReadBlendState();
				layer = ReadLayer();
				alpha = blendState.GetAlpha();
			} else {
				alpha = ReadDouble();
			}
			Extent extent = ReadExtent();
			int id = ReadInt32();
			XObjectState xObjectState = ReadXObjectState();
			Box box = ReadBox();
			// The two constructor overloads keep XObjects with and without blend data apart.
			if (hasBlendState) {
				return new XObject(matrix, n1, n2, name, flag1, flag2, blendState, layer, alpha, extent, id, xObjectState, box);
			}
			return new XObject(matrix, n1, n2, name, flag1, flag2, alpha, extent, id, xObjectState, box);
		}

		public Content ReadContent() {
			int n1 = ReadInt32();
			int n2 = ReadInt32();
			int n3 = ReadInt32();
			int n4 = ReadInt32();
			double d1 = ReadDouble();
			double d2 = ReadDouble();
			double d3 = ReadDouble();
			double d4 = ReadDouble();
			string name = ReadStringAnsi();
			Branding branding = ReadBranding();
			return new Content(n1, n2, n3, n4, d1, d2, d3, d4, name, branding);
		}

		public ByteMap ReadByteMap() {
			int width = ReadInt32();
			int height = ReadInt32();
			// The pixel bytes sit behind a pointer: a 4 by 3 map consumes one pointer slot and
			// copies 12 bytes from its target.
			byte[] data = ReadBytes(width * height);
			return new ByteMap(width, height, data);
		}

		public int ReadIndex() {
			return ReadInt32();
		}

		public ClipRegion ReadClipRegion() {
			bool is_rectangular = ReadBool();
			// One Int16 count sizes both inline arrays: count bytes of types, then count PointF
			// structures of 8 bytes each.
			int nPoints = ReadInt16();
			byte[] types = ReadBytesInline(nPoints);
			System.Drawing.PointF[] points = ReadArray<System.Drawing.PointF>(nPoints);
			Rectangle bounds = new Rectangle();
			// The bounds arrive as left, bottom, width and height. Left 5, bottom 5, width 10,
			// height 20 gives right 15 and top 25.
			bounds.SetLeft(ReadDouble());
			bounds.SetBottom(ReadDouble());
			bounds.SetRight(bounds.GetLeft() + ReadDouble());
			bounds.SetTop(bounds.GetBottom() + ReadDouble());
			ClipRegion.PointType[] pointTypes = Array.ConvertAll(types, b => (ClipRegion.PointType)b);
			return new ClipRegion(is_rectangular, pointTypes, points, bounds);
		}

		public Stroke ReadStroke() {
			Matrix matrix = ReadMatrix();
			double width = ReadDouble();
			double miterLimit = ReadDouble();
			Shape.LineCap lineCap = (Shape.LineCap)ReadByte();
			Shape.LineJoin lineJoin = (Shape.LineJoin)ReadByte();
			int nDashes = ReadInt16();
			// The dash values are inline, with their count stored as an Int16.
			double[] dashes = ReadDoubleArrayInline(nDashes);
			double dashPhase = ReadDouble();
			double d1 = ReadDouble();
			double d2 = ReadDouble();
			return new Stroke(matrix, width, miterLimit, lineCap, lineJoin, dashes, dashPhase, d1, d2);
		}

		public Marks ReadMarks() {
			byte kind = ReadByte();
			System.Drawing.PointF[] points = null;
			int n = ReadInt32();
			if (n > 0) {
				points = ReadArray<System.Drawing.PointF>(n);
			}
			int[] counts = null;
			n = ReadInt32();
			if (n > 0) {
				counts = ReadInt32ArrayInline(n);
			}
			// The box is decoded the same way as the ClipRegion bounds: origin, then width and
			// height added on.
			Rectangle box = new Rectangle();
			box.SetLeft(ReadDouble());
			box.SetBottom(ReadDouble());
			box.SetRight(box.GetLeft() + ReadDouble());
			box.SetTop(box.GetBottom() + ReadDouble());
			bool is_eo = ReadBool();
			byte[] pathtypes = null;
			n = ReadInt32();
			if (n > 0) {
				pathtypes = ReadBytesInline(n);
			}
			return new Marks((Shape.PathKind)kind, points, counts, box, is_eo, pathtypes);
		}

		public Shape ReadShape() {
			IntPtr handle = ReadIntPtr();
			Shape.Flags flags;
			Layer fill;
			Stroke stroke;
			Layer strokeLayer;
			IntPtr recipe = ReadIntPtr();
			BlendState blendState = ReadBlendState();
			flags = (Shape.Flags)ReadByte();
			fill = null;
			// The fill layer is present only with the Fill flag; the stroke and its layer are
			// present only with the Stroke flag, and in that order.
			if ((flags & Shape.Flags.Fill) == Shape.Flags.Fill) {
				fill = ReadLayer();
			}
			stroke = null;
			strokeLayer = null;
			if ((flags & Shape.Flags.Stroke) == Shape.Flags.Stroke) {
				stroke = ReadStroke();
				strokeLayer = ReadLayer();
			}
			XObjectState xObjectState = ReadXObjectState();
			return new Shape(handle, recipe, blendState, flags, fill, stroke, strokeLayer, xObjectState);
		}

		internal static double[] ReadDoubleArray(IntPtr pData) {
			int nData = SizeOfInt32();
			// The buffer layout is an Int32 count at offset 0, an Int32 type code at offset 4, and
			// the values from offset 8.
			return ReadDoubleArray((TypeCode)MarshalEx.ReadInt32(pData, nData), Offset(pData, nData * 2), MarshalEx.ReadInt32(pData));
		}

		public static MessageReader Create(IntPtr pData) {
			// The first Int32 is the payload size, and the reader starts just after it. A size of
			// 0 gives null instead of a reader, and a negative size throws.
			int nData = MarshalEx.ReadInt32(pData);
			if (nData <= 0) {
				if (nData < 0) {
					throw new ABCpdfGlueException(ABCResources.Get(ABCResourceID.MessageReaderReportedInvalidSize));
				} else {
					return null;
				}
			} else {
				return new MessageReader(Offset(pData, SizeOfInt32()), nData);
			}
		}

		public static System.IO.Stream CreateInStream(IntPtr pData) {
			// The buffer holds an Int32 size and then a pointer to the stream data; the stream
			// wraps the pointer's target, not this buffer.
			return CreateInStreamEx(Offset(pData, SizeOfInt32()), MarshalEx.ReadInt32(pData));
		}

		public bool ReadBool() {
			return ReadByte() != 0;
		}

		public byte ReadByte() {
			// Requires at least one unread byte: with m_nData 10, reading is allowed up to m_iData
			// 9.
			if (m_iData > m_nData - 1) {
				throw new ABCpdfGlueException(ABCResources.Get(ABCResourceID.MessageReaderReadAfterEnd));
			}
			byte b = MarshalEx.ReadByte(m_pData, m_iData);
			m_iData += 1;
			return b;
		}

		public IntPtr ReadIntPtr() {
			int n = SizeOfIntPtr();
			// Each primitive bound check has the form m_iData > m_nData - n. For example, with
			// m_nData 10 and m_iData 8, a 4-byte read throws because 8 > 6.
			if (m_iData > m_nData - n) {
				throw new ABCpdfGlueException(ABCResources.Get(ABCResourceID.MessageReaderReadAfterEnd));
			}
			IntPtr p = MarshalEx.ReadIntPtr(m_pData, m_iData);
			m_iData += n;
			return p;
		}

		public string ReadString() {
			int n = SizeOfIntPtr();
			if (m_iData > m_nData - n) {
				throw new ABCpdfGlueException(ABCResources.Get(ABCResourceID.MessageReaderReadAfterEnd));
			}
			// The string is decoded from the pointer's target, but only the pointer's size is
			// consumed from the message.
			string str = MarshalEx.ReadString(MarshalEx.ReadIntPtr(m_pData, m_iData));
			m_iData += n;
			return str;
		}

		public string ReadStringAnsi() {
			int n = SizeOfIntPtr();
			if (m_iData > m_nData - n) {
				throw new ABCpdfGlueException(ABCResources.Get(ABCResourceID.MessageReaderReadAfterEnd));
			}
			string str = MarshalEx.ReadStringAnsi(MarshalEx.ReadIntPtr(m_pData, m_iData));
			m_iData += n;
			return str;
		}

		public string ReadStringUtf8() {
			int n = SizeOfIntPtr();
			if (m_iData > m_nData - n) {
				throw new ABCpdfGlueException(ABCResources.Get(ABCResourceID.MessageReaderReadAfterEnd));
			}
			IntPtr p = MarshalEx.ReadIntPtr(m_pData, m_iData);
			m_iData += n;
			// Same slot layout as ReadString, but the target is decoded as UTF-8 through
			// StringMarshaler.
			return StringMarshaler.PtrToString(p, Encoding.UTF8);
		}

		public double ReadDouble() {
			int n = SizeOfDouble();
			if (m_iData > m_nData - n) {
				throw new ABCpdfGlueException(ABCResources.Get(ABCResourceID.MessageReaderReadAfterEnd));
			}
			// The 8 bytes are read as an Int64 and reinterpreted bit for bit as a double.
			double d = BitConverter.Int64BitsToDouble(MarshalEx.ReadInt64(m_pData, m_iData));
			m_iData += n;
			return d;
		}

		public short ReadInt16() {
			int n = SizeOfInt16();
			if (m_iData > m_nData - n) {
				throw new ABCpdfGlueException(ABCResources.Get(ABCResourceID.MessageReaderReadAfterEnd));
			}
			short s = MarshalEx.ReadInt16(m_pData, m_iData);
			m_iData += n;
			return s;
		}

		public int ReadInt32() {
			int n = SizeOfInt32();
			if (m_iData > m_nData - n) {
				throw new ABCpdfGlueException(ABCResources.Get(ABCResourceID.MessageReaderReadAfterEnd));
			}
			int d = MarshalEx.ReadInt32(m_pData, m_iData);
			m_iData += n;
			return d;
		}

		public double[] ReadDoubleArray(int count) {
			// The type code comes before the pointer in the message; the caller supplies the
			// count.
			return ReadDoubleArray((TypeCode)ReadInt32(), ReadIntPtr(), count);
		}

		public static double[] ReadDoubleArray(TypeCode type, IntPtr pData, int nData) {
			// A negative count throws before the type is checked. A zero pointer then gives null
			// for either supported type, and any type other than Single or Double throws.
			if (nData < 0) {
				throw new ABCpdfGlueException(ABCResources.Get(ABCResourceID.MessageReaderIncorrectSize));
			}
			double[] data;
			switch (type) {
			case TypeCode.Single: {
				if (pData == IntPtr.Zero) {
					return null;
				}
				data = new double[nData];
				if (nData > 0) {
					int i, j;
					// Floats are copied in batches of at most CHUNK and widened one by one. For
					// 150 values the batches are 64, 64 and 22, and the source pointer advances 4
					// bytes per float after each batch except the last.
					float[] buffer = new float[Math.Min(CHUNK, nData)];
					int nBuffer;
					int incr = SizeOfSingle();
					for (i = 0; ;) {
						nBuffer = Math.Min(buffer.Length, nData - i);
						MarshalEx.Copy(pData, buffer, 0, nBuffer);
						for (j = 0; j < nBuffer; j++) {
							data[i] = buffer[j];
							i++;
						}
						if (i >= nData) {
							break;
						}
						pData = Offset(pData, incr * nBuffer);
					}
				}
				return data;
			}
			case TypeCode.Double: {
				if (pData == IntPtr.Zero) {
					return null;
				}
				data = new double[nData];
				// Doubles need no conversion, so they are copied in one call.
				MarshalEx.Copy(pData, data, 0, nData);
				return data;
			}
			}
			throw new ABCpdfGlueException(ABCResources.Get(ABCResourceID.MessageReaderInvalidDataType));
		}

		public int[] ReadInt32Array() {
			IntPtr pIndices = ReadIntPtr();
			// The pointer at the cursor targets a block prefixed with its Int32 count; only the
			// pointer slot is consumed here.
			return ReadInt32Array(Offset(pIndices, SizeOfInt32()), MarshalEx.ReadInt32(pIndices));
		}

		public int[] ReadInt32Array(int nData) {
			return ReadInt32Array(ReadIntPtr(), nData);
		}

		public static int[] ReadInt32Array(IntPtr pData) {
			int nData = SizeOfInt32();
			return ReadInt32Array(Offset(pData, nData), MarshalEx.ReadInt32(pData));
		}

		public static int[] ReadInt32Array(IntPtr pData, int nData) {
			if (nData < 0) {
				throw new ABCpdfGlueException(ABCResources.Get(ABCResourceID.MessageReaderIncorrectSize));
			}
			// A zero count with a non-zero pointer gives an empty array, not null.
			if (pData == IntPtr.Zero) {
				return null;
			}
			int[] data = new int[nData];
			MarshalEx.Copy(pData, data, 0, nData);
			return data;
		}

		public byte[] ReadBytes() {
			IntPtr pData = ReadIntPtr();
			// As with ReadInt32Array(), the pointer slot leads to a count-prefixed byte block.
			return ReadBytes(Offset(pData, SizeOfInt32()), MarshalEx.ReadInt32(pData));
		}

		public byte[] ReadBytes(int nData) {
			return ReadBytes(ReadIntPtr(), nData);
		}

		public static byte[] ReadBytes(IntPtr pData) {
			int nData = SizeOfInt32();
			return ReadBytes(Offset(pData, nData), MarshalEx.ReadInt32(pData));
		}

		public static byte[] ReadBytes(IntPtr pData, int nData) {
			if (nData < 0) {
				throw new ABCpdfGlueException(ABCResources.Get(ABCResourceID.MessageReaderIncorrectSize));
			}
			if (pData == IntPtr.Zero) {
				return null;
			}
			byte[] data = new byte[nData];
			MarshalEx.Copy(pData, data, 0, nData);
			return data;
		}

		public string[] ReadStringArray() {
			IntPtr pData = ReadIntPtr();
			return ReadStringArray(Offset(pData, SizeOfInt32()), MarshalEx.ReadInt32(pData));
		}

		public string[] ReadStringArray(int nData) {
			return ReadStringArray(ReadIntPtr(), nData);
		}

		public static string[] ReadStringArray(IntPtr pData) {
			int nData = SizeOfInt32();
			return ReadStringArray(Offset(pData, nData), MarshalEx.ReadInt32(pData));
		}

		public static string[] ReadStringArray(IntPtr pData, int nData) {
			if (nData < 0) {
				throw new ABCpdfGlueException(ABCResources.Get(ABCResourceID.MessageReaderIncorrectSize));
			}
			if (pData == IntPtr.Zero) {
				return null;
			}
			int size = SizeOfIntPtr();
			string[] data = new string[nData];
			int i, n;
			// The source is an array of string pointers; n steps by the pointer size to reach each
			// one.
			for (i = 0, n = 0; i < nData; i++, n += size) {
				data[i] = MarshalEx.ReadString(MarshalEx.ReadIntPtr(pData, n));
			}
			return data;
		}

		public string[] ReadStringAnsiArray() {
			IntPtr pData = ReadIntPtr();
			return ReadStringAnsiArray(Offset(pData, SizeOfInt32()), MarshalEx.ReadInt32(pData));
		}

		public string[] ReadStringAnsiArray(int nData) {
			return ReadStringAnsiArray(ReadIntPtr(), nData);
		}

		public static string[] ReadStringAnsiArray(IntPtr pData) {
			int nData = SizeOfInt32();
			return ReadStringAnsiArray(Offset(pData, nData), MarshalEx.ReadInt32(pData));
		}

		/// <summary>
		/// Same as ReadStringArray but decodes each pointed-to string as ANSI.
		/// </summary>
		public static string[] ReadStringAnsiArray(IntPtr pData, int nData) {
			if (nData < 0) {
				throw new ABCpdfGlueException(ABCResources.Get(ABCResourceID.MessageReaderIncorrectSize));
			}
			if (pData == IntPtr.Zero) {
				return null;
			}
			int size = SizeOfIntPtr();
			string[] data = new string[nData];
			int i, n;
			for (i = 0, n = 0; i < nData; i++, n += size) {
				data[i] = MarshalEx.ReadStringAnsi(MarshalEx.ReadIntPtr(pData, n));
			}
			return data;
		}

		public double[] ReadDoubleArrayInline(int nData) {
			if (nData < 0) {
				throw new ABCpdfGlueException(ABCResources.Get(ABCResourceID.MessageReaderIncorrectSize));
			}
			int size = SizeOfDouble() * nData;
			// Checking size against m_nData first rejects requests larger than the whole message.
			// Three doubles need 24 bytes from the cursor.
			if (size > m_nData || m_iData > m_nData - size) {
				throw new ABCpdfGlueException(ABCResources.Get(ABCResourceID.MessageReaderReadAfterEnd));
			}
			double[] data = new double[nData];
			MarshalEx.Copy(Offset(m_pData, m_iData), data, 0, nData);
			m_iData += size;
			return data;
		}

		public int[] ReadInt32ArrayInline(int nData) {
			if (nData < 0) {
				throw new ABCpdfGlueException(ABCResources.Get(ABCResourceID.MessageReaderIncorrectSize));
			}
			int size = SizeOfInt32() * nData;
			if (size > m_nData || m_iData > m_nData - size) {
				throw new ABCpdfGlueException(ABCResources.Get(ABCResourceID.MessageReaderReadAfterEnd));
			}
			int[] data = new int[nData];
			MarshalEx.Copy(Offset(m_pData, m_iData), data, 0, nData);
			m_iData += size;
			return data;
		}

		public byte[] ReadBytesInline(int nData) {
			if (nData < 0) {
				throw new ABCpdfGlueException(ABCResources.Get(ABCResourceID.MessageReaderIncorrectSize));
			}
			// Counts here are bytes, so nData is compared with the bounds directly.
			if (nData > m_nData || m_iData > m_nData - nData) {
				throw new ABCpdfGlueException(ABCResources.Get(ABCResourceID.MessageReaderReadAfterEnd));
			}
			byte[] data = new byte[nData];
			MarshalEx.Copy(Offset(m_pData, m_iData), data, 0, nData);
			m_iData += nData;
			return data;
		}

		public T[] ReadArray<T>(int nData) where T : struct {
			if (nData < 0) {
				throw new ABCpdfGlueException(ABCResources.Get(ABCResourceID.MessageReaderIncorrectSize));
			}
			// The element size comes from Marshal.SizeOf, so T's marshalled layout must match how
			// the message stores each element.
			int size = Marshal.SizeOf(typeof(T));
			if (size * nData > m_nData || m_iData > m_nData - size * nData) {
				throw new ABCpdfGlueException(ABCResources.Get(ABCResourceID.MessageReaderReadAfterEnd));
			}
			T[] data = new T[nData];
			if (nData > 0) {
				int offset = m_iData;
				for (int i = 0; i < nData; i++) {
					data[i] = (T)MarshalEx.PtrToStructure(Offset(m_pData, offset), typeof(T));
					offset += size;
				}
				// The cursor moves only after all elements are read, and not at all for a zero
				// count.
				m_iData = offset;
			}
			return data;
		}

		private System.IO.Stream ReadStream() {
			return ReadStream(nData : ReadInt32());
		}

		private System.IO.Stream ReadStream(int nData) {
			// A zero count returns null before any pointer is read, so the message then holds no
			// pointer slot for the stream.
			if (nData <= 0) {
				if (nData < 0) {
					throw new ABCpdfGlueException(ABCResources.Get(ABCResourceID.MessageReaderReportedInvalidSize));
				} else {
					return null;
				}
			}
			return ReadStream(pData: ReadIntPtr(), nData: nData);
		}

		private static System.IO.Stream CreateInStreamEx(IntPtr pData, int nData) {
			if (nData <= 0) {
				if (nData < 0) {
					throw new ABCpdfGlueException(ABCResources.Get(ABCResourceID.MessageReaderReportedInvalidSize));
				} else {
					return null;
				}
			}
			// The size came from the block header, and the data lies behind the pointer that
			// follows it.
			return CreateInStream(MarshalEx.ReadIntPtr(pData), nData);
		}

		private static System.IO.Stream ReadStream(IntPtr pData, int nData) {
			if (nData <= 0) {
				if (nData < 0) {
					throw new ABCpdfGlueException(ABCResources.Get(ABCResourceID.MessageReaderReportedInvalidSize));
				} else {
					return null;
				}
			}
			return CreateInStream(pData, nData);
		}

		private static System.IO.Stream CreateInStream(IntPtr pData, int nData) {
			return MarshalEx.CreateInMemoryStream(pData, nData);
		}

		private static IntPtr Offset(IntPtr pData, int n) {
			return StaticMath.Offset(pData, n);
		}

		private static int SizeOfIntPtr() {
			// The pointer size is 4 in a 32-bit process and 8 in a 64-bit one, which changes the
			// width of every pointer-sized field.
			return Marshal.SizeOf(typeof(IntPtr));
		}

		private static int SizeOfInt16() {
			return Marshal.SizeOf(typeof(Int16));
		}

		private static int SizeOfInt32() {
			return Marshal.SizeOf(typeof(Int32));
		}

		private static int SizeOfSingle() {
			return Marshal.SizeOf(typeof(Single));
		}

		private static int SizeOfDouble() {
			return Marshal.SizeOf(typeof(Double));
		}

	} // class
} // namespace
