/*
 * Reads a packed native record front to back: a cursor over the block from buffer to buffer plus
 * length is advanced by each primitive read after a bounds check, and the composite readers call
 * those primitives in a fixed sequence that is the record layout, so reordering any call shifts
 * every later field. Strings and most arrays are stored as pointer-sized slots that point
 * elsewhere, while the Inline readers copy data held in the block itself. The static readers
 * decode count-prefixed native arrays reached through a pointer. Because this is a struct, copying
 * a reader copies its position, and the copy advances independently.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

internal partial struct NativeReader {
	private nint buffer;
	private int length;
	/// <summary>
	/// Offset of the next unread byte; it only grows, and every read checks it against length
	/// before touching memory.
	/// </summary>
	private int position;

	public NativeReader( nint pointer, int size ){
		position =0;
		// A zero pointer or non-positive size throws, so a constructed reader has at least one
		// byte to read.
		if( pointer == IntPtr.Zero || size <= 0 ) throw new DataSourceException( ManifestStrings.ResolveString( -42302430 ));
		buffer =pointer;
		length =size;
	}

	/// <summary>
	/// Four consecutive pointer-sized slots: 16 bytes in a 32-bit process, 32 in a 64-bit one.
	/// </summary>
	public NativeCallSite ReadNativeQuad(){
		nint first =ReadPointer();
		nint second =ReadPointer();
		nint third =ReadPointer();
		nint fourth =ReadPointer();
		return new NativeCallSite( first, second, third, fourth );
	}
	public FlagHolder ReadNativeBounds(){
		NativeCallSite site =ReadNativeQuad();
		int value =ReadIntValue();
		return new FlagHolder( site, value );
	}
	/// <summary>
	/// Always six doubles, fetched through ReadDoubleArray(6), which consumes a 32-bit type code
	/// and a pointer from this block rather than the values themselves.
	/// </summary>
	public AffineTransform ReadPoints(){
		return new AffineTransform( ReadDoubleArray( 6 ));
	}
	public XRect2 ReadRect(){
		double left =ReadDouble();
		double top =ReadDouble();
		double right =ReadDouble();
		double bottom =ReadDouble();
		// The block stores two corners and the size is derived: 10, 20, 110, 70 gives left 10, top
		// 20, width 100 and height 50.
		return XRect2.FromSpan( left, top, right -left, bottom -top );
	}
	public NativeStateWriter ReadImageRef(){
		NativeCallSite site =ReadNativeQuad();
		AffineTransform transform =ReadPoints();
		// The page handle wraps a pointer read here; the second argument is always null on this
		// path.
		PageRef page =new PageRef( new NativeThingHandle( ReadPointer() ), null );
		return new NativeStateWriter( site, transform, page );
	}
	public FontDescriptor ReadImageData(){
		NativeCallSite site =ReadNativeQuad();
		nint handle =ReadPointer();
		string fontName =ReadAnsiString();
		string familyName =ReadAnsiString();
		string styleName =ReadAnsiString();
		bool bold =ReadBool();
		bool italic =ReadBool();
		FontDescriptor.FontFileType fileType =(FontDescriptor.FontFileType)ReadByte();
		bool embedded =ReadBool();
		Stream data =null;
		// The data pointer slot exists only when the length is positive; a zero or negative length
		// consumes nothing more and leaves data null.
		int size =ReadIntValue();
		if( size > 0 ) data =ReadStream( size );
		return new FontDescriptor( site, handle, fontName, familyName, styleName, bold, italic, fileType, embedded, data );
	}
	public ImageOptions ReadGlyphRun(){
		PinnedBufferBinding key =ReadKey();
		AffineTransform transform =ReadPoints();
		string text =ReadUnicodeString();
		double[] firstValues =null;
		// Each of the five arrays has its own count; zero or less yields null and consumes no
		// pointer slot, while double arrays take a type code plus pointer and integer arrays a
		// pointer alone.
		int count =ReadIntValue();
		if( count > 0 ) firstValues =ReadDoubleArray( count );
		double[] secondValues =null;
		count =ReadIntValue();
		if( count > 0 ) secondValues =ReadDoubleArray( count );
		double[] thirdValues =null;
		count =ReadIntValue();
		if( count > 0 ) thirdValues =ReadDoubleArray( count );
		int[] firstIndices =null;
		count =ReadIntValue();
		if( count > 0 ) firstIndices =ReadInt32Array( count );
		int[] secondIndices =null;
		count =ReadIntValue();
		if( count > 0 ) secondIndices =ReadInt32Array( count );
		double size =ReadDouble();
		int firstInt =ReadIntValue();
		double firstDouble =ReadDouble();
		double secondDouble =ReadDouble();
		double thirdDouble =ReadDouble();
		double fourthDouble =ReadDouble();
		int secondInt =ReadIntValue();
		double fifthDouble =ReadDouble();
		double sixthDouble =ReadDouble();
		bool flag =ReadBool();
		return new ImageOptions( key, transform, text, firstValues, secondValues, thirdValues, firstIndices, secondIndices, size, firstInt, firstDouble, secondDouble, thirdDouble, fourthDouble, secondInt, fifthDouble, sixthDouble, flag );
	}
	public LayoutState ReadShapeSet(){
		// A leading flag byte says whether the set is present; when false, only that byte is
		// consumed and an empty LayoutState is returned.
		if( ReadBool() ){
			double first =ReadDouble();
			double second =ReadDouble();
			double third =ReadDouble();
			double fourth =ReadDouble();
			ItemGroup[] groups =null;
			int groupCount =ReadIntValue();
			if( groupCount > 0 ){
				groups =new ItemGroup[ groupCount ];
				// Groups are nested records read through ReadPath, ReadLayer, ReadSegment and
				// ReadSpan, so their sizes vary and only sequential reading finds each field.
				for( int i =0; i < groupCount; i++ ) groups[ i ] =ReadPath();
			}
			XRect2[] rects =null;
			int rectCount =ReadIntValue();
			if( rectCount > 0 ){
				rects =new XRect2[ rectCount ];
				for( int i =0; i < rectCount; i++ ) rects[ i ] =ReadRect();
			}
			return new LayoutState( first, second, third, fourth, groups, rects );
		}
		return new LayoutState();
	}
	public ItemGroup ReadPath(){
		ItemGroup.BreakKind breakKind =(ItemGroup.BreakKind)ReadByte();
		JoinKind mode =(JoinKind)ReadByte();
		// The index occupies two bytes and is widened to int.
		int index =ReadShort();
		bool flag =ReadBool();
		ArrayPair[] layers =null;
		int count =ReadIntValue();
		if( count > 0 ){
			layers =new ArrayPair[ count ];
			for( int i =0; i < count; i++ ) layers[ i ] =ReadLayer();
		}
		return new ItemGroup( breakKind, mode, index, flag, layers );
	}
	public ArrayPair ReadLayer(){
		ShadingInfo[] shadings =null;
		ProcessingContext[] spans =null;
		int count =ReadIntValue();
		if( count > 0 ){
			shadings =new ShadingInfo[ count ];
			for( int i =0; i < count; i++ ) shadings[ i ] =ReadSegment();
		}
		count =ReadIntValue();
		if( count > 0 ){
			spans =new ProcessingContext[ count ];
			for( int i =0; i < count; i++ ) spans[ i ] =ReadSpan();
		}
		return new ArrayPair( shadings, spans );
	}
	public ShadingInfo ReadSegment(){
		PinnedBufferBinding key =ReadKey();
		ShadingInfo.ShadingKind kind =(ShadingInfo.ShadingKind)ReadByte();
		int count =ReadIntValue();
		// Unlike ReadDoubleArray, these values sit inline in the block, so a count of 3 advances
		// the cursor by 24 bytes.
		double[] values =ReadDoublesInline( count );
		return new ShadingInfo( key, kind, values );
	}
	public ProcessingContext ReadSpan(){
		PinnedBufferBinding key =ReadKey();
		AffineTransform transform =ReadPoints();
		XRect2 rect =ReadRect();
		return new ProcessingContext( key, transform, rect );
	}
	public PinnedBufferBinding ReadKey(){
		NativeCallSite site =ReadNativeQuad();
		string name =ReadUnicodeString();
		return new PinnedBufferBinding( site, name );
	}
	public ColorSpaceMap ReadColorSpaceMap(){
		return new ColorSpaceMap( ReadNativeQuad() );
	}
	public ImageColor ReadImageColor(){
		NativeCallSite site =ReadNativeQuad();
		ColorSpaceMap map =ReadColorSpaceMap();
		EventKind kind =(EventKind)ReadByte();
		return new ImageColor( site, map, kind );
	}
	public StrokeParameters ReadStrokeParameters(){
		double first =ReadDouble();
		double second =ReadDouble();
		double third =ReadDouble();
		BlendMode join =(BlendMode)ReadByte();
		int value =ReadIntValue();
		return new StrokeParameters( first, second, third, join, value );
	}
	public CellOptions ReadCellOptions(){
		int value =ReadIntValue();
		bool first =ReadBool();
		bool second =ReadBool();
		bool third =ReadBool();
		bool fourth =ReadBool();
		ImageColor color =ReadImageColor();
		return new CellOptions( value, first, second, third, fourth, color );
	}
	public RectOptions ReadStyleRef(){
		PathSegment2 metrics =null;
		byte mode =ReadByte();
		// Only the low bit of the mode byte decides whether a metrics record follows; the whole
		// byte, that bit included, becomes the RectMode.
		if( ( mode & 1 ) == 1 ) metrics =ReadMetrics();
		return new RectOptions( (RectOptions.RectMode)mode, metrics );
	}
	public PixelBuffer ReadFrame(){
		int first =ReadIntValue();
		bool flag =ReadBool();
		int second =ReadIntValue();
		nint pointer =ReadPointer();
		return new PixelBuffer( first, flag, second, pointer );
	}
	public DeferredTag ReadEffect(){
		AffineTransform transform =ReadPoints();
		int first =ReadIntValue();
		int second =ReadIntValue();
		string name =ReadAnsiString();
		bool firstFlag =ReadBool();
		bool secondFlag =ReadBool();
		StrokeParameters stroke =null;
		RectOptions options =null;
		double scale;
		// The stroke flag selects the layout: with a stroke, stroke parameters and a style record
		// follow and the scale comes from the stroke; without one, the scale is an explicit
		// double. The trailing fields follow in the same order either way.
		bool hasStroke =ReadBool();
		if( hasStroke ){
			stroke =ReadStrokeParameters();
			options =ReadStyleRef();
			scale =stroke.GetScale();
		}else{
			scale =ReadDouble();
		}
		ColorSpaceMap map =ReadColorSpaceMap();
		int value =ReadIntValue();
		PinnedBufferBinding key =ReadKey();
		NativeCallSite site =ReadNativeQuad();
		if( hasStroke ) return new DeferredTag( transform, first, second, name, firstFlag, secondFlag, stroke, options, scale, map, value, key, site );
		return new DeferredTag( transform, first, second, name, firstFlag, secondFlag, scale, map, value, key, site );
	}
	public PathSegment2 ReadMetrics(){
		int first =ReadIntValue();
		int second =ReadIntValue();
		int third =ReadIntValue();
		int fourth =ReadIntValue();
		double firstDouble =ReadDouble();
		double secondDouble =ReadDouble();
		double thirdDouble =ReadDouble();
		double fourthDouble =ReadDouble();
		string name =ReadAnsiString();
		PixelBuffer frame =ReadFrame();
		return new PathSegment2( first, second, third, fourth, firstDouble, secondDouble, thirdDouble, fourthDouble, name, frame );
	}
	public PixelBuffer2 ReadMatrix(){
		int width =ReadIntValue();
		int height =ReadIntValue();
		// The byte count is width times height, so a 4 by 3 matrix reads 12 bytes through one
		// pointer.
		byte[] data =ReadByteArray( width *height );
		return new PixelBuffer2( width, height, data );
	}
	public int ReadInt(){
		return ReadIntValue();
	}
	public ShadingData ReadLayout(){
		AffineTransform transform =ReadPoints();
		double first =ReadDouble();
		double second =ReadDouble();
		NativeTextRun.ExtendMode extend =(NativeTextRun.ExtendMode)ReadByte();
		NativeTextRun.CapStyle cap =(NativeTextRun.CapStyle)ReadByte();
		// This count is a two-byte value, unlike the four-byte counts elsewhere.
		int count =ReadShort();
		double[] values =ReadDoublesInline( count );
		double third =ReadDouble();
		double fourth =ReadDouble();
		double fifth =ReadDouble();
		return new ShadingData( transform, first, second, extend, cap, values, third, fourth, fifth );
	}
	public NativeTextRun ReadHeader(){
		nint first =ReadPointer();
		nint second =ReadPointer();
		StrokeParameters stroke =ReadStrokeParameters();
		NativeTextRun.RunFlags flags =(NativeTextRun.RunFlags)ReadByte();
		RectOptions fillOptions =null;
		// The flags byte gates two optional sections in this order: fill options, then shading
		// data with its own style record; the key comes last whether or not they appear.
		if( ( flags & NativeTextRun.RunFlags.HasFill ) == NativeTextRun.RunFlags.HasFill ) fillOptions =ReadStyleRef();
		ShadingData shading =null;
		RectOptions shadingOptions =null;
		if( ( flags & NativeTextRun.RunFlags.HasShading ) == NativeTextRun.RunFlags.HasShading ){
			shading =ReadLayout();
			shadingOptions =ReadStyleRef();
		}
		PinnedBufferBinding key =ReadKey();
		return new NativeTextRun( first, second, stroke, flags, fillOptions, shading, shadingOptions, key );
	}

	/// <summary>
	/// Decodes a header at pointer: the element count at offset 0, the type code one int later, and
	/// the values starting two ints in, 8 bytes with 4-byte ints.
	/// </summary>
	internal static double[] ReadDoubleArray( nint pointer ){
		int intSize =Int32Size();
		return ReadDoubleArray( (TypeCode)NativeInterop.ReadInt32At( pointer, intSize ), IntPtr.Add( pointer, intSize *2 ), NativeInterop.ReadInt32At( pointer ));
	}
	/// <summary>
	/// The first int at pointer is the payload size and the payload follows it; zero gives no
	/// reader, while a negative size throws.
	/// </summary>
	public static Nullable<NativeReader> FromPointer( nint pointer ){
		int size =NativeInterop.ReadInt32At( pointer );
		if( size <= 0 ){
			if( size < 0 ) throw new DataSourceException( ManifestStrings.ResolveString( -42302454 ));
			return null;
		}
		return new NativeReader( IntPtr.Add( pointer, Int32Size() ), size );
	}
	/// <summary>
	/// Here the int size is followed by a slot holding a pointer to the data, which is dereferenced
	/// before the stream is opened.
	/// </summary>
	public static Stream ReadStream( nint pointer ){
		return ReadStream( IntPtr.Add( pointer, Int32Size() ), NativeInterop.ReadInt32At( pointer ));
	}

	public bool ReadBool(){
		return ReadByte() != 0;
	}
	public byte ReadByte(){
		// Comparing against length minus the read size, rather than adding to position, keeps the
		// test free of overflow.
		if( position > length -1 ) throw new DataSourceException( ManifestStrings.ResolveString( -42302357 ));
		byte value =NativeInterop.ReadByteAt( buffer, position );
		position++;
		return value;
	}
	public nint ReadPointer(){
		int size =PointerSize();
		if( position > length -size ) throw new DataSourceException( ManifestStrings.ResolveString( -42302357 ));
		nint value =NativeInterop.ReadIntPtrAt( buffer, position );
		position +=size;
		return value;
	}
	/// <summary>
	/// The slot holds a pointer to a native Unicode string; only the pointer's bytes count against
	/// length.
	/// </summary>
	public string ReadUnicodeString(){
		int size =PointerSize();
		if( position > length -size ) throw new DataSourceException( ManifestStrings.ResolveString( -42302357 ));
		string value =NativeInterop.ReadUnicodeString( NativeInterop.ReadIntPtrAt( buffer, position ));
		position +=size;
		return value;
	}
	public string ReadAnsiString(){
		int size =PointerSize();
		if( position > length -size ) throw new DataSourceException( ManifestStrings.ResolveString( -42302357 ));
		string value =NativeInterop.ReadAnsiString( NativeInterop.ReadIntPtrAt( buffer, position ));
		position +=size;
		return value;
	}
	public string ReadManagedString(){
		int size =PointerSize();
		if( position > length -size ) throw new DataSourceException( ManifestStrings.ResolveString( -42302357 ));
		nint pointer =NativeInterop.ReadIntPtrAt( buffer, position );
		// The cursor advances before the conversion, so the slot is consumed even if converting
		// the pointer throws.
		position +=size;
		return Utilities.PointerToString( pointer );
	}
	public double ReadDouble(){
		int size =DoubleSize();
		// With length 10, an 8-byte double is allowed at position 2 (2 > 2 is false) and rejected
		// at 3, so the last byte read stays inside the block.
		if( position > length -size ) throw new DataSourceException( ManifestStrings.ResolveString( -42302357 ));
		// The eight bytes are read as an integer and reinterpreted bit for bit, with no numeric
		// conversion.
		double value =BitConverter.Int64BitsToDouble( NativeInterop.ReadInt64At( buffer, position ));
		position +=size;
		return value;
	}
	public short ReadShort(){
		int size =Marshal.SizeOf( typeof( short ));
		if( position > length -size ) throw new DataSourceException( ManifestStrings.ResolveString( -42302357 ));
		short value =NativeInterop.ReadInt16At( buffer, position );
		position +=size;
		return value;
	}
	public int ReadIntValue(){
		int size =Int32Size();
		if( position > length -size ) throw new DataSourceException( ManifestStrings.ResolveString( -42302357 ));
		int value =NativeInterop.ReadInt32At( buffer, position );
		position +=size;
		return value;
	}

	/// <summary>
	/// Layout in the block: a 32-bit type code, then a pointer to count values.
	/// </summary>
	public double[] ReadDoubleArray( int count ){
		return ReadDoubleArray( (TypeCode)ReadIntValue(), ReadPointer(), count );
	}
	public static double[] ReadDoubleArray( TypeCode type, nint pointer, int count ){
		if( count < 0 ) throw new DataSourceException( ManifestStrings.ResolveString( -42302392 ));
		// Double data is copied as is; a zero pointer gives null whatever the count.
		if( type == TypeCode.Double ){
			if( pointer == IntPtr.Zero ) return null;
			double[] result =new double[ count ];
			NativeInterop.CopyArray( pointer, result, 0, count );
			return result;
		}
		// Single data is widened to double through a buffer of at most 64 floats, so 150 values
		// are copied in chunks of 64, 64 and 22, the pointer advancing by the bytes consumed after
		// each chunk.
		if( type == TypeCode.Single ){
			if( pointer == IntPtr.Zero ) return null;
			double[] values =new double[ count ];
			if( count > 0 ){
				float[] chunk =new float[ Math.Min( 64, count )];
				int floatSize =Marshal.SizeOf( typeof( float ));
				int done =0;
				while( true ){
					int read =Math.Min( chunk.Length, count -done );
					NativeInterop.CopyArray( pointer, chunk, 0, read );
					for( int i =0; i < read; i++ ){
						values[ done ] =chunk[ i ];
						done++;
					}
					if( done >= count ) break;
					pointer =IntPtr.Add( pointer, floatSize *read );
				}
			}
			return values;
		}
		// Any type code other than Double or Single throws.
		throw new DataSourceException( ManifestStrings.ResolveString( -42302294 ));
	}

	/// <summary>
	/// The pointer read from the block leads to a count-prefixed array: a 32-bit count followed by
	/// the elements.
	/// </summary>
	public int[] ReadInt32Array(){
		nint pointer =ReadPointer();
		return ReadInt32Array( IntPtr.Add( pointer, Int32Size() ), NativeInterop.ReadInt32At( pointer ));
	}
	/// <summary>
	/// Here the count comes from the caller and the pointer leads straight to the elements.
	/// </summary>
	public int[] ReadInt32Array( int count ){
		return ReadInt32Array( ReadPointer(), count );
	}
	public static int[] ReadInt32Array( nint pointer ){
		return ReadInt32Array( IntPtr.Add( pointer, Int32Size() ), NativeInterop.ReadInt32At( pointer ));
	}
	public static int[] ReadInt32Array( nint pointer, int count ){
		if( count < 0 ) throw new DataSourceException( ManifestStrings.ResolveString( -42302392 ));
		if( pointer == IntPtr.Zero ) return null;
		int[] result =new int[ count ];
		NativeInterop.CopyArray( pointer, result, 0, count );
		return result;
	}

	public byte[] ReadByteArray(){
		nint pointer =ReadPointer();
		return ReadByteArray( IntPtr.Add( pointer, Int32Size() ), NativeInterop.ReadInt32At( pointer ));
	}
	public byte[] ReadByteArray( int count ){
		return ReadByteArray( ReadPointer(), count );
	}
	public static byte[] ReadByteArray( nint pointer ){
		return ReadByteArray( IntPtr.Add( pointer, Int32Size() ), NativeInterop.ReadInt32At( pointer ));
	}
	public static byte[] ReadByteArray( nint pointer, int count ){
		if( count < 0 ) throw new DataSourceException( ManifestStrings.ResolveString( -42302392 ));
		if( pointer == IntPtr.Zero ) return null;
		byte[] result =new byte[ count ];
		NativeInterop.CopyArray( pointer, result, 0, count );
		return result;
	}

	public string[] ReadUnicodeStrings(){
		nint pointer =ReadPointer();
		return ReadUnicodeStrings( IntPtr.Add( pointer, Int32Size() ), NativeInterop.ReadInt32At( pointer ));
	}
	public string[] ReadUnicodeStrings( int count ){
		return ReadUnicodeStrings( ReadPointer(), count );
	}
	public static string[] ReadUnicodeStrings( nint pointer ){
		return ReadUnicodeStrings( IntPtr.Add( pointer, Int32Size() ), NativeInterop.ReadInt32At( pointer ));
	}
	/// <summary>
	/// The pointer leads to count pointer-sized slots, each pointing at one string.
	/// </summary>
	public static string[] ReadUnicodeStrings( nint pointer, int count ){
		if( count < 0 ) throw new DataSourceException( ManifestStrings.ResolveString( -42302392 ));
		if( pointer == IntPtr.Zero ) return null;
		int size =PointerSize();
		string[] result =new string[ count ];
		int offset =0;
		for( int i =0; i < count; i++ ){
			result[ i ] =NativeInterop.ReadUnicodeString( NativeInterop.ReadIntPtrAt( pointer, offset ));
			offset +=size;
		}
		return result;
	}

	public string[] ReadAnsiStrings(){
		nint pointer =ReadPointer();
		return ReadAnsiStrings( IntPtr.Add( pointer, Int32Size() ), NativeInterop.ReadInt32At( pointer ));
	}
	public string[] ReadAnsiStrings( int count ){
		return ReadAnsiStrings( ReadPointer(), count );
	}
	public static string[] ReadAnsiStrings( nint pointer ){
		return ReadAnsiStrings( IntPtr.Add( pointer, Int32Size() ), NativeInterop.ReadInt32At( pointer ));
	}
	public static string[] ReadAnsiStrings( nint pointer, int count ){
		if( count < 0 ) throw new DataSourceException( ManifestStrings.ResolveString( -42302392 ));
		if( pointer == IntPtr.Zero ) return null;
		int size =PointerSize();
		string[] result =new string[ count ];
		int offset =0;
		for( int i =0; i < count; i++ ){
			result[ i ] =NativeInterop.ReadAnsiString( NativeInterop.ReadIntPtrAt( pointer, offset ));
			offset +=size;
		}
		return result;
	}

	public double[] ReadDoublesInline( int count ){
		if( count < 0 ) throw new DataSourceException( ManifestStrings.ResolveString( -42302392 ));
		int size =DoubleSize() *count;
		// The first test rejects a run larger than the whole block; the second checks that the
		// remaining bytes hold it.
		if( size > length || position > length -size ) throw new DataSourceException( ManifestStrings.ResolveString( -42302357 ));
		double[] result =new double[ count ];
		NativeInterop.CopyArray( IntPtr.Add( buffer, position ), result, 0, count );
		position +=size;
		return result;
	}
	public int[] ReadInt32sInline( int count ){
		if( count < 0 ) throw new DataSourceException( ManifestStrings.ResolveString( -42302392 ));
		int size =Int32Size() *count;
		if( size > length || position > length -size ) throw new DataSourceException( ManifestStrings.ResolveString( -42302357 ));
		int[] result =new int[ count ];
		NativeInterop.CopyArray( IntPtr.Add( buffer, position ), result, 0, count );
		position +=size;
		return result;
	}
	public byte[] ReadBytesInline( int count ){
		if( count < 0 ) throw new DataSourceException( ManifestStrings.ResolveString( -42302392 ));
		if( count > length || position > length -count ) throw new DataSourceException( ManifestStrings.ResolveString( -42302357 ));
		byte[] result =new byte[ count ];
		NativeInterop.CopyArray( IntPtr.Add( buffer, position ), result, 0, count );
		position +=count;
		return result;
	}
	public T[] ReadStructs<T>( int count ) where T : struct {
		if( count < 0 ) throw new DataSourceException( ManifestStrings.ResolveString( -42302392 ));
		int size =Marshal.SizeOf( typeof( T ));
		// Element size comes from the marshaled layout of T, and elements are read back to back;
		// position only moves when count is positive.
		if( size *count > length || position > length -size *count ) throw new DataSourceException( ManifestStrings.ResolveString( -42302357 ));
		T[] result =new T[ count ];
		if( count > 0 ){
			int offset =position;
			for( int i =0; i < count; i++ ){
				result[ i ] =(T)NativeInterop.PtrToStructure( IntPtr.Add( buffer, offset ), typeof( T ));
				offset +=size;
			}
			position =offset;
		}
		return result;
	}

	/// <summary>
	/// The data pointer is read only for a positive size, so zero leaves the cursor where it was.
	/// </summary>
	private Stream ReadStream( int size ){
		if( size <= 0 ){
			if( size < 0 ) throw new DataSourceException( ManifestStrings.ResolveString( -42302454 ));
			return null;
		}
		return OpenCheckedStream( ReadPointer(), size );
	}
	private static Stream ReadStream( nint pointer, int size ){
		if( size <= 0 ){
			if( size < 0 ) throw new DataSourceException( ManifestStrings.ResolveString( -42302454 ));
			return null;
		}
		return OpenStream( NativeInterop.ReadIntPtrAt( pointer ), size );
	}
	private static Stream OpenCheckedStream( nint pointer, int size ){
		if( size <= 0 ){
			if( size < 0 ) throw new DataSourceException( ManifestStrings.ResolveString( -42302454 ));
			return null;
		}
		return OpenStream( pointer, size );
	}
	private static Stream OpenStream( nint pointer, int size ){
		return NativeInterop.OpenReadStream( pointer, size );
	}
	/// <summary>
	/// The pointer size is 4 in a 32-bit process and 8 in a 64-bit one, so the same record has a
	/// different layout in each.
	/// </summary>
	private static int PointerSize(){
		return Marshal.SizeOf( typeof( nint ));
	}
	private static int Int32Size(){
		return Marshal.SizeOf( typeof( int ));
	}
	private static int DoubleSize(){
		return Marshal.SizeOf( typeof( double ));
	}
}
