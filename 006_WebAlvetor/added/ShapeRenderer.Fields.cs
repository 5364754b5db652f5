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
