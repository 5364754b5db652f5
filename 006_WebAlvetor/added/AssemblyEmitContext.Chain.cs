// Restored for the build: the clip-layer chain types, missing from every copy; written from ShapeRenderer's clip-layer
// code and ResolutionScope.
// - ChainLink: made over the child scope a clip shape was drawn into (`new ChainLink(context)` after RenderPaths),
//   stored per shape (SetSlot) and reused. Its content is that scope's content stream with the scope's drawn bounds,
//   the (image, output) pair ResolutionScope.BuildItemFrame/WrapItem/ApplyPageBox draw (BuildItemFrame is called by
//   nobody else). ResolveTarget() is the layer alone as a frame (what ResolveSlot/ResolveSlotFrame wrap).
//   ResolveChain(chain, entries, index) builds the entries from index on top of chain, each one's layer drawn under
//   its transform inside a frame whose root is the chain so far (BuildItemFrame: the root applied as the child's
//   frame, then the item), records each result as the entry's Chain, and marks the entry Failed when it cannot be
//   built (BuildLayerChain's comment: later calls then stop early).
// - ChainEntry (transform, link): one pending clip; a class, since BuildLayerChain sets Failed on list elements.
using System.Collections.Generic;

partial class AssemblyEmitContext
{
	internal sealed class ChainEntry
	{
		public ILayoutMetrics Transform;
		public ChainLink Link;
		public IndirectObject Chain;
		public bool Failed;

		public ChainEntry(ILayoutMetrics transform, ChainLink link)
		{
			Transform = transform;
			Link = link;
		}
	}

	internal sealed class ChainLink
	{
		private readonly ResolutionScope context;
		private ContextPair2 content;
		private IndirectObject target;

		public ChainLink(ResolutionScope context)
		{
			this.context = context;
		}

		private ContextPair2 GetContent()
		{
			if (content == null)
			{
				StreamObject stream = context.BuildPageDictionary();
				if (stream != null)
				{
					content = new ContextPair2(stream, context.GetClipRect());
				}
			}
			return content;
		}

		public IndirectObject ResolveTarget()
		{
			if (target == null)
			{
				ContextPair2 layer = GetContent();
				if (layer != null)
				{
					target = context.CreateFormObject(layer.GetImage());
				}
			}
			return target;
		}

		public IndirectObject ResolveChain(IndirectObject chain, List<ChainEntry> entries, int index)
		{
			for (; index < entries.Count; index++)
			{
				ChainEntry entry = entries[index];
				ContextPair2 layer = entry.Link.GetContent();
				IndirectObject next = layer == null ? null : context.BuildItemFrame(null, chain, entry.Transform, layer);
				if (next == null)
				{
					entry.Failed = true;
					return null;
				}
				entry.Chain = chain = next;
			}
			return chain;
		}
	}
}
