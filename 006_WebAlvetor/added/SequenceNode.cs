using System.Collections.Generic;

// Restored for the build: missing from every copy; its members follow from the callers.
// A sprite's (movie clip's) instance on the stage: the NamedChildContainer that NamedChildContainer.AddBitmapChild
// creates as (buffer, parent, script object, TileSource: the sprite's definition) and ScriptDocument the root from,
// the sibling of StatefulNode (the button instance: (…, LayerSet)), written after it: its document is its
// definition's owner (GetStyle), its display list a DiffSet (GetChildSet; the script side reads it as
// GetDiffSet), a hit is matched through that DiffSet (TryAttach). GetSettings gives the definition (its
// LookupTable's label index is read through it).
// The timeline: the target frame index (GetTargetIndex/SetTargetIndex; the goto-label step calls it ltl) and the
// play flag (SetAutoAdvance; the play/stop steps call it ltn(true/false)). SetEnabled brings the display list to
// the target frame as StatefulNode brings its to the target state: forward through DiffSet.ApplyRange (the frames
// after the current one), back by merging the definition's state at the target (TileSource.GetTile, "the state
// after applying table codes up to seekTo") with DiffSet.ApplyMerge (which adds that frame's provider blocks);
// disabling collects the children for RebuildRange as StatefulNode does.
// QueueNode runs a list of operations (a frame's actions, clip events) on this clip: as a block with this clip as
// the current object and its script object added to the scopes, the way ScriptDocument.CallHandler runs a handler.
// GetRoot: the root timeline is the SequenceNode without a parent (TileWrapper.GetTileSource returns "that node's
// root"; ElementBinding.GetRoot asks the parent).
// Not written: BuildNode (duplicate/attach), Link/Unlink (masks), CanBind, GetHeader.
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

	public DiffSet GetDiffSet()
	{
		return tracker;
	}

	public TileSource GetSettings()
	{
		return model;
	}

	// The register preload of _root stores the root clip's script value: its script object.
	public Expression2.ScriptObject GetScriptValue()
	{
		return GetContext();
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

	public void ltl(int index)
	{
		SetTargetIndex(index);
	}

	public void SetAutoAdvance(bool value)
	{
		autoAdvance = value;
	}

	public void ltn(bool value)
	{
		SetAutoAdvance(value);
	}

	public void QueueNode(Evaluator2 evaluator, List<Operation> operations)
	{
		Expression2 error = evaluator.RunBlock(new TileWrapper(this), evaluator.GetScopes().Extend(GetContext()), operations);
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
