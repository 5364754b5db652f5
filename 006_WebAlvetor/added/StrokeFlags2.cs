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
	public void SetBits(ushort value) { bits = value; }

	public bool IsFilled() { return (bits & HasFill) != 0; }
	public void SetFilled(bool value) { SetFlag(HasFill, value); }

	public void SetNoHorzScale(bool value) { SetFlag(NoHScale, value); }
	public void SetNoVertScale(bool value) { SetFlag(NoVScale, value); }
	public void SetPixelHinting(bool value) { SetFlag(PixelHinting, value); }
	public bool IsNoClose() { return (bits & NoClose) != 0; }

	public AlignmentKind GetStartCap() { return ToCap((bits >> StartCapShift) & 3); }
	public void SetStartCap(AlignmentKind cap) { bits = (ushort)((bits & ~(3 << StartCapShift)) | (FromCap(cap) << StartCapShift)); }
	public AlignmentKind GetEndCap() { return ToCap((bits >> EndCapShift) & 3); }
	public void SetEndCap(AlignmentKind cap) { bits = (ushort)((bits & ~(3 << EndCapShift)) | (FromCap(cap) << EndCapShift)); }
	public bool HasStartCap(AlignmentKind cap) { return GetStartCap() == cap; }
	public bool HasEndCap(AlignmentKind cap) { return GetEndCap() == cap; }

	public BlendMode GetJoin() { return ToJoin((bits >> JoinShift) & 3); }
	public void SetJoin(BlendMode join) { bits = (ushort)((bits & ~(3 << JoinShift)) | (FromJoin(join) << JoinShift)); }
	public bool HasJoin(BlendMode join) { return GetJoin() == join; }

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
