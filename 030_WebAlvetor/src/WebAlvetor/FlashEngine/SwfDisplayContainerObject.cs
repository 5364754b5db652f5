/*
 * Base for display objects that hold children. Named children live in _childDict and are mirrored
 * as read-only, non-deletable properties of the action object. NewSprite, NewButton and
 * NewEditText each create a child, replace the place tag's character with a display-list tag
 * wrapping it, and register the child by name. Blend mode and filters are backed by the
 * PlaceObject3 tag behind this object, bounds and hit tests combine the tags of DisplayList, and
 * the static helpers walk the context's sprite action and child lists.
 */
namespace WebAlvetor.FlashEngine
{
    using System;
    using System.Collections.Generic;

    abstract class SwfDisplayContainerObject : SwfDisplayObject
    {
        // Supports the display list by providing child objects by name.
        protected Dictionary<string, SwfDisplayObject> _childDict;

        public abstract bool RemoveChildVisual(WebAlvetor.FlashEngine.Execution.SwfContext context, SwfPlaceObjectBaseTag placeTag);

        public abstract SwfDisplayList DisplayList { get; }

        public SwfDisplayContainerObject(
            SwfPlaceObjectBaseTag placeTag, SwfDisplayContainerObject parent, SwfData.Object actionObj)
            : base(placeTag, parent, actionObj)
        {
            // The ordinal comparer makes child names match case-sensitively and without culture
            // rules.
            _childDict = new Dictionary<string, SwfDisplayObject>(StringComparer.Ordinal);
        }

        /// <summary>
        /// Focus rect always reads true and sound buffer time always reads 0; their setters discard
        /// the value.
        /// </summary>
        public override bool HasProperty_FocusRect { get { return true; } }

        public override bool Property_FocusRect { get { return true; } set { } }

        public override bool HasProperty_SoundBufTime { get { return true; } }

        public override double Property_SoundBufTime { get { return 0; } set { } }

        public override bool HasProperty_BlendMode { get { return true; } }

        public override string Property_BlendMode
        {
            // Without a PlaceObject3 tag this returns k0.JKe, which is the same member the default
            // case returns and the one the setter maps to Normal.
            get
            {
                SwfPlaceObject3Tag tag = _placeTag as SwfPlaceObject3Tag;
                if (tag == null) return k0.JKe;

                switch (tag.BlendMode)
                {
                    case SwfBlendMode.Layer: return k0.qLwK;
                    case SwfBlendMode.Multiply: return k0.uLwK;
                    case SwfBlendMode.Screen: return k0.iLwK;
                    case SwfBlendMode.Lighten: return k0.eLwK;
                    case SwfBlendMode.Darken: return k0.kLwK;
                    case SwfBlendMode.Difference: return k0.NLwK;
                    case SwfBlendMode.Add: return k0.CfKK;
                    case SwfBlendMode.Subtract: return k0.cfKK;
                    case SwfBlendMode.Invert: return k0.qfKK;
                    case SwfBlendMode.Alpha: return k0.JdFK;
                    case SwfBlendMode.Erase: return k0.LLwK;
                    case SwfBlendMode.Overlay: return k0.geug;
                    case SwfBlendMode.HardLight: return k0.oeug;
                    default: return k0.JKe;
                }
            }
            set
            {
                // A null value or a missing PlaceObject3 tag leaves the blend mode as it is.
                if (value == null) return;

                SwfPlaceObject3Tag tag = _placeTag as SwfPlaceObject3Tag;
                if (tag == null) return;

                // The first pass compares the value exactly. On a miss, a value of at most 10
                // characters is lowercased with the invariant culture and compared once more, and
                // a second miss leaves the mode unchanged.
                for (bool retried = false; true; retried = true) // Run once or twice.
                {
                    switch (value)
                    {
                        case k0.JKe: tag.BlendMode = SwfBlendMode.Normal; return;
                        case k0.qLwK: tag.BlendMode = SwfBlendMode.Layer; return;
                        case k0.uLwK: tag.BlendMode = SwfBlendMode.Multiply; return;
                        case k0.iLwK: tag.BlendMode = SwfBlendMode.Screen; return;
                        case k0.eLwK: tag.BlendMode = SwfBlendMode.Lighten; return;
                        case k0.kLwK: tag.BlendMode = SwfBlendMode.Darken; return;
                        case k0.NLwK: tag.BlendMode = SwfBlendMode.Difference; return;
                        case k0.CfKK: tag.BlendMode = SwfBlendMode.Add; return;
                        case k0.cfKK: tag.BlendMode = SwfBlendMode.Subtract; return;
                        case k0.qfKK: tag.BlendMode = SwfBlendMode.Invert; return;
                        case k0.JdFK: tag.BlendMode = SwfBlendMode.Alpha; return;
                        case k0.LLwK: tag.BlendMode = SwfBlendMode.Erase; return;
                        case k0.geug: tag.BlendMode = SwfBlendMode.Overlay; return;
                        case k0.oeug: tag.BlendMode = SwfBlendMode.HardLight; return;

                        default:
                            // This break only leaves the switch, and the break after the switch
                            // ends the loop; retried prevents a second lowercasing.
                            if (retried || value.Length > 10) break;
                            retried = true;
                            value = value.ToLowerInvariant();
                            continue;
                    }
                    break; // Value wasn't recognized.
                }
            }
        }

