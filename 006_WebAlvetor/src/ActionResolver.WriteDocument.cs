/*
 * Checks and finalizes a loaded document in one long pass. It first clears pending work, resolves
 * the root catalog and the current page, and in flag-five or flag-two mode may tag one referenced
 * profile. It then drains the pending queues, counting references per object id. Next it processes
 * annotation records, cached content streams and resource definitions, building usage flags and
 * link chains that feed later warnings. It then parses each rule entry's embedded data with a
 * nested ActionResolver and reports pattern-cache results. Last it releases stale buffers, reloads
 * referenced streams and, in flag-two mode, runs a final annotation check. The fields reader, kind
 * and columnIndex are shared state across these steps.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal sealed partial class ActionResolver : PdfLexerBase {

	private void WriteDocument(List<PendingItem> parts) {
		// The collector gathers all buffered blocks for this run: the items list, per-object
		// reference counts and a stale counter. Its CollectBlock method later becomes the collect
		// delegate passed to every parser and buffer request.
		BlockCollector collector = new BlockCollector();
		collector.items = parts;
		// Pending work left from any earlier run is dropped here, and each queue's pending states
		// are disposed, before the root catalog is resolved.
		ClearPending();

		foreach (OperationQueue queue in blocksByIndex.Values) {
			queue.DisposePending();
		}

		// Resolve sets isExternal through its ref parameter. The value is passed on to
		// EnqueuePending whenever the catalog queue is enqueued below.
		bool isExternal = false;
		int rootId = DocumentSource.RootCatalogId;
		OperationQueue catalog = Resolve(rootId, null, ref isExternal);
		SyncDrawingState(catalog.Source);

		// If there are no pages, one error is added and the method returns before any reader
		// exists. None of the later steps run.
		if (DocumentSource.PageCount <= 0) {
			AddError(OperatorToken.Error(), ManifestStrings.ResolveString(-42212558));
			return;
		}

		// The current page must be stored as a PageRef. Any other object, or a missing one, ends
		// the run with a single error.
		PageRef page = DocumentSource.IndirectObjectStore[DocumentSource.CurrentPage] as PageRef;
		if (page == null) {
			AddError(OperatorToken.Error(), ManifestStrings.ResolveString(-42212604));
			return;
		}

		// This interpreter serves every content stream and definition processed below. The
		// pattern-cache report still uses it, so it is disposed only after that report.
		reader = new ContentStreamInterpreter(page);
		bool foundEntry = false;

		// Reads an entry count from the root object. For each index it builds an attribute name
		// from a prefix, the index and a suffix, and only entries whose string attribute equals
		// one fixed value are considered.
		if (IsFlagFive() || IsFlagTwo()) {
			int keys = DocumentSource.nativeDocument.GetIntAttribute(rootId, ManifestStrings.ResolveString(-42212507), Context.Callback);
			// Keeps DocumentSource reachable until the native attribute call above has returned.
			GC.KeepAlive(DocumentSource);
			for (int k = 0; k < keys; k++) {
				string index = k.ToString();
				if (DocumentSource.nativeDocument.GetStringAttribute(rootId, ManifestStrings.ResolveString(-42212543) + index + ManifestStrings.ResolveString(-42212440), Context.Callback) != ManifestStrings.ResolveString(-42021012)) {
					continue;
				}

				// foundEntry turns true for any matching entry, even if its profile is not
				// annotated. When it is true, the usage map below is never created.
				foundEntry = true;
				int valuesKey = DocumentSource.nativeDocument.GetIntAttribute(rootId, ManifestStrings.ResolveString(-42212543) + index + ManifestStrings.ResolveString(-42212423), Context.Callback);
				GC.KeepAlive(DocumentSource);
				// A valuesKey of zero means no object is referenced, so nothing is resolved and
				// the entry is skipped.
				OperationQueue valuesHolder = valuesKey == 0 ? null : Resolve(valuesKey, null);
				IccProfile values = valuesHolder == null ? null : valuesHolder.Source as IccProfile;
				if (values != null) {
					string value = values.GetValue();
					// Only an IccProfile whose value equals one of two fixed strings is annotated,
					// with 3 or 4.
					if (value == ManifestStrings.ResolveString(-42252577)) {
						SetAnnotationAt(valuesHolder, IntegerElement.Create(3));
						// Setting k to keys ends the loop after the k++ step. For example, with
						// keys = 3 and a match at k = 1, k becomes 3 and the condition fails, so
						// only the first matching profile is annotated.
						k = keys;
					} else if (value == ManifestStrings.ResolveString(-42252587)) {
						SetAnnotationAt(valuesHolder, IntegerElement.Create(4));
						k = keys;
					}
				}
			}
		}

		// When isEnded is false or the version is below 1.5, the catalog is queued directly. For
		// example, version 1.4 takes this branch, while 1.5 with isEnded set takes the
		// cross-reference branch.
		OperationQueue xrefHolder = null;
		if (!isEnded || GraphicsState.VersionMajor < 1
			|| (GraphicsState.VersionMajor == 1 && GraphicsState.VersionMinor < 5)
		) {
			catalog.Enqueue(new ImageState(FormulaBuilder.Find(PdfObjectKind.Catalog), new AtomLink(catalog.Source, catalog.RootAtom)));
			EnqueuePending(catalog, isExternal);

		} else {
			// The cross-reference stream gets its own OperationQueue, rooted at its content with
			// no source. It is enqueued as external.
			StreamObject xref = DocumentSource.IndirectObjectStore.GetCrossReference(Context.Callback);
			if (xref == null) {
				AddError(OperatorToken.Error(), ManifestStrings.ResolveString(-42212456));
			} else {
				xrefHolder = new OperationQueue(xref);
				xrefHolder.Enqueue(new ImageState(FormulaBuilder.Find(PdfObjectKind.XRef), new AtomLink(null, xrefHolder.RootAtom)));
				EnqueuePending(xrefHolder, true);
			}

			// The root entry of the stream's dictionary must reference rootId. If the stream is
			// missing, catalogKey stays 0, so an error is added and the catalog is queued on its
			// own.
			DictAtom trailer = xrefHolder == null ? null : xrefHolder.RootAtom as DictAtom;
			ReferenceAtom2 root = trailer == null ? null : trailer[ManifestStrings.ResolveString(-42008838)] as ReferenceAtom2;
			int catalogKey = root == null ? 0 : root.ObjectNumber;
			if (catalogKey == 0 || catalogKey != rootId) {
				if (catalog == null) {
					AddError(OperatorToken.Error(), ManifestStrings.ResolveString(-42209492));
				} else {
					AddError(OperatorToken.Error(), ManifestStrings.ResolveString(-42212367));
					catalog.Enqueue(new ImageState(FormulaBuilder.Find(PdfObjectKind.Catalog), new AtomLink(catalog.Source, catalog.RootAtom)));
					EnqueuePending(catalog, isExternal);
				}
			}
		}

		// Drains every pending queue. When ResolveRoot returns a filter other than the state's
		// own, a new state with that filter is appended to the same queue and handled later in
		// this inner loop. Otherwise the operands are validated. CompleteNext consumes the peeked
		// state, and the queue is dequeued only once it is empty.
		while (GetPendingCount() > 0) {
			OperationQueue pending = PeekPending();
			ImageState state;
			while (pending.TryPeek(out state)) {
				ColorSpaceBase2 resolved = ResolveRoot(state.Filter, CreateContext(state), pending.Source, pending.RootAtom, state.GetClipState() == null ? null : state.GetClipState().StartAtom);
				if (!ReferenceEquals(resolved, state.Filter)) {
					pending.Enqueue(new ImageState(state, resolved));
				} else {
					ValidateOperands(new StateHandle(resolved, pending.Source, state), OperatorToken.Error(), pending.RootAtom, pending, null);
				}
				pending.CompleteNext();
			}
			DequeuePending();
		}

		// The catalog is registered only after every queued state has been resolved or validated.
		RegisterPageObject(catalog.RootAtom as DictAtom, true);

		// Builds a count per object id from font records (with false) and then from annotations,
		// cached streams, definitions and rule entries (with true). At the end, buffered items
		// whose id is absent from this list are disposed, and objects with a positive count are
		// reloaded.
		collector.refCounts = new ParallelKeyValueList<int, int>(fontRecords.Count);
		collector.staleCount = 0;
		for (int i = 0; i < fontRecords.Count; i++) {
			IncrementRefCount(collector.refCounts, fontRecords[i].Owner.Source.ObjectId, false);
		}
		for (int i = 0; i < annotationRecords.Count; i++) {
			IncrementRefCount(collector.refCounts, annotationRecords[i].Target.Source.ObjectId, true);
		}
		int streamCount = CachedStreams == null ? 0 : CachedStreams.Count;
		for (int i = 0; i < streamCount; i++) {
			ColorEntry cached = CachedStreams[i];
			for (int j = 0; j < cached.Objects.Length; j++) {
				IncrementRefCount(collector.refCounts, cached.Objects[j].ObjectId, true);
			}
		}
		int definitionCount = definitions == null ? 0 : definitions.Count;
		for (int i = 0; i < definitionCount; i++) {
			IncrementRefCount(collector.refCounts, definitions[i].resource.Source.ObjectId, true);
		}
		int ruleCount = ruleEntries == null ? 0 : ruleEntries.Count;
		for (int i = 0; i < ruleCount; i++) {
			IncrementRefCount(collector.refCounts, ruleEntries[i].Value.Source.ObjectId, true);
		}

		collector.matcher = new PendingItem.ItemMatcher();
		collector.predicate = new Predicate<PendingItem>(collector.matcher.Matches);
		// The same collect delegate is used by all annotation, stream, definition and rule-entry
		// reads. The collector therefore sees every block requested during this run.
		Func<bool?, IndirectObject, NativeBuffer, NativeBuffer> collect = collector.CollectBlock;

		// Annotation records are handled only in flag-five or flag-two mode. Each pass through
		// this loop, and the later loops, first calls DisposeStaleEntries, so stale buffers are
		// released step by step rather than all at the end.
		if (IsFlagFive() || IsFlagTwo()) {
			if (annotationRecords.Count > 0) {
				DictAtom trailerDict = null;
				DictAtom properties = null;
				for (int f = 0; f < annotationRecords.Count; f++) {
					DisposeStaleEntries(collector.items, collector.refCounts, ref collector.staleCount);
					TargetState record = annotationRecords[f];
					// The trailer dictionary is looked up once, lazily, for the first enabled
					// record in flag-two mode. It prefers the cross-reference holder's root and
					// otherwise fetches the cross-reference stream, but only when isEnded is
					// false.
					if (IsFlagTwo() && record.IsEnabled && trailerDict == null) {
						if (xrefHolder != null) {
							trailerDict = xrefHolder.RootAtom as DictAtom;
						} else if (!isEnded) {
							StreamObject xrefStream = DocumentSource.IndirectObjectStore.GetCrossReference(Context.Callback);
							if (xrefStream != null) {
								trailerDict = xrefStream.Content as DictAtom;
							}
						}
						properties = trailerDict == null ? null : ResolveAtom(trailerDict[ManifestStrings.ResolveString(-42008872)], null) as DictAtom;
					}

					// Bit 1 marks an enabled record, and bit 2 is added when ColorSpaceContext is
					// nonzero. For example, an enabled record with ColorSpaceContext 5 gives 3,
					// and a disabled record gives 0.
					int ocFlags = 0;
					if (record.IsEnabled) {
						ocFlags |= 1;
						if (ColorSpaceContext != 0) {
							ocFlags |= 2;
						}
					}

					// The base class name is chosen by flag seven, then flag four, otherwise a
					// default.
					string className = IsFlagSeven() ? ManifestStrings.ResolveString(-42213363) : IsFlagFour() ? ManifestStrings.ResolveString(-42213321) : ManifestStrings.ResolveString(-42213319);

					// Without properties, the evaluated text is the class name plus a fixed
					// suffix. Otherwise the eight property strings are appended, joined by one
					// fixed separator.
					if (!record.IsEnabled || properties == null) {
						className = record.Target.Source.Handle.Evaluate(LookupKeys3.LookupKey079, 0, ocFlags, className + ManifestStrings.ResolveString(-42213349));
					} else {
						string value1 = GetStringProperty(properties, ManifestStrings.ResolveString(-42010767));
						string value2 = GetStringProperty(properties, ManifestStrings.ResolveString(-42010803));
						string value3 = GetStringProperty(properties, ManifestStrings.ResolveString(-42073034));
						string value4 = GetStringProperty(properties, ManifestStrings.ResolveString(-42010694));
						string value5 = GetStringProperty(properties, ManifestStrings.ResolveString(-42010786));
						string value6 = GetStringProperty(properties, ManifestStrings.ResolveString(-42010699));
						string value7 = GetStringProperty(properties, ManifestStrings.ResolveString(-42072681));
						string value8 = GetStringProperty(properties, ManifestStrings.ResolveString(-42072699));

						// Each handle starts unallocated, so the finally block frees only the
						// handles that ReadPinnedString actually allocated. This still holds if
						// Evaluate or a read throws part way through.
						GCHandle handle1 = default(GCHandle);
						GCHandle handle2 = default(GCHandle);
						GCHandle handle3 = default(GCHandle);
						GCHandle handle4 = default(GCHandle);
						GCHandle handle5 = default(GCHandle);
						GCHandle handle6 = default(GCHandle);
						GCHandle handle7 = default(GCHandle);
						GCHandle handle8 = default(GCHandle);
						try {
							className = record.Target.Source.Handle.Evaluate(LookupKeys3.LookupKey079, 0, ocFlags,
									className + ReadPinnedString(value1, ref handle1) + ManifestStrings.ResolveString(-42056028)
									+ ReadPinnedString(value2, ref handle2) + ManifestStrings.ResolveString(-42056028)
									+ ReadPinnedString(value3, ref handle3) + ManifestStrings.ResolveString(-42056028)
									+ ReadPinnedString(value4, ref handle4) + ManifestStrings.ResolveString(-42056028)
									+ ReadPinnedString(value5, ref handle5) + ManifestStrings.ResolveString(-42056028)
									+ ReadPinnedString(value6, ref handle6) + ManifestStrings.ResolveString(-42056028)
									+ ReadPinnedString(value7, ref handle7) + ManifestStrings.ResolveString(-42056028)
									+ ReadPinnedString(value8, ref handle8));
						}
						finally {
							if (handle1.IsAllocated) { NativeInterop.FreeGCHandle(ref handle1); }
							if (handle2.IsAllocated) { NativeInterop.FreeGCHandle(ref handle2); }
							if (handle3.IsAllocated) { NativeInterop.FreeGCHandle(ref handle3); }
							if (handle4.IsAllocated) { NativeInterop.FreeGCHandle(ref handle4); }
							if (handle5.IsAllocated) { NativeInterop.FreeGCHandle(ref handle5); }
							if (handle6.IsAllocated) { NativeInterop.FreeGCHandle(ref handle6); }
							if (handle7.IsAllocated) { NativeInterop.FreeGCHandle(ref handle7); }
							if (handle8.IsAllocated) { NativeInterop.FreeGCHandle(ref handle8); }
						}
					}
					// The target's block is collected only when the evaluated name differs from
					// one fixed string. ParseMessage runs for every record either way.
					if (className != ManifestStrings.ResolveString(-42213267)) {
						collect(null, record.Target.Source, null);
					}

					ParseMessage(className, record.IsEnabled, record.Target);
				}
			}
		}

		// The pattern cache and the gray, RGB and CMYK transform values are installed only in
		// flag-five or flag-two mode. The cache is read back after all content has been processed,
		// to report unused or overflowing entries.
		Dictionary<string, ContentStreamInterpreter.CacheEntry> patternCache = null;
		if (IsFlagFive() || IsFlagTwo()) {
			patternCache = new Dictionary<string, ContentStreamInterpreter.CacheEntry>();
			reader.SetPatternCache(patternCache);
			reader.SetGrayTransform(IntegerElement.Create(0));
			reader.SetRgbTransform(IntegerElement.Create(1));
			reader.SetCmykTransform(IntegerElement.Create(2));
			reader.SetRenderMode(FontFlags.Serif);
		}

		// The usage map is kept only in flag-five mode when no matching entry was found above. It
		// is sorted, so the later report visits ids in ascending order. Add rejects a duplicate
		// key, so each id may be added only once across streams and definitions.
		SortedDictionary<int, int> usage = (IsFlagFive() && !foundEntry)
						? new SortedDictionary<int, int>()
						: null;

		SortedDictionary<int, int[]> references = null;
		ArrayMerger merger = default(ArrayMerger);

		// kind is 1 while cached content streams are processed, 2 while definitions are processed,
		// and 0 afterwards.
		kind = 1;
		ColorSpaceBase2 schema = null;
		// The bound is read again on every iteration. columnIndex records the current stream's
		// position for the reader's callbacks.
		for (int pageIndex = 0; pageIndex < (CachedStreams == null ? 0 : CachedStreams.Count); pageIndex++) {
			DisposeStaleEntries(collector.items, collector.refCounts, ref collector.staleCount);

			columnIndex = pageIndex;
			ColorEntry stream = CachedStreams[pageIndex];
			ContentStreamParserBase parser = stream.CreateParser(this, collect);
			if (parser != null) {
				// A stream counts as embeddable only when it has a nonzero id and its owner
				// dictionary's entry, once resolved, passes IsNullOrReferenceAtom. The three
				// reader switches follow that result.
				if (usage != null) {
					bool isEmbeddable = false;
					if (stream.Id != 0) {
						isEmbeddable = true;
						OperationQueue owner = Resolve(stream.Id, null);
						DictAtom ownerDict = owner == null ? null : owner.RootAtom as DictAtom;
						if (ownerDict != null && !PdfLexerBase.IsNullOrReferenceAtom(ResolveAtom(ownerDict[ManifestStrings.ResolveString(-42045578)], null))) {
							isEmbeddable = false;
						}
					}
					reader.SetExtGStateEnabled(isEmbeddable);
					reader.SetTrackingOrder(isEmbeddable);
					reader.SetCollectingItems(isEmbeddable);
				}

				reader.SetResources(stream.CreateResolver(Context.RenderOptions));

				// The contents schema is looked up once and reused for every stream.
				if (schema == null) {
					schema = FormulaBuilder.Find(PdfObjectKind.Contents);
				}

				reader.ProcessElement(schema, parser);

				// Sets flags after processing. If ExtGState was turned off, the id gets flag 4
				// (only when the id is nonzero). If transparency was found, it gets 2. Otherwise
				// it gets 0, and the reader's index list is merged into references. When
				// stream.Ids exists, each of those ids receives the flag instead of stream.Id.
				if (usage != null) {
					if (!reader.IsExtGStateEnabled()) {
						if (stream.Id != 0) {
							if (stream.Ids == null) {
								usage.Add(stream.Id, 4);
							}
							else {
								for (int j = 0; j < stream.Ids.Count; j++) {
									usage.Add(stream.Ids[j], 4);
								}
							}
						}
					}
					else if (reader.HasTransparency()) {
						if (stream.Ids == null) {
							usage.Add(stream.Id, 2);
						}
						else {
							for (int j = 0; j < stream.Ids.Count; j++) {
								usage.Add(stream.Ids[j], 2);
							}
						}
					}
					else {
						List<int> indices = reader.GetIndexList();
						if (stream.Ids == null) {
							usage.Add(stream.Id, 0);
							if (indices != null && indices.Count > 0) {
								merger.MergeIntoDictionary(ref references, indices, stream.Id, stream.Ids);
							}
						}
						else {
							for (int j = 0; j < stream.Ids.Count; j++) {
								usage.Add(stream.Ids[j], 0);
								if (indices != null && indices.Count > 0) {
									merger.MergeIntoDictionary(ref references, indices, stream.Id, stream.Ids);
								}
							}
						}
					}
				}
			}
		}

		kind = 2;

		// Only maps with every name resolved add their cache size. A slotCount of zero skips the
		// stroke-width check entirely.
		int slotCount = 0;
		if (IsFlagFive() || IsFlagTwo()) {
			if (chunkHandlers != null) {
				for (int j = 0; j < chunkHandlers.Count; j++) {
					ResourceMap map = chunkHandlers[j];
					// Only resource maps whose names all resolved contribute slots to the stroke-width check.
					if (!map.AnyNameUnresolved) {
						slotCount += map.Cache.Count;
					}
				}
			}
		}

		int[] sortedKeys = null;
		ScriptEntry[] sortedValues = null;

		// These are parallel arrays. Array.Sort with a keys array reorders sortedValues to match,
		// so slots that share an object id end up next to each other for the scan below.
		if (slotCount > 0) {
			sortedKeys = new int[slotCount];
			sortedValues = new ScriptEntry[slotCount];

			int position = 0;
			for (int j = 0; j < chunkHandlers.Count; j++) {
				ResourceMap map = chunkHandlers[j];
				if (!map.AnyNameUnresolved) {
					foreach (KeyValuePair<string, ResourceMap.Slot> pair in map.Cache) {
						sortedKeys[position] = pair.Value.ObjectId;
						sortedValues[position].Set(pair.Value.Offset, map, pair.Key);
						position++;
					}
				}
			}

			Array.Sort(sortedKeys, sortedValues);
		}

		// Pass 0 handles definitions that have a container. Pass 1 handles containerless
		// definitions whose link entry exists and is still zero. Pass 2 handles the remaining
		// containerless definitions whose link entry lacks bit 1. With no definitions, pass starts
		// at int.MaxValue and the loop never runs. With no usage map, pass starts at 2 and every
		// definition is processed without changing the reader switches.
		int pass = definitions == null ? int.MaxValue : (usage == null ? 2 : 0);
		while (pass < 3) {
			bool hasResourceData = false;
			for (int d = 0; d < definitions.Count; d++) {
				DisposeStaleEntries(collector.items, collector.refCounts, ref collector.staleCount);
				ResourceEntry definition = definitions[d];
				int[] links = null;
				bool referenced = false;

				if (pass == 0) {
					if (definition.containerId == 0) {
						continue;
					}

					bool isEmbeddable = true;
					OperationQueue container = Resolve(definition.containerId, null);
					DictAtom containerDict = container == null ? null : container.RootAtom as DictAtom;
					if (containerDict != null && !PdfLexerBase.IsNullOrReferenceAtom(ResolveAtom(containerDict[ManifestStrings.ResolveString(-42045578)], null))) {
						isEmbeddable = false;
					}

					if (references != null) {
						references.TryGetValue(definition.resource.Source.ObjectId, out links);
					}

					reader.SetExtGStateEnabled(isEmbeddable);
					reader.SetTrackingOrder(isEmbeddable);
					reader.SetCollectingItems(isEmbeddable);
				} else if (pass == 1) {
					if (definition.containerId != 0) {
						continue;
					}
					if (references != null) {
						references.TryGetValue(definition.resource.Source.ObjectId, out links);
					}
					// links[0] is a flag word. Bit 1 marks a definition processed as unreferenced,
					// and bit 2 marks it as referenced. links[1] onward hold linked object ids.
					if (links == null || links[0] != 0) {
						continue;
					}
					// A form object whose group dictionary has a subtype equal to one fixed name
					// is treated as referenced at once, and the reader switches are turned off for
					// it.
					if (definition.contentType.ValueType == PdfObjectKind.FormXObject) {
						DictAtom group = definition.resource.RootAtom as DictAtom;
						if (group != null) {
							group = ResolveAtom(group[ManifestStrings.ResolveString(-42045574)], null) as DictAtom;
						}

						NameAtom subtype = group == null ? null : group[ManifestStrings.ResolveString(-42045496)] as NameAtom;

						if (subtype != null && subtype.Text == ManifestStrings.ResolveString(-42021087)) {
							referenced = true;
						}
					}

					reader.SetExtGStateEnabled(!referenced);
					reader.SetTrackingOrder(!referenced);
					reader.SetCollectingItems(!referenced);
				} else if (usage != null) {
					if (definition.containerId != 0) {
						continue;
					}
					if (references != null) {
						references.TryGetValue(definition.resource.Source.ObjectId, out links);
					}
					if (links != null && (links[0] & 1) != 0) {
						continue;
					}

					reader.SetExtGStateEnabled(false);
					reader.SetTrackingOrder(false);
					reader.SetCollectingItems(false);
				}
				columnIndex = d;
				ContentStreamParserBase parser = definition.OpenContent(this, collect);

				if (parser != null) {
					reader.SetResources(definition.CreateRenderer(Context.RenderOptions));
					reader.SetRenderMode(definition.contentSource);
					reader.ProcessElement(definition.contentType, parser);

					// BinarySearch may land on any slot with a matching id. The scan therefore
					// runs forward first and then backward, removing each slot whose offset equals
					// the stroke width and stopping at the first mismatch. For example, with keys
					// [5,7,7,7] and id 7, a hit at index 2 checks 2 and 3, then 1 if those
					// matched. Slots left in a cache cause the entries written later.
					if (sortedKeys != null && reader.IsPainting()) {
						int objectId = definition.resource.Source.ObjectId;
						int key = Array.BinarySearch(sortedKeys, objectId);
						if (key >= 0) {
							int next = key;
							double width = reader.GetStrokeWidth();
							bool mismatch = false;
							do {
								if (sortedValues[next].offset != width) {
									mismatch = true;
									break;
								}
								sortedValues[next].map.Cache.Remove(sortedValues[next].text);
								next = next + 1;
							}
							while (next < sortedKeys.Length && sortedKeys[next] == objectId);

							if (!mismatch) {
								// The index is decremented before the comparison, so the original
								// hit is not checked again.
								while (key > 0 && sortedKeys[key = key - 1] == objectId) {
									if (sortedValues[key].offset != width) {
										break;
									}
									sortedValues[key].map.Cache.Remove(sortedValues[key].text);
								}
							}
						}
					}
				}

				// A definition is referenced if it has transparency, or a collected item's
				// resolved entry is a StreamObject, or any tracked index maps to a link entry with
				// bit 2 set.
				if (reader.IsExtGStateEnabled() && !referenced) {
					referenced = reader.HasTransparency();
					List<PixMap> items = referenced || !reader.IsCollectingItems() ? null : reader.GetCollectedItems();
					if (items != null) {
						for (int j = 0; j < items.Count; j++) {
							DictAtom content = items[j].Content as DictAtom;
							if (content != null) {
								// ResolveChain writes isExternal through its ref parameter, so it
								// is reset for each item.
								isExternal = false;
								WebAlvetor.IG.Atoms.Atom resolvedAtom;
								OperationQueue resources = ResolveChain(content[ManifestStrings.ResolveString(-42045480)], null, out resolvedAtom, ref isExternal);
								if (resources != null && resources.Source is StreamObject) {
									referenced = true;
									break;
								}
							}
						}
					}
					if (!referenced && references != null && reader.IsTrackingOrder()) {
						List<int> indices = reader.GetIndexList();
						if (indices != null) {
							for (int j = 0; j < indices.Count; j++) {
								int[] linked;
								references.TryGetValue(indices[j], out linked);
								if (linked != null && (linked[0] & 2) != 0) {
									referenced = true;
									break;
								}
							}
						}
					}
				}

				if (referenced) {
					if (definition.containerId != 0) {
						if (definition.childIndices == null) {
							usage.Add(definition.containerId, 2);
						}
						else {
							for (int j = 0; j < definition.childIndices.Count; j++) {
								usage.Add(definition.childIndices[j], 2);
							}
						}
					}
					// Marks this entry with 3, then walks linked ids breadth first: linkIndex -1
					// stands for the initial array, and later arrays come from pendingLinks. Each
					// linked usage entry gains flag 2. A linked array without bit 2 gets it and is
					// queued, and that bit check stops cycles. For example, if A links B and B
					// links C, B is queued while A is scanned, and C is marked while B is scanned.
					if (links != null) {
						links[0] |= 3;
						if (references != null) {
							List<int[]> pendingLinks = null;
							int linkIndex = -1;
							while (linkIndex < (pendingLinks == null ? 0 : pendingLinks.Count)) {
								if (linkIndex >= 0) {
									links = pendingLinks[linkIndex];
								}

								for (int j = 1; j < links.Length; j++) {
									int linkedId = links[j];
									int[] linked;
									references.TryGetValue(linkedId, out linked);

									int usageFlags;
									if (usage.TryGetValue(linkedId, out usageFlags) && (usageFlags & 2) == 0) {
										usage[linkedId] = usageFlags | 2;
									}
									if (linked != null && (linked[0] & 2) == 0) {
										linked[0] |= 2;
										if (pendingLinks == null) {
											pendingLinks = new List<int[]>();
										}
										pendingLinks.Add(linked);
									}
								}

								linkIndex = linkIndex + 1;
							}
						}
					}
				} else if (usage != null) {
					if (links != null) {
						links[0] |= 1;
					}
					List<int> referredObjects = !reader.IsTrackingOrder() ? null : reader.GetIndexList();
					if (definition.childIndices == null) {
						if (definition.containerId != 0) {
							usage.Add(definition.containerId, !reader.IsExtGStateEnabled() ? 4 : 0);
						}
						if (referredObjects != null && referredObjects.Count > 0) {
							merger.MergeIntoDictionary(ref references, referredObjects, (definition.containerId == 0 ? definition.resource.Source.ObjectId : definition.containerId), definition.childIndices);
						}
					} else {
						for (int j = 0; j < definition.childIndices.Count; j++) {
							usage.Add(definition.childIndices[j], !reader.IsExtGStateEnabled() ? 4 : 0);
							if (referredObjects != null && referredObjects.Count > 0) {
								merger.MergeIntoDictionary(ref references, referredObjects, definition.containerId, definition.childIndices);
							}
						}
					}

					if (referredObjects != null && referredObjects.Count > 0) {
						hasResourceData = true;
					}
				}
			}

			// Pass 1 runs again whenever it merged referred objects, so link entries added by
			// those merges can still be visited. Every other pass moves on.
			if (pass != 1 || !hasResourceData) {
				pass++;
			}
		}

		// Only ids whose flag is exactly 2 are reported. An id holding 6, from 4 with 2 added
		// during propagation, is not. The page display name is formatted once, on first use.
		if (usage != null) {
			string pageName = null;
			foreach (KeyValuePair<int, int> pair in usage) {
				if (pair.Value == 2) {
					if (pageName == null) {
						pageName = FormatMessage(FormulaBuilder.Find(PdfObjectKind.Page).DisplayName);
					}
					ReportError(OperatorToken.Unreferenced(), pageName, new object[] { pair.Key, null, ManifestStrings.ResolveString(-42213301) });
				}
			}
		}

		kind = 0;

		// After the width check, each map with an unresolved name or a leftover slot writes one
		// entry. Its level is a notice in flag-five mode and info otherwise.
		if (sortedKeys != null) {
			for (int j = 0; j < chunkHandlers.Count; j++) {
				ResourceMap map = chunkHandlers[j];
				if (map.AnyNameUnresolved || map.Cache.Count > 0) {
					map.Writer.WriteEntry(this, IsFlagFive() ? OperatorToken.Notice() : OperatorToken.Info(), ManifestStrings.ResolveString(-42269602));
				}
			}
		}

		// Rule entries are checked unless flag two is set. A null buffer calls OnBeginContent. A
		// buffer of 4 bytes or less, or an untagged one that fails the first MatchesStringAt test,
		// is reported only for tagged entries or in flag-four mode. A tagged buffer that matches
		// the second string is always reported. Everything else is parsed.
		if (!IsFlagTwo() && ruleEntries != null && ruleEntries.Count > 0) {
			Document2 document = null;
			ActionResolver nested = null;
			int offset = ImageGlueHelpers.OffsetByOne(0);
			string className = FormatMessage(FormulaBuilder.Find(PdfObjectKind.EmbeddedFile).DisplayName);

			try {
				document = new Document2();
				for (int obj = 0; obj < ruleEntries.Count; obj++) {
					DisposeStaleEntries(collector.items, collector.refCounts, ref collector.staleCount);

					TaggedValue entry = ruleEntries[obj];
					NativeBuffer buffer = collect(false, entry.Value.Source, null);
					if (buffer == null) {
						OnBeginContent(entry.Value.Source);
					}
					else if (buffer.Length <= 4 || (!entry.IsTagged && !Utilities.MatchesStringAt(buffer.Address, buffer.Length, ManifestStrings.ResolveString(-42213243)))) {
						if (entry.IsTagged || IsFlagFour()) {
							ReportError(IsFlagFour() ? OperatorToken.Sandbox() : OperatorToken.Error(), className, new object[] { entry.Value.Source.ObjectId, null, ManifestStrings.ResolveString(-42263841) });
						}
					}
					else if (entry.IsTagged && Utilities.MatchesStringAt(buffer.Address, buffer.Length, ManifestStrings.ResolveString(-42213231))) {
						ReportError(IsFlagFour() ? OperatorToken.Sandbox() : OperatorToken.Error(), className, new object[] { entry.Value.Source.ObjectId, null, ManifestStrings.ResolveString(-42213139) });
					}
					else {
						string error = null;
						// This first read has no callback and only checks the data and fills the
						// document for ParseRecord. The document is reset before the nested read
						// below.
						document.nativeDocument.ReadFromData(buffer.Address, buffer.Length, null, 0, offset, null, out error);
						if (error != null) {
							if (entry.IsTagged || IsFlagFour()) {
								ReportError(IsFlagFour() ? OperatorToken.Sandbox() : OperatorToken.Error(), className, new object[] { entry.Value.Source.ObjectId.ToString(PdfLexerBase.GetInvariantNumberFormat()) + ManifestStrings.ResolveString(-42303190), null, error });
							}
						}
						else {
							FormatDescriptor descriptor = default(FormatDescriptor);
							Exception exception = descriptor.ParseRecord(document.nativeDocument, 'a');
							document.Reset();
							// In flag-four mode a parse exception or a kind other than 'a' is
							// reported and the entry skipped. Otherwise such entries continue with
							// ActionKind.None.
							if (IsFlagFour()) {
								if (exception != null) {
									ReportError(OperatorToken.Sandbox(), className, new object[] { entry.Value.Source.ObjectId.ToString(PdfLexerBase.GetInvariantNumberFormat()) + ManifestStrings.ResolveString(-42303190), null, exception.Message });
									continue;
								}
								if (descriptor.GetKind() != 'a') {
									ReportError(OperatorToken.Sandbox(), className, new object[] { entry.Value.Source.ObjectId, null, ManifestStrings.ResolveString(-42213171) });
									continue;
								}
							}

							// The action kind depends on Part1, and for two of the three known
							// filters also on Part4. The third filter is accepted only outside
							// flag-four mode. In flag-four mode an empty or unknown filter is
							// reported and the entry skipped.
							ActionKind actionKind = ActionKind.None;
							if (exception == null && descriptor.GetKind() == 'a') {
								string filter = descriptor.Part1;
								string marker;
								if (filter == ManifestStrings.ResolveString(-42061333)) {
									actionKind = descriptor.Part4 == ManifestStrings.ResolveString(-42067397) ? ActionKind.DctPrimary : ActionKind.Dct;
								} else if (filter == ManifestStrings.ResolveString(-42239137)) {
									marker = descriptor.Part4;
									if (marker == ManifestStrings.ResolveString(-42067397)) {
										actionKind = ActionKind.JpxPrimary;
									} else if (marker == ManifestStrings.ResolveString(-42070981)) {
										actionKind = ActionKind.JpxSecondary;
									} else {
										actionKind = ActionKind.Jpx;
									}
								} else if (filter == ManifestStrings.ResolveString(-42252620) && !IsFlagFour()) {
									marker = descriptor.Part4;
									if (marker == ManifestStrings.ResolveString(-42067397)) {
										actionKind = ActionKind.Jbig2Primary;
									} else if (marker == ManifestStrings.ResolveString(-42070981)) {
										actionKind = ActionKind.Jbig2Secondary;
									} else {
										actionKind = ActionKind.Jbig2;
									}
								} else if (string.IsNullOrEmpty(filter)) {
									if (IsFlagFour()) {
										ReportError(OperatorToken.Sandbox(), className, new object[] { entry.Value.Source.ObjectId, null, ManifestStrings.ResolveString(-42213162) });
										continue;
									}
								} else if (IsFlagFour()) {
									ReportError(OperatorToken.Sandbox(), className, new object[] { entry.Value.Source.ObjectId, null, ManifestStrings.ResolveString(-42213068) + descriptor.Part1 + ManifestStrings.ResolveString(-42041671) });
									continue;
								}
							}

							// The nested resolver shares inCycle and the error and result segment
							// lists with this one. Its message prefix is chained after this
							// resolver's prefix with a separator, so messages show each level of
							// nesting.
							nested = new ActionResolver(document, actionKind, true);
							nested.inCycle = inCycle;
							nested.messagePrefix = FormatWithPrefix(IsFlagFour() ? OperatorToken.Sandbox() : OperatorToken.Error(), FormatMessage(className, new object[] { entry.Value.Source.ObjectId, null, string.Empty }));
							if (messagePrefix != null) {
								nested.messagePrefix = messagePrefix + ManifestStrings.ResolveString(-42303190) + nested.messagePrefix;
							}
							nested.errorSegments = errorSegments;
							nested.resultSegments = resultSegments;

							// The second read passes the nested resolver's callback, which drives
							// its checks over the embedded data. GC.KeepAlive holds the document
							// until that call returns. ReleaseHandles runs only after a read
							// without errors.
							document.nativeDocument.ReadFromData(buffer.Address, buffer.Length, null, 0, offset, nested.Context.Callback, out error);
							GC.KeepAlive(document);

							if (error != null) {
								ReportError(IsFlagFour() ? OperatorToken.Sandbox() : OperatorToken.Error(), className, new object[] { entry.Value.Source.ObjectId.ToString(PdfLexerBase.GetInvariantNumberFormat()) + ManifestStrings.ResolveString(-42303190), null, error });
							}
							else {
								nested.ReleaseHandles();
							}

							// Between entries the nested resolver is disposed and the document
							// reset. The last one is left for the finally block, which also cleans
							// up after an exception.
							if (obj + 1 < ruleEntries.Count) {
								nested.Dispose();
								nested = null;
								document.Reset();
							}
						}
					}
				}
			}
			finally {
				if (nested != null) {
					nested.Dispose();
				}

				if (document != null) {
					document.Dispose();
				}
			}
		}

		// A final stale sweep runs before the pattern cache is read.
		DisposeStaleEntries(collector.items, collector.refCounts, ref collector.staleCount);

		// Entries without values are reported as unused: by object id when a source exists,
		// otherwise by index and name. For entries with values, codes holds pairs, with
		// GetRangeAt's return value at the even slot and its out value at the odd slot. The buffer
		// grows only when too small. For example, count 3 allocates 8, and a later count 10
		// allocates 2 × max(8, 10) = 20.
		if (patternCache != null) {
			uint[] codes = null;
			foreach (ContentStreamInterpreter.CacheEntry cacheEntry in patternCache.Values) {
				AtomReference reference;
				if (cacheEntry.Values == null) {
					reference = cacheEntry.Reference;
					if (reference.GetSource() != null) {
						ReportError(IsFlagFive() ? OperatorToken.Unused() : OperatorToken.UnusedInfo(), FormatMessage(ManifestStrings.ResolveString(-42072043)), new object[] { reference.GetSource().ObjectId, null, ManifestStrings.ResolveString(-42213022) });
					} else {
						ReportError(IsFlagFive() ? OperatorToken.Unused() : OperatorToken.UnusedInfo(), FormatMessage(ManifestStrings.ResolveString(-42213051), new object[] { ManifestStrings.ResolveString(-42044517) }), new object[] { reference.GetIndex(), reference.GetName(), ManifestStrings.ResolveString(-42213022) });
					}
				} else {
					int count = cacheEntry.Values.GetSlotCount();
					if (count > 0) {
						if (codes == null) {
							codes = new uint[Math.Max(8, 2 * count)];
						} else if (codes.Length < 2 * count) {
							codes = new uint[2 * Math.Max(codes.Length, count)];
						}
						for (int j = 0; j < count; j++) {
							codes[2 * j] = cacheEntry.Values.GetRangeAt(j, out codes[2 * j + 1]);
						}

						reference = cacheEntry.Reference;
						count = reader.GetDocumentContext().ReadCodes(reader.GetFontSet(),
																	 reference.GetKeyBytes(),
																	 reference.GetSource(),
																	 reference.GetAtom(),
																	 1,
																	 codes,
																	 count, ComparerCache.Cached ?? (ComparerCache.Cached = new NativeCallback(ComparerCache.Instance.Compare))
																	 );

						// ReadCodes returns how many codes it accepted. A result below the entry's
						// value count is reported at overflow level.
						if (count < cacheEntry.Values.Count) {
							if (reference.GetSource() != null) {
								ReportError(IsFlagFive() ? OperatorToken.Overflow() : OperatorToken.OverflowInfo(), FormatMessage(ManifestStrings.ResolveString(-42072043)), new object[] { reference.GetSource().ObjectId, null, ManifestStrings.ResolveString(-42212954) });
							}
							else {
								ReportError(IsFlagFive() ? OperatorToken.Overflow() : OperatorToken.OverflowInfo(), FormatMessage(ManifestStrings.ResolveString(-42213051), new object[] { ManifestStrings.ResolveString(-42044517) }), new object[] { reference.GetIndex(), reference.GetName(), ManifestStrings.ResolveString(-42212954) });
							}
						}
					}
				}
			}
		}

		// The reader is disposed only here, because the pattern-cache loop above still calls
		// reader methods.
		if (reader != null) {
			reader.Dispose();
			reader = null;
		}

		// Walks backward so that RemoveAt does not shift items not yet visited. Each item whose
		// source id is missing from refCounts takes ownership of its handle, is disposed and is
		// removed. The walk stops once staleCount reaches zero.
		if (collector.staleCount > 0) {
			for (int n = collector.items.Count; n > 0;) {
				PendingItem item = collector.items[--n];
				if (item.resource != null && collector.refCounts.BinarySearchKey(item.source.ObjectId) < 0) {
					item.resource.OwnsHandle = true;
					item.resource.Dispose();
					collector.items.RemoveAt(n);
					if (--collector.staleCount <= 0) {
						break;
					}
				}
			}
		}

		// Each object counted at least once is resolved again. A stream whose handle is not loaded
		// gets OnBeginContent before Reload.
		for (int l = 0; l < collector.refCounts.Count; l++) {
			KeyValuePair<int, int> pair = collector.refCounts[l];
			if (pair.Value > 0) {
				OperationQueue holder = Resolve(pair.Key, null);
				StreamObject stream = holder.Source as StreamObject;
				if (stream != null) {
					if (!stream.Handle.IsLoaded()) {
						OnBeginContent(stream);
					}
					GC.KeepAlive(stream);
					stream.Reload();
				}
			}
		}

		collector.items.Clear();

		// The final annotation check runs only in flag-two mode. catalogId comes from
		// lineOffsets[0], or 0 without offsets. The three flags are first read from HasAnnotation,
		// then reset and recomputed from the queues. Queues with no inactive set, or with the
		// catalog's id, are skipped.
		if (IsFlagTwo()) {
			int catalogId = lineOffsets == null ? 0 : lineOffsets[0];
			bool hasBitmap = HasAnnotation(1);
			bool hasAlternate = HasAnnotation(2);
			bool hasXmp = HasAnnotation(0);
			if (hasBitmap || hasAlternate || hasXmp) {
				hasBitmap = false;
				hasAlternate = false;
				hasXmp = false;
				bool stop = false;
				foreach (OperationQueue item in blocksByIndex.Values) {
					if (item.GetInactiveSet() != null && item.Source.ObjectId != catalogId) {
						bool checkBitmap = !hasBitmap && item.HasKind(1);
						bool checkAlternate = !hasAlternate && item.HasKind(2);
						bool checkXmp = !hasXmp && item.HasKind(0);
						if (checkBitmap || checkAlternate || checkXmp) {
							// An empty inactive set sets every flag being checked and ends the
							// whole scan.
							if (item.GetInactiveSet() == null || item.GetInactiveSet().Count <= 0) {
								if (checkBitmap) {
									hasBitmap = true;
								}
								if (checkAlternate) {
									hasAlternate = true;
								}
								if (checkXmp) {
									hasXmp = true;
								}
								break;
							}
							// A missing or empty sub-dictionary sets the checked flags and leaves
							// the atom loop. Otherwise, for each checked key, a non-array value
							// that is absent, not a name, or equal to one fixed name sets its
							// flag. The scan ends once both the bitmap and alternate flags are
							// set.
							foreach (WebAlvetor.IG.Atoms.Atom atom in item.GetInactiveSet()) {
								DictAtom kids = atom as DictAtom;
								if (kids != null) {
									kids = ResolveAtom(kids[ManifestStrings.ResolveString(-42065587)], null) as DictAtom;
								}
								if (kids == null || kids.Count <= 0) {
									if (checkBitmap) {
										hasBitmap = true;
									}
									if (checkAlternate) {
										hasAlternate = true;
									}
									if (checkXmp == false) {
										break;
									}
									hasXmp = true;
									break;
								}
								if (checkBitmap) {
									WebAlvetor.IG.Atoms.Atom value = ResolveAtom(kids[ManifestStrings.ResolveString(-42212871)], null);
									if (value is ArrayAtom == false) {
										NameAtom name = value as NameAtom;
										if (name == null || name.Text == ManifestStrings.ResolveString(-42065539)) {
											hasBitmap = true;
										}
									}
								}
								if (checkAlternate) {
									WebAlvetor.IG.Atoms.Atom value = ResolveAtom(kids[ManifestStrings.ResolveString(-42212914)], null);
									if (value is ArrayAtom == false) {
										NameAtom name = value as NameAtom;
										if (name == null || name.Text == ManifestStrings.ResolveString(-42067375)) {
											hasAlternate = true;
										}
									}
								}
								if (checkXmp) {
									WebAlvetor.IG.Atoms.Atom value = ResolveAtom(kids[ManifestStrings.ResolveString(-42212900)], null);
									if (value is ArrayAtom == false) {
										NameAtom name = value as NameAtom;
										if (name == null || name.Text == ManifestStrings.ResolveString(-42045617)) {
											hasXmp = true;
										}
									}
								}
								if (hasBitmap && hasAlternate) {
									stop = true;
									break;
								}
							}
							if (stop) {
								break;
							}
						}
					}
				}
				// When both flags are found, a warning is added. Any flag found then needs the
				// catalog queue, and without it a warning is added and the method returns.
				if (hasBitmap && hasAlternate) {
					AddError(OperatorToken.Warning(), ManifestStrings.ResolveString(-42211806));
				}
				if (hasBitmap || hasAlternate || hasXmp) {
					OperationQueue catalogQueue = catalogId == 0 ? null : Resolve(catalogId, null);
					if (catalogQueue == null) {
						AddError(OperatorToken.Warning(), ManifestStrings.ResolveString(-42211735));
						return;
					}
					// When exactly one of the two flags is set, the catalog's profile value is
					// compared with the same two strings checked in the first loop. A mismatch is
					// reported as a warning.
					if (hasBitmap != hasAlternate) {
						IccProfile profile = catalogQueue.Source as IccProfile;
						if (profile != null) {
							if (profile.GetValue() != (hasBitmap ? ManifestStrings.ResolveString(-42252577) : ManifestStrings.ResolveString(-42252587))) {
								ReportError(OperatorToken.Warning(), ManifestStrings.ResolveString(-42211653), new object[] { hasBitmap ? ManifestStrings.ResolveString(-42065539) : ManifestStrings.ResolveString(-42067375), hasBitmap ? ManifestStrings.ResolveString(-42211629) : ManifestStrings.ResolveString(-42211642) });
							}
						}
					}
				}
			}
		}
	}
}
