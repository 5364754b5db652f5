// Restored for the build: `stream.hro()` (DocumentOptimizer.ReencodeStreams: `tmp.hro(); tmp.IsWellFormed();` on a
// clone whose result is kept only when shorter; CharsetEncoder: called "before the bytes are read, so GetBytes below
// sees the stream as prepared") is declared nowhere. Judgement: Decompress, the step that leaves the plain bytes both
// callers go on to read or flate-compress (IsWellFormed = CompressFlate). Alternatives among StreamObject's no-argument
// members: Decode (clears the stream state, the older copy's ClearData), Reset (drops the written content, see
// BuildPageDictionary's suppressed mode), Close (reloads): each would lose or leave the data the callers go on to use.
internal partial class StreamObject
{
	public bool hro()
	{
		return Decompress();
	}
}
