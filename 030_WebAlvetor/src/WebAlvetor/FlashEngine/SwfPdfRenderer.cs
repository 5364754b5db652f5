/*
 * Converts an SWF display list into PDF drawing operations on a SwfPdfGraphics. Render fills the
 * background, clips, then walks the list; DrawCharacter sends each placement to the shape, morph,
 * static text, edit text, sprite or button path. A placement with a clip depth is drawn in opaque
 * color into a child graphics, wrapped as a Clip, and recorded by depth range in _clipList; later
 * placements call SetClip, which turns the matching intersection into a clip ExtGState and saves
 * the graphics state at most once per list level. Fill and line styles become PDF colors: solid
 * RGB, cached shading functions and patterns, or images decoded from bitmap tags into pixmaps and
 * soft masks. AlphaBlender sends drawing to child graphics for blend modes and drop shadows, then
 * composites the result back as form XObjects. The shared fields _g, _useOpaqueColor,
 * _savedForClip, _clipList and _parentIntersect are saved and put back in finally blocks around
 * every nested draw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// The renderer keeps its drawing target and clip bookkeeping in instance fields, so each draw
	/// method stores the old values before it changes them and puts them back in its finally block,
	/// even when it leaves early.
	/// </summary>
	internal sealed class SwfPdfRenderer : SwfRenderer {
		/// <summary>
		/// Shared by this renderer, its SwfPdfGraphics (constructor) and every PdfGraphicsPath it
		/// creates, so the comparers and the opaque color are built once per renderer.
		/// </summary>
		internal sealed class Cache : PdfGraphicsCache {
			public readonly IComparer<SwfPdfObjectManager.ImageKey> ImageKeyApproximateComparer;
			public readonly IComparer<SwfPdfObjectManager.ClipKey> ClipKeyComparer;
			public readonly IComparer<SwfPdfObjectManager.PatternFunctionKey> PatternFunctionKeyApproximateComparer;
			public readonly IComparer<SwfPdfObjectManager.PatternKey> PatternKeyApproximateComparer;
			public readonly PdfColor OpaqueColor;

			public Cache() {
				ImageKeyApproximateComparer = SwfPdfObjectManager.ImageKey.NewApproximateComparer();
				ClipKeyComparer = SwfPdfObjectManager.ClipKey.NewComparer();
				PatternFunctionKeyApproximateComparer = SwfPdfObjectManager.PatternFunctionKey.NewApproximateComparer();
				PatternKeyApproximateComparer = SwfPdfObjectManager.PatternKey.NewApproximateComparer();
				// Used for every fill and pen while _useOpaqueColor is set, that is while drawing
				// clip shapes and some blend groups, where only which area is covered matters and
				// not the real color.
				OpaqueColor = new PdfGrayColor(1d);
			}
		} // Cache

		/// <summary>
		/// Tells a ProcessingObject handler whether the pixmap about to be produced is the color
		/// image or the soft mask that goes with it.
		/// </summary>
		public enum ProcessingSourceType {
			Image,
			ImageMask
		} // ProcessingSourceType

		public delegate void ProcessingObjectEventHandler(object sender, ProcessingObjectEventArgs e);
		public delegate void ProcessedObjectEventHandler(object sender, ProcessedObjectEventArgs e);
		/// <summary>
		/// Maps a fill style to a PDF color; a null result makes DrawShape skip that fill region
		/// and makes GetPen return no pen.
		/// </summary>
		private delegate PdfColor GetColorMethod(ISwfFillStyle style);

		/// <summary>
		/// A handler reads SourceType, Width and Height and may set Tag; OnProcessingImage returns
		/// that Tag, which is then passed back through ProcessedObjectEventArgs so a handler can
		/// pair the two events for one image.
		/// </summary>
		public sealed class ProcessingObjectEventArgs : EventArgs {
			private ProcessingSourceType _sourceType;
			public object Tag;
			public double Width;
			public double Height;

			public ProcessingObjectEventArgs(ProcessingSourceType sourceType) {
				_sourceType = sourceType;
			} // new

			public ProcessingSourceType SourceType {
				get { return _sourceType; }
			} // SourceType
		} // ProcessingObjectEventArgs

		public sealed class ProcessedObjectEventArgs : EventArgs {
			private PdfObject _obj;
			public object Tag;

			public ProcessedObjectEventArgs(PdfObject obj) {
				_obj = obj;
			} // new

			public PdfObject Object {
				get { return _obj; }
			} // Object
		} // ProcessedObjectEventArgs

		/// <summary>
		/// Current drawing target. Clip, blend and filter drawing swap in a child graphics from
		/// NewChild, and every draw method puts the previous one back in its finally block.
		/// </summary>
		private Cache _cache;
		private SwfPdfGraphics _g;
		private RectD _backgroundRegion;
		private RectD _clipRegion;

		/// <summary>
		/// When true, GetColor and GetPen return the cache's opaque color, so clip masks and Invert
		/// groups record coverage instead of color.
		/// </summary>
		private bool _useOpaqueColor;
		/// <summary>
		/// True while this list level holds a Save made by SetClip for a clip ExtGState; SetClip
		/// issues at most one such Save per level, and RenderList restores it at the end of the
		/// level.
		/// </summary>
		private bool _savedForClip;
		/// <summary>
		/// Stack of clip intersection lists from the enclosing sprites and buttons;
		/// GetIntersectionExtGState walks it downward when the current list has no ExtGState built
		/// yet, so nested clips are combined with outer ones.
		/// </summary>
		private List<List<SwfPdfObjectManager.ClipIntersection>> _parentIntersect;
		/// <summary>
		/// Sorted by depth; the list stored under key k holds the clips for depths from k up to the
		/// next key minus one. Example: one clip at depth 2 with clip depth 5 gives 2:[clip], 6:[],
		/// so depths 3 to 5 are clipped and 6 on are not.
		/// </summary>
		private KeyValueList<int, List<SwfPdfObjectManager.ClipIntersection>> _clipList;

		public SwfPdfRenderer(Doc doc) : this(doc, false) {}

		/// <summary>
		/// compressExternalContent is handed to the graphics; GetShading reads it back through
		/// CompressExternalContent to decide whether to compress the function streams it writes.
		/// </summary>
		public SwfPdfRenderer(Doc doc, bool compressExternalContent) {
			_cache = new Cache();
			_g = new SwfPdfGraphics(_cache, doc, compressExternalContent);
			_parentIntersect = new List<List<SwfPdfObjectManager.ClipIntersection>>();
		} // new

		public event ProcessingObjectEventHandler ProcessingObject;
		public event ProcessedObjectEventHandler ProcessedObject;

		public PdfGraphics Graphics {
			get { return _g; }
		} // Graphics

		public RectD BackgroundRegion {
			get { return _backgroundRegion; }
			set { _backgroundRegion = value; }
		} // BackgroundRegion

		public RectD ClipRegion {
			get { return _clipRegion; }
			set { _clipRegion = value; }
		} // ClipRegion

		/// <summary>
		/// Removes every handler of both image events at once, so later image decoding raises
		/// nothing.
		/// </summary>
		public void ClearObjectEvents() {
			ProcessingObject = null;
			ProcessedObject = null;
		} // ClearObjectEvents

		/// <summary>
		/// Sends all further output to another document through the graphics object; cached keys
		/// and objects held by that object are not touched here.
		/// </summary>
		public void SetDoc(Doc v) {
			_g.SetDoc(v);
		} // SetDoc

		/// <summary>
		/// Fills the background, applies the clip rectangle, draws the list, then narrows the
		/// external bounds to the clip rectangle. Nothing is filled when BackgroundRegion is null,
		/// or when the list has no background tag and no default color is set.
		/// </summary>
		public override void Render(SwfMovie movie, SwfDisplayList list) {
			if (_backgroundRegion != null) {
				if (list.BackgroundTag != null || _defaultBackgroundColor != null) {
					bool saved = false;
					try {
						// The list's own background tag wins over the default color; FillRectangle
						// reports through saved whether it saved state, and that save is restored
						// at once so the fill state does not leak into the list.
						_g.FillRectangle(list.BackgroundTag != null ? list.BackgroundTag.Color : _defaultBackgroundColor.Value, _backgroundRegion, ref saved);
					} finally { if (saved) { _g.Restore(); } }
				}
			}

			if (_clipRegion != null) {
				_g.ClipRectangle(_clipRegion);
			}

			RenderList(movie, list);

			if (_clipRegion != null) {
				// Runs after drawing so the recorded external bounds of the output never extend
				// past ClipRegion.
				_g.IntersectExternalBounds(_clipRegion);
			}
		} // Render

		/// <summary>
		/// Draws one display list level: the dynamic shapes first, then the list itself through the
		/// base class. Each level gets a fresh _clipList, so clip depths inside a sprite or button
		/// never affect the parent's depths; outer clips reach nested levels only through
		/// _parentIntersect.
		/// </summary>
		protected override void RenderList(SwfMovie movie, SwfDisplayList list) {
			List<List<SwfPath>> dynamicShapes;
			int i;
			GetColorMethod getColor = null;

			KeyValueList<int, List<SwfPdfObjectManager.ClipIntersection>> oldClipList = _clipList;
			bool oldSavedForClip = _savedForClip;
			try {
				_savedForClip = false;
				_clipList = new KeyValueList<int, List<SwfPdfObjectManager.ClipIntersection>>();
				dynamicShapes = list.DynamicShapes;
				if (dynamicShapes != null && dynamicShapes.Count > 0) {
					// The delegate reads _useOpaqueColor each time it is called, so it follows
					// later changes to that field; dynamic shapes get no color transform.
					if (getColor == null) { getColor = delegate(ISwfFillStyle style) { return (_useOpaqueColor ? _cache.OpaqueColor : GetColor(style, null)); }; }
					for (i = 0; i < dynamicShapes.Count; i++) {
						// Dynamic shapes are filled even-odd and, having no character id, take
						// DrawShape's uncached path.
						DrawShape(dynamicShapes[i], null, true, getColor);
					}
				}
				base.RenderList(movie, list);
			} finally {
				// Pops the clip ExtGState saved by SetClip at this level before the outer level's
				// flag and clip list come back, keeping Save and Restore balanced.
				if (_savedForClip) { _g.Restore(); }
				_savedForClip = oldSavedForClip;
				_clipList = oldClipList;
			}
		} // RenderList

		/// <summary>
		/// Records that clip for depths depth to clipDepth. A clip whose depth is above its clip
		/// depth is ignored. Example on empty _clipList, depth 2, clipDepth 5: key 6 is added with
		/// an empty copy, then key 2 with [clip].
		/// </summary>
		private void IntersectClip(int depth, ISwfMatrix matrix, SwfPdfObjectManager.Clip clip, int clipDepth) {
			if (depth > clipDepth) { return; }
			IList<List<SwfPdfObjectManager.ClipIntersection>> valueList;
			IList<int> keyList;
			int i;
			valueList = _clipList.Values;
			keyList = _clipList.Keys;
			// Key clipDepth + 1 marks where the clip stops; when absent it is inserted with a copy
			// of the list in force just below, so depths after the clip keep the clips that
			// already applied there.
			i = _clipList.BinarySearchForKey(clipDepth + 1);
			if (i < 0) {
				i = ~i;
				List<SwfPdfObjectManager.ClipIntersection> list;
				if (i <= 0) { list = new List<SwfPdfObjectManager.ClipIntersection>(); }
				else { List<SwfPdfObjectManager.ClipIntersection> previousList = valueList[i - 1]; list = new List<SwfPdfObjectManager.ClipIntersection>(previousList.Count); list.AddRange(previousList); }
				_clipList.Insert(i, clipDepth + 1, list);
			}
			// Adds the clip to every range that starts above depth and below the end key; when the
			// loop stops, i points to the range holding depth, or to 0.
			while (i > 0 && keyList[--i] > depth) {
				valueList[i].Add(new SwfPdfObjectManager.ClipIntersection(matrix, clip));
			}
			// No range covers depth yet, so a new one starting at depth is put first with only
			// this clip.
			if (i <= 0 && keyList[0] > depth) {
				List<SwfPdfObjectManager.ClipIntersection> newList = new List<SwfPdfObjectManager.ClipIntersection>(1); newList.Add(new SwfPdfObjectManager.ClipIntersection(matrix, clip)); _clipList.Insert(0, depth, newList);
				return;
			}
			valueList[i].Add(new SwfPdfObjectManager.ClipIntersection(matrix, clip));
			// Ranges below the one holding depth are dropped, since clips are only recorded for
			// depths from this one upward.
			_clipList.RemoveRange(0, i);
		} // IntersectClip

		/// <summary>
		/// Makes the clip for depth current. Returns true to draw (clipped, or unclipped with any
		/// clip save popped) and false when the intersection ExtGState cannot be built, in which
		/// case the caller skips the object.
		/// </summary>
		private bool SetClip(int depth) {
			List<SwfPdfObjectManager.ClipIntersection> intersect = GetIntersection(depth);
			if (intersect == null) {
				if (_savedForClip) {
					_g.Restore();
					_savedForClip = false;
				}
				return true;
			}
			PdfObject extGState = GetIntersectionExtGState(_parentIntersect.Count, intersect);
			if (extGState == null) {
				return false;
			}
			Resource<PdfObject> resource = _g.GetExtGState(extGState);
			if (resource.IsEmpty) {
				return false;
			}
			// When the current clip ExtGState is already the same object nothing is emitted;
			// otherwise the first change at this level saves state so RenderList can undo all clip
			// changes with one Restore.
			if (_g.GraphicsState.ClipExtGState.Value != resource.Value) {
				if (!_savedForClip) {
					_g.Save();
					_savedForClip = true;
				}
				_g.SetClipExtGState(resource);
			}
			return true;
		} // SetClip

		/// <summary>
		/// Builds the ExtGState for a clip list. It scans backward for the newest entry that
		/// already has one, stopping at null if a failed entry comes first; with none found it
		/// takes the enclosing level's result from _parentIntersect; the last Clip then combines
		/// that base with the entries after it.
		/// </summary>
		private PdfObject GetIntersectionExtGState(int parentCount, List<SwfPdfObjectManager.ClipIntersection> intersect) {
			PdfObject extGState = null;
			int i = intersect.Count;
			while (i > 0) {
				--i;
				if (intersect[i].Failed) { return null; }
				if (intersect[i].IntersectionExtGState != null) {
					extGState = intersect[i].IntersectionExtGState;
					++i;
					break;
				}
			}
			// A parent that cannot be built marks the last entry as failed, so later calls for
			// this list stop at the Failed check at once.
			if (extGState == null && parentCount > 0) {
				extGState = GetIntersectionExtGState(parentCount - 1, _parentIntersect[parentCount - 1]);
				if (extGState == null) {
					intersect[intersect.Count - 1].Failed = true;
					return null;
				}
			}
			// i equals Count when the newest entry already carries an ExtGState, so that one is
			// returned without building another.
			if (i >= intersect.Count) { return extGState; }
			SwfPdfObjectManager.ClipIntersection lastIntersect = intersect[intersect.Count - 1];
			return lastIntersect.Clip.NewIntersectionExtGState(extGState, intersect, i);
		} // GetIntersectionExtGState

		/// <summary>
		/// Returns the clip list for the range with the largest key not above depth, or null when
		/// no range starts at or below depth or the range is empty. Example with keys 2 and 6:
		/// depth 4 gives index 0, depth 7 gives the empty list and so null.
		/// </summary>
		private List<SwfPdfObjectManager.ClipIntersection> GetIntersection(int depth) {
			int index = _clipList.BinarySearchForKey(depth);
			if (index < 0) {
				index = ~index - 1;
				if (index < 0) {
					return null;
				}
			}
			List<SwfPdfObjectManager.ClipIntersection> intersect = _clipList.Values[index];
			if (index > 0) {
				// Ranges below the found one are removed, so a later query for a lower depth than
				// this one finds nothing.
				_clipList.RemoveRange(0, index);
			}
			if (intersect.Count > 0) {
				return intersect;
			}
			return null;
		} // GetIntersection

		/// <summary>
		/// Draws one placement: shapes here, other character types in their own methods. A
		/// placement whose depth is at most its clip depth is a clip: it is drawn in opaque color
		/// into a child graphics, kept as a Clip and recorded for later depths instead of being
		/// shown.
		/// </summary>
		protected override void DrawCharacter(SwfPlaceObjectBaseTag tag) {
			GetColorMethod getColor = null;
			if (tag.Character == null) { return; }
			SwfDefineShapeBaseTag shape = tag.Character as SwfDefineShapeBaseTag;
			if (shape == null) {
				switch (tag.Character.TagType) {
					case SwfTagType.DefineMorphShape:
					case SwfTagType.DefineMorphShape2:
						DrawMorphShape(tag);
						break;
					case SwfTagType.DefineText:
					case SwfTagType.DefineText2:
						DrawText(tag);
						break;
					case SwfTagType.SpriteNonTag:
					case SwfTagType.DefineSprite:
						DrawSprite(tag);
						break;
					case SwfTagType.ButtonNonTag:
					case SwfTagType.DefineButton:
					case SwfTagType.DefineButton2:
						DrawButton(tag);
						break;
					case SwfTagType.EditTextNonTag:
					case SwfTagType.DefineEditText:
						DrawEditText(tag);
						break;
				}
				return;
			}
			bool resetMatrix = false;
			SwfPdfGraphics oldG = _g;
			SwfPlaceObject3Tag tag3 = null;
			var alphaBlender = new AlphaBlender();
			bool oldDrawOpaque = _useOpaqueColor;
			SwfPdfObjectManager.ClipKey clipKey = new SwfPdfObjectManager.ClipKey();
			var tag2 = tag as SwfPlaceObject2BaseTag;
			// Example: depth 3 with clip depth 5 is a clip; depth 6 with clip depth 5 is drawn as
			// an ordinary shape.
			bool isClip = ((tag2 != null) && (tag2.PlacementFlags.HasClipDepth) && (!(tag2.Depth > tag2.ClipDepth)));
			try {
				_g.DebugMarkState(_savedForClip);

				if (!isClip) {
					// SetClip returning false means no clip state could be made for this depth, so
					// the shape is not drawn at all.
					if (!SetClip(tag.Depth)) { return; }
					if (tag.Matrix != null && !tag.Matrix.IsIdentity) {
						// Saves state and concatenates the placement matrix; when that fails,
						// resetMatrix stays false and the shape is skipped with nothing to
						// restore.
						_g.TrySaveAndConcatenateMatrix(out resetMatrix, tag.Matrix);
						if (!resetMatrix) { return; }
					}
				}
				else {
					// When AddClipKey does not report a new key, a Clip kept earlier for this
					// shape is reused and only its depth range is recorded, so the shape is not
					// drawn again.
					if (!_g.AddClipKey(shape, 0, out clipKey)) {
						SwfPdfObjectManager.Clip clip = _g.GetClip(clipKey);
						if (clip != null) {
							IntersectClip(tag2.Depth, tag.Matrix, clip, tag2.ClipDepth);
							return;
						}
					}
					// The clip shape goes into a child graphics, which becomes the content of the
					// Clip built after drawing.
					_g = _g.NewChild();
					_useOpaqueColor = true;
				}
				tag3 = tag as SwfPlaceObject3Tag;
				// Begin may swap _g for a child; a true result (the Invert mode) makes the shape
				// draw in opaque color.
				if (tag3 != null && alphaBlender.Begin(ref _g, tag3.BlendMode, tag3.Filters, _useOpaqueColor)) { _useOpaqueColor = true; }

				{
					ushort cid = shape.CharacterId;
					ushort rat = 0;
					List<SwfPath> pl = shape.Paths;
					ISwfColorTransform ct = (ISwfColorTransform)tag.ColorTransform;
					bool fa = true;
					var fb = new FigureBuilder();
					KeyValueList<SwfMovie, SortedDictionary<ushort, List<DrawItem>>> dcl = _drawCacheList;
					if (getColor == null) { getColor = delegate(ISwfFillStyle style) { return GetColor(style, tag.ColorTransform); }; }

					// Shapes go through the per-movie cache by character id and are filled
					// even-odd; the delegate applies the placement's color transform.
					DrawShape<SwfPath, SwfFillStyle, SwfLineStyle, SwfPath.Edge, Point, Point>(cid,
						rat,
						pl,
						ct,
						fa,
						fb,
						dcl,
						ref _drawCache,
						getColor);
				}

				if (!isClip) { return; }
				// The child graphics that now holds the drawn clip shape becomes the Clip; it is
				// registered under clipKey on the graphics that was current before, so a later
				// placement of the same shape finds it.
				SwfPdfObjectManager.Clip newClip = new SwfPdfObjectManager.Clip(_g);
				oldG.AddClip(clipKey, newClip);
				IntersectClip(tag2.Depth, tag.Matrix, newClip, tag2.ClipDepth);
			} finally {
				// The blender ends first, while _g still points at its child, then the matrix save
				// is restored and the old graphics and opaque flag come back.
				if (tag3 != null) { alphaBlender.End(ref _g, tag3.BlendMode, tag3.Filters, (_useOpaqueColor ? _cache.OpaqueColor : null), resetMatrix); }
				if (resetMatrix) { _g.Restore(); }
				_useOpaqueColor = oldDrawOpaque;
				_g = oldG;
				_g.DebugCheckState(_savedForClip);
			}
		} // DrawCharacter

		/// <summary>
		/// Hidden sprites and sprites marked as masks draw nothing; all others are drawn as
		/// containers.
		/// </summary>
		private void DrawSprite(SwfPlaceObjectBaseTag tag) {
			SwfDisplayList.SpriteTag spriteTag = tag.Character as SwfDisplayList.SpriteTag;
			if (spriteTag == null || !spriteTag.Sprite.Property_Visible || spriteTag.Sprite.IsMask) { return; }
			DrawDisplayContainerObject(tag, spriteTag);
		} // DrawSprite

		/// <summary>
		/// Hidden buttons draw nothing.
		/// </summary>
		private void DrawButton(SwfPlaceObjectBaseTag tag) {
			SwfDisplayList.ButtonTag buttonTag = tag.Character as SwfDisplayList.ButtonTag;
			if (buttonTag == null || !buttonTag.Button.Property_Visible) { return; }
			DrawDisplayContainerObject(tag, buttonTag);
		} // DrawButton

		/// <summary>
		/// Draws a sprite or button's own display list under this placement's matrix, color
		/// transform and clip. The clip for this depth is pushed onto _parentIntersect so clips
		/// inside the container build on it; a clip container instead draws into a child graphics
		/// with an empty parent stack.
		/// </summary>
		private void DrawDisplayContainerObject(SwfPlaceObjectBaseTag tag, SwfDisplayList.DisplayContainerObjectTag containerTag) {
			ISwfColorTransform oldColorTransform = _colorTransform;
			SwfPdfGraphics oldG = _g;
			SwfPlaceObject3Tag tag3 = null;
			var alphaBlender = new AlphaBlender();
			bool oldDrawOpaque = _useOpaqueColor;
			bool reset = false;
			bool subtracted = false;
			List<List<SwfPdfObjectManager.ClipIntersection>> oldParentIntersect = _parentIntersect;
			var tag2 = tag as SwfPlaceObject2BaseTag;
			bool isClip = ((tag2 != null) && (tag2.PlacementFlags.HasClipDepth) && (!(tag2.Depth > tag2.ClipDepth)));
			try {
				_g.DebugMarkState(_savedForClip);

				if (!isClip) {
					if (!SetClip(tag.Depth)) { return; }
					if (tag.Matrix != null && !tag.Matrix.IsIdentity) {
						_g.TrySaveAndConcatenateMatrix(out reset, tag.Matrix);
						if (!reset) { return; }
					}
					// Color transforms nest: the placement's transform is combined with the one
					// already in force and stays in force for the whole nested list.
					if (tag.ColorTransform != null) {
						if (_colorTransform == null) { _colorTransform = tag.ColorTransform; }
						else { _colorTransform = ColorTransformD.Combine(_colorTransform, tag.ColorTransform); }
					}
					// The same intersection SetClip just applied is pushed as a parent, because
					// the nested RenderList starts with its own empty _clipList.
					List<SwfPdfObjectManager.ClipIntersection> intersect = GetIntersection(tag.Depth);
					if (intersect != null) {
						_parentIntersect.Add(intersect);
						subtracted = true;
					}
				}
				else {
					// Inside a clip container, outer clips do not apply, so the parent stack
					// starts empty and everything is drawn in opaque color.
					_g = _g.NewChild();
					_useOpaqueColor = true;
					_parentIntersect = new List<List<SwfPdfObjectManager.ClipIntersection>>();
				}
				tag3 = tag as SwfPlaceObject3Tag;
				if (tag3 != null && alphaBlender.Begin(ref _g, tag3.BlendMode, tag3.Filters, _useOpaqueColor)) { _useOpaqueColor = true; }
			
				RenderList(containerTag.Container);

				if (!isClip) { return; }
				SwfPdfObjectManager.Clip newClip = new SwfPdfObjectManager.Clip(_g);
				IntersectClip(tag2.Depth, tag.Matrix, newClip, tag2.ClipDepth);
			} finally {
				if (tag3 != null) { alphaBlender.End(ref _g, tag3.BlendMode, tag3.Filters, (_useOpaqueColor ? _cache.OpaqueColor : null), reset); }
				// Pops only what this call pushed, before putting back the list reference that was
				// current on entry.
				if (subtracted) { _parentIntersect.RemoveAt(_parentIntersect.Count - 1); }
				_parentIntersect = oldParentIntersect;
				if (reset) { _g.Restore(); }
				_useOpaqueColor = oldDrawOpaque;
				_g = oldG;
				_colorTransform = oldColorTransform;
				_g.DebugCheckState(_savedForClip);
			}
		} // DrawDisplayContainerObject

		/// <summary>
		/// Draws an edit text field: background, border and laid-out text. The field bounds,
		/// margins and font height are brought into the space where the text is drawn, the text is
		/// laid out with the graphics' font, and overflow or an invalid matrix means nothing is
		/// drawn.
		/// </summary>
		private void DrawEditText(SwfPlaceObjectBaseTag tag) {
			SwfDisplayList.EditTextTag editTextTag = tag.Character as SwfDisplayList.EditTextTag;
			if (editTextTag == null) { return; }
			var editText = editTextTag.EditText;
			if (!editText.Property_Visible) { return; }
			string text = editText.Text;
			// A field with no text, no border and no background has nothing to show.
			if ((String.IsNullOrEmpty(text)) && (!editText.HasBorder) && (!editText.HasBackground)) { return; }
			bool isAutoSized = (editText.AutoSize != SwfAutoSize.None);
			RectD eb = editText.Bounds;
			double x = eb.X;
			double y = eb.Y;
			double w = eb.Width;
			double h = eb.Height;
			// Left and right margin (xm) and top margin (ym); the layout width is w - 2 * xm.
			double xm = 40d;
			double ym = 40d;
			bool resetMatrix = false;
			SwfPdfGraphics oldG = _g;
			SwfPlaceObject3Tag tag3 = null;
			var alphaBlender = new AlphaBlender();
			bool oldDrawOpaque = _useOpaqueColor;
			bool marked = false;
			MatrixD mtx = null;
			MatrixD bmtx = null;
			var tag2 = tag as SwfPlaceObject2BaseTag;
			bool isClip = ((tag2 != null) && (tag2.PlacementFlags.HasClipDepth) && (!(tag2.Depth > tag2.ClipDepth)));
			try {
				_g.DebugMarkState(_savedForClip);

				if (!isClip) {
					if (!SetClip(tag.Depth)) { return; }
					if (editText.UseOutlines) {
						// Too-small fields are skipped unless they size themselves. Example: w =
						// 70 is not above 2 * 40 = 80, so nothing is drawn.
						if (!isAutoSized && (w <= 2d * xm || h <= ym)) {
							return;
						}
						// With outline fonts only the placement matrix is kept; it is offset and
						// flipped later before being concatenated.
						if (tag.Matrix != null && !tag.Matrix.IsIdentity) {
							mtx = tag.Matrix as MatrixD;
							if (mtx != null) { mtx = mtx.Clone(); }
							else { mtx = tag.Matrix.ToMatrixD(); }
						}
					}
					else {
						// Device-font fields: mtx becomes the current matrix taken relative to the
						// inverse of the external matrix, and bmtx adds the placement matrix; a
						// matrix that cannot be inverted means the field is not drawn.
						MatrixD xm2 = _g.ExternalMatrix;
						if (xm2 != null) {
							if (xm2.IsIdentity) { xm2 = null; }
							else {
								if (!xm2.IsInvertible) { return; }
								xm2 = xm2.Clone();
								xm2.Invert();
							}
						}
						mtx = _g.GraphicsState.Matrix;
						if (mtx.IsIdentity) { mtx = xm2; }
						else if (xm2 != null) { mtx = new MatrixD(xm2, mtx); }
						else { mtx = mtx.Clone(); }
						bmtx = mtx;
						if (tag.Matrix != null && !tag.Matrix.IsIdentity) {
							if (mtx != null) { bmtx = new MatrixD(mtx, tag.Matrix); }
							else {
								bmtx = tag.Matrix as MatrixD;
								if (bmtx == null) { bmtx = tag.Matrix.ToMatrixD(); }
							}
						}
						if (bmtx != null) {
							if (!bmtx.IsInvertible) { return; }
							// The field origin is moved by mtx, then by the placement's
							// translation.
							if (mtx != null) { mtx.TransformPoint(x, y, out x, out y); }
							if (tag.Matrix != null) {
								// When rotation or skew dominates scale, the translation axes are
								// swapped and the signs follow the rotate terms. Example: ScaleX
								// 0, RotateSkew0 1, RotateSkew1 -1 gives x += TranslateY and y -=
								// TranslateX.
								if (Math.Max(Math.Abs(tag.Matrix.RotateSkew0), Math.Abs(tag.Matrix.RotateSkew1)) > Math.Max(Math.Abs(tag.Matrix.ScaleX), Math.Abs(tag.Matrix.ScaleY))) {
									if (tag.Matrix.RotateSkew0 < 0d) { x -= tag.Matrix.TranslateY; } else { x += tag.Matrix.TranslateY; }
									if (tag.Matrix.RotateSkew1 < 0d) { y -= tag.Matrix.TranslateX; } else { y += tag.Matrix.TranslateX; }
								}
								else {
									if (tag.Matrix.ScaleX < 0d) { x -= tag.Matrix.TranslateX; } else { x += tag.Matrix.TranslateX; }
									if (tag.Matrix.ScaleY < 0d) { y -= tag.Matrix.TranslateY; } else { y += tag.Matrix.TranslateY; }
								}
							}
							double trash1, trash2;
							// Width, height and both margins are replaced by the size of their
							// bounds under bmtx; only the width and height outputs are kept.
							bmtx.GetRectBounds(0d, 0d, w, h, out trash1, out trash2, out w, out h);
							bmtx.GetRectBounds(0d, 0d, xm, ym, out trash1, out trash2, out xm, out ym);
						}
						if (!isAutoSized && (w <= 2d * xm || h <= ym)) {
							return;
						}
					}
				}
				else {
					if (!isAutoSized && (w <= 2d * xm || h <= ym)) {
						return;
					}
					_g = _g.NewChild();
					_useOpaqueColor = true;
				}

				SwfData.TextFormat fmt = editText.Format;
				double fhz = 0d;
				Resource<PdfFont> fontResource = default(Resource<PdfFont>);
				LayoutRect textBounds = null;
				string clippedText = null;
				if (!String.IsNullOrEmpty(text)) {
					string fName = fmt.FontName;
					bool bld = fmt.Bold ?? false;
					bool ital = fmt.Italic ?? false;
					// A missing or non-positive font height falls back to 240.
					if (!fmt.FontHeight.HasValue) { fhz = 240d; }
					else {
						fhz = fmt.FontHeight.Value;
						if (fhz <= 0d) { fhz = 240d; }
					}

					if (editText.InHtml) {
						editText.GetHtmlFont(ref fName, ref fhz, ref bld, ref ital);
					}
					// With bmtx set, the font height becomes the vertical part of the transformed
					// height vector, matching the scaled field size.
					if (bmtx != null) {
						double xfhz, yhz;
						bmtx.TransformVector(fhz, fhz, out xfhz, out yhz);
						fhz = yhz;
					}

					// A height that is zero relative to one gets no font, which leaves
					// fontResource empty and draws no text.
					if (!StaticMath.DoubleIsZeroRelativeToOne(fhz)) {
						// 255 is passed when the field has no font tag to read a language code
						// from.
						byte language = 255;
						if (editText.Font != null) {
							language = editText.Font.LanguageCode;
						}
						fontResource = _g.GetFont(fName, language, ref bld, ref ital);
					}

					if (!fontResource.IsEmpty) {
					
						double leading = 0;
						TextSettings sett = new TextSettings();
						sett.SetFontSize(fhz);
						if (bld) { sett.SetBold(true); }
						if (ital) { sett.SetItalic(true); }
						if (fmt.Underline.HasValue) { sett.SetUnderline(fmt.Underline.Value); }
						if (fmt.LeftMargin.HasValue) { sett.SetLeftMargin(fmt.LeftMargin.Value); }
						if (fmt.Indent.HasValue) { sett.SetIndent(fmt.Indent.Value); }
						if (fmt.LetterSpacing.HasValue) { sett.SetCharSpacing(fmt.LetterSpacing.Value); }
						if (fmt.Leading.HasValue) { sett.SetLeading(leading = fmt.Leading.Value); }
						double fontInfo;
						// When the font reports a MaxY value, its rounded value overrides the top
						// used for layout.
						if (_g.GetFontInfoDouble(fontResource.Value, "MaxY", out fontInfo)) {
							sett.SetTopOverride(Convert.ToInt32(fontInfo));
						}
						
						// xpos is the horizontal alignment fraction passed to LayoutText: 0 left,
						// 0.5 center, 1 right; justify keeps 0 and adds word spacing unless the
						// field sizes itself without wrapping.
						SwfStringAlignment? al = editText.EffectiveAlignment;
						double xpos;
						if (al == null) { xpos = 0d; }
						else {
							switch (editText.EffectiveAlignment.Value) {
								case SwfStringAlignment.Right: xpos = 1d; break;
								case SwfStringAlignment.Center: xpos = 0.5d; break;
								case SwfStringAlignment.Justify: xpos = 0d; if (isAutoSized && !editText.WordWrap) { break; } sett.SetWordSpacing(1d); break;
								default: xpos = 0d; break;
							}
						}

						Box box = new Box();
						// Outside HTML, a leading in (0, 40] puts the first line at -ym; otherwise
						// the top is leading - ym. Example: leading 20 gives -40, leading 60 gives
						// 20.
						box.SetTop(!editText.InHtml && leading > 0d && leading <= 40d ? -ym : leading - ym);
						LayoutRect layout = new LayoutRect();
						textBounds = new LayoutRect();
						double width;
						double height;
						string overflowText;
						if (!isAutoSized) {
							width = w;
							height = h;
						}
						else {
							// Self-sizing fields get a layout area of 1024 font heights so text
							// does not overflow. Example: fhz 240 gives 245760; without word wrap
							// the width grows the same way.
							width = editText.WordWrap ? w : Math.Max(w, 1024d * fhz);
							height = Math.Max(h, 1024d * fhz);
						}
						// Fixed fields, wrapping fields, and left-aligned text in a left-sizing
						// field are laid out once from the left margin.
						if (!isAutoSized || editText.WordWrap || (xpos == 0d && editText.AutoSize == SwfAutoSize.Left)) {
							box.SetLeft(xm);
							layout.SetRect(xm, -height, width - 2d * xm, height + leading);
							clippedText = fontResource.Value.LayoutText(text, box, layout, sett, (fmt.RightMargin ?? 0d), xpos, 0d, textBounds, out overflowText);
						}
						else if (editText.AutoSize == SwfAutoSize.Right) {
							// Right-sizing: first laid out in the wide area ending at w, then the
							// width is cut to the measured text plus both margins and laid out
							// again, so the right edge stays at w; right-aligned text already sits
							// there and is not laid out again.
							box.SetLeft(w - width + xm);
							layout.SetRect(w - width + xm, -height, width - 2d * xm, height + leading);
							clippedText = fontResource.Value.LayoutText(text, box, layout, sett, (fmt.RightMargin ?? 0d), xpos, 0d, textBounds, out overflowText);
							if (overflowText != null) { return; }
							else {
								if (xpos != 1d) {
									width = textBounds.GetWidth() + 2d * xm;
									box.SetLeft(w - width + xm);
									layout.SetRect(w - width + xm, -height, width - 2d * xm, height + leading);
									clippedText = fontResource.Value.LayoutText(text, box, layout, sett, (fmt.RightMargin ?? 0d), xpos, 0d, textBounds, out overflowText);
								}
							}
						}
						else if (editText.AutoSize == SwfAutoSize.Center) {
							// Center-sizing works like right-sizing but keeps the area centered on
							// the field; the second layout always runs.
							box.SetLeft((w - width) / 2d + xm);
							layout.SetRect((w - width) / 2d + xm, -height, width - 2d * xm, height + leading);
							clippedText = fontResource.Value.LayoutText(text, box, layout, sett, (fmt.RightMargin ?? 0d), xpos, 0d, textBounds, out overflowText);
							if (overflowText != null) { return; }
							else {
								width = textBounds.GetWidth() + 2d * xm;
								box.SetLeft((w - width) / 2d + xm);
								layout.SetRect((w - width) / 2d + xm, -height, width - 2d * xm, height + leading);
								clippedText = fontResource.Value.LayoutText(text, box, layout, sett, (fmt.RightMargin ?? 0d), xpos, 0d, textBounds, out overflowText);
							}
						}
						else {
							box.SetLeft(xm);
							layout.SetRect(xm, -height, width - 2d * xm, height + leading);
							clippedText = fontResource.Value.LayoutText(text, box, layout, sett, (fmt.RightMargin ?? 0d), xpos, 0d, textBounds, out overflowText);
						}
						// Text that does not fit means the whole field, border and background
						// included, is not drawn.
						if (overflowText != null) { return; }

					}
				}

				// Stops when there is neither a frame to draw nor any laid-out text.
				if (!editText.HasBorder && !editText.HasBackground && String.IsNullOrEmpty(clippedText)) { return; }

				if (!isClip) {
					// Layout uses negative y for lines below the top, so the field matrix flips y;
					// without mtx it is a pure flip plus translation to the field origin.
					if (mtx == null) { mtx = new MatrixD(1d, 0d, 0d, -1d, x, y); }
					else {
						if (editText.UseOutlines) {
							mtx.PostTranslate(x, y);
						}
						else {
							// Size, margins and font height were already multiplied by bmtx, so
							// the inverse of mtx is concatenated to keep that scale from being
							// applied a second time.
							mtx.Invert();
							mtx.Translate(x, y);
						}
						mtx.Scale(1, -1);
					}
					_g.TrySaveAndConcatenateMatrix(out resetMatrix, mtx);
					if (!resetMatrix) { return; }
				}
				else {
					// In a clip the child graphics is thrown away afterwards, so the matrix is
					// concatenated without a save.
					if (!_g.TryConcatenateMatrix(new MatrixD(1d, 0d, 0d, -1d, x, y))) { return; }
				}
				tag3 = tag as SwfPlaceObject3Tag;
				if (tag3 != null && alphaBlender.Begin(ref _g, tag3.BlendMode, tag3.Filters, _useOpaqueColor)) { _useOpaqueColor = true; }

				if (editText.HasBorder || editText.HasBackground) {
					// A self-sizing field frames the laid-out text plus margins; a fixed field
					// frames its full w by h box, which runs from -h to 0 in the flipped space.
					RectD r = (textBounds != null && isAutoSized) ? new RectD(textBounds.GetX() - xm, textBounds.GetY() - ym, textBounds.GetWidth() + 2d * xm, textBounds.GetHeight() + 2d * ym) : new RectD(0d, -h, w, h);
					if (editText.HasBackground) { _g.FillRectangle(editText.Background, r, ref marked); }
					if (editText.HasBorder) { _g.DrawRectangle(new PdfPen(editText.Border, 0d), r, ref marked); }
				}

				if (String.IsNullOrEmpty(clippedText)) { return; }
				double ewidth = textBounds.GetWidth();
				double eheight = textBounds.GetHeight();
				// An empty text bounds gives a null area for FillText.
				RectD area = (ewidth <= 0d || eheight <= 0d ? null : new RectD(textBounds.GetX(), textBounds.GetY(), ewidth, eheight));
				// Text color is the format color, black when unset, passed through the placement's
				// color transform.
				_g.FillText(TransformColor(tag.ColorTransform, fmt.Color ?? Color.Black), fontResource, fhz, clippedText, area, ref marked);
				if (!isClip) { return; }
				IntersectClip(tag2.Depth, tag.Matrix, new SwfPdfObjectManager.Clip(_g), tag2.ClipDepth);
			} finally {
				if (marked) { _g.Restore(); }
				if (tag3 != null) { alphaBlender.End(ref _g, tag3.BlendMode, tag3.Filters, (_useOpaqueColor ? _cache.OpaqueColor : null), resetMatrix); }
				if (resetMatrix) { _g.Restore(); }
				_useOpaqueColor = oldDrawOpaque;
				_g = oldG;
				_g.DebugCheckState(_savedForClip);
			}
		} // DrawEditText

		/// <summary>
		/// Draws static text by placing each glyph shape of the record's font under a per-glyph
		/// matrix. Text clips share the clip-key reuse, child graphics and Clip registration used
		/// for shapes.
		/// </summary>
		private void DrawText(SwfPlaceObjectBaseTag tag) {
			SwfDefineTextBaseTag text = tag.Character as SwfDefineTextBaseTag;
			if (text == null) { return; }
			System.Drawing.Color defaultColor = new Color();
			PdfColor defaultPdfColor = null;
			// Styles other than the default use the placement transform; the default style uses
			// the current record color, whose PDF color is built once and reused until a record
			// changes the color.
			GetColorMethod getColor = delegate(ISwfFillStyle style) {
				if (_useOpaqueColor) { return _cache.OpaqueColor; }
				if (style != SwfFillStyle.Default) { return GetColor(style, tag.ColorTransform); }
				if (defaultPdfColor != null) { return defaultPdfColor; }
				return (defaultPdfColor = new PdfRgbColor(TransformColor(tag.ColorTransform, defaultColor)));
			};
			bool resetMatrix = false;
			SwfPdfGraphics oldG = _g;
			SwfPlaceObject3Tag tag3 = null;
			var alphaBlender = new AlphaBlender();
			bool oldDrawOpaque = _useOpaqueColor;
			SwfPdfObjectManager.ClipKey clipKey = new SwfPdfObjectManager.ClipKey();
			var tag2 = tag as SwfPlaceObject2BaseTag;
			bool isClip = ((tag2 != null) && (tag2.PlacementFlags.HasClipDepth) && (!(tag2.Depth > tag2.ClipDepth)));
			try {
				_g.DebugMarkState(_savedForClip);
				if (!isClip) {
					if (!SetClip(tag.Depth)) { return; }
					// The text's own matrix is used alone when the placement has none; otherwise
					// both are combined, and a combined identity needs no save.
					if (tag.Matrix == null || tag.Matrix.IsIdentity) {
						if (!text.Matrix.IsIdentity) {
							_g.TrySaveAndConcatenateMatrix(out resetMatrix, text.Matrix);
							if (!resetMatrix) { return; }
						}
					}
					else {
						MatrixD matrix = new MatrixD(tag.Matrix, ref text.Matrix);
						if (!matrix.IsIdentity) {
							_g.TrySaveAndConcatenateMatrix(out resetMatrix, matrix);
							if (!resetMatrix) { return; }
						}
					}
				}
				else {
					if (!_g.AddClipKey(text, 0, out clipKey)) {
						SwfPdfObjectManager.Clip clip = _g.GetClip(clipKey);
						if (clip != null) {
							IntersectClip(tag2.Depth, tag.Matrix, clip, tag2.ClipDepth);
							return;
						}
					}
					_g = _g.NewChild();
					_useOpaqueColor = true;
				}
				tag3 = tag as SwfPlaceObject3Tag;
				if (tag3 != null && alphaBlender.Begin(ref _g, tag3.BlendMode, tag3.Filters, _useOpaqueColor)) { _useOpaqueColor = true; }

				// matrix2 carries the pen position in Matrix20 and Matrix21 and the glyph scale on
				// its diagonal; it persists across records, so records without X or Y continue
				// from where the previous one ended.
				MatrixD matrix2 = new MatrixD();
				SwfDefineFontBaseTag font = null;
				double heightScale = 0d;

				foreach (SwfTextRecord record in text.Records) {
					if (record.RecordFlags.HasY) { matrix2.Matrix21 = record.Point.Y; }
					if (record.RecordFlags.HasX) { matrix2.Matrix20 = record.Point.X; }
					if (record.RecordFlags.HasFont) {
						font = record.Font;
						if (font != null) {
							// Older font tags use a 1024-unit glyph space, others 20480. Example:
							// FontHeight 240 gives 240 / 1024, about 0.234, or 240 / 20480, about
							// 0.0117.
							if (font.TagType == SwfTagType.DefineFont || font.TagType == SwfTagType.DefineFont2) { heightScale = record.FontHeight / 1024d; }
							else { heightScale = record.FontHeight / 20480d; }
						}
					}
					// Without a usable font the glyphs are not drawn, but their advances still
					// move the pen.
					if (font == null || heightScale == 0d) {
						for (int i = 0; i < record.Glyphs.Length; ++i) {
							matrix2.Matrix20 += record.Glyphs[i].Advance;
						}
					}
					else {
						matrix2.Matrix00 = heightScale;
						matrix2.Matrix11 = heightScale;
						// A color change clears the cached PDF color so the delegate builds the
						// new one on the next default-style fill.
						if (record.RecordFlags.HasColor) {
							if (defaultPdfColor == null) {
								defaultColor = record.Color;
							}
							else {
								if (defaultColor != record.Color) {
									defaultPdfColor = null;
									defaultColor = record.Color;
								}
							}
						}
						for (int i = 0; i < record.Glyphs.Length; ++i) {
							uint index = record.Glyphs[i].Index;
							// Glyph indexes past the font's shape table draw nothing but still
							// advance.
							if (index < (ulong)font.Shapes.Length) {
								bool gResetMatrix = false;
								try {
									// Every glyph saves, concatenates its own matrix and restores,
									// so matrix2 is never combined twice; a failed concatenation
									// skips the glyph but still advances it.
									_g.TrySaveAndConcatenateMatrix(out gResetMatrix, matrix2);
									if (!gResetMatrix) { continue; }
									// Glyphs use nonzero winding fill and the uncached path.
									DrawShape(font.Shapes[index], tag.ColorTransform, false, getColor);
								} finally {
									if (gResetMatrix) { _g.Restore(); }
								}
							}
							matrix2.Matrix20 += record.Glyphs[i].Advance;
						}
					}
				}

				if (!isClip) { return; }
				SwfPdfObjectManager.Clip newClip = new SwfPdfObjectManager.Clip(_g);
				oldG.AddClip(clipKey, newClip);
				IntersectClip(tag2.Depth, tag.Matrix, newClip, tag2.ClipDepth);
			} finally {
				if (tag3 != null) { alphaBlender.End(ref _g, tag3.BlendMode, tag3.Filters, (_useOpaqueColor ? _cache.OpaqueColor : null), resetMatrix); }
				if (resetMatrix) { _g.Restore(); }
				_useOpaqueColor = oldDrawOpaque;
				_g = oldG;
				_g.DebugCheckState(_savedForClip);
			}
		} // DrawText

		/// <summary>
		/// Draws a morph shape at the placement's ratio, with the same clip, matrix and blend
		/// handling as DrawCharacter uses for shapes.
		/// </summary>
		private void DrawMorphShape(SwfPlaceObjectBaseTag tag) {
			SwfDefineMorphShapeBaseTag shape = tag.Character as SwfDefineMorphShapeBaseTag;
			if (shape == null) { return; }
			GetColorMethod getColor = null;
			bool resetMatrix = false;
			SwfPdfGraphics oldG = _g;
			SwfPlaceObject3Tag tag3 = null;
			var alphaBlender = new AlphaBlender();
			bool oldDrawOpaque = _useOpaqueColor;
			SwfPdfObjectManager.ClipKey clipKey = new SwfPdfObjectManager.ClipKey();
			var tag2 = tag as SwfPlaceObject2BaseTag;
			bool isClip = ((tag2 != null) && (tag2.PlacementFlags.HasClipDepth) && (!(tag2.Depth > tag2.ClipDepth)));
			try {
				_g.DebugMarkState(_savedForClip);
				if (!isClip) {
					if (!SetClip(tag.Depth)) { return; }
					if (tag.Matrix != null && !tag.Matrix.IsIdentity) {
						_g.TrySaveAndConcatenateMatrix(out resetMatrix, tag.Matrix);
						if (!resetMatrix) { return; }
					}
				}
				else {
					if (!_g.AddClipKey(shape, 0, out clipKey)) {
						SwfPdfObjectManager.Clip clip = _g.GetClip(clipKey);
						if (clip != null) {
							IntersectClip(tag2.Depth, tag.Matrix, clip, tag2.ClipDepth);
							return;
						}
					}
					_g = _g.NewChild();
					_useOpaqueColor = true;
				}
				tag3 = tag as SwfPlaceObject3Tag;
				if (tag3 != null && alphaBlender.Begin(ref _g, tag3.BlendMode, tag3.Filters, _useOpaqueColor)) { _useOpaqueColor = true; }

				{
					ushort rat = tag.EffectiveRatio;
					ushort cid = shape.CharacterId;
					ushort rat2 = rat;
					List<SwfMorphPath> pl = shape.Paths;
					ISwfColorTransform ct = (ISwfColorTransform)tag.ColorTransform;
					bool fa = true;
					// The morph builder interpolates every point at this ratio when building
					// figures.
					var fb = new FigureBuilderForMorph(rat);
					// Morph shapes use their own cache, so their stored figures stay separate from
					// the plain-shape cache entries.
					KeyValueList<SwfMovie, SortedDictionary<ushort, List<DrawItem>>> dcl = _morphDrawCacheList;
					if (getColor == null) { getColor = delegate(ISwfFillStyle style) { return GetColor(style, tag.ColorTransform); }; }

					DrawShape<SwfMorphPath, SwfMorphFillStyle, SwfMorphLineStyle, SwfMorphPath.Edge, RatioPoint, RatioPointF>(cid,
						rat2,
						pl,
						ct,
						fa,
						fb,
						dcl,
						ref _morphDrawCache,
						getColor);
				}

				if (!isClip) { return; }
				SwfPdfObjectManager.Clip newClip = new SwfPdfObjectManager.Clip(_g);
				oldG.AddClip(clipKey, newClip);
				IntersectClip(tag2.Depth, tag.Matrix, newClip, tag2.ClipDepth);
			} finally {
				if (tag3 != null) { alphaBlender.End(ref _g, tag3.BlendMode, tag3.Filters, (_useOpaqueColor ? _cache.OpaqueColor : null), resetMatrix); }
				if (resetMatrix) { _g.Restore(); }
				_useOpaqueColor = oldDrawOpaque;
				_g = oldG;
				_g.DebugCheckState(_savedForClip);
			}
		} // DrawMorphShape

		/// <summary>
		/// Draws a path list with character id 0 and no cache list, which always takes the uncached
		/// branch of the generic DrawShape.
		/// </summary>
		private void DrawShape(List<SwfPath> pathList, ISwfColorTransform colorTransform, bool fillAlternate, GetColorMethod getColor) {
			DrawShape<SwfPath, SwfFillStyle, SwfLineStyle, SwfPath.Edge, Point, Point>((ushort)0,
				(ushort)0,
				pathList,
				colorTransform,
				fillAlternate,
				new FigureBuilder(),
				null,
				ref _drawCache,
				getColor);
		} // DrawShape

		/// <summary>
		/// Receives figure points from a fill region and writes them into the PDF path set through
		/// GraphicsPath, which must be set before figures are built.
		/// </summary>
		private abstract class FigureBuilderBase<PointT, PointFT> : SwfRenderer.IFigureBuilder<PointT, PointFT>
			where PointT : struct
			where PointFT : struct {
			protected PdfGraphicsPath _gpath;

			protected FigureBuilderBase() {}

			public abstract void StartFigure(PointT endPoint);
			public abstract void AddLine(PointT startPoint, PointT endPoint);
			public abstract void AddBezier(PointT startPoint, PointFT controlPoint, PointT endPoint);

			public PdfGraphicsPath GraphicsPath {
				get { return _gpath; }
				set { _gpath = value; }
			} // GraphicsPath
		} // FigureBuilderBase

		/// <summary>
		/// Builds figures from plain integer points; AddLine uses only the end point because the
		/// path is already positioned at the start.
		/// </summary>
		private sealed class FigureBuilder : FigureBuilderBase<Point, Point> {
			public FigureBuilder() {}
			public override void StartFigure(Point endPoint) {
				_gpath.Move(endPoint);
			} // StartFigure

			public override void AddLine(Point startPoint, Point endPoint) {
				_gpath.AddLine(endPoint);
			} // AddLine

			/// <summary>
			/// A quadratic curve becomes a cubic one with control points (start + 2·control)/3 and
			/// (end + 2·control)/3. Example: start (0,0), control (3,3), end (6,0) gives (2,2) and
			/// (4,2).
			/// </summary>
			public override void AddBezier(Point startPoint, Point controlPoint, Point endPoint) {
				_gpath.AddBezier(
					(startPoint.X + controlPoint.X * 2d) / 3d,
					(startPoint.Y + controlPoint.Y * 2d) / 3d,
					(endPoint.X + controlPoint.X * 2d) / 3d,
					(endPoint.Y + controlPoint.Y * 2d) / 3d,
					(double)endPoint.X,
					(double)endPoint.Y
				);
			} // AddBezier
		} // FigureBuilder

		/// <summary>
		/// Builds figures from morph points, interpolating each coordinate between the shape's
		/// start and end by the ratio given at construction before the same quadratic-to-cubic
		/// step.
		/// </summary>
		private sealed class FigureBuilderForMorph : FigureBuilderBase<RatioPoint, RatioPointF> {
			private ushort _ratio;
			public FigureBuilderForMorph(ushort ratio) : base() { _ratio = ratio; }
			public override void StartFigure(RatioPoint endPoint) {
				double x = RatioMath.Interpolate(_ratio, endPoint.Value0.X, endPoint.Value1.X);
				double y = RatioMath.Interpolate(_ratio, endPoint.Value0.Y, endPoint.Value1.Y);
				_gpath.Move(x, y);
			} // StartFigure

			public override void AddLine(RatioPoint startPoint, RatioPoint endPoint) {
				double x = RatioMath.Interpolate(_ratio, endPoint.Value0.X, endPoint.Value1.X);
				double y = RatioMath.Interpolate(_ratio, endPoint.Value0.Y, endPoint.Value1.Y);
				_gpath.AddLine(x, y);
			} // AddLine

			public override void AddBezier(RatioPoint startRatioPoint, RatioPointF controlRatioPoint, RatioPoint endRatioPoint) {
				double sx = RatioMath.Interpolate(_ratio, startRatioPoint.Value0.X, startRatioPoint.Value1.X);
				double sy = RatioMath.Interpolate(_ratio, startRatioPoint.Value0.Y, startRatioPoint.Value1.Y);
				double cx = RatioMath.Interpolate(_ratio, controlRatioPoint.Value0.X, controlRatioPoint.Value1.X);
				double cy = RatioMath.Interpolate(_ratio, controlRatioPoint.Value0.Y, controlRatioPoint.Value1.Y);
				double ex = RatioMath.Interpolate(_ratio, endRatioPoint.Value0.X, endRatioPoint.Value1.X);
				double ey = RatioMath.Interpolate(_ratio, endRatioPoint.Value0.Y, endRatioPoint.Value1.Y);
				_gpath.AddBezier(
					(sx + cx * 2d) / 3d,
					(sy + cy * 2d) / 3d,
					(ex + cx * 2d) / 3d,
					(ey + cy * 2d) / 3d,
					ex,
					ey
				);
			} // AddBezier
		} // FigureBuilderForMorph

		/// <summary>
		/// Fills and strokes one shape. With no cache list the draw items are built and drawn at
		/// once; otherwise the items for characterId are built once, fill regions recorded as
		/// MemoryFillRegion figures, stored in drawCache under _movie, and drawn from that copy on
		/// every later call.
		/// </summary>
		private void DrawShape<PathT, FillStyleT, LineStyleT, EdgeT, PointT, PointFT>(
			ushort characterId,
			ushort ratio,
			List<PathT> pathList,
			ISwfColorTransform colorTransform,
			bool fillAlternate,
			FigureBuilderBase<PointT, PointFT> figureBuilder,
			KeyValueList<SwfMovie, SortedDictionary<ushort, List<DrawItem>>> drawCacheList,
			ref SortedDictionary<ushort, List<DrawItem>> drawCache,
			GetColorMethod getColor)

			where PathT : class, ISwfMorphPath<FillStyleT, LineStyleT, EdgeT, PointT>
			where FillStyleT : class, ISwfMorphFillStyle
			where LineStyleT : class, ISwfMorphLineStyle
			where EdgeT : class, ISwfMorphEdge<PointT>
			where PointT : struct
			where PointFT : struct {
			// The comparer tells whether a stroke ends where it started; a point type without one
			// cannot be drawn.
			IEqualityComparer<PointT> equalityComparer = StaticEqualityComparer<PointT>.Default;
			if (equalityComparer == null) {
				throw new NotSupportedException("Missing equality comparer");
			}

			bool saved = false;
			PdfGraphicsPath gpath = new PdfGraphicsPath(_cache);

			figureBuilder.GraphicsPath = gpath;
			try {
				_g.DebugMarkState(_savedForClip);

				// Uncached branch: strokes go to DrawPath; fill regions get their color from
				// getColor, are rebuilt into the shared path and filled.
				if (drawCacheList == null) {
					foreach (DrawItem item in new DrawItemList<PathT, FillStyleT, LineStyleT, EdgeT, PointT, PointFT>(pathList, RegionOrientation.Positive)) {
						SwfRenderer.DrawPath<PathT, FillStyleT, LineStyleT, EdgeT, PointT> drawPath = item as SwfRenderer.DrawPath<PathT, FillStyleT, LineStyleT, EdgeT, PointT>;
						if (drawPath != null) {
							DrawPath<PathT, FillStyleT, LineStyleT, EdgeT, PointT, PointFT>(ratio, drawPath.Path, colorTransform, gpath, ref saved, equalityComparer);
						}
						else {
							FillRegion<FillStyleT, LineStyleT, EdgeT, PointT, PointFT> region = (FillRegion<FillStyleT, LineStyleT, EdgeT, PointT, PointFT>)item;
							PdfColor color = getColor(region.Style.ToFillStyle(ratio));
							if (color == null) { continue; }
							gpath.Clear();
							region.BuildFigures(figureBuilder);
							// A save left by an earlier fill or stroke is kept only when the next
							// color is RGB with alpha below 255; for any other color it is
							// restored first.
							if (saved && !((color is PdfRgbColor) && ((PdfRgbColor)color).Color.A < 255)) {
								_g.Restore();
								saved = false;
							}
							if (fillAlternate) { _g.FillPathAlternate(color, gpath, ref saved); }
							else { _g.FillPathWinding(color, gpath, ref saved); }
						}
					}
					return;
				}

				List<DrawItem> list;
				// A missing entry for this character builds the list: stroke items are kept as
				// they are, fill regions are turned into recorded figures and closed.
				if (drawCache == null || !drawCache.TryGetValue(characterId, out list)) {
					list = new List<DrawItem>();
					foreach (DrawItem item in new DrawItemList<PathT, FillStyleT, LineStyleT, EdgeT, PointT, PointFT>(pathList, RegionOrientation.Positive)) {
						FillRegion<FillStyleT, LineStyleT, EdgeT, PointT, PointFT> region = item as FillRegion<FillStyleT, LineStyleT, EdgeT, PointT, PointFT>;
						if (region == null) { list.Add(item); continue; }
						MemoryFillRegion<PointT, PointFT> memRegion = new MemoryFillRegion<PointT, PointFT>(region.Style);
						region.BuildFigures(memRegion);
						memRegion.Close();
						list.Add(memRegion);
					}
					list.TrimExcess();
					// The per-movie dictionary is created on first use and registered in
					// drawCacheList; drawCache is passed by reference, so the caller's field holds
					// it afterwards.
					if (drawCache == null) {
						drawCache = new SortedDictionary<ushort, List<DrawItem>>();
						drawCacheList.Add(_movie, drawCache);
					}
					drawCache.Add(characterId, list);
				}

				// Drawing from the cached list follows the same color, save and fill rules as the
				// uncached branch.
				foreach (DrawItem item in list) {
					SwfRenderer.DrawPath<PathT, FillStyleT, LineStyleT, EdgeT, PointT> drawPath = item as SwfRenderer.DrawPath<PathT, FillStyleT, LineStyleT, EdgeT, PointT>;
					if (drawPath != null) {
						DrawPath<PathT, FillStyleT, LineStyleT, EdgeT, PointT, PointFT>(ratio, drawPath.Path, colorTransform, gpath, ref saved, equalityComparer);
					}
					else {
						MemoryFillRegion<PointT, PointFT> region = (MemoryFillRegion<PointT, PointFT>)item;
						PdfColor color = getColor(region.Style.ToFillStyle(ratio));
						if (color == null) { continue; }
						gpath.Clear();
						region.BuildFigures(figureBuilder);
						if (saved && !((color is PdfRgbColor) && ((PdfRgbColor)color).Color.A < 255)) {
							_g.Restore();
							saved = false;
						}
						if (fillAlternate) { _g.FillPathAlternate(color, gpath, ref saved); }
						else { _g.FillPathWinding(color, gpath, ref saved); }
					}
				}
			} finally {
				if (saved) { _g.Restore(); }
				_g.DebugCheckState(_savedForClip);
			}
		} // DrawShape

		/// <summary>
		/// Strokes one path with the pen for its line style at this ratio. Straight edges become
		/// lines and curved edges cubic curves; a path that ends where it starts is drawn closed
		/// unless the style asks for no closing.
		/// </summary>
		private void DrawPath<PathT, FillStyleT, LineStyleT, EdgeT, PointT, PointFT>(ushort ratio, PathT path, ISwfColorTransform colorTransform, PdfGraphicsPath gpath, ref bool saved, IEqualityComparer<PointT> equalityComparer)
			where PathT : class, ISwfMorphPath<FillStyleT, LineStyleT, EdgeT, PointT>
			where FillStyleT : class, ISwfMorphFillStyle
			where LineStyleT : class, ISwfMorphLineStyle
			where EdgeT : class, ISwfMorphEdge<PointT>
			where PointT : struct
			where PointFT : struct {
			if (path.Style.LineStyle == null) { return; }
			LineStyleT style = path.Style.LineStyle;
			bool noClose;
			PdfPen pen = GetPen(style.ToLineStyle(ratio), colorTransform, out noClose);
			if (pen == null) { return; }
			PointT pt0 = path.StartPoint;
			PointF pf0 = path.GetStartPoint(ratio);
			gpath.Clear();
			foreach (EdgeT edge in path.Edges) {
				PointF pf = edge.GetEndPoint(ratio);
				// The first edge opens the path with a move to the path's start point.
				if (gpath.ContentStream.OperationCount <= 0) { gpath.Move(pf0); }
				if (edge.Straight) { gpath.AddLine(pf); }
				else {
					var curve = (ISwfMorphCurve<PointT, PointFT>)edge;
					// The curve's control point is found from the ratio and the previous edge's
					// raw end point.
					PointF pfc = curve.GetControlPoint(ratio, pt0);
					gpath.AddBezier(
						new PointF((pf0.X + pfc.X * 2f) / 3f, (pf0.Y + pfc.Y * 2f) / 3f),
						new PointF((pf.X + pfc.X * 2f) / 3f, (pf.Y + pfc.Y * 2f) / 3f),
						pf);
				}
				pf0 = pf;
				pt0 = edge.EndPoint;
			}
			if (saved && !(pen.Color is PdfRgbColor && ((PdfRgbColor)pen.Color).Color.A < 255)) {
				_g.Restore();
				saved = false;
			}
			// Closure is tested on the raw points, not the interpolated float ones.
			if (!noClose && equalityComparer.Equals(pt0, path.StartPoint)) {
				_g.DrawClosedPath(pen, gpath, ref saved);
				return;
			}
			_g.DrawPath(pen, gpath, ref saved);
		} // DrawPath

		/// <summary>
		/// Picks the color by fill style type; in opaque mode every style gives the cache's opaque
		/// color, and unknown types give null so the region is skipped.
		/// </summary>
		private PdfColor GetColor(ISwfFillStyle style, ISwfColorTransform colorTransform) {
			if (_useOpaqueColor) { return _cache.OpaqueColor; }
			switch (style.StyleType) {
				case SwfFillStyleType.Solid:
					ISwfSolidFillStyle solid = (ISwfSolidFillStyle)style;
					return new PdfRgbColor(TransformColor(colorTransform, solid.Color));
				case SwfFillStyleType.LinearGradient:
					return GetShadingPatternColor((ISwfLinearGradientFillStyle)style, colorTransform);
				case SwfFillStyleType.RadialGradient:
					return GetShadingPatternColor((ISwfRadialGradientFillStyle)style, colorTransform);
				case SwfFillStyleType.FocalGradient:
					return GetShadingPatternColor((ISwfFocalGradientFillStyle)style, colorTransform);
				case SwfFillStyleType.AliasedBitmap:
				case SwfFillStyleType.AntiAliasedBitmap:
					return GetImageColor((ISwfBitmapFillStyle)style, colorTransform);
				case SwfFillStyleType.AliasedBitmapTile:
				case SwfFillStyleType.AntiAliasedBitmapTile:
					return GetTilingPatternColor((ISwfBitmapFillStyle)style, colorTransform);
				default:
					return null;
			}
		} // GetColor

		/// <summary>
		/// A non-tiled bitmap fill uses the decoded image directly with the style's matrix; a
		/// missing character or failed decode gives null.
		/// </summary>
		private PdfColor GetImageColor(ISwfBitmapFillStyle style, ISwfColorTransform colorTransform) {
			if (style.Character == null) { return null; }
			Resource<Image> resource = GetImage(style.Character, colorTransform, false);
			if (resource.IsEmpty) { return null; }
			return new PdfImageColor(resource, style.Matrix);
		} // GetImageColor

		/// <summary>
		/// A tiled bitmap fill becomes a tiling pattern under the current matrix times the style
		/// matrix, which must be invertible. Patterns are kept by key, so the same style, matrix
		/// and color transform reuse one pattern.
		/// </summary>
		private PdfColor GetTilingPatternColor(ISwfBitmapFillStyle style, ISwfColorTransform colorTransform) {
			if (style.Character == null) { return null; }
			MatrixD ctm;
			if (style.Matrix == null) {
				if (!_g.GraphicsState.Matrix.IsInvertible) { return null; }
				ctm = _g.GraphicsState.Matrix.Clone();
			}
			else {
				ctm = new MatrixD(_g.GraphicsState.Matrix, style.Matrix);
				if (!ctm.IsInvertible) { return null; }
			}
			SwfPdfObjectManager.PatternKey key;
			// isNew is false when this key was seen before; a stored pattern is then returned, and
			// a missing one is built again.
			bool isNew = _g.AddPatternKey(style, ctm, GetEffectiveColorTransform(colorTransform), out key);
			if (!isNew) {
				PdfPatternColor color = _g.GetPattern(key);
				if (color != null) { return color; }
			}
			Image image = GetImage(style.Character, colorTransform, true).Value;
			if (image == null) { return null; }
			PdfStreamObject vpattern = GetTilingPattern(image.PixMap, ctm);
			if (vpattern == null) { return null; }
			PdfStreamObject amask = null;
			if (image.Mask != null) {
				// The mask tile uses only the style matrix, not the combined one used for the
				// color tile.
				amask = GetTilingPattern(image.Mask, style.Matrix);
				if (amask == null) { return null; }
			}
			return _g.AddPattern(key, new Pattern(vpattern, amask));
		} // GetTilingPatternColor

		/// <summary>
		/// Writes a tiling pattern stream that shows the pixmap once per cell. The cell is the
		/// image size, so tiles repeat every w by h units; the pixmap is named in the pattern
		/// resources by its object id.
		/// </summary>
		private PdfStreamObject GetTilingPattern(PdfPixMap pixmap, ISwfMatrix matrix) {
			PdfStreamObject pattern = _g.NewStreamObject("GetTilingPattern");
			if (pattern == null) { return null; }
			PdfDictionary dict = pattern.GetAtom() as PdfDictionary;
			if (dict == null) { return null; }
			PdfArray array;
			// The SWF matrix fields go in a b c d e f order: ScaleX, RotateSkew0, RotateSkew1,
			// ScaleY, then the translations.
			if (matrix != null) {
				array = new PdfArray();
				array.AddDouble(matrix.ScaleX);
				array.AddDouble(matrix.RotateSkew0);
				array.AddDouble(matrix.RotateSkew1);
				array.AddDouble(matrix.ScaleY);
				array.AddDouble(matrix.TranslateX);
				array.AddDouble(matrix.TranslateY);
				dict.SetValue("Matrix", array);
			}
			PdfArray bbox = new PdfArray();
			bbox.Add(new PdfName("Pattern"));
			bbox.Add(new PdfName("Image"));
			bbox.Add(new PdfName("DeviceRGB"));
			bbox.Add(new PdfName("DCTDecode"));
			PdfDictionary res2 = new PdfDictionary();
			res2.SetValue("ProcSet", bbox);
			PdfDictionary xobj = new PdfDictionary();
			string name = "ima" + pixmap.GetID().ToString(NumberFormatInfo.InvariantInfo);
			xobj.SetValue(name, new PdfReference(pixmap));
			res2.SetValue("XObject", xobj);
			dict.SetValue("Resources", res2);
			int w = pixmap.GetWidth(), h = pixmap.GetHeight();
			bbox = new PdfArray();
			bbox.AddInt(0);
			bbox.AddInt(0);
			bbox.AddInt(w);
			bbox.AddInt(h);
			dict.SetValue("BBox", bbox);
			dict.SetInt("XStep", int.MaxValue, w);
			dict.SetInt("YStep", int.MaxValue, h);
			// The content is built from a string-table format filled with the width, the negated
			// height, the height and the image name.
			pattern.SetContent(String.Format(StringTable.Get(1274232502), PdfNumber.ToString((double)w), PdfNumber.ToString((double)(-h)), PdfNumber.ToString((double)h), name));
			return pattern;
		} // GetTilingPattern

		/// <summary>
		/// A gradient fill becomes a shading pattern under the current matrix times the style
		/// matrix, which must be invertible. A gradient that reduces to one color gives that plain
		/// color; otherwise a color pattern is built, with an alpha pattern beside it when some
		/// stop is translucent.
		/// </summary>
		private PdfColor GetShadingPatternColor(ISwfGradientFillStyle style, ISwfColorTransform colorTransform) {
			MatrixD ctm;
			if (style.Matrix == null) {
				if (!_g.GraphicsState.Matrix.IsInvertible) { return null; }
				ctm = _g.GraphicsState.Matrix.Clone();
			}
			else {
				ctm = new MatrixD(_g.GraphicsState.Matrix, style.Matrix);
				if (!ctm.IsInvertible) { return null; }
			}
			SwfPdfObjectManager.PatternKey key;
			bool isNew = _g.AddPatternKey(style, ctm, GetEffectiveColorTransform(colorTransform), out key);
			if (!isNew) {
				PdfPatternColor color = _g.GetPattern(key);
				if (color != null) { return color; }
			}
			PdfColor outColor;
			PdfDictionary outColorShading;
			PdfDictionary outAlphaShading;
			// GetShading reuses a cached function when the key is not new and builds and caches
			// one otherwise.
			GetShading(style.Records, colorTransform, isNew, key.FunctionKey, out outColor, out outColorShading, out outAlphaShading);
			if (outColor != null) { return outColor; }
			if (outColorShading == null) { return null; }
			PdfObject colorObj = _g.NewObject("ColorShading");
			if (colorObj == null) { return null; }
			PdfDictionary colorDict = colorObj.GetAtom() as PdfDictionary;
			if (colorDict == null) { return null; }
			PdfObject alphaObj = null;
			PdfDictionary alphaDict = null;
			if (outAlphaShading != null) {
				alphaObj = _g.NewObject("ColorShading");
				alphaDict = alphaObj.GetAtom() as PdfDictionary;
				if (alphaDict == null) { return null; }
			}
			// The color pattern takes the full combined matrix, left out when it is the identity.
			if (!ctm.IsIdentity) {
				PdfArray ctmArray = new PdfArray();
				ctmArray.AddDouble(ctm.Matrix00);
				ctmArray.AddDouble(ctm.Matrix01);
				ctmArray.AddDouble(ctm.Matrix10);
				ctmArray.AddDouble(ctm.Matrix11);
				ctmArray.AddDouble(ctm.Matrix20);
				ctmArray.AddDouble(ctm.Matrix21);
				colorDict.SetValue("Matrix", ctmArray);
			}
			// The alpha pattern takes only the style matrix.
			if ((alphaDict != null) && (style.Matrix != null)) {
				ISwfMatrix smtx = style.Matrix;
				PdfArray ctmArray = new PdfArray();
				ctmArray.AddDouble(smtx.ScaleX);
				ctmArray.AddDouble(smtx.RotateSkew0);
				ctmArray.AddDouble(smtx.RotateSkew1);
				ctmArray.AddDouble(smtx.ScaleY);
				ctmArray.AddDouble(smtx.TranslateX);
				ctmArray.AddDouble(smtx.TranslateY);
				alphaDict.SetValue("Matrix", ctmArray);
			}
			colorDict.SetValue("Shading", outColorShading);
			if (alphaDict != null) {
				alphaDict.SetValue("Shading", outAlphaShading);
			}
			// Linear gradients run along x from -16384 to 16384, the square the gradient matrix
			// maps into place.
			switch (style.StyleType) {
				case SwfFillStyleType.LinearGradient: {
						PdfArray coords = new PdfArray();
						coords.AddInt(-16384);
						coords.AddInt(0);
						coords.AddInt(16384);
						coords.AddInt(0);
						outColorShading.SetInt("ShadingType", int.MaxValue, 2);
						outColorShading.SetValue("Coords", coords);
						if (outAlphaShading != null) {
							coords = new PdfArray();
							coords.AddInt(-16384);
							coords.AddInt(0);
							coords.AddInt(16384);
							coords.AddInt(0);
							outAlphaShading.SetInt("ShadingType", int.MaxValue, 2);
							outAlphaShading.SetValue("Coords", coords);
						}
						break;
					}
				// Radial gradients go from a circle of radius 16384 to one of radius 0, both
				// centered at the origin; the reversed domain [1 0] makes the function input 0 at
				// the center and 1 at the edge.
				case SwfFillStyleType.RadialGradient: {
						PdfArray coords = new PdfArray();
						coords.AddInt(0);
						coords.AddInt(0);
						coords.AddInt(16384);
						coords.AddInt(0);
						coords.AddInt(0);
						coords.AddInt(0);
						PdfArray dom = new PdfArray();
						dom.AddInt(1);
						dom.AddInt(0);
						outColorShading.SetInt("ShadingType", int.MaxValue, 3);
						outColorShading.SetValue("Coords", coords);
						outColorShading.SetValue("Domain", dom);
						if (outAlphaShading != null) {
							coords = new PdfArray();
							coords.AddInt(0);
							coords.AddInt(0);
							coords.AddInt(16384);
							coords.AddInt(0);
							coords.AddInt(0);
							coords.AddInt(0);
							dom = new PdfArray();
							dom.AddInt(1);
							dom.AddInt(0);
							outAlphaShading.SetInt("ShadingType", int.MaxValue, 3);
							outAlphaShading.SetValue("Coords", coords);
							outAlphaShading.SetValue("Domain", dom);
						}
						break;
					}
				// The inner circle moves along x by the focal point times 16384. Example: focal
				// point 0.5 puts it at 8192.
				case SwfFillStyleType.FocalGradient: {
						ISwfFocalGradientFillStyle focalStyle = (ISwfFocalGradientFillStyle)style;
						PdfArray coords = new PdfArray();
						coords.AddInt(0);
						coords.AddInt(0);
						coords.AddInt(16384);
						coords.AddDouble(focalStyle.FocalPoint * 16384d);
						coords.AddInt(0);
						coords.AddInt(0);
						PdfArray dom = new PdfArray();
						dom.AddInt(1);
						dom.AddInt(0);
						outColorShading.SetInt("ShadingType", int.MaxValue, 3);
						outColorShading.SetValue("Coords", coords);
						outColorShading.SetValue("Domain", dom);
						if (outAlphaShading != null) {
							coords = new PdfArray();
							coords.AddInt(0);
							coords.AddInt(0);
							coords.AddInt(16384);
							coords.AddDouble(focalStyle.FocalPoint * 16384d);
							coords.AddInt(0);
							coords.AddInt(0);
							dom = new PdfArray();
							dom.AddInt(1);
							dom.AddInt(0);
							outAlphaShading.SetInt("ShadingType", int.MaxValue, 3);
							outAlphaShading.SetValue("Coords", coords);
							outAlphaShading.SetValue("Domain", dom);
						}
						break;
					}
				default:
					throw new NotSupportedException(String.Format(StringTable.Get(1274232551), style.StyleType));
			}
			return _g.AddPattern(key, new Pattern(colorObj, alphaObj));
		} // GetShadingPatternColor

		/// <summary>
		/// Turns gradient records into shading dictionaries. No records gives nothing; one record,
		/// or equal first and last ratios, gives a plain color; otherwise a cached function is
		/// reused, a two-stop 0 to 255 gradient gets a simple two-color function, and any other
		/// gradient gets a stream function built stop by stop.
		/// </summary>
		private void GetShading(IList<SwfGradientRecord> recordList, ISwfColorTransform colorTransform, bool keyIsNew, SwfPdfObjectManager.PatternFunctionKey key, out PdfColor outColor, out PdfDictionary outColorShading, out PdfDictionary outAlphaShading) {
			outColor = null;
			outColorShading = null;
			outAlphaShading = null;

			if (recordList == null || recordList.Count <= 0) { return; }
			if (recordList.Count <= 1) {
				outColor = new PdfRgbColor(TransformColor(colorTransform, recordList[0].Color));
				return;
			}
			SwfGradientRecord rec0 = recordList[0];
			SwfGradientRecord rec1 = recordList[recordList.Count - 1];
			if (rec0.Ratio == rec1.Ratio) {
				// Equal end ratios collapse the gradient to the middle color of the first and last
				// records.
				outColor = new PdfRgbColor(TransformColor(colorTransform, StaticMath.GetMidColor(ref rec0.Color, ref rec1.Color)));
				return;
			}
			PdfArray extend;
			PdfDictionary colorShading;
			PdfDictionary alphaShading;
			// A known key reuses the stored color and mask functions and only builds new shading
			// dictionaries around them.
			if (!keyIsNew) {
				PatternFunction function = _g.GetPatternFunction(key);
				if (function != null) {
					extend = new PdfArray();
					extend.Add(new PdfBoolean(true));
					extend.Add(new PdfBoolean(true));
					colorShading = new PdfDictionary();
					colorShading.SetValue(StringTable.Get(1274177390), new PdfName(StringTable.Get(1274215802)));
					colorShading.SetValue("Function", new PdfReference(function.Function));
					colorShading.SetValue(StringTable.Get(1274170476), extend);
					if (function.Mask != null) {
						extend = new PdfArray();
						extend.Add(new PdfBoolean(true));
						extend.Add(new PdfBoolean(true));
						alphaShading = new PdfDictionary();
						alphaShading.SetValue(StringTable.Get(1274177390), new PdfName(StringTable.Get(1274215689)));
						alphaShading.SetValue("Function", new PdfReference(function.Mask));
						alphaShading.SetValue(StringTable.Get(1274170476), extend);
						outAlphaShading = alphaShading;
					}
					outColorShading = colorShading;
					return;
				}
			}
			// The two-color function takes endpoint channels divided by 255. Example: red
			// (255,0,0) becomes [1 0 0]. An alpha function is added only when either endpoint is
			// translucent.
			if (recordList.Count <= 2 && rec0.Ratio <= 0d && rec1.Ratio >= 255d) {
				Color cz = TransformColor(colorTransform, rec0.Color);
				PdfArray zeroValue = new PdfArray();
				zeroValue.AddDouble(cz.R / 255d);
				zeroValue.AddDouble(cz.G / 255d);
				zeroValue.AddDouble(cz.B / 255d);
				Color co = TransformColor(colorTransform, rec1.Color);
				PdfArray oneValue = new PdfArray();
				oneValue.AddDouble(co.R / 255d);
				oneValue.AddDouble(co.G / 255d);
				oneValue.AddDouble(co.B / 255d);
				PdfObject colors = GetFunction(zeroValue, oneValue);
				if (colors == null) { return; }
				PdfObject alphas = null;
				if (cz.A < 255 || co.A < 255) {
					zeroValue = new PdfArray();
					zeroValue.AddDouble(cz.A / 255d);
					oneValue = new PdfArray();
					oneValue.AddDouble(co.A / 255d);
					alphas = GetFunction(zeroValue, oneValue);
					if (alphas == null) { return; }
				}
				_g.AddPatternFunction(key, new PatternFunction(colors, alphas));
				extend = new PdfArray();
				extend.Add(new PdfBoolean(true));
				extend.Add(new PdfBoolean(true));
				colorShading = new PdfDictionary();
				colorShading.SetValue(StringTable.Get(1274177390), new PdfName(StringTable.Get(1274215802)));
				colorShading.SetValue("Function", new PdfReference(colors));
				colorShading.SetValue(StringTable.Get(1274170476), extend);
				if (alphas != null) {
					extend = new PdfArray();
					extend.Add(new PdfBoolean(true));
					extend.Add(new PdfBoolean(true));
					alphaShading = new PdfDictionary();
					alphaShading.SetValue(StringTable.Get(1274177390), new PdfName(StringTable.Get(1274215689)));
					alphaShading.SetValue("Function", new PdfReference(alphas));
					alphaShading.SetValue(StringTable.Get(1274170476), extend);
					outAlphaShading = alphaShading;
				}
				outColorShading = colorShading;
				return;
			}
			// General case: the color and alpha function text is assembled from string-table
			// formats, with ratios and channels written as fractions of 255.
			PdfStreamObject colorObject = _g.NewStreamObject("GetShading");
			if (colorObject == null) { return; }
			PdfDictionary colorDict = colorObject.GetAtom() as PdfDictionary;
			if (colorDict == null) { return; }
			StringBuilder colorData = new StringBuilder();
			StringBuilder alphaData = new StringBuilder();
			// Writing starts from the last record, then the first; the loop then appends one
			// segment per following stop.
			string pos0 = PdfNumber.ToString(rec1.Ratio / 255d);
			Color tc = TransformColor(colorTransform, rec1.Color);
			colorData.AppendFormat(StringTable.Get(1274232335), pos0, PdfNumber.ToString(tc.R / 255d), PdfNumber.ToString(tc.G / 255d), PdfNumber.ToString(tc.B / 255d));
			alphaData.AppendFormat(StringTable.Get(1274232414), pos0, PdfNumber.ToString(tc.A / 255d));
			double pos1 = rec0.Ratio;
			string pp1 = PdfNumber.ToString(pos1 / 255d);
			tc = TransformColor(colorTransform, rec0.Color);
			string posb = PdfNumber.ToString(tc.R / 255d);
			string posc = PdfNumber.ToString(tc.G / 255d);
			string posd = PdfNumber.ToString(tc.B / 255d);
			string pos = PdfNumber.ToString(tc.A / 255d);
			bool hasTransparency = tc.A < 255;
			colorData.AppendFormat(StringTable.Get(1274231221), pp1, posb, posc, posd);
			alphaData.AppendFormat(StringTable.Get(1274231169), pp1, pos);
			int stops = 0;
			int i = 1;
			while (true) {
				double posn = recordList[i].Ratio;
				// A stop whose ratio is not above the previous one is passed over; the segment
				// then starts from the color of the record just before the next increasing ratio.
				if (posn <= pos1 || StaticMath.DoubleIsZeroRelativeTo255(posn - pos1)) {
					// skip stops that are equal
					while (++i < recordList.Count) {
						posn = recordList[i].Ratio;
						if (!(posn <= pos1 || StaticMath.DoubleIsZeroRelativeTo255(posn - pos1))) { break; }
					}
					if (i >= recordList.Count) { break; }
					tc = TransformColor(colorTransform, recordList[i - 1].Color);
					posb = PdfNumber.ToString(tc.R / 255d);
					posc = PdfNumber.ToString(tc.G / 255d);
					posd = PdfNumber.ToString(tc.B / 255d);
					pos = PdfNumber.ToString(tc.A / 255d);
					if (!hasTransparency) hasTransparency = tc.A < 255;
				}
				string pp = PdfNumber.ToString(posn / 255d);
				Color ct = TransformColor(colorTransform, recordList[i].Color);
				string cb = PdfNumber.ToString(ct.R / 255d);
				string cc = PdfNumber.ToString(ct.G / 255d);
				string cd = PdfNumber.ToString(ct.B / 255d);
				string cp = PdfNumber.ToString(ct.A / 255d);
				if (!hasTransparency) hasTransparency = ct.A < 255;
				// The final stop ends the text with the last segment and no closing format.
				// Example: ratios 0, 128, 255 give positions 0, about 0.502 and 1.
				if (++i >= recordList.Count) {
					colorData.Append(posb).Append(' ').Append(cb).Append(' ').Append(posc).Append(' ').Append(cc).Append(' ').Append(posd).Append(' ').Append(cd).Append(' ').Append(pp1).Append(' ').Append(pp);
					alphaData.Append(pos).Append(' ').Append(cp).Append(' ').Append(pp1).Append(' ').Append(pp);
					break;
				}
				colorData.AppendFormat(StringTable.Get(1274231269), pp, posb, cb, posc, cc, posd, cd, pp1, pp);
				alphaData.AppendFormat(StringTable.Get(1274231073), pp, pos, cp, pp1, pp);
				++stops;
				pos1 = posn;
				pp1 = pp;
				posb = cb;
				posc = cc;
				posd = cd;
				pos = cp;
			}
			// One separator is appended per intermediate segment, a newline after every fourth
			// except the last; the alpha text gets them only when it is going to be written.
			for (int k = 0; k < stops; ++k) {
				colorData.Append((k + 1 != stops && (k + 1) % 4 == 0) ? "\n" : " ");
				if (hasTransparency) alphaData.Append((k + 1 != stops && (k + 1) % 4 == 0) ? "\n" : " ");
			}
			colorData.Append(" 0 0 0 0");
			colorObject.SetContent(colorData.ToString());
			bool compress = _g.CompressExternalContent;
			if (compress) { colorObject.Compress(); }
			PdfArray ia = new PdfArray(); ia.AddInt(0); ia.AddInt(1);
			PdfArray cf0 = new PdfArray(); cf0.AddInt(0); cf0.AddInt(1); cf0.AddInt(0); cf0.AddInt(1); cf0.AddInt(0); cf0.AddInt(1);
			colorDict.SetValue("Domain", ia);
			colorDict.SetValue("Encode", cf0);
			PdfStreamObject alphaObject2 = null;
			// The alpha function stream is created only when some transformed stop has alpha below
			// 255; otherwise the shading has no mask.
			if (hasTransparency) {
				alphaObject2 = _g.NewStreamObject("GetShading");
				if (alphaObject2 == null) { return; }
				PdfDictionary alphaDict = alphaObject2.GetAtom() as PdfDictionary;
				if (alphaDict == null) { return; }
				alphaData.Append("0 0 0 0");
				alphaObject2.SetContent(alphaData.ToString());
				if (compress) { alphaObject2.Compress(); }
				PdfArray ib = new PdfArray(); ib.AddInt(0); ib.AddInt(1);
				PdfArray cf1 = new PdfArray(); cf1.AddInt(0); cf1.AddInt(1);
				alphaDict.SetValue("Domain", ib);
				alphaDict.SetValue("Encode", cf1);
			}
			// Both functions are stored under the key so a later call with a known key can reuse
			// them.
			_g.AddPatternFunction(key, new PatternFunction(colorObject, alphaObject2));
			extend = new PdfArray(); extend.Add(new PdfBoolean(true)); extend.Add(new PdfBoolean(true));
			colorShading = new PdfDictionary();
			colorShading.SetValue(StringTable.Get(1274177390), new PdfName(StringTable.Get(1274215802)));
			colorShading.SetValue("Function", new PdfReference(colorObject));
			colorShading.SetValue(StringTable.Get(1274170476), extend);
			if (alphaObject2 != null) {
				extend = new PdfArray();
				extend.Add(new PdfBoolean(true));
				extend.Add(new PdfBoolean(true));
				alphaShading = new PdfDictionary();
				alphaShading.SetValue(StringTable.Get(1274177390), new PdfName(StringTable.Get(1274215689)));
				alphaShading.SetValue("Function", new PdfReference(alphaObject2));
				alphaShading.SetValue(StringTable.Get(1274170476), extend);
				outAlphaShading = alphaShading;
			}
			outColorShading = colorShading;
		} // GetShading

		/// <summary>
		/// Creates a function object with domain [0 1] and the two given endpoint arrays; returns
		/// null when the object cannot be made.
		/// </summary>
		private PdfObject GetFunction(PdfArray zeroValue, PdfArray oneValue) {
			PdfObject function = _g.NewObject("GetFunction");
			if (function == null) { return null; }
			PdfDictionary functionDict = function.GetAtom() as PdfDictionary;
			if (functionDict == null) { return null; }
			PdfArray domainValue = new PdfArray(); domainValue.AddInt(0); domainValue.AddInt(1);
			functionDict.SetValue("Domain", domainValue);
			functionDict.SetValue("C0", zeroValue);
			functionDict.SetValue("C1", oneValue);
			functionDict.SetInt("FunctionType", int.MaxValue, 1);
			return function;
		} // GetFunction

		/// <summary>
		/// Builds the pen for a line style. Simple styles use their color and width with round
		/// joins and caps; stroke styles take their color from their fill style and may report that
		/// the path must stay open. An unknown style, or a fill with no color, gives no pen.
		/// </summary>
		private PdfPen GetPen(ISwfLineStyle style, ISwfColorTransform colorTransform, out bool outNoClose) {
			ISwfSimpleLineStyle simpleStyle = style as ISwfSimpleLineStyle;
			if (simpleStyle != null) {
				PdfPen p = new PdfPen(_useOpaqueColor ? _cache.OpaqueColor : new PdfRgbColor(TransformColor(colorTransform, simpleStyle.Color)), (double)simpleStyle.Width);
				p.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
				p.LineCap = System.Drawing.Drawing2D.LineCap.Round;
				outNoClose = false;
				return p;
			}
			ISwfStrokeStyle strokeStyle = style as ISwfStrokeStyle;
			if (strokeStyle != null) {
				PdfColor color = GetColor(strokeStyle.FillStyle, colorTransform);
				if (color == null) {
					outNoClose = false;
					return null;
				}
				PdfPen p = new PdfPen(color, (double)strokeStyle.Width);
				p.MiterLimit = strokeStyle.MiterLimit;
				p.LineJoin = strokeStyle.StrokeFlags.Join;
				// The pen has one cap for both ends: Flat with Flat or Square gives Flat, Square
				// with Flat gives Flat, Square with Square gives Square, and any pair with a round
				// end gives Round.
				switch (strokeStyle.StrokeFlags.StartCap) {
					case System.Drawing.Drawing2D.LineCap.Flat:
						switch (strokeStyle.StrokeFlags.EndCap) {
							case System.Drawing.Drawing2D.LineCap.Flat:
							case System.Drawing.Drawing2D.LineCap.Square:
								p.LineCap = System.Drawing.Drawing2D.LineCap.Flat;
								break;
							default:
								p.LineCap = System.Drawing.Drawing2D.LineCap.Round;
								break;
						}
						break;
					case System.Drawing.Drawing2D.LineCap.Square:
						switch (strokeStyle.StrokeFlags.EndCap) {
							case System.Drawing.Drawing2D.LineCap.Flat:
								p.LineCap = System.Drawing.Drawing2D.LineCap.Flat;
								break;
							case System.Drawing.Drawing2D.LineCap.Square:
								p.LineCap = System.Drawing.Drawing2D.LineCap.Square;
								break;
							default:
								p.LineCap = System.Drawing.Drawing2D.LineCap.Round;
								break;
						}
						break;
					default:
						p.LineCap = System.Drawing.Drawing2D.LineCap.Round;
						break;
				}
				outNoClose = strokeStyle.StrokeFlags.NoClose;
				return p;
			}
			outNoClose = false;
			return null;
		} // GetPen

		/// <summary>
		/// Dispatches on the bitmap tag type; types not listed give an empty resource.
		/// </summary>
		private Resource<Image> GetImage(SwfDefineBitsBaseTag tag, ISwfColorTransform colorTransform, bool imageOnly) {
			switch (tag.TagType) {
				case SwfTagType.DefineBitsJpeg:
				case SwfTagType.DefineBitsJpeg2:
				case SwfTagType.DefineBitsJpeg3:
				case SwfTagType.DefineBitsJpeg4:
					return GetImage((SwfDefineBitsJpegBaseTag)tag, colorTransform, imageOnly);
				case SwfTagType.DefineBitsLossLess:
					return GetImage((SwfDefineBitsLossLessTag)tag, colorTransform, imageOnly);
				case SwfTagType.DefineBitsLossLess2:
					return GetImage((SwfDefineBitsLossLess2Tag)tag, colorTransform, imageOnly);
				default:
					return Resource<Image>.Empty;
			}
		} // GetImage

		private object OnProcessingImage(int width, int height) {
			return OnProcessingImage(ProcessingSourceType.Image, width, height);
		} // OnProcessingImage

		/// <summary>
		/// Returns null without raising anything when there are no handlers; otherwise returns
		/// whatever Tag a handler set.
		/// </summary>
		private object OnProcessingImage(ProcessingSourceType sourceType, int width, int height) {
			if (ProcessingObject == null) { return null; }
			ProcessingObjectEventArgs e = new ProcessingObjectEventArgs(sourceType);
			e.Width = width;
			e.Height = height;
			ProcessingObject(this, e);
			return e.Tag;
		} // OnProcessingImage

		/// <summary>
		/// Reports the finished pixmap with the Tag from the earlier processing event; a mask, when
		/// present, is announced with its own ImageMask processing event before it is reported.
		/// </summary>
		private void OnProcessedImage(object tag, Image image) {
			if (ProcessedObject == null) { return; }
			ProcessedObjectEventArgs e;
			if (image.PixMap == null) {
				e = new ProcessedObjectEventArgs(null);
				e.Tag = tag;
				ProcessedObject(this, e);
			}
			e = new ProcessedObjectEventArgs(image.PixMap);
			e.Tag = tag;
			ProcessedObject(this, e);
			if (image.Mask == null) { return; }
			e = new ProcessedObjectEventArgs(image.Mask);
			e.Tag = OnProcessingImage(ProcessingSourceType.ImageMask, image.Mask.GetWidth(), image.Mask.GetHeight());
			ProcessedObject(this, e);
		} // OnProcessedImage

		/// <summary>
		/// Decodes a JPEG bitmap tag into a pixmap and, when alpha data or a non-opaque color
		/// transform needs one, a soft mask. The image is kept under a key made of the tag and its
		/// effective color transform. Any exception while decoding ends in an empty resource, with
		/// the lock, bitmap and stream released.
		/// </summary>
		private Resource<Image> GetImage(SwfDefineBitsJpegBaseTag tag, ISwfColorTransform colorTransform, bool imageOnly) {
			ISwfColorTransform transform = GetNullableEffectiveColorTransform(colorTransform);
			SwfPdfObjectManager.ImageKey key;
			// The cached image is used only if it has what the caller asked for: the image itself
			// when imageOnly is set, a non-empty resource otherwise.
			if (!_g.AddImageKey(tag, transform == null ? new ColorMatrixD() : new ColorMatrixD(transform), out key)) {
				Resource<Image> cached = _g.GetImage(key, imageOnly);
				if (imageOnly ? cached.Value != null : !cached.IsEmpty) { return cached; }
			}
			Stream stream = null;
			Bitmap bitmap = null;
			BitmapData data = null;
			try {
				byte[] alpha = null;
				bool isJpeg;
				SwfDefineBitsJpeg2BaseTag jpeg2Tag = tag as SwfDefineBitsJpeg2BaseTag;
				// The basic JPEG tag only has a stream; the other JPEG tags also report whether
				// the stream is JPEG, and the third kind may carry alpha data.
				if (jpeg2Tag == null) {
					SwfDefineBitsJpegTag jpegTag = tag as SwfDefineBitsJpegTag;
					if (jpegTag == null) { return Resource<Image>.Empty; }
					stream = jpegTag.NewStream();
					if (stream == null) { return Resource<Image>.Empty; }
					isJpeg = true;
					bitmap = new Bitmap(stream);
				}
				else {
					stream = jpeg2Tag.NewStream(out isJpeg);
					if (stream == null) { return Resource<Image>.Empty; }
					bitmap = new Bitmap(stream);
					SwfDefineBitsJpeg3BaseTag jpeg3Tag = isJpeg ? jpeg2Tag as SwfDefineBitsJpeg3BaseTag : null;
					if (jpeg3Tag != null) {
						alpha = jpeg3Tag.AlphaData.DecompressedData;
						if (alpha == null) {
							// Alpha data is decompressed on first use into one byte per pixel;
							// failure makes the whole image empty.
							alpha = DecompressAndDiscardCompressed(ref jpeg3Tag.AlphaData, bitmap.Width * bitmap.Height);
							if (alpha == null) { return Resource<Image>.Empty; }
						}
					}
				}
				int width = bitmap.Width;
				int height = bitmap.Height;
				PixelFormat format = bitmap.PixelFormat;
				bool colorIndependent, alphaIndependent;
				// With no transform, both color and alpha are treated as independent.
				if (transform == null) {
					colorIndependent = true;
					alphaIndependent = true;
				}
				else {
					colorIndependent = transform.ColorIsIndependent;
					alphaIndependent = transform.AlphaIsIndependent;
				}

				// Indexed bitmaps keep their palette as a PDF indexed color space when color is
				// independent; otherwise every pixel is expanded to RGB through the transform.
				if (format == PixelFormat.Format8bppIndexed) {
					Color[] palette = bitmap.Palette.Entries;
					if (palette == null) { return Resource<Image>.Empty; }
					int paletteCount = palette.Length;
					byte[] paletteColors = colorIndependent ? new byte[3 * paletteCount] : null;
					// A per-palette alpha table is built only when alpha is independent and the
					// transform is not opaque.
					byte[] alphaTable = (!alphaIndependent || transform == null || transform.IsOpaque) ? null : new byte[paletteCount];
					if (paletteColors != null || alphaTable != null) {
						for (int k = 0, n = 0; k < paletteCount; k++, n += 3) {
							if (transform == null) {
								paletteColors[n] = palette[k].R;
								paletteColors[n + 1] = palette[k].G;
								paletteColors[n + 2] = palette[k].B;
							}
							else if (alphaTable == null) {
								Color c = transform.Transform(palette[k]);
								paletteColors[n] = c.R;
								paletteColors[n + 1] = c.G;
								paletteColors[n + 2] = c.B;
							}
							else {
								Color c = transform.Transform(Color.FromArgb(k, palette[k]));
								alphaTable[k] = c.A;
								if (paletteColors != null) {
									paletteColors[n] = c.R;
									paletteColors[n + 1] = c.G;
									paletteColors[n + 2] = c.B;
								}
							}
						}
					}
					try {
						data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format8bppIndexed);
					} catch {
						return Resource<Image>.Empty;
					}
					PdfPixMap pixMap = _g.GetObjectManager().NewPixMap();
					// A mask is made when there is alpha data, when alpha depends on color, or
					// when the table alpha of index 255 is below 255; a palette smaller than 256
					// also gets one when a table exists.
					PdfPixMap mask = (alpha == null && alphaIndependent && (alphaTable == null || paletteCount < 256 || alphaTable[255] == 255)) ? null : _g.GetObjectManager().NewPixMap();
					Resource<Image> result = _g.AddImage(key, new Image(pixMap, mask), imageOnly);
					if (imageOnly ? result.Value == null : result.IsEmpty) { return Resource<Image>.Empty; }
					PdfDictionary pixDict = pixMap.GetAtom() as PdfDictionary;
					if (pixDict == null) { return Resource<Image>.Empty; }
					PdfDictionary maskDict = null;
					if (mask != null) {
						maskDict = mask.GetAtom() as PdfDictionary;
						if (maskDict == null) { return Resource<Image>.Empty; }
					}
					int total = width * height;
					IntPtr scan0 = data.Scan0;
					int stride = data.Stride;
					// For a negative stride the start pointer is moved by (height - 1) strides and
					// the stride negated, so the copy loops always step forward through memory.
					if (stride < 0) {
						scan0 = StaticMath.Offset(scan0, stride * (height - 1));
						stride = -stride;
					}
					// Palette kept and alpha, if any, handled per index or per alpha byte: pixel
					// bytes are copied row by row with no per-pixel work.
					if (colorIndependent && (mask == null || alphaIndependent)) {
						byte[] buffer = null;
						if (stride == width) {
							pixMap.SetData(scan0, total);
						}
						else {
							// Rows are copied in blocks of about 8192 bytes. Example: width 1000
							// gives 8 rows per block; with height 20 the writes cover 8, 8 and 4
							// rows, and the loop ends when no rows remain.
							int rows = 1;
							if (width <= 4096) {
								rows = 8192 / width;
								if (rows > height) { rows = height; }
							}
							int chunk = width * rows;
							if (rows != 1) { buffer = new byte[chunk]; }
							pixMap.SetLength(total);
							IntPtr src = scan0;
							int row = 0;
							do {
								if (rows == 1) {
									pixMap.WriteData(row * width, src, chunk);
									src = StaticMath.Offset(src, stride);
								}
								else {
									for (int pos = 0; pos < chunk; pos += width) {
										SafeUtils.Marshal_Copy(src, buffer, pos, width);
										src = StaticMath.Offset(src, stride);
									}
									pixMap.WriteData(row * width, buffer, 0, chunk);
								}
								row += rows;
								if (height - row < rows) {
									rows = height - row;
									chunk = width * rows;
								}
							} while (rows > 0);
						}
						PdfArray colorSpace = new PdfArray();
						colorSpace.Add(new PdfName(StringTable.Get(1274171521)));
						colorSpace.Add(new PdfName(StringTable.Get(1274215802)));
						colorSpace.AddInt(paletteCount - 1);
						colorSpace.Add(new PdfString(paletteColors));
						pixDict.SetValue(StringTable.Get(1274177390), colorSpace);
						pixDict.SetInt(StringTable.Get(1274174657), int.MaxValue, 8);
						pixDict.SetInt(StringTable.Get(1274193655), int.MaxValue, width);
						pixDict.SetInt(StringTable.Get(1274193635), int.MaxValue, height);
						if (mask != null) {
							// Raw alpha data with no table is copied straight into the mask;
							// otherwise it is mapped through the alpha table, or without alpha
							// data every mask byte takes the table value of index 255.
							if (alpha != null && alphaTable == null) {
								mask.SetData(alpha, 0, total);
							}
							else {
								int maskRows = 1;
								if (width <= 4096) {
									maskRows = 8192 / width;
									if (maskRows > height) { maskRows = height; }
								}
								int maskChunk = width * maskRows;
								if (buffer == null) { buffer = new byte[maskChunk]; }
								mask.SetLength(total);
								if (alpha == null) {
									byte opaqueAlpha = alphaTable[255];
									for (int k = 0; k < maskChunk; k++) { buffer[k] = opaqueAlpha; }
								}
								long alphaPos = 0L;
								int maskRow = 0;
								do {
									if (alpha != null) {
										for (int pos = 0; pos < maskChunk; pos += width) {
											for (int k = 0; k < width; k++) {
												buffer[pos + k] = alphaTable[alpha[alphaPos + k]];
											}
											alphaPos += width;
										}
									}
									mask.WriteData(maskRow * width, buffer, 0, maskChunk);
									maskRow += maskRows;
									if (height - maskRow < maskRows) {
										maskRows = height - maskRow;
										maskChunk = width * maskRows;
									}
								} while (maskRows > 0);
							}
						}
					}
					else if (colorIndependent) {
						// Palette kept but alpha depends on color: every pixel's palette color,
						// with its alpha byte when present, goes through the transform to get its
						// mask value.
						if (stride == width) {
							pixMap.SetData(scan0, total);
						}
						int rows = 1;
						if (width <= 4096) {
							rows = 8192 / width;
							if (rows > height) { rows = height; }
						}
						int chunk = width * rows;
						int alphaOffset;
						byte[] buffer;
						// With one buffer used for both, the pixel rows sit in the first half and
						// the mask bytes in the second; when rows go straight from the bitmap, the
						// buffer holds only mask bytes.
						if (stride == width || rows == 1) {
							alphaOffset = 0;
							buffer = new byte[chunk];
						}
						else {
							alphaOffset = chunk;
							buffer = new byte[2 * chunk];
						}
						pixMap.SetLength(total);
						IntPtr src = scan0;
						int row = 0;
						do {
							if (stride != width && rows == 1) {
								pixMap.WriteData(row * width, src, chunk);
							}
							long alphaRow = (long)row * width;
							for (int pos = 0; pos < chunk; pos += width) {
								if (stride != width && rows != 1) {
									SafeUtils.Marshal_Copy(src, buffer, pos, width);
								}
								for (int k = 0; k < width; k++) {
									Color c = palette[SafeUtils.Marshal_ReadByte(src, k)];
									c = transform.Transform(alpha == null ? c : Color.FromArgb(alpha[alphaRow + k], c));
									buffer[alphaOffset + pos + k] = c.A;
								}
								src = StaticMath.Offset(src, stride);
								alphaRow += width;
							}
							int offset = row * width;
							if (stride != width && rows != 1) {
								pixMap.WriteData(offset, buffer, 0, chunk);
							}
							mask.WriteData(offset, buffer, alphaOffset, chunk);
							row += rows;
							if (height - row < rows) {
								rows = height - row;
								chunk = width * rows;
							}
						} while (rows > 0);
						PdfArray colorSpace = new PdfArray();
						colorSpace.Add(new PdfName(StringTable.Get(1274171521)));
						colorSpace.Add(new PdfName(StringTable.Get(1274215802)));
						colorSpace.AddInt(paletteCount - 1);
						colorSpace.Add(new PdfString(paletteColors));
						pixDict.SetValue(StringTable.Get(1274177390), colorSpace);
						pixDict.SetInt(StringTable.Get(1274174657), int.MaxValue, 8);
						pixDict.SetInt(StringTable.Get(1274193655), int.MaxValue, width);
						pixDict.SetInt(StringTable.Get(1274193635), int.MaxValue, height);
					}
					else {
						// Color depends on the transform: every pixel becomes three transformed
						// RGB bytes; mask bytes go after them in the same buffer unless raw alpha
						// can be copied straight or no mask exists.
						int rows = 1;
						if (width <= 4096) {
							rows = 8192 / width;
							if (rows > height) { rows = height; }
						}
						int rowBytes = 3 * width;
						int chunk = width * rows;
						int colorChunk = 3 * chunk;
						int alphaStart = colorChunk;
						bool skipAlpha;
						byte[] buffer;
						if (stride == width && alpha != null && alphaTable == null) {
							mask.SetData(alpha, 0, total);
							skipAlpha = true;
							buffer = new byte[colorChunk];
						}
						else if (mask != null) {
							mask.SetLength(total);
							skipAlpha = false;
							buffer = new byte[colorChunk + chunk];
						}
						else {
							skipAlpha = true;
							buffer = new byte[colorChunk];
						}
						pixMap.SetLength(3 * total);
						IntPtr src = scan0;
						int row = 0;
						do {
							int alphaPos = alphaStart;
							long alphaRow = (long)row * width;
							for (int pos = 0; pos < colorChunk; pos += rowBytes) {
								for (int k = 0, n = pos; k < width; k++, n += 3) {
									Color c = palette[SafeUtils.Marshal_ReadByte(src, k)];
									c = transform.Transform(alpha == null ? c : Color.FromArgb(alpha[alphaRow + k], c));
									buffer[n] = c.R;
									buffer[n + 1] = c.G;
									buffer[n + 2] = c.B;
									if (!skipAlpha) {
										buffer[alphaPos + k] = c.A;
									}
								}
								src = StaticMath.Offset(src, stride);
								alphaPos += width;
								alphaRow += width;
							}
							int offset = row * width;
							pixMap.WriteData(3 * offset, buffer, 0, colorChunk);
							if (!skipAlpha) {
								mask.WriteData(offset, buffer, alphaStart, chunk);
							}
							row += rows;
							if (height - row < rows) {
								rows = height - row;
								chunk = width * rows;
								colorChunk = 3 * chunk;
							}
						} while (rows > 0);
						pixDict.SetValue(StringTable.Get(1274177390), new PdfName(StringTable.Get(1274215802)));
						pixDict.SetInt(StringTable.Get(1274174657), int.MaxValue, 8);
						pixDict.SetInt(StringTable.Get(1274193655), int.MaxValue, width);
						pixDict.SetInt(StringTable.Get(1274193635), int.MaxValue, height);
					}
					if (maskDict != null) {
						maskDict.SetValue(StringTable.Get(1274177390), new PdfName(StringTable.Get(1274215689)));
						maskDict.SetInt(StringTable.Get(1274174657), int.MaxValue, 8);
						maskDict.SetInt(StringTable.Get(1274193655), int.MaxValue, width);
						maskDict.SetInt(StringTable.Get(1274193635), int.MaxValue, height);
					}
					OnProcessedImage(OnProcessingImage(width, height), result.Value);
					return result;
				}
				else {
					// No mask is needed when there is no alpha data and the transform, if any, is
					// opaque.
					bool noMask = alpha == null && (transform == null || transform.IsOpaque);
					// An untransformed 24-bit JPEG held in memory is stored as its original
					// compressed bytes, so the bitmap is only locked when pixels must be read.
					bool passJpeg = isJpeg && colorIndependent && format == PixelFormat.Format24bppRgb && stream is MemoryStream;
					if (!passJpeg || !noMask) {
						try {
							data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
						} catch {
							return Resource<Image>.Empty;
						}
					}
					PdfPixMap pixMap = _g.GetObjectManager().NewPixMap();
					PdfPixMap mask = noMask ? null : _g.GetObjectManager().NewPixMap();
					Resource<Image> result = _g.AddImage(key, new Image(pixMap, mask), imageOnly);
					if (imageOnly ? result.Value == null : result.IsEmpty) { return Resource<Image>.Empty; }
					PdfDictionary pixDict = pixMap.GetAtom() as PdfDictionary;
					if (pixDict == null) { return Resource<Image>.Empty; }
					PdfDictionary maskDict = null;
					if (mask != null) {
						maskDict = mask.GetAtom() as PdfDictionary;
						if (maskDict == null) { return Resource<Image>.Empty; }
					}
					int rowBytes = 3 * width;
					int totalBytes = 0;
					if (!passJpeg) {
						totalBytes = rowBytes * height;
					}
					IntPtr scan0 = IntPtr.Zero;
					int stride = 0;
					if (data != null) {
						scan0 = data.Scan0;
						stride = data.Stride;
						if (stride < 0) {
							scan0 = StaticMath.Offset(scan0, stride * (height - 1));
							stride = -stride;
						}
					}
					if (mask == null || (alphaIndependent && (colorIndependent || alpha == null))) {
						if (passJpeg) {
							// The JPEG bytes are stored from the tag's stream start index, and
							// info is recorded on the pixmap with a string-table key and value.
							pixMap.SetData(((MemoryStream)stream).GetBuffer(), tag.JpegStreamStartIndex, checked((int)stream.Length));
							_g.SetInfo(pixMap.GetID(), StringTable.Get(1274252970), StringTable.Get(1274193526));
						}
						else {
							int rows = 1;
							if (rowBytes <= 4096) {
								rows = 8192 / rowBytes;
								if (rows > height) { rows = height; }
							}
							int chunk = rowBytes * rows;
							byte[] buffer = new byte[chunk];
							pixMap.SetLength(totalBytes);
							IntPtr src = scan0;
							int row = 0;
							do {
								for (int pos = 0; pos < chunk; pos += rowBytes) {
									for (int k = 0, s = 0, n = pos; k < width; k++, s += 3, n += 3) {
										if (transform == null) {
											// The locked 24-bit bitmap stores each pixel's bytes
											// in blue, green, red order, so they are swapped into
											// RGB here.
											buffer[n] = SafeUtils.Marshal_ReadByte(src, s + 2);
											buffer[n + 1] = SafeUtils.Marshal_ReadByte(src, s + 1);
											buffer[n + 2] = SafeUtils.Marshal_ReadByte(src, s);
										}
										else {
											Color c = transform.Transform(Color.FromArgb(SafeUtils.Marshal_ReadByte(src, s + 2), SafeUtils.Marshal_ReadByte(src, s + 1), SafeUtils.Marshal_ReadByte(src, s)));
											buffer[n] = c.R;
											buffer[n + 1] = c.G;
											buffer[n + 2] = c.B;
										}
									}
									src = StaticMath.Offset(src, stride);
								}
								pixMap.WriteData(row * rowBytes, buffer, 0, chunk);
								row += rows;
								if (height - row < rows) {
									rows = height - row;
									chunk = rowBytes * rows;
								}
							} while (rows > 0);
						}
						if (mask != null) {
							int maskTotal = width * height;
							// Without a transform, raw alpha data becomes the mask as it is.
							if (transform == null) {
								mask.SetData(alpha, 0, maskTotal);
							}
							else {
								int maskRows = 1;
								if (width <= 4096) {
									maskRows = 8192 / width;
									if (maskRows > height) { maskRows = height; }
								}
								int maskChunk = width * maskRows;
								byte[] maskBuffer = new byte[maskChunk];
								mask.SetLength(maskTotal);
								byte[] alphaTable = null;
								if (alpha == null) {
									// Without alpha data every mask byte is the transformed alpha
									// of opaque black; with it, a 256-entry table maps each alpha
									// through the transform.
									byte opaqueAlpha = transform.Transform(Color.FromArgb(255, 0, 0, 0)).A;
									for (int k = 0; k < maskChunk; k++) { maskBuffer[k] = opaqueAlpha; }
								}
								else {
									alphaTable = new byte[256];
									for (int k = 0; k < 256; k++) {
										alphaTable[k] = transform.Transform(Color.FromArgb(k, 0, 0, 0)).A;
									}
								}
								long alphaPos = 0L;
								int maskRow = 0;
								do {
									if (alpha != null) {
										for (int pos = 0; pos < maskChunk; pos += width) {
											for (int k = 0; k < width; k++) {
												maskBuffer[pos + k] = alphaTable[alpha[alphaPos + k]];
											}
											alphaPos += width;
										}
									}
									mask.WriteData(maskRow * width, maskBuffer, 0, maskChunk);
									maskRow += maskRows;
									if (height - maskRow < maskRows) {
										maskRows = height - maskRow;
										maskChunk = width * maskRows;
									}
								} while (maskRows > 0);
							}
						}
					}
					else {
						// Alpha depends on color, or color depends on the transform with alpha
						// data present: each pixel is transformed with its alpha byte, giving RGB
						// and mask bytes in one buffer; stored JPEG bytes still get a mask.
						int rows = 1;
						if (rowBytes <= 4096) {
							rows = 8192 / rowBytes;
							if (rows > height) { rows = height; }
						}
						int chunk = rowBytes * rows;
						int maskChunk = width * rows;
						int colorSize = passJpeg ? 0 : chunk;
						byte[] buffer = new byte[colorSize + maskChunk];
						if (passJpeg) {
							pixMap.SetData(((MemoryStream)stream).GetBuffer(), tag.JpegStreamStartIndex, checked((int)stream.Length));
							_g.SetInfo(pixMap.GetID(), StringTable.Get(1274252970), StringTable.Get(1274193526));
						}
						else {
							pixMap.SetLength(totalBytes);
						}
						mask.SetLength(width * height);
						IntPtr src = scan0;
						int row = 0;
						do {
							int alphaPos = colorSize;
							long alphaRow = (long)row * width;
							for (int pos = 0; pos < chunk; pos += rowBytes) {
								for (int k = 0, s = 0, n = pos; k < width; k++, s += 3, n += 3) {
									Color c = transform.Transform(Color.FromArgb(alpha[alphaRow + k], SafeUtils.Marshal_ReadByte(src, s + 2), SafeUtils.Marshal_ReadByte(src, s + 1), SafeUtils.Marshal_ReadByte(src, s)));
									if (!passJpeg) {
										buffer[n] = c.R;
										buffer[n + 1] = c.G;
										buffer[n + 2] = c.B;
									}
									buffer[alphaPos + k] = c.A;
								}
								src = StaticMath.Offset(src, stride);
								alphaPos += width;
								alphaRow += width;
							}
							if (!passJpeg) {
								pixMap.WriteData(row * rowBytes, buffer, 0, chunk);
							}
							mask.WriteData(row * width, buffer, colorSize, maskChunk);
							row += rows;
							if (height - row < rows) {
								rows = height - row;
								chunk = rowBytes * rows;
								maskChunk = width * rows;
							}
						} while (rows > 0);
					}
					pixDict.SetValue(StringTable.Get(1274177390), new PdfName(StringTable.Get(1274215802)));
					pixDict.SetInt(StringTable.Get(1274174657), int.MaxValue, 8);
					pixDict.SetInt(StringTable.Get(1274193655), int.MaxValue, width);
					pixDict.SetInt(StringTable.Get(1274193635), int.MaxValue, height);
					if (maskDict != null) {
						maskDict.SetValue(StringTable.Get(1274177390), new PdfName(StringTable.Get(1274215689)));
						maskDict.SetInt(StringTable.Get(1274174657), int.MaxValue, 8);
						maskDict.SetInt(StringTable.Get(1274193655), int.MaxValue, width);
						maskDict.SetInt(StringTable.Get(1274193635), int.MaxValue, height);
					}
					OnProcessedImage(OnProcessingImage(width, height), result.Value);
					return result;
				}
			} catch {
			} finally {
				if (data != null) { bitmap.UnlockBits(data); }
				if (bitmap != null) { bitmap.Dispose(); }
				if (stream != null) { stream.Dispose(); }
			}
			return Resource<Image>.Empty;
		} // GetImage

		/// <summary>
		/// Lossless bitmaps: 32-bit data has four bytes per pixel and is read as RGB; 16-bit data
		/// has rows padded to four bytes. Example: width 3 gives 3 + 6 = 9, rounded down to 8.
		/// </summary>
		private Resource<Image> GetImage(SwfDefineBitsLossLessTag tag, ISwfColorTransform colorTransform, bool imageOnly) {
			if (tag.Data == null || tag.Width <= 0 || tag.Height <= 0) { return Resource<Image>.Empty; }
			switch (tag.PixelFormat) {
				case SwfDefineBitsLossLessTag.OpaquePixelFormat.Format32bppRgb:
					return GetImage((SwfDefineBitsLossLessBaseTag)tag, colorTransform, imageOnly, 4 * tag.Width, PixelFormat.Format24bppRgb);
				case SwfDefineBitsLossLessTag.OpaquePixelFormat.Format16bppRgb555:
					int stride = 3 + 2 * tag.Width;
					return GetImage((SwfDefineBitsLossLessBaseTag)tag, colorTransform, imageOnly, stride - stride % 4, PixelFormat.Format16bppRgb555);
				case SwfDefineBitsLossLessTag.OpaquePixelFormat.Format8bppIndexed:
					return GetImage8bppIndexed(tag, colorTransform, imageOnly, true);
				default:
					return Resource<Image>.Empty;
			}
		} // GetImage

		/// <summary>
		/// Transparent lossless bitmaps are either premultiplied 32-bit pixels or palette indexes
		/// with RGBA entries.
		/// </summary>
		private Resource<Image> GetImage(SwfDefineBitsLossLess2Tag tag, ISwfColorTransform colorTransform, bool imageOnly) {
			if (tag.Data == null || tag.Width <= 0 || tag.Height <= 0) { return Resource<Image>.Empty; }
			switch (tag.PixelFormat) {
				case SwfDefineBitsLossLess2Tag.TransparentPixelFormat.Format32bppPArgb:
					return GetImage((SwfDefineBitsLossLessBaseTag)tag, colorTransform, imageOnly, 4 * tag.Width, PixelFormat.Format32bppPArgb);
				case SwfDefineBitsLossLess2Tag.TransparentPixelFormat.Format8bppIndexed:
					return GetImage8bppIndexed(tag, colorTransform, imageOnly, false);
				default:
					return Resource<Image>.Empty;
			}
		} // GetImage

		/// <summary>
		/// Expands decompressed lossless pixels into 8-bit RGB and, when the format has alpha or
		/// the transform is not opaque, an 8-bit soft mask; rows are written in blocks of about
		/// 8192 bytes.
		/// </summary>
		private Resource<Image> GetImage(SwfDefineBitsLossLessBaseTag tag, ISwfColorTransform colorTransform, bool imageOnly, int sourceStride, PixelFormat pixelFormat) {
			ISwfColorTransform transform = GetNullableEffectiveColorTransform(colorTransform);
			SwfPdfObjectManager.ImageKey key;
			Resource<Image> result;
			if (!_g.AddImageKey(tag, transform == null ? new ColorMatrixD() : new ColorMatrixD(transform), out key)) {
				result = _g.GetImage(key, imageOnly);
				if (imageOnly ? result.Value != null : !result.IsEmpty) { return result; }
			}
			byte[] data = tag.Data.DecompressedData;
			if (data == null) {
				// The data is decompressed on first use with sourceStride × height expected bytes;
				// failure gives an empty resource.
				data = DecompressAndDiscardCompressed(ref tag.Data, sourceStride * tag.Height);
				if (data == null) { return Resource<Image>.Empty; }
			}
			PdfPixMap pixMap = _g.GetObjectManager().NewPixMap();
			PdfPixMap mask = null;
			if ((pixelFormat & (PixelFormat.Alpha | PixelFormat.PAlpha)) != 0 || (transform != null && !transform.IsOpaque)) {
				mask = _g.GetObjectManager().NewPixMap();
			}
			result = _g.AddImage(key, new Image(pixMap, mask), imageOnly);
			if (imageOnly ? result.Value == null : result.IsEmpty) { return Resource<Image>.Empty; }
			PdfDictionary pixDict = pixMap.GetAtom() as PdfDictionary;
			if (pixDict == null) { return Resource<Image>.Empty; }
			PdfDictionary maskDict = null;
			if (mask != null) {
				maskDict = mask.GetAtom() as PdfDictionary;
				if (maskDict == null) { return Resource<Image>.Empty; }
			}
			int width = tag.Width;
			int height = tag.Height;
			switch (pixelFormat) {
				// Each source pixel is four bytes and the first is skipped; with a transform, its
				// alpha result feeds the mask when one exists.
				case PixelFormat.Format24bppRgb: {
						int rowBytes = 3 * width;
						pixMap.SetLength(rowBytes * height);
						int rows = 1;
						if (rowBytes <= 4096) {
							rows = 8192 / rowBytes;
							if (rows > height) { rows = height; }
						}
						int chunk = rowBytes * rows;
						int alphaStart = chunk;
						int maskChunk;
						byte[] buffer;
						if (mask == null) {
							maskChunk = 0;
							buffer = new byte[chunk];
						}
						else {
							maskChunk = width * rows;
							buffer = new byte[chunk + maskChunk];
							mask.SetLength(width * height);
						}
						long src = 0L;
						int row = 0;
						do {
							int alphaPos = alphaStart;
							for (int pos = 0; pos < chunk; pos += rowBytes) {
								long p = src;
								for (int k = 0, n = pos; k < width; k++, p += 4L, n += 3) {
									if (transform == null) {
										buffer[n] = data[p + 1L];
										buffer[n + 1] = data[p + 2L];
										buffer[n + 2] = data[p + 3L];
									}
									else {
										Color c = transform.Transform(Color.FromArgb(data[p + 1L], data[p + 2L], data[p + 3L]));
										buffer[n] = c.R;
										buffer[n + 1] = c.G;
										buffer[n + 2] = c.B;
										if (mask != null) { buffer[alphaPos + k] = c.A; }
									}
								}
								src += sourceStride;
								alphaPos += width;
							}
							pixMap.WriteData(row * rowBytes, buffer, 0, chunk);
							if (mask != null) {
								mask.WriteData(row * width, buffer, alphaStart, maskChunk);
							}
							row += rows;
							if (height - row < rows) {
								rows = height - row;
								chunk = rowBytes * rows;
								maskChunk = width * rows;
							}
						} while (rows > 0);
						break;
					}
				case PixelFormat.Format16bppRgb555: {
						int rowBytes = 3 * width;
						pixMap.SetLength(rowBytes * height);
						int rows = 1;
						if (rowBytes <= 4096) {
							rows = 8192 / rowBytes;
							if (rows > height) { rows = height; }
						}
						int chunk = rowBytes * rows;
						int alphaStart = chunk;
						int maskChunk;
						byte[] buffer;
						if (mask == null) {
							maskChunk = 0;
							buffer = new byte[chunk];
						}
						else {
							maskChunk = width * rows;
							buffer = new byte[chunk + maskChunk];
							mask.SetLength(width * height);
						}
						long src = 0L;
						int row = 0;
						do {
							int alphaPos = alphaStart;
							for (int pos = 0; pos < chunk; pos += rowBytes) {
								long p = src;
								for (int k = 0, n = pos; k < width; k++, p += 2L, n += 3) {
									// 16-bit pixels are read high byte first; each 5-bit channel
									// is widened by repeating its top three bits. Example: value
									// 0x4000 gives red 128 | 4 = 132, and 0x7FFF gives 255 for
									// every channel.
									int value = data[p] << 8 | data[p + 1L];
									int r = (value >> 7 & 248) | (value >> 12 & 7);
									int gr = (value >> 2 & 248) | (value >> 7 & 7);
									int bl = (value << 3 & 248) | (value >> 2 & 7);
									if (transform == null) {
										buffer[n] = (byte)r;
										buffer[n + 1] = (byte)gr;
										buffer[n + 2] = (byte)bl;
									}
									else {
										Color c = transform.Transform(Color.FromArgb(r, gr, bl));
										buffer[n] = c.R;
										buffer[n + 1] = c.G;
										buffer[n + 2] = c.B;
										if (mask != null) { buffer[alphaPos + k] = c.A; }
									}
								}
								src += sourceStride;
								alphaPos += width;
							}
							pixMap.WriteData(row * rowBytes, buffer, 0, chunk);
							if (mask != null) {
								mask.WriteData(row * width, buffer, alphaStart, maskChunk);
							}
							row += rows;
							if (height - row < rows) {
								rows = height - row;
								chunk = rowBytes * rows;
								maskChunk = width * rows;
							}
						} while (rows > 0);
						break;
					}
				case PixelFormat.Format32bppPArgb: {
						int rowBytes = 3 * width;
						pixMap.SetLength(rowBytes * height);
						int rows = 1;
						if (rowBytes <= 4096) {
							rows = 8192 / rowBytes;
							if (rows > height) { rows = height; }
						}
						int chunk = rowBytes * rows;
						int maskChunk = width * rows;
						int alphaStart = chunk;
						byte[] buffer = new byte[chunk + maskChunk];
						mask.SetLength(width * height);
						long src = 0L;
						int row = 0;
						do {
							int alphaPos = alphaStart;
							for (int pos = 0; pos < chunk; pos += rowBytes) {
								long p = src;
								for (int k = 0, n = pos; k < width; k++, p += 4L, n += 3) {
									byte a = data[p];
									if (transform == null) {
										// Fully transparent or opaque pixels are copied; others
										// are un-premultiplied with rounding. Example: alpha 128,
										// stored 64 gives (64·255 + 64) / 128 = 128.
										if (a <= 0 || a >= 255) {
											buffer[n] = data[p + 1L];
											buffer[n + 1] = data[p + 2L];
											buffer[n + 2] = data[p + 3L];
										}
										else {
											int half = a / 2;
											buffer[n] = StaticMath.ClampToByte((data[p + 1L] * 255 + half) / a);
											buffer[n + 1] = StaticMath.ClampToByte((data[p + 2L] * 255 + half) / a);
											buffer[n + 2] = StaticMath.ClampToByte((data[p + 3L] * 255 + half) / a);
										}
										buffer[alphaPos + k] = a;
									}
									else {
										Color c;
										if (a <= 0 || a >= 255) {
											c = Color.FromArgb(a, data[p + 1L], data[p + 2L], data[p + 3L]);
										}
										else {
											c = Color.FromArgb(a, StaticMath.ClampToByte(data[p + 1L] * 255 / a), StaticMath.ClampToByte(data[p + 2L] * 255 / a), StaticMath.ClampToByte(data[p + 3L] * 255 / a));
										}
										c = transform.Transform(c);
										buffer[n] = c.R;
										buffer[n + 1] = c.G;
										buffer[n + 2] = c.B;
										buffer[alphaPos + k] = c.A;
									}
								}
								src += sourceStride;
								alphaPos += width;
							}
							pixMap.WriteData(row * rowBytes, buffer, 0, chunk);
							mask.WriteData(row * width, buffer, alphaStart, maskChunk);
							row += rows;
							if (height - row < rows) {
								rows = height - row;
								chunk = rowBytes * rows;
								maskChunk = width * rows;
							}
						} while (rows > 0);
						break;
					}
				default:
					throw new NotSupportedException(String.Format(StringTable.Get(1274232794), pixelFormat));
			}
			pixDict.SetValue(StringTable.Get(1274177390), new PdfName(StringTable.Get(1274215802)));
			pixDict.SetInt(StringTable.Get(1274174657), int.MaxValue, 8);
			pixDict.SetInt(StringTable.Get(1274193655), int.MaxValue, width);
			pixDict.SetInt(StringTable.Get(1274193635), int.MaxValue, height);
			if (maskDict != null) {
				maskDict.SetValue(StringTable.Get(1274177390), new PdfName(StringTable.Get(1274215689)));
				maskDict.SetInt(StringTable.Get(1274174657), int.MaxValue, 8);
				maskDict.SetInt(StringTable.Get(1274193655), int.MaxValue, width);
				maskDict.SetInt(StringTable.Get(1274193635), int.MaxValue, height);
			}
			OnProcessedImage(OnProcessingImage(width, height), result.Value);
			return result;
		} // GetImage

		/// <summary>
		/// Decodes a palette bitmap into an indexed color space and, when any transformed palette
		/// alpha is below 255, a soft mask looked up per index. paletteIsOpaque selects three-byte
		/// RGB entries over four-byte RGBA ones.
		/// </summary>
		private Resource<Image> GetImage8bppIndexed(SwfDefineBitsLossLessBaseTag tag, ISwfColorTransform colorTransform, bool imageOnly, bool paletteIsOpaque) {
			ISwfColorTransform transform = GetNullableEffectiveColorTransform(colorTransform);
			SwfPdfObjectManager.ImageKey key;
			Resource<Image> result;
			if (!_g.AddImageKey(tag, transform == null ? new ColorMatrixD() : new ColorMatrixD(transform), out key)) {
				result = _g.GetImage(key, imageOnly);
				if (imageOnly ? result.Value != null : !result.IsEmpty) { return result; }
			}
			Color[] palette = tag.Palette;
			int paletteCount = palette.Length;
			int paletteSize = paletteIsOpaque ? 3 * paletteCount : 4 * paletteCount;
			// Source rows are padded to four bytes. Example: width 5 gives 8, width 4 stays 4.
			int sourceStride = tag.Width + 3 - (tag.Width + 3) % 4;
			int dataSize = tag.Height * sourceStride;
			byte[] paletteColors = new byte[3 * paletteCount];
			byte[] paletteAlphas = (paletteIsOpaque && (transform == null || transform.IsOpaque)) ? null : new byte[paletteCount];
			bool hasAlpha = false;
			byte[] data = tag.Data.DecompressedData;
			if (data == null) {
				// On first decompression the palette is read from the front of the data, three or
				// four bytes per entry, and the pixel rows follow it.
				data = DecompressAndDiscardCompressed(ref tag.Data, paletteSize + dataSize);
				if (data == null) { return Resource<Image>.Empty; }
				for (int k = 0; k < paletteCount; k++) {
					palette[k] = paletteIsOpaque ? SwfDefineBitsLossLessTag.ToRgb(data, 3 * k) : SwfDefineBitsLossLess2Tag.ToRgba(data, 4 * k);
				}
			}
			for (int k = 0, n = 0; k < paletteCount; k++, n += 3) {
				Color c = transform == null ? palette[k] : transform.Transform(palette[k]);
				paletteColors[n] = c.R;
				paletteColors[n + 1] = c.G;
				paletteColors[n + 2] = c.B;
				if (paletteAlphas != null) {
					paletteAlphas[k] = c.A;
					if (c.A < 255) { hasAlpha = true; }
				}
			}
			PdfPixMap pixMap = _g.GetObjectManager().NewPixMap();
			// hasAlpha is only set when alphas are tracked, so an opaque palette with an opaque
			// transform never gets a mask.
			PdfPixMap mask = !hasAlpha ? null : _g.GetObjectManager().NewPixMap();
			result = _g.AddImage(key, new Image(pixMap, mask), imageOnly);
			if (imageOnly ? result.Value == null : result.IsEmpty) { return Resource<Image>.Empty; }
			PdfDictionary pixDict = pixMap.GetAtom() as PdfDictionary;
			if (pixDict == null) { return Resource<Image>.Empty; }
			PdfDictionary maskDict = null;
			if (mask != null) {
				maskDict = mask.GetAtom() as PdfDictionary;
				if (maskDict == null) { return Resource<Image>.Empty; }
			}
			int width = tag.Width;
			// Unpadded rows are handed over directly, starting after the palette bytes; rows are
			// then copied only when padded or when a mask must be built.
			if (sourceStride == width) {
				pixMap.SetData(data, paletteSize, dataSize);
			}
			if (sourceStride != width || mask != null) {
				int rows = 1;
				if (width <= 4096) {
					rows = 8192 / width;
					if (rows > tag.Height) { rows = tag.Height; }
				}
				int chunk = width * rows;
				int total = width * tag.Height;
				int maskOffset;
				byte[] buffer;
				if (sourceStride == width) {
					maskOffset = 0;
					buffer = new byte[chunk];
				}
				else {
					maskOffset = chunk;
					if (mask == null) { buffer = new byte[chunk]; }
					else { buffer = new byte[2 * chunk]; }
					pixMap.SetLength(total);
				}
				if (mask != null) {
					mask.SetLength(total);
				}
				long src = paletteSize;
				int row = 0;
				do {
					for (int pos = 0; pos < chunk; pos += width) {
						if (sourceStride != width) {
							Array.Copy(data, src, buffer, pos, width);
						}
						if (mask != null) {
							for (int k = 0; k < width; k++) {
								byte index = data[src + k];
								// An index past the palette is treated as fully opaque in the
								// mask.
								buffer[maskOffset + pos + k] = index >= paletteAlphas.Length ? (byte)255 : paletteAlphas[index];
							}
						}
						src += sourceStride;
					}
					int offset = row * width;
					if (sourceStride != width) {
						pixMap.WriteData(offset, buffer, 0, chunk);
					}
					if (mask != null) {
						mask.WriteData(offset, buffer, maskOffset, chunk);
					}
					row += rows;
					if (tag.Height - row < rows) {
						rows = tag.Height - row;
						chunk = width * rows;
					}
				} while (rows > 0);
			}
			PdfArray colorSpace = new PdfArray();
			colorSpace.Add(new PdfName(StringTable.Get(1274171521)));
			colorSpace.Add(new PdfName(StringTable.Get(1274215802)));
			colorSpace.AddInt(paletteCount - 1);
			colorSpace.Add(new PdfString(paletteColors));
			pixDict.SetValue(StringTable.Get(1274177390), colorSpace);
			pixDict.SetInt(StringTable.Get(1274174657), int.MaxValue, 8);
			pixDict.SetInt(StringTable.Get(1274193655), int.MaxValue, tag.Width);
			pixDict.SetInt(StringTable.Get(1274193635), int.MaxValue, tag.Height);
			if (maskDict != null) {
				maskDict.SetValue(StringTable.Get(1274177390), new PdfName(StringTable.Get(1274215689)));
				maskDict.SetInt(StringTable.Get(1274174657), int.MaxValue, 8);
				maskDict.SetInt(StringTable.Get(1274193655), int.MaxValue, tag.Width);
				maskDict.SetInt(StringTable.Get(1274193635), int.MaxValue, tag.Height);
			}
			OnProcessedImage(OnProcessingImage((int)tag.Width, (int)tag.Height), result.Value);
			return result;
		} // GetImage8bppIndexed

		/// <summary>
		/// Tracks the graphics redirected for one placement's blend mode and drop shadow filters.
		/// Begin swaps in child graphics; End composites them back onto the graphics saved in its
		/// fields, in the reverse order of Begin.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		private struct AlphaBlender {
			private SwfPdfGraphics _oldBlendG;
			private SwfPdfGraphics _oldFilterG;

			/// <summary>
			/// In opaque mode no blend group is made; only Invert returns true, which tells the
			/// caller to draw in opaque color.
			/// </summary>
			public bool Begin(ref SwfPdfGraphics g, SwfBlendMode mode, ISwfFilter[] filterList, bool useOpaqueColor) {
				bool addedGroup = false;
				if (!useOpaqueColor) {
					addedGroup = BeginBlend(ref g, mode);
				}
				BeginFilter(ref g, filterList);
				return addedGroup;
			} // Begin

			/// <summary>
			/// The filter child was created after the blend child, so it is closed first; saved
			/// tells EndBlend whether a Restore will follow anyway.
			/// </summary>
			public void End(ref SwfPdfGraphics g, SwfBlendMode mode, ISwfFilter[] filterList, PdfColor opaqueColor, bool saved) {
				EndFilter(ref g, filterList, opaqueColor);
				EndBlend(ref g, mode, saved);
			} // End

			/// <summary>
			/// Every blend mode listed gets a child graphics; other modes draw straight into g.
			/// </summary>
			private bool BeginBlend(ref SwfPdfGraphics g, SwfBlendMode mode) {
				switch (mode) {
					case SwfBlendMode.Multiply:
					case SwfBlendMode.Screen:
					case SwfBlendMode.Lighten:
					case SwfBlendMode.Darken:
					case SwfBlendMode.Difference:
					case SwfBlendMode.Add:
					case SwfBlendMode.Subtract:
					case SwfBlendMode.Overlay:
					case SwfBlendMode.HardLight:
						_oldBlendG = g;
						g = g.NewChild();
						return false;
					case SwfBlendMode.Invert:
						_oldBlendG = g;
						g = g.NewChild();
						return true;
				}
				return false;
			} // BeginBlend

			/// <summary>
			/// Restores g, then draws the child's content as a transparency group form with the
			/// mapped PDF blend mode. A child that drew nothing, or any resource that cannot be
			/// made, leaves nothing drawn.
			/// </summary>
			private void EndBlend(ref SwfPdfGraphics g, SwfBlendMode mode, bool saved) {
				if (_oldBlendG == null) { return; }
				SwfPdfGraphics blendG = g;
				g = _oldBlendG;
				if (blendG.Bounds == null) { return; }

				PdfBlendMode cbm = PdfBlendMode.Unknown;
				PdfBlendMode bm;
				PdfObject extGState2 = null;
				switch (mode) {
					case SwfBlendMode.Multiply: bm = PdfBlendMode.Multiply; break;
					case SwfBlendMode.Screen: bm = PdfBlendMode.Screen; break;
					case SwfBlendMode.Lighten: bm = PdfBlendMode.Lighten; break;
					case SwfBlendMode.Darken: bm = PdfBlendMode.Darken; break;
					case SwfBlendMode.Difference: bm = PdfBlendMode.Difference; break;
					case SwfBlendMode.Overlay: bm = PdfBlendMode.Overlay; break;
					case SwfBlendMode.HardLight: bm = PdfBlendMode.HardLight; break;
					// Add and Subtract use two passes: the group is drawn first with Add or
					// Lighten, then again with Screen or Difference.
					case SwfBlendMode.Add: cbm = PdfBlendMode.Add; bm = PdfBlendMode.Screen; break;
					case SwfBlendMode.Subtract: cbm = PdfBlendMode.Lighten; bm = PdfBlendMode.Difference; break;
					case SwfBlendMode.Invert: bm = PdfBlendMode.Negation; break;
					default: return;
				}
				PdfObjectManager objectManager = blendG.GetObjectManager();
				if (cbm != PdfBlendMode.Unknown) {
					extGState2 = objectManager.GetBlendModeExtGState(cbm);
					if (extGState2 == null) { return; }
				}
				PdfObject extGState = objectManager.GetBlendModeExtGState(bm);
				if (extGState == null) { return; }
				PdfStreamObject group = blendG.NewTransparencyGroup(false);
				if (group == null) { return; }
				Resource<PdfObject> colorResource;
				if (extGState2 != null) {
					colorResource = _oldBlendG.AddExtGState(extGState2);
					if (colorResource.IsEmpty) { return; }
				}
				else { colorResource = new Resource<PdfObject>(); }
				Resource<PdfObject> resource = _oldBlendG.AddExtGState(extGState);
				if (resource.IsEmpty) { return; }
				Resource<FormXObject> formObject = _oldBlendG.AddFormXObject(new FormXObject(group, blendG.Bounds));
				if (formObject.IsEmpty) { return; }
				if (!colorResource.IsEmpty) {
					_oldBlendG.Save();
					_oldBlendG.ContentStream.SetExtGState(colorResource.Name);
					_oldBlendG.DoFormXObject(formObject);
					_oldBlendG.Restore();
				}
				// The blend ExtGState is wrapped in Save and Restore unless the caller's own
				// Restore will undo it.
				if (!saved) { _oldBlendG.Save(); }
				_oldBlendG.ContentStream.SetExtGState(resource.Name);
				_oldBlendG.DoFormXObject(formObject);
				if (!saved) { _oldBlendG.Restore(); }
				// The child's content is cleared once it has been drawn through the form.
				blendG.ClearContent();
			} // EndBlend

			/// <summary>
			/// Only the first drop shadow filter matters; it sends all following drawing into one
			/// child graphics.
			/// </summary>
			private void BeginFilter(ref SwfPdfGraphics g, ISwfFilter[] filterList) {
				if (filterList == null) { return; }
				for (int i = 0; i < filterList.Length; i++) {
					ISwfDropShadowFilter dropShadowFilter = filterList[i] as ISwfDropShadowFilter;
					if (dropShadowFilter != null) {
						_oldFilterG = g;
						g = g.NewChild();
						return;
					}
				}
			} // BeginFilter

			/// <summary>
			/// Draws each outer drop shadow as a shadow-colored rectangle over the child's bounds,
			/// masked by the child's content and offset by the filter's distance and angle, then
			/// draws the content itself when hideObject is set. The child's content is cleared at
			/// the end.
			/// </summary>
			private void EndFilter(ref SwfPdfGraphics g, ISwfFilter[] filterList, PdfColor opaqueColor) {
				if (_oldFilterG == null) { return; }
				PdfStreamObject group = null;
				SwfPdfGraphics filterG = g;
				g = _oldFilterG;
				if (filterG.Bounds == null) { return; }
				Resource<PdfObject>[] resourceList = new Resource<PdfObject>[256];
				bool hideObject = false;
				FormXObject formObject = null;
				for (int i = 0; i < filterList.Length; i++) {
					ISwfDropShadowFilter dropShadowFilter = filterList[i] as ISwfDropShadowFilter;
					if (dropShadowFilter == null) { continue; }
					// hideObject becomes true when any drop shadow does not hide the object, and
					// then the object is drawn over its shadows.
					if (!dropShadowFilter.HideObject) { hideObject = true; }
					if (dropShadowFilter.Inner) {
						continue;
					}
					// Shadow alpha is strength times the filter's alpha, or strength times 255 in
					// opaque mode, clamped to a byte; a zero result draws no shadow.
					int alpha = StaticMath.ClampToByte(dropShadowFilter.Strength * ((opaqueColor != null) ? 255d : Math.Max(0d, dropShadowFilter.Alpha255)));
					if (alpha <= 0) {
						continue;
					}
					_oldFilterG.Save();
					try {
						double distance = dropShadowFilter.Distance;
						if (!StaticMath.DoubleIsZero(distance)) {
							double angle = dropShadowFilter.Angle;
							// The shadow moves by 20 × distance along the angle. Example: distance
							// 4 at angle 0 shifts it by 80 in x.
							_oldFilterG.TryConcatenateMatrix(new MatrixD(1d, 0d, 0d, 1d, 20d * distance * Math.Cos(angle), 20d * distance * Math.Sin(angle)));
						}
						// Mask ExtGStates are kept per alpha value, so shadows sharing an alpha
						// reuse one.
						Resource<PdfObject> resource = resourceList[alpha];
						if (resource.IsEmpty) {
							PdfObject extGState;
							// A fully opaque shadow uses the content group itself as the mask.
							if (alpha >= 255) {
								if (group == null) {
									group = filterG.NewTransparencyGroup(false);
									if (group == null) { return; }
								}
								extGState = filterG.NewTransparencyExtGState(group, new PdfName("Normal"), null);
							}
							else {
								// A translucent shadow draws the content form with that fill alpha
								// into a new child and uses the result as the mask.
								SwfPdfGraphics newG = _oldFilterG.NewChild();
								bool resetMatrix = true;
								if (!newG.SetFillAlpha((byte)alpha, ref resetMatrix)) { break; }
								if (formObject == null) {
									if (group == null) {
										group = filterG.NewTransparencyGroup(false);
										if (group == null) { return; }
									}
									formObject = new FormXObject(group, filterG.Bounds);
								}
								Resource<FormXObject> formObject2 = newG.AddFormXObject(formObject);
								if (formObject2.IsEmpty) { break; }
								newG.DoFormXObject(formObject2);
								PdfStreamObject group2 = newG.NewTransparencyGroup(false);
								if (group2 == null) { break; }
								newG.ClearContent();
								extGState = newG.NewTransparencyExtGState(group2, new PdfName("Normal"), null);
							}
							if (extGState == null) { break; }
							resource = _oldFilterG.AddExtGState(extGState);
							if (resource.IsEmpty) { break; }
							resourceList[alpha] = resource;
						}
						_oldFilterG.ContentStream.SetExtGState(resource.Name);
						bool drawn = false;
						if (opaqueColor != null) {
							_oldFilterG.FillRectangle(opaqueColor, filterG.Bounds, ref drawn);
						}
						else {
							// The shadow color is used with its alpha forced to 255, since the
							// mask now carries the translucency.
							_oldFilterG.FillRectangle(Color.FromArgb(255, dropShadowFilter.Color), filterG.Bounds, ref drawn);
						}
					} finally {
						_oldFilterG.Restore();
					}
				}
				// The content group and its form are built here only when no translucent shadow
				// has already made them.
				if (hideObject) {
					if (formObject == null) {
						if (group == null) {
							group = filterG.NewTransparencyGroup(false);
							if (group == null) { return; }
						}
						formObject = new FormXObject(group, filterG.Bounds);
					}
					Resource<FormXObject> formObject2 = _oldFilterG.AddFormXObject(formObject);
					if (formObject2.IsEmpty) { return; }
					_oldFilterG.DoFormXObject(formObject2);
				}
				filterG.ClearContent();
			} // EndFilter
		} // AlphaBlender
	} // SwfPdfRenderer
} // WebAlvetor.FlashEngine
