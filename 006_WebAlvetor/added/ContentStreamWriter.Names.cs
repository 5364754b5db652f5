internal sealed partial class ContentStreamWriter {
    public System.Collections.Generic.IDictionary<int, System.Text.StringBuilder> Streams { get { return Buffers; } }
    public System.Collections.Generic.ISet<int> MarkedStreamIds { get { return FlaggedIds; } }
}