        public override bool HasProperty_Filters { get { return true; } }

        /// <summary>
        /// HasProperty_Filters is true for every container, but filters are supported only when the
        /// placement came from a PlaceObject3 tag.
        /// </summary>
        public override bool SupportsProperty_Filters { get { return _placeTag is SwfPlaceObject3Tag; } }

        public override ISwfFilter[] Property_Filters
        {
            get
            {
                SwfPlaceObject3Tag tag = _placeTag as SwfPlaceObject3Tag;
                return tag != null ? tag.Filters : null;
            }
            set
            {
                // Null is ignored, so filters cannot be cleared by assigning null, and without a
                // PlaceObject3 tag the array is dropped.
                if (value != null)
                {
                    SwfPlaceObject3Tag tag = _placeTag as SwfPlaceObject3Tag;
                    if (tag != null) tag.Filters = value;
                }
            }
        }

        /// <summary>
        /// The SpriteTag reads the character id from the place tag's current character before that
        /// character is replaced, so later reads of placeTag.Character return the live sprite. A
        /// null name leaves the sprite out of _childDict and off the action object.
        /// </summary>
        internal SwfDisplayList.SpriteTag NewSprite(SwfPlaceObjectBaseTag placeTag, string name, SwfSpriteSymbol symbol, SwfData.Object actionObj)
        {
            SwfSprite sprite = new SwfSprite(placeTag, this, actionObj, symbol);
            SwfDisplayList.SpriteTag spriteTag = new SwfDisplayList.SpriteTag(placeTag.Character.CharacterId, sprite);
            placeTag.Character = spriteTag;
            if (name != null) SetChild(name, sprite);
            return spriteTag;
        }

        /// <summary>
        /// Follows the same steps as NewSprite, but for a button.
        /// </summary>
        internal SwfDisplayList.ButtonTag NewButton(SwfPlaceObjectBaseTag placeTag, string name, SwfButtonSymbol symbol, SwfData.Object actionObj)
        {
            SwfButton button = new SwfButton(placeTag, this, actionObj, symbol);
            SwfDisplayList.ButtonTag buttonTag = new SwfDisplayList.ButtonTag(placeTag.Character.CharacterId, button);
            placeTag.Character = buttonTag;
            if (name != null) SetChild(name, button);
            return buttonTag;
        }

        /// <summary>
        /// Follows the same steps as NewSprite. Then, when the definition has a non-empty variable
        /// name and non-null initial text, it runs a SetVariable of that text under the variable
        /// name.
        /// </summary>
        internal SwfDisplayList.EditTextTag NewEditText(WebAlvetor.FlashEngine.Execution.SwfContext context, SwfPlaceObjectBaseTag placeTag, string name, SwfDefineEditTextTag tag, SwfData.Object actionObj)
        {
            SwfEditText editText = new SwfEditText(placeTag, this, actionObj, tag);
            SwfDisplayList.EditTextTag editTextTag = new SwfDisplayList.EditTextTag(placeTag.Character.CharacterId, editText);
            placeTag.Character = editTextTag;
            if (name != null) SetChild(name, editText);

            if (String.IsNullOrEmpty(tag.VariableName) || tag.InitialText == null) return editTextTag;

            SwfSprite sprite = editTextTag.Object.Sprite;

            // The assignment runs in the edit text's sprite environment, with a scope chain built
            // from that sprite's action object. When Sprite is null, the current environment and
            // scope chain are used instead.
            SwfData error = context.Run(
                (sprite == null) ? context.Environment : new WebAlvetor.FlashEngine.Execution.SwfEnvironment(sprite),
                (sprite == null) ? context.ScopeChain : context.ScopeChain.NewSpriteScopeChain(sprite.ActionObject),
                null,
                0, 0,
                delegate() { return SwfSetVariableAction.Execute(context, tag.VariableName, new SwfData.String(tag.InitialText)); }
                );

            // Errors that are not silent are logged rather than returned, and the tag is returned
            // either way.
            if (!context.ErrorIsNullOrSilent(error)) context.LogUnhandledException(error);

            return editTextTag;
        }

