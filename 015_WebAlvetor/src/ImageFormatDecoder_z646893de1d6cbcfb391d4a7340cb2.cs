/*
 * Validates a parsed document in stages and records errors through AddError and AddFormattedError
 * rather than throwing. It first walks the object graph from the root through a pending queue. It
 * then counts the references that decide which item handles and streams are released.
 * Output-intent, warning and content checks follow, and content checks classify pages by
 * transparency through a dependency graph. Last come width and glyph checks, recursive validation
 * of embedded files by a child decoder, and output-intent requirements. WriteContext,
 * BoundsSource, lastIndex and currentIndex carry state between stages, and ReleaseUnused runs
 * between items to free handles whose counts allow it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Atoms;

internal sealed partial class ImageFormatDecoder : TokenReaderBase {
	/// <summary>
	/// Runs every stage in a fixed order. It returns early, before any content processing, when the
	/// source has no pages or its first page object is not a Page2. The items list is owned by the
	/// context for the whole call and is cleared before returning normally.
	/// </summary>
	private void WriteDocument(List<PageItem> items) {
		// The context bundles the items, the reference counts and the pending counter, so that
		// context.Load (bound at 124) and every ReleaseUnused call read and update the same
		// values.
		WriteContext context = new WriteContext();
		context.items = items;
		// The pending queue is cleared and every cached entry is reset before the root is
		// resolved, so the drain loop at 80 starts from an empty queue and no change records
		// remain from an earlier run.
		ClearPending();
		foreach (CacheEntry entry in entriesByKey.Values) {
			entry.Reset();
		}
		bool rootFound = false;
		int rootNumber = source.RootNumber;
		// ResolveEntry reports through rootFound whether the root was already known, and that flag
		// is passed on to QueueEntry when the root is queued.
		CacheEntry root = ResolveEntry(rootNumber, null, ref rootFound);
		SetRoot(root.Item);
		// SetRoot runs before the page-count check, so the root is recorded even when the document
		// is rejected for having no pages.
		if (source.PageCount <= 0) {
			AddError(ErrorReporter.Structure(), StringTable.Get(1990291996));
			return;
		}
		// The `as` cast turns an object of another type at FirstPageIndex into null, which is
		// reported as a structure error instead of throwing.
		Page2 firstPage = source.Objects[source.FirstPageIndex] as Page2;
		if (firstPage == null) {
			AddError(ErrorReporter.Structure(), StringTable.Get(1990292010));
			return;
		}
		// One processor is built from the first page and reused for every page and tagged item
		// below, with its flags and context switched per item; it is disposed near the end.
		BoundsSource = new ContentStreamProcessor(firstPage);
		bool hasIntent = false;
		if (IsAnyKind() || IsStrictKind()) {
			// GC.KeepAlive after each native call keeps the source reachable until the native read
			// has returned. Entry keys are built as prefix + index + suffix, so with three intents
			// the indices 0, 1 and 2 are queried in turn.
			int intentCount = source.Native.GetInt(rootNumber, StringTable.Get(1990292043), native.Callback);
			GC.KeepAlive(source);
			for (int index = 0; index < intentCount; index += 1) {
				string suffix = index.ToString();
				// Only entries whose subtype string equals the compared value count as intents.
				// hasIntent becomes true at the first such entry, even if no usable profile
				// follows.
				if (source.Native.GetString(rootNumber, StringTable.Get(1990292079) + suffix + StringTable.Get(1990292102), native.Callback) != StringTable.Get(1990483522)) {
					continue;
				}
				hasIntent = true;
				int profileNumber = source.Native.GetInt(rootNumber, StringTable.Get(1990292079) + suffix + StringTable.Get(1990292119), native.Callback);
				GC.KeepAlive(source);
				// An object number of 0 means the entry carries no profile reference, so nothing
				// is resolved.
				CacheEntry profileEntry = (profileNumber == 0) ? null : ResolveObject(profileNumber, null);
				IccProfile profile = (profileEntry == null) ? null : (profileEntry.Item as IccProfile);
				if (profile != null) {
					string subtype = profile.GetSubtype();
					// The first profile whose subtype matches one of two values gets default
					// profile 3 or 4 applied. Setting index to intentCount ends the loop: after
					// the increment, index is intentCount + 1, which fails the loop test.
					if (subtype == StringTable.Get(1990318065)) {
						ApplyProfile(profileEntry, DefaultProfiles.Get(3));
						index = intentCount;
					} else if (subtype == StringTable.Get(1990318075)) {
						ApplyProfile(profileEntry, DefaultProfiles.Get(4));
						index = intentCount;
					}
				}
			}
		}
		CacheEntry xrefEntry = null;
		// The root is queued directly when the source has no stream objects or its version is
		// below 1.5. For example, 1.4 and 0.9 take this branch, while 1.5 and 2.0 walk the
		// cross-reference stream first.
		if (hasStreamObject == false || origin.Major < 1 || (origin.Major == 1 && origin.Minor < 5)) {
			root.Push(new ChangeRecord(ConfigTables.Lookup(KnownNames.Catalog), new SourceLocation(root.Item, root.Atom)));
			QueueEntry(root, rootFound);
		} else {
			BoundValue xrefStream = source.Objects.GetXRefStream(native.Callback);
			if (xrefStream == null) {
				AddError(ErrorReporter.Structure(), StringTable.Get(1990292150));
			} else {
				// The cross-reference stream gets its own cache entry, seeded with an XRef change
				// record, and is queued as already found.
				xrefEntry = new CacheEntry(xrefStream);
				xrefEntry.Push(new ChangeRecord(ConfigTables.Lookup(KnownNames.XRef), new SourceLocation(null, xrefEntry.Atom)));
				QueueEntry(xrefEntry, true);
			}
			AtomDictionary xrefDictionary = (xrefEntry == null) ? null : (xrefEntry.Atom as AtomDictionary);
			// The root reference is read from the cross-reference dictionary; when there is no
			// stream or no such reference, referencedRoot stays 0.
			ReferenceAtom rootReference = (xrefDictionary == null) ? null : (xrefDictionary[StringTable.Get(1990488020)] as ReferenceAtom);
			int referencedRoot = (rootReference == null) ? 0 : rootReference.ObjectNumber;
			// When the stream names the same root, nothing more is queued here. Otherwise a
			// structure error is reported and the catalog is queued directly, so the root is still
			// validated.
			if (referencedRoot != 0 && referencedRoot == rootNumber) {
			} else if (root == null) {
				AddError(ErrorReporter.Structure(), StringTable.Get(1990295042));
			} else {
				AddError(ErrorReporter.Structure(), StringTable.Get(1990292191));
				root.Push(new ChangeRecord(ConfigTables.Lookup(KnownNames.Catalog), new SourceLocation(root.Item, root.Atom)));
				QueueEntry(root, rootFound);
			}
		}
		// The queue drains head-first, and an entry is dequeued only after its stack of change
		// records is empty.
		while (GetPendingCount() > 0) {
			CacheEntry pending = PeekPending();
			while (pending.TryPeek(out ChangeRecord change)) {
				BoundValue key = ValidateEntry(change.Key, CreateReader(change), pending.Item, pending.Atom, (change.GetOrigin() == null) ? null : change.GetOrigin().Value);
				// When ValidateEntry returns a different key, the record is replaced by one
				// carrying that key and peeked again, so it is revalidated until the returned key
				// is unchanged. Only then is the change reported and popped.
				if (!ReferenceEquals(key, change.Key)) {
					pending.Pop();
					pending.Push(new ChangeRecord(change, key));
				} else {
					ReportChange(new PendingChange(key, pending.Item, change), ErrorReporter.Structure(), pending.Atom, pending, null);
					pending.Pop();
				}
			}
			DequeuePending();
		}
		CheckCatalog(root.Atom as AtomDictionary, true);
		// The counts record every object id still referenced by resources, warnings, segment
		// objects, tags and embedded files, and ReleaseUnused and the cleanup at 664 and 678
		// decide what to free from them. Resources pass false to CountReference, while every other
		// source passes true.
		context.counts = new CountMap<int, int>(resources.Count);
		context.pendingCount = 0;
		for (int index = 0; index < resources.Count; index += 1) {
			CountReference(context.counts, resources[index].Entry.Item.Id, false);
		}
		for (int index = 0; index < warnings.Count; index += 1) {
			CountReference(context.counts, warnings[index].resource.Item.Id, true);
		}
		{
			// Null lists count as empty, so documents without segments, tags or embedded files add
			// no references.
			int segmentCount = segments?.Count ?? 0;
			for (int index = 0; index < segmentCount; index += 1) {
				PageEntry segment = segments[index];
				for (int row = 0; row < segment.Objects.Length; row += 1) {
					CountReference(context.counts, segment.Objects[row].Id, true);
				}
			}
			int tagCount = tags?.Count ?? 0;
			for (int index = 0; index < tagCount; index += 1) {
				CountReference(context.counts, tags[index].Entry.Item.Id, true);
			}
			{
				int fileCount = embeddedFiles?.Count ?? 0;
				for (int index = 0; index < fileCount; index += 1) {
					CountReference(context.counts, embeddedFiles[index].Entry.Item.Id, true);
				}
			}
		}
		context.filter = new PageItem.ItemFilter();
		context.match = new Predicate<PageItem>(context.filter.Matches);
		// The load delegate reads through the shared context. Its nullable first argument is
		// passed as null for warnings and as false for embedded files.
		Func<bool?, ParseContext, NativeHandle, NativeHandle> load = new Func<bool?, ParseContext, NativeHandle, NativeHandle>(context.Load);
		if (IsAnyKind() || IsStrictKind()) {
			if (warnings.Count > 0) {
				AtomDictionary trailer = null;
				AtomDictionary info = null;
				for (int index = 0; index < warnings.Count; index += 1) {
					// Handles no longer needed are released before each warning, which keeps the
					// number of loaded items low during long loops.
					ReleaseUnused(context.items, context.counts, ref context.pendingCount);
					ScopedValue warning = warnings[index];
					// Under the strict kind, the trailer and info dictionaries are looked up at
					// the first flagged warning. Because of the trailer == null guard, they are
					// not looked up again once a trailer is found.
					if (IsStrictKind() == true && warning.flag == true && trailer == null) {
						if (xrefEntry != null) {
							trailer = xrefEntry.Atom as AtomDictionary;
						} else if (hasStreamObject == false) {
							BoundValue xrefStream = source.Objects.GetXRefStream(native.Callback);
							if (xrefStream != null) {
								trailer = xrefStream.Value as AtomDictionary;
							}
						}
						info = (trailer == null) ? null : (ResolveAtom(trailer[StringTable.Get(1990488054)], null) as AtomDictionary);
					}
					// Bit 1 is set for flagged warnings, and bit 2 is added only when format is
					// non-zero. For example, flag true with format 3 gives options 3, and flag
					// false gives 0.
					int options = 0;
					if (warning.flag == true) {
						options |= 1;
						if (format != 0) {
							options |= 2;
						}
					}
					// The directive prefix depends on the kind. Unflagged warnings, and flagged
					// ones without info, validate with just the prefix plus a fixed suffix.
					string directive = (IsSecondKind() == true) ? StringTable.Get(1990291747) : ((IsFirstKind() == true) ? StringTable.Get(1990291737) : StringTable.Get(1990291735));
					if (warning.flag == false || info == null) {
						directive = warning.resource.Item.Data.Validate(CheckMode.Standard, 0, options, directive + StringTable.Get(1990291765));
					} else {
						string infoA = GetStringValue(info, StringTable.Get(1990485599));
						string infoB = GetStringValue(info, StringTable.Get(1990485603));
						string infoC = GetStringValue(info, StringTable.Get(1990497560));
						string infoD = GetStringValue(info, StringTable.Get(1990485652));
						string infoE = GetStringValue(info, StringTable.Get(1990485616));
						string infoF = GetStringValue(info, StringTable.Get(1990485659));
						string infoG = GetStringValue(info, StringTable.Get(1990497465));
						string infoH = GetStringValue(info, StringTable.Get(1990497451));
						GCHandle handleA = default(GCHandle);
						GCHandle handleB = default(GCHandle);
						GCHandle handleC = default(GCHandle);
						GCHandle handleD = default(GCHandle);
						GCHandle handleE = default(GCHandle);
						GCHandle handleF = default(GCHandle);
						GCHandle handleG = default(GCHandle);
						GCHandle handleH = default(GCHandle);
						try {
							// Eight info values are pinned and joined with a separator after the
							// prefix. The finally block frees each handle that was allocated, even
							// if Validate throws partway through.
							directive = warning.resource.Item.Data.Validate(CheckMode.Standard, 0, options, directive + PinString(infoA, ref handleA) + StringTable.Get(1990514570) + PinString(infoB, ref handleB) + StringTable.Get(1990514570) + PinString(infoC, ref handleC) + StringTable.Get(1990514570) + PinString(infoD, ref handleD) + StringTable.Get(1990514570) + PinString(infoE, ref handleE) + StringTable.Get(1990514570) + PinString(infoF, ref handleF) + StringTable.Get(1990514570) + PinString(infoG, ref handleG) + StringTable.Get(1990514570) + PinString(infoH, ref handleH));
						} finally {
							if (handleA.IsAllocated) { NativeMemory.Free(ref handleA); }
							if (handleB.IsAllocated) { NativeMemory.Free(ref handleB); }
							if (handleC.IsAllocated) { NativeMemory.Free(ref handleC); }
							if (handleD.IsAllocated) { NativeMemory.Free(ref handleD); }
							if (handleE.IsAllocated) { NativeMemory.Free(ref handleE); }
							if (handleF.IsAllocated) { NativeMemory.Free(ref handleF); }
							if (handleG.IsAllocated) { NativeMemory.Free(ref handleG); }
							if (handleH.IsAllocated) { NativeMemory.Free(ref handleH); }
						}
					}
					// The resource is loaded before ProcessDirective only when the directive
					// differs from the compared value.
					if (directive != StringTable.Get(1990291779)) {
						load(null, warning.resource.Item, null);
					}
					ProcessDirective(directive, warning.flag, warning.resource);
				}
			}
		}
		Dictionary<string, ContentStreamProcessor.GlyphMap> glyphMaps = null;
		if (IsAnyKind() || IsStrictKind()) {
			// BoundsSource fills the shared glyphMaps dictionary during processing, and the glyph
			// checks at 625 read it afterwards. Default profiles 0, 1 and 2 become the gray, RGB
			// and CMYK colors.
			glyphMaps = new Dictionary<string, ContentStreamProcessor.GlyphMap>();
			BoundsSource.SetGlyphMaps(glyphMaps);
			BoundsSource.SetGrayColor(DefaultProfiles.Get(0));
			BoundsSource.SetRgbColor(DefaultProfiles.Get(1));
			BoundsSource.SetCmykColor(DefaultProfiles.Get(2));
			BoundsSource.SetPaintMode(PaintMode.Fill);
		}
		// Page states are kept only for the any kind, and only when no output intent was found at
		// 35. Values used are 0, 2 (needs a group and is reported at 498) and 4 (ExtGState
		// tracking was off). The sorted dictionary makes the reports come out in ascending page
		// number.
		SortedDictionary<int, int> pageStates = IsAnyKind() && hasIntent == false ? new SortedDictionary<int, int>() : null;
		SortedDictionary<int, int[]> dependencies = null;
		ObjectTracker tracker = default(ObjectTracker);
		// lastIndex marks the phase: 1 while pages are processed, 2 for tagged items, and 0
		// afterwards.
		lastIndex = 1;
		BoundValue contentsName = null;
		int pageCount = segments?.Count ?? 0;
		for (int index = 0; index < pageCount; index += 1) {
			ReleaseUnused(context.items, context.counts, ref context.pendingCount);
			currentIndex = index;
			PageEntry page = segments[index];
			ContentSource content = page.GetContent(this, load);
			if (content != null) {
				if (pageStates != null) {
					// inheritsGroup ends up true only when the page number is non-zero and its
					// dictionary is missing or its looked-up value is an end atom. The three
					// BoundsSource flags are always set together from it.
					bool inheritsGroup = false;
					if (page.PageNumber != 0) {
						inheritsGroup = true;
						CacheEntry pageEntry = ResolveObject(page.PageNumber, null);
						AtomDictionary pageDictionary = (pageEntry == null) ? null : (pageEntry.Atom as AtomDictionary);
						if (pageDictionary != null) {
							if (TokenReaderBase.IsEndAtom(ResolveAtom(pageDictionary[StringTable.Get(1990524504)], null)) == false) {
								inheritsGroup = false;
							}
						}
					}
					BoundsSource.SetTrackExtGState(inheritsGroup);
					BoundsSource.SetInheritGroup(inheritsGroup);
					BoundsSource.SetCollectImages(inheritsGroup);
				}
				BoundsSource.SetContext(page.GetContext(native.Context));
				if (contentsName == null) {
					contentsName = ConfigTables.Lookup(KnownNames.Contents);
				}
				// The Contents name is looked up once and reused for every page.
				BoundsSource.ProcessGlyph(contentsName, content);
				if (pageStates != null) {
					// When tracking was off, the page gets state 4; when transparency was found,
					// it gets 2. Otherwise it gets 0, and the objects it drew are recorded as
					// dependencies of the page so the tag passes can later propagate group needs
					// to it.
					if (BoundsSource.GetTrackExtGState() == false) {
						if (page.PageNumber != 0) {
							if (page.PageNumbers == null) {
								// A segment spanning several pages records a state for each of its
								// page numbers; otherwise its single page number is used.
								pageStates.Add(page.PageNumber, 4);
							} else {
								for (int number = 0; number < page.PageNumbers.Count; number += 1) { pageStates.Add(page.PageNumbers[number], 4); }
							}
						}
						continue;
					}
					if (BoundsSource.HasTransparency() == true) {
						if (page.PageNumbers == null) {
							pageStates.Add(page.PageNumber, 2);
						} else {
							for (int number = 0; number < page.PageNumbers.Count; number += 1) { pageStates.Add(page.PageNumbers[number], 2); }
						}
						continue;
					}
					List<int> objectIds = BoundsSource.GetObjectIds();
					if (page.PageNumbers == null) {
						pageStates.Add(page.PageNumber, 0);
						if (objectIds != null && objectIds.Count > 0) {
							tracker.Track(ref dependencies, objectIds, page.PageNumber, page.PageNumbers);
						}
					} else {
						for (int number = 0; number < page.PageNumbers.Count; number += 1) {
							pageStates.Add(page.PageNumbers[number], 0);
							if (objectIds != null && objectIds.Count > 0) {
								tracker.Track(ref dependencies, objectIds, page.PageNumber, page.PageNumbers);
							}
						}
					}
				}
			}
		}
		lastIndex = 2;
		// widthCount sums the entries of unflagged scopes, which sizes the slot arrays below. It
		// stays 0 unless the any or strict kind applies.
		int widthCount = 0;
		if (IsAnyKind() || IsStrictKind()) {
			if (RangeLocks != null) {
				for (int index = 0; index < RangeLocks.Count; index += 1) {
					FormScope scope = RangeLocks[index];
					if (scope.isFlagged == false) {
						widthCount += scope.entries.Count;
					}
				}
			}
		}
		// The object numbers and slots are parallel arrays sorted together by Array.Sort(keys,
		// items), so BinarySearch at 370 can find slots by object number. Duplicates stay
		// adjacent; for example, entries for objects 12, 7 and 12 sort to [7, 12, 12].
		int[] slotNumbers = null;
		ObjectSlot[] slots = null;
		if (widthCount > 0) {
			slotNumbers = new int[widthCount];
			slots = new ObjectSlot[widthCount];
			int position = 0;
			for (int index = 0; index < RangeLocks.Count; index += 1) {
				FormScope scope = RangeLocks[index];
				if (scope.isFlagged == false) {
					foreach (KeyValuePair<string, FormScope.Entry> pair in scope.entries) {
						slotNumbers[position] = pair.Value.objectNumber;
						slots[position].Set(pair.Value.width, scope, pair.Key);
						position += 1;
					}
				}
			}
			Array.Sort(slotNumbers, slots);
		}
		// With no tags, pass starts at int.MaxValue and the loop is skipped. With page states,
		// passes 0, 1 and 2 run; without them, only pass 2 runs, and each tag is processed with
		// the flags left from earlier.
		int pass = (tags == null) ? int.MaxValue : ((pageStates == null) ? 2 : 0);
		while (pass < 3) {
			bool repeat = false;
			for (int index = 0; index < tags.Count; index += 1) {
				ReleaseUnused(context.items, context.counts, ref context.pendingCount);
				ContentItem item = tags[index];
				int[] state = null;
				bool needsGroup = false;
				// Pass 0 handles tags tied to a page, sets the group flags as for pages, and
				// fetches the dependency state keyed by the tag's object id.
				if (pass == 0) {
					if (item.PageNumber == 0) {
						continue;
					}
					bool inheritsGroup = true;
					CacheEntry pageEntry = ResolveObject(item.PageNumber, null);
					AtomDictionary pageDictionary = (pageEntry == null) ? null : (pageEntry.Atom as AtomDictionary);
					if (pageDictionary != null) {
						if (TokenReaderBase.IsEndAtom(ResolveAtom(pageDictionary[StringTable.Get(1990524504)], null)) == false) {
							inheritsGroup = false;
						}
					}
					if (dependencies != null) {
						dependencies.TryGetValue(item.Entry.Item.Id, out state);
					}
					BoundsSource.SetTrackExtGState(inheritsGroup);
					BoundsSource.SetInheritGroup(inheritsGroup);
					BoundsSource.SetCollectImages(inheritsGroup);
				} else if (pass == 1) {
					if (item.PageNumber != 0) {
						continue;
					}
					if (dependencies != null) {
						dependencies.TryGetValue(item.Entry.Item.Id, out state);
					}
					if (state == null || state[0] != 0) {
						continue;
					}
					if (item.Name.Kind == KnownNames.FormXObject) {
						AtomDictionary group = item.Entry.Atom as AtomDictionary;
						if (group != null) {
							group = ResolveAtom(group[StringTable.Get(1990524500)], null) as AtomDictionary;
						}
						NameAtom subtype = (group == null) ? null : (group[StringTable.Get(1990524646)] as NameAtom);
						if (subtype != null && subtype.Text == StringTable.Get(1990483471)) {
							needsGroup = true;
						}
					}
					BoundsSource.SetTrackExtGState(needsGroup == false);
					BoundsSource.SetInheritGroup(needsGroup == false);
					BoundsSource.SetCollectImages(needsGroup == false);
				} else if (pageStates != null) {
					if (item.PageNumber != 0) {
						continue;
					}
					if (dependencies != null) {
						dependencies.TryGetValue(item.Entry.Item.Id, out state);
					}
					if (state != null && (state[0] & 1) != 0) {
						continue;
					}
					BoundsSource.SetTrackExtGState(false);
					BoundsSource.SetInheritGroup(false);
					BoundsSource.SetCollectImages(false);
				}
				currentIndex = index;
				ContentSource content = item.GetContent(this, load);
				if (content != null) {
					BoundsSource.SetContext(item.GetContext(native.Context));
					BoundsSource.SetPaintMode(item.Mode);
					BoundsSource.ProcessGlyph(item.Name, content);
					if (slotNumbers != null) {
						// For uncolored content, BinarySearch may land on any one of several equal
						// object numbers. So the scan goes forward and then backward from that
						// point, removing each scope entry whose width equals the measured width.
						// A forward mismatch stops both scans. Whatever entries remain are
						// reported at 511.
						if (BoundsSource.IsUncolored() == true) {
							int objectNumber = item.Entry.Item.Id;
							int found = Array.BinarySearch(slotNumbers, objectNumber);
							if (found >= 0) {
								double width = BoundsSource.GetGlyphWidth();
								bool matching = true;
								for (int slot = found; slot < slotNumbers.Length && slotNumbers[slot] == objectNumber; slot += 1) {
									if (slots[slot].width != width) {
										matching = false;
										break;
									}
									slots[slot].scope.entries.Remove(slots[slot].key);
								}
								for (int slot = found - 1; matching && slot >= 0 && slotNumbers[slot] == objectNumber; slot -= 1) {
									if (slots[slot].width != width) {
										break;
									}
									slots[slot].scope.entries.Remove(slots[slot].key);
								}
							}
						}
					}
				}
				// A group is needed when transparency was seen, when a collected image has a mask
				// entry that resolves to a ContentStream, or when any drawn object's dependency
				// state already has bit 2.
				if (BoundsSource.GetTrackExtGState() == true && needsGroup == false) {
					needsGroup = BoundsSource.HasTransparency();
					List<PixMap> images = (needsGroup == false && BoundsSource.GetCollectImages() == true) ? BoundsSource.GetCollectedImages() : null;
					if (images != null) {
						for (int image = 0; image < images.Count; image += 1) {
							AtomDictionary imageDictionary = images[image].Value as AtomDictionary;
							if (imageDictionary != null) {
								bool maskFound = false;
								Atom maskAtom;
								CacheEntry maskEntry = ResolveEntry(imageDictionary[StringTable.Get(1990524662)], null, out maskAtom, ref maskFound);
								if (maskEntry != null) {
									ContentStream maskStream = maskEntry.Item as ContentStream;
									if (maskStream != null) {
										needsGroup = true;
										break;
									}
								}
							}
						}
					}
					if (needsGroup == false && dependencies != null && BoundsSource.GetInheritGroup() == true) {
						List<int> objectIds = BoundsSource.GetObjectIds();
						if (objectIds != null) {
							for (int position = 0; position < objectIds.Count; position += 1) {
								int dependentNumber = objectIds[position];
								dependencies.TryGetValue(dependentNumber, out int[] dependentState);
								if (dependentState != null) {
									if ((dependentState[0] & 2) != 0) {
										needsGroup = true;
										break;
									}
								}
							}
						}
					}
				}
				if (needsGroup == true) {
					if (item.PageNumber != 0) {
						if (item.PageNumbers == null) {
							pageStates.Add(item.PageNumber, 2);
						} else {
							for (int number = 0; number < item.PageNumbers.Count; number += 1) {
								pageStates.Add(item.PageNumbers[number], 2);
							}
						}
					}
					// Bits 1 and 2 are set on the tag's state, and then bit 2 is pushed through
					// dependents breadth-first. Each state lists its dependents from index 1 on.
					// position starts at -1, so the tag's own state is scanned first and queued
					// states after it. A state is queued only when it first gains bit 2, which
					// ends the walk even on cycles.
					if (state != null) {
						state[0] |= 3;
						if (dependencies != null) {
							List<int[]> queue = null;
							int position = -1;
							while (position < (queue?.Count ?? 0)) {
								if (position >= 0) {
									state = queue[position];
								}
								for (int dependent = 1; dependent < state.Length; dependent += 1) {
									int dependentNumber = state[dependent];
									dependencies.TryGetValue(dependentNumber, out int[] dependentState);
									// Dependent numbers that are also pages get bit 2 in their
									// page state. For example, page 5 at state 0 becomes 2 and is
									// then reported.
									if (pageStates.TryGetValue(dependentNumber, out int pageState) && (pageState & 2) == 0) {
										pageStates[dependentNumber] = pageState | 2;
									}
									if (dependentState != null) {
										if ((dependentState[0] & 2) == 0) {
											dependentState[0] |= 2;
											if (queue == null) {
												queue = new List<int[]>();
											}
											queue.Add(dependentState);
										}
									}
								}
								position += 1;
							}
						}
					}
				} else if (pageStates != null) {
					// Bit 1 marks the tag as classified without a group. Drawn objects are tracked
					// under the page number, or under the tag's own id when it has none, so later
					// iterations can mark them.
					if (state != null) {
						state[0] |= 1;
					}
					List<int> objectIds = (BoundsSource.GetInheritGroup() == true) ? BoundsSource.GetObjectIds() : null;
					if (item.PageNumbers == null) {
						if (item.PageNumber != 0) {
							pageStates.Add(item.PageNumber, (BoundsSource.GetTrackExtGState() == true) ? 0 : 4);
						}
						if (objectIds != null && objectIds.Count > 0) {
							tracker.Track(ref dependencies, objectIds, (item.PageNumber == 0) ? item.Entry.Item.Id : item.PageNumber, item.PageNumbers);
						}
					} else {
						for (int number = 0; number < item.PageNumbers.Count; number += 1) {
							pageStates.Add(item.PageNumbers[number], (BoundsSource.GetTrackExtGState() == true) ? 0 : 4);
							if (objectIds != null && objectIds.Count > 0) {
								tracker.Track(ref dependencies, objectIds, item.PageNumber, item.PageNumbers);
							}
						}
					}
					// Tracking new dependencies sets repeat, which makes pass 1 run again; passes
					// 0 and 2 advance after a single run.
					if (objectIds != null && objectIds.Count > 0) {
						repeat = true;
					}
				}
			}
			if (pass != 1 || repeat == false) {
				pass += 1;
			}
		}
		if (pageStates != null) {
			string pageKind = null;
			foreach (KeyValuePair<int, int> pageState in pageStates) {
				// Only pages whose state is exactly 2 are reported. The page label is formatted
				// once, at the first such page.
				if (pageState.Value == 2) {
					if (pageKind == null) {
						pageKind = FormatKind(ConfigTables.Lookup(KnownNames.Page).Label);
					}
					AddFormattedError(ErrorReporter.Transparency(), pageKind, new object[] { pageState.Key, null, StringTable.Get(1990291813) });
				}
			}
		}
		lastIndex = 0;
		if (slotNumbers != null) {
			for (int index = 0; index < RangeLocks.Count; index += 1) {
				FormScope scope = RangeLocks[index];
				// Scopes that are flagged, or that still hold entries not matched by a measured
				// width, are reported. The any kind uses the strict reporter.
				if (scope.isFlagged == true || scope.entries.Count > 0) {
					scope.reporter.Report(this, (IsAnyKind() == true) ? ErrorReporter.FontWidthsStrict() : ErrorReporter.FontWidths(), StringTable.Get(1990301040));
				}
			}
		}
		// Embedded files are checked for every kind except strict. One native document is reused
		// across all files, and the finally block disposes whichever decoder and document remain.
		if (IsStrictKind() == false && embeddedFiles != null && embeddedFiles.Count > 0) {
			Document3 document = null;
			ImageFormatDecoder decoder = null;
			int readFlags = Diagnostics2.GetValue(0);
			BoundValue fileName = ConfigTables.Lookup(KnownNames.EmbeddedFile);
			string fileKind = FormatKind(fileName.Label);
			try {
				document = new Document3();
				for (int index = 0; index < embeddedFiles.Count; index += 1) {
					ReleaseUnused(context.items, context.counts, ref context.pendingCount);
					CacheState file = embeddedFiles[index];
					// A null load result goes to OnStart. Data of 4 bytes or less, or a
					// non-required file lacking the expected prefix, is rejected; the error is
					// reported only for required files or the first kind.
					NativeHandle data = load(false, file.Entry.Item, null);
					if (data == null) {
						OnStart(file.Entry.Item);
					} else if (data.size <= 4 || (file.IsRequired == false && NumberParser.HasPrefix(data.handle, data.size, StringTable.Get(1990291883)) == false)) {
						if (file.IsRequired == true || IsFirstKind() == true) {
							AddFormattedError(IsFirstKind() == true ? ErrorReporter.EmbeddedFile() : ErrorReporter.Structure(), fileKind, new object[] { file.Entry.Item.Id, null, StringTable.Get(1990298609) });
						}
					} else if (file.IsRequired == true && NumberParser.HasPrefix(data.handle, data.size, StringTable.Get(1990291903))) {
						AddFormattedError(IsFirstKind() == true ? ErrorReporter.EmbeddedFile() : ErrorReporter.Structure(), fileKind, new object[] { file.Entry.Item.Id, null, StringTable.Get(1990291907) });
					} else {
						string error = null;
						// This first read only checks that the data parses and lets ReadResult
						// pick up its marker, version and level. The document is reset afterwards,
						// before the validating read at 604.
						document.Native.Read(data.handle, data.size, null, 0, readFlags, null, out error);
						if (error != null) {
							if (file.IsRequired == true || IsFirstKind() == true) {
								AddFormattedError(IsFirstKind() == true ? ErrorReporter.EmbeddedFile() : ErrorReporter.Structure(), fileKind, new object[] { file.Entry.Item.Id.ToString(GetInvariantNumberFormat()) + StringTable.Get(1990201348), null, error });
							}
						} else {
							ReadResult result = default(ReadResult);
							Exception failure = result.Read(document.Native, 'a');
							document.Reset();
							// Under the first kind, a read failure or a marker other than 'a'
							// rejects the file before a child decoder is built.
							if (IsFirstKind() == true) {
								if (failure != null) {
									AddFormattedError(ErrorReporter.EmbeddedFile(), fileKind, new object[] { file.Entry.Item.Id.ToString(GetInvariantNumberFormat()) + StringTable.Get(1990201348), null, failure.Message });
									continue;
								} else if (result.GetMarker() != 'a') {
									AddFormattedError(ErrorReporter.EmbeddedFile(), fileKind, new object[] { file.Entry.Item.Id, null, StringTable.Get(1990291939) });
									continue;
								}
							}
							OutputOptions options = 0;
							// Version and level select the conformance options. For the first
							// version, one level value gives 1A and any other gives 1B. The second
							// and third versions map to A, U or B. An empty version leaves options
							// at 0 unless the first kind rejects the file.
							if (failure == null && result.GetMarker() == 'a') {
								string version = result.Version;
								if (version == StringTable.Get(1990500549)) {
									options = (result.Level == StringTable.Get(1990494997)) ? OutputOptions.Level1A : OutputOptions.Level1B;
								} else if (version == StringTable.Get(1990322801)) {
									string level = result.Level;
									if (level == StringTable.Get(1990494997)) {
										options = OutputOptions.Level2A;
									} else if (level == StringTable.Get(1990499605)) {
										options = OutputOptions.Level2U;
									} else {
										options = OutputOptions.Level2B;
									}
								} else if (version == StringTable.Get(1990317978)) {
									if (IsFirstKind() == true) {
										AddFormattedError(ErrorReporter.EmbeddedFile(), fileKind, new object[] { file.Entry.Item.Id, null, StringTable.Get(1990291482) + result.Version + StringTable.Get(1990520727) });
										continue;
									}
									string level = result.Level;
									if (level == StringTable.Get(1990494997)) {
										options = OutputOptions.Level3A;
									} else if (level == StringTable.Get(1990499605)) {
										options = OutputOptions.Level3U;
									} else {
										options = OutputOptions.Level3B;
									}
								} else if (version == null || version == string.Empty) {
									if (IsFirstKind() == true) {
										AddFormattedError(ErrorReporter.EmbeddedFile(), fileKind, new object[] { file.Entry.Item.Id, null, StringTable.Get(1990291960) });
										continue;
									}
								} else {
									if (IsFirstKind() == true) {
										AddFormattedError(ErrorReporter.EmbeddedFile(), fileKind, new object[] { file.Entry.Item.Id, null, StringTable.Get(1990291482) + result.Version + StringTable.Get(1990520727) });
										continue;
									}
								}
							}
							// The child decoder shares isEnabled, dirtyEntries and pendingTiles
							// with this one. Its label is prefixed with this decoder's label, so
							// messages from nested files carry the whole chain.
							decoder = new ImageFormatDecoder(document, options, true);
							{
								decoder.isEnabled = isEnabled;
								decoder.label = ComposeMessage((IsFirstKind() == true) ? ErrorReporter.EmbeddedFile() : ErrorReporter.Structure(), FormatMessage(fileKind, new object[] { file.Entry.Item.Id, null, string.Empty }));
								if (label != null) {
									decoder.label = label + StringTable.Get(1990201348) + decoder.label;
								}
								decoder.dirtyEntries = dirtyEntries;
								decoder.pendingTiles = pendingTiles;
							}
							// This second read passes the child's callback, so the child validates
							// the embedded file as it is parsed. DisposePending runs only when the
							// read reported no error.
							document.Native.Read(data.handle, data.size, null, 0, readFlags, decoder.native.Callback, out error);
							GC.KeepAlive(document);
							if (error != null) {
								AddFormattedError((IsFirstKind() == true) ? ErrorReporter.EmbeddedFile() : ErrorReporter.Structure(), fileKind, new object[] { file.Entry.Item.Id.ToString(GetInvariantNumberFormat()) + StringTable.Get(1990201348), null, error });
							} else {
								decoder.DisposePending();
							}
							// Between files, the child is disposed and the document reset. The
							// last child is left for the finally block.
							if (index + 1 < embeddedFiles.Count) {
								decoder.Dispose();
								decoder = null;
								document.Reset();
							}
						}
					}
				}
			} finally {
				if (decoder != null) { decoder.Dispose(); }
				if (document != null) { document.Dispose(); }
			}
		}
		ReleaseUnused(context.items, context.counts, ref context.pendingCount);
		if (glyphMaps != null) {
			uint[] pairs = null;
			foreach (ContentStreamProcessor.GlyphMap map in glyphMaps.Values) {
				// A map without codes is reported as missing glyphs. The message names the source
				// object id when there is one, and otherwise its index and text.
				if (map.codes == null) {
					ObjectKey key = map.resource;
					if (key.GetSource() != null) {
						AddFormattedError((IsAnyKind() == true) ? ErrorReporter.MissingGlyphsStrict() : ErrorReporter.MissingGlyphs(), FormatKind(StringTable.Get(1990498619)), new object[] { key.GetSource().Id, null, StringTable.Get(1990291532) });
					} else {
						AddFormattedError((IsAnyKind() == true) ? ErrorReporter.MissingGlyphsStrict() : ErrorReporter.MissingGlyphs(), FormatMessage(StringTable.Get(1990291563), new object[] { StringTable.Get(1990517429) }), new object[] { key.GetIndex(), key.GetText(), StringTable.Get(1990291532) });
					}
				} else {
					int count = map.codes.GetUsedCount();
					if (count > 0) {
						// The pairs buffer holds two values per code and is reused across maps. It
						// starts at max(8, 2 * count) and grows to 2 * max(length, count) when too
						// small. For example, count 3 gives 8 slots, and a later count of 10 grows
						// them to 20.
						if (pairs == null) {
							pairs = new uint[System.Math.Max(8, 2 * count)];
						} else if (pairs.Length < 2 * count) {
							pairs = new uint[2 * System.Math.Max(pairs.Length, count)];
						}
						for (int index = 0; index < count; index += 1) {
							pairs[2 * index] = map.codes.GetPair(index, out pairs[2 * index + 1]);
						}
						ObjectKey key = map.resource;
						// MapGlyphs returns how many pairs were mapped. Fewer than the map's code
						// count is reported as incomplete glyphs.
						count = BoundsSource.GetDocument().MapGlyphs(BoundsSource.GetResources(), key.GetKeyBytes(), key.GetSource(), key.GetAtom(), 1, pairs, count, new ChildProcCallback(delegate (nint first, nint second) {
						}));
						if (count < map.codes.Count) {
							if (key.GetSource() != null) {
								AddFormattedError((IsAnyKind() == true) ? ErrorReporter.IncompleteGlyphsStrict() : ErrorReporter.IncompleteGlyphs(), FormatKind(StringTable.Get(1990498619)), new object[] { key.GetSource().Id, null, StringTable.Get(1990291592) });
							} else {
								AddFormattedError((IsAnyKind() == true) ? ErrorReporter.IncompleteGlyphsStrict() : ErrorReporter.IncompleteGlyphs(), FormatMessage(StringTable.Get(1990291563), new object[] { StringTable.Get(1990517429) }), new object[] { key.GetIndex(), key.GetText(), StringTable.Get(1990291592) });
							}
						}
					}
				}
			}
		}
		// The processor holds state for the whole document and is released only after the glyph
		// checks, which still read from it.
		if (BoundsSource != null) {
			BoundsSource.Dispose();
			BoundsSource = null;
		}
		// Items are scanned from the end so RemoveAt shifts no unvisited index. Items whose entry
		// id is absent from the counts are marked as owning their handle and disposed, and the
		// scan stops once the pending counter reaches zero.
		if (context.pendingCount > 0) {
			int position = context.items.Count;
			while (position > 0) {
				PageItem pageItem = context.items[--position];
				if (pageItem.handle != null && context.counts.IndexOf(pageItem.entry.Id) < 0) {
					pageItem.handle.ownsHandle = true;
					pageItem.handle.Dispose();
					context.items.RemoveAt(position);
					if (--context.pendingCount <= 0) {
						break;
					}
				}
			}
		}
		// Every stream still counted above zero is started if it was never loaded, and then
		// unloaded.
		for (int index = 0; index < context.counts.Count; index += 1) {
			KeyValuePair<int, int> count = context.counts[index];
			if (count.Value > 0) {
				CacheEntry entry = ResolveObject(count.Key, null);
				ContentStream stream = entry.Item as ContentStream;
				if (stream != null) {
					if (stream.Data.IsLoaded() == false) {
						OnStart(stream);
					}
					GC.KeepAlive(stream);
					stream.Unload();
				}
			}
		}
		context.items.Clear();
		if (IsStrictKind() == true) {
			// The intent number comes from the first indexMap slot, or is 0 without a map. The
			// scan runs only if some requirement 0, 1 or 2 was recorded; it resets the three flags
			// and recomputes them from the entries' references, skipping the intent entry itself.
			int intentNumber = indexMap == null ? 0 : indexMap[0];
			bool requiresFirst = HasRequirement(1);
			bool requiresSecond = HasRequirement(2);
			bool requiresBase = HasRequirement(0);
			if (requiresFirst == true || requiresSecond == true || requiresBase == true) {
				requiresFirst = false;
				requiresSecond = false;
				requiresBase = false;
				bool done = false;
				foreach (CacheEntry entry in entriesByKey.Values) {
					if (entry.GetReferences() == null || entry.Item.Id == intentNumber) {
						continue;
					}
					bool checkFirst = (requiresFirst == false && entry.HasFlag(1) == true);
					bool checkSecond = (requiresSecond == false && entry.HasFlag(2) == true);
					bool checkBase = (requiresBase == false && entry.HasFlag(0) == true);
					if (checkFirst == false && checkSecond == false && checkBase == false) {
						continue;
					}
					// An entry with an empty reference list sets every requirement it checks and
					// stops the whole scan.
					if (entry.GetReferences() == null || entry.GetReferences().Count <= 0) {
						if (checkFirst) { requiresFirst = true; }
						if (checkSecond) { requiresSecond = true; }
						if (checkBase) { requiresBase = true; }
						break;
					}
					foreach (Atom reference in entry.GetReferences()) {
						AtomDictionary group = reference as AtomDictionary;
						if (group != null) {
							group = ResolveAtom(group[StringTable.Get(1990504547)], null) as AtomDictionary;
						}
						// A reference with no sub-dictionary, or an empty one, sets the first and
						// second requirements being checked, and the base one too when checked,
						// then moves on to the next entry.
						if (group == null || group.Count <= 0) {
							if (checkFirst) { requiresFirst = true; }
							if (checkSecond) { requiresSecond = true; }
							if (checkBase == false) {
								break;
							}
							requiresBase = true;
							break;
						}
						// For each checked requirement, a value that is not a list sets it when
						// the value is missing, not a name, or equal to the compared name.
						if (checkFirst) {
							Atom resolved = ResolveAtom(group[StringTable.Get(1990291671)], null);
							if ((resolved is AtomList) == false) {
								NameAtom name = resolved as NameAtom;
								if (name == null || name.Text == StringTable.Get(1990504531)) {
									requiresFirst = true;
								}
							}
						}
						if (checkSecond) {
							Atom resolved = ResolveAtom(group[StringTable.Get(1990291680)], null);
							if ((resolved is AtomList) == false) {
								NameAtom name = resolved as NameAtom;
								if (name == null || name.Text == StringTable.Get(1990495103)) {
									requiresSecond = true;
								}
							}
						}
						if (checkBase) {
							Atom resolved = ResolveAtom(group[StringTable.Get(1990291698)], null);
							if ((resolved is AtomList) == false) {
								NameAtom name = resolved as NameAtom;
								if (name == null || name.Text == StringTable.Get(1990524513)) {
									requiresBase = true;
								}
							}
						}
						// Scanning stops once the first and second requirements both hold. The
						// base requirement alone never ends the scan early.
						if (requiresFirst == true && requiresSecond == true) {
							done = true;
							break;
						}
					}
					if (done) {
						break;
					}
				}
				if (requiresFirst == true && requiresSecond == true) {
					AddError(ErrorReporter.OutputIntent(), StringTable.Get(1990293260));
				}
				// Any requirement demands an existing intent entry, or the method stops after
				// reporting an error. When exactly one of the first two holds, the intent's ICC
				// profile subtype must match the one that requirement expects.
				if (requiresFirst == true || requiresSecond == true || requiresBase == true) {
					CacheEntry intentEntry = (intentNumber == 0) ? null : ResolveObject(intentNumber, null);
					if (intentEntry == null) {
						AddError(ErrorReporter.OutputIntent(), StringTable.Get(1990293319));
						return;
					}
					if (requiresFirst != requiresSecond) {
						IccProfile profile = intentEntry.Item as IccProfile;
						if (profile != null) {
							if (profile.GetSubtype() != ((requiresFirst == true) ? StringTable.Get(1990318065) : StringTable.Get(1990318075))) {
								AddFormattedError(ErrorReporter.OutputIntent(), StringTable.Get(1990293397), new object[] { (requiresFirst == true) ? StringTable.Get(1990504531) : StringTable.Get(1990495103), (requiresFirst == true) ? StringTable.Get(1990293501) : StringTable.Get(1990293480) });
							}
						}
					}
				}
			}
		}
	}
}
