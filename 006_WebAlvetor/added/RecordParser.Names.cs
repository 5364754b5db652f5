internal sealed partial class RecordParser
{
	public BitStreamReader GetBitReader() { return GetReader(); }
	internal byte[] GetBuffer() { return GetBytes(); }
	internal void SetBuffer(byte[] arr) { SetBuf(arr); }
	public RecordParser.ObjectResolver GetResolver() { return GetObjectResolver(); }

	// ActionReader/RecordReader call the parser's members under their obfuscated names, which follow
	// RecordParser's declaration order (overloads share one name): jgw/jgx = DecodeRgb/DecodeRgba (the 3- and
	// 4-byte record readers, as their GetRecordSize says), jgy/jgz = ReadByteAsUInt16/ReadExtendedUInt16,
	// jha..jhi = ReadByte, ReadInt16, ReadUInt16, ReadInt32, (ReadUInt32), ReadSingle, ReadDouble, ReadRgb, ReadRgba,
	// jhm = ReadStringInStream, jho = ReadMatrix; jim/jio/jip = GetReader/GetBytes/SetBuf, jiw = GetObjectResolver,
	// jja = GetValueSink, jjf = Skip (each call's parameter list is that member's alone).
	public static Color32 jgw(byte[] buf, int offset) { return DecodeRgb(buf, offset); }
	public static Color32 jgx(byte[] buf, int offset) { return DecodeRgba(buf, offset); }
	public bool jgy(ref ushort value) { return ReadByteAsUInt16(ref value); }
	public bool jgz(ref ushort value, ref uint readBytes) { return ReadExtendedUInt16(ref value, ref readBytes); }
	public bool jha(ref byte value) { return ReadByte(ref value); }
	public bool jhb(ref short value) { return ReadInt16(ref value); }
	public bool jhc(ref ushort value) { return ReadUInt16(ref value); }
	public bool jhd(ref int value) { return ReadInt32(ref value); }
	public bool jhf(ref float value) { return ReadSingle(ref value); }
	public bool jhg(ref double value) { return ReadDouble(ref value); }
	public bool jhh(ref Color32 color) { return ReadRgb(ref color); }
	public bool jhi(ref Color32 color) { return ReadRgba(ref color); }
	public bool jhm(ref string str, ref int readBytes) { return ReadStringInStream(ref str, ref readBytes); }
	public bool jho(ref TransformState matrix, ref uint readBytes) { return ReadMatrix(ref matrix, ref readBytes); }
	public BitStreamReader jim() { return GetReader(); }
	internal byte[] jio() { return GetBytes(); }
	internal void jip(byte[] arr) { SetBuf(arr); }
	public RecordParser.ObjectResolver jiw() { return GetObjectResolver(); }
	public RecordParser.ValueSink jja() { return GetValueSink(); }
	public bool jjf(uint count) { return Skip(count); }

	// The ImageGlue8/9 readers name the header steps otherwise: ReadSignature(ref header) / ReadHeader(ref info)
	// open the same sequence (then PdfDocumentReader.PrepareDecoding), ReadFrameHeader/ReadBody(ref header, ref 8)
	// = ReadFrameInfo, ReadNext(ref element) = ReadTag (the one member of each signature). ShapeReader's
	// TryReadByte/TryReadUInt16 (it then adds sizeof(ushort))/TryReadCount = ReadByte/ReadUInt16/ReadExtendedUInt16.
	public string ReadSignature(ref GlyphRunInfo header) { return ReadHeader(ref header); }
	public string ReadFrameHeader(ref GlyphRunInfo header, ref int readBytes) { return ReadFrameInfo(ref header, ref readBytes); }
	public string ReadBody(ref GlyphRunInfo header, ref int readBytes) { return ReadFrameInfo(ref header, ref readBytes); }
	public string ReadNext(ref ElementHolder data) { return ReadTag(ref data); }
	public bool TryReadByte(ref byte value) { return ReadByte(ref value); }
	public bool TryReadUInt16(ref ushort value) { return ReadUInt16(ref value); }
	public bool TryReadCount(ref ushort value, ref uint readBytes) { return ReadExtendedUInt16(ref value, ref readBytes); }
	// TryReadEntry(ref First/Second of a RecordSource, ref size): the morph transforms ("transform parameters") = ReadMatrix.
	public bool TryReadEntry(ref TransformState matrix, ref uint readBytes) { return ReadMatrix(ref matrix, ref readBytes); }
}
