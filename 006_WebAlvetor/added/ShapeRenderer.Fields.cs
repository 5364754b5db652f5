// Restored for the build: the fields of ShapeRenderer, missing from every copy; their types follow from what
// the renderer stores in them (constructor, layer, blend, clip and mask handling).
using System.Collections.Generic;

internal sealed partial class ShapeRenderer
{
	private RendererDefaults defaults;
	private FlagValue bitmapOptions;
	private ResolutionScope context;
	private List<List<AssemblyEmitContext.ChainEntry>> layerStack;
	private bool layerActive;
	private ParallelKeyValueList<int, List<AssemblyEmitContext.ChainEntry>> pendingLayers;
	private bool inBlend;
	private Rectangle2 clipRoot;
	private Rectangle2 maskRoot;
	private ISystemSnapshot ParentTransform;
}
