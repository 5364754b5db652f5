/*
 * A sprite instance in the display tree: it owns a display list, tracks which frame it shows, and
 * steps through its symbol's frames. Moving forward replays the symbol's frame control list from
 * the last completed frame. Moving backward reverts the display list to the symbol's static list
 * for the target frame. Advance moves a playing sprite one frame, wrapping at the end, and adds
 * child clips to the context's lists so their actions run next. Sprites can also clone themselves
 * into a parent, remove themselves, and serve as or use a dynamic mask.
 */
using System;

using System.Collections.Generic;

using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfSprite : SwfDisplayContainerObject {
		private SwfSpriteSymbol _symbol;
		private SwfDisplayList _displayList;
		private SwfSprite _dynamicMask;
		private int _completedFrameIndex;
		private int _currentFrameIndex;
		private bool _playing;
		private bool _unloaded;
		private bool _isMask;

		public SwfSprite(SwfPlaceObjectBaseTag placeTag, SwfDisplayContainerObject parent, SwfData.Object actionObj, SwfSpriteSymbol symbol) : base(placeTag, parent, actionObj) {
			_symbol = symbol;
			_displayList = new SwfDisplayList();
			// Both indices start at -1, meaning no frame is built yet, so the first UpdateFrame or
			// GoToFrame to frame 0 builds from scratch.
			_completedFrameIndex = -1;
			_currentFrameIndex = -1;
			_playing = true;
		}

		public SwfPlaceObjectBaseTag CloneVisual(SwfContext context, SwfSprite parent, int depth, string spriteName) {
			SwfPlaceObject2BaseTag placeTag;
			// Chooses the placement tag to copy. With no tag, a blank PlaceObject3 is created. A
			// PlaceObject3 is copied by constructor, other version-2 tags by Clone, and version-1
			// or other tags are upgraded to PlaceObject3.
			if (_placeTag == null) {
				placeTag = new SwfPlaceObject3Tag();
			} else {
				SwfPlaceObject2BaseTag place2Tag = _placeTag as SwfPlaceObject2BaseTag;
				if (place2Tag != null) {
					SwfPlaceObject3Tag place3Tag = place2Tag as SwfPlaceObject3Tag;
					if (place3Tag != null) {
						placeTag = new SwfPlaceObject3Tag(place3Tag);
					} else {
						placeTag = place2Tag.Clone();
					}
				} else {
					SwfPlaceObjectTag place1Tag = _placeTag as SwfPlaceObjectTag;
					if (place1Tag != null) {
						placeTag = new SwfPlaceObject3Tag((SwfPlaceObjectBaseTag)place1Tag);
					} else {
						placeTag = new SwfPlaceObject3Tag(_placeTag);
					}
				}
			}
			
			placeTag.Depth = depth;
			placeTag.PlacementFlags.HasName = (spriteName != null);
			placeTag.Name = spriteName;
			placeTag.PlacementFlags.HasCharacter = true;
			placeTag.Dynamic = true;

			SwfData.Object actionObj = null;
			
			// check for the symbol's registered class; if it has one, create a new instance of it
			SwfData.Function sclass = _symbol.GetRegisteredClass();
			if (sclass != null) {
				SwfData error;
				SwfData temp;
				SwfData.CallArgs ca = new SwfData.CallArgs();
				
				error = sclass.New(context, ref ca);
				// Errors from the registered class's constructor are logged, not returned; the
				// clone then falls back to a plain MovieClip object.
				if (!context.ErrorIsNullOrSilent(error)) {
					context.LogUnhandledException(error);
				}
				else {
					// The constructed value is taken off the stack; if it is not an object, the
					// MovieClip fallback below applies.
					error = context.Pop(out temp);
					if (!context.ErrorIsNullOrSilent(error)) {
						context.LogUnhandledException(error);
					}
					else {
						actionObj = temp as SwfData.Object;
					}
				}
			}
			
			if (actionObj == null) {
				actionObj = new SwfData.MovieClip(context.GlobalObject);
			}
			
			// The sprite is created in the parent before the placement runs through the parent's
			// display list. PlaceObject3 or PlaceObject2 is used to match the tag type.
			parent.NewSprite(placeTag, spriteName, _symbol, actionObj);
			
			SwfPlaceObject3Tag place3Tag2 = placeTag as SwfPlaceObject3Tag;
			if (place3Tag2 != null) {
				parent._displayList.PlaceObject3(context, parent, place3Tag2);
			} else {
				parent._displayList.PlaceObject2(context, parent, placeTag);
			}
			return placeTag;
		}

		public bool RemoveSelfVisual(SwfContext context) {
			// A sprite without a placement tag or a parent cannot be removed and reports false.
			if (_placeTag == null || _parent == null) {
				return false;
			}
			return _parent.RemoveChildVisual(context, _placeTag);
		}

		public override bool RemoveChildVisual(SwfContext context, SwfPlaceObjectBaseTag placeTag) {
			return _displayList.RemoveObject(context, this, placeTag);
		}
		
		public override SwfMovie Movie {
			get {
				return _symbol.Movie;
			}
		}

		public override SwfSprite RootSprite {
			get {
				// With no parent, a sprite with no placement tag is its own root, while one that
				// has a tag yields null.
				if (_parent == null) {
					if (_placeTag != null) {
						return null;
					}
					return this;
				}
				return _parent.RootSprite;
			}
		}
		
		public override SwfSprite Sprite {
			get {
				return this;
			}
		}

		public SwfSpriteSymbol Symbol {
			get {
				return _symbol;
			}
		}

		public override SwfDisplayList DisplayList {
			get {
				return _displayList;
			}
		}

		public SwfSprite DynamicMask {
			get {
				return _dynamicMask;
			}
		}

		public int CompletedFrameIndex {
			get {
				return _completedFrameIndex;
			}
		}

		public int CurrentFrameIndex {
			get {
				return _currentFrameIndex;
			}
			set {
				// Out-of-range indices are ignored: with 10 frames, setting 10 or -1 leaves the
				// index unchanged. The setter only stores the index and does not rebuild the
				// display.
				if (value < 0 || value >= _symbol.FrameCount) {
					return;
				}
				_currentFrameIndex = value;
			}
		}

		public bool Playing {
			get {
				return _playing;
			}
			set {
				_playing = value;
			}
		}

		public bool IsMask {
			get {
				return _isMask;
			}
		}

		public override bool HasProperty_CurrentFrame {
			get {
				return true;
			}
		}
		
		public override int Property_CurrentFrame {
			get {
				// The property is one-based, so internal index 0 reads as frame 1; writes are
				// ignored.
				return _currentFrameIndex + 1;
			}
			set {
			}
		}

		public override bool HasProperty_TotalFrames {
			get {
				return true;
			}
		}
		
		public override int Property_TotalFrames {
			get {
				return _symbol.Property_TotalFrames;
			}
			set {
				_symbol.Property_TotalFrames = value;
			}
		}

		public override bool HasProperty_FramesLoaded {
			get {
				return true;
			}
		}
		
		public override int Property_FramesLoaded {
			get {
				// Reports the symbol's total frame count, so every frame reads as loaded; writes
				// are ignored.
				return _symbol.Property_TotalFrames;
			}
			set {
			}
		}
		
		public override string Property_DropTarget {
			get {
				return null;
			}
			set {
			}
		}

		public void ClearDynamicMask() {
			if (_dynamicMask == null) {
				return;
			}
			// Clears the old mask's flag so it can be assigned as a mask again.
			_dynamicMask._isMask = false;
			_dynamicMask = null;
		}

		public bool SetDynamicMask(SwfSprite mask) {
			// if the mask is already a clip-mask, return false
			if (mask._isMask) {
				return false;
			}
			
			// Follows the chain of dynamic masks starting at the new mask; if this sprite appears
			// anywhere on it, linking would form a loop.
			SwfSprite circularRef = mask;
			do {
				// if a circular reference exists, return false
				if (circularRef == this) {
					return false;
				}
				circularRef = circularRef._dynamicMask;
			} while (circularRef != null);

			// Setting the flag blocks this mask from being given to another sprite until
			// ClearDynamicMask resets it.
			_dynamicMask = mask;
			mask._isMask = true;
			return true;
		}

		public void UpdateFrame(SwfContext context, int frameIndex) {
			// Only moves forward; a request at or before the completed frame does nothing.
			if (_completedFrameIndex < frameIndex) {
				UpdateFrameInternal(context, frameIndex);
			}
		}
		
		private void UpdateFrameInternal(SwfContext context, int frameIndex) {
			// Passes the symbol's frame control list, the target frame and the last completed
			// frame to the display list; its return value becomes the new completed index.
			_completedFrameIndex = _displayList.UpdateFrame(context, this, _symbol.FrameControlList, frameIndex, _completedFrameIndex);
		}

		public void GoToFrame(SwfContext context, int frameIndex) {
			if (frameIndex == _completedFrameIndex) {
				return;
			}
			if (frameIndex > _completedFrameIndex) {
				UpdateFrameInternal(context, frameIndex);
				return;
			}
			
			// Going backward rebuilds from the symbol's static display list for that frame. If
			// Revert reports failure, the completed index is left as it was.
			if (!_displayList.Revert(context, this, _symbol.GetStaticDisplayList(frameIndex), _symbol.FrameControlList, frameIndex)) {
				return;
			}
			_completedFrameIndex = frameIndex;
		}

		protected override void Advance(SwfContext context, bool initial) {
			KeyValueList<SwfDisplayObject, SwfClipEventActions> list = context.ChildList;
			// Records the list length before children are added, so AdvanceChildSprites can tell
			// which entries this call added.
			int index0 = list.Count;
			
			// if not initializing, add any child clips to the list; their actions will run next
			if (!initial) {
				foreach(ISwfDisplayTag dispTag in _displayList.DisplayTags) {
					AddChildrenToEventList(dispTag, list);
				}
			}

			int spriteIndex0 = context.SpriteActionsList.Count;
			if (_playing && !_isNewObj) {
				// go to the next frame
				if (_completedFrameIndex + 1 >= _symbol.FrameCount) {
					_currentFrameIndex = 0;
				} else {
					_currentFrameIndex = _completedFrameIndex + 1;
				}
				GoToFrame(context, _currentFrameIndex);
			}
			// Set after the check, so a sprite advanced with initial true skips frame movement on
			// its next Advance and moves on the one after.
			_isNewObj = initial;
			// run any actions for new clips or any displayed clips
			AdvanceChildSprites(context, initial, spriteIndex0, index0);
		}
		
		public void DoActions(SwfContext context, List<SwfAction> list) {
			// Runs the actions with this sprite as the environment and a scope chain built around
			// its action object. Non-silent errors are logged, and nothing is returned to the
			// caller.
			SwfData data = context.Run(new SwfEnvironment(this), context.ScopeChain.NewSpriteScopeChain(_actionObj), list);
			
			// log any error that is not silent
			if (!context.ErrorIsNullOrSilent(data)) {
				context.LogUnhandledException(data);
			}
		}
	}
}
