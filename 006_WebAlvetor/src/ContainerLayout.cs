/*
 * A layout node that loads child nodes inside its own reader scope and passes state work down to
 * them. Load pushes the scope, loads the base, reads the children and then pops the scope. On the
 * first advance, OnAdvance records each child's state in a ContainerState. SetPending later hands
 * those recorded states back to the children by index. Write emits nothing.
 */
using System.Collections.Generic;

internal sealed class ContainerLayout
	: ElementNode2
	{
private AttributeReader2 scopeReader;
private List<ElementNode2> children = new List<ElementNode2>();

	public ContainerLayout(ElementNode2 a)
		: base(a, new ContainerState())
		{
Load();
Enabled = false;
		}

	public override void Load()
		{
scopeReader = Context.GetLoadContext().ReadScope(Reader);
base.Load();
Context.ReadChildren(ManifestStrings.ResolveString(-42267497), this, children);
// PopScope pairs with ReadScope above, so the children are read while this node's scope is pushed.
Context.GetLoadContext().PopScope();
		}

	protected override void OnAdvance(SessionState affine, ElementNode2.PendingState param)
		{
if (scopeReader != null) affine.Apply(this.scopeReader);
base.OnAdvance(affine, param);
ContainerState v = (ContainerState)param;
// Child states are captured only on the first advance; later advances still advance every child
// but drop the returned states.
if (v.childStates == null)
	{
	v.childStates = new ElementNode2.PendingState[this.children.Count];
	for (int m = 0; m < this.children.Count; ++m) v.childStates[m] = this.children[m].AdvanceState(affine.GetContext());
	}
else
	{
	for (int m = 0; m < this.children.Count; ++m) this.children[m].AdvanceState(affine.GetContext());
	}
if (scopeReader != null) affine.Reset();
		}

	public override void SetPending(ElementNode2.PendingState param)
		{
// Setting the state that is already pending does nothing, so children are not reset.
if (param == Pending)
	{
	return;
	}
base.SetPending(param);
ContainerState v = (ContainerState)param;
if (v.childStates != null)
	{
	for (int m = 0; m < children.Count; ++m)
		{
		// The bound check covers a recorded array shorter than the current child list.
		if (m < v.childStates.Length) children[m].SetPending(v.childStates[m]);
		}
	}
		}

	public sealed override void Write(ContentWriter u, ContextHolder w, ScopeStack y)
		{
		}
#region ContainerState
public sealed class ContainerState : ElementNode2.PendingState
	{
	public ElementNode2.PendingState[] childStates;

	public ContainerState()
		: base()
		{
		}

	public override ElementNode2.PendingState CreateEmpty()
		{
return new ContainerState();
		}
	}
#endregion
	}
