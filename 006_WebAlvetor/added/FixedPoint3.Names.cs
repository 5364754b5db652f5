// Restored for the build: the 8.8 value's raw ushort read and written as akfq (NullableHelper tests `Offset.akfq == 0`
// and stores a ushort output format in it). RecordReader and ShapeReader read the raw field by ref from the stream in
// twin statements (`TryReadUInt16(…, ref layer.scale.akfq)` / `ref item.timing.Value`): a property cannot be passed by
// ref, so those two call sites name the field Raw. FixedPoint3 is the older copy's UFixed16 (030 FlashEngine): the
// other branch's akgb(3)/SetValue(3) is its `MiterLimit.FromUInt(3)` (SwfStyleReader/SwfExportVisitor) = SetInteger(3),
// and ChartHost's GetRate()/ReadOptions' GetValue() its `FrameRate.Float` (SwfImportOperation.SetFrameRate, ABCpdf10
// XReadOptions' XImage) = ToFloat(): those call sites are renamed.
internal partial struct FixedPoint3
{
	public ushort akfq { get { return Raw; } set { Raw = value; } }
}
