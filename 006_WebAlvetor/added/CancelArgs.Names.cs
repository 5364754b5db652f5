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