        /// <summary>
        /// Removes the entry only when the name maps to this exact child, so an older child cannot
        /// remove a newer one registered under the same name. The property is deleted only while it
        /// still holds this child's action object.
        /// </summary>
        internal bool RemoveChild(string name, SwfDisplayObject child)
        {
            SwfDisplayObject displayObj;
            if (!_childDict.TryGetValue(name, out displayObj) || child != displayObj) return false;

            if (_actionObj.GetProperty(name) == child.ActionObject) _actionObj.DeleteProperty(name);

            return _childDict.Remove(name);
        }

        /// <summary>
        /// The dictionary is checked first, so a child registered under either reserved name
        /// shadows it. After that, one k0 name yields the parent, another yields this container,
        /// and any other name yields null.
        /// </summary>
        internal SwfDisplayObject GetChild(string name)
        {
            SwfDisplayObject child;
            if (_childDict.TryGetValue(name, out child)) return child;

            if (name == k0.areug) return _parent;
            if (name == k0.YLge) return this;

            return null;
        }

        /// <summary>
        /// Replaces any child already registered under the name and resets the matching property as
        /// ReadOnly and DontDelete, which keeps the dictionary and the action object in step.
        /// </summary>
        internal void SetChild(string name, SwfDisplayObject v)
        {
            _childDict[name] = v;
            _actionObj.ResetProperty(name, v.ActionObject, SwfData.Object.PropertyAttributes.ReadOnly | SwfData.Object.PropertyAttributes.DontDelete);
        }

        /// <summary>
        /// Takes the first child bounds that are not null and unions each later one into them; for
        /// child bounds null, A, B the result is A united with B. An empty list, or one with only
        /// null bounds, gives null.
        /// </summary>
        public override RectD GetBounds(WebAlvetor.FlashEngine.Execution.SwfContext context, MatrixD matrix)
        {
            RectD rect = null;

            foreach (ISwfDisplayTag displayTag in this.DisplayList.DisplayTags)
            {
                RectD rect2 = displayTag.GetBounds(context, matrix);
                if (rect2 == null) continue;
                if (rect == null)
                {
                    rect = rect2;
                    continue;
                }

                rect.Union(rect2);
            }

            return rect;
        }

        /// <summary>
        /// Stops at the first child tag that is hit; an empty display list gives false.
        /// </summary>
        public override bool HitTest(WebAlvetor.FlashEngine.Execution.SwfContext context, double x, double y)
        {
            foreach (ISwfDisplayTag displayTag in this.DisplayList.DisplayTags)
            {
                if (displayTag.HitTest(context, x, y)) return true;
            }

            return false;
        }

        public override bool HitTest(WebAlvetor.FlashEngine.Execution.SwfContext context, RectD rect)
        {
            foreach (ISwfDisplayTag displayTag in this.DisplayList.DisplayTags)
            {
                if (displayTag.HitTest(context, rect)) return true;
            }

            return false;
        }

        /// <summary>
        /// childIndex is the child list's count at the time of the call, so removals and advancing
        /// touch only positions from that count on.
        /// </summary>
        public static void AdvanceNewChildSprites(WebAlvetor.FlashEngine.Execution.SwfContext context, int index)
        {
            AdvanceChildSprites(context, false, index, context.ChildList.Count);
        }

