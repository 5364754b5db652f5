// Restored for the build: ExportSettings4 walks the writer's per-id content as `writer.Streams` (KeyValuePair<int,
// StringBuilder>) and compresses the ids in `writer.MarkedStreamIds` (Contains(int)): ContentStreamWriter's one
// IDictionary<int, StringBuilder> (Buffers) and its one ISet<int> (FlaggedIds).
internal sealed partial class ContentStreamWriter {
    public System.Collections.Generic.IDictionary<int, System.Text.StringBuilder> Streams { get { return Buffers; } }
    public System.Collections.Generic.ISet<int> MarkedStreamIds { get { return FlaggedIds; } }
}
