/*
 * Keeps one container's display list as a map from depth to placed display tag, sorted by depth,
 * together with a background colour tag and a slot for dynamic shapes. Every change goes through a
 * short-lived ControlTagsUpdater, built per call from the list, an optional SwfContext and the
 * container. The updater applies place, move, replace and remove tags, reverts the list to a
 * static snapshot, and records the resulting sprite work in the context's SpriteActionsList. With
 * a null context the list still changes but no work is queued. Several placements at one depth are
 * merged into a PlaceMultiObjectTag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

using Debug = System.Diagnostics.Debug;
using Convert = System.Convert;

using Color = System.Drawing.Color;

using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	internal sealed class SwfDisplayList : IEnumerable<KeyValuePair<int,ISwfDisplayTag>>
	{
		/// <summary>
		/// A struct of three references, so copies share the same list, context and container, and
		/// every change it makes lives in the display list rather than in the struct. As a nested
		/// type it writes the outer list's private _list and _backgroundTag directly.
		/// </summary>
		public struct ControlTagsUpdater
		{
			private	SwfDisplayList				_displayList;
			/// <summary>
			/// May be null; each method that queues sprite work checks it first, so with no context
			/// only the list itself is edited.
			/// </summary>
			private	SwfContext					_context;
			/// <summary>
			/// Receives the queued display and frame actions, and has named children unregistered
			/// from it when a named placement is removed.
			/// </summary>
			private	SwfDisplayContainerObject	_container;

			public ControlTagsUpdater(SwfDisplayList displayList, SwfContext context, SwfDisplayContainerObject container)
			{
				_displayList	=	displayList;
				_context		=	context;
				_container		=	container;
			}

			/// <summary>
			/// Applies the control tags in the half-open range [controlStartIndex, controlEndIndex)
			/// in order, so each tag sees the effects of the earlier ones. DoAction tags before
			/// doActionStartIndex are skipped. Tag types not listed in the switch are ignored.
			/// </summary>
			public void UpdateControlTags(List<SwfControlTag> controlList, int controlStartIndex, int controlEndIndex, int doActionStartIndex)
			{
				for (	int	controlTagIndex	=	controlStartIndex;
						controlTagIndex		<	controlEndIndex;
						controlTagIndex++)
				{
					SwfControlTag	tag	=	controlList[controlTagIndex];
					switch (tag.TagType)
					{
						case SwfTagType.PlaceObject:
						{
							PlaceObject((SwfPlaceObjectTag)tag);
							break;
						}
						case SwfTagType.PlaceObject2:
						{
							PlaceObject2((SwfPlaceObject2Tag)tag);
							break;
						}
						case SwfTagType.PlaceObject3:
						{
							PlaceObject3((SwfPlaceObject3Tag)tag);
							break;
						}
						case SwfTagType.RemoveObject:
						{
							RemoveObject((SwfRemoveObjectTag)tag);
							break;
						}
						case SwfTagType.RemoveObject2:
						{
							RemoveObject2((SwfRemoveObject2Tag)tag);
							break;
						}
						case SwfTagType.DoAction:
						{
							// Frame scripts are queued only for tags at or after
							// doActionStartIndex, and only when the container is a sprite. Frames
							// that are passed over on the way to the target frame therefore still
							// place and remove objects, but do not run their scripts.
							if (controlTagIndex >= doActionStartIndex && _context != null)
							{
								if (_container is SwfSprite)
								{
									_context.SpriteActionsList.Add(new SwfDoSpriteActions((SwfSprite)_container, ((SwfDoActionTag)tag).Actions));
								}
							}
							break;
						}
						case SwfTagType.DoInitAction:
						{
							// Init actions are not filtered by doActionStartIndex, so those in
							// passed-over frames are still queued.
							if (_context != null)
							{
								if (_container is SwfSprite)
								{
									_context.SpriteActionsList.Add(new SwfDoInitSpriteActions((SwfSprite)_container, (SwfDoInitActionTag)tag));
								}
							}
							break;
						}
						case SwfTagType.SetBackgroundColor:
						{
							// The last SetBackgroundColor tag in the range wins, and it is stored
							// by reference.
							_displayList._backgroundTag	=	(SwfSetBackgroundColorTag)tag;
							break;
						}
					}
				}
			}

			/// <summary>
			/// Removes each entry through RemoveObject with no static check and no character
			/// filter, so removal actions are queued per entry. The depths are copied to an array
			/// first because RemoveObject deletes keys, and deleting while enumerating the
			/// SortedDictionary would break the enumerator.
			/// </summary>
			public void Clear()
			{
				_displayList._backgroundTag	=	null;
				int[]	depthList	=	new int[_displayList._list.Count];
				_displayList._list.Keys.CopyTo(depthList, 0);
				foreach (int depth in depthList)
				{
					// The keys ascend, so at the first depth at or above 1064960 that entry and
					// every higher one are dropped in one step, with no removal actions queued for
					// them.
					if (depth >= 1064960)
					{
						_displayList._list.Clear();
						break;
					}
					RemoveObject(false, depth, null);
				}
			}

			/// <summary>
			/// Restores the snapshot's background and display tags; no frame scripts are queued.
			/// </summary>
			public void Revert(SwfDisplayList staticDisplayList)
			{
				_displayList._backgroundTag	=	staticDisplayList._backgroundTag;
				RevertDisplayTags(staticDisplayList);
			}

			/// <summary>
			/// Reconciles the list as the other overload does, then queues again every DoAction tag
			/// in the range for a sprite container. Unlike UpdateControlTags, the range is not
			/// filtered by a DoAction start index, and its place, remove and init tags are not
			/// applied.
			/// </summary>
			public void Revert(SwfDisplayList staticDisplayList, List<SwfControlTag> controlList, int controlStartIndex, int controlEndIndex)
			{
				_displayList._backgroundTag	=	staticDisplayList._backgroundTag;
				RevertDisplayTags(staticDisplayList);

				if (_context == null)
				{
					return;
				}

				List<SwfSpriteActions>	spriteActionsList	=	_context.SpriteActionsList;
				for (	int	controlTagIndex	=	controlStartIndex;
						controlTagIndex		<	controlEndIndex;
						controlTagIndex++)
				{
					SwfDoActionTag	tag	=	controlList[controlTagIndex] as SwfDoActionTag;
					if (tag != null)
					{
						SwfSprite	sprite	=	_container as SwfSprite;
						if (sprite != null)
						{
							spriteActionsList.Add(new SwfDoSpriteActions(sprite, tag.Actions));
						}
					}
				}
			}

			// This function inefficiently creates an ordered array of the
			// current depths. It then loops through both the
			// display list which is stored sorted in a SortedDictionary and the
			// static display list to find matches and removals.
			private void RevertDisplayTags(SwfDisplayList staticDisplayList)
			{
				// Both the snapshot of current depths and the static list ascend, so one index
				// into depthList pairs them like a merge. Example: current depths 1, 3, 5 and
				// static depths 3, 4. Static 3 removes 1 and then reconciles 3. Static 4 meets 5,
				// which is not smaller and not equal, so a clone is added at 4. The tail loop then
				// removes 5, leaving 3 and 4.
				SortedDictionary<int,ISwfDisplayTag>	displayTagList	=	_displayList._list;
				int[]									depthList		=	new int[displayTagList.Count];
				displayTagList.Keys.CopyTo(depthList, 0);

				int	depthListIndex	=	0;
				foreach (KeyValuePair<int,ISwfDisplayTag> staticDepthTag in staticDisplayList._list)
				{
					int	newDepth	=	staticDepthTag.Key;

					//check for removals from the list in between depths that are found in the static display list

					if (depthListIndex < depthList.Length)
					{
						int	oldDepth	=	depthList[depthListIndex];
						// Current depths below the next static depth have no static counterpart,
						// so they are removed. When the snapshot runs out, oldDepth stays below
						// newDepth and the equality test below fails.
						while (oldDepth < newDepth)
						{
							// Depths at or above 16384 are never removed here. Because the
							// snapshot ascends, stopping at the first such depth leaves every
							// higher one in place too.
							if (oldDepth >= 16384)
							{
								break;
							}
							RemoveObject(false, oldDepth, null);
							depthListIndex++;
							if (depthListIndex >= depthList.Length)
							{
								break;
							}
							oldDepth	=	depthList[depthListIndex];
						}

						// On a matching depth the code tries to keep the current tag and revert it
						// in place, and each successful branch continues with the next static
						// depth. A branch that falls through queues removal actions for the
						// current tag and then reaches the bottom of the loop, where the depth is
						// overwritten with a clone of the static tag.
						if (oldDepth == newDepth)
						{
							if (oldDepth >= 16384)
							{
								break;
							}
							depthListIndex++;

							ISwfDisplayTag	displayTag;
							// The depth may have left the map since the snapshot was taken; the
							// static tag is then cloned in, with display actions queued.
							if (!displayTagList.TryGetValue(oldDepth, out displayTag))
							{
								displayTagList[oldDepth]	=	CloneWithActions(staticDepthTag.Value);
								continue;
							}
							else
							if (displayTag is SwfPlaceObject2BaseTag)
							{
								SwfPlaceObject2BaseTag	displayObject2	=	(SwfPlaceObject2BaseTag) displayTag;
								// A current tag is kept only when it is not dynamic and its ratio
								// equals the static one. A mismatch falls through and the tag is
								// replaced.
								if (!displayObject2.Dynamic)
								{
									SwfPlaceObjectBaseTag	staticObjectBase	=	staticDepthTag.Value as SwfPlaceObjectBaseTag;
									if (staticObjectBase != null)
									{
										if (displayObject2.Ratio == staticObjectBase.EffectiveRatio)
										{
											Revert(displayObject2, staticObjectBase);
											continue;
										}
									}
									else
									{
										SwfDisplayList.PlaceMultiObjectTag	staticMultiObjectTag	=	staticDepthTag.Value as PlaceMultiObjectTag;
										if (staticMultiObjectTag != null)
										{
											// Against a static multi-object, the ratio is compared
											// with the static top tag's ratio, or with 0 when the
											// static multi-object has no top tag.
											if (displayObject2.Ratio == (staticMultiObjectTag.TopPlaceObject2 == null ? 0 : staticMultiObjectTag.TopPlaceObject2.Ratio))
											{
												int	count	=	staticMultiObjectTag.PlaceObjectList.Count;
												// The new multi-object takes a clone of
												// displayObject2 as its top and clones the static
												// plain entries. When the static multi-object has no
												// top, its first plain entry is the one paired with
												// displayObject2, so copying starts at index 1.
												// Example: static list [A, B] with no top clones
												// only B. With an empty list, Math.Min keeps the
												// index at 0.
												PlaceMultiObjectTag	multiObject	=	new PlaceMultiObjectTag(displayObject2, staticMultiObjectTag.PlaceObjectList, staticMultiObjectTag.TopPlaceObject2 != null ? 0 : Math.Min(1, count));
												if (staticMultiObjectTag.TopPlaceObject2 != null)
												{
													Revert(displayObject2, staticMultiObjectTag.TopPlaceObject2);
												}
												else
												if (count > 0)
												{
													Revert(displayObject2, staticMultiObjectTag.PlaceObjectList[0]);
												}
												displayTagList[oldDepth]	=	multiObject;
												// Queues display actions for every member of the new
												// multi-object, its top included.
												AddDisplaySpriteActions(multiObject);
												continue;
											}
										}
									}
								}
								AddDisplayRemovalSpriteActions(displayObject2);
							}
							else
							if (displayTag is PlaceMultiObjectTag)
							{
								PlaceMultiObjectTag	multiObject	=	(PlaceMultiObjectTag) displayTag;
								SwfPlaceObjectBaseTag	staticObjectBase	=	staticDepthTag.Value as SwfPlaceObjectBaseTag;
								if (staticObjectBase != null)
								{
									// The current multi-object is collapsed to a single entry that
									// is reverted to the static tag. Dynamic members, or a ratio
									// that does not match, send it down the replacement path
									// instead.
									if (!multiObject.IsDynamicOrRatioIsDifferent(staticObjectBase.EffectiveRatio))
									{
										List<SwfPlaceObjectTag>	placeObjectList	=	multiObject.PlaceObjectList;
										// The entry kept is the top when there is one, else the
										// first plain entry. Example: no top and list [A, B, C]
										// gives revertIndex 1, so A is reverted and B and C get
										// removal actions and are dropped.
										int						revertIndex		=	(multiObject.TopPlaceObject2 == null ? 1 : 0);
										int						placeObjectCount		=	placeObjectList.Count;
										if (multiObject.TopPlaceObject2 != null)
										{
											Revert(multiObject.TopPlaceObject2, staticObjectBase);
										}
										else
										if (placeObjectCount > 0)
										{
											Revert(placeObjectList[0], staticObjectBase);
										}
										if (revertIndex < placeObjectCount)
										{
											for (int i = revertIndex; i < placeObjectCount; i++)
											{
												AddDisplayRemovalSpriteActions(placeObjectList[i]);
											}
											placeObjectList.RemoveRange(revertIndex, placeObjectCount - revertIndex);
										}
										continue;
									}
								}
								else
								{
									PlaceMultiObjectTag	staticMultiObjectTag	=	staticDepthTag.Value as PlaceMultiObjectTag;
									if (staticMultiObjectTag != null)
									{
										if (!multiObject.IsDynamicOrRatioIsDifferent(staticMultiObjectTag))
										{
											List<SwfPlaceObjectTag>	multiObjectPlaceObjectList	=	multiObject.PlaceObjectList;
											List<SwfPlaceObjectTag>	staticPlaceObjectList		=	staticMultiObjectTag.PlaceObjectList;
											int						multiObjectPlaceObjectCount		=	multiObjectPlaceObjectList.Count;
											int						staticPlaceObjectCount			=	staticPlaceObjectList.Count;
											// Shifts the current plain count into the static
											// list's index space by accounting for which sides
											// have a top tag. Example: the current object has a
											// top and 2 entries, the static one has no top and 5
											// entries. The offset is 1 and objectIndex is 3, so
											// static entries 3 and 4 are cloned on, giving 5
											// placements on each side.
											int						objectIndexOffset				=	(multiObject.TopPlaceObject2 == null ? 0 : 1) - (staticMultiObjectTag.TopPlaceObject2 == null ? 0 : 1);
											int						objectIndex						=	multiObjectPlaceObjectCount + objectIndexOffset;
											if (objectIndex > staticPlaceObjectCount)
											{
												// Example: the current object has no top and 4
												// entries, the static one has a top and 2 entries.
												// The offset is -1 and objectIndex is 3, which
												// exceeds 2. revertIndex is then 3, so current entry
												// 3 gets removal actions and is dropped, leaving 3
												// placements on each side.
												int	revertIndex	=	staticPlaceObjectCount - objectIndexOffset;
												if (revertIndex >= 0)
												{
													for (int i = revertIndex; i < multiObjectPlaceObjectCount; i++)
													{
														AddDisplayRemovalSpriteActions(multiObjectPlaceObjectList[i]);
													}
													multiObjectPlaceObjectList.RemoveRange(revertIndex, multiObjectPlaceObjectCount - revertIndex);
												}
											}
											else
											if (objectIndex < staticPlaceObjectCount)
											{
												// Grows the list to its final size before the clones
												// are appended.
												multiObjectPlaceObjectList.Capacity	+=	staticPlaceObjectCount - objectIndex;
												for (int i = objectIndex; i < staticPlaceObjectCount; i++)
												{
													multiObjectPlaceObjectList.Add(CloneWithActions(staticPlaceObjectList[i]));
												}
											}
											continue;
										}
									}
								}
								// Dynamic members or a ratio mismatch: removal actions go out for
								// every member, and the bottom of the loop overwrites the depth
								// with a static clone.
								AddDisplayRemovalSpriteActions(multiObject);
							}
							else
							if (displayTag is SwfPlaceObjectBaseTag)
							{
								SwfPlaceObjectBaseTag	displayObjectBase	=	(SwfPlaceObjectBaseTag) displayTag;
								if (!displayObjectBase.Dynamic)
								{
									SwfPlaceObjectBaseTag	staticObjectBase	=	staticDepthTag.Value as SwfPlaceObjectBaseTag;
									if (staticObjectBase != null)
									{
										if (displayObjectBase.EffectiveRatio == staticObjectBase.EffectiveRatio)
										{
											Revert(displayObjectBase, staticObjectBase);
											continue;
										}
									}
									else
									{
										PlaceMultiObjectTag	staticMultiObject	=	staticDepthTag.Value as PlaceMultiObjectTag;
										if (staticMultiObject != null)
										{
											if (displayObjectBase.EffectiveRatio == (staticMultiObject.TopPlaceObject2 == null ? 0 : staticMultiObject.TopPlaceObject2.Ratio))
											{
												int	count	=	staticMultiObject.PlaceObjectList.Count;
												// A single current tag can stand in for a static
												// multi-object only when that multi-object holds one
												// placement: a top alone, or one plain entry with no
												// top.
												if (count <= 0 || (count <= 1 && staticMultiObject.TopPlaceObject2 == null))
												{
													if (staticMultiObject.TopPlaceObject2 != null)
													{
														Revert(displayObjectBase, staticMultiObject.TopPlaceObject2);
													}
													else
													if (count > 0)
													{
														Revert(displayObjectBase, staticMultiObject.PlaceObjectList[0]);
													}
													continue;
												}
											}
										}
									}
								}
								// Tags that are not reverted get removal actions here and are then
								// replaced at the bottom of the loop.
								AddDisplayRemovalSpriteActions(null, displayObjectBase, SwfClipEventActions.Empty);
							}
						}
					}

					// A static depth at or above 16384 ends the walk. Because the static list
					// ascends, no later static depth is added either.
					if (newDepth >= 16384)
					{
						break;
					}

					// add missing display tags

					displayTagList[newDepth]	=	CloneWithActions(staticDepthTag.Value);
				}

				// check for further removals now that we're out of placements

				while (depthListIndex < depthList.Length)
				{
					// Snapshot depths past the last static depth have no counterpart and are
					// removed, again stopping at the first depth at or above 16384.
					int	depth	=	depthList[depthListIndex];
					if (depth >= 16384)
					{
						break;
					}
					RemoveObject(false, depth, null);
					depthListIndex++;
				}
			}

			/// <summary>
			/// Copies the static colour transform and matrix. For tags based on PlaceObject2, the
			/// Has flags come from the static tag's own flags, or, for a plain static tag, from
			/// whether its values are present. Unless the tag is StaticallySwapped, its character
			/// is then restored when it is not a DisplayObjectTag or its id differs from the static
			/// one, with removal actions queued for the old character and display actions for the
			/// restored one.
			/// </summary>
			private void Revert(SwfPlaceObjectBaseTag displayTag, SwfPlaceObjectBaseTag staticTag)
			{
				SwfPlaceObject2BaseTag	displayTag2	=	displayTag as SwfPlaceObject2BaseTag;
				if (displayTag2 != null)
				{
					SwfPlaceObject2BaseTag	displayTag2Static	=	staticTag as SwfPlaceObject2BaseTag;
					if (displayTag2Static != null)
					{
						displayTag2.PlacementFlags.HasColorTransform	=	displayTag2Static.PlacementFlags.HasColorTransform;
						displayTag2.PlacementFlags.HasMatrix			=	displayTag2Static.PlacementFlags.HasMatrix;
					}
					else
					{
						displayTag2.PlacementFlags.HasColorTransform	=	staticTag.ColorTransform != null;
						displayTag2.PlacementFlags.HasMatrix			=	staticTag.Matrix != null;
					}
				}
				displayTag.ColorTransform	=	staticTag.ColorTransform;
				displayTag.Matrix			=	staticTag.Matrix;

				if (!displayTag.StaticallySwapped)
				{
					// character was swapped out, restore the static one
					if (!(displayTag.Character is DisplayObjectTag ) || ((DisplayObjectTag ) displayTag.Character).CharacterId != staticTag.Character.CharacterId)
					{
						// Tags based on PlaceObject2 pass their name and clip actions, so the
						// named child is unregistered and unload handlers can be queued. Plain
						// tags pass none.
						if (displayTag is SwfPlaceObject2BaseTag)
						{
							AddDisplayRemovalSpriteActions((SwfPlaceObject2BaseTag) displayTag);
						}
						else
						{
							AddDisplayRemovalSpriteActions(null, displayTag, SwfClipEventActions.Empty);
						}
						displayTag.Character	=	staticTag.Character;
						AddDisplaySpriteActions(displayTag);
					}
				}
			}

			/// <summary>
			/// Clones the static tag and announces the clone like a new placement; the static tag
			/// itself is left unchanged.
			/// </summary>
			private SwfPlaceObjectTag CloneWithActions(SwfPlaceObjectTag staticTag)
			{
				SwfPlaceObjectTag	clone	=	staticTag.Clone();
				AddDisplaySpriteActions(clone);
				return clone;
			}

			/// <summary>
			/// For a multi-object, display actions are queued for each member. A clone that is
			/// neither kind gets no actions.
			/// </summary>
			private ISwfDisplayTag CloneWithActions(ISwfDisplayTag staticTag)
			{
				ISwfDisplayTag	clone	=	staticTag.Clone();

				SwfPlaceObjectBaseTag	placeObject	=	clone as SwfPlaceObjectBaseTag;
				if (placeObject != null)
				{
					AddDisplaySpriteActions(placeObject);
					return clone;
				}

				PlaceMultiObjectTag	multiObject	=	clone as PlaceMultiObjectTag;
				if (multiObject != null)
				{
					AddDisplaySpriteActions(multiObject);
					return clone;
				}

				return clone;
			}

			/// <summary>
			/// The direct entry points pass a null display tag. The given tag object itself is then
			/// stored rather than copied, and the static-modifiability checks in
			/// PlaceObject2_CompletePlace are skipped.
			/// </summary>
			public void PlaceObjectDirect(SwfPlaceObjectTag tag)
			{
				PlaceObject_Complete(tag, null);
			}

			public void PlaceObject2Direct(SwfPlaceObject2BaseTag tag)
			{
				PlaceObject2_CompletePlace(tag, null);
			}

			public void PlaceObject3Direct(SwfPlaceObject3Tag tag)
			{
				PlaceObject3_CompletePlace(tag, null);
			}

			/// <summary>
			/// Matches on the identity of the Character reference, not on its id. As a non-static
			/// removal it ignores the modifiable flags. Returns whether an entry was removed.
			/// </summary>
			public bool RemoveObjectDirect(SwfPlaceObjectBaseTag tag)
			{
				return RemoveObject(false, tag.Depth,
					delegate(SwfVisualTag character)
					{
						return character == tag.Character;
					}
				);
			}

			public void PlaceObjectStatic(SwfPlaceObjectTag tag)
			{
				// Passes the tag as its own display tag, so PlaceObject_Complete stores it without
				// copying any fields.
				PlaceObject_Complete(tag, tag);
			}

			public void PlaceObject3Static(SwfPlaceObject3Tag tag)
			{
				// Unlike PlaceObject3Direct, the non-null display tag makes the modifiability
				// checks apply. PlaceObject2_Place then skips copying because source and target
				// are the same object.
				PlaceObject3_CompletePlace(tag, tag);
			}

			/// <summary>
			/// Queues a display action only when the character is a sprite, button or edit-text
			/// definition, or a live DisplayObjectTag; any other character queues nothing. All four
			/// branches add the same kind of action.
			/// </summary>
			private void AddDisplaySpriteActions(SwfPlaceObjectBaseTag displayTag)
			{
				if (_context == null)
				{
					return;
				}

				if (displayTag.Character is SwfDefineSpriteTag)
				{
					_context.SpriteActionsList.Add(new SwfDisplaySpriteActions(_container, displayTag));
					return;
				}

				if (displayTag.Character is SwfDefineButtonBaseTag)
				{
					_context.SpriteActionsList.Add(new SwfDisplaySpriteActions(_container, displayTag));
					return;
				}

				if (displayTag.Character is SwfDefineEditTextTag)
				{
					_context.SpriteActionsList.Add(new SwfDisplaySpriteActions(_container, displayTag));
					return;
				}

				if (displayTag.Character is DisplayObjectTag)
				{
					_context.SpriteActionsList.Add(new SwfDisplaySpriteActions(_container, displayTag));
					return;
				}
			}

			/// <summary>
			/// The top tag goes first, then the plain entries in list order. Each call checks the
			/// context itself.
			/// </summary>
			private void AddDisplaySpriteActions(PlaceMultiObjectTag displayTag)
			{
				if (displayTag.TopPlaceObject2 != null)
				{
					AddDisplaySpriteActions(displayTag.TopPlaceObject2);
				}

				int	count	=	displayTag.PlaceObjectList.Count;
				for (int i = 0; i < count; i++)
				{
					AddDisplaySpriteActions(displayTag.PlaceObjectList[i]);
				}
			}

			/// <summary>
			/// Plain PlaceObject tags carry no name or clip actions, so SwfClipEventActions.Empty
			/// stands in for them.
			/// </summary>
			private void AddDisplayRemovalSpriteActions(SwfPlaceObjectTag displayTag)
			{
				AddDisplayRemovalSpriteActions(null, displayTag, SwfClipEventActions.Empty);
			}

			private void AddDisplayRemovalSpriteActions(SwfPlaceObject2BaseTag displayTag)
			{
				AddDisplayRemovalSpriteActions(displayTag.Name, displayTag, displayTag.ClipActions);
			}

			private void AddDisplayRemovalSpriteActions(PlaceMultiObjectTag displayTag)
			{
				if (_context == null)
				{
					return;
				}

				if (displayTag.TopPlaceObject2 != null)
				{
					AddDisplayRemovalSpriteActions(displayTag.TopPlaceObject2);
				}

				List<SwfPlaceObjectTag>	placeObjectList	=	displayTag.PlaceObjectList;
				int						count			=	placeObjectList.Count;
				for (int i = 0; i < count; i++)
				{
					AddDisplayRemovalSpriteActions(placeObjectList[i]);
				}
			}

			/// <summary>
			/// A live SpriteTag character supplies its sprite directly. A sprite definition is
			/// resolved only when an unload handler must run. Any other character queues nothing.
			/// </summary>
			private void AddDisplayRemovalSpriteActions(string spriteName, SwfPlaceObjectBaseTag displayTag, SwfClipEventActions clipActionList)
			{
				if (_context == null)
				{
					return;
				}

				List<SwfSpriteActions>	spriteActionsList	=	_context.SpriteActionsList;

				SpriteTag	tag	=	displayTag.Character as SpriteTag;
				if (tag == null)
				{
					if (!(displayTag.Character is SwfDefineSpriteTag))
					{
						return;
					}

					// With no unload handler, the pending display action for this exact tag object
					// is cancelled, searching newest first, by setting its slot to null. This
					// leaves a null entry in the list. If nothing is pending, nothing is queued.
					if (!clipActionList.EventFlags.HasUnload)
					{
						// shortcut
						int	index	=	spriteActionsList.Count;
						while (index > 0)
						{
							index--;
							SwfDisplaySpriteActions	testSpriteActions	=	spriteActionsList[index] as SwfDisplaySpriteActions;
							if (testSpriteActions != null)
							{
								if (testSpriteActions.DisplayTag == displayTag)
								{
									spriteActionsList[index]	=	null;
									return;
								}
							}
						}
						return;
					}
					SwfContext	context		=	_context;

					// With an unload handler a live sprite is needed, so it is looked up through
					// SwfMovie.ToDisplayObjectTag. A result that is not a SpriteTag queues
					// nothing.
					tag							=	SwfMovie.ToDisplayObjectTag(context, _container, displayTag, null) as SpriteTag;
					if (tag == null)
					{
						return;
					}
				}

				spriteActionsList.Add(new SwfDisplayRemovalSpriteActions(tag.Sprite, clipActionList));
				// Only named placements are unregistered from the container, under the same name
				// they were placed with.
				if (spriteName != null)
				{
					_container.RemoveChild(spriteName, tag.Sprite);
				}
			}

			private void PlaceObject(SwfPlaceObjectTag tag)
			{
				// A timeline PlaceObject is copied into a fresh tag, so the control tag itself is
				// never stored or changed by later moves.
				PlaceObject_Complete(tag, new SwfPlaceObjectTag());
			}

			private void PlaceObject_Complete(SwfPlaceObjectTag tag, SwfPlaceObjectTag displayTag)
			{
				// A null display tag, or one that is the tag itself, stores the given tag as it
				// is. Otherwise the depth, character, colour transform and matrix are copied
				// across.
				if (displayTag == null)
				{
					// static
					displayTag	=	tag;
				}
				else
				if (displayTag != tag)
				{
					displayTag.Depth		=	tag.Depth;
					displayTag.Character	=	tag.Character;
					displayTag.ColorTransform	=	tag.ColorTransform;
					displayTag.Matrix		=	tag.Matrix;
				}

				// add or replace display tag

				ISwfDisplayTag	currentDisplayTag;
				// Free depth: the tag is simply stored and announced.
				if (!_displayList._list.TryGetValue(tag.Depth, out currentDisplayTag))
				{
					_displayList._list[tag.Depth]	=	displayTag;
					AddDisplaySpriteActions((SwfPlaceObjectBaseTag)displayTag);
					return;
				}

				// multi-object, add on.
				if (currentDisplayTag is PlaceMultiObjectTag)
				{
					((PlaceMultiObjectTag) currentDisplayTag).PlaceObjectList.Add(displayTag);
					// A plain PlaceObject onto an occupied depth stacks rather than replaces. Only
					// the new tag gets display actions, since the older members are already
					// placed.
					AddDisplaySpriteActions(displayTag);
					return;
				}

				if (currentDisplayTag is SwfPlaceObjectTag)
				{
					// Two plain tags become a multi-object with no top tag, the old one first.
					_displayList._list[tag.Depth]	=	new PlaceMultiObjectTag((SwfPlaceObjectTag) currentDisplayTag, displayTag);
					AddDisplaySpriteActions(displayTag);
					return;
				}

				if (currentDisplayTag is SwfPlaceObject2BaseTag)
				{
					// An existing PlaceObject2-based tag becomes the top, with the new tag as the
					// only plain entry.
					_displayList._list[tag.Depth]	=	new PlaceMultiObjectTag((SwfPlaceObject2BaseTag) currentDisplayTag, displayTag);
					AddDisplaySpriteActions(displayTag);
					return;
				}

				// Any other kind of entry is replaced outright, with removal actions when it is a
				// place tag.
				SwfPlaceObjectBaseTag	displayTagBase	=	currentDisplayTag as SwfPlaceObjectBaseTag;
				if (displayTagBase != null)
				{
					AddDisplayRemovalSpriteActions(null, displayTagBase, SwfClipEventActions.Empty);
				}
				_displayList._list[tag.Depth]	=	displayTag;
				AddDisplaySpriteActions(displayTag);
			}

			private void PlaceObject2(SwfPlaceObject2Tag tag)
			{
				// PlaceObject2 and PlaceObject3 tags share one path, chosen by ObjectAction; any
				// other action value is ignored.
				PlaceObject2Base(tag);
			}

			private void PlaceObject2Base(SwfPlaceObject2BaseTag tag)
			{
				switch (tag.PlacementFlags.ObjectAction)
				{
					case SwfPlaceObjectAction.Place:
					{
						// Place copies the tag into a new PlaceObject3 tag, so the stored entry
						// can hold PlaceObject3 fields whether the source was a PlaceObject2 or a
						// PlaceObject3 tag.
						PlaceObject2_CompletePlace(tag, new SwfPlaceObject3Tag());
						break;
					}
					case SwfPlaceObjectAction.Move:
					{
						ISwfDisplayTag	outDisplayTag;
						// Moving to an empty depth does nothing.
						if (_displayList._list.TryGetValue(tag.Depth, out outDisplayTag))
						{
							// Entries that are not statically modifiable ignore timeline moves.
							if (!outDisplayTag.StaticallyModifiable)
							{
								return;
							}
							SwfPlaceObject2BaseTag	outDisplayObject2	=	outDisplayTag as SwfPlaceObject2BaseTag;
							if (outDisplayObject2 != null)
							{
								PlaceObject2_Move(outDisplayObject2, tag);
								break;
							}
							// A plain tag takes only a colour transform and matrix that are
							// present; the ratio is not stored.
							SwfPlaceObjectTag	outDisplayObject	=	outDisplayTag as SwfPlaceObjectTag;
							if (outDisplayObject == null)
							{
								PlaceMultiObjectTag	outDisplayMulti	=	outDisplayTag as PlaceMultiObjectTag;
								if (outDisplayMulti != null)
								{

									// In a multi-object, the newest plain entry is moved. Only
									// when the list is empty is the top moved, with its flags.
									int count				=	outDisplayMulti.PlaceObjectList.Count;
									if (count > 0)
									{
										outDisplayObject	=	outDisplayMulti.PlaceObjectList[count - 1];
									}
									else
									if (outDisplayMulti.TopPlaceObject2 != null)
									{
										PlaceObject2_Move(outDisplayMulti.TopPlaceObject2, tag);
									}
								}
							}

							if (outDisplayObject != null)
							{
								if (tag.ColorTransform != null)
								{
									outDisplayObject.ColorTransform	=	tag.ColorTransform;
								}
								if (tag.Matrix != null)
								{
									outDisplayObject.Matrix			=	tag.Matrix;
								}
							}
						}
						break;
					}
					case SwfPlaceObjectAction.Replace:
					{
						// outDisplayTag is set when the replacement is already stored. displayTag
						// is set when an old placement supplies fallback transforms for a new
						// entry.
						SwfPlaceObject3Tag		outDisplayTag	=	null;
						SwfPlaceObjectBaseTag	displayTag		=	null;

						ISwfDisplayTag	displayTag2;
						if (_displayList._list.TryGetValue(tag.Depth, out displayTag2))
						{
							if (displayTag2 is SwfPlaceObject2BaseTag)
							{
								SwfPlaceObject2BaseTag	displayObject2	=	(SwfPlaceObject2BaseTag) displayTag2;
								// Unmodifiable entries ignore timeline replacement.
								if (!displayObject2.StaticallyModifiable)
								{
									return;
								}
								outDisplayTag					=	new SwfPlaceObject3Tag();
								// The old tag is swapped for a new PlaceObject3 tag that inherits
								// every field the replacing tag leaves unset.
								_displayList._list[tag.Depth]	=	outDisplayTag;
								PlaceObject2_Replace(outDisplayTag, displayObject2, tag);
							}
							else
							if (displayTag2 is SwfPlaceObjectBaseTag)
							{
								displayTag				=	(SwfPlaceObjectBaseTag) displayTag2;
								if (!displayTag.StaticallyModifiable)
								{
									return;
								}
								// A plain old tag gets removal actions here; its colour transform
								// and matrix serve as fallbacks below.
								AddDisplayRemovalSpriteActions(null, displayTag, SwfClipEventActions.Empty);
							}
							else
							if (displayTag2 is PlaceMultiObjectTag)
							{
								PlaceMultiObjectTag	multiObject	=	(PlaceMultiObjectTag) displayTag2;
								// A multi-object is replaced only when every member is modifiable.
								if (!multiObject.AllStaticallyModifiable)
								{
									return;
								}

								int	count	=	multiObject.PlaceObjectList.Count;
								if (count > 0)
								{
									// The newest plain entry supplies the fallbacks, and every
									// member gets removal actions, because the depth is then
									// overwritten with one new tag.
									displayTag	=	multiObject.PlaceObjectList[count - 1];
									AddDisplayRemovalSpriteActions(multiObject);
								}
								else
								if (multiObject.TopPlaceObject2 != null)
								{
									outDisplayTag				=	new SwfPlaceObject3Tag();
									PlaceObject2_Replace(outDisplayTag, multiObject.TopPlaceObject2, tag);
									// With only a top tag, the top is replaced inside the
									// multi-object, which stays at the depth.
									multiObject.TopPlaceObject2	=	outDisplayTag;
								}
							}
						}

						// Covers an empty depth, a plain old tag, a multi-object with plain
						// entries, and an empty multi-object with no top.
						if (outDisplayTag == null)
						{
							outDisplayTag					=	new SwfPlaceObject3Tag();
							_displayList._list[tag.Depth]	=	outDisplayTag;

							if (displayTag == null)
							{
								PlaceObject2_Place(outDisplayTag, tag);
							}
							else
							{
								outDisplayTag.Depth				=	tag.Depth;
								outDisplayTag.Character			=	tag.Character;
								outDisplayTag.ColorTransform	=	tag.ColorTransform ?? displayTag.ColorTransform;
								outDisplayTag.PlacementFlags	=	tag.PlacementFlags;
								// Example: a replacing tag without a matrix keeps the old entry's
								// matrix, while character, ratio and name always come from the new
								// tag.
								outDisplayTag.Matrix			=	tag.Matrix ?? displayTag.Matrix;
								outDisplayTag.Ratio				=	tag.Ratio;
								outDisplayTag.Name				=	tag.Name;
								AddDisplaySpriteActions(outDisplayTag);
							}
							// The stored tag is marked as not moving, so it reads as a fresh
							// placement.
							outDisplayTag.PlacementFlags.HasMove	=	false;
						}
						break;
					}
				}
			}

			/// <summary>
			/// Any occupying entry gets removal actions before the new tag is stored. When
			/// displayTag is non-null (timeline or static placement), an entry that is not
			/// statically modifiable blocks the placement entirely.
			/// </summary>
			private void PlaceObject2_CompletePlace(SwfPlaceObject2BaseTag tag, SwfPlaceObject3Tag displayTag)
			{
				ISwfDisplayTag	currentDisplayTag;
				if (_displayList._list.TryGetValue(tag.Depth, out currentDisplayTag))
				{
					SwfPlaceObject2BaseTag	currentDisplayObject2	=	currentDisplayTag as SwfPlaceObject2BaseTag;
					if (currentDisplayObject2 != null)
					{
						if (displayTag != null && !currentDisplayObject2.StaticallyModifiable)
						{
							return;
						}
						AddDisplayRemovalSpriteActions(currentDisplayObject2);
					}
					else 
					{
						PlaceMultiObjectTag	currentDisplayMulti	=	currentDisplayTag as PlaceMultiObjectTag;
						if (currentDisplayMulti != null)
						{
							if (displayTag != null && !currentDisplayMulti.AllStaticallyModifiable)
							{
								return;
							}
							AddDisplayRemovalSpriteActions(currentDisplayMulti);
						}
						else
						{
							SwfPlaceObjectBaseTag	currentDisplayObjectBase	=	currentDisplayTag as SwfPlaceObjectBaseTag;
							if (currentDisplayObjectBase != null)
							{
								if (displayTag != null && !currentDisplayObjectBase.StaticallyModifiable)
								{
									return;
								}
								AddDisplayRemovalSpriteActions(null, currentDisplayObjectBase, SwfClipEventActions.Empty);
							}
						}
					}
				}

				if (displayTag == null)
				{
					// static
					_displayList._list[tag.Depth]	=	tag;
					// Direct placement: the given tag object is stored and announced without
					// copying.
					AddDisplaySpriteActions(tag);
					return;
				}

				_displayList._list[tag.Depth]		=	displayTag;
				PlaceObject2_Place(displayTag, tag);
			}

			/// <summary>
			/// Copies every placement field unless source and target are the same object. The
			/// PlaceObject3-only fields are copied only from a PlaceObject3 source, and display
			/// actions are queued in every case.
			/// </summary>
			private void PlaceObject2_Place(SwfPlaceObject3Tag outDisplayTag, SwfPlaceObject2BaseTag tag)
			{
				if (outDisplayTag != tag)
				{
					outDisplayTag.Depth				=	tag.Depth;
					outDisplayTag.Character			=	tag.Character;
					outDisplayTag.ColorTransform	=	tag.ColorTransform;
					outDisplayTag.PlacementFlags	=	tag.PlacementFlags;
					outDisplayTag.Matrix			=	tag.Matrix;
					outDisplayTag.Ratio				=	tag.Ratio;
					outDisplayTag.Name				=	tag.Name;
					outDisplayTag.ClipDepth			=	tag.ClipDepth;
					outDisplayTag.ClipActions		=	tag.ClipActions;
					SwfPlaceObject3Tag	placeObject3	=	tag as SwfPlaceObject3Tag;
					if (placeObject3 != null)
					{
						outDisplayTag.ClassName			=	placeObject3.ClassName;
						outDisplayTag.Filters			=	placeObject3.Filters;
						outDisplayTag.BlendMode			=	placeObject3.BlendMode;
						outDisplayTag.CacheAsBitmap		=	placeObject3.CacheAsBitmap;
					}
				}

				AddDisplaySpriteActions(outDisplayTag);
			}

			/// <summary>
			/// Only the fields the move tag carries are applied, each with its Has flag set. The
			/// ratio is taken only when the HasRatio flag is set. Example: a move carrying just a
			/// matrix keeps the current colour transform and ratio.
			/// </summary>
			private void PlaceObject2_Move(SwfPlaceObject2BaseTag outDisplayTag, SwfPlaceObject2BaseTag tag)
			{
				if (tag.ColorTransform != null)
				{
					outDisplayTag.PlacementFlags.HasColorTransform	=	true;
					outDisplayTag.ColorTransform					=	tag.ColorTransform;
				}
				if (tag.Matrix != null)
				{
					outDisplayTag.PlacementFlags.HasMatrix			=	true;
					outDisplayTag.Matrix							=	tag.Matrix;
				}
				if (tag.PlacementFlags.HasRatio)
				{
					outDisplayTag.PlacementFlags.HasRatio			=	true;
					outDisplayTag.Ratio								=	tag.Ratio;
				}
			}

			private void PlaceObject2_Replace(SwfPlaceObject3Tag outDisplayTag, SwfPlaceObject2BaseTag displayTag, SwfPlaceObject2BaseTag tag)
			{
				// The old tag's removal actions are queued before the new placement's display
				// actions.
				AddDisplayRemovalSpriteActions(displayTag);
				PlaceObject2_Place(outDisplayTag, tag);
	
				// Each field the replacing tag left unset is inherited from the old tag, together
				// with its Has flag. Example: a replace with no colour transform keeps the old
				// transform and its HasColorTransform value.
				if (outDisplayTag.ColorTransform == null)
				{
					outDisplayTag.PlacementFlags.HasColorTransform	=	displayTag.PlacementFlags.HasColorTransform;
					outDisplayTag.ColorTransform					=	displayTag.ColorTransform;
				}
				if (outDisplayTag.Matrix == null)
				{
					outDisplayTag.PlacementFlags.HasMatrix			=	displayTag.PlacementFlags.HasMatrix;
					outDisplayTag.Matrix							=	displayTag.Matrix;
				}
				if (!outDisplayTag.PlacementFlags.HasRatio)
				{
					outDisplayTag.PlacementFlags.HasRatio			=	displayTag.PlacementFlags.HasRatio;
					outDisplayTag.Ratio								=	displayTag.Ratio;
				}
				if (outDisplayTag.Name == null)
				{
					outDisplayTag.PlacementFlags.HasName			=	displayTag.PlacementFlags.HasName;
					outDisplayTag.Name								=	displayTag.Name;
				}
				if (!outDisplayTag.PlacementFlags.HasClipDepth)
				{
					outDisplayTag.PlacementFlags.HasClipDepth		=	displayTag.PlacementFlags.HasClipDepth;
					outDisplayTag.ClipDepth							=	displayTag.ClipDepth;
				}
				// Missing clip actions are detected by a null EventActions, since the clip actions
				// value itself is not tested for null here.
				if (outDisplayTag.ClipActions.EventActions == null)
				{
					outDisplayTag.PlacementFlags.HasClipActions		=	displayTag.PlacementFlags.HasClipActions;
					outDisplayTag.ClipActions						=	displayTag.ClipActions;
				}
				// Filters, blend mode and bitmap caching can be inherited only from an old
				// PlaceObject3 tag.
				SwfPlaceObject3Tag	displayTag3	=	displayTag as SwfPlaceObject3Tag;
				if (displayTag3 != null)
				{
					if (outDisplayTag.Filters == null)
					{
						outDisplayTag.PlacementFlags.HasFilters	=	displayTag3.PlacementFlags.HasFilters;
						outDisplayTag.Filters					=	displayTag3.Filters;
					}
					if (!outDisplayTag.PlacementFlags.HasBlendMode)
					{
						outDisplayTag.PlacementFlags.HasBlendMode	=	displayTag3.PlacementFlags.HasBlendMode;
						outDisplayTag.BlendMode						=	displayTag3.BlendMode;
					}
					if (!outDisplayTag.PlacementFlags.HasCacheAsBitmap)
					{
						outDisplayTag.PlacementFlags.HasCacheAsBitmap	=	displayTag3.PlacementFlags.HasCacheAsBitmap;
						outDisplayTag.CacheAsBitmap						=	displayTag3.CacheAsBitmap;
					}
				}
			}

			private void PlaceObject3(SwfPlaceObject3Tag tag)
			{
				PlaceObject2Base(tag);
			}

			private void PlaceObject3_CompletePlace(SwfPlaceObject3Tag tag, SwfPlaceObject3Tag displayTag)
			{
				PlaceObject2_CompletePlace(tag, displayTag);
			}

			private bool RemoveObject(SwfRemoveObjectTag tag)
			{
				// RemoveObject matches the character id; RemoveObject2 accepts any character. Both
				// are static removals, so they respect the modifiable flags.
				return RemoveObject(true, tag.Depth, delegate(SwfVisualTag character) { return character.CharacterId == tag.Character.CharacterId; });
			}

			private bool RemoveObject2(SwfRemoveObject2Tag tag)
			{
				return RemoveObject(true, tag.Depth, delegate(SwfVisualTag character) { return true; });
			}

			/// <summary>
			/// Returns true when an entry was removed. A single tag is removed only when it passes
			/// both the static check and the character test. A multi-object removes one matching
			/// member, or all members when there is no character test.
			/// </summary>
			private	bool RemoveObject(bool staticModification, int depth, Predicate<SwfVisualTag> matchesCharacter)
			{
				ISwfDisplayTag	outDisplayTag;
				if (!_displayList._list.TryGetValue(depth, out outDisplayTag))
				{
					return false;
				}

				SwfPlaceObjectBaseTag	outDisplayObjectBase	=	outDisplayTag as SwfPlaceObjectBaseTag;
				if (outDisplayObjectBase != null)
				{
					// The static check comes first, so the predicate is not called for
					// unmodifiable tags.
					if ((staticModification && !outDisplayObjectBase.StaticallyModifiable) || (matchesCharacter != null && !matchesCharacter(((SwfPlaceObjectBaseTag) outDisplayObjectBase).Character)))
					{
						return false;
					}

					_displayList._list.Remove(depth);

					SwfPlaceObject2BaseTag	outDisplayObject2	=	outDisplayObjectBase as SwfPlaceObject2BaseTag;
					if (outDisplayObject2 != null)
					{
						AddDisplayRemovalSpriteActions(outDisplayObject2);
					}
					else
					{
						AddDisplayRemovalSpriteActions(null, outDisplayObjectBase, SwfClipEventActions.Empty);
					}
					return true;
				}

				PlaceMultiObjectTag		multiObject	=	outDisplayTag as PlaceMultiObjectTag;
				if (multiObject != null)
				{
					List<SwfPlaceObjectTag>	placeObjectList	=	multiObject.PlaceObjectList;
					// With no character test and no static check, the whole depth goes at once.
					if (matchesCharacter == null)
					{
						if (!staticModification)
						{
							AddDisplayRemovalSpriteActions(multiObject);
							_displayList._list.Remove(depth);
							return true;
						}

						// remove all
						int	count	=	placeObjectList.Count;
						// Walks backwards so that RemoveAt does not shift unvisited entries, and
						// keeps unmodifiable members. If anything is left at the depth, the result
						// is false even when some members were removed.
						while (count > 0)
						{
							count--;
							SwfPlaceObjectTag	outDisplayObject3	=	placeObjectList[count];
							if (outDisplayObject3.StaticallyModifiable)
							{
								AddDisplayRemovalSpriteActions(outDisplayObject3);
								placeObjectList.RemoveAt(count);
							}
						}
						if (multiObject.TopPlaceObject2 != null && multiObject.TopPlaceObject2.StaticallyModifiable)
						{
							AddDisplayRemovalSpriteActions(multiObject.TopPlaceObject2);
							multiObject.TopPlaceObject2	=	null;
						}

						if (multiObject.TopPlaceObject2 == null && placeObjectList.Count <= 0)
						{
							_displayList._list.Remove(depth);
							return true;
						}
					}
					else
					{
						// Searches the plain entries newest first and removes only the first
						// match.
						int	index	=	placeObjectList.Count;
						while (index > 0)
						{
							index--;
							SwfPlaceObjectTag	outDisplayObject3	=	placeObjectList[index];
							if (matchesCharacter(outDisplayObject3.Character))
							{
								// A matching member that is not modifiable ends the search with
								// false; older matches are not tried.
								if (staticModification && !outDisplayObject3.StaticallyModifiable)
								{
									return false;
								}
								AddDisplayRemovalSpriteActions(outDisplayObject3);
								// Removing the last remaining member drops the whole depth instead
								// of leaving an empty multi-object.
								if (multiObject.TopPlaceObject2 == null && placeObjectList.Count <= 1)
								{
									_displayList._list.Remove(depth);
								}
								else
								{
									placeObjectList.RemoveAt(index);
								}
								return true;
							}
						}
						// The top is checked only when no plain entry matched.
						if (multiObject.TopPlaceObject2 != null && matchesCharacter(multiObject.TopPlaceObject2.Character))
						{
							if (staticModification && !multiObject.TopPlaceObject2.StaticallyModifiable)
							{
								return false;
							}
							AddDisplayRemovalSpriteActions(multiObject.TopPlaceObject2);
							if (placeObjectList.Count <= 0)
							{
								_displayList._list.Remove(depth);
							}
							else
							{
								multiObject.TopPlaceObject2	=	null;
							}
							return true;
						}
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Holds several placements at one depth: an optional top tag based on PlaceObject2, and
		/// plain PlaceObject entries in placement order with the newest last. Bounds and hit tests
		/// combine all members.
		/// </summary>
		public sealed class PlaceMultiObjectTag : SwfControlTag, ISwfDisplayTag
		{
			public	SwfPlaceObject2BaseTag		TopPlaceObject2;
			public	List<SwfPlaceObjectTag>		PlaceObjectList;

			public PlaceMultiObjectTag(SwfPlaceObject2BaseTag oldTag, SwfPlaceObjectTag tag)
			{
				PlaceObjectList				=	new List<SwfPlaceObjectTag>();
				PlaceObjectList.Add(tag);
				TopPlaceObject2				=	oldTag;
			}

			public PlaceMultiObjectTag(SwfPlaceObjectTag oldTag, SwfPlaceObjectTag tag)
			{
				PlaceObjectList				=	new List<SwfPlaceObjectTag>();
				PlaceObjectList.Add(oldTag);
				PlaceObjectList.Add(tag);
			}

			/// <summary>
			/// Deep copy: every member is cloned.
			/// </summary>
			public PlaceMultiObjectTag(PlaceMultiObjectTag v)
				: this(v.TopPlaceObject2, v.PlaceObjectList, 0)
			{
			}

			/// <summary>
			/// Clones the plain entries from index onward, and the top when present. Example: a
			/// list of 3 with index 1 clones entries 1 and 2. An index past the count would make
			/// the capacity negative.
			/// </summary>
			public PlaceMultiObjectTag(SwfPlaceObject2BaseTag topPlaceObject2, List<SwfPlaceObjectTag> placeObjectList, int index)
			{
				int	count				=	placeObjectList.Count;
				PlaceObjectList			=	new List<SwfPlaceObjectTag>(count - index);
				for (int i = index; i < count; i++)
				{
					PlaceObjectList.Add(placeObjectList[i].Clone());
				}
				if (topPlaceObject2 != null)
				{
					TopPlaceObject2		=	topPlaceObject2.Clone();
				}
			}

			public override SwfTagType TagType
			{
				get
				{
					return SwfTagType.PlaceMultiObjectNonTag;
				}
			}

			/// <summary>
			/// The newest plain entry decides. With no plain entries the top decides, and an empty
			/// object counts as modifiable.
			/// </summary>
			public bool StaticallyModifiable
			{
				get
				{
					int	count	=	PlaceObjectList.Count;
					if (count > 0)
					{
						return PlaceObjectList[count - 1].StaticallyModifiable;
					}
					return TopPlaceObject2 == null || TopPlaceObject2.StaticallyModifiable;
				}
			}

			/// <summary>
			/// True only when the top and every plain entry are modifiable.
			/// </summary>
			public bool AllStaticallyModifiable
			{
				get
				{
					if (TopPlaceObject2 != null && !TopPlaceObject2.StaticallyModifiable)
					{
						return false;
					}

					int	count	=	PlaceObjectList.Count;
					for (int i = 0; i < count; i++)
					{
						if (!PlaceObjectList[i].StaticallyModifiable)
						{
							return false;
						}
					}
					return true;
				}
			}

			/// <summary>
			/// A dynamic member, a top whose ratio differs, or any plain entry paired with a
			/// non-zero ratio gives true. Example: top null, list [A, B] and ratio 0 gives false
			/// unless A or B is dynamic, while the same list with ratio 5 gives true.
			/// </summary>
			public bool IsDynamicOrRatioIsDifferent(ushort ratio)
			{
				if (TopPlaceObject2 != null)
				{
					if (TopPlaceObject2.Dynamic || TopPlaceObject2.Ratio != ratio)
					{
						return true;
					}
				}

				int	count	=	PlaceObjectList.Count;
				if (count > 0 && ratio != 0)
				{
					return true;
				}

				for (int i = 0; i < count; i++)
				{
					if (PlaceObjectList[i].Dynamic)
					{
						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// Compares the top ratios, counting a missing static top as 0, and checks only this
			/// object's plain entries for Dynamic. The entry counts are not compared; the caller
			/// reconciles them.
			/// </summary>
			public bool IsDynamicOrRatioIsDifferent(PlaceMultiObjectTag staticTag)
			{
				if (TopPlaceObject2 == null)
				{
					if (staticTag.TopPlaceObject2 != null && staticTag.TopPlaceObject2.Ratio != 0)
					{
						return true;
					}
				}
				else
				if (TopPlaceObject2.Dynamic || TopPlaceObject2.Ratio != (staticTag.TopPlaceObject2 == null ? 0 : staticTag.TopPlaceObject2.Ratio))
				{
					return true;
				}

				int	count	=	PlaceObjectList.Count;
				for (int i = 0; i < count; i++)
				{
					if (PlaceObjectList[i].Dynamic)
					{
						return true;
					}
				}
				return false;
			}

			#region ISwfDisplayTag Members

			ISwfDisplayTag ISwfDisplayTag.Clone()
			{
				return new PlaceMultiObjectTag(this);
			}

			public RectD GetBounds(SwfContext context, MatrixD matrix)
			{
				// Returns null when no member has bounds. The first non-null bounds object is
				// grown in place by Union.
				RectD		bounds		=	TopPlaceObject2 == null ? null : TopPlaceObject2.GetBounds(context, matrix);
				int			count		=	PlaceObjectList.Count;
				for (int i = 0; i < count; i++)
				{
					RectD	subBounds	=	PlaceObjectList[i].GetBounds(context, matrix);
					if (subBounds != null)
					{
						if (bounds == null)
						{
							bounds			=	subBounds;
						}
						else
						{
							bounds.Union(subBounds);
						}
					}
				}
				return bounds;
			}

			/// <summary>
			/// True as soon as the top or any plain entry is hit; the top is tested first.
			/// </summary>
			public bool HitTest(SwfContext context, double x, double y)
			{
				if (TopPlaceObject2 != null)
				{
					if (TopPlaceObject2.HitTest(context, x, y))
					{
						return true;
					}
				}
				int	count	=	PlaceObjectList.Count;
				for (int i = 0; i < count; i++)
				{
					if (PlaceObjectList[i].HitTest(context, x, y))
					{
						return true;
					}
				}
				return false;
			}

			public bool HitTest(SwfContext context, RectD rect)
			{
				if (TopPlaceObject2 != null)
				{
					if (TopPlaceObject2.HitTest(context, rect))
					{
						return true;
					}
				}
				int	count	=	PlaceObjectList.Count;
				for (int i = 0; i < count; i++)
				{
					if (PlaceObjectList[i].HitTest(context, rect))
					{
						return true;
					}
				}
				return false;
			}

			#endregion
		}

		/// <summary>
		/// Lets a live display object sit where a character definition is expected. The ratio is
		/// ignored and every query goes to the object.
		/// </summary>
		public abstract class DisplayObjectTag : SwfVisualTag
		{
			public abstract SwfDisplayObject Object { get; }

			public override RectD GetBounds(SwfContext context, ushort ratio, MatrixD matrix)
			{
				return Object.GetBounds(context, matrix);
			}

			public override bool HitTest(SwfContext context, ushort ratio, double x, double y)
			{
				return Object.HitTest(context, x, y);
			}

			public override bool HitTest(SwfContext context, ushort ratio, RectD rect)
			{
				return Object.HitTest(context, rect);
			}
		}

		public abstract class DisplayContainerObjectTag : DisplayObjectTag
		{
			public abstract SwfDisplayContainerObject Container { get; }
		}

		/// <summary>
		/// Wraps a live sprite under a character id; Object and Container both return that sprite.
		/// </summary>
		public sealed class SpriteTag : DisplayContainerObjectTag
		{
			public	SwfSprite	Sprite;

			public SpriteTag(ushort characterId, SwfSprite sprite)
			{
				CharacterId	=	characterId;
				Sprite		=	sprite;
			}

			public override SwfTagType TagType
			{
				get
				{
					return SwfTagType.SpriteNonTag;
				}
			}

			public override SwfDisplayObject Object
			{
				get
				{
					return Sprite;
				}
			}

			public override SwfDisplayContainerObject Container
			{
				get
				{
					return Sprite;
				}
			}
		}

		/// <summary>
		/// Same wrapper for a live button, which also serves as a container.
		/// </summary>
		public sealed class ButtonTag : DisplayContainerObjectTag
		{
			public	SwfButton	Button;

			public ButtonTag(ushort characterId, SwfButton button)
			{
				CharacterId	=	characterId;
				Button		=	button;
			}

			public override SwfTagType TagType
			{
				get
				{
					return SwfTagType.ButtonNonTag;
				}
			}

			public override SwfDisplayObject Object
			{
				get
				{
					return Button;
				}
			}

			public override SwfDisplayContainerObject Container
			{
				get
				{
					return Button;
				}
			}
		}

		/// <summary>
		/// Wraps live edit text; it is not a container.
		/// </summary>
		public sealed class EditTextTag : DisplayObjectTag
		{
			public	SwfEditText	EditText;

			public EditTextTag(ushort characterId, SwfEditText editText)
			{
				CharacterId	=	characterId;
				EditText	=	editText;
			}

			public override SwfTagType TagType
			{
				get
				{
					return SwfTagType.EditTextNonTag;
				}
			}

			public override SwfDisplayObject Object
			{
				get
				{
					return EditText;
				}
			}
		}

		private	SwfSetBackgroundColorTag			_backgroundTag;
		/// <summary>
		/// Keyed by depth, so enumeration and the merge in RevertDisplayTags see ascending depths.
		/// </summary>
		private	SortedDictionary<int, ISwfDisplayTag>	_list;
		/// <summary>
		/// Only stored and handed back by DynamicShapes; the copy constructor does not carry it
		/// over.
		/// </summary>
		private	List<List<SwfPath>>					_dynamicShapeList;

		/// <summary>
		/// Each display tag is cloned, so placements in the copy can change independently. The
		/// background tag is shared by reference, and the dynamic shapes start as null.
		/// </summary>
		public SwfDisplayList(SwfDisplayList v)
		{
			_backgroundTag			=	v._backgroundTag;
			_list					=	new SortedDictionary<int, ISwfDisplayTag>();
			foreach (KeyValuePair<int, ISwfDisplayTag> pair in v._list)
			{
				_list.Add(pair.Key, pair.Value.Clone());
			}
		}

		public SwfDisplayList()
		{
			_list					=	new SortedDictionary<int, ISwfDisplayTag>();
		}

		public void Clear(SwfContext context, SwfDisplayContainerObject container)
		{
			ControlTagsUpdater	updater	=	new ControlTagsUpdater(this, context, container);
			updater.Clear();
		}

		public SwfSetBackgroundColorTag BackgroundTag
		{
			get
			{
				return _backgroundTag;
			}
		}

		/// <summary>
		/// Null when no background tag has been set.
		/// </summary>
		public Color? BackgroundColor
		{
			get
			{
				return _backgroundTag == null ? (Color?)null : _backgroundTag.Color;
			}
		}

		public IEnumerable<ISwfDisplayTag> DisplayTags
		{
			get
			{
				// A live view in ascending depth order.
				return _list.Values;
			}
		}

		public int DisplayTagCount
		{
			get
			{
				return _list.Count;
			}
		}

		public ISwfDisplayTag this[int index]
		{
			get
			{
				// Indexed by depth, not by position; an unused depth throws KeyNotFoundException.
				return _list[index];
			}
		}

		/// <summary>
		/// Yields (depth, tag) pairs in ascending depth order.
		/// </summary>
		public IEnumerator<KeyValuePair<int, ISwfDisplayTag>> GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public List<List<SwfPath>> DynamicShapes
		{
			get
			{
				return _dynamicShapeList;
			}
			set
			{
				_dynamicShapeList	=	value;
			}
		}

		/// <summary>
		/// The keys ascend, so the last key plus one is returned. Example: depths 1, 5, 9 give 10,
		/// and an empty list gives 0.
		/// </summary>
		public int GetNextHighestDepth()
		{
			int	nextHighestDepth	=	0;
			foreach (int depth in _list.Keys)
			{
				nextHighestDepth	=	depth + 1;
			}
			return nextHighestDepth;
		}

		public int UpdateFrame(SwfContext context, SwfSprite sprite, SwfFrameControlList frameControlList, int frameIndex, int completedFrameIndex)
		{
			// A frame index past the frame table changes nothing and reports the old completed
			// frame.
			if (frameIndex >= frameControlList.FrameControlEndIndexList.Length)
			{
				return completedFrameIndex;
			}
			ControlTagsUpdater	updater	=	new ControlTagsUpdater(this, context, sprite);
			// Plays every control tag after the completed frame through the end of the target
			// frame, but queues scripts only for the target frame. Example: end indexes [3, 7,
			// 10], completed frame 0 and target frame 2 apply tags 3 to 9, while DoAction tags
			// before 7 are skipped. A completed frame of -1 starts at 0.
			updater.UpdateControlTags(   frameControlList.ControlList
			                           , completedFrameIndex < 0 ? 0 : frameControlList.FrameControlEndIndexList[completedFrameIndex]
			                           , frameControlList.FrameControlEndIndexList[frameIndex]
			                           , frameIndex <= 0 ? 0 : frameControlList.FrameControlEndIndexList[frameIndex - 1]
			);
			return frameIndex;
		}

		public void Revert(SwfContext context, SwfDisplayContainerObject container, SwfDisplayList staticDisplayList)
		{
			ControlTagsUpdater	updater	=	new ControlTagsUpdater(this, context, container);
			updater.Revert(staticDisplayList);
		}

		public bool Revert(SwfContext context, SwfDisplayContainerObject container, SwfDisplayList staticDisplayList, SwfFrameControlList frameControlList, int frameIndex)
		{
			// Returns false, leaving the list untouched, when the frame index is past the frame
			// table.
			if (frameIndex >= frameControlList.FrameControlEndIndexList.Length)
			{
				return false;
			}
			ControlTagsUpdater	updater	=	new ControlTagsUpdater(this, context, container);
			// Scripts are queued again for exactly the target frame's range, which for frame 0 is
			// tags 0 up to its end index.
			updater.Revert(staticDisplayList, frameControlList.ControlList, frameIndex <= 0 ? 0 : frameControlList.FrameControlEndIndexList[frameIndex - 1], frameControlList.FrameControlEndIndexList[frameIndex]);
			return true;
		}

		/// <summary>
		/// Direct placements store the given tag itself and skip the modifiability checks.
		/// </summary>
		public void PlaceObject(SwfContext context, SwfSprite sprite, SwfPlaceObjectTag tag)
		{
			ControlTagsUpdater	updater	=	new ControlTagsUpdater(this, context, sprite);
			updater.PlaceObjectDirect(tag);
		}

		public void PlaceObject2(SwfContext context, SwfSprite sprite, SwfPlaceObject2BaseTag tag)
		{
			ControlTagsUpdater	updater	=	new ControlTagsUpdater(this, context, sprite);
			updater.PlaceObject2Direct(tag);
		}

		public void PlaceObject3(SwfContext context, SwfSprite sprite, SwfPlaceObject3Tag tag)
		{
			ControlTagsUpdater	updater	=	new ControlTagsUpdater(this, context, sprite);
			updater.PlaceObject3Direct(tag);
		}

		/// <summary>
		/// Removes the entry at the tag's depth only when its character is the very same object as
		/// the tag's character.
		/// </summary>
		public bool RemoveObject(SwfContext context, SwfDisplayContainerObject container, SwfPlaceObjectBaseTag tag)
		{
			ControlTagsUpdater	updater	=	new ControlTagsUpdater(this, context, container);
			return updater.RemoveObjectDirect(tag);
		}
	}
}
