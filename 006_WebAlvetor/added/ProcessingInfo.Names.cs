// Restored for the build: NullableHelper's frame-delay handler reads the processing info under obfuscated names that
// follow the declaration order of its properties (anme EventType, anmf DocumentIndex … anmj FrameIndex, anmk
// FrameCount, anml FramesPerSecond): it tests `anme == OperationSource.MultiFrameImage` (the event type), sets
// `anmj` (a settable long?, set only for multi-frame events: FrameIndex, which ReadOptions' handler sets by name in the
// same situation) to 1 + `anml` × delay(ms) / 1000 (the frame shown at that time: FramesPerSecond).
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
