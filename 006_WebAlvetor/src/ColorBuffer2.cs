internal sealed partial class ColorBuffer2 : StyledBase
{
	public Payload Data;

	public static Color32 FromBytes(byte[] data, int offset)
	{
		return RecordParser.DecodeRgb(data, offset);
	}

	/// <summary>
	/// Elements of this kind always report the Replicate holder kind.
	/// </summary>
	public override ElementKind2 Holder()
	{
			return ElementKind2.Replicate;
	}
}
