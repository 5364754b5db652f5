// Restored for the build: missing from every copy (a previous placeholder declared it as an empty enum); its
// members follow from the callers.
// The 16 flag bits of an SWF LINESTYLE2 record: the readers take them from the record as one little-endian UInt16
// (SetFlags, ajch) and the writer (PropertySet.Encode) writes them back as one (GetBits). Layout from the SWF file
// format (fields listed from the top bit of each byte): first byte StartCapStyle (2), JoinStyle (2), HasFillFlag,
// NoHScaleFlag, NoVScaleFlag, PixelHintingFlag; second byte 5 reserved bits, NoClose, EndCapStyle (2). Cap codes:
// 0 round, 1 none, 2 square. The fill flag (IsFilled/SetFilled; the readers' ajco/HasCurve: "a full fill record"
// instead of a bare colour). FindSegmentIndex matches a stored style by ajcz/ajda (same start/end cap).
// The join (JoinStyle, bits 4-5 of the first byte; SWF codes 0 round, 1 bevel, 2 miter) is read and written as the
// code's join values BlendMode.Miter/Round/Bevel (PDF numbering, Miter = 0): the readers skip the miter limit field
// when the join is non-zero and the writer writes it when the join is 0, where the SWF record carries it only for the
// miter join. GetJoin/ajcq/GetMode read it, SetJoin writes it, HasJoin/ajcy(mode) compare it (CameraWin matches a stored
// style by join as by caps).
internal partial struct StrokeFlags2
{
	private const ushort HasFill = 0x0008;
	private const ushort NoHScale = 0x0004;
	private const ushort NoVScale = 0x0002;
	private const ushort PixelHinting = 0x0001;
	private const ushort NoClose = 0x0400;
	private const int StartCapShift = 6;
	private const int EndCapShift = 8;
	private const int JoinShift = 4;

	private ushort bits;

	public ushort GetBits() { return bits; }
	public void SetFlags(ushort value) { bits = value; }
	public void ajch(ushort value) { bits = value; }

	public bool IsFilled() { return (bits & HasFill) != 0; }
	public void SetFilled(bool value) { SetFlag(HasFill, value); }
	public bool ajco() { return IsFilled(); }
	public bool HasCurve() { return IsFilled(); }

	public void SetNoHorzScale(bool value) { SetFlag(NoHScale, value); }
	public void SetNoVertScale(bool value) { SetFlag(NoVScale, value); }
	public void SetPixelHinting(bool value) { SetFlag(PixelHinting, value); }
	public bool IsNoClose() { return (bits & NoClose) != 0; }

	public AlignmentKind GetStartCap() { return ToCap((bits >> StartCapShift) & 3); }
	public void SetStartCap(AlignmentKind cap) { bits = (ushort)((bits & ~(3 << StartCapShift)) | (FromCap(cap) << StartCapShift)); }
	public AlignmentKind GetEndCap() { return ToCap((bits >> EndCapShift) & 3); }
	public void SetEndCap(AlignmentKind cap) { bits = (ushort)((bits & ~(3 << EndCapShift)) | (FromCap(cap) << EndCapShift)); }
	public bool ajcz(AlignmentKind cap) { return GetStartCap() == cap; }
	public bool ajda(AlignmentKind cap) { return GetEndCap() == cap; }

	public BlendMode GetJoin() { return ToJoin((bits >> JoinShift) & 3); }
	public BlendMode ajcq() { return GetJoin(); }
	public BlendMode GetMode() { return GetJoin(); }
	public void SetJoin(BlendMode join) { bits = (ushort)((bits & ~(3 << JoinShift)) | (FromJoin(join) << JoinShift)); }
	public bool HasJoin(BlendMode join) { return GetJoin() == join; }
	public bool ajcy(BlendMode join) { return HasJoin(join); }

	private void SetFlag(ushort flag, bool value)
	{
		bits = value ? (ushort)(bits | flag) : (ushort)(bits & ~flag);
	}

	private static AlignmentKind ToCap(int code)
	{
		switch (code)
		{
			case 0:
				return AlignmentKind.Round;
			case 1:
				return AlignmentKind.None;
			default:
				return AlignmentKind.Square;
		}
	}

	private static int FromCap(AlignmentKind cap)
	{
		switch (cap)
		{
			case AlignmentKind.Round:
				return 0;
			case AlignmentKind.None:
				return 1;
			default:
				return 2;
		}
	}

	private static BlendMode ToJoin(int code)
	{
		switch (code)
		{
			case 0:
				return BlendMode.Round;
			case 1:
				return BlendMode.Bevel;
			default:
				return BlendMode.Miter;
		}
	}

	private static int FromJoin(BlendMode join)
	{
		switch (join)
		{
			case BlendMode.Round:
				return 0;
			case BlendMode.Bevel:
				return 1;
			default:
				return 2;
		}
	}
}
