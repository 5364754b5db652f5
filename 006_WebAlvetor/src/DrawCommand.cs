/*
 * Holds the settings for placing one character: a transform record reference, a matrix, a colour
 * transform, an optional name, a clip index and a flag. Evaluate serializes them as a single
 * placement record. Callers set the fields through the setters or the SetFillBounds and
 * SetStrokeParams helpers. Evaluate then sums the payload size of the parts that are present,
 * writes a short or long header, the flag bits and each part in a fixed order, and returns the
 * total bytes written. It also adds the pair of transform kind and assigned id to the writer's
 * item list when that list exists.
 */
using System;

internal sealed class DrawCommand : ValueResolver {
    /// <summary>
    /// 标记
    /// </summary>
    private bool isFlagged;
    /// <summary>
    /// 变换参数
    /// </summary>
    private RecordPointer transform;
    /// <summary>
    /// 填充参数
    /// </summary>
    private TransformState fill;
    /// <summary>
    /// 颜色变换参数
    /// </summary>
    private ColorTransform2 stroke;
    /// <summary>
    /// 引用的索引
    /// </summary>
    private ushort index;
    /// <summary>
    /// 当前形状的名称
    /// </summary>
    private string? label;

    /// <summary>
    /// 标记
    /// </summary>
    public bool IsFlagged()
        => isFlagged;
    /// <summary>
    /// 标记
    /// </summary>
    public void SetFlagged( bool value )
        => isFlagged = value;
    /// <summary>
    /// 变换参数
    /// </summary>
    public RecordPointer GetTransform()
        => transform;
    /// <summary>
    /// 变换参数
    /// </summary>
    public void SetTransform( RecordPointer value )
        => transform = value;
    /// <summary>
    /// 填充参数
    /// </summary>
    public TransformState GetFill()
        => fill;
    /// <summary>
    /// 填充参数
    /// </summary>
    public void SetFill( TransformState value )
        => fill = value;
    /// <summary>
    /// 颜色变换参数
    /// </summary>
    public ColorTransform2 GetStroke()
        => stroke;
    /// <summary>
    /// 颜色变换参数
    /// </summary>
    public void SetStroke( ColorTransform2 value )
        => stroke = value;
    /// <summary>
    /// 引用的索引
    /// </summary>
    public ushort GetIndex()
        => index;
    /// <summary>
    /// 引用的索引
    /// </summary>
    public void SetIndex( ushort value )
        => index = value;
    /// <summary>
    /// 当前形状的名称
    /// </summary>
    public string? GetLabel()
        => label;
    /// <summary>
    /// 当前形状的名称
    /// </summary>
    public void SetLabel( string? value )
        => label = value;

    /// <summary>
    /// 重置填充参数
    /// </summary>
    public void ResetFill()
        => fill.Reset();

    /// <summary>
    /// 设置填充参数的缩放与偏移
    /// </summary>
    public void SetFillBounds( double scaleX, double scaleY, double offsetX, double offsetY ) {
        // CornerOne and CornerTwo receive the two scales, CornerThree and CornerFour are zeroed,
        // and both offsets pass through ClampToInt32 before they are stored.
        fill.CornerOne.SetNumber( scaleX );
        fill.CornerTwo.SetNumber( scaleY );
        fill.CornerThree.SetZero();
        fill.CornerFour.SetZero();
        fill.OffsetX = NumericHelper.ClampToInt32( offsetX );
        fill.OffsetY = NumericHelper.ClampToInt32( offsetY );
    }

    /// <summary>
    /// 重置颜色变换参数
    /// </summary>
    public void ResetStroke()
        => stroke.Reset();

    /// <summary>
    /// 设置颜色变换的乘数与偏移
    /// </summary>
    public void SetStrokeParams( double redMultiplier, double greenMultiplier, double blueMultiplier, double alphaMultiplier, double redOffset, double greenOffset, double blueOffset, double alphaOffset ) {
        // The four multipliers are stored through SetDouble, and the four offsets pass through
        // ClampToShort before they go into the short fields.
        stroke.redMultiplier.SetDouble( redMultiplier );
        stroke.greenMultiplier.SetDouble( greenMultiplier );
        stroke.blueMultiplier.SetDouble( blueMultiplier );
        stroke.alphaMultiplier.SetDouble( alphaMultiplier );

        stroke.redOffset = NumericHelper.ClampToShort( redOffset );
        stroke.greenOffset = NumericHelper.ClampToShort( greenOffset );
        stroke.blueOffset = NumericHelper.ClampToShort( blueOffset );
        stroke.alphaOffset = NumericHelper.ClampToShort( alphaOffset );
    }

