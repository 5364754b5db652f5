/*
 * A node tracks a current and previous plane index next to a layer store and a diff tracker. When
 * its enabled flag is set, it may pull a plane from the store and merge it into the tracker before
 * rebuilding its range. Two resolvers each turn a function into an action expression: one holds
 * the function directly, the other finds it by member name on a source object.
 */
#pragma warning disable IDE1006, CS1591, CS8981, CA1000
internal sealed class StatefulNode : NamedChildContainer
{ private LayerSet store; private DiffSet tracker; private PlaneIndex state; private PlaneIndex previousState;
  /// <summary>
  /// The initial state and previousState differ, so the first SetEnabled call checks the store.
  /// </summary>
  public StatefulNode(AtomBase a, NamedChildContainer b, Expression2.ScriptObject e, LayerSet g) : base(a, b, e) { store = g; tracker = new DiffSet(); state = (PlaneIndex)4; previousState = 0; }
  public override ScriptDocument GetStyle() => store.GetOwner(); public LayerSet GetStore() => store;
  public override DiffSet GetChildSet() => tracker; public PlaneIndex GetState() => state; public PlaneIndex GetPreviousState() => previousState;
  protected override void SetEnabled(Evaluator2 a, bool b)
  { ParallelKeyValueList<ElementBinding,ProcessingState> e = a.GetResources(); int g = e.Count;
    if (!b) foreach (IClipRegion y in tracker.GetValues()) CollectTargets(y, e);
    int i = a.GetSourceBlocks().Count;
    if (previousState != state)
    { PlaneIndex p; DiffSet r = store.GetPlane(previousState, out p); if (p != state)
      { state = p; tracker.ApplyMerge(a, this, r ?? a.GetMarkerObject()); } }
    Hidden = b; RebuildRange(a, b, i, g); }
  public override bool TryAttach(Evaluator2 a, AtomBase b) =>
    tracker.ApplyHit(a, this, b);
}
internal sealed partial class ReferenceResolvers
{ private sealed class DirectResolver : ReferenceResolvers.ActionFactory
  { private Expression2.FunctionObject target;
    public DirectResolver(SequenceNode a, Expression2.ArgumentList b, Expression2.FunctionObject e) : base(a, b) { target = e; }
    public override Expression2 Resolve(Evaluator2 a) { Expression2.ArgumentBinding b = new Expression2.ArgumentBinding(null, a.GetCurrentOrEnvironment()); return CreateAction(a, ref b, target); }
  }
  private sealed class NamedResolver : ReferenceResolvers.ActionFactory
  { private Expression2.ScriptObject source; private string name;
    public NamedResolver(SequenceNode a, Expression2.ArgumentList b, Expression2.ScriptObject e, string g) : base(a, b) { source = e; name = g; }
    public override Expression2 Resolve(Evaluator2 a)
    { if (name == string.Empty)
      { Expression2.FunctionObject g = source as Expression2.FunctionObject; if (g == null) return a.PushNull();
        Expression2.ArgumentBinding p = new Expression2.ArgumentBinding(null, a.GetCurrentOrEnvironment()); return CreateAction(a, ref p, g); }
      Expression2 b = source.GetValue(a, source, name, out Expression2 m, out Expression2.ScriptObject i); if (b != null)
      { if (b is Expression2.LabeledNode) return a.PushNull(); return a.NullToUndefined(b); }
      Expression2.FunctionObject e = m as Expression2.FunctionObject; if (e == null) return a.PushNull();
      Expression2.ArgumentBinding q = new Expression2.ArgumentBinding(i.Parent, source); return CreateAction(a, ref q, e); }
  }
}
#pragma warning restore IDE1006, CS1591, CS8981, CA1000
