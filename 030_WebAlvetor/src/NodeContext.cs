/*
 * Carries the per-node lookup context: a source descriptor, a possibly shared state object, flags,
 * bounds, a depth, two pattern triples and a token. Derive builds child contexts that either share
 * the parent's state or get a new one from CreateState, and it chooses from its lookup flags
 * whether the child's bounds are empty, shared or deferred. The public copy constructor and a
 * sharing Derive call nfi on the shared state, while Release calls nfj; Snapshot and EnsureState
 * make no such call. StateComparer decides equality from the source, the state atom, the union
 * flag and the bounds atom only.
 */
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;

internal sealed class NodeContext
{
  public readonly Descriptor Source;
  /// <summary>
  /// Null when the source is not a text, stream or file source; HasState and GetElement with an
  /// index other than -1 need it non-null, which EnsureState provides.
  /// </summary>
  private RefCountedState state;
  private bool isUnion;
  /// <summary>
  /// Set only by Derive, when the child owns its state, none of the three shape flags is given, and
  /// the parent had bounds; the child's bounds then stay null.
  /// </summary>
  private bool isDeferred;
  private RangeSet bounds;
  private int depth;
  private ImageContext pattern;
  private string patternText;
  private Atom patternAtom;
  private ImageContext altPattern;
  private string altText;
  private Atom altAtom;
  private TokenInfo token;

  public NodeContext (Descriptor source, [System.Runtime.InteropServices.In][ImageRefAttribute] ref TextRange range) {
    this.Source = source;
    TextRange empty = new TextRange ();
    // The second range passed to CreateState is empty, so a new state starts from the given range
    // alone.
    this.state = CreateState (source, ref range, ref empty);
  }

  /// <summary>
  /// Takes the state as given without calling nfi, because Derive makes that call itself when it
  /// shares.
  /// </summary>
  private NodeContext (Descriptor source, RefCountedState state) {
    this.Source = source;
    this.state = state;
  }

  /// <summary>
  /// Copies every field except depth, which starts at zero, and calls nfi because the state is now
  /// shared with other.
  /// </summary>
  public NodeContext (NodeContext other, Descriptor source) {
    this.Source = source;
    this.state = other.state;
    if (this.state != null) this.state.nfi ();
    this.isUnion = other.isUnion;
    this.isDeferred = other.isDeferred;
    this.bounds = other.bounds;
    this.pattern = other.pattern;
    this.patternText = other.patternText;
    this.patternAtom = other.patternAtom;
    this.altPattern = other.altPattern;
    this.altText = other.altText;
    this.altAtom = other.altAtom;
    this.token = other.token;
  }

  /// <summary>
  /// Used by Snapshot: it shares the state without calling nfi and leaves depth at zero.
  /// </summary>
  private NodeContext (NodeContext other) {
    this.Source = other.Source;
    this.state = other.state;
    this.isUnion = other.isUnion;
    this.isDeferred = other.isDeferred;
    this.bounds = other.bounds;
    this.pattern = other.pattern;
    this.patternText = other.patternText;
    this.patternAtom = other.patternAtom;
    this.altPattern = other.altPattern;
    this.altText = other.altText;
    this.altAtom = other.altAtom;
    this.token = other.token;
  }

  /// <summary>
  /// Returns a new state only for text, stream or file sources, and null for every other
  /// descriptor.
  /// </summary>
  private static RefCountedState CreateState (Descriptor source, [System.Runtime.InteropServices.In][ImageRefAttribute] ref TextRange range, [System.Runtime.InteropServices.In][ImageRefAttribute] ref TextRange stateRange) {
    if (source is TextSource || source is StreamSource || source is FileSource) {
      return (new RefCountedState (ref range, ref stateRange));
    } else {
      return null;
    }
  }

  public bool GetIsDeferred () {
    return this.isDeferred;
  }

  public int GetDepth () {
    return this.depth;
  }

  public void SetDepth (int value) {
    this.depth = value;
  }

  public ImageContext GetPattern () {
    return this.pattern;
  }

  public string GetPatternText () {
    return this.patternText;
  }

  public Atom GetPatternAtom () {
    return this.patternAtom;
  }

  public ImageContext GetAltPattern () {
    return this.altPattern;
  }

  public string GetAltText () {
    return this.altText;
  }

  public Atom GetAltAtom () {
    return this.altAtom;
  }

  public Atom GetTokenAtom () {
    return this.token.agin;
  }

  public string GetTokenText () {
    return this.token.agio;
  }

