/*
 * Disposable contract for writing a Document2 to a stream, with options, encoding, page, blend,
 * layer and stroke setters and resource, filter and link adders.
 */
using System;
using System.IO;

internal interface ChangeInfo : IDisposable
{
	FormatKind GetResult();
	void SaveTo(Document2 document, Stream stream);
	void SetOptions(NativeStateWriter writer);
	void SetEncoding(LayoutState state);
	void EndDocument();
	bool IsSupported(ImageOptions options);
	void AddResource(NativeTextRun run);
	void AddFilter(DeferredTag tag);
	void AddLink(RuleSet rules);
	/// <summary>
	/// SaveState takes no argument and returns nothing, so implementers keep the saved state
	/// themselves for RestoreState.
	/// </summary>
	void SaveState();
	void RestoreState();
	bool TryAddFrame(FontDescriptor font);
	void SetPage(PathSegment2 segment);
	void SetBlendMode(ImageColor color);
	void SetLayer(CellOptions options);
	void SetStroke(StrokeParameters stroke);
}
