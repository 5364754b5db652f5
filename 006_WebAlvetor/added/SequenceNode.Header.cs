// Restored for the build (igfinal2, phase 2): the clip's views its callers read.
// - GetHeader() (WaitForFrame: "frameNumber at or past the current object's frame count"): the clip's definition, whose
//   frame count is its table's code count (TileSource.GetLength/GetSize/GetCount, one value); the call reads it as
//   GetCount (call-site rename GetFrameCount -> GetCount, 1 word).
// - GetProperties() (RenderCache.GetExpiry, ChartRenderState.GetSelectedRange: the root clip's background): the clip's
//   display list, whose one Color32? getter GetRootLevel gives the colour of the SetBackgroundColor command it keeps
//   (DiffSet's ElementKind2.Command entry, OperatorCommand.Payload) and is called nowhere else (call-site rename
//   GetBackground -> GetRootLevel, 1 word each).
// - zgs() (NullableHelper: `RunBlockRange(new TileWrapper(target), GetScopes().ypz(target.zgs()), null, 0, 0, …)`): the
//   clip's script object, as NamedChildContainer's twin statement `RunBlockRange(new TileWrapper(x),
//   GetScopes().Extend(x.GetContext()), null, 0, 0, …)` and QueueNode's Extend(GetContext()).
internal sealed partial class SequenceNode
{
	public TileSource GetHeader()
	{
		return model;
	}

	public DiffSet GetProperties()
	{
		return tracker;
	}

	public Expression2.ScriptObject zgs()
	{
		return GetContext();
	}
}
