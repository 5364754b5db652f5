/*
 * Reads shape records from a RecordParser through a DualListCache. It first reads a list of paints
 * and a second list of ValueNode2 entries, then reads path data that becomes ConnectorPath
 * figures. The ElementFormat passed in decides how the second list is decoded: fixed 12-byte
 * records or variable-length compact records. Paints are decoded the same way for both formats.
 * ReadShapes runs two path passes over one target list. FigureCollectingSink builds new figures
 * with points in each pair's First slot. After the declared end, ReusingFigureSink walks those
 * figures, fills the Second slots, and splits or trims figures to match. Errors come back as
 * strings, and null means success.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// 负责读取矢量形状数据的结构
/// </summary>
[StructLayout( LayoutKind.Auto )]
internal partial struct ShapeReader : IDisposable {
    /// <summary>
    /// 底层读写对象
    /// </summary>
    private DualListCache<ItemAccessBase, ValueNode2> cache;
    /// <summary>
    /// 宽格式元素读取器（复用对象）
    /// </summary>
    private WideFormat wideFormat;
    /// <summary>
    /// 紧凑格式元素读取器（复用对象）
    /// </summary>
    private CompactFormat compactFormat;

    /// <summary>
    /// 数据源
    /// </summary>
    public RecordParser GetReader()
        => cache.GetStream();
    /// <summary>
    /// 设置数据源
    /// </summary>
    public void SetReader( RecordParser value )
        => cache.SetStream( value );
    /// <summary>
    /// 本次完整读取/写入的总共字节数
    /// </summary>
    public uint GetPosition()
        => cache.GetPosition();
    /// <summary>
    /// 设置本次完整读取/写入的总共字节数
    /// </summary>
    public void SetPosition( uint value )
        => cache.SetPosition( value );

    /// <summary>
    /// 宽格式元素读取器
    /// </summary>
    public ElementFormat GetWideFormat() {
        // The reader is created on first request and reused afterwards, and GetCompactFormat does
        // the same for the compact reader.
        if ( wideFormat == null )
            wideFormat = new WideFormat();
        return wideFormat;
    }

    /// <summary>
    /// 紧凑格式元素读取器
    /// </summary>
    public ElementFormat GetCompactFormat() {
        if ( compactFormat == null )
            compactFormat = new CompactFormat();
        return compactFormat;
    }

    /// <summary>
    /// 释放资源
    /// </summary>
    public void Dispose()
        => cache.Dispose();

    /// <summary>
    /// 重置读取状态
    /// </summary>
    public void Reset()
        => cache.Reset();

    /// <summary>
    /// 读取形状。传参<paramref name="dst"/>提供参考，可复用其中对象
    /// </summary>
    /// <param name="dst">要加载的目标对象（可以为null）</param>
    /// <param name="size">要加载的形状字节数</param>
    /// <param name="reader">元素数据格式</param>
    public string ReadShapes( ref List<ConnectorPath> dst, uint size, ElementFormat reader ) {
        // size changes from a byte count into the absolute position where the shape must end. At
        // position 100 with size 40, the target is 140.
        size += cache.GetPosition();

        // Each step returns null on success or an error string. The ?? runs ReadFlags only after
        // ReadLists succeeded, and the first error is returned unchanged.
        var err = cache.ReadLists( reader ) ?? cache.ReadFlags();
        if ( err != null )
            return err;

        // containsItems records whether the caller supplied the list, which decides below whether
        // an overrun empties the list or replaces it with null.
        bool containsItems;
        if ( dst == null ) {
            containsItems = false;
            dst = new List<ConnectorPath>();
        }
        else {
            containsItems = true;
            dst.Clear();
        }

        // In the first path pass, new figures are appended to dst with their points stored in the
        // First slot of each pair.
        err = cache.ReadPaths( new FigureCollectingSink( dst ), reader );
        if ( err != null )
            return err;

        // A position past the target means the path data ran beyond the declared size, and a
        // position below it means trailing bytes remain before the end.
        if ( cache.GetPosition() != size ) {
            if ( cache.GetPosition() > size ) {
                // On overrun, the figures read so far are discarded and null is returned, so the
                // caller sees success with either an emptied list or a null list.
                if ( containsItems )
                    dst.Clear();
                else
                    dst = null;
                return null;
            }

            // The remaining bytes up to the target are consumed through the parser's shared
            // buffer. For example, with a target of 140 and position 132, 8 bytes are skipped.
            var stream = cache.GetStream();
            var buffer = stream.GetBytes();
            if ( !stream.GetReader().SkipOrReadBytes( ref buffer, size - cache.GetPosition() ) )
                return ManifestStrings.ResolveString( -42048684 );
            // SkipOrReadBytes takes the buffer by ref and may swap it, so the possibly new array
            // is stored back in the parser.
            stream.SetBuf( buffer );
        }

        // 最后检查形状数据
        return cache.ReadFlags() ?? cache.ReadPaths( new ReusingFigureSink( dst ), reader );
    }

    /// <summary>
    /// 读取宽格式元素数据
    /// </summary>
    private static string ReadWideItems( RecordParser source, ref List<ValueNode2> dst, int amount, ref uint dataSize ) {
        // Capacity is reserved for at most 2048 entries. Larger counts still load in full because
        // the list grows as entries are added.
        const int batchSizeLimit = 2 * 1024;

        int count = Math.Min( batchSizeLimit, amount );

        if ( dst == null )
            dst = new List<ValueNode2>( count );
        else {
            dst.Clear();
            if ( dst.Capacity < count )
                dst.Capacity = count;
        }

        var reader = source.GetReader();
        var buffer = source.GetBytes();

        // Records are read in batches of up to 682, so one batch needs 682*12=8184 bytes of
        // buffer.
        int maxBatch = Math.Min( 682, amount );
        int bufferSize = 12;
        // Each record is 12 bytes: two UInt16 widths followed by two RGBA colours.
        int bufferCount = bufferSize * maxBatch;

        // When the shared buffer is too small it is replaced with a larger one, and later reads
        // through GetBytes see the new array.
        if ( buffer.Length < bufferCount )
            source.SetBuf( buffer = new byte[ bufferCount ] );

        while ( true ) {
            // A short read in any batch stops with an error, and the entries from earlier batches
            // stay in dst.
            if ( reader.ReadRaw( buffer, 0, bufferCount ) != bufferCount )
                return ManifestStrings.ResolveString( -42048684 );
            dataSize += (uint)bufferCount;

            for ( int i = 0; i < bufferCount; i += bufferSize ) {
                var item = new ItemFactory();
                item.Root.Min = BitStreamReader.GetUInt16LittleEndian( buffer, i );
                item.Root.Max = BitStreamReader.GetUInt16LittleEndian( buffer, i + 2 );
                item.Offset.X = RecordParser.DecodeRgba( buffer, i + 4 );
                item.Offset.Y = RecordParser.DecodeRgba( buffer, i + 8 );
                dst.Add( item );
            }

            // Example with 1500 entries: after a batch of 682, 818 remain, and after a second
            // batch of 682, 136 remain. The batch then shrinks to 136, and the loop exits because
            // the remaining count fits in one batch.
            if ( amount <= maxBatch )
                break;
            else {
                amount -= maxBatch;
                if ( amount < maxBatch ) {
                    maxBatch = amount;
                    bufferCount = bufferSize * maxBatch;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 读取紧凑格式元素数据
    /// </summary>
    private static string ReadCompactItems( RecordParser source, ref List<ValueNode2> dst, int amount, ref uint dataSize ) {
        // This uses the same capacity cap and reuse of dst as the wide reader, but entries are
        // read one at a time because their length varies.
        const int batchSizeLimit = 2 * 1024;
        int count = Math.Min( batchSizeLimit, amount );

        if ( dst == null )
            dst = new List<ValueNode2>( count );
        else {
            dst.Clear();
            if ( dst.Capacity < count )
                dst.Capacity = count;
        }

        var reader = source.GetReader();
        var buffer = source.GetBytes();

        // Each entry has 6 fixed bytes, an optional UInt16, and then either a full paint or 8
        // bytes of colours. An entry without the optional field and with inline colours therefore
        // takes 14 bytes.
        for ( int i = 0; i < amount; i++ ) {
            if ( reader.ReadRaw( buffer, 0, 6 ) != 6 )
                return ManifestStrings.ResolveString( -42048684 );
            dataSize += 6;

            var item = new ColorBlender();
            item.Root.Min = BitStreamReader.GetUInt16LittleEndian( buffer, 0 );
            item.Root.Max = BitStreamReader.GetUInt16LittleEndian( buffer, 2 );
            item.source.SetFlags( BitStreamReader.GetUInt16LittleEndian( buffer, 4 ) );

            // A non-zero join value sets timing to 3 without reading. Otherwise timing's raw value
            // is read from the next UInt16 in the stream.
            if ( item.source.GetJoin() != 0 )
                item.timing.SetInteger( 3 );
            else {
                if ( !reader.TryReadUInt16( buffer, ref item.timing.Raw ) )
                    return ManifestStrings.ResolveString( -42048684 );
                dataSize += sizeof( ushort );
            }

            // A curve flag means the record carries a full paint. Otherwise the record has two
            // inline RGBA colours stored as a solid-style paint.
            if ( item.source.IsFilled() ) {
                var err = ReadPaint( source, ref item.curve, ref dataSize );
                if ( err != null )
                    return err;
            }
            else {
                if ( reader.ReadRaw( buffer, 0, 8 ) != 8 )
                    return ManifestStrings.ResolveString( -42048684 );
                dataSize += 8;

                var modified = new GlyphPaintSource();
                modified.glyphTable.First = RecordParser.DecodeRgba( buffer, 0 );
                modified.glyphTable.Second = RecordParser.DecodeRgba( buffer, 4 );

                item.curve = modified;
            }
            dst.Add( item );
        }

        return null;
    }

    /// <summary>
    /// 读取笔刷列表
    /// </summary>
    private static string ReadPaints( RecordParser source, ref List<ItemAccessBase> dst, int amount, ref uint dataSize ) {
        // Reads amount paints one after another. A new list gets no capacity hint, while a
        // supplied list is cleared and its capacity raised to at most 2048.
        const int batchSizeLimit = 2 * 1024;

        int count = Math.Min( batchSizeLimit, amount );

        if ( dst == null )
            dst = new List<ItemAccessBase>();
        else {
            dst.Clear();
            if ( dst.Capacity < count )
                dst.Capacity = count;
        }

        source.GetReader();
        for ( uint i = 0; i < (uint)amount; i++ ) {
            ItemAccessBase tmp = null;
            // The first paint that fails stops the loop and returns its error, and the paints
            // already added stay in the list.
            var err = ReadPaint( source, ref tmp, ref dataSize );
            if ( err != null )
                return err;
            dst.Add( tmp );
        }
        return null;
    }

    /// <summary>
    /// 读取一个笔刷
    /// </summary>
    /// <param name="source">源</param>
    /// <param name="dst">目标</param>
    /// <param name="dataSize">已增加的字节数</param>
    private static string ReadPaint( RecordParser source, ref ItemAccessBase dst, ref uint dataSize ) {
        // Each paint begins with a one-byte kind. dst is assigned only after the whole body has
        // been read.
        var id = default( byte );
        if ( !source.ReadByte( ref id ) )
            return ManifestStrings.ResolveString( -42048684 );
        dataSize += sizeof( byte );

        switch ( (PaintKind)id ) {
            case PaintKind.Solid: {
                    var buffer = source.GetBytes();
                    if ( source.GetReader().ReadRaw( buffer, 0, 8 ) != 8 )
                        return ManifestStrings.ResolveString( -42048684 );
                    dataSize += 8;

                    var tmp = new GlyphPaintSource();
                    tmp.glyphTable.First = RecordParser.DecodeRgba( buffer, 0 );
                    tmp.glyphTable.Second = RecordParser.DecodeRgba( buffer, 4 );

                    dst = tmp;
                    break;
                }
            case PaintKind.LinearGradient: {
                    var tmp = new LinearGradientFactory();
                    var err = ReadGradient( source, tmp, ref dataSize );
                    if ( err != null )
                        return err;
                    dst = tmp;
                    break;
                }
            case PaintKind.RadialGradient: {
                    var tmp = new RadialGradientStyle();
                    var err = ReadGradient( source, tmp, ref dataSize );
                    if ( err != null )
                        return err;
                    dst = tmp;
                    break;
                }
            case PaintKind.FocalGradient: {
                    var tmp = new FocalGradientShading();
                    var err = ReadGradient( source, tmp, ref dataSize );
                    if ( err != null )
                        return err;

                    // The focal kind is a full gradient body followed by 4 more bytes, which hold
                    // two little-endian Int16 raw values for focus and spread.
                    var buffer = source.GetBytes();

                    if ( source.GetReader().ReadRaw( buffer, 0, 4 ) != 4 )
                        return ManifestStrings.ResolveString( -42048684 );
                    dataSize += 4;

                    tmp.gradient.Focus.Raw = BitStreamReader.GetInt16LittleEndian( buffer, 0 );
                    tmp.gradient.Spread.Raw = BitStreamReader.GetInt16LittleEndian( buffer, 2 );

                    dst = tmp;
                    break;
                }
            // The four bitmap kinds share one body layout and differ only in the object created.
            case PaintKind.AntiAliasedBitmapTile: {
                    var tmp = new AntiAliasedTileFactory();
                    var err = ReadBitmapPaint( source, tmp, ref dataSize );
                    if ( err != null )
                        return err;

                    dst = tmp;
                    break;
                }
            case PaintKind.AntiAliasedBitmap: {
                    var tmp = new AntiAliasedBitmapFactory();
                    var err = ReadBitmapPaint( source, tmp, ref dataSize );
                    if ( err != null )
                        return err;

                    dst = tmp;
                    break;
                }
            case PaintKind.AliasedBitmapTile: {
                    var tmp = new AliasedTileProvider();
                    var err = ReadBitmapPaint( source, tmp, ref dataSize );
                    if ( err != null )
                        return err;

                    dst = tmp;
                    break;
                }
            case PaintKind.AliasedBitmap: {
                    var tmp = new AliasedBitmapFactory();
                    var err = ReadBitmapPaint( source, tmp, ref dataSize );
                    if ( err != null )
                        return err;

                    dst = tmp;
                    break;
                }
            // An unknown kind byte returns a different error string from the short-read error and
            // leaves dst unchanged.
            default:
                return ManifestStrings.ResolveString( -42048637 );
        }

        return null;
    }

    /// <summary>
    /// 读取渐变笔刷
    /// </summary>
    private static string ReadGradient( RecordParser source, RecordSet dst, ref uint dataSize ) {
        // 变换参数
        if ( !source.ReadMatrix( ref dst.Host.First, ref dataSize ) )
            return ManifestStrings.ResolveString( -42048684 );
        if ( !source.ReadMatrix( ref dst.Host.Second, ref dataSize ) )
            return ManifestStrings.ResolveString( -42048684 );

        var reader = source.GetReader();
        var buffer = source.GetBytes();

        // 渐变参数
        if ( reader.ReadRaw( buffer, 0, 1 ) != 1 )
            return ManifestStrings.ResolveString( -42048684 );
        dataSize += 1;

        // The byte after the two matrices loads the palette, and its GetRecordCount gives the
        // number of 10-byte entries that follow. A count of zero or less stores null slots and
        // reads nothing more.
        dst.Palette.FromByte( buffer[ 0 ] );
        var gradientCount = dst.Palette.GetRecordCount();

        if ( gradientCount <= 0 )
            dst.Slots = null;
        else {
            // Each entry is 10 bytes: a key byte and an RGBA colour, then a second key byte and a
            // second colour.
            const int itemSize = 2 + sizeof( Single ) * 2;

            // Example: 3 entries need 30 bytes, and the shared buffer is enlarged first if it is
            // shorter.
            var gradientSize = itemSize * gradientCount;
            if ( buffer.Length < gradientSize )
                source.SetBuf( buffer = new byte[ gradientSize ] );

            if ( reader.ReadRaw( buffer, 0, gradientSize ) != gradientSize )
                return ManifestStrings.ResolveString( -42048684 );
            dataSize += (uint)gradientSize;

            var gradient = new RecordSet.RecordSlot[gradientCount];

            // Entry n starts at n*10. Its key is at +0, its colour at +1, the second key at +5 and
            // the second colour at +6.
            int startOffset = 0;
            uint i = 0;
            while ( i < gradientCount ) {
                gradient[ i ].Keys.Low = buffer[ startOffset ];
                gradient[ i ].Values.First = RecordParser.DecodeRgba( buffer, startOffset + 1 );
                gradient[ i ].Keys.High = buffer[ startOffset + 5 ];
                gradient[ i ].Values.Second = RecordParser.DecodeRgba( buffer, startOffset + 6 );

                i++;
                startOffset += itemSize;
            }

            dst.Slots = gradient;
        }

        return null;
    }

    /// <summary>
    /// 读取位图笔刷
    /// </summary>
    private static string ReadBitmapPaint( RecordParser source, LayerSourceBase dst, ref uint dataSize ) {
        // The body is a UInt16 object id followed by two matrices.
        ushort id = 0;
        if ( !source.ReadUInt16( ref id ) )
            return ManifestStrings.ResolveString( -42048684 );
        dataSize += sizeof( ushort );

        // The id is resolved through the parser's resolver delegate. A result that is not an
        // ElementBase becomes null because of the as cast, and reading continues.
        dst.Source = source.GetObjectResolver()( id ) as ElementBase;

        // 变换参数
        if ( !source.ReadMatrix( ref dst.Grid.First, ref dataSize ) )
            return ManifestStrings.ResolveString( -42048684 );
        if ( !source.ReadMatrix( ref dst.Grid.Second, ref dataSize ) )
            return ManifestStrings.ResolveString( -42048684 );

        return null;
    }

    /// <summary>
    /// 复用既有形状对象的路径接收器
    /// </summary>
    private sealed partial class ReusingFigureSink : DualListCache<ItemAccessBase, ValueNode2>.IPathSink {
        /// <summary>
        /// 本类的唯一参数，表示需要填充的形状数据对象
        /// </summary>
        private List<ConnectorPath> figures;
        /// <summary>
        /// 当前图元已装端点集合
        /// </summary>
        private ConnectorPath current;
        /// <summary>
        /// 当前图元集合“已装端点集合”编号
        /// </summary>
        private int currentIndex;
        /// <summary>
        /// 当前图元已装端点集合的既存量
        /// </summary>
        private int segmentIndex;
        /// <summary>
        /// 上一个端点
        /// </summary>
        private IntPair previousPoint;
        /// <summary>
        /// 最近写入的端点
        /// </summary>
        private IntPair lastPoint;

        /// <summary>
        /// 构造
        /// </summary>
        public ReusingFigureSink( List<ConnectorPath> dstRef ) {
            // The walk starts at the first figure, using its First start point as the previous
            // point. With an empty list, current stays null and every segment is dropped.
            figures = dstRef;
            if ( dstRef.Count > 0 ) {
                current = dstRef[ 0 ];
                previousPoint = current.StartAnchor.First;
            }
        }

        /// <summary>
        /// Removes whatever the second pass did not reach: the unused trailing segments of the
        /// current figure and every figure after it. If current is already null, the walk ran past
        /// the last figure and nothing is trimmed.
        /// </summary>
        public void Finish() {
            // 把“端点集合”的剩余内容弃置掉
            if ( current == null )
                return;

            var dstPts = current.Segments;
            int itemsCount = dstPts.Count;
            if ( segmentIndex < itemsCount ) {
                dstPts.RemoveRange( segmentIndex, itemsCount - segmentIndex );
                dstPts.TrimExcess();
            }

            // 把“端点集合集合”的剩余内容弃置掉
            int partsCount = figures.Count;
            // Incrementing first keeps the current figure and removes only the figures after it.
            if ( ++currentIndex < partsCount )
                figures.RemoveRange( currentIndex, partsCount - currentIndex );
            current = null;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public bool ShouldSkipFill()
            => true;

        /// <summary>
        /// Paint and stroke changes are ignored here, and only point data is merged into the
        /// existing figures.
        /// </summary>
        public void ApplyFirstPaint( ItemAccessBase brush ) { }
        public void ApplySecondPaint( ItemAccessBase brush ) { }
        public void ApplyStroke( ValueNode2 pen ) { }

        /// <summary>
        /// 曲线段
        /// </summary>
        public void CurveTo( Triple<ItemAccessBase, ValueNode2> style, IntPair beginLoc, IntPair controlLoc, IntPair newLoc ) {
            // Fills the Second points of the segment at segmentIndex. BeginSegment may first move
            // to another figure or split the current one.
            if ( !BeginSegment( beginLoc ) )
                return;

            var segments = current.Segments;
            ConnectorPath.SegmentBase last = segments[ segmentIndex ];

            // If the first pass produced a FixedSegment here, its Second control and end points
            // are set in place.
            if ( last is ConnectorPath.FixedSegment arc ) {
                arc.Control.Second = controlLoc;
                arc.End.Second = lastPoint = newLoc;
            }
            else {
                // A segment that is not a FixedSegment is replaced with a MidpointConnector. The
                // connector keeps the first-pass end point and takes the new control and end
                // points.
                var tmp = new ConnectorPath.MidpointConnector();

                tmp.End.First = last.End.First;
                tmp.Target = controlLoc;
                tmp.End.Second = lastPoint = newLoc;
                segments[ segmentIndex ] = tmp;
            }
            // previousPoint keeps this segment's First end point, which becomes the First start
            // point of any figure split off at the next discontinuity.
            previousPoint = last.End.First;
            segmentIndex++;
        }

        /// <summary>
        /// 直线段
        /// </summary>
        public void LineTo( Triple<ItemAccessBase, ValueNode2> style, IntPair lastLoc, IntPair newLoc ) {
            // This follows the same flow as CurveTo, but for a straight segment.
            if ( !BeginSegment( lastLoc ) )
                return;

            var segments = current.Segments;
            ConnectorPath.SegmentBase last = segments[ segmentIndex ];
            // When the first pass stored a curve and this pass sends a line, the segment becomes
            // an ElbowConnector whose Corner is the curve's First control point.
            if ( last is ConnectorPath.FixedSegment arc ) {
                var tmp = new ConnectorPath.ElbowConnector();

                tmp.Corner = arc.Control.First;

                tmp.End.First = arc.End.First;
                tmp.End.Second = lastPoint = newLoc;

                segments[ segmentIndex ] = tmp;
            }
            else {
                // A first-pass straight segment just receives the new Second end point.
                last.End.Second = lastPoint = newLoc;
            }

            previousPoint = last.End.First;
            segmentIndex++;
        }

        /// <summary>
        /// 检查线段的起点并确定分段情况。返回true时应写入当前端点，否则舍弃。
        /// </summary>
        private bool BeginSegment( IntPair newLoc ) {
            // Returns false to drop the segment when no figure remains. Otherwise it positions
            // current and segmentIndex on the segment to overwrite.
            if ( current == null )
                return false;

            ConnectorPath obj;
            var segments = current.Segments;
            int count = segments.Count;

            // When the current figure has no unfilled segments, the walk moves to the next figure
            // that has at least one. Each figure visited, including empty ones, gets newLoc as its
            // Second start point. Running out of figures sets current to null.
            if ( segmentIndex >= count ) {
                segmentIndex = 0;

                int partsCount = figures.Count;
                do {
                    if ( ++currentIndex >= partsCount ) {
                        current = null;
                        return false;
                    }
                    else {
                        current = figures[ currentIndex ];
                        current.StartAnchor.Second = newLoc;
                    }
                }
                while ( current.Segments.Count <= 0 );

                // After advancing, the previous point restarts from the new figure's First start
                // point.
                previousPoint = current.StartAnchor.First;
                return true;
            }

            // 此段不是最终段

            if ( segmentIndex <= 0 ) {
                // 但这是第一段
                current.StartAnchor.Second = newLoc;
                return true;
            }

            // 增加一段，因此，连续的同批图元现时被拆开

            if ( newLoc == lastPoint ) {
                // 与最近写入的端点相同，不必拆分
                return true;
            }

            // A jump in the middle of a figure splits it. The unfilled tail moves into a new
            // figure inserted right after, with the previous First point and newLoc as its start
            // points and the same style. Example: a 5-segment figure broken before segment 3 keeps
            // segments 0 to 2, and the new figure gets segments 3 and 4.
            obj = new ConnectorPath();

            obj.Segments = segments.GetRange( segmentIndex, count - segmentIndex );

            obj.StartAnchor.First = previousPoint;
            obj.StartAnchor.Second = newLoc;

            obj.Style = current.Style;

            figures.Insert( currentIndex + 1, obj );
            current = obj;
            currentIndex++;

            // The old figure is cut back to the segments already filled, and filling continues at
            // index 0 of the new figure.
            segments.RemoveRange( segmentIndex, count - segmentIndex );
            segments.TrimExcess();

            segmentIndex = 0;

            return true;
        }
    }

    /// <summary>
    /// 收集新形状对象的路径接收器
    /// </summary>
    private sealed partial class FigureCollectingSink : DualListCache<ItemAccessBase, ValueNode2>.IPathSink {
        /// <summary>
        /// 本类的唯一参数，表示需要填充的形状数据对象
        /// </summary>
        private List<ConnectorPath> figures;
        /// <summary>
        /// 当前图元已装端点集合
        /// </summary>
        private ConnectorPath current;
        /// <summary>
        /// 上一个端点
        /// </summary>
        private IntPair lastPoint;
        /// <summary>
        /// 当前样式
        /// </summary>
        private Triple<ItemAccessBase, ValueNode2> currentStyle;
        /// <summary>
        /// 自当前图元开始后是否更换过笔刷或画笔
        /// </summary>
        private bool paintChanged;

        /// <summary>
        /// 构造
        /// </summary>
        public FigureCollectingSink( List<ConnectorPath> dstRef ) {
            figures = dstRef;
        }

        /// <summary>
        /// The figure being built is added to the list only when the next figure starts or when
        /// this runs. Without this call, the last figure is never added.
        /// </summary>
        public void Finish() {
            if ( current == null )
                return;

            current.Segments.TrimExcess();
            figures.Add( current );
            current = null;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public bool ShouldSkipFill()
            => false;

        /// <summary>
        /// Any paint or stroke change marks the running figure, so EnsureFigure compares styles
        /// before extending it.
        /// </summary>
        public void ApplyFirstPaint( ItemAccessBase brush )
            => paintChanged = true;
        public void ApplySecondPaint( ItemAccessBase brush )
            => paintChanged = true;
        public void ApplyStroke( ValueNode2 pen )
            => paintChanged = true;

        /// <summary>
        /// 曲线段
        /// </summary>
        public void CurveTo( Triple<ItemAccessBase, ValueNode2> style, IntPair beginLoc, IntPair controlLoc, IntPair newLoc ) {
            // Curves store their control and end points in the First slots, and lastPoint tracks
            // the end so the next segment's continuity can be checked.
            EnsureFigure( style, beginLoc );

            var arc = new ConnectorPath.FixedSegment();

            arc.Control.First = controlLoc;
            arc.End.First = lastPoint = newLoc;

            current.Segments.Add( arc );
        }

        /// <summary>
        /// 直线段
        /// </summary>
        public void LineTo( Triple<ItemAccessBase, ValueNode2> style, IntPair lastLoc, IntPair newLoc ) {
            EnsureFigure( style, lastLoc );

            var seg = new ConnectorPath.DirectSegment();

            seg.End.First = lastPoint = newLoc;
            current.Segments.Add( seg );
        }

        /// <summary>
        /// 检查当前样式和当前形状，并确定操作。
        /// </summary>
        private void EnsureFigure( Triple<ItemAccessBase, ValueNode2> style, IntPair beginLoc ) {
            // The current figure continues only when the new segment starts at the last end point
            // and either no paint changed since the figure began or all three style members
            // compare equal with ==. A jump or a style change closes the figure and starts
            // another.
            if ( current != null ) {
                if ( beginLoc == lastPoint ) // 相同的起点表示可能相同的样式，如果端点连续

                    if ( !paintChanged || style.First == currentStyle.First && style.Second == currentStyle.Second && style.Third == currentStyle.Third)
                        return;

                current.Segments.TrimExcess();
                figures.Add( current );
            }

            // A new figure starts at beginLoc with the given style, and paintChanged is cleared.
            current = new();
            current.Segments = new();

            current.StartAnchor.First = beginLoc;
            current.Style = currentStyle = style;

            paintChanged = false;
        }
    }

    /// <summary>
    /// 读取紧凑格式的元素
    /// </summary>
    private sealed class CompactFormat : ElementFormat {
        /// <summary>
        /// The two format classes differ only in how the second list is read: variable-length
        /// compact entries here and fixed 12-byte entries in WideFormat.
        /// </summary>
        public override string ReadSecondList( RecordParser source, ref List<ValueNode2> dst, int amount, ref uint dataSize )
            => ReadCompactItems( source, ref dst, amount, ref dataSize );
    }

    /// <summary>
    /// 读取宽格式的元素
    /// </summary>
    private sealed class WideFormat : ElementFormat {
        public override string ReadSecondList( RecordParser source, ref List<ValueNode2> dst, int amount, ref uint dataSize )
            => ReadWideItems( source, ref dst, amount, ref dataSize );
    }

    /// <summary>
    /// 元素数据格式
    /// </summary>
    internal abstract class ElementFormat : DualListCache<ItemAccessBase, ValueNode2>.IListReader {
        /// <summary>
        /// Both formats read list counts through ReadExtendedUInt16 and the first list through
        /// ReadPaints, and override only ReadSecondList.
        /// </summary>
        public abstract string ReadSecondList( RecordParser source, ref List<ValueNode2> dst, int amount, ref uint dataSize );

        public bool ReadCount( RecordParser source, ref ushort dst, ref uint dataSize )
            => source.ReadExtendedUInt16( ref dst, ref dataSize );

        public string ReadFirstList( RecordParser source, ref List<ItemAccessBase> dst, int amount, ref uint dataSize )
            => ReadPaints( source, ref dst, amount, ref dataSize );
    }
}
