/*
 * Builds one content stream while tracking its graphics state. It holds a stack of RenderOptions
 * snapshots, the current RenderOptions, a PathBuilder that collects emitted operators, a resolver
 * that turns document objects into SymbolReference names, a running bounds rectangle and two
 * alpha-state caches. Drawing methods first select a fill or stroke, which may push state. They
 * then append path data to drawState, grow the bounds through IncludeBounds and emit a paint
 * operator. Pushes made only for a pattern resource are popped in finally blocks.
 * BuildPageDictionary writes the collected operators and bounds into a new stream object, and
 * CreateFormObject wraps that stream in a new object.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;

/// <summary>
/// Subclasses supply GetDocument, through which every document read, write and object creation here
/// goes, and the two LoadResource overloads used for viewport and provider resources.
/// </summary>
internal abstract class ContentStateManager
{
      /// <summary>
      /// Snapshots made by PushState, each a new RenderOptions built from currentState; PopState
      /// makes the top one current again, so every push needs a matching pop.
      /// </summary>
      private Stack<RenderOptions> stateStack;
      /// <summary>
      /// Mutated in place by the Select and transform methods and replaced by PopState, so a
      /// reference taken from GetCurrentState before a pop keeps pointing at the discarded object.
      /// </summary>
      private RenderOptions currentState;
      /// <summary>
      /// Resolves document objects to SymbolReference values for the Wrap methods; its atom is
      /// written into the stream dictionary only when it holds entries.
      /// </summary>
      private FunctionResolver resourceMapper;
      /// <summary>
      /// Despite the name, IncludeBounds grows this as the union of everything drawn, while
      /// ApplyClip can only narrow or drop it. Null means nothing has been drawn, and it becomes
      /// the four-number box in BuildPageDictionary.
      /// </summary>
      private Rectangle2 clipRect;
      /// <summary>
      /// Operator buffer for the whole stream; its ToString output becomes the stream text in
      /// BuildPageDictionary.
      /// </summary>
      private PathBuilder drawState;
      /// <summary>
      /// Null until CaptureActiveTransform runs, and Reset does not clear it; ApplyClip maps
      /// rectangles through it when set.
      /// </summary>
      private AffineMatrix3 activeTransform;
      /// <summary>
      /// Indexed directly by a byte, so 256 slots cover every value; filled lazily by
      /// TryLoadPrimaryCache and emptied by Reset.
      /// </summary>
      private Slot<IndirectObject>[] fillAlphaCache;
      /// <summary>
      /// Same layout as fillAlphaCache, filled by TryLoadSecondaryCache from the document's stroke
      /// alpha states.
      /// </summary>
      private Slot<IndirectObject>[] strokeAlphaCache;

      public abstract PageResourceCache GetDocument();

      /// <summary>
      /// A null slot makes ApplyViewport return before any push. When applyImmediately is true, the
      /// resource is emitted right after the push instead of after the transform.
      /// </summary>
      protected abstract Slot<IndirectObject> LoadResource(ViewportBinding viewport, out bool applyImmediately);

      /// <summary>
      /// Called by SelectFill and SelectStroke only when the provider has a second value; a null
      /// slot makes the selection fail and nothing is drawn.
      /// </summary>
      protected abstract Slot<IndirectObject> LoadResource(ProviderAdapter provider, Rectangle2 bounds);

      /// <summary>
      /// The same colors value goes to both the resolver and the builder, and the builder also
      /// keeps the operator table that GetPageInfo returns.
      /// </summary>
      public ContentStateManager(TokenTable operators, FlagValue colors)
      {
            this.stateStack = new Stack<RenderOptions>();
            this.currentState = new RenderOptions();
            this.resourceMapper = new FunctionResolver(colors);
            this.drawState = new PathBuilder(operators, colors);
            this.fillAlphaCache = new Slot<IndirectObject>[256];
            this.strokeAlphaCache = new Slot<IndirectObject>[256];
      }

      public TokenTable GetPageInfo()
      {
            return this.drawState.Operators;
      }

      public FlagValue GetRenderOptions()
      {
            return this.drawState.Colors;
      }

      public RenderOptions GetCurrentState()
      {
            return this.currentState;
      }

      public FunctionResolver GetResourceMapper()
      {
            return this.resourceMapper;
      }

      public Rectangle2 GetClipRect()
      {
            return this.clipRect;
      }

      public PathBuilder GetDrawState()
      {
            return this.drawState;
      }

      public AffineMatrix3 GetActiveTransform()
      {
            return this.activeTransform;
      }

      /// <summary>
      /// Returns the manager to its constructed state for reuse: it resets currentState in place
      /// and clears the stack, resolver, builder, bounds and both caches. activeTransform is kept.
      /// </summary>
      public virtual void Reset()
      {
            this.stateStack.Clear();
            this.currentState.Reset();
            this.resourceMapper.ClearEntries();
            this.clipRect = null;
            this.drawState.Clear();
            Array.Clear(this.fillAlphaCache, 0, this.fillAlphaCache.Length);
            Array.Clear(this.strokeAlphaCache, 0, this.strokeAlphaCache.Length);
      }

      /// <summary>
      /// Only narrows existing bounds: with no bounds yet it does nothing, and a null rect discards
      /// the bounds. When a transform has been captured, rect is first turned into x, y, width and
      /// height by activeTransform.GetBounds, and that box is intersected.
      /// </summary>
      public void ApplyClip(Rectangle2 rect)
      {
            if (this.clipRect == null)
                  return;
            if (rect == null)
            {
                  this.clipRect = null;
            }
            else
            {
                  if (this.activeTransform == null)
                  {
                        this.clipRect = Rectangle2.Intersect(this.clipRect, rect);
                  }
                  else
                  {
                        double x;
                        double y;
                        double width;
                        double height;
                        this.activeTransform.GetBounds(rect, out x, out y, out width, out height);
                        this.clipRect = Rectangle2.Intersect(this.clipRect, x, y, width, height);
                  }
            }
      }

      /// <summary>
      /// Null rectangles are skipped, so callers can pass a path whose GetPath returned null.
      /// </summary>
      private void IncludeBounds(Rectangle2 rect)
      {
            if (rect == null)
                  return;
            this.IncludeBounds(rect.X, rect.Y, rect.Width, rect.Height, 0.0);
      }

      private void IncludeBounds(Rectangle2 rect, double lineWidth)
      {
            if (rect == null)
                  return;
            this.IncludeBounds(rect.X, rect.Y, rect.Width, rect.Height, lineWidth);
      }

      private void IncludeBounds(double x, double y, double width, double height)
      {
            this.IncludeBounds(x, y, width, height, 0.0);
      }

      /// <summary>
      /// Grows the rectangle by half the line width on each side, maps it through the current base
      /// layer's GetBounds and unions the result into clipRect. For example, (10, 10, 100, 50) with
      /// a width of 4 becomes (8, 8, 104, 54) before mapping.
      /// </summary>
      private void IncludeBounds(
        double x,
        double y,
        double width,
        double height,
        double lineWidth)
      {
            if (lineWidth > 0.0)
            {
                  double half = lineWidth / 2.0;
                  this.currentState.GetBaseLayer().GetBounds(x - half, y - half, width + lineWidth, height + lineWidth, out x, out y, out width, out height);
            }
            else
                  this.currentState.GetBaseLayer().GetBounds(x, y, width, height, out x, out y, out width, out height);
            // The first drawn area creates the rectangle; later ones only expand it.
            if (this.clipRect == null)
                  this.clipRect = new Rectangle2(x, y, width, height);
            else
                  this.clipRect.ExpandToIncludeRect(x, y, width, height);
      }

      /// <summary>
      /// Reads the document's IsSuppressed flag, which also makes BuildPageDictionary reset a
      /// stream whose text is longer than 64 characters.
      /// </summary>
      public bool IsStrictMode()
      {
            return this.GetDocument().IsSuppressed();
      }

      public string ReadStringEntry(int index, string key)
      {
            return this.GetDocument().GetResourceName(index, key);
      }

      public void WriteEntry(int index, string key, string value)
      {
            this.GetDocument().SetResourceValue(index, key, value);
      }

      public void WriteEntry(int index, string key, int value)
      {
            this.GetDocument().SetResourceValue(index, key, value);
      }

      /// <summary>
      /// Delegates to AddStreamObject, so no lookup of an existing object happens here.
      /// </summary>
      public StreamObject FindObject(string type)
      {
            return this.GetDocument().AddStreamObject(type);
      }

      public IndirectObject FindFont(string type)
      {
            return this.GetDocument().CreateObject(type);
      }

      /// <summary>
      /// These Wrap helpers differ only in which resolver method they call; TryLoadPrimaryCache and
      /// TryLoadSecondaryCache use WrapFontResource for alpha states.
      /// </summary>
      protected SymbolReference WrapPdfObject(StreamObject stream)
      {
            return this.resourceMapper.ResolveArgument(stream);
      }

      protected SymbolReference WrapPdfObjectContent(StreamObject stream)
      {
            return this.resourceMapper.ResolveArgumentAlt(stream);
      }

      protected SymbolReference WrapFontResource(IndirectObject resource)
      {
            return this.resourceMapper.ResolveValue(resource);
      }

      protected SymbolReference WrapFontResourceBox(IndirectObject resource)
      {
            return this.resourceMapper.ResolveValueAlt(resource);
      }

      protected SymbolReference WrapImageResource(IndirectObject resource)
      {
            return this.resourceMapper.ResolveItem(resource);
      }

      protected SymbolReference WrapFormResource(IndirectObject resource)
      {
            return this.resourceMapper.ResolveItemAlt(resource);
      }

      protected SymbolReference WrapAnnotation(FontObject font)
      {
            return this.resourceMapper.ResolveElement(font);
      }

      protected Slot<FontObject> WrapAnnotationSet(FontObject font)
      {
            return this.resourceMapper.ResolveElementResult(font);
      }

      /// <summary>
      /// ApplyClip uses whatever Clone returns here until the next capture, even if the base layer
      /// changes later.
      /// </summary>
      public void CaptureActiveTransform()
      {
            this.activeTransform = this.currentState.GetBaseLayer().Clone();
      }

      /// <summary>
      /// Emits the builder's AddClosePath operator, then stacks a snapshot of currentState; the
      /// live object stays current and keeps receiving changes.
      /// </summary>
      public void PushState()
      {
            this.drawState.AddClosePath();
            this.stateStack.Push(new RenderOptions(this.currentState));
      }

      /// <summary>
      /// Emits AddFillOperator before restoring the snapshot. Stack.Pop throws
      /// InvalidOperationException when nothing was pushed.
      /// </summary>
      public void PopState()
      {
            this.drawState.AddFillOperator();
            this.currentState = this.stateStack.Pop();
      }

      public void SetIgnoreErrors(bool value)
      {
      }

      public void SetIgnoreWarnings(bool value)
      {
      }

      public bool ApplyTransform(ILayoutMetrics metrics)
      {
            return this.ApplyTransform(metrics.GetBounds());
      }

      /// <summary>
      /// Composes the current base layer with matrix. When the combination is not IsRotated, it
      /// returns false and emits nothing. Otherwise it appends matrix, stores the combination and,
      /// while an entries resource is active, folds matrix into the overlay. It never pushes, so
      /// the caller owns the saved state.
      /// </summary>
      public bool ApplyTransform(AffineMatrix3 matrix)
      {
            AffineMatrix3 combined = new AffineMatrix3(this.currentState.GetBaseLayer(), matrix);
            if (!combined.IsRotated())
                  return false;
            this.drawState.AppendRectangle(matrix);
            this.currentState.SetBaseLayer(combined);
            if (this.currentState.GetEntries().Value != null)
            {
                  // The first matrix after SetFontResource clears the overlay starts it from a
                  // clone; later matrices are composed onto it.
                  if (this.currentState.GetOverlay() == null)
                        this.currentState.SetOverlay(matrix.Clone());
                  else
                        this.currentState.SetOverlay(new AffineMatrix3(this.currentState.GetOverlay(), matrix));
            }
            return true;
      }

      public void BeginTransform(out bool pushed, ILayoutMetrics metrics)
      {
            this.BeginTransform(out pushed, metrics.GetBounds());
      }

      /// <summary>
      /// Same effect as ApplyTransform but pushes state first; pushed tells the caller whether it
      /// must call PopState.
      /// </summary>
      public void BeginTransform(out bool pushed, AffineMatrix3 matrix)
      {
            AffineMatrix3 combined = new AffineMatrix3(this.currentState.GetBaseLayer(), matrix);
            if (!combined.IsRotated())
            {
                  pushed = false;
            }
            else
            {
                  this.PushState();
                  pushed = true;
                  this.drawState.AppendRectangle(matrix);
                  this.currentState.SetBaseLayer(combined);
                  if (this.currentState.GetEntries().Value != null)
                  {
                        if (this.currentState.GetOverlay() == null)
                              this.currentState.SetOverlay(matrix.Clone());
                        else
                              this.currentState.SetOverlay(new AffineMatrix3(this.currentState.GetOverlay(), matrix));
                  }
            }
      }

      /// <summary>
      /// Lets handler decide whether to push, and the handler runs before the matrix is appended.
      /// If handler leaves pushed false, no transform is applied. In this file the handlers are the
      /// DeferredDrawer Run methods, which push only when pushed is still false.
      /// </summary>
      public void ApplyTransformWith(ref bool pushed, AffineMatrix3 matrix, ContentStateManager.StateChangeHandler handler)
      {
            AffineMatrix3 combined = new AffineMatrix3(this.currentState.GetBaseLayer(), matrix);
            if (!combined.IsRotated())
            {
                  pushed = false;
            }
            else
            {
                  handler(ref pushed);
                  if (!pushed)
                        return;
                  this.drawState.AppendRectangle(matrix);
                  this.currentState.SetBaseLayer(combined);
                  if (this.currentState.GetEntries().Value != null)
                  {
                        if (this.currentState.GetOverlay() == null)
                              this.currentState.SetOverlay(matrix.Clone());
                        else
                              this.currentState.SetOverlay(new AffineMatrix3(this.currentState.GetOverlay(), matrix));
                  }
            }
      }

      /// <summary>
      /// Compares by reference, so the same object set twice emits nothing. A new resource emits
      /// SetFillColor with its handle and clears the overlay, so ApplyTransform starts accumulating
      /// from scratch.
      /// </summary>
      public void SetFontResource(Slot<IndirectObject> resource)
      {
            if (object.ReferenceEquals(this.currentState.GetEntries().Value, resource.Value))
                  return;
            this.drawState.SetFillColor(resource.Handle);
            this.currentState.SetEntries(resource);
            this.currentState.SetOverlay(null);
      }

      /// <summary>
      /// Records the unit square (0, 0, 1, 1) mapped by the base layer as drawn area.
      /// </summary>
      protected void DrawAction(SymbolReference symbol)
      {
            this.drawState.SetStrokeColor(symbol);
            this.IncludeBounds(0.0, 0.0, 1.0, 1.0);
      }

      /// <summary>
      /// A null GetOutput adds no bounds, but the stroke-color operator is still emitted.
      /// </summary>
      public void ApplyPageBox(Slot<ContextPair2> box)
      {
            this.drawState.SetStrokeColor(box.Handle);
            this.IncludeBounds(box.Value.GetOutput());
      }

      /// <summary>
      /// When SelectFill fails, nothing is emitted. A push made by the alpha cache is reported
      /// through pushed and left for the caller to pop.
      /// </summary>
      public void DrawAnnotation(Color32 color, Slot<FontObject> font, double size, string text, Rectangle2 bounds, ref bool pushed)
      {
            if (!this.SelectFill(color, ref pushed))
                  return;
            this.drawState.SetDashPattern(font.Handle, size);
            this.drawState.AppendText(text);
            this.IncludeBounds(bounds);
      }

      /// <summary>
      /// resourcePushed covers only a push SelectFill made for a provider resource, and it is
      /// popped even on an early return. Alpha pushes stay with the caller's pushed flag.
      /// </summary>
      public void DrawAnnotation(IdentityBase identity, Slot<FontObject> font, double size, string text, Rectangle2 bounds, ref bool pushed)
      {
            bool resourcePushed = false;
            try
            {
                  if (!this.SelectFill(identity, ref pushed, ref resourcePushed, bounds))
                        return;
                  this.drawState.SetDashPattern(font.Handle, size);
                  this.drawState.AppendText(text);
                  this.IncludeBounds(bounds);
            }
            finally
            {
                  if (resourcePushed)
                        this.PopState();
            }
      }

      public void SetClipBounds(Rectangle2 rect)
      {
            this.drawState.AppendBox(rect);
            this.drawState.StrokeClosed();
      }

      /// <summary>
      /// An empty builder falls back to the operator table's Scratch rectangle and StrokeClosed; a
      /// non-empty one is copied and closed with FillClosed. Neither path updates the bounds.
      /// </summary>
      public void ApplyLayer(ViewCursor cursor)
      {
            PathBuilder builder = cursor.GetBuilder();
            if (builder.GetCount() <= 0)
                  this.SetClipBounds(this.drawState.Operators.Scratch);
            else
            {
                  this.drawState.Append2(builder);
                  this.drawState.FillClosed();
            }
      }

      /// <summary>
      /// Order matters: the fill is selected before the box is appended, so a failed selection
      /// leaves no stray path in the builder.
      /// </summary>
      public void ApplyClipRegion(Color32 color, Rectangle2 rect, ref bool pushed)
      {
            if (!this.SelectFill(color, ref pushed))
                  return;
            this.drawState.AppendBox(rect);
            this.IncludeBounds(rect);
            this.drawState.Save();
      }

      /// <summary>
      /// A ViewportBinding identity goes through ApplyViewport with DeferredThirdDrawer, which ends
      /// with StrokeClosed and leaves the caller's pushed untouched. Any other identity is drawn
      /// directly and ends with Save.
      /// </summary>
      public void ApplyClipRegion(IdentityBase identity, Rectangle2 rect, ref bool pushed)
      {
            ContentStateManager.DeferredThirdDrawer drawer = new ContentStateManager.DeferredThirdDrawer();
            drawer.owner = this;
            drawer.clipRect = rect;
            ViewportBinding viewport = identity as ViewportBinding;
            if (viewport != null)
            {
                  this.ApplyViewport(viewport, new ContentStateManager.StateChangeHandler(drawer.Run));
            }
            else
            {
                  bool resourcePushed = false;
                  try
                  {
                        if (!this.SelectFill(identity, ref pushed, ref resourcePushed, drawer.clipRect))
                              return;
                        this.drawState.AppendBox(drawer.clipRect);
                        this.IncludeBounds(drawer.clipRect);
                        this.drawState.Save();
                  }
                  finally
                  {
                        if (resourcePushed)
                              this.PopState();
                  }
            }
      }

      /// <summary>
      /// An empty builder returns before any state change. The viewport path closes with
      /// StrokeClosed through DeferredSecondDrawer, and the other path ends with Save.
      /// </summary>
      public void ApplyTextClip(IdentityBase identity, ViewCursor cursor, ref bool pushed)
      {
            ContentStateManager.DeferredSecondDrawer drawer = new ContentStateManager.DeferredSecondDrawer();
            drawer.owner = this;
            drawer.source = cursor;
            drawer.drawState = drawer.source.GetBuilder();
            if (drawer.drawState.GetCount() <= 0)
                  return;
            ViewportBinding viewport = identity as ViewportBinding;
            if (viewport != null)
            {
                  this.ApplyViewport(viewport, new ContentStateManager.StateChangeHandler(drawer.Run));
            }
            else
            {
                  bool resourcePushed = false;
                  try
                  {
                        if (!this.SelectFill(identity, ref pushed, ref resourcePushed, drawer.source.GetPath()))
                              return;
                        this.drawState.Append2(drawer.drawState);
                        this.IncludeBounds(drawer.source.GetPath());
                        this.drawState.Save();
                  }
                  finally
                  {
                        if (resourcePushed)
                              this.PopState();
                  }
            }
      }

      /// <summary>
      /// Same shape as ApplyTextClip, but the viewport path closes with FillClosed through
      /// DeferredFirstDrawer and the other path ends with Restore.
      /// </summary>
      public void ApplyTextRun(IdentityBase identity, ViewCursor cursor, ref bool pushed)
      {
            ContentStateManager.DeferredFirstDrawer drawer = new ContentStateManager.DeferredFirstDrawer();
            drawer.owner = this;
            drawer.source = cursor;
            drawer.drawState = drawer.source.GetBuilder();
            if (drawer.drawState.GetCount() <= 0)
                  return;
            ViewportBinding viewport = identity as ViewportBinding;
            if (viewport != null)
            {
                  this.ApplyViewport(viewport, new ContentStateManager.StateChangeHandler(drawer.Run));
            }
            else
            {
                  bool resourcePushed = false;
                  try
                  {
                        if (!this.SelectFill(identity, ref pushed, ref resourcePushed, drawer.source.GetPath()))
                              return;
                        this.drawState.Append2(drawer.drawState);
                        this.IncludeBounds(drawer.source.GetPath());
                        this.drawState.Restore();
                  }
                  finally
                  {
                        if (resourcePushed)
                              this.PopState();
                  }
            }
      }

      /// <summary>
      /// Uses one local pushed flag for all steps, so at most one state push happens per call and
      /// the finally block pops it once. The handler draws only when a transform is present, not
      /// IsClipped, and combines with the base layer to an IsRotated matrix.
      /// </summary>
      private void ApplyViewport(ViewportBinding viewport, ContentStateManager.StateChangeHandler handler)
      {
            bool pushed = false;
            AffineMatrix3 transform = viewport.GetTransform();
            try
            {
                  Slot<IndirectObject> resource = default(Slot<IndirectObject>);
                  if (viewport.GetCamera().GetSecond() != null)
                  {
                        bool applyImmediately;
                        // A null resource returns before any push, so nothing at all is emitted
                        // for this viewport.
                        resource = this.LoadResource(viewport, out applyImmediately);
                        if (resource.IsNull())
                              return;
                        this.PushState();
                        pushed = true;
                        // Emitting now and emptying resource keeps the handle from being emitted a
                        // second time after the transform.
                        if (applyImmediately)
                        {
                              this.drawState.SetFillColor(resource.Handle);
                              resource = Slot<IndirectObject>.Empty();
                        }
                  }
                  if (transform != null && !transform.IsClipped())
                  {
                        // Starts the handler with the current flag, so Run skips its own PushState
                        // when the resource already pushed.
                        bool transformPushed = pushed;
                        this.ApplyTransformWith(ref transformPushed, transform, handler);
                        // If the handler did not push, nothing more is emitted; the finally block
                        // still pops a resource push.
                        if (!transformPushed)
                              return;
                        pushed = true;
                  }
                  if (!resource.IsNull())
                        this.drawState.SetFillColor(resource.Handle);
                  this.drawState.SetStrokeColor(viewport.GetSurface());
            }
            finally
            {
                  if (pushed)
                        this.PopState();
            }
      }

      /// <summary>
      /// Bounds grow by half of GetMinimum on each side, the same width ApplyStrokeStyle uses when
      /// loading a resource.
      /// </summary>
      public void ApplyShading(AxisOptions options, Rectangle2 rect, ref bool pushed)
      {
            bool resourcePushed = false;
            try
            {
                  if (!this.ApplyStrokeStyle(options, ref pushed, ref resourcePushed, rect))
                        return;
                  this.drawState.AppendBox(rect);
                  this.IncludeBounds(rect, options.GetMinimum());
                  this.drawState.Clip();
            }
            finally
            {
                  if (resourcePushed)
                        this.PopState();
            }
      }

      /// <summary>
      /// An empty builder returns before ApplyStrokeStyle, so no state or operator changes for an
      /// empty path.
      /// </summary>
      public void ApplyShadingBounds(AxisOptions options, ViewCursor cursor, ref bool pushed)
      {
            PathBuilder builder = cursor.GetBuilder();
            if (builder.GetCount() <= 0)
                  return;
            bool resourcePushed = false;
            try
            {
                  if (!this.ApplyStrokeStyle(options, ref pushed, ref resourcePushed, cursor.GetPath()))
                        return;
                  this.drawState.Append2(builder);
                  this.IncludeBounds(cursor.GetPath(), options.GetMinimum());
                  this.drawState.Clip();
            }
            finally
            {
                  if (resourcePushed)
                        this.PopState();
            }
      }

      /// <summary>
      /// Identical to ApplyShadingBounds except that it ends with CloseSubpath instead of Clip.
      /// </summary>
      public void ApplyShadingClip(AxisOptions options, ViewCursor cursor, ref bool pushed)
      {
            PathBuilder builder = cursor.GetBuilder();
            if (builder.GetCount() <= 0)
                  return;
            bool resourcePushed = false;
            try
            {
                  if (!this.ApplyStrokeStyle(options, ref pushed, ref resourcePushed, cursor.GetPath()))
                        return;
                  this.drawState.Append2(builder);
                  this.IncludeBounds(cursor.GetPath(), options.GetMinimum());
                  this.drawState.CloseSubpath();
            }
            finally
            {
                  if (resourcePushed)
                        this.PopState();
            }
      }

      /// <summary>
      /// A cache hit reuses the stored symbol. A miss asks the document for the fill alpha state,
      /// and a null state or symbol returns false without caching, so a later call retries. On
      /// success it pushes once if the caller has not, then emits the symbol.
      /// </summary>
      public bool TryLoadPrimaryCache(byte alpha, ref bool pushed)
      {
            SymbolReference symbol;
            if (!this.fillAlphaCache[alpha].IsNull())
            {
                  symbol = this.fillAlphaCache[alpha].Handle;
            }
            else
            {
                  IndirectObject state = this.GetDocument().GetFillAlphaState(alpha);
                  if (state == null)
                        return false;
                  symbol = this.WrapFontResource(state);
                  if (symbol == null)
                        return false;
                  this.fillAlphaCache[alpha].Handle = symbol;
                  this.fillAlphaCache[alpha].Value = state;
            }
            if (!pushed)
            {
                  this.PushState();
                  pushed = true;
            }
            this.drawState.SetFillColor(symbol);
            return true;
      }

      /// <summary>
      /// Mirror of TryLoadPrimaryCache for stroke alpha states, using its own cache; it also emits
      /// through SetFillColor.
      /// </summary>
      public bool TryLoadSecondaryCache(byte alpha, ref bool pushed)
      {
            SymbolReference symbol;
            if (!this.strokeAlphaCache[alpha].IsNull())
            {
                  symbol = this.strokeAlphaCache[alpha].Handle;
            }
            else
            {
                  IndirectObject state = this.GetDocument().GetStrokeAlphaState(alpha);
                  if (state == null)
                        return false;
                  symbol = this.WrapFontResource(state);
                  if (symbol == null)
                        return false;
                  this.strokeAlphaCache[alpha].Handle = symbol;
                  this.strokeAlphaCache[alpha].Value = state;
            }
            if (!pushed)
            {
                  this.PushState();
                  pushed = true;
            }
            this.drawState.SetFillColor(symbol);
            return true;
      }

      /// <summary>
      /// Here the R channel, held in a variable named alpha, is compared with 255. A missing
      /// current color counts as 255. An equal value only re-emits the RGB. Moving to 255 while
      /// pushed pops the earlier alpha state, a value of 0 fails, and any other value loads that
      /// cache entry. For example, no current color and R = 0 returns false and draws nothing.
      /// </summary>
      private bool SelectFill(Color32 color, ref bool pushed)
      {
            BoundKey current = this.currentState.GetStartOffset() as BoundKey;
            if (current != null && current.GetInner() == color)
                  return true;
            byte alpha = color.R;
            int currentAlpha;
            if (current != null)
                  currentAlpha = current.GetInner().R;
            else
                  currentAlpha = byte.MaxValue;
            if (alpha == currentAlpha)
            {
                  this.drawState.SetFillRgb(color);
            }
            else
            {
                  if (pushed && color.R >= byte.MaxValue && current != null && current.GetInner().R < byte.MaxValue)
                  {
                        this.PopState();
                        pushed = false;
                  }
                  else if (color.R <= 0 || !this.TryLoadPrimaryCache(color.R, ref pushed))
                        return false;
                  // After an alpha change, the RGB operator is emitted only if G, B or A differ
                  // from the previous color, or if there was none.
                  if (current == null || color.G != current.GetInner().G || color.B != current.GetInner().B || color.A != current.GetInner().A)
                        this.drawState.SetFillRgb(color);
            }
            this.currentState.SetStartOffset(new BoundKey(color));
            return true;
      }

      /// <summary>
      /// Null bounds fail at once, and an identity equal to the current start offset succeeds with
      /// nothing emitted. A BoundKey follows the Color32 rules. A DoubleValue drops any alpha below
      /// 255 and sets the line width. A ProviderAdapter may load and push a resource. Any other
      /// type fails.
      /// </summary>
      private bool SelectFill(
        IdentityBase identity,
        ref bool pushed,
        ref bool resourcePushed,
        Rectangle2 bounds)
      {
            if (bounds == null)
                  return false;
            if (this.currentState.GetStartOffset().IsEqualTo(identity))
                  return true;
            BoundKey current = this.currentState.GetStartOffset() as BoundKey;
            BoundKey key = identity as BoundKey;
            if (key != null)
            {
                  byte alpha = key.GetInner().R;
                  int currentAlpha;
                  if (current != null)
                        currentAlpha = current.GetInner().R;
                  else
                        currentAlpha = byte.MaxValue;
                  if (alpha == currentAlpha)
                  {
                        this.drawState.SetFillRgb(key.GetInner());
                  }
                  else
                  {
                        if (pushed && key.GetInner().R >= byte.MaxValue && current != null && current.GetInner().R < byte.MaxValue)
                        {
                              this.PopState();
                              pushed = false;
                        }
                        else if (key.GetInner().R <= 0 || !this.TryLoadPrimaryCache(key.GetInner().R, ref pushed))
                              return false;
                        if (current == null || key.GetInner().G != current.GetInner().G || key.GetInner().B != current.GetInner().B || key.GetInner().A != current.GetInner().A)
                              this.drawState.SetFillRgb(key.GetInner());
                  }
            }
            else
            {
                  DoubleValue width = identity as DoubleValue;
                  if (width != null)
                  {
                        // A width or provider fill must not inherit a lowered alpha: a pushed
                        // alpha state is popped; otherwise the 255 entry is loaded, and failing to
                        // load it fails the selection.
                        if (current != null && current.GetInner().R < byte.MaxValue)
                        {
                              if (pushed)
                              {
                                    this.PopState();
                                    pushed = false;
                              }
                              else if (!this.TryLoadPrimaryCache(byte.MaxValue, ref pushed))
                                    return false;
                        }
                        this.drawState.SetLineWidth(width.GetMagnitude());
                  }
                  else
                  {
                        ProviderAdapter provider = identity as ProviderAdapter;
                        if (provider == null)
                              return false;
                        Slot<IndirectObject> resource;
                        resource = default(Slot<IndirectObject>);
                        if (provider.GetSecondValue().GetSecond() != null)
                        {
                              resource = this.LoadResource(provider, bounds);
                              if (resource.IsNull())
                                    return false;
                        }
                        if (current != null && current.GetInner().R < byte.MaxValue)
                        {
                              if (pushed)
                              {
                                    this.PopState();
                                    pushed = false;
                              }
                              else if (!this.TryLoadPrimaryCache(byte.MaxValue, ref pushed))
                                    return false;
                        }
                        // The resource push is tracked separately in resourcePushed so the calling
                        // method can pop it in its finally block.
                        if (!resource.IsNull())
                        {
                              this.PushState();
                              resourcePushed = true;
                              this.drawState.SetFillColor(resource.Handle);
                        }
                        // SetTextFill is used when the previous start offset was already a
                        // provider, and BeginFillText otherwise.
                        if (this.currentState.GetStartOffset() is ProviderAdapter)
                              this.drawState.SetTextFill(provider.GetFirstValue());
                        else
                              this.drawState.BeginFillText(provider.GetFirstValue());
                  }
            }
            // Recording the identity lets the next call with an equal identity return early.
            this.currentState.SetStartOffset(identity);
            return true;
      }

      /// <summary>
      /// Stroke counterpart of SelectFill: it uses EndOffset, the stroke alpha cache, SetStrokeRgb,
      /// SetMiterLimit for a DoubleValue, and SetTextStroke or BeginStrokeText for providers.
      /// </summary>
      private bool SelectStroke(
        IdentityBase identity,
        ref bool pushed,
        ref bool resourcePushed,
        Rectangle2 bounds)
      {
            if (bounds == null)
                  return false;
            if (this.currentState.GetEndOffset().IsEqualTo(identity))
                  return true;
            BoundKey current = this.currentState.GetEndOffset() as BoundKey;
            BoundKey key = identity as BoundKey;
            if (key != null)
            {
                  byte alpha = key.GetInner().R;
                  int currentAlpha;
                  if (current != null)
                        currentAlpha = current.GetInner().R;
                  else
                        currentAlpha = byte.MaxValue;
                  if (alpha == currentAlpha)
                  {
                        this.drawState.SetStrokeRgb(key.GetInner());
                  }
                  else
                  {
                        if (pushed && key.GetInner().R >= byte.MaxValue && current != null && current.GetInner().R < byte.MaxValue)
                        {
                              this.PopState();
                              pushed = false;
                        }
                        else if (key.GetInner().R <= 0 || !this.TryLoadSecondaryCache(key.GetInner().R, ref pushed))
                              return false;
                        if (current == null || key.GetInner().G != current.GetInner().G || key.GetInner().B != current.GetInner().B || key.GetInner().A != current.GetInner().A)
                              this.drawState.SetStrokeRgb(key.GetInner());
                  }
            }
            else
            {
                  DoubleValue limit = identity as DoubleValue;
                  if (limit != null)
                  {
                        if (current != null && current.GetInner().R < byte.MaxValue)
                        {
                              if (pushed)
                              {
                                    this.PopState();
                                    pushed = false;
                              }
                              else if (!this.TryLoadSecondaryCache(byte.MaxValue, ref pushed))
                                    return false;
                        }
                        this.drawState.SetMiterLimit(limit.GetMagnitude());
                  }
                  else
                  {
                        ProviderAdapter provider = identity as ProviderAdapter;
                        if (provider == null)
                              return false;
                        Slot<IndirectObject> resource;
                        resource = default(Slot<IndirectObject>);
                        if (provider.GetSecondValue().GetSecond() != null)
                        {
                              resource = this.LoadResource(provider, bounds);
                              if (resource.IsNull())
                                    return false;
                        }
                        if (current != null && current.GetInner().R < byte.MaxValue)
                        {
                              if (pushed)
                              {
                                    this.PopState();
                                    pushed = false;
                              }
                              else if (!this.TryLoadSecondaryCache(byte.MaxValue, ref pushed))
                                    return false;
                        }
                        if (!resource.IsNull())
                        {
                              this.PushState();
                              resourcePushed = true;
                              this.drawState.SetFillColor(resource.Handle);
                        }
                        if (this.currentState.GetEndOffset() is ProviderAdapter)
                              this.drawState.SetTextStroke(provider.GetFirstValue());
                        else
                              this.drawState.BeginStrokeText(provider.GetFirstValue());
                  }
            }
            this.currentState.SetEndOffset(identity);
            return true;
      }

      /// <summary>
      /// Widens bounds by half of GetMinimum before they reach LoadResource; for example, a minimum
      /// of 2 turns (0, 0, 10, 10) into (-1, -1, 12, 12). After selecting the stroke, it emits only
      /// the properties that differ from currentState.
      /// </summary>
      private bool ApplyStrokeStyle(AxisOptions options, ref bool pushed, ref bool resourcePushed, Rectangle2 bounds)
      {
            if (bounds != null && options.GetMinimum() > 0.0)
            {
                  double half = options.GetMinimum() / 2.0;
                  bounds = new Rectangle2(bounds.X - half, bounds.Y - half, bounds.Width + options.GetMinimum(), bounds.Height + options.GetMinimum());
            }
            if (!this.SelectStroke(options.GetScale(), ref pushed, ref resourcePushed, bounds))
                  return false;
            // Skips the operator when the new and recorded values differ but neither is positive.
            if (options.GetMinimum() != this.currentState.GetScale() && (options.GetMinimum() > 0.0 || this.currentState.GetScale() > 0.0))
            {
                  this.drawState.SetDashLength(options.GetMinimum());
                  this.currentState.SetScale(options.GetMinimum());
            }
            if (options.GetKind() != this.currentState.GetAlignment())
            {
                  this.drawState.SetLineJoin(options.GetKind());
                  this.currentState.SetAlignment(options.GetKind());
            }
            if (options.GetMode() != this.currentState.GetMode())
            {
                  this.drawState.SetLineCap(options.GetMode());
                  this.currentState.SetMode(options.GetMode());
            }
            // GetMaximum is written only for modes other than Round and Square.
            if (options.GetMode() != BlendMode.Round && options.GetMode() != BlendMode.Square && options.GetMaximum() != this.currentState.GetLimit())
            {
                  this.drawState.SetDashMinimum(options.GetMaximum());
                  this.currentState.SetLimit(options.GetMaximum());
            }
            // Exactly zero or a clearly nonzero scale returns true. A tiny nonzero value returns
            // false so callers skip the paint, though operators and pushes from this call stay and
            // resourcePushed is still popped by the caller.
            return this.currentState.GetScale() == 0.0 || !NumericHelper.IsNearZero(this.currentState.GetScale());
      }

      public StreamObject BuildPageDictionary()
      {
            return this.BuildPageDictionary(true);
      }

      /// <summary>
      /// Null is returned when the stream cannot be created, its content is not a dictionary or,
      /// with includeGroup, the expected nested dictionary is missing. In that last case the stream
      /// has already been created and written. Bounds are written as x, y, x + width, y + height:
      /// bounds (10, 20, 30, 40) give [10 20 40 60], and no bounds give four zeros.
      /// </summary>
      public StreamObject BuildPageDictionary(bool includeGroup)
      {
            PageResourceCache document = this.GetDocument();
            StreamObject stream = document.AddStreamObject(ManifestStrings.ResolveString(-42045748));
            if (stream == null)
                  return null;
            if (!(stream.Content is DictAtom dictionary))
                  return null;
            string content = this.drawState.ToString();
            stream.WriteText(content);
            // Under IsSuppressed, text longer than 64 characters is written and then reset on the
            // stream.
            if (document.IsSuppressed() && content.Length > 64)
                  stream.Reset();
            if (includeGroup)
            {
                  if (!(dictionary[ManifestStrings.ResolveString(-42045574)] is DictAtom group))
                        return null;
                  group[ManifestStrings.ResolveString(-42045578)] = new NameAtom(ManifestStrings.ResolveString(-42045617));
            }
            if (this.resourceMapper.CountEntries() > 0)
                  dictionary[ManifestStrings.ResolveString(-42045604)] = this.resourceMapper.GetAtom();
            ArrayAtom box = new ArrayAtom();
            Rectangle2 bounds = this.GetClipRect();
            if (bounds == null)
            {
                  box.Append(0);
                  box.Append(0);
                  box.Append(0);
                  box.Append(0);
            }
            else
            {
                  box.Append(bounds.X);
                  box.Append(bounds.Y);
                  box.Append(bounds.X + bounds.Width);
                  box.Append(bounds.Y + bounds.Height);
            }
            dictionary[ManifestStrings.ResolveString(-42045524)] = box;
            return stream;
      }

      public IndirectObject CreateFormObject()
      {
            StreamObject stream = this.BuildPageDictionary();
            return stream == null ? null : this.CreateFormObject(stream);
      }

      public IndirectObject CreateFormObject(StreamObject stream)
      {
            return this.CreateFormObject(stream, new NameAtom(ManifestStrings.ResolveString(-42045509)), null);
      }

      /// <summary>
      /// The optional matrix and the subtype are duplicated before being stored. The nested entry
      /// dictionary references the given stream, and MinPdfVersion is raised to at least 4 but
      /// never lowered.
      /// </summary>
      public IndirectObject CreateFormObject(StreamObject stream, Atom subtype, Atom matrix)
      {
            IndirectObject form = this.GetDocument().CreateObject(ManifestStrings.ResolveString(-42045560));
            if (form == null)
                  return null;
            if (!(form.Content is DictAtom dictionary))
                  return null;
            if (matrix != null)
                  dictionary[ManifestStrings.ResolveString(-42045463)] = matrix.Duplicate();
            DictAtom entry = new DictAtom();
            entry[ManifestStrings.ResolveString(-42045466)] = new NameAtom(ManifestStrings.ResolveString(-42045443));
            entry[ManifestStrings.ResolveString(-42045496)] = subtype.Duplicate();
            entry[ManifestStrings.ResolveString(-42045504)] = new ReferenceAtom2(stream);
            dictionary[ManifestStrings.ResolveString(-42045480)] = entry;
            if (form.MinPdfVersion < 4)
                  form.MinPdfVersion = 4;
            return form;
      }

      /// <summary>
      /// The handler must set pushed to true if it pushed state or found it already pushed;
      /// ApplyTransformWith skips the transform when the flag comes back false.
      /// </summary>
      internal delegate void StateChangeHandler(ref bool pushed);

      /// <summary>
      /// Captures the owner, the path builder and the cursor so ApplyViewport can draw the path
      /// inside its state. Run pushes only if nothing is pushed yet, copies the path, adds its
      /// bounds and closes with FillClosed.
      /// </summary>
      private sealed class DeferredFirstDrawer
      {
            public ContentStateManager owner;
            public PathBuilder drawState;
            public ViewCursor source;

            internal void Run(ref bool pushed)
            {
                  if (!pushed)
                  {
                        this.owner.PushState();
                        pushed = true;
                  }
                  this.owner.drawState.Append2(this.drawState);
                  this.owner.IncludeBounds(this.source.GetPath());
                  this.owner.drawState.FillClosed();
            }
      }

      /// <summary>
      /// Same as DeferredFirstDrawer but closes the copied path with StrokeClosed.
      /// </summary>
      private sealed class DeferredSecondDrawer
      {
            public ContentStateManager owner;
            public PathBuilder drawState;
            public ViewCursor source;

            internal void Run(ref bool pushed)
            {
                  if (!pushed)
                  {
                        this.owner.PushState();
                        pushed = true;
                  }
                  this.owner.drawState.Append2(this.drawState);
                  this.owner.IncludeBounds(this.source.GetPath());
                  this.owner.drawState.StrokeClosed();
            }
      }

      /// <summary>
      /// Draws a rectangle instead of a path: Run pushes if needed, appends the box, adds its
      /// bounds and closes with StrokeClosed.
      /// </summary>
      private sealed class DeferredThirdDrawer
      {
            public ContentStateManager owner;
            public Rectangle2 clipRect;

            internal void Run(ref bool pushed)
            {
                  if (!pushed)
                  {
                        this.owner.PushState();
                        pushed = true;
                  }
                  this.owner.drawState.AppendBox(this.clipRect);
                  this.owner.IncludeBounds(this.clipRect);
                  this.owner.drawState.StrokeClosed();
            }
      }
}
