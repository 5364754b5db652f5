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
