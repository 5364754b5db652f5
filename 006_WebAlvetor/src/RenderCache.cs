/*
 * Draws a session built from a ScriptDocument into a document object, placing the session's region
 * inside a target box and writing the resulting drawing text into a new or existing stream.
 * AdvanceTo steps the session forward to a frame before drawing. Render takes the scale mode and
 * anchor from the codec or the session and builds a placement matrix through ComputePlacement. It
 * draws through a ShapeRenderer while a nested RenderContext answers resource-name and image
 * requests, then merges resources, bounding boxes and page references. The codec and the options
 * value held here flow into that context so the image callbacks decode and encode with them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Atoms;

[StructLayout(LayoutKind.Auto)]
internal partial struct RenderCache<T0, T1> where T0 : struct, IRenderOptions where T1 : struct, IValueCodec<T0>
{
   /// <summary>
   /// Codec that supplies scale mode, anchor, frame bounds, brush and image encoding; it is copied
   /// into each RenderContext.
   /// </summary>
   private T1 _codec;

   private ScriptDocument _host;

   /// <summary>
   /// Built from the host in the constructor; it holds the frame counter, the region and the
   /// drawing target used by AdvanceTo and Render.
   /// </summary>
   private ReferenceResolvers _session;

   /// <summary>
   /// Options handed to the codec when decoding images. It starts as a new T0 instance and can be
   /// replaced through SetState.
   /// </summary>
   private T0 _state;

   public RenderCache(T1 codec, ScriptDocument host)
   {
      _codec = codec;
      _host = host;
      _session = new ReferenceResolvers(_host);
      _state = System.Activator.CreateInstance<T0>();
   }

   public ScriptDocument GetHost()
   {
      return _host;
   }

   public ReferenceResolvers GetSession()
   {
      return _session;
   }

   public T0 GetState()
   {
      return _state;
   }

   public void SetState(T0 state)
   {
      _state = state;
   }

   public Color32? GetExpiry()
   {
      return _session.GetTarget().GetProperties().GetRootLevel();
   }

   /// <summary>
   /// Moves the session forward until its frame count reaches frame and returns true. Frames below
   /// 1 or below the current count are refused with false and leave the session untouched. For a
   /// current count of 3 and frame 5 it steps twice; for frame 3 it steps no times but still resets
   /// the timestamp.
   /// </summary>
   public bool AdvanceTo(long frame)
   {
      if (frame < 1L || frame < _session.GetFrameCount())
      {
         return false;
      }
      // When the codec reports empty, the session timestamp becomes the current time plus the
      // codec's duration; otherwise the timestamp is set to null.
      _session.SetTimestamp(!_codec.IsEmpty() ? null : DateTime.Now + _codec.GetDuration());
      while (_session.GetFrameCount() < frame)
      {
         _session.Step();
      }
      return true;
   }

   /// <summary>
   /// Writes scale and offsets into matrix so that source maps into target with Y flipped (M22 is
   /// negative for a positive scale). A finite scale is applied to both axes. Negative infinity
   /// fits and positive infinity fills: the code keeps whichever axis ratio is smaller or larger in
   /// magnitude and pins that axis to the target's left or top edge.
   /// </summary>
   private static void ComputePlacement(AnchorFlags anchor, double scale, PathCursor target, Rectangle2 source, AffineMatrix3 matrix)
   {
      bool fixedX = false;
      bool fixedY = false;
      double scaleX = scale;
      double scaleY = -scale;
      // Example: target 200x100, source 100x100, Fit. Then scaleX = 2 and scaleY = -1. Because |2|
      // > |-1| and scale is not +infinity, the else branch pins Y, and scaleX becomes 1. The
      // result is a uniform scale of 1, with X left to the anchor.
      if (double.IsInfinity(scale))
      {
         scaleX = target.GetWidth() / source.Width;
         scaleY = -target.GetHeight() / source.Height;
         if (double.IsPositiveInfinity(scale) == Math.Abs(scaleX) > Math.Abs(scaleY))
         {
            matrix.OffsetX = target.GetLeft() - source.X * scaleX;
            // The other axis takes the same magnitude but keeps its own sign, so the Y flip
            // survives.
            scaleY = ((scaleX < 0.0 == scaleY < 0.0) ? scaleX : -scaleX);
            fixedX = true;
         }
         else
         {
            matrix.OffsetY = target.GetTop() - source.Y * scaleY;
            scaleX = ((scaleX < 0.0 == scaleY < 0.0) ? scaleY : -scaleY);
            fixedY = true;
         }
      }
      matrix.M11 = scaleX;
      matrix.M22 = scaleY;
      // Only an axis not pinned above is positioned by the anchor. Left aligns the source's left
      // edge, Right aligns its right edge, and any other value centres it horizontally.
      if (!fixedX)
      {
         switch (anchor & AnchorFlags.HorizontalMask)
         {
            case AnchorFlags.Left:
               matrix.OffsetX = target.GetLeft() - source.X * scaleX;
               break;
            case AnchorFlags.Right:
               matrix.OffsetX = target.GetRight() - (source.X + source.Width) * scaleX;
               break;
            default:
               matrix.OffsetX = target.GetLeft() + target.GetWidth() / 2.0 - (source.X + source.Width / 2.0) * scaleX;
               break;
         }
      }
      // A pinned Y already has its offset, so vertical anchoring is skipped.
      if (fixedY)
      {
         return;
      }
      switch (anchor & AnchorFlags.VerticalMask)
      {
         case AnchorFlags.Top:
            matrix.OffsetY = target.GetTop() - source.Y * scaleY;
            break;
         case AnchorFlags.Bottom:
            matrix.OffsetY = target.GetBottom() - (source.Y + source.Height) * scaleY;
            break;
         default:
            matrix.OffsetY = target.GetBottom() + target.GetHeight() / 2.0 - (source.Y + source.Height / 2.0) * scaleY;
            break;
      }
   }

   /// <summary>
   /// Returns the stream that received the drawing, or null on any failure; when the drawing
   /// produces no text it returns the stream argument, which may be null. A pageId of 0 adds a page
   /// and -1 uses the current page, adding one if there is none. Any other value of -1 or more
   /// names a page object; values below -1 use no page.
   /// </summary>
   public IndirectObject Render(Document2 document, ShapeRenderer renderer, Rectangle2 clipRect, Rectangle2 mediaRect, int pageId, ObjectKind2 kind, StreamObject stream, IndirectObject target, XRect2 bounds, AffineTransform transform, RenderFlags flags, ref MarginSet margins)
   {
      RenderContext context = new RenderContext();
      context.Owner = target;
      // A supplied target must carry a dictionary, because the resources and bounds are stored in
      // it.
      if (context.Owner != null && !(context.Owner.Content is DictAtom))
      {
         return null;
      }
      if (bounds == null)
      {
         return null;
      }
      // A session region with zero or negative width or height cannot be scaled into the box, so
      // nothing is drawn.
      Rectangle2 region = _session.GetRegion();
      if (!(region.Width > 0.0) || !(region.Height > 0.0))
      {
         return null;
      }
      PathCursor box = bounds.ToBuilder();
      AffineMatrix3 matrix = new AffineMatrix3();
      // The codec's own scale mode and anchor apply only when it reports them as valid or locked;
      // otherwise the session's styles are used.
      ScaleMode mode = _codec.IsValid() ? _codec.GetCategory() : _session.GetStrokeStyle();
      AnchorFlags anchor = _codec.IsLocked() ? _codec.GetKind() : _session.GetFillStyle();
      switch (mode)
      {
         case ScaleMode.Fit:
            ComputePlacement(anchor, double.NegativeInfinity, box, region, matrix);
            break;
         case ScaleMode.Fill:
            ComputePlacement(anchor, double.PositiveInfinity, box, region, matrix);
            break;
         // Stretch scales each axis on its own so the region fills the box exactly, with Y negated
         // to flip the axis.
         case ScaleMode.Stretch:
         {
            double scaleX = box.GetWidth() / region.Width;
            double scaleY = -box.GetHeight() / region.Height;
            matrix.M11 = scaleX;
            matrix.M22 = scaleY;
            matrix.OffsetX = box.GetLeft() - region.X * scaleX;
            matrix.OffsetY = box.GetTop() - region.Y * scaleY;
            break;
         }
         // Uses a fixed uniform scale of 0.05 with the usual anchoring. When margins are visible,
         // it then sets the offset from margins.Right and Bottom and scales by margins.Left and
         // Top.
         case ScaleMode.Custom:
            ComputePlacement(anchor, 0.05, box, region, matrix);
            if (margins.IsVisible)
            {
               matrix.SetOffset(margins.Right, margins.Bottom);
               matrix.Scale(margins.Left, margins.Top);
            }
            break;
         // Unrecognised modes stretch when the codec is valid and fit otherwise.
         default:
            if (!_codec.IsValid())
            {
               ComputePlacement(anchor, double.NegativeInfinity, box, region, matrix);
            }
            else
            {
               double scaleX = box.GetWidth() / region.Width;
               double scaleY = -box.GetHeight() / region.Height;
               matrix.M11 = scaleX;
               matrix.M22 = scaleY;
               matrix.OffsetX = box.GetLeft() - region.X * scaleX;
               matrix.OffsetY = box.GetTop() - region.Y * scaleY;
            }
            break;
      }
      // A near-zero scale on either axis leaves nothing visible and no usable inverse for the
      // frame mapping below, so the render returns null.
      if (NumericHelper.IsNearZeroSubnormal(matrix.M11) || NumericHelper.IsNearZeroSubnormal(matrix.M22))
      {
         return null;
      }
      // The state manager is reset and a state is pushed so the placement transforms apply only to
      // this drawing; PopState closes it after the draw.
      ContentStateManager state = renderer.GetStateManager();
      state.Reset();
      state.PushState();
      // The optional outer transform is read from its first six values as an affine matrix and
      // applied before the placement matrix. It applies only when it is not clipped and is
      // rotated, and a failed apply aborts the render.
      if (transform != null)
      {
         double[] values = transform.Values;
         AffineMatrix3 outer = new AffineMatrix3(values[0], values[1], values[2], values[3], values[4], values[5]);
         if (!outer.IsClipped() && outer.IsRotated() && !state.ApplyTransform(outer))
         {
            return null;
         }
      }
      if (!state.ApplyTransform(matrix))
      {
         return null;
      }
      state.CaptureActiveTransform();
      StreamObject created = null;
      PageRef page = null;
      // For a non-form kind, the page's own dictionary becomes the owner and any passed stream is
      // dropped. The drawing then goes into a new content stream that is later referenced from the
      // page.
      if (pageId >= -1)
      {
         if (pageId == 0)
         {
            pageId = document.AddPage();
         }
         else if (pageId == -1)
         {
            pageId = document.CurrentPage;
            if (pageId == 0)
            {
               document.CurrentPage = pageId = document.AddPage();
            }
         }
         // A page id that does not resolve to a PageRef aborts the render.
         page = document.IndirectObjectStore[pageId] as PageRef;
         if (page == null)
         {
            return null;
         }
         if (kind != ObjectKind2.FormXObject)
         {
            context.Owner = page;
            stream = null;
         }
      }
      // With no target and no page, a fresh object of the requested kind is created, added to the
      // store and used as owner; kind 0 means a content stream. A satisfied handle yields no
      // object and aborts the render.
      if (context.Owner == null)
      {
         NativeThingHandle handle = NativeThingHandle.FromKind(kind == 0 ? ObjectKind2.ContentStream : kind);
         created = handle.IsSatisfied() ? null : ObjectFactory.CreateObject(handle, null) as StreamObject;
         if (created == null)
         {
            return null;
         }
         stream = null;
         document.IndirectObjectStore.AddObject(created);
         context.Owner = created;
      }
      context.Dictionary = (DictAtom)context.Owner.Content;
      context.Resources = null;
      context.Codec = _codec;
      context.Options = _state;
      // Handlers left from an earlier draw are cleared before the brush and rectangles are set.
      renderer.ResetHandlers();
      renderer.SetBrush(_codec.GetOptionalBrush());
      double frameX, frameY, frameWidth, frameHeight;
      // A codec frame is mapped back through the inverse placement matrix into source space. When
      // margins are visible, it is first offset by margins.Right and Bottom and scaled by
      // margins.Left and Top. Its height is then negated to undo the Y flip, and the result serves
      // as both clip and media rectangle.
      if (_codec.TryGetBounds(out frameX, out frameY, out frameWidth, out frameHeight))
      {
         AffineMatrix3 inverse = matrix.Clone();
         inverse.Invert();
         Rectangle2 frame = new Rectangle2();
         if (!margins.IsVisible)
         {
            inverse.TransformPoint(frameX, frameY, out frame.X, out frame.Y);
            inverse.TransformVector(frameWidth, frameHeight, out frame.Width, out frame.Height);
         }
         else
         {
            inverse.TransformPoint(margins.Left * (frameX + margins.Right), margins.Top * (frameY + margins.Bottom), out frame.X, out frame.Y);
            inverse.TransformVector(margins.Left * frameWidth, margins.Top * frameHeight, out frame.Width, out frame.Height);
         }
         frame.Height = -frame.Height;
         renderer.SetClipRect(frame);
         renderer.SetMediaRect(frame);
      }
      else
      {
         // Without a codec frame, each caller rectangle is used only when both of its sides are
         // positive; otherwise clipping or media is cleared with null.
         if (clipRect == null || clipRect.Width <= 0.0 || clipRect.Height <= 0.0)
         {
            renderer.SetClipRect(null);
         }
         else
         {
            renderer.SetClipRect(clipRect);
         }
         if (mediaRect == null || mediaRect.Width <= 0.0 || mediaRect.Height <= 0.0)
         {
            renderer.SetMediaRect(null);
         }
         else
         {
            renderer.SetMediaRect(mediaRect);
         }
      }
      FunctionResolver resolver = state.GetResourceMapper();
      FunctionResolver.NameMatchHandler nameMatcher = new FunctionResolver.NameMatchHandler(context.HasEntry);
      FunctionResolver.ValueResolverHandler valueResolver = new FunctionResolver.ValueResolverHandler(context.FindKey);
      // The resolver and renderer callbacks are bound to this call's context and removed in
      // finally, so a failed draw does not leave them pointing at this context.
      try
      {
         resolver.SetNameMatcher(nameMatcher);
         resolver.SetValueResolver(valueResolver);
         renderer.SetPaintHandler(new ShapeRenderer.PaintHandler(context.HandleGetItem));
         renderer.SetChangeHandler(new ShapeRenderer.ChangeHandler(context.HandleSetItem));
         renderer.Draw(_session.GetTarget());
      }
      finally
      {
         renderer.ResetHandlers();
         resolver.SetNameMatcher(null);
         resolver.SetValueResolver(null);
      }
      state.PopState();
      // The popped draw state's text is the produced content. Empty text means nothing was drawn,
      // and the passed stream is returned unchanged.
      string text = state.GetDrawState().ToString();
      if (string.IsNullOrEmpty(text))
      {
         return stream;
      }
      // Names the resolver handed out during drawing are merged into the owner's resource
      // dictionary. They are stored as a new entry when the owner has none, and filled into the
      // existing dictionary otherwise.
      if (resolver.CountEntries() > 0)
      {
         if (context.Resources == null)
         {
            context.Resources = context.Owner.ResolveAtom(context.Dictionary[ManifestStrings.ResolveString(-42045604)]) as DictAtom;
         }
         if (context.Resources == null)
         {
            context.Dictionary[ManifestStrings.ResolveString(-42045604)] = resolver.GetAtom();
         }
         else
         {
            resolver.FillAtom(context.Owner, context.Resources);
         }
      }
      // The draw state's clip rectangle, which may be null; it bounds the output when FullBounds
      // is not set.
      Rectangle2 drawn = state.GetClipRect();
      // With no stream to append to, the object created earlier is reused or a new content stream
      // is made. Its bounds come from the box under FullBounds and from drawn otherwise.
      if (stream == null)
      {
         if (created == null)
         {
            NativeThingHandle handle = NativeThingHandle.FromKind(ObjectKind2.ContentStream);
            created = handle.IsSatisfied() ? null : ObjectFactory.CreateObject(handle, null) as StreamObject;
            if (created == null)
            {
               return null;
            }
            document.IndirectObjectStore.AddObject(created);
         }
         stream = created;
         if (flags.HasFlag(RenderFlags.FullBounds) || drawn != null)
         {
            // A GraphicLayer takes left, bottom, width and height, while a form dictionary gets a
            // four-number array of left, bottom, right and top.
            GraphicLayer layer = created as GraphicLayer;
            if (layer != null)
            {
               if (flags.HasFlag(RenderFlags.FullBounds))
               {
                  layer.SetBounds(box.GetLeft(), box.GetBottom(), box.GetWidth(), box.GetHeight());
               }
               else
               {
                  layer.SetBounds(drawn.X, drawn.Y, drawn.Width, drawn.Height);
               }
            }
            else if (kind == ObjectKind2.FormXObject)
            {
               DictAtom dict = created.Content as DictAtom;
               if (dict != null)
               {
                  ArrayAtom bbox = new ArrayAtom();
                  if (flags.HasFlag(RenderFlags.FullBounds))
                  {
                     bbox.Append(box.GetLeft());
                     bbox.Append(box.GetBottom());
                     bbox.Append(box.GetRight());
                     bbox.Append(box.GetTop());
                  }
                  else
                  {
                     bbox.Append(drawn.X);
                     bbox.Append(drawn.Y);
                     bbox.Append(drawn.X + drawn.Width);
                     bbox.Append(drawn.Y + drawn.Height);
                  }
                  dict[ManifestStrings.ResolveString(-42045524)] = bbox;
               }
            }
         }
         created.WriteText(text);
      }
      else
      {
         // When appending to an existing stream, the text is joined directly if the old text ends
         // in a line break; otherwise a CR LF pair separates them. Example: existing "q" and text
         // "Q" build the 4-char array q, CR, LF, Q.
         string existing = stream.GetText();
         if (string.IsNullOrEmpty(existing))
         {
            stream.WriteText(text);
         }
         else
         {
            char last = existing[existing.Length - 1];
            if (last == '\n' || last == '\r')
            {
               stream.WriteText(existing + text);
            }
            else
            {
               char[] array = new char[existing.Length + 2 + text.Length];
               existing.CopyTo(0, array, 0, existing.Length);
               array[existing.Length] = '\r';
               array[existing.Length + 1] = '\n';
               text.CopyTo(0, array, existing.Length + 2, text.Length);
               stream.WriteText(new string(array));
            }
         }
         // For a form stream, the bounds entry is replaced by the box under FullBounds. Otherwise
         // drawn, which is non-null here because FullBounds is off, is widened to include the old
         // four-number bounds. A missing number reads as double.MaxValue and skips that merge.
         if (flags.HasFlag(RenderFlags.FullBounds) || drawn != null)
         {
            if (stream.Handle.GetObjectType().Value == ObjectKind2.FormXObject)
            {
               DictAtom dict = stream.Content as DictAtom;
               if (dict != null)
               {
                  ArrayAtom bbox;
                  if (flags.HasFlag(RenderFlags.FullBounds))
                  {
                     bbox = new ArrayAtom();
                     bbox.Append(box.GetLeft());
                     bbox.Append(box.GetBottom());
                     bbox.Append(box.GetRight());
                     bbox.Append(box.GetTop());
                  }
                  else
                  {
                     bbox = stream.ResolveAtom(dict[ManifestStrings.ResolveString(-42045524)]) as ArrayAtom;
                     if (bbox != null)
                     {
                        double left = bbox.GetDouble(0, double.MaxValue);
                        double bottom = bbox.GetDouble(1, double.MaxValue);
                        double right = bbox.GetDouble(2, double.MaxValue);
                        double top = bbox.GetDouble(3, double.MaxValue);
                        if (left < double.MaxValue && bottom < double.MaxValue && right < double.MaxValue && top < double.MaxValue)
                        {
                           drawn = new Rectangle2(drawn);
                           drawn.ExpandToIncludeRect(left, bottom, right - left, top - bottom);
                        }
                     }
                     bbox = new ArrayAtom();
                     bbox.Append(drawn.X);
                     bbox.Append(drawn.Y);
                     bbox.Append(drawn.X + drawn.Width);
                     bbox.Append(drawn.Y + drawn.Height);
                  }
                  dict[ManifestStrings.ResolveString(-42045524)] = bbox;
               }
            }
         }
         GC.KeepAlive(stream);
      }
      // Unless SkipFinalize is set, a form stream is reset after writing.
      if (!flags.HasFlag(RenderFlags.SkipFinalize))
      {
         if (stream.Handle.GetObjectType().Value == ObjectKind2.FormXObject)
         {
            stream.Reset();
         }
         GC.KeepAlive(stream);
      }
      // The page needs a reference to the drawing. A plain stream is referenced directly. A form
      // is wrapped in a new content stream that invokes it by the name the resolver assigns in the
      // page's resources.
      if (page != null)
      {
         ReferenceAtom2 reference;
         if (stream.Handle.GetObjectType().Value != ObjectKind2.FormXObject)
         {
            reference = new ReferenceAtom2(stream);
         }
         else
         {
            NativeThingHandle handle = NativeThingHandle.FromKind(ObjectKind2.ContentStream);
            created = handle.IsSatisfied() ? null : ObjectFactory.CreateObject(handle, null) as StreamObject;
            if (created == null)
            {
               return null;
            }
            document.IndirectObjectStore.AddObject(created);
            // Resolver entries from the drawing are cleared and the context is retargeted to the
            // page, so only the form's name is added to the page's resources.
            resolver.ClearEntries();
            context.Owner = page;
            context.Dictionary = (DictAtom)context.Owner.Content;
            context.Resources = null;
            SymbolReference symbol;
            try
            {
               resolver.SetNameMatcher(nameMatcher);
               resolver.SetValueResolver(valueResolver);
               symbol = resolver.ResolveArgument(stream);
            }
            finally
            {
               resolver.SetNameMatcher(null);
               resolver.SetValueResolver(null);
            }
            if (context.Resources == null)
            {
               context.Dictionary[ManifestStrings.ResolveString(-42045604)] = resolver.GetAtom();
            }
            else
            {
               resolver.FillAtom(context.Owner, context.Resources);
            }
            created.WriteText(symbol.ToString() + ManifestStrings.ResolveString(-42216876));
            GraphicLayer layer = created as GraphicLayer;
            if (layer != null)
            {
               if (flags.HasFlag(RenderFlags.FullBounds))
               {
                  layer.SetBounds(box.GetLeft(), box.GetBottom(), box.GetWidth(), box.GetHeight());
               }
               else if (drawn != null)
               {
                  layer.SetBounds(drawn.X, drawn.Y, drawn.Width, drawn.Height);
               }
            }
            reference = new ReferenceAtom2(created);
         }
         GC.KeepAlive(stream);
         // A direct array in the page entry grows in place, and any other direct value is replaced
         // by a new one-element array. An indirect array is duplicated before the append, and a
         // non-array indirect value is wrapped together with the old entry, so the shared indirect
         // object itself is not changed.
         Atom entry = context.Dictionary[ManifestStrings.ResolveString(-42058550)];
         IndirectObject resolved = page.ResolveObject(entry);
         ArrayAtom list;
         if (resolved == null)
         {
            list = entry as ArrayAtom;
            if (list != null)
            {
               list.Append(reference);
            }
            else
            {
               list = new ArrayAtom();
               list.Append(reference);
               context.Dictionary.Add(ManifestStrings.ResolveString(-42058550), list);
            }
         }
         else
         {
            list = resolved.Content as ArrayAtom;
            if (list != null)
            {
               list = (ArrayAtom)list.Duplicate();
            }
            else
            {
               list = new ArrayAtom();
               list.Append(entry);
            }
            list.Append(reference);
            context.Dictionary[ManifestStrings.ResolveString(-42058550)] = list;
         }
      }
      // The state manager is reset after a completed render. The returned stream is the one
      // holding the drawing, not any wrapper created for the page.
      state.Reset();
      return stream;
   }

   /// <summary>
   /// Per-call state shared by the resolver and renderer callbacks: the object drawn into, its
   /// dictionary, its lazily resolved resource dictionary, and the codec and options used for
   /// images.
   /// </summary>
   private sealed class RenderContext
   {
      public DictAtom Resources;

      public IndirectObject Owner;

      public DictAtom Dictionary;

      public T1 Codec;

      public T0 Options;

      public RenderContext()
      {
      }

      /// <summary>
      /// Resolves and caches Resources on first use. Returns false when the owner has no resource
      /// dictionary, the category has no dictionary, or the name is absent.
      /// </summary>
      internal bool HasEntry(string category, string name)
      {
         if (Resources == null)
         {
            Resources = Owner.ResolveAtom(Dictionary[ManifestStrings.ResolveString(-42045604)]) as DictAtom;
            if (Resources == null)
            {
               return false;
            }
         }
         DictAtom entries = Owner.ResolveAtom(Resources[category]) as DictAtom;
         if (entries == null)
         {
            return false;
         }
         return entries.HasKey(name);
      }

      /// <summary>
      /// Returns the key in the category dictionary whose reference resolves to target, matched by
      /// identity or by equal object id and generation. Returns null when nothing matches or a
      /// dictionary is absent.
      /// </summary>
      internal string FindKey(string category, IndirectObject target)
      {
         if (Resources == null)
         {
            Resources = Owner.ResolveAtom(Dictionary[ManifestStrings.ResolveString(-42045604)]) as DictAtom;
            if (Resources == null)
            {
               return null;
            }
         }
         DictAtom entries = Owner.ResolveAtom(Resources[category]) as DictAtom;
         if (entries == null)
         {
            return null;
         }
         using (DictAtom.PairEnumerator pairs = entries.GetPairEnumerator())
         {
            while (pairs.MoveNext())
            {
               KeyValuePair<string, Atom> pair = pairs.Current;
               ReferenceAtom2 reference = pair.Value as ReferenceAtom2;
               if (reference != null)
               {
                  IndirectObject resolved = Owner.ResolveObject(reference);
                  if (ReferenceEquals(resolved, target) || resolved != null && resolved.ObjectId == target.ObjectId && resolved.Generation == target.Generation)
                  {
                     return pair.Key;
                  }
               }
            }
         }
         return null;
      }

      /// <summary>
      /// Image and mask requests decode options from the codec and stamp the requested width and
      /// height; any other mode keeps a new default T0. Enabled options answer with a SkipToken.
      /// Otherwise left, top and name are cleared and the codec's encoding becomes the result.
      /// </summary>
      internal void HandleGetItem(object sender, ShapeRenderer.BitmapRequestEventArgs args)
      {
         T0 options = System.Activator.CreateInstance<T0>();
         switch (args.GetMode())
         {
            case ShapeRenderer.PaintKind.Image:
               options = Codec.Decode(OperationSource.Image, Options);
               options.SetRight(args.Width);
               options.SetBottom(args.Height);
               break;
            case ShapeRenderer.PaintKind.Mask:
               options = Codec.Decode(OperationSource.ImageMask, Options);
               options.SetRight(args.Width);
               options.SetBottom(args.Height);
               break;
         }
         if (options.IsEnabled())
         {
            args.Result = default(SkipToken);
            return;
         }
         options.SetLeft(null);
         options.SetTop(null);
         options.SetName(null);
         args.Result = Codec.Encode(null, options);
      }

      /// <summary>
      /// A SkipToken from HandleGetItem means there is nothing to apply. Otherwise the codec
      /// receives the image, whether it is non-null, and the state.
      /// </summary>
      internal void HandleSetItem(object sender, ShapeRenderer.ImageReadyEventArgs args)
      {
         if (args.State is SkipToken)
         {
            return;
         }
         Codec.Apply(args.GetImage(), args.GetImage() != null, args.State);
      }
   }
}