    /// <summary>
    /// The ref parameter hides the index field, so this writes 0 only to the caller's argument and
    /// leaves the field unchanged. It always reports success.
    /// </summary>
    public override bool TryUpdate( ref ushort index ) {
        index = 0;
        return true;
    }

    /// <summary>
    /// 写出放置记录
    /// </summary>
    public override uint Evaluate( PackedBitWriter destBuffer, ItemSequence writer ) {
        // nextId is the id this placement is written under, and it is also compared against the
        // clip index.
        var nextId = writer.NextId();

        // When a clip index is set and the id has already reached it, nothing is written and 0
        // bytes are reported.
        if ( index > 0 && nextId >= index )
            return 0;

        var moreInfo = new PlaceFlags();
        moreInfo.SetHasCharacter( true );

        // The base payload is 5 bytes: the one-byte flag field plus the UInt16 id and the UInt16
        // transform kind written below.
        uint dataSize = sizeof( byte ) * 5;

        if ( index > 0 ) {
            moreInfo.SetHasClipDepth( true );
            dataSize += 2;
        }
        // The matrix is included only when fill.IsClipped() returns false, and the colour
        // transform only when stroke.IsEnabled() returns false. Each adds the size its writer will
        // emit.
        if ( !fill.IsClipped() ) {
            moreInfo.SetHasMatrix( true );
            dataSize += PackedBitWriter.ComputeCompactSize( ref fill );
        }
        if ( !stroke.IsEnabled() ) {
            moreInfo.SetHasColorTransform( true );
            dataSize += PackedBitWriter.ComputeTileSize( ref stroke );
        }

        int arcVer = 2;

        // The flag switches to the version 3 record, whose flag field is a UInt16 rather than a
        // byte. The added 2 bytes cover that second flag byte plus the single cache byte written
        // at the end.
        if ( isFlagged ) {
            arcVer = 3;
            moreInfo.SetHasCacheAsBitmap( true );
            dataSize += sizeof( ushort );
        }

        if ( label != null ) {
            moreInfo.SetHasName( true );
            dataSize += PackedBitWriter.GetStringSize( label );
        }

        // A size below 63 fits in the short header. Otherwise 63 is written as a marker and the
        // real size follows as a UInt32.
        if ( arcVer < 3 ) {
            if ( dataSize < 63 )    // 63 = B00111111
                destBuffer.WriteInt16WithOperand( dataSize, ElementKind2.PlaceObject2 );
            else {
                destBuffer.WriteInt16WithOperand( 63, ElementKind2.PlaceObject2 );
                destBuffer.WriteUInt32( dataSize );
            }
            destBuffer.WriteByte( moreInfo.GetByte() );
        }
        else {
            if ( dataSize < 63 )    // 63 = B00111111
                destBuffer.WriteInt16WithOperand( dataSize, ElementKind2.PlaceObject3 );
            else {
                destBuffer.WriteInt16WithOperand( 63, ElementKind2.PlaceObject3 );
                destBuffer.WriteUInt32( dataSize );
            }
            destBuffer.WriteUInt16( moreInfo.GetUShort() );
        }
        // The body order is fixed (id, transform kind, matrix, colour transform, name, clip depth,
        // cache byte) and matches the sizes added above.
        destBuffer.WriteUInt16( nextId );

        destBuffer.WriteUInt16( transform.GetKind() );

        if ( moreInfo.GetHasMatrix() )
            destBuffer.WriteCompact( ref fill );

        if ( moreInfo.GetHasColorTransform() )
            destBuffer.WriteTile( ref stroke );

        if ( moreInfo.GetHasName() )
            destBuffer.WriteString( label );

        // The clip depth written is the smaller of the stored index and writer.GetIndex().
        if ( moreInfo.GetHasClipDepth() )
            destBuffer.WriteUInt16( Math.Min( index, writer.GetIndex() ) );

        if ( moreInfo.GetHasCacheAsBitmap() )
            destBuffer.WriteByte( 1 );

        // The pair of transform kind and id is recorded only when the writer exposes an item list.
        if ( writer.GetItems() != null )
            writer.GetItems().Add( new JumpRecord.ShortPair( transform.GetKind(), nextId ) );

        // The result is header plus payload: a payload of 5 gives 2+5=7 bytes, and a payload of 70
        // gives 6+70=76.
        return ( dataSize < 63 ? (uint)2 : 6 ) + dataSize;
    }
}
