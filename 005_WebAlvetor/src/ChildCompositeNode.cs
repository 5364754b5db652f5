using System.Collections.Generic;

internal abstract class ChildCompositeNode : buj
{
	public ChildCompositeNode(buj parent, ChildrenState state) : base(parent, state)
	{
	}

	public ChildCompositeNode(cyr owner, ChildrenState state) : base(owner, state)
	{
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override Frame Build()
	{
		// Only non-null children whose ygp check passes contribute frames; a node with no
		// contributing children returns null.
		var res = new bfe();
		for (var i = 0; i < Children.Count; i++)
		{
			var child = Children[i];
			if (child != null && child.ygp())
			{
				var frame = child.Build();
				res.uch(frame);
			}
		}

		if (!res.uce())
		{
			return res.ucf();
		}

		return null;
	}

	protected override void Resolve(tk context, buj.buk state)
	{
		ResolveChildren(context, state, true);
	}

	protected void ResolveChildren(tk context, buj.buk state, bool includeChildren)
	{
		base.Resolve(context, state);
		if (includeChildren)
		{
			var childrenState = (ChildrenState)state;
			if (childrenState.ChildStates == null)
			{
				// Child states are allocated on first resolve, one slot per child in list order;
				// later resolves reuse them without storing new results.
				childrenState.ChildStates = new buj.buk[Children.Count];
				for (var i = 0; i < Children.Count; i++)
				{
					childrenState.ChildStates[i] = Children[i].ygw(context.irr());
				}
			}
			else
			{
				for (var i = 0; i < Children.Count; i++)
				{
					Children[i].ygw(context.irr());
				}
			}
		}
	}

	public override void Release(buj.buk state)
	{
		ReleaseChildren(state, true);
	}

	protected void ReleaseChildren(buj.buk state, bool includeChildren)
	{
		// Releasing the sentinel state yfz is a no-op, so it never reaches the base class or
		// children.
		if (state == yfz)
		{
			return;
		}

		base.Release(state);
		if (includeChildren)
		{
			var childrenState = (ChildrenState)state;
			if (childrenState.ChildStates != null)
			{
				for (var i = 0; i < Children.Count; i++)
				{
					// The bound check guards against children added after the state array was
					// sized.
					if (i < childrenState.ChildStates.Length)
					{
						Children[i].Release(childrenState.ChildStates[i]);
					}
				}
			}
		}
	}

	protected System.Collections.Generic.List<buj> Children = new();

	/// <summary>
	/// Holds one state per child, indexed in the same order as Children.
	/// </summary>
	public sealed class ChildrenState : buj.buk
	{
		public ChildrenState()
		{
		}

		public override buj.buk CreateState() => new ChildCompositeNode.ChildrenState();

		public buj.buk[] ChildStates;
	}
}
