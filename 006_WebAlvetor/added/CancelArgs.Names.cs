// Restored for the build: the processing event's members under other generations' names. Its one settable object,
// Tag ("an object which can be used to save data about the event"), is set as UserData (ReadOptions tags a frame
// event `e.UserData = OperationSource.MultiFrameImage`) and as amvj (NullableHelper tags the same event
// `args.amvj = OperationSource.MultiFrameImage`), and read as amvj where it is handed on as the processed event's
// UserData (OperationBase: "The handler's tag is carried over to ObjectProcessed as UserData"); amvk is read with
// the processing info's members (frame source, frame delay): Info, its one ProcessingInfo.
internal sealed partial class CancelArgs
{
    public object UserData {
        get { return Tag; }
        set { Tag = value; }
    }

    public object amvj {
        get { return Tag; }
        set { Tag = value; }
    }

    public ProcessingInfo amvk {
        get { return Info; }
    }
}
