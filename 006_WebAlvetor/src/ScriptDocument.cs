/*
 * Builds a script document from a stream in a fixed order. The reader fills the header, the
 * header's version picks the string comparison settings, and only then is the content parsed into
 * the export name table and the root TileSource's lookup table. Exports can be found by name and
 * back again, named FunctionObject variables sit in a comparer-aware store, and TileSource and
 * LayerSet wrappers are cached per ushort index. ResolveValue builds child nodes for bitmap, shape
 * and sprite sources, and the event methods queue batch items on SequenceNodes and call named
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>
///   A loaded script document with its exports, variables and cached objects.
/// </summary>
internal sealed class ScriptDocument {

  private GlyphRunInfo header;
  private CompareOptions settings;
  private StateHolder globals;
  private NameLookup names;
  private VariableStore variables;
  private TileSource rootSource;
  /// <summary>
  /// TileSource and LayerSet entries share one index space. An index that holds one type answers
  /// null when asked for the other.
  /// </summary>
  private ObjectCache cache;
  private string sourceUri;

  private ScriptDocument()
  {
  }

  /// <summary>
  /// Must run after the header is read, because header.Alpha chooses the comparer. Must also run
  /// before content parsing, because the name table it creates is handed to the reader.
  /// </summary>
  private void InitializeSettings()
  {
    // Below version 7, names and variables are looked up case-insensitively. From version 7 on
    // they are compared ordinally, so "Name" and "name" are distinct keys.
    if (header.Alpha < 7) {
      settings.IgnoreCase = false;
      settings.Comparer = StringComparer.OrdinalIgnoreCase;
      settings.Prefix = string.Empty;
      settings.Tolerance = 0d;
    } else {
      settings.IgnoreCase = true;
      settings.Comparer = StringComparer.Ordinal;
      settings.Prefix = ManifestStrings.ResolveString(-42045232);
      settings.Tolerance = double.NaN;
    }

    globals = new StateHolder();
    names.Initialize(settings.Comparer);
    variables.Initialize(settings.Comparer);
    cache.Initialize();
  }

  public static ScriptDocument Open(string path, out string error)
  {
    using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read)) {
      // The stream is closed once Load returns. The source URI is the absolute file URI of the
      // full path.
      return Load(stream, new Uri(PathUtilities.GetFullPathSafe(path)).AbsoluteUri, out error);
    }
  }

  public static ScriptDocument Load(Stream stream, string sourceUri, out string error)
  {
    LookupTable table = default(LookupTable);
    ScriptDocument document = new ScriptDocument();

    if (stream.CanSeek) {
      stream.Seek(0L, SeekOrigin.Begin);
    }

    using (PdfDocumentReader reader = new PdfDocumentReader(stream, true)) {
      int count;
      // On a read error, Load returns null and the error is set.
      error = reader.ReadEntry(ref document.header, out count);
      if (error != null) {
        return null;
      }

      document.InitializeSettings();
      // ParseContent fills the live export dictionary and the lookup table passed by reference.
      // The table is used for the root TileSource after the reader is disposed.
      error = reader.ParseContent(document, ref document.header, count, ref table, document.names.GetEntries());
    }

    if (error != null) {
      return null;
    }

    document.rootSource = new TileSource(document, null, table);
    // A null sourceUri falls back to the absolute URI of a resolved default path.
    document.sourceUri = sourceUri ?? new Uri(PathUtilities.GetFullPathSafe(ManifestStrings.ResolveString(-42062709))).AbsoluteUri;
    return document;
  }

  public GlyphRunInfo GetHeader() => header;

  public byte GetVersion() => header.Alpha;

  public Bounds2 GetFlags() => header.Brush;

  public ushort GetLayerCount() => header.Weight;

  public FixedPoint3 GetStringPool() => header.Offset;

  public uint GetLength() => header.Color;

  public CompareOptions GetSettings() => settings;

  public StateHolder GetGlobals() => globals;

  public string GetSourceUri() => sourceUri;

  public void SetSourceUri(string value)
  {
  }

  public string GetExportName(IndexedObjectBase item) => names.GetName(item);

  public IndexedObjectBase GetExport(string name) => names.GetByName(name);

  /// <summary>
  /// Maps an item to its export name, then to the variable with that name. The result is null if
  /// the item has no export name or the name has no variable.
  /// </summary>
  public Expression2.FunctionObject LookupVariable(IndexedObjectBase item)
  {
    string name = names.GetName(item);
    if (name != null) {
      return variables.Get(name);
    }

    return null;
  }

  public Expression2.FunctionObject LookupVariable(string name) => variables.Get(name);

  public void AddVariable(string name, Expression2.FunctionObject function)
  {
    variables.Set(name, function);
  }

  public bool RemoveVariable(string name) => variables.Remove(name);

  private ResourceReference GetCached(ushort index) => cache.Get(index);

  private TileSource CreateWrapper(StubResolver resolver) => CreateWrapper(resolver, false);

  /// <summary>
  /// Stores the wrapper under the resolver's index, replacing any entry already there. The export
  /// name may be null.
  /// </summary>
  private TileSource CreateWrapper(StubResolver resolver, bool pending)
  {
    TileSource source = new TileSource(this, GetExportName(resolver), resolver.Reader);
    cache.Add(resolver.Index, source, pending);
    return source;
  }

  /// <summary>
  /// Returns the cached wrapper if there is one. If the index holds a LayerSet instead, the cast
  /// gives null and no wrapper is created.
  /// </summary>
  public TileSource GetWrapper(StubResolver resolver)
  {
    ResourceReference cached = GetCached(resolver.Index);
    if (cached != null) {
      return cached as TileSource;
    }

    return CreateWrapper(resolver);
  }

  /// <summary>
  /// Returns pending as it was before this call, and marks the entry pending for later calls.
  /// Trace: the first call on an uncached index stores the wrapper as pending but returns false,
  /// and a second call returns true. A cached non-pending entry also returns false once, then true.
  /// </summary>
  private TileSource GetOrCreateWrapper(StubResolver resolver, out bool pending)
  {
    ushort index = resolver.Index;
    ResourceReference cached = cache.Get(index, out pending);
    if (cached != null) {
      if (!pending) {
        cache.Add(index, cached, true);
      }

      return cached as TileSource;
    }

    return CreateWrapper(resolver, true);
  }

  /// <summary>
  /// Only ElementNode5 and ClipActionsTag visitors produce a LayerSet. Any other visitor returns
  /// null and nothing is cached.
  /// </summary>
  private LayerSet CreateLayerSet(ValueVisitorBase visitor)
  {
    LayerSet layers;
    ElementNode5 element = visitor as ElementNode5;
    if (element != null) {
      layers = new LayerSet(element);
    } else {
      ClipActionsTag tag = visitor as ClipActionsTag;
      if (tag == null) {
        return null;
      }

      layers = new LayerSet(tag);
    }

    cache.Add(visitor.Index, layers, false);
    return layers;
  }

  private LayerSet GetLayerSet(ValueVisitorBase visitor)
  {
    ResourceReference cached = GetCached(visitor.Index);
    if (cached != null) {
      return cached as LayerSet;
    }

    return CreateLayerSet(visitor);
  }

  public SequenceNode CreateFunctionObject(Expression2.ConversionContext context)
  {
    // The node starts with an ActionBuilder over the context and the root TileSource. It gets one
    // member that cannot be enumerated, deleted or written.
    SequenceNode node = new SequenceNode(null, null, new Expression2.ActionBuilder(context), rootSource);
    node.GetContext().AddMember(
      ManifestStrings.ResolveString(-42062693),
      Expression2.StringValue.Create(),
      Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete | Expression2.ScriptObject.PropertyFlags.ReadOnly);
    return node;
  }

  public static DiffSet.TargetedNode ResolveValue(Evaluator2 evaluator, ExpressionWrapper wrapper)
  {
    return ResolveValue(evaluator, wrapper.Container, wrapper.Atom, null);
  }

  /// <summary>
  /// Returns the existing node if the source is already resolved. Returns null if the source has no
  /// painter or an unsupported kind. Otherwise adds one child named by the operand's label, or
  /// unnamed when the label is empty.
  /// </summary>
  public static DiffSet.TargetedNode ResolveValue(Evaluator2 evaluator, NamedChildContainer container, AtomBase source, ResultCallback callback)
  {
    DiffSet.TargetedNode existing = source._painter as DiffSet.TargetedNode;
    if (existing != null) {
      return existing;
    }

    if (source._painter == null) {
      return null;
    }

    Expression2.ScriptObject scope = null;
    BaseOperand operand = source as BaseOperand;

    // Every case follows the same steps. It finds the wrapper and initializer, runs the
    // initializer under a temporary resolve handler that builds the node, and, if no node was
    // built, builds it itself.
    switch (source._painter.Holder()) {
      case ElementKind2.Bitmap: {
        StubResolver resolver = (StubResolver)source._painter;
        TileSource tile = resolver.Writer.GetWrapper(resolver);
        if (tile == null) {
          return null;
        }

        DiffSet.ElementNode result = null;
        Expression2.FunctionObject initializer = tile.Resolve();
        if (initializer != null) {
          Evaluator2.ResolveHandler previous = evaluator.GetCurrentHandler();
          // Builds the node only on its first call and returns null after that, so nested
          // creations cannot add a second child.
          evaluator.SetCurrentHandler(created => {
            if (result != null) {
              return null;
            }

            result = container.AddBitmapChild(source, operand == null || operand.Label == string.Empty ? null : operand.Label, tile, created);
            if (callback != null) {
              callback(result);
            }

            result.Binding.Enable(evaluator);
            return result.Binding;
          });

          Expression2.CallArgs args = default(Expression2.CallArgs);
          Expression2 value = initializer.Resolve(evaluator, ref args);
          // Restoring the previous handler stops later creations from reaching this closure.
          evaluator.SetCurrentHandler(previous);

          // A non-null-valued return from Resolve goes to HandleValue. Otherwise one value is
          // popped; if the pop succeeds and that value is a ScriptObject, it becomes the node's
          // scope.
          if (!evaluator.IsNullValue(value)) {
            evaluator.HandleValue(value);
          } else {
            Expression2 popped;
            value = evaluator.PopValue(out popped);
            if (!evaluator.IsNullValue(value)) {
              evaluator.HandleValue(value);
            } else {
              scope = popped as Expression2.ScriptObject;
            }
          }
        }

        if (result != null) {
          return result;
        }

        if (scope == null) {
          // Without a scope, a bitmap gets a new ActionBuilder, a shape a Reference and a sprite a
          // DisplayObject.
          scope = new Expression2.ActionBuilder(evaluator.GetEnvironment());
        }

        result = container.AddBitmapChild(source, operand == null || operand.Label == string.Empty ? null : operand.Label, tile, scope);
        if (callback != null) {
          callback(result);
        }

        result.Binding.Enable(evaluator);
        return result;
      }

      case ElementKind2.Shape:
      case ElementKind2.MorphShape: {
        ValueVisitorBase visitor = (ValueVisitorBase)source._painter;
        LayerSet layers = visitor.Context.GetLayerSet(visitor);
        if (layers == null) {
          return null;
        }

        DiffSet.LineNode result = null;
        Expression2.FunctionObject initializer = layers.Resolve();
        if (initializer != null) {
          Evaluator2.ResolveHandler previous = evaluator.GetCurrentHandler();
          evaluator.SetCurrentHandler(created => {
            if (result != null) {
              return null;
            }

            result = container.AddPathChild(source, operand == null || operand.Label == string.Empty ? null : operand.Label, layers, created);
            if (callback != null) {
              callback(result);
            }

            result.LineBinding.Enable(evaluator);
            return result.LineBinding;
          });

          Expression2.CallArgs args = default(Expression2.CallArgs);
          Expression2 value = initializer.Resolve(evaluator, ref args);
          evaluator.SetCurrentHandler(previous);

          if (!evaluator.IsNullValue(value)) {
            evaluator.HandleValue(value);
          } else {
            Expression2 popped;
            value = evaluator.PopValue(out popped);
            if (!evaluator.IsNullValue(value)) {
              evaluator.HandleValue(value);
            } else {
              scope = popped as Expression2.ScriptObject;
            }
          }
        }

        if (result != null) {
          return result;
        }

        if (scope == null) {
          scope = new Expression2.Reference(evaluator.GetEnvironment());
        }

        result = container.AddPathChild(source, operand == null || operand.Label == string.Empty ? null : operand.Label, layers, scope);
        if (callback != null) {
          callback(result);
        }

        result.LineBinding.Enable(evaluator);
        return result;
      }

      case ElementKind2.Sprite: {
        FieldBinding binding = (FieldBinding)source._painter;
        DiffSet.GroupNode result = null;
        // The initializer is the owner's variable stored under the binding's export name.
        Expression2.FunctionObject initializer = binding.Owner.LookupVariable(binding);
        if (initializer != null) {
          Evaluator2.ResolveHandler previous = evaluator.GetCurrentHandler();
          evaluator.SetCurrentHandler(created => {
            if (result != null) {
              return null;
            }

            result = container.AddScriptChild(evaluator, source, operand == null || operand.Label == string.Empty ? null : operand.Label, binding, created);
            if (callback != null) {
              callback(result);
            }

            result.GroupBinding.Enable(evaluator);
            return result.GroupBinding;
          });

          Expression2.CallArgs args = default(Expression2.CallArgs);
          Expression2 value = initializer.Resolve(evaluator, ref args);
          evaluator.SetCurrentHandler(previous);

          if (!evaluator.IsNullValue(value)) {
            evaluator.HandleValue(value);
          } else {
            Expression2 popped;
            value = evaluator.PopValue(out popped);
            if (!evaluator.IsNullValue(value)) {
              evaluator.HandleValue(value);
            } else {
              scope = popped as Expression2.ScriptObject;
            }
          }
        }

        if (result != null) {
          return result;
        }

        if (scope == null) {
          scope = new Expression2.DisplayObject(evaluator.GetEnvironment());
        }

        result = container.AddScriptChild(evaluator, source, operand == null || operand.Label == string.Empty ? null : operand.Label, binding, scope);
        if (callback != null) {
          callback(result);
        }

        result.GroupBinding.Enable(evaluator);
        return result;
      }

      default:
        return null;
    }
  }

  /// <summary>
  /// Queues the element's items on the target's root, or on the target itself if it has no root.
  /// GetOrCreateWrapper reports pending only from the second call on, so only the first call for a
  /// resolver index queues the items.
  /// </summary>
  internal void DispatchEvent(Evaluator2 evaluator, ForwardingProvider provider)
  {
    ShapeElement2 element = provider.CallbackSource;
    StubResolver resolver = element.Geometry;
    bool pending;
    if (GetOrCreateWrapper(resolver, out pending) == null || pending) {
      return;
    }

    (provider.Target.GetRoot() ?? provider.Target).QueueNode(evaluator, element.Items);
  }

  internal void StartPlayback(Evaluator2 evaluator, ExpressionWrapper wrapper)
  {
    // Load runs once per TileSource, because the loaded flag is set before the event runs.
    DiffSet.ElementNode node = ResolveValue(evaluator, wrapper) as DiffSet.ElementNode;
    if (node != null) {
      TileSource tile = node.Binding.GetSettings();
      if (!tile.IsLoaded()) {
        tile.SetLoaded(true);
        RunClipEvent(evaluator, wrapper, ClipEvent.Load, ManifestStrings.ResolveString(-42062614));
      }
    }
  }

  internal void ExecuteFrameActions(Evaluator2 evaluator, ExpressionWrapper wrapper)
  {
    RunClipEvent(evaluator, wrapper, ClipEvent.EnterFrame, ManifestStrings.ResolveString(-42062599));
  }

  /// <summary>
  /// Does nothing unless the atom is a BaseOperand with lanes, an ElementNode painter, and a batch
  /// list at the event kind's numeric index. Batches are queued in order, then the handler is
  /// called.
  /// </summary>
  private static void RunClipEvent(Evaluator2 evaluator, ExpressionWrapper wrapper, ClipEvent kind, string handlerName)
  {
    BaseOperand operand = wrapper.Atom as BaseOperand;
    if (operand == null) {
      return;
    }

    List<PendingBatch>[] lanes = operand.Format.lanes;
    if (lanes == null) {
      return;
    }

    DiffSet.ElementNode node = operand._painter as DiffSet.ElementNode;
    if (node == null) {
      return;
    }

    List<PendingBatch> batches = lanes[(int)kind];
    if (batches == null) {
      return;
    }

    SequenceNode target = node.Binding;
    for (int i = 0, count = batches.Count; i < count; i++) {
      target.QueueNode(evaluator, batches[i].Items);
    }

    if (handlerName != null) {
      CallHandler(evaluator, target, handlerName);
    }
  }

  internal void RunClipEvents(Evaluator2 evaluator, SequenceNode node, ProcessingState state)
  {
    // Queues lane 1's batches, if there are any. The handler is called even when the state has no
    // lanes.
    if (state.lanes != null) {
      List<PendingBatch> batches = state.lanes[1];
      if (batches != null) {
        for (int i = 0, count = batches.Count; i < count; i++) {
          node.QueueNode(evaluator, batches[i].Items);
        }
      }
    }

    CallHandler(evaluator, node, ManifestStrings.ResolveString(-42062641));
  }

  /// <summary>
  /// The first matching session type wins. An ExpressionWrapper runs Initialize, a ChainedScope
  /// calls its handler and then queues lane 2 of its definition, and a NodeWithChildren queues its
  /// children; any other session does nothing.
  /// </summary>
  internal void RunEventsFor(Evaluator2 evaluator, SessionBase session)
  {
    ExpressionWrapper wrapper = session as ExpressionWrapper;
    if (wrapper != null) {
      RunClipEvent(evaluator, wrapper, ClipEvent.Initialize, ManifestStrings.ResolveString(-42053634));
      return;
    }

    ChainedScope chained = session as ChainedScope;
    if (chained != null) {
      // Unlike RunClipEvent, the handler runs before the batches are queued.
      CallHandler(evaluator, chained.node, ManifestStrings.ResolveString(-42062638));
      List<PendingBatch>[] lanes = chained.definition.lanes;
      if (lanes != null) {
        List<PendingBatch> batches = lanes[2];
        if (batches != null) {
          SequenceNode target = chained.node;
          for (int i = 0, count = batches.Count; i < count; i++) {
            target.QueueNode(evaluator, batches[i].Items);
          }
        }
      }

      return;
    }

    NodeWithChildren parent = session as NodeWithChildren;
    if (parent != null) {
      parent.Node.QueueNode(evaluator, parent.Children);
    }
  }

  /// <summary>
  /// Does nothing if the lookup fails or the value is not a FunctionObject. The call binds the
  /// holder's Parent and the context, runs in a TileWrapper for the node with the context added to
  /// the scopes, and sends a non-null-valued result to HandleValue.
  /// </summary>
  private static void CallHandler(Evaluator2 evaluator, SequenceNode node, string name)
  {
    Expression2.ScriptObject context = node.GetContext();
    Expression2 value;
    Expression2.ScriptObject holder;
    Expression2 error = context.GetValue(evaluator, context, name, out value, out holder);
    if (error == null) {
      Expression2.FunctionObject function = value as Expression2.FunctionObject;
      if (function != null) {
        Expression2.CallArgs args = new Expression2.CallArgs(new Expression2.ArgumentBinding(holder.Parent, context), null);
        error = evaluator.RunInScope(new TileWrapper(node), evaluator.GetScopes().WithWrapper(node.GetContext()), ref args, function);
        if (!evaluator.IsNullValue(error)) {
          evaluator.HandleValue(error);
        }
      }
    }
  }

  /// <summary>
  /// The dictionary is null until Initialize runs, which InitializeSettings does during Load.
  /// </summary>
  private struct ObjectCache {

    private SortedDictionary<ushort, CacheEntry> entries;

    public void Initialize()
    {
      entries = new SortedDictionary<ushort, CacheEntry>();
    }

    public void Add(ushort index, ResourceReference target)
    {
      entries[index] = new CacheEntry(target);
    }

    public void Add(ushort index, ResourceReference target, bool pending)
    {
      entries[index] = new CacheEntry(target, pending);
    }

    public ResourceReference Get(ushort index)
    {
      CacheEntry entry;
      // On a miss, the default entry has a null Target and pending false, which callers read as
      // not cached.
      entries.TryGetValue(index, out entry);
      return entry.Target;
    }

    public ResourceReference Get(ushort index, out bool pending)
    {
      CacheEntry entry;
      entries.TryGetValue(index, out entry);
      pending = entry.IsPending;
      return entry.Target;
    }

    [StructLayout(LayoutKind.Auto)]
    internal struct CacheEntry {

      public ResourceReference Target;
      public bool IsPending;

      public CacheEntry(ResourceReference target)
      {
        Target = target;
        IsPending = false;
      }

      public CacheEntry(ResourceReference target, bool pending)
      {
        Target = target;
        IsPending = pending;
      }
    }
  }

  /// <summary>
  /// Uses the comparer chosen by the document version. Set overwrites an existing entry, and Get
  /// returns null for an unknown name.
  /// </summary>
  private struct VariableStore {

    private Dictionary<string, Expression2.FunctionObject> variables;

    public void Initialize(StringComparer comparer)
    {
      variables = new Dictionary<string, Expression2.FunctionObject>(comparer);
    }

    public void Set(string name, Expression2.FunctionObject function)
    {
      variables[name] = function;
    }

    public bool Remove(string name) => variables.Remove(name);

    public Expression2.FunctionObject Get(string name)
    {
      Expression2.FunctionObject function;
      variables.TryGetValue(name, out function);
      return function;
    }
  }

  private struct NameLookup {

    private Dictionary<string, IndexedObjectBase> entries;

    public void Initialize(StringComparer comparer)
    {
      entries = new Dictionary<string, IndexedObjectBase>(comparer);
    }

    /// <summary>
    /// Exposes the live dictionary so the reader can fill it during ParseContent.
    /// </summary>
    public Dictionary<string, IndexedObjectBase> GetEntries() => entries;

    public IndexedObjectBase GetByName(string name)
    {
      IndexedObjectBase item;
      entries.TryGetValue(name, out item);
      return item;
    }

    /// <summary>
    /// Scans every entry by reference equality. If one item is stored under two names, the first
    /// name met in enumeration order is returned.
    /// </summary>
    public string GetName(IndexedObjectBase item)
    {
      foreach (KeyValuePair<string, IndexedObjectBase> entry in entries) {
        if (ReferenceEquals(entry.Value, item)) {
          return entry.Key;
        }
      }

      return null;
    }
  }

  /// <summary>
  /// Called only when ResolveValue builds a new node, before that node's binding is enabled.
  /// </summary>
  internal delegate void ResultCallback(DiffSet.TargetedNode node);
}
