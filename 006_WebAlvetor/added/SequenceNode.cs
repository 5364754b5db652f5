using System.Collections.Generic;

internal sealed partial class SequenceNode : NamedChildContainer
{
	private TileSource model;
	private DiffSet tracker;
	private int currentIndex;
	private int targetIndex;
	private bool autoAdvance;

	public SequenceNode(AtomBase buffer, NamedChildContainer parent, Expression2.ScriptObject src, TileSource model)
		: base(buffer, parent, src)
	{
		this.model = model;
		tracker = new DiffSet();
		currentIndex = -1;
		targetIndex = 0;
		autoAdvance = true;
	}

	public override ScriptDocument GetStyle()
	{
		return model.GetOwner();
	}

	public override DiffSet GetChildSet()
	{
		return tracker;
	}

	public TileSource GetSettings()
	{
		return model;
	}

	public override SequenceNode GetRoot()
	{
		return Parent == null ? this : Parent.GetRoot();
	}

	// The enclosing timeline ElementBinding.GetCurrentNode asks the parents for.
	public override SequenceNode GetCurrentNode()
	{
		return this;
	}

	public override bool TryAttach(Evaluator2 editor, AtomBase editBuffer)
	{
		return tracker.ApplyHit(editor, this, editBuffer);
	}

	public int GetTargetIndex()
	{
		return targetIndex;
	}

	public void SetTargetIndex(int index)
	{
		targetIndex = index;
	}

	public void SetAutoAdvance(bool value)
	{
		autoAdvance = value;
	}

	public void QueueNode(Evaluator2 evaluator, List<Operation> operations)
	{
		Expression2 error = evaluator.RunBlock(new TileWrapper(this), evaluator.GetScopes().WithWrapper(GetContext()), operations);
		if (!evaluator.IsNullValue(error))
		{
			evaluator.HandleValue(error);
		}
	}

	protected override void SetEnabled(Evaluator2 context, bool enabled)
	{
		ParallelKeyValueList<ElementBinding, ProcessingState> resources = context.GetResources();
		int resourceCount = resources.Count;
		if (!enabled)
		{
			foreach (IClipRegion region in tracker.GetValues())
			{
				CollectTargets(region, resources);
			}
		}
		int blockCount = context.GetSourceBlocks().Count;
		if (enabled && targetIndex != currentIndex && targetIndex >= 0)
		{
			if (targetIndex > currentIndex)
			{
				currentIndex = tracker.ApplyRange(context, this, model.GetSource(), targetIndex, currentIndex);
			}
			else if (tracker.ApplyMerge(context, this, model.GetTile(targetIndex), model.GetSource(), targetIndex))
			{
				currentIndex = targetIndex;
			}
		}
		RebuildRange(context, enabled, blockCount, resourceCount);
	}
}