  public int GetTokenIndex () {
    return this.token.agip;
  }

  public void SetPattern (ImageContext context, string text, Atom atom) {
    this.pattern = context;
    this.patternText = text;
    this.patternAtom = atom;
  }

  public void SetAltPattern (ImageContext context, string text, Atom atom) {
    this.altPattern = context;
    this.altText = text;
    this.altAtom = atom;
  }

  public void SetToken (ref TokenInfo info) {
    this.token = info;
  }

  public void SetToken (NodeContext other) {
    this.token = other.token;
  }

  public void Release () {
    if (this.state != null) this.state.nfj ();
  }

  public RefCountedState GetState () {
    return this.state;
  }

  public RangeSet GetBounds () {
    return this.bounds;
  }

  /// <summary>
  /// Index -1 asks for the union flag rather than for an element lookup.
  /// </summary>
  public bool HasState (int index) {
    if (index == -1) return this.isUnion;
    return (null != this.state.nfk (index));
  }

  public StateElement GetElement (int index) {
    if (index == -1) return null;
    return this.state.nfk (index);
  }

  /// <summary>
  /// Creates the state lazily from two empty ranges, so later calls return the same object.
  /// </summary>
  public RefCountedState EnsureState () {
    if (this.state == null) {
      TextRange first = new TextRange ();
      TextRange second = new TextRange ();
      this.state = new RefCountedState (ref first, ref second);
    }
    return this.state;
  }

  public NodeContext Snapshot () {
    NodeContext copy = new NodeContext (this);
    TextRange range = this.state != null ? this.state.nfh () : new TextRange ();
    // Bounds must be non-null here; the copy gets jph's result for the state's nfh range, or for
    // an empty range when there is no state.
    copy.bounds = this.bounds.jph (ref range);
    return copy;
  }

  public NodeContext Derive (Descriptor source, LookupFlags flags, [System.Runtime.InteropServices.In][ImageRefAttribute] ref TextRange range, bool ownState) {
    // The parent's nfh range is passed on only when the child owns its state, source.slq() holds,
    // and the parent has a state.
    TextRange stateRange = ownState && source.slq () && this.state != null ? this.state.nfh () : new TextRange ();
    // An owned state can still be null when CreateState rejects the source kind.
    NodeContext derived = new NodeContext (source, ownState ? CreateState (source, ref range, ref stateRange) : this.state);
    derived.pattern = this.pattern;
    derived.patternText = this.patternText;
    derived.patternAtom = this.patternAtom;
    derived.altPattern = this.altPattern;
    derived.altText = this.altText;
    derived.altAtom = this.altAtom;
    // Only the sharing path calls nfi, which matches the Release that the child later makes.
    if (!ownState && this.state != null) this.state.nfi ();
    // IdentifyUnionShapes wins over the other branches, e.g. a shape flag plus IdentifyUnionShapes
    // gives a union child with fresh empty bounds.
    if ((flags & LookupFlags.IdentifyUnionShapes) != 0) {
      derived.isUnion = true;
      TextRange empty = new TextRange ();
      derived.bounds = new RangeSet (ref empty);
    } else if (!ownState || (flags & (LookupFlags.BLCoordinates | LookupFlags.MirrorFlip | LookupFlags.FloatStrut)) != 0) {
      derived.bounds = this.bounds;
    } else if (this.bounds != null) {
      derived.isDeferred = true;
    }
    return derived;
  }
  /// <summary>
  /// Fixes one context so that other contexts can be matched against it through SameState.
  /// </summary>
  internal sealed class StateComparer
  {
    private NodeContext context;
    public StateComparer (NodeContext context) {
      this.context = context;
    }
    public bool Matches (NodeContext other) {
      return SameState (this.context, other);
    }

    private static Atom GetAtom (RefCountedState state) {
      return (null != state) ? state.nfa : null;
    }
    public static bool SameState (NodeContext first, NodeContext second) {
      if (null == first) return null == second;
      // Two nulls match; otherwise the sources must be ==, both state atoms (null without a state)
      // and both bounds atoms must match under aqke, and the union flags must agree, while depth,
      // patterns, token and the deferred flag are ignored.
      return (null != second) && ((first.Source == second.Source) && (Atom.aqke (GetAtom (first.state), GetAtom (second.state)) && ((first.isUnion == second.isUnion) && ((first.bounds != null) ? ((second.bounds != null) && Atom.aqke (first.bounds.jpg, second.bounds.jpg)) : (second.bounds == null)))));
    }
  }
}
