// Restored for the build: DocumentOptimizer copies a converted image's data with `Image.__nfbb794e…(gray)`, handing
// the stream itself where its twins hand byte arrays. The name is the SetData family (added/StreamObject.SetData.cs),
// whose first member in the older copy (030/src/StreamObject.cs) is CopyFrom(stream), declared here as
// AddData(StreamObject): the stream overload forwards to it.
internal partial class StreamObject
{
	internal void __nfbb794e5617d381bfac2f28b(StreamObject source)
	{
		AddData(source);
	}
}
