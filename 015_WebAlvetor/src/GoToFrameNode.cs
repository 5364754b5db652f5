/// <summary>
/// Script operator that jumps the content stream to FrameIndex and leaves playback stopped there;
/// it pushes no result and returns null.
/// </summary>
internal sealed class GoToFrameNode
    : OperatorBase {
              public ushort FrameIndex;
                                    public GoToFrameNode() {
    }


    public override string ToString() {
        return StringTable.Get(1990508343) + FrameIndex.ToString() + StringTable.Get(1990520727); }


    [System.Runtime.CompilerServices.SpecialName]
    public override OperatorKind Kind() {
        return OperatorKind.GoToFrame; }


    public override ScriptValue Execute(EvalContext context) {
        ContentStream2 stream;
        stream = context.GetStream();
        // Playing is turned off before the seek, so the stream is left paused at FrameIndex.
        stream.SetPlaying(false);
        stream.SeekFrame(FrameIndex);
        return null; } }
