internal sealed partial class ProcessingInfo
{
	public OperationSource anme
	{ get { return EventType; } }

	public long? anmj
	{
		get { return FrameIndex; }
		set { FrameIndex = value; }
	}

	public double? anml
	{ get { return FramesPerSecond; } }
}
