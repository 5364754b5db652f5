internal sealed partial class ColorBuffer2
{
	public Payload Format { get { return Data; } set { Data = value; } }
}
