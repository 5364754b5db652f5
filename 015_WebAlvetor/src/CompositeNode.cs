/*
 * Base for nodes that own a list of child ElementBase2 nodes and carry the children's cursors
 * along with their own. GetBinding merges the bounds of visible, non-null children. ApplyState
 * runs the base step and then advances every child against the context's store, recording the
 * returned cursors in a CompositeState the first time. RestoreState hands those recorded cursors
 * back to the children through SetTarget.
 */
using System.Collections.Generic;

/// <exclude/>
internal abstract class CompositeNode : ElementBase2 {

	/// <exclude/>
	public sealed class CompositeState : ElementBase2.Cursor {

		/// <exclude/>
		public ElementBase2.Cursor[] childStates;

		public override ElementBase2.Cursor __ne206b58d82add01ce440cdd3() {
			return new CompositeState();
		}
	}

	protected List<ElementBase2> children = new List<ElementBase2>();

	public CompositeNode(ElementBase2 parent, CompositeState state) : base(parent, state) {
		return;
	}

	public CompositeNode(DocumentContext2 document, CompositeState state) : base(document, state) {
		return;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override Rectangle2 GetBinding() {
		BoundsAccumulator bounds = new BoundsAccumulator(
		);
		int index = 0;
		while (index < this.children.Count) {
			ElementBase2 child = this.children[index];
			if (child != null) {
				if (child.GetVisibleFlag()) {
					Rectangle2 childBounds = child.GetBinding();
					bounds.IncludeBounds(childBounds);
				}
			}
			index++;
		}
		if (!(bounds.IsEmpty())) {
			return bounds.GetBounds();
		}
		// When no visible child added bounds, the result is null rather than an empty rectangle,
		// so callers must check for null.
		return null;
	}

	protected override void __n1748bf201d0502ae761add1d(ParseContext2 context, ElementBase2.Cursor cursor) {
		this.ApplyState(context, cursor, true);
		return;
	}

	protected void ApplyState(ParseContext2 context, ElementBase2.Cursor cursor, bool includeChildren) {
		base.__n1748bf201d0502ae761add1d(context, cursor);
		if (includeChildren) {
			// The cast assumes the cursor is a CompositeState; any other cursor type throws
			// InvalidCastException.
			CompositeState state = (CompositeState)cursor;
			// Child cursors are recorded only on the first apply. Later applies still advance
			// every child but keep the first cursors, which RestoreState replays.
			if (state.childStates == null) {
				state.childStates = new ElementBase2.Cursor[(this.children.Count)];
				int index = 0;
				while (index < this.children.Count) {
					state.childStates[index] = this.children[index].Advance(context.GetStore());
					index++;
				}
			} else {
				int index = 0;
				while (index < this.children.Count) {
					this.children[index].Advance(context.GetStore());
					index++;
				}
			}
		}
		return;
	}

	public override void SetTarget(ElementBase2.Cursor cursor) {
		this.RestoreState(cursor, true);
		return;
	}

	protected void RestoreState(ElementBase2.Cursor cursor, bool includeChildren) {
		// When the cursor is the current acsh, both the base call and the children are skipped.
		if (cursor == this.acsh) {
			return;
		}
		base.SetTarget(cursor);
		if (includeChildren) {
			CompositeState state = (CompositeState)cursor;
			if (state.childStates != null) {
				int index = 0;
				while (index < this.children.Count) {
					// Children added after the cursors were recorded have no entry, so they keep
					// their current state.
					if (index < state.childStates.Length) {
						this.children[index].SetTarget(state.childStates[index]);
					}
					index++;
				}
			}
		}
		return;
	}
}