        /// <summary>
        /// Walks sprite actions from actionsIndex up to a count taken at the start. When initial is
        /// false, it adds placed children and drops removed sprites; when initial is true, it only
        /// converts display actions and advances nothing.
        /// </summary>
        protected static void AdvanceChildSprites(WebAlvetor.FlashEngine.Execution.SwfContext context, bool initial, int actionsIndex, int childIndex)
        {
            List<SwfSpriteActions> spriteActionsList = context.SpriteActionsList;
            KeyValueList<SwfDisplayObject, SwfClipEventActions> childList = context.ChildList;

            // Check if anything was added or removed from the display list.
            for (int i = actionsIndex, ii = spriteActionsList.Count; i < ii; ++i)
            {
                SwfDisplaySpriteActions spriteActions = spriteActionsList[i] as SwfDisplaySpriteActions;
                if (spriteActions != null)
                {
                    SwfDisplayList.DisplayObjectTag displayTag = SwfMovie.ToDisplayObjectTag(context, spriteActions);
                    // The conversion's result only decides whether children are added; the
                    // children themselves are read from spriteActions.DisplayTag.
                    if (!initial && displayTag != null)
                    {
                        AddChildrenToEventList(spriteActions.DisplayTag, childList);
                    }
                }
                else if (!initial)
                {
                    SwfDisplayRemovalSpriteActions removalSpriteActions = spriteActionsList[i] as SwfDisplayRemovalSpriteActions;
                    if (removalSpriteActions != null)
                    {
                        // The search starts at childIndex, so entries before that position are
                        // never removed, and a result below childIndex removes nothing.
                        int j = childList.IndexOfKey(removalSpriteActions.Sprite, childIndex);
                        if (j >= childIndex) childList.RemoveAt(j);
                    }
                }
            }

            if (initial) return;

            // Execute actions for child sprites that existed previously.
            IList<SwfDisplayObject> childObjs = childList.Keys;
            // The count is read once, so children added while advancing are not advanced in this
            // pass.
            for (int ii = childList.Count, i = childIndex; i < ii; ++i)
            {
                childObjs[i].Advance(context);
            }
        }

        /// <summary>
        /// A PlaceObject2 tag pairs its child with its clip actions. A multi-object tag adds its
        /// top PlaceObject2 child with that tag's clip actions, then each plain place tag's child
        /// with empty actions. Any other place tag's child gets empty actions, and characters that
        /// are not display object tags are skipped.
        /// </summary>
        protected static void AddChildrenToEventList(ISwfDisplayTag displayTag, KeyValueList<SwfDisplayObject, SwfClipEventActions> outChildList)
        {
            SwfPlaceObject2BaseTag po2Tag = displayTag as SwfPlaceObject2BaseTag;
            if (po2Tag != null)
            {
                SwfDisplayList.DisplayObjectTag childTag1 = po2Tag.Character as SwfDisplayList.DisplayObjectTag;
                if (childTag1 != null) outChildList.Add(childTag1.Object, po2Tag.ClipActions);
                return;
            }

            SwfDisplayList.PlaceMultiObjectTag pmoTag = displayTag as SwfDisplayList.PlaceMultiObjectTag;
            if (pmoTag != null)
            {
                if (pmoTag.TopPlaceObject2 != null)
                {
                    SwfDisplayList.DisplayObjectTag childTag2 = pmoTag.TopPlaceObject2.Character as SwfDisplayList.DisplayObjectTag;
                    if (childTag2 != null) outChildList.Add(childTag2.Object, pmoTag.TopPlaceObject2.ClipActions);
                }
                List<SwfPlaceObjectTag> placeList = pmoTag.PlaceObjectList;
                for (int i = 0, ii = placeList.Count; i < ii; ++i)
                {
                    SwfDisplayList.DisplayObjectTag childTag3 = placeList[i].Character as SwfDisplayList.DisplayObjectTag;
                    if (childTag3 != null) outChildList.Add(childTag3.Object, SwfClipEventActions.Empty);
                }
                return;
            }

            SwfPlaceObjectBaseTag poTag = displayTag as SwfPlaceObjectBaseTag;
            if (poTag != null)
            {
                SwfDisplayList.DisplayObjectTag childTag4 = poTag.Character as SwfDisplayList.DisplayObjectTag;
                if (childTag4 != null) outChildList.Add(childTag4.Object, SwfClipEventActions.Empty);
            }
        }
    }
}
