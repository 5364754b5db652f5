/*
 * Decodes a packed binary layout in unmanaged memory into managed records. A base pointer, a
 * length and a cursor are held together; each primitive read checks bounds against the length,
 * reads at the cursor and advances it, throwing DataReadException on overrun. Composite readers
 * such as ReadPath, ReadTextFrame and ReadBrush call primitives in a fixed order, so that order
 * must match the producer's layout exactly. Arrays are either inline blocks copied from the buffer
 * itself or pointer slots whose targets lie outside it, sized by a caller count or by an int
 * prefix at the target.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Exporters;

/// <summary>
/// Being a mutable struct, a copy carries its own cursor, so reads through a copy do not advance
/// the original.
/// </summary>
internal struct NativeBufferReader
{
	private IntPtr basePointer;

	private int bufferLength;

	/// <summary>
	/// Byte offset of the next read from basePointer; it only grows, and each successful read adds
	/// exactly the bytes it consumed.
	/// </summary>
	private int position;

	public NativeBufferReader(IntPtr ptr, int length)
	{
		position = 0;
		// A zero pointer or non-positive length is rejected here, so every later bounds check can
		// rely on bufferLength being at least one.
		if (ptr == IntPtr.Zero || length <= 0)
		{
			throw new DataReadException(StringTable.Get(1402675373));
		}
		basePointer = ptr;
		bufferLength = length;
	}

	/// <summary>
	/// Consumes four pointer-sized slots: 16 bytes in a 32-bit process, 32 bytes in a 64-bit one.
	/// </summary>
	public PointerQuad ReadPointerQuad()
	{
		IntPtr first = ReadIntPtr();
		IntPtr second = ReadIntPtr();
		IntPtr third = ReadIntPtr();
		IntPtr fourth = ReadIntPtr();
		return new PointerQuad(first, second, third, fourth);
	}

	public NativeHandleRef ReadHandleRef()
	{
		PointerQuad quad = ReadPointerQuad();
		int index = ReadInt();
		return new NativeHandleRef(quad, index);
	}

	/// <summary>
	/// Only a type code and a pointer are taken from the buffer; the six matrix values are
	/// converted from the memory that pointer addresses.
	/// </summary>
	public TransformMatrix ReadMatrix()
	{
		return new TransformMatrix(ReadDoublesCounted(6));
	}

	public ConfigBag ReadRectangle()
	{
		double left = ReadDouble();
		double top = ReadDouble();
		double right = ReadDouble();
		double bottom = ReadDouble();
		// Edges are turned into origin and size: left 10, top 20, right 110, bottom 70 gives width
		// 100 and height 50.
		return ConfigBag.FromBounds(left, top, right - left, bottom - top);
	}

	public StyleInfo ReadStyle()
	{
		PointerQuad quad = ReadPointerQuad();
		TransformMatrix matrix = ReadMatrix();
		NativeContext context = new NativeContext(new NativeHandle2(ReadIntPtr()), null);
		return new StyleInfo(quad, matrix, context);
	}

	public ImageInfo ReadImage()
	{
		PointerQuad quad = ReadPointerQuad();
		IntPtr handle = ReadIntPtr();
		string name = ReadAnsiString();
		string source = ReadAnsiString();
		string format = ReadAnsiString();
		bool firstFlag = ReadBool();
		bool secondFlag = ReadBool();
		ImageInfo.ImageKind kind = (ImageInfo.ImageKind)ReadByte();
		bool thirdFlag = ReadBool();
		Stream stream = null;
		// A pointer slot follows only when this count is positive; a zero or negative count leaves
		// stream null and consumes nothing more.
		int streamLength = ReadInt();
		if (streamLength > 0)
		{
			stream = ReadStreamCounted(streamLength);
		}
		return new ImageInfo(quad, handle, name, source, format, firstFlag, secondFlag, kind, thirdFlag, stream);
	}

	/// <summary>
	/// Each of the five arrays is preceded by its count, and a count of zero or less leaves that
	/// array null without consuming a slot. Double arrays take a type code and a pointer, int
	/// arrays only a pointer; the fixed scalars follow in the order shown.
	/// </summary>
	public TextFrame ReadTextFrame()
	{
		LabelInfo label = ReadLabel();
		TransformMatrix matrix = ReadMatrix();
		string text = ReadUnicodeString();
		double[] firstDoubles = null;
		int firstCount = ReadInt();
		if (firstCount > 0)
		{
			firstDoubles = ReadDoublesCounted(firstCount);
		}
		double[] secondDoubles = null;
		int secondCount = ReadInt();
		if (secondCount > 0)
		{
			secondDoubles = ReadDoublesCounted(secondCount);
		}
		double[] thirdDoubles = null;
		int thirdCount = ReadInt();
		if (thirdCount > 0)
		{
			thirdDoubles = ReadDoublesCounted(thirdCount);
		}
		int[] firstInts = null;
		int fourthCount = ReadInt();
		if (fourthCount > 0)
		{
			firstInts = ReadIntArrayCounted(fourthCount);
		}
		int[] secondInts = null;
		int fifthCount = ReadInt();
		if (fifthCount > 0)
		{
			secondInts = ReadIntArrayCounted(fifthCount);
		}
		double size = ReadDouble();
		int mode = ReadInt();
		double firstValue = ReadDouble();
		double secondValue = ReadDouble();
		double thirdValue = ReadDouble();
		double fourthValue = ReadDouble();
		int flags = ReadInt();
		double fifthValue = ReadDouble();
		double sixthValue = ReadDouble();
		bool isVisible = ReadBool();
		return new TextFrame(label, matrix, text, firstDoubles, secondDoubles, thirdDoubles, firstInts, secondInts, size, mode, firstValue, secondValue, thirdValue, fourthValue, flags, fifthValue, sixthValue, isVisible);
	}

	public PathData ReadPath()
	{
		// A false flag consumes just this one byte and yields an empty PathData; the bounds,
		// segments and rectangles are present only when it is true.
		if (ReadBool())
		{
			double left = ReadDouble();
			double top = ReadDouble();
			double right = ReadDouble();
			double bottom = ReadDouble();
			Segment[] segments = null;
			int segmentCount = ReadInt();
			if (segmentCount > 0)
			{
				segments = new Segment[segmentCount];
				for (int i = 0; i < segmentCount; i++)
				{
					segments[i] = ReadSegment();
				}
			}
			ConfigBag[] rectangles = null;
			int rectangleCount = ReadInt();
			if (rectangleCount > 0)
			{
				rectangles = new ConfigBag[rectangleCount];
				for (int j = 0; j < rectangleCount; j++)
				{
					rectangles[j] = ReadRectangle();
				}
			}
			return new PathData(left, top, right, bottom, segments, rectangles);
		}
		return new PathData();
	}

	public Segment ReadSegment()
	{
		Segment.SegmentKind kind = (Segment.SegmentKind)ReadByte();
		Segment.SegmentMode mode = (Segment.SegmentMode)ReadByte();
		// This short is stored as-is and is not used to size anything; the number of groups comes
		// from the separate int read below.
		int count = ReadShort();
		bool closed = ReadBool();
		GroupData[] groups = null;
		int groupCount = ReadInt();
		if (groupCount > 0)
		{
			groups = new GroupData[groupCount];
			for (int i = 0; i < groupCount; i++)
			{
				groups[i] = ReadGroup();
			}
		}
		return new Segment(kind, mode, count, closed, groups);
	}

	public GroupData ReadGroup()
	{
		ItemData[] items = null;
		MarkerData[] markers = null;
		// The same variable is reused for the marker count, so the item loop must finish before it
		// is overwritten.
		int count = ReadInt();
		if (count > 0)
		{
			items = new ItemData[count];
			for (int i = 0; i < count; i++)
			{
				items[i] = ReadItem();
			}
		}
		count = ReadInt();
		if (count > 0)
		{
			markers = new MarkerData[count];
			for (int j = 0; j < count; j++)
			{
				markers[j] = ReadMarker();
			}
		}
		return new GroupData(items, markers);
	}

	public ItemData ReadItem()
	{
		LabelInfo label = ReadLabel();
		ItemData.ItemKind kind = (ItemData.ItemKind)ReadByte();
		int count = ReadInt();
		// Values are copied inline from the buffer, unlike a matrix, so a count of zero gives an
		// empty array rather than null.
		double[] values = ReadDoubleBlock(count);
		return new ItemData(label, kind, values);
	}

	public MarkerData ReadMarker()
	{
		LabelInfo label = ReadLabel();
		TransformMatrix matrix = ReadMatrix();
		ConfigBag bounds = ReadRectangle();
		return new MarkerData(label, matrix, bounds);
	}

	public LabelInfo ReadLabel()
	{
		PointerQuad quad = ReadPointerQuad();
		string text = ReadUnicodeString();
		return new LabelInfo(quad, text);
	}

	public TargetData ReadTarget()
	{
		return new TargetData(ReadPointerQuad());
	}

	public AnnotationBase ReadAnnotationBase()
	{
		PointerQuad quad = ReadPointerQuad();
		TargetData target = ReadTarget();
		AnnotationKind kind = (AnnotationKind)ReadByte();
		return new AnnotationBase(quad, target, kind);
	}

	/// <summary>
	/// No padding is inserted between fields, so this record always spans three doubles, one byte
	/// and one int, 29 bytes in all.
	/// </summary>
	public BlendData ReadBlend()
	{
		double first = ReadDouble();
		double second = ReadDouble();
		double third = ReadDouble();
		BlendMode mode = (BlendMode)ReadByte();
		int flags = ReadInt();
		return new BlendData(first, second, third, mode, flags);
	}

	public FlagsData ReadFlags()
	{
		int value = ReadInt();
		bool firstFlag = ReadBool();
		bool secondFlag = ReadBool();
		bool thirdFlag = ReadBool();
		bool fourthFlag = ReadBool();
		AnnotationBase annotation = ReadAnnotationBase();
		return new FlagsData(value, firstFlag, secondFlag, thirdFlag, fourthFlag, annotation);
	}

	public PaintSource ReadShadow()
	{
		PatternData pattern = null;
		byte kind = ReadByte();
		// Only the low bit decides whether pattern data follows, while every bit of the byte is
		// kept as the kind: 3 reads a pattern, 2 does not.
		if ((kind & 1) == 1)
		{
			pattern = ReadPattern();
		}
		return new PaintSource((PaintSource.PaintKind)kind, pattern);
	}

	public SpanData ReadSpan()
	{
		int start = ReadInt();
		bool flag = ReadBool();
		int count = ReadInt();
		IntPtr data = ReadIntPtr();
		return new SpanData(start, flag, count, data);
	}

	public AnnotationData ReadAnnotation()
	{
		double opacity;
		TransformMatrix matrix = ReadMatrix();
		int first = ReadInt();
		int second = ReadInt();
		string text = ReadAnsiString();
		bool firstFlag = ReadBool();
		bool secondFlag = ReadBool();
		BlendData blend = null;
		PaintSource shadowFormat = null;
		// This flag picks the layout: with it, blend and paint records follow and opacity is
		// derived from the blend; without it, a single double holds the opacity and the blend and
		// paint stay null.
		bool hasBlend = ReadBool();
		if (hasBlend)
		{
			blend = ReadBlend();
			shadowFormat = ReadShadow();
			opacity = blend.GetOpacity();
		}
		else
		{
			opacity = ReadDouble();
		}
		TargetData target = ReadTarget();
		int sortOrder = ReadInt();
		LabelInfo label = ReadLabel();
		PointerQuad quad = ReadPointerQuad();
		// The overload must match the layout just read, since the no-blend constructor takes no
		// blend or paint arguments.
		if (hasBlend)
		{
			return new AnnotationData(matrix, first, second, text, firstFlag, secondFlag, blend, shadowFormat, opacity, target, sortOrder, label, quad);
		}
		return new AnnotationData(matrix, first, second, text, firstFlag, secondFlag, opacity, target, sortOrder, label, quad);
	}

	public PatternData ReadPattern()
	{
		int first = ReadInt();
		int second = ReadInt();
		int third = ReadInt();
		int fourth = ReadInt();
		double x1 = ReadDouble();
		double y1 = ReadDouble();
		double x2 = ReadDouble();
		double y2 = ReadDouble();
		string text = ReadAnsiString();
		SpanData span = ReadSpan();
		return new PatternData(first, second, third, fourth, x1, y1, x2, y2, text, span);
	}

	public RawBitmap ReadBitmap()
	{
		int width = ReadInt();
		int height = ReadInt();
		// One byte per pixel is assumed, so a 4 by 3 bitmap takes 12 bytes from the pointed-to
		// memory. The product is unchecked, and if it wraps negative ConvertByteArray throws.
		byte[] buffer = ReadByteArrayCounted(width * height);
		return new RawBitmap(width, height, buffer);
	}

	public int ReadCount()
	{
		return ReadInt();
	}

	public StrokeStyle ReadGradient()
	{
		TransformMatrix matrix = ReadMatrix();
		double width = ReadDouble();
		double miterLimit = ReadDouble();
		PenStyles.CapStyle cap = (PenStyles.CapStyle)ReadByte();
		PenStyles.JoinStyle join = (PenStyles.JoinStyle)ReadByte();
		// The dash count is stored as a short, and the dash values follow inline in the buffer
		// rather than behind a pointer.
		int dashCount = ReadShort();
		double[] dashes = ReadDoubleBlock(dashCount);
		double dashOffset = ReadDouble();
		double first = ReadDouble();
		double second = ReadDouble();
		return new StrokeStyle(matrix, width, miterLimit, cap, join, dashes, dashOffset, first, second);
	}

	public PenStyles ReadBrush()
	{
		IntPtr firstHandle = ReadIntPtr();
		IntPtr secondHandle = ReadIntPtr();
		BlendData shadow = ReadBlend();
		PenStyles.PenFlags flags = (PenStyles.PenFlags)ReadByte();
		PaintSource fill = null;
		// Fill paint is read only when the Fill flag is set, and the stroke style plus its paint
		// only when Stroke is set, in that order; the label is always read last.
		if ((flags & PenStyles.PenFlags.Fill) == PenStyles.PenFlags.Fill)
		{
			fill = ReadShadow();
		}
		StrokeStyle stroke = null;
		PaintSource strokePaint = null;
		if ((flags & PenStyles.PenFlags.Stroke) == PenStyles.PenFlags.Stroke)
		{
			stroke = ReadGradient();
			strokePaint = ReadShadow();
		}
		LabelInfo label = ReadLabel();
		return new PenStyles(firstHandle, secondHandle, shadow, flags, fill, stroke, strokePaint, label);
	}

	/// <summary>
	/// Static and cursor-free: the memory starts with an int element count, then an int type code,
	/// and the values begin two int sizes in, at offset 8.
	/// </summary>
	internal static double[] ReadDoublesFromPointer(IntPtr memory)
	{
		int intSize = IntSize();
		TypeCode typeCode = (TypeCode)MemoryHelper.ReadInt32(memory, intSize);
		return ConvertDoubles(typeCode, IntPtr.Add(memory, intSize * 2), MemoryHelper.ReadInt32(memory));
	}

	/// <summary>
	/// The int prefix gives the byte length and the new reader starts right after it, 4 bytes in
	/// regardless of pointer size. Zero yields null and a negative length throws.
	/// </summary>
	public static NativeBufferReader? ReadNullableReader(IntPtr ptr)
	{
		int length = MemoryHelper.ReadInt32(ptr);
		if (length <= 0)
		{
			if (length < 0)
			{
				throw new DataReadException(StringTable.Get(1402675381));
			}
			return null;
		}
		return new NativeBufferReader(IntPtr.Add(ptr, IntSize()), length);
	}

	public static Stream ReadStreamFromPointer(IntPtr memory)
	{
		// The int at memory is the stream length and the slot after it holds a pointer, which
		// ConvertStream dereferences before wrapping.
		return ConvertStream(IntPtr.Add(memory, IntSize()), MemoryHelper.ReadInt32(memory));
	}

	public bool ReadBool()
	{
		return ReadByte() != 0;
	}

	public byte ReadByte()
	{
		if (position > bufferLength - 1)
		{
			throw new DataReadException(StringTable.Get(1402675350));
		}
		byte result = MemoryHelper.ReadByte(basePointer, position);
		position++;
		return result;
	}

	public IntPtr ReadIntPtr()
	{
		int size = PointerSize();
		// The check is written as position greater than length minus size so position plus size is
		// never computed: length 10, position 3 and an 8-byte pointer give 3 > 2, so it throws.
		if (position > bufferLength - size)
		{
			throw new DataReadException(StringTable.Get(1402675350));
		}
		IntPtr result = MemoryHelper.ReadIntPtr(basePointer, position);
		position += size;
		return result;
	}

	/// <summary>
	/// The bounds check covers only the pointer slot; the UTF-16 text is read from wherever that
	/// pointer leads, outside this buffer.
	/// </summary>
	public string ReadUnicodeString()
	{
		int size = PointerSize();
		if (position > bufferLength - size)
		{
			throw new DataReadException(StringTable.Get(1402675350));
		}
		string result = MemoryHelper.PtrToStringUni(MemoryHelper.ReadIntPtr(basePointer, position));
		position += size;
		return result;
	}

	public string ReadAnsiString()
	{
		int size = PointerSize();
		if (position > bufferLength - size)
		{
			throw new DataReadException(StringTable.Get(1402675350));
		}
		string result = MemoryHelper.PtrToStringAnsi(MemoryHelper.ReadIntPtr(basePointer, position));
		position += size;
		return result;
	}

	public string ReadAtomString()
	{
		int size = PointerSize();
		if (position > bufferLength - size)
		{
			throw new DataReadException(StringTable.Get(1402675350));
		}
		IntPtr strPtrUTF = MemoryHelper.ReadIntPtr(basePointer, position);
		position += size;
		return AtomText.FromPointer(strPtrUTF);
	}

	public double ReadDouble()
	{
		int size = DoubleSize();
		if (position > bufferLength - size)
		{
			throw new DataReadException(StringTable.Get(1402675350));
		}
		// Reading 64 bits as an integer and reinterpreting them keeps the stored double bit for
		// bit.
		double result = BitConverter.Int64BitsToDouble(MemoryHelper.ReadInt64(basePointer, position));
		position += size;
		return result;
	}

	public short ReadShort()
	{
		int size = Marshal.SizeOf(typeof(short));
		if (position > bufferLength - size)
		{
			throw new DataReadException(StringTable.Get(1402675350));
		}
		short result = MemoryHelper.ReadInt16(basePointer, position);
		position += size;
		return result;
	}

	public int ReadInt()
	{
		int size = IntSize();
		if (position > bufferLength - size)
		{
			throw new DataReadException(StringTable.Get(1402675350));
		}
		int result = MemoryHelper.ReadInt32(basePointer, position);
		position += size;
		return result;
	}

	public double[] ReadDoublesCounted(int N_OF_ELEM)
	{
		// C# evaluates arguments left to right, so the type code is consumed before the pointer;
		// the element count comes from the caller, not the buffer.
		return ConvertDoubles((TypeCode)ReadInt(), ReadIntPtr(), N_OF_ELEM);
	}

	public static double[] ConvertDoubles(TypeCode typeCode, IntPtr memory, int length)
	{
		// A negative length throws before the null-pointer check, and any type code other than
		// Double or Single throws even when the length is zero.
		if (length < 0)
		{
			throw new DataReadException(StringTable.Get(1402675319));
		}
		switch (typeCode)
		{
		case TypeCode.Double:
		{
			if (memory == IntPtr.Zero)
			{
				return null;
			}
			double[] array = new double[length];
			MemoryHelper.Copy(memory, array, 0, length);
			return array;
		}
		case TypeCode.Single:
		{
			if (memory == IntPtr.Zero)
			{
				return null;
			}
			double[] array = new double[length];
			if (length > 0)
			{
				// Singles are widened through a temporary of at most 64 floats: a length of 150
				// copies chunks of 64, 64 and 22, advancing the source by 256 bytes after each
				// full chunk.
				float[] chunk = new float[Math.Min(64, length)];
				int floatSize = Marshal.SizeOf(typeof(float));
				int index = 0;
				while (true)
				{
					int chunkLength = Math.Min(chunk.Length, length - index);
					MemoryHelper.Copy(memory, chunk, 0, chunkLength);
					for (int i = 0; i < chunkLength; i++)
					{
						array[index] = (double)chunk[i];
						index++;
					}
					if (index >= length)
					{
						break;
					}
					memory = IntPtr.Add(memory, floatSize * chunkLength);
				}
			}
			return array;
		}
		default:
			throw new DataReadException(StringTable.Get(1402675285));
		}
	}

	/// <summary>
	/// This family has four forms: X reads a pointer slot whose target starts with an int count,
	/// XCounted reads a pointer slot and takes the count from the caller, XFromPointer does the
	/// same prefix read from a raw pointer with no cursor, and ConvertX does the copy. The byte and
	/// string families below follow the same pattern.
	/// </summary>
	public int[] ReadIntArray()
	{
		IntPtr intPtr = ReadIntPtr();
		return ConvertIntArray(IntPtr.Add(intPtr, IntSize()), MemoryHelper.ReadInt32(intPtr));
	}

	public int[] ReadIntArrayCounted(int N_OF_ELEM)
	{
		return ConvertIntArray(ReadIntPtr(), N_OF_ELEM);
	}

	public static int[] ReadIntArrayFromPointer(IntPtr ptr)
	{
		return ConvertIntArray(IntPtr.Add(ptr, IntSize()), MemoryHelper.ReadInt32(ptr));
	}

	public static int[] ConvertIntArray(IntPtr memory, int length)
	{
		if (length < 0)
		{
			throw new DataReadException(StringTable.Get(1402675319));
		}
		// A null pointer yields null, while a non-null pointer with length zero yields an empty
		// array.
		if (memory == IntPtr.Zero)
		{
			return null;
		}
		int[] array = new int[length];
		MemoryHelper.Copy(memory, array, 0, length);
		return array;
	}

	public byte[] ReadByteArray()
	{
		IntPtr intPtr = ReadIntPtr();
		return ConvertByteArray(IntPtr.Add(intPtr, IntSize()), MemoryHelper.ReadInt32(intPtr));
	}

	public byte[] ReadByteArrayCounted(int N_OF_ELEM)
	{
		return ConvertByteArray(ReadIntPtr(), N_OF_ELEM);
	}

	public static byte[] ReadByteArrayFromPointer(IntPtr ptr)
	{
		return ConvertByteArray(IntPtr.Add(ptr, IntSize()), MemoryHelper.ReadInt32(ptr));
	}

	public static byte[] ConvertByteArray(IntPtr memory, int length)
	{
		if (length < 0)
		{
			throw new DataReadException(StringTable.Get(1402675319));
		}
		if (memory == IntPtr.Zero)
		{
			return null;
		}
		byte[] array = new byte[length];
		MemoryHelper.Copy(memory, array, 0, length);
		return array;
	}

	public string[] ReadUnicodeStringArray()
	{
		IntPtr intPtr = ReadIntPtr();
		return ConvertUnicodeStringArray(IntPtr.Add(intPtr, IntSize()), MemoryHelper.ReadInt32(intPtr));
	}

	public string[] ReadUnicodeStringArrayCounted(int N_OF_ELEM)
	{
		return ConvertUnicodeStringArray(ReadIntPtr(), N_OF_ELEM);
	}

	public static string[] ReadUnicodeStringArrayFromPointer(IntPtr ptr)
	{
		return ConvertUnicodeStringArray(IntPtr.Add(ptr, IntSize()), MemoryHelper.ReadInt32(ptr));
	}

	public static string[] ConvertUnicodeStringArray(IntPtr memory, int length)
	{
		if (length < 0)
		{
			throw new DataReadException(StringTable.Get(1402675319));
		}
		if (memory == IntPtr.Zero)
		{
			return null;
		}
		// The memory holds length consecutive string pointers, so the offset steps by the pointer
		// size for each element.
		int pointerSize = PointerSize();
		string[] array = new string[length];
		int offset = 0;
		for (int i = 0; i < length; i++)
		{
			array[i] = MemoryHelper.PtrToStringUni(MemoryHelper.ReadIntPtr(memory, offset));
			offset += pointerSize;
		}
		return array;
	}

	public string[] ReadAnsiStringArray()
	{
		IntPtr intPtr = ReadIntPtr();
		return ConvertAnsiStringArray(IntPtr.Add(intPtr, IntSize()), MemoryHelper.ReadInt32(intPtr));
	}

	public string[] ReadAnsiStringArrayCounted(int N_OF_ELEM)
	{
		return ConvertAnsiStringArray(ReadIntPtr(), N_OF_ELEM);
	}

	public static string[] ReadAnsiStringArrayFromPointer(IntPtr ptr)
	{
		return ConvertAnsiStringArray(IntPtr.Add(ptr, IntSize()), MemoryHelper.ReadInt32(ptr));
	}

	public static string[] ConvertAnsiStringArray(IntPtr memory, int length)
	{
		if (length < 0)
		{
			throw new DataReadException(StringTable.Get(1402675319));
		}
		if (memory == IntPtr.Zero)
		{
			return null;
		}
		int pointerSize = PointerSize();
		string[] array = new string[length];
		int offset = 0;
		for (int i = 0; i < length; i++)
		{
			array[i] = MemoryHelper.PtrToStringAnsi(MemoryHelper.ReadIntPtr(memory, offset));
			offset += pointerSize;
		}
		return array;
	}

	public double[] ReadDoubleBlock(int N_OF_ELEM)
	{
		if (N_OF_ELEM < 0)
		{
			throw new DataReadException(StringTable.Get(1402675319));
		}
		// With bufferLength 64 and position 40, three doubles need 24 bytes and 40 is not greater
		// than 40, so the read succeeds and ends at 64; four need 32, and 40 > 32 throws.
		int byteCount = DoubleSize() * N_OF_ELEM;
		if (byteCount > bufferLength || position > bufferLength - byteCount)
		{
			throw new DataReadException(StringTable.Get(1402675350));
		}
		double[] array = new double[N_OF_ELEM];
		MemoryHelper.Copy(IntPtr.Add(basePointer, position), array, 0, N_OF_ELEM);
		position += byteCount;
		return array;
	}

	public int[] ReadIntBlock(int N_OF_ELEM)
	{
		if (N_OF_ELEM < 0)
		{
			throw new DataReadException(StringTable.Get(1402675319));
		}
		int byteCount = IntSize() * N_OF_ELEM;
		if (byteCount > bufferLength || position > bufferLength - byteCount)
		{
			throw new DataReadException(StringTable.Get(1402675350));
		}
		int[] array = new int[N_OF_ELEM];
		MemoryHelper.Copy(IntPtr.Add(basePointer, position), array, 0, N_OF_ELEM);
		position += byteCount;
		return array;
	}

	public byte[] ReadByteBlock(int N_OF_ELEM)
	{
		if (N_OF_ELEM < 0)
		{
			throw new DataReadException(StringTable.Get(1402675319));
		}
		if (N_OF_ELEM > bufferLength || position > bufferLength - N_OF_ELEM)
		{
			throw new DataReadException(StringTable.Get(1402675350));
		}
		byte[] array = new byte[N_OF_ELEM];
		MemoryHelper.Copy(IntPtr.Add(basePointer, position), array, 0, N_OF_ELEM);
		position += N_OF_ELEM;
		return array;
	}

	public T[] ReadStructArray<T>(int N_OF_ELEM) where T : struct
	{
		if (N_OF_ELEM < 0)
		{
			throw new DataReadException(StringTable.Get(1402675319));
		}
		// The stride is the marshalled size of T, not its managed size, and each element is built
		// with PtrToStructure.
		int elementSize = Marshal.SizeOf(typeof(T));
		if (elementSize * N_OF_ELEM > bufferLength || position > bufferLength - elementSize * N_OF_ELEM)
		{
			throw new DataReadException(StringTable.Get(1402675350));
		}
		T[] array = new T[N_OF_ELEM];
		if (N_OF_ELEM > 0)
		{
			int offset = position;
			for (int i = 0; i < N_OF_ELEM; i++)
			{
				array[i] = (T)MemoryHelper.PtrToStructure(IntPtr.Add(basePointer, offset), typeof(T));
				offset += elementSize;
			}
			// The cursor moves only after every element is read, so a failure part way through
			// leaves position unchanged.
			position = offset;
		}
		return array;
	}

	private Stream ReadStreamCounted(int length)
	{
		// A pointer slot is consumed only for a positive length, matching the layout ReadImage
		// expects.
		if (length <= 0)
		{
			if (length < 0)
			{
				throw new DataReadException(StringTable.Get(1402675381));
			}
			return null;
		}
		return BufferToStream(ReadIntPtr(), length);
	}

	private static Stream ConvertStream(IntPtr memory, int length)
	{
		if (length <= 0)
		{
			if (length < 0)
			{
				throw new DataReadException(StringTable.Get(1402675381));
			}
			return null;
		}
		// Unlike BufferToStream, which uses its pointer directly, this one first reads the
		// stream-info pointer stored at memory.
		return CohesiveToStream(MemoryHelper.ReadIntPtr(memory), length);
	}

	private static Stream BufferToStream(IntPtr bufStreamInfo, int length)
	{
		if (length <= 0)
		{
			if (length < 0)
			{
				throw new DataReadException(StringTable.Get(1402675381));
			}
			return null;
		}
		return CohesiveToStream(bufStreamInfo, length);
	}

	private static Stream CohesiveToStream(IntPtr cohesiveStreamInfo, int length)
	{
		return MemoryHelper.CreateStream(cohesiveStreamInfo, length);
	}

	private static int PointerSize()
	{
		// Pointer size follows process bitness, 4 or 8 bytes, so the native layout must come from
		// a process of the same bitness, while int and double are always 4 and 8 bytes.
		return Marshal.SizeOf(typeof(IntPtr));
	}

	private static int IntSize()
	{
		return Marshal.SizeOf(typeof(int));
	}

	private static int DoubleSize()
	{
		return Marshal.SizeOf(typeof(double));
	}
}
