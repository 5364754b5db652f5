internal sealed partial class ActionResolver : PdfLexerBase
{
	/// <summary>
	/// Keeps counts sorted by key. When the key is missing, BinarySearchKey returns the bitwise
	/// complement of the insertion point, and the pair is inserted there with a count of 1. For
	/// example, with keys [3, 7] and key 5 the search returns ~1, so 5 goes between them. When the
	/// key is present, its stored count goes up by one.
	/// </summary>
	private void IncrementRefCount(ParallelKeyValueList<int, int> counts, int key, bool unused)
	{
		int index = counts.BinarySearchKey(key);
		if (index < 0)
		{
			// Inserting at ~index keeps the keys ordered, which every later BinarySearchKey call
			// on this list depends on.
			counts.InsertPair(~index, key, 1);
			return;
		}
		// The count is taken by ref so that the increment writes straight into the list's storage,
		// with no remove and re-insert.
		ref int count = ref counts.ValueRef(index);
		count = count + 1;
	}
	/// <summary>
	/// Disposes and removes pending buffers whose source object id no longer has an entry in
	/// counts, up to remaining of them, and lowers the caller's remaining through the ref. Entries
	/// with a null resource are never removed here. A remaining of zero or less does nothing.
	/// </summary>
	private static void DisposeStaleEntries(System.Collections.Generic.List<ActionResolver.PendingItem> items, ParallelKeyValueList<int, int> counts, ref int remaining)
	{
		if (remaining <= 0)
		{
			return;
		}
		// Walking from the end means RemoveAt only shifts items that have already been visited, so
		// no index is skipped.
		int index = items.Count;
		while (index > 0)
		{
			index = index - 1;
			ActionResolver.PendingItem item = items[index];
			if (item.resource != null && counts.BinarySearchKey(item.source.ObjectId) < 0)
			{
				item.resource.OwnsHandle = true;
				item.resource.Dispose();
				items.RemoveAt(index);
				remaining = remaining - 1;
				if (remaining <= 0)
				{
					break;
				}
			}
		}
	}
	/// <summary>
	/// Adds a ResourceEntry built from these arguments, or merges it into a matching one. Flags are
	/// cleared unless IsFlagFive or IsFlagTwo holds. A null obj is recorded as object id 0. The
	/// definitions list is created on first use.
	/// </summary>
	private void AddOrUpdateRecord(FontResource font, OperationQueue queue, int childId, IndirectObject obj, string name, DictAtom dict, FontFlags flags)
	{
		if (!IsFlagFive() && !IsFlagTwo())
		{
			flags = FontFlags.None;
		}
		ResourceEntry entry = new ResourceEntry(font, queue, childId, obj == null ? 0 : obj.ObjectId, name, dict, flags);
		// With no list yet, index is -1, which sends control to the add branch that creates the
		// list.
		int index = definitions == null ? -1 : definitions.FindIndex(new System.Predicate<ResourceEntry>(new ResourceEntry.ItemMatcher(ref entry).IsSameAs));
		if (index < 0)
		{
			if (definitions == null)
			{
				definitions = new System.Collections.Generic.List<ResourceEntry>();
			}
			definitions.Add(entry);
			return;
		}
		// A match that brings no child id and no flags leaves the stored entry as it is.
		if (childId != 0 || flags != FontFlags.None)
		{
			entry = definitions[index];
			// changed becomes true only when TryAddChild reports that it added the child.
			bool changed = childId != 0 && entry.TryAddChild(childId);
			// contentSource only ever rises. It is replaced just when the new flags compare
			// greater, so a weaker value never overwrites a stronger one.
			if (flags != FontFlags.None && entry.contentSource < flags)
			{
				entry.contentSource = flags;
				changed = true;
			}
			// The entry is written back only when the child or contentSource actually changed.
			if (changed)
			{
				definitions[index] = entry;
			}
		}
	}
	/// <summary>
	/// Works like AddOrUpdateRecord for a form XObject: the font slot is the FormXObject resource
	/// from FormulaBuilder.Find, the child id is 0, and entries match by IsSameTarget. On a match
	/// only contentSource can rise. definitions must already exist here, because this method does
	/// not create it.
	/// </summary>
	internal void AddXObjectRecord(OperationQueue queue, int objectId, string name, DictAtom dict, FontFlags flags)
	{
		if (!IsFlagFive() && !IsFlagTwo())
		{
			flags = FontFlags.None;
		}
		ResourceEntry entry = new ResourceEntry((FontResource)(object)FormulaBuilder.Find(PdfObjectKind.FormXObject), queue, 0, objectId, name, dict, flags);
		int index = definitions.FindIndex(new System.Predicate<ResourceEntry>(new ResourceEntry.ItemMatcher(ref entry).IsSameTarget));
		if (index < 0)
		{
			definitions.Add(entry);
			return;
		}
		if (flags != FontFlags.None)
		{
			entry = definitions[index];
			if (entry.contentSource < flags)
			{
				entry.contentSource = flags;
				definitions[index] = entry;
			}
		}
	}
	/// <summary>
	/// Treats fontRecords as a set. A linear scan with IsSameAs decides whether the ElementRef for
	/// this queue is new, so each queue is added once.
	/// </summary>
	private void AddFontRecord(OperationQueue queue)
	{
		ElementRef element = new ElementRef(queue);
		if (fontRecords.FindIndex(new System.Predicate<ElementRef>(new ElementRef.ElementRefHolder(ref element).IsSameAs)) < 0)
		{
			fontRecords.Add(element);
		}
	}
	/// <summary>
	/// Records an annotation target taken from one entry of dict. A null dict, an unresolved chain
	/// or a source that is not a StreamObject leaves the records unchanged.
	/// </summary>
	private void RegisterPageObject(DictAtom dict, bool enabled)
	{
		if (dict == null)
		{
			return;
		}
		OperationQueue queue;
		int index;
		TargetState existing;
		bool resolved = false;
		TargetState state;
		WebAlvetor.IG.Atoms.Atom finalAtom;
		queue = ResolveChain(dict[ManifestStrings.ResolveString(-42073780)], null, out finalAtom, ref resolved);
		if (queue == null || !(queue.Source is StreamObject))
		{
			return;
		}
		state = new TargetState(queue, enabled);
		index = annotationRecords.FindIndex(new System.Predicate<TargetState>(new TargetState.StateHolder(ref state).HasSameTarget));
		if (index < 0)
		{
			annotationRecords.Add(state);
			return;
		}
		existing = annotationRecords[index];
		// IsEnabled can only go from false to true. A later disabled registration never turns an
		// existing record off.
		if (enabled && !existing.IsEnabled)
		{
			existing.IsEnabled = true;
			annotationRecords[index] = existing;
		}
	}
	/// <summary>
	/// Raises GraphicsState to the object's minimum version and extension level. It then picks the
	/// header and data atoms to compare, which depend on the version and on fallback mode. Under
	/// flag five or two it reports errors for missing, invalid or mismatched atoms.
	/// </summary>
	private void SyncDrawingState(IndirectObject obj)
	{
		WebAlvetor.IG.Atoms.Atom dataRef, headerRef;
		int[] extension;
		bool changed = false;
		bool invalid;
		int minVersion = obj.MinPdfVersion;
		if (GraphicsState.ToCode() < minVersion)
		{
			GraphicsState.FromCode(minVersion);
			changed = true;
		}
		extension = obj.AdobeExtensionLevel;
		// extension[0] is compared against the current code, and extension[1] is a build number.
		// For example, if the current code is 5, extension is {5, 3} and build is 1, only build
		// rises to 3. If the current code is 4, the code becomes 5 and build becomes max(-1, 3).
		if (extension != null && GraphicsState.ToCode() <= extension[0])
		{
			if (GraphicsState.ToCode() < extension[0])
			{
				GraphicsState.FromCode(extension[0]);
				// Math.Max keeps build at -1 or above when the extension's build is smaller.
				GraphicsState.build = System.Math.Max(-1, extension[1]);
				changed = true;
			}
			else if (GraphicsState.build < extension[1])
			{
				GraphicsState.build = extension[1];
				changed = true;
			}
		}
		// lastTickStamp is recomputed only when this call changed the version and
		// ColorSpaceContext is None.
		if (changed && ColorSpaceContext == ActionKind.None)
		{
			lastTickStamp = (int)AdjustFlags((ConformanceFlags)(int)baseOffset);
		}
		// More than two errors or frames turns fallback mode off before the atom selection below
		// reads it.
		if (errorCount > 2 || frameCount > 2)
		{
			isFallbackMode = false;
		}
		// Versions 1.0 to 1.4 use the header and data atoms directly. Later versions prefer the
		// xref atoms and fall back through ?? when those are null.
		if (GraphicsState.major == 1 && GraphicsState.minor >= 0 && GraphicsState.minor <= 4)
		{
			headerRef = headerAtom;
			if (!isFallbackMode)
			{
				dataRef = headerRef;
				invalid = isHeaderRead;
			}
			else
			{
				dataRef = dataAtom;
				invalid = isDirty;
			}
			if (isEnded)
			{
				AddWarning(ManifestStrings.ResolveString(-42211540));
			}
			if (hasEmptyTrailer)
			{
				AddWarning(ManifestStrings.ResolveString(-42211475));
			}
		}
		else
		{
			headerRef = firstXrefAtom ?? headerAtom;
			if (!isFallbackMode)
			{
				dataRef = headerRef;
				// For later versions, a set xref validity flag also marks the selection invalid,
				// in addition to the header or dirty flag.
				invalid = firstXrefIsValid || isHeaderRead;
			}
			else
			{
				dataRef = earliestXrefAtom ?? dataAtom;
				invalid = earliestXrefIsValid || isDirty;
			}
		}
		// Every check below uses Binary02 under flag five and Unary02 otherwise, so the same
		// condition reports under whichever mode is active.
		if (IsFlagFive() || IsFlagTwo())
		{
			dataRef = PdfLexerBase.ExcludeNullOrReferenceAtom(ResolveAtom(dataRef, null));
			if (dataRef == null)
			{
				AddError(IsFlagFive() ? OperatorToken.Binary02() : OperatorToken.Unary02(), ManifestStrings.ResolveString(-42211499));
			}
			if (invalid)
			{
				AddError(IsFlagFive() ? OperatorToken.Binary02() : OperatorToken.Unary02(), ManifestStrings.ResolveString(-42211428));
			}
			// The header is compared only in fallback mode and only when the data atom resolved. A
			// header that does not resolve is reported, and the method returns early.
			if (isFallbackMode && dataRef != null)
			{
				headerRef = PdfLexerBase.ExcludeNullOrReferenceAtom(ResolveAtom(headerRef, null));
				if (headerRef == null)
				{
					AddError(IsFlagFive() ? OperatorToken.Binary02() : OperatorToken.Unary02(), ManifestStrings.ResolveString(-42211392));
					return;
				}
				// A mismatch is reported only when both AreEqual and Equals say the two atoms
				// differ.
				if (!WebAlvetor.IG.Atoms.Atom.AreEqual(dataRef, headerRef) && !dataRef.Equals(headerRef))
				{
					AddError(IsFlagFive() ? OperatorToken.Binary02() : OperatorToken.Unary02(), ManifestStrings.ResolveString(-42212246));
				}
			}
		}
	}
	/// <summary>
	/// needsUpgrade compares the version with the current ColorSpaceContext and GraphicsState. A
	/// report is also made under flag five or two, or when the version needs an upgrade relative to
	/// Version20Info with ActionKind None.
	/// </summary>
	private bool ShouldReport(SpecVersion version, out bool needsUpgrade)
	{
		needsUpgrade = version.NeedsUpgrade(ColorSpaceContext, GraphicsState);
		return needsUpgrade || IsFlagFive() || IsFlagTwo() || version.NeedsUpgrade(ActionKind.None, FormulaBuilder.Version20Info());
	}
	internal void ReportFieldValue(SpecVersion version, string key, int objectId, string field, string value, bool isName)
	{
		bool needsUpgrade;
		if (!ShouldReport(version, out needsUpgrade))
		{
			return;
		}
		// needsUpgrade chooses the message format, and its negation is passed to ToDisplayString.
		// isName chooses which of two labels goes before the value.
		ReportWarning(key, new object[]{objectId, field, FormatMessage(needsUpgrade ? ManifestStrings.ResolveString(-42212111) : ManifestStrings.ResolveString(-42212115), new object[]{isName ? ManifestStrings.ResolveString(-42212040) : ManifestStrings.ResolveString(-42212051), value, version.ToDisplayString(ColorSpaceContext, !needsUpgrade)})});
	}
	internal void ReportResourceError(ColorSpaceBase2 colorSpace, string key, string field, OperatorToken token, IndirectObject obj)
	{
		// A null key falls back to a default resource key. obj must be non-null, because its
		// ObjectId is read without a check.
		ReportError(token, key ?? ManifestStrings.ResolveString(-42212047), new object[]{obj.ObjectId, field, FormatMessage(ManifestStrings.ResolveString(-42269168), new object[]{colorSpace.Name})});
	}
	/// <summary>
	/// Same gating and argument layout as ReportFieldValue, without the name or string label in the
	/// message.
	/// </summary>
	internal void ReportWidgetValue(SpecVersion version, string key, int objectId, string field, string value)
	{
		bool needsUpgrade;
		if (!ShouldReport(version, out needsUpgrade))
		{
			return;
		}
		ReportWarning(key, new object[]{objectId, field, FormatMessage(needsUpgrade ? ManifestStrings.ResolveString(-42211996) : ManifestStrings.ResolveString(-42212091), new object[]{value, version.ToDisplayString(ColorSpaceContext, !needsUpgrade)})});
	}
	/// <summary>
	/// Wraps text as the single argument of a fixed resource format.
	/// </summary>
	internal static string FormatMessage(string text)
	{
		return FormatMessage(ManifestStrings.ResolveString(-42212011), new object[]{text});
	}
	/// <summary>
	/// Fills three placeholders of format. With a detail, the middle argument is the detail plus a
	/// suffix. With none, the middle argument is empty and the first argument is a different
	/// resource string.
	/// </summary>
	internal static string BuildMessage(string format, string detail)
	{
		if (detail != null)
		{
			return FormatMessage(format, new object[]{ManifestStrings.ResolveString(-42269158), detail + ManifestStrings.ResolveString(-42211906), ManifestStrings.ResolveString(-42211957)});
		}
		return FormatMessage(format, new object[]{ManifestStrings.ResolveString(-42211967), string.Empty, ManifestStrings.ResolveString(-42211957)});
	}
	/// <summary>
	/// Returns one wrapping of text and, through format, another wrapping made by
	/// FormatMessage(text).
	/// </summary>
	internal static string BuildMessage(out string format, string text)
	{
		format = FormatMessage(text);
		return FormatMessage(ManifestStrings.ResolveString(-42213051), new object[]{text});
	}
	/// <summary>
	/// On the first call, format is null, so it is built and stored through the out overload. A
	/// later call with the same variable then takes the detail branch using that stored format.
	/// </summary>
	internal static string BuildMessage(ref string format, string detail, string text)
	{
		if (format == null)
		{
			return BuildMessage(out format, text);
		}
		return BuildMessage(format, detail);
	}
	/// <summary>
	/// Throws an IGException when IsLicensedState reports false, and otherwise returns without
	/// effect.
	/// </summary>
	private static void EnsureSupported()
	{
		if (!ImageGlueSettings.IsLicensedState())
		{
			throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42211951));
		}
	}

	/// <summary>
	/// Native callback state that checks glyph width entries. scaleFactor is the stride between
	/// fields in a record. The record holds an advance at IntPtr.Size, the unitsPerEm at
	/// IntPtr.Size + scaleFactor and an index at IntPtr.Size + 3 * scaleFactor. A nonzero result
	/// means the record is already flagged.
	/// </summary>
	private sealed class ZoomAdjuster
	{
		public int scaleFactor;

		public System.Collections.Generic.HashSet<char> allowedCharacters;

		public int charOffset;

		public string allowedString;

		public ActionResolver owner;

		public ArrayAtom itemList;

		internal void AdjustZoom(nint record, nint result)
		{
			if (NativeInterop.ReadInt32At(result) != 0)
			{
				return;
			}
			double width;
			int expected, unitsPerEm;
			int advance = NativeInterop.ReadInt32At(record, System.IntPtr.Size);
			// An advance of -1 means there is no entry to check.
			if (advance == -1)
			{
				return;
			}
			int index = NativeInterop.ReadInt32At(record, System.IntPtr.Size + 3 * scaleFactor);
			// With a HashSet, only characters in the set are checked. Otherwise, a null or empty
			// allowedString skips every character, and a non-empty one is searched with
			// BinarySearchChar over its full range. The character is charOffset plus the index.
			if (allowedCharacters != null ? !allowedCharacters.Contains((char)(charOffset + index)) : string.IsNullOrEmpty(allowedString) || Utilities.BinarySearchChar(allowedString, 0, allowedString.Length - 1, (char)(charOffset + index)) < 0)
			{
				return;
			}
			NumberAtom number = owner.ResolveAtom(itemList[index], null) as NumberAtom;
			if (number != null)
			{
				width = number.RealValue;
				// A negative width sets unitsPerEm to -1, which skips the comparison and flags the
				// record below.
				unitsPerEm = width < 0d ? -1 : NativeInterop.ReadInt32At(record, System.IntPtr.Size + scaleFactor);
				if (unitsPerEm > 0)
				{
					expected = advance;
					int remainder = 0;
					// expected is advance scaled to a 1000-unit em. For example, advance 512 at
					// 2048 units gives 250 with remainder 0, so widths 249 to 251 pass. Advance
					// 100 at 3 units gives 33333 remainder 1, so only 33333 or 33334 pass.
					if (unitsPerEm != 1000)
					{
						expected = System.Math.DivRem(advance * 1000, unitsPerEm, out remainder);
					}
					if (width != expected)
					{
						if (remainder == 0 ? width > expected + 1 || width < expected - 1 : remainder >= 0 ? width < expected || width > expected + 1 : width > expected || width < expected - 1)
						{
							unitsPerEm = 0;
						}
					}
				}
				// Flags the record in three cases: a unitsPerEm that was zero or negative, the -1
				// from a negative width, or a width that was out of tolerance.
				if (unitsPerEm <= 0)
				{
					NativeInterop.WriteInt32At(result, 1);
				}
			}
		}
	}
	/// <summary>
	/// Native callback state that caches the width and object id for each resource name read from
	/// native records. offsetStart and offsetLength locate the name pointer and its length inside a
	/// record.
	/// </summary>
	private sealed class RangeCheckState
	{
		public ActionResolver owner;

		public ArrayAtom itemList;

		public DictAtom lookupTable;

		public OperationQueue defaultSource;

		public OperationQueue fallbackSource;

		public int offsetStart;

		public int offsetLength;

		public ResourceMap reportState;

		internal void AssignValue(nint record, nint result)
		{
			// A flagged result is cleared and the record skipped, so one flag suppresses exactly
			// the next call.
			if (NativeInterop.ReadInt32At(result) != 0)
			{
				NativeInterop.WriteInt32At(result, 0);
				return;
			}
			string name;
			NumberAtom number;
			OperationQueue queue;
			// The first int of the record indexes itemList. Only numeric entries go on to the name
			// lookup.
			int index = NativeInterop.ReadInt32At(record);
			number = owner.ResolveAtom(itemList[index], null) as NumberAtom;
			if (number == null)
			{
				return;
			}
			name = NativeInterop.ReadAnsiString(NativeInterop.ReadIntPtrAt(record, offsetStart), NativeInterop.ReadInt32At(record, offsetStart + offsetLength));
			if (name == null)
			{
				return;
			}
			bool resolved = false;
			WebAlvetor.IG.Atoms.Atom finalAtom;
			// A name that cannot be resolved sets HasUnresolvedName on the report state and flags the record
			// through result.
			queue = lookupTable == null ? null : owner.ResolveChain(lookupTable[name], defaultSource ?? fallbackSource, out finalAtom, ref resolved);
			if (queue == null)
			{
				reportState.HasUnresolvedName = true;
				NativeInterop.WriteInt32At(result, 1);
				return;
			}
			// The indexer assignment means a repeated name replaces the slot stored earlier for
			// that name.
			reportState.Cache[name] = new ResourceMap.Slot(number.RealValue, queue.Source.ObjectId);
		}
	}
	private struct ArrayMerger
	{
		/// <summary>
		/// Appends to an array. With no existing array, index 0 is left as 0 and data starts at 1.
		/// A non-null extra is copied in place of value. For example, existing {0, 5} with value 7
		/// gives {0, 5, 7}, and a null existing with extra [4, 6] gives {0, 4, 6}.
		/// </summary>
		private static int[] MergeArrays(int[] existing, int value, System.Collections.Generic.IList<int> extra)
		{
			if (existing == null && extra == null)
			{
				return new int[]{0, value};
			}
			int start = existing == null ? 1 : existing.Length;
			int[] merged = new int[start + (extra == null ? 1 : extra.Count)];
			if (existing != null)
			{
				System.Array.Copy(existing, merged, existing.Length);
			}
			if (extra == null)
			{
				merged[start] = value;
			}
			else
			{
				extra.CopyTo(merged, start);
			}
			return merged;
		}

		/// <summary>
		/// Merges value or extra into the entry of every key and creates map when it is null. Each
		/// key gets its own new array. In the creation branch, a duplicate key makes
		/// SortedDictionary.Add throw. The update branch appends again instead.
		/// </summary>
		public void MergeIntoDictionary(ref System.Collections.Generic.SortedDictionary<int, int[]> map, System.Collections.Generic.IList<int> keys, int value, System.Collections.Generic.List<int> extra)
		{
			int[] merged;
			if (map == null)
			{
				map = new System.Collections.Generic.SortedDictionary<int, int[]>();
				for (int i = 0; i < keys.Count; i++)
				{
					merged = MergeArrays(null, value, extra);
					map.Add(keys[i], merged);
				}
				return;
			}
			for (int i = 0; i < keys.Count; i++)
			{
				int key = keys[i];
				int[] existing;
				// For a missing key, TryGetValue leaves existing null, so that key starts a new
				// array just as in the creation branch.
				map.TryGetValue(key, out existing);
				merged = MergeArrays(existing, value, extra);
				map[key] = merged;
			}
		}
	}
	/// <summary>
	/// Accessor for a name atom checked against a table of lookup entries. IsUnsupported looks up
	/// the given key, not the stored name, and dereferences table, so it needs HasTable to be true.
	/// It returns true when the key is found and its owner needs no upgrade, and false when the key
	/// is missing.
	/// </summary>
	private struct NamedFieldFilter : ActionResolver.IAtomAccessor
	{
		private NameAtom name;

		private System.Collections.Generic.IDictionary<string, LookupTableNode.LookupEntry> table;

		public NamedFieldFilter(NameAtom name, System.Collections.Generic.IDictionary<string, LookupTableNode.LookupEntry> table)
		{
			this.name = name;
			this.table = table;
		}

		public string GetText()
		{
			if (name != null)
			{
				return name.Text;
			}
			return null;
		}

		public bool IsTextual()
		{
			return true;
		}

		public bool HasTable()
		{
			return table != null;
		}

		public string Describe(string text)
		{
			return text;
		}

		public bool IsUnsupported(string key, ActionKind kind, SpecVersion version)
		{
			LookupTableNode.LookupEntry entry;
			if (table.TryGetValue(key, out entry))
			{
				return !entry.Owner.NeedsUpgrade(kind, version);
			}
			return false;
		}
	}
	private sealed class ProbeState
	{
		public bool isValid;

		public int offsetStart;

		public int offsetLength;

		internal void CheckName(nint record, nint result)
		{
			// A name that cannot be read flags the record but leaves isValid unchanged. Only a
			// name rejected by IsLatinSymbolGlyphName clears it.
			string name = NativeInterop.ReadAnsiString(NativeInterop.ReadIntPtrAt(record, offsetStart), NativeInterop.ReadInt32At(record, offsetStart + offsetLength));
			if (name == null)
			{
				NativeInterop.WriteInt32At(result, 1);
				return;
			}
			if (!ActionResolver.IsLatinSymbolGlyphName(name))
			{
				isValid = false;
				NativeInterop.WriteInt32At(result, 1);
			}
		}
	}
	private sealed class ResolverAdapter : DocumentContext
	{
		private ActionResolver owner;

		private AtomTable table;

		public ResolverAdapter(ActionResolver owner, AtomTable table)
		{
			this.owner = owner;
			this.table = table;
		}

		public ColorSpaceBase2 Resolve(PdfObjectKind kind)
		{
			return FormulaBuilder.Find(kind);
		}

		public WebAlvetor.IG.Atoms.Atom ResolveAtom(WebAlvetor.IG.Atoms.Atom atom)
		{
			return owner.ResolveAtom(atom, null);
		}

		public WebAlvetor.IG.Atoms.Atom GetAtom(string name)
		{
			if (table != null)
			{
				IndirectObject obj;
				string key;
				OperationQueue queue;
				return table.Lookup(name, out obj, out key, out queue);
			}
			return null;
		}
	}

	/// <summary>
	/// Accessor for a non-textual atom. Describe ignores its argument and uses the atom's ToString.
	/// It reports no table, and IsUnsupported throws.
	/// </summary>
	private struct AtomFilter : ActionResolver.IAtomAccessor
	{
		private WebAlvetor.IG.Atoms.Atom atom;

		public AtomFilter(WebAlvetor.IG.Atoms.Atom atom)
		{
			this.atom = atom;
		}

		public string GetText()
		{
			return null;
		}

		public bool IsTextual()
		{
			return false;
		}

		public bool HasTable()
		{
			return false;
		}

		public string Describe(string text)
		{
			if (atom != null)
			{
				return atom.ToString();
			}
			return null;
		}

		public bool IsUnsupported(string key, ActionKind kind, SpecVersion version)
		{
			throw new System.NotSupportedException();
		}
	}

	/// <summary>
	/// Accessor for a string atom. Describe puts the same resource string on both sides of the
	/// value, and a null value gives null.
	/// </summary>
	private struct ClientAccessor : ActionResolver.IAtomAccessor
	{
		private StringAtom text;

		public ClientAccessor(StringAtom text)
		{
			this.text = text;
		}

		public string GetText()
		{
			if (text != null)
			{
				return text.Text;
			}
			return null;
		}

		public bool IsTextual()
		{
			return true;
		}

		public bool HasTable()
		{
			return false;
		}

		public string Describe(string value)
		{
			if (value != null)
			{
				return ManifestStrings.ResolveString(-42054799) + value + ManifestStrings.ResolveString(-42054799);
			}
			return null;
		}

		public bool IsUnsupported(string key, ActionKind kind, SpecVersion version)
		{
			throw new System.NotSupportedException();
		}
	}

	/// <summary>
	/// Holds a copy of the trace and its other arguments so the work can run later. Run passes the
	/// flag and nodes, as updated by CollectChildDefs, to CheckRequiredGroup, unless the status
	/// bits say Stop.
	/// </summary>
	private sealed class ChildResolver
	{
		private ActionResolver owner;

		private TraceContext trace;

		private ExpressionBuilder3 builder;

		private AtomFlag flag;

		private System.Collections.Generic.List<NumberedNode> nodes;

		public ChildResolver(ActionResolver owner, ref TraceContext trace, ExpressionBuilder3 builder, AtomFlag flag, System.Collections.Generic.List<NumberedNode> nodes)
		{
			this.owner = owner;
			this.trace = trace;
			this.builder = builder;
			this.flag = flag;
			this.nodes = nodes;
		}

		public void Run()
		{
			if ((owner.CollectChildDefs(ref trace, builder, ref flag, ref nodes) & ActionResolver.ResultFlags.StatusMask) != ActionResolver.ResultFlags.Stop)
			{
				owner.CheckRequiredGroup(ref trace, builder, flag, nodes);
			}
		}
	}

	/// <summary>
	/// Pairs a source object with the buffer decoded from it. A null resource is a placeholder that
	/// DisposeStaleEntries skips.
	/// </summary>
	private struct PendingItem
	{
		public IndirectObject source;

		public NativeBuffer resource;

		public PendingItem(IndirectObject source, NativeBuffer resource)
		{
			this.source = source;
			this.resource = resource;
		}

		internal sealed class ItemMatcher
		{
			public IndirectObject target;

			/// <summary>
			/// Compares the source with target using ==. One instance's target is reassigned before
			/// each search.
			/// </summary>
			public bool Matches(ActionResolver.PendingItem item)
			{
				return item.source == target;
			}
		}
	}

	private sealed class FieldResolver
	{
		private ActionResolver owner;

		private TraceContext trace;

		private ExpressionBuilder3 builder;

		private WebAlvetor.IG.Atoms.Atom firstAtom;

		private WebAlvetor.IG.Atoms.Atom secondAtom;

		private OperationQueue queue;

		private AtomFlag flag;

		private ActionResolver.ResultFlags flags;

		private System.Collections.Generic.List<NumberedNode> nodes;

		public FieldResolver(ActionResolver owner, ref TraceContext trace, ExpressionBuilder3 builder, WebAlvetor.IG.Atoms.Atom firstAtom, WebAlvetor.IG.Atoms.Atom secondAtom, OperationQueue queue, AtomFlag flag, ActionResolver.ResultFlags flags, System.Collections.Generic.List<NumberedNode> nodes)
		{
			this.owner = owner;
			this.trace = trace;
			this.builder = builder;
			this.firstAtom = firstAtom;
			this.secondAtom = secondAtom;
			this.queue = queue;
			this.flag = flag;
			this.flags = flags;
			this.nodes = nodes;
		}

		/// <summary>
		/// Runs CollectChildDefs, then CheckFlagConstraints unless the status is Stop. The returned
		/// bits are ORed into the stored flags, so the constraints see both sets.
		/// </summary>
		public void RunWithRange()
		{
			ActionResolver.ResultFlags result = owner.CollectChildDefs(ref trace, builder, ref flag, ref nodes);
			if ((result & ActionResolver.ResultFlags.StatusMask) != ActionResolver.ResultFlags.Stop)
			{
				owner.CheckFlagConstraints(ref trace, flag, flags | result, nodes, firstAtom, secondAtom, queue);
			}
		}
	}

	/// <summary>
	/// Accessor for a number atom. number must be non-null for Describe and IsUnsupported. Lookups
	/// use exact equality on the double RealValue, so 1.0 and 1.0000001 are different keys.
	/// </summary>
	private struct NumericValueFilter : ActionResolver.IAtomAccessor
	{
		private NumberAtom number;

		private System.Collections.Generic.IDictionary<double, AtomType.NumericPair> table;

		public NumericValueFilter(NumberAtom number, System.Collections.Generic.IDictionary<double, AtomType.NumericPair> table)
		{
			this.number = number;
			this.table = table;
		}

		public string GetText()
		{
			return null;
		}

		public bool IsTextual()
		{
			return false;
		}

		public bool HasTable()
		{
			return table != null;
		}

		public string Describe(string text)
		{
			return number.ToString();
		}

		public bool IsUnsupported(string key, ActionKind kind, SpecVersion version)
		{
			AtomType.NumericPair pair;
			if (table.TryGetValue(number.RealValue, out pair))
			{
				return !pair.Version.NeedsUpgrade(kind, version);
			}
			return false;
		}
	}

	private sealed class BlockCollector
	{
		public ActionResolver.PendingItem.ItemMatcher matcher;

		public System.Collections.Generic.List<ActionResolver.PendingItem> items;

		public System.Predicate<ActionResolver.PendingItem> predicate;

		public ParallelKeyValueList<int, int> refCounts;

		public int staleCount;

		/// <summary>
		/// With decode set, cached buffers are reused: matcher.target is set, predicate is
		/// searched, and a hit returns early with the counts untouched. A miss decodes through
		/// GetData, and a null result returns null. With decode null, the passed buffer is recorded
		/// as given.
		/// </summary>
		internal NativeBuffer CollectBlock(System.Nullable<bool> decode, IndirectObject obj, NativeBuffer buffer)
		{
			int index;
			if (decode.HasValue)
			{
				matcher.target = obj;
				index = items.FindIndex(predicate);
				if (index >= 0)
				{
					buffer = items[index].resource;
					return buffer;
				}
				buffer = obj.GetData(decode.Value);
				if (buffer == null)
				{
					return null;
				}
			}
			if (buffer != null)
			{
				try
				{
					items.Add(new ActionResolver.PendingItem(obj, buffer));
				}
				catch
				{
					// If Add failed before the buffer was appended, the buffer is disposed here so
					// that nothing is left owning it. The exception is then rethrown.
					if (items.Count <= 0 || items[items.Count - 1].resource != buffer)
					{
						buffer.Dispose();
					}
					throw;
				}
			}
			// Objects with no entry in refCounts are counted in staleCount, and only when a buffer
			// exists.
			int objectId = obj.ObjectId;
			index = refCounts.BinarySearchKey(objectId);
			if (index < 0)
			{
				if (buffer != null)
				{
					staleCount = staleCount + 1;
				}
				return buffer;
			}
			ref int count = ref refCounts.ValueRef(index);
			if (count <= 0)
			{
				return buffer;
			}
			// Counts 1 and 2 both end at 0. A count of 2 takes an extra decrement, and a null
			// buffer leaves a placeholder item. For example, 2 becomes 0, 1 becomes 0 and 3
			// becomes 2.
			if (count <= 2)
			{
				if (buffer == null)
				{
					items.Add(new ActionResolver.PendingItem(obj, null));
				}
				if (count == 2)
				{
					count = count - 1;
				}
			}
			count = count - 1;
			return buffer;
		}
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	protected partial struct DecoderContext
	{
		public readonly NativeCallDispatcher.DispatchCallback graphicsState;

		public readonly ResolverBase.AtomResolveDelegate colorState;

		public readonly System.Collections.Generic.List<ExpressionBuilder3> pendingItems;

		private WebAlvetor.IG.Atoms.Atom cachedAtom;

		/// <summary>
		/// Binds the dispatch and resolve delegates to owner's RunRoutine and ResolveFinal, and
		/// starts an empty list of pending builders.
		/// </summary>
		public DecoderContext(ActionResolver owner)
		{
			graphicsState = new NativeCallDispatcher.DispatchCallback(owner.RunRoutine);
			colorState = new ResolverBase.AtomResolveDelegate(owner.ResolveFinal);
			pendingItems = new System.Collections.Generic.List<ExpressionBuilder3>();
			cachedAtom = null;
		}

		/// <summary>
		/// Creates the DictAtom lazily. Because this is a struct, the cached atom stays only in the
		/// copy GetAtom was called on.
		/// </summary>
		public WebAlvetor.IG.Atoms.Atom GetAtom()
		{
			if (cachedAtom == null)
			{
				cachedAtom = new DictAtom();
			}
			return cachedAtom;
		}
	}

	/// <summary>
	/// Common shape for the filters above. Each one says whether its atom is textual and whether it
	/// has a lookup table, supplies its text and description, and decides version support.
	/// </summary>
	private interface IAtomAccessor
	{
		string GetText();

		bool IsTextual();

		bool HasTable();

		string Describe(string text);

		bool IsUnsupported(string key, ActionKind kind, SpecVersion version);
	}
}
internal sealed class NotOperator : Operation
{
	public override string ToString()
	{
		return ManifestStrings.ResolveString(-42062563);
	}

	public override OperatorKind Kind()
	{
		return OperatorKind.Not;
	}

	/// <summary>
	/// A failed pop returns the evaluator's error, passed through NullToUndefined. Otherwise the
	/// negated boolean is pushed.
	/// </summary>
	public override Expression2 Accept(Evaluator2 evaluator)
	{
		bool value;
		Expression2 error = evaluator.PopBool(out value);
		if (error != null)
		{
			return evaluator.NullToUndefined(error);
		}
		return evaluator.PushBool(!value);
	}
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal struct GradientSampler
{
	public FixedPoint start;

	public FixedPoint end;

	/// <summary>
	/// Both fixed-point endpoints are converted to single and then double before interpolation at
	/// position.
	/// </summary>
	public double SampleColor(ushort position)
	{
		return Interpolator.Interpolate(position, (double)start.ToSingle(), (double)end.ToSingle());
	}
}

internal sealed class AndOperator : Operation
{
	public override string ToString()
	{
		return ManifestStrings.ResolveString(-42048546);
	}

	public override OperatorKind Kind()
	{
		return OperatorKind.And;
	}

	public override Expression2 Accept(Evaluator2 evaluator)
	{
		bool left, right;
		// Both operands are popped first, so the non-short-circuit & loses nothing. Any pop error
		// returns before a value is pushed.
		Expression2 error = evaluator.PopTwoBools(out left, out right);
		if (error != null)
		{
			return evaluator.NullToUndefined(error);
		}
		return evaluator.PushBool(left & right);
	}
}

internal sealed partial class IndentedTableWriter<TCodec, TSample> where TCodec : PdfImageSupport.ICodec<TCodec, TSample>, new()
{
	private int indentLevel;

	private System.Collections.Generic.IList<ShapeLayout<TCodec, TSample>> shapes;

	private int startIndex;

	private int shapeCount;

	private Bounds3 bounds;

	private uint maxSourceId;

	private string title;

	/// <summary>
	/// Scans shapes from startIndex for shapeCount items, so that range must lie inside the list.
	/// Bounds become the union of every shape bounds that has area: the first one replaces the
	/// default and later ones are included into it. maxSourceId keeps the largest source id seen.
	/// </summary>
	public IndentedTableWriter(System.Collections.Generic.IList<ShapeLayout<TCodec, TSample>> shapes, int startIndex, int shapeCount, string title)
	{
		this.shapes = shapes;
		this.startIndex = startIndex;
		this.shapeCount = shapeCount;
		for (int i = 0; i < this.shapeCount; i++)
		{
			ShapeLayout<TCodec, TSample> shape = this.shapes[this.startIndex + i];
			Bounds3 shapeBounds = shape.GetBounds();
			if (shapeBounds.HasArea())
			{
				if (!bounds.HasArea())
				{
					bounds = shape.GetBounds();
				}
				else
				{
					shapeBounds = shape.GetBounds();
					bounds.Include(in shapeBounds);
				}
			}
			if (shape.GetSourceId() > maxSourceId)
			{
				maxSourceId = shape.GetSourceId();
			}
		}
		this.title = title;
	}

	/// <summary>
	/// Converts points to pixels at 4/3 pixels per point. For example, 12 points gives 16 pixels.
	/// </summary>
	private static double PointsToPixels(double points)
	{
		return points * 4d / 3d;
	}

	/// <summary>
	/// Sizes of 1.5 points or less are clamped to 1.5 points and 2 pixels. Larger sizes are rounded
	/// up to whole pixels, and points is adjusted to match. For example, 10 points is 13.33 pixels,
	/// which becomes 14 pixels with points set to 10.5.
	/// </summary>
	private static double RoundPixelSize(ref double points)
	{
		if (points <= 1.5)
		{
			points = 1.5;
			return 2d;
		}
		double pixels = points * 4d / 3d;
		double rounded = System.Math.Ceiling(pixels);
		if (rounded != pixels)
		{
			points = rounded * 3d / 4d;
		}
		return rounded;
	}

	private static string GetLineJoin(ShapeLayout<TCodec, TSample> shape)
	{
		switch (shape.GetOutline().GetExtendFlags())
		{
		case NativeTextRun.ExtendMode.Miter:
			return ManifestStrings.ResolveString(-42292762);
		case NativeTextRun.ExtendMode.Bevel:
			return ManifestStrings.ResolveString(-42044249);
		case NativeTextRun.ExtendMode.Round:
			return ManifestStrings.ResolveString(-42044240);
		// Any other extend mode gets the same string as Miter.
		default:
			return ManifestStrings.ResolveString(-42292762);
		}
	}

	private static string GetLineCap(ShapeLayout<TCodec, TSample> shape)
	{
		switch (shape.GetOutline().GetGradientType())
		{
		case NativeTextRun.CapStyle.Square:
			return ManifestStrings.ResolveString(-42044276);
		case NativeTextRun.CapStyle.Butt:
			return ManifestStrings.ResolveString(-42044264);
		case NativeTextRun.CapStyle.Round:
			return ManifestStrings.ResolveString(-42044240);
		// Any other cap style gets the same string as Butt. Round shares its resource string with
		// the Round line join.
		default:
			return ManifestStrings.ResolveString(-42044264);
		}
	}

	/// <summary>
	/// Must be paired with EndBlock so that indentLevel returns to its earlier value.
	/// </summary>
	private void BeginBlock(System.IO.TextWriter writer, string header)
	{
		WriteIndented(writer, header + ManifestStrings.ResolveString(-42070700));
		indentLevel++;
	}

	private void EndBlock(System.IO.TextWriter writer)
	{
		// The level drops before writing, so the closing line lines up with its header.
		indentLevel--;
		WriteIndented(writer, ManifestStrings.ResolveString(-42011302));
	}

	private void WriteIndented(System.IO.TextWriter writer, string line)
	{
		for (int i = 0; i < indentLevel; i++)
		{
			writer.Write('\t');
		}
		writer.WriteLine(line);
	}
}

internal sealed class ScriptDescriptor
{
	public string name;

	public string source;

	public string comment;

	public bool isEnabled;

	/// <summary>
	/// children is created with the object, so a new descriptor never has a null list.
	/// </summary>
	public System.Collections.Generic.List<RunInfo> children = new System.Collections.Generic.List<RunInfo>();
}

[System.ComponentModel.Category("Settings")]
internal sealed partial class PropertyDefinition : Interop.IAccessorDescriptor<ScriptCallInfo>
{
	private bool redefinable;

	private bool enumerable;

	private System.Func<ScriptCallInfo, object> getterFunc;

	private System.Func<ScriptCallInfo, object> setterFunc;

	private JsValue getterHandle;

	private JsValue setterHandle;

	/// <summary>
	/// Always reports an accessor, which is why IsWritable and GetValue below throw rather than
	/// answer.
	/// </summary>
	bool Interop.IAccessorDescriptor<ScriptCallInfo>.IsAccessor
	{
		get
		{
			return true;
		}
	}

	bool Interop.IAccessorDescriptor<ScriptCallInfo>.IsWritable()
	{
		throw new System.NotSupportedException();
	}

	object Interop.IAccessorDescriptor<ScriptCallInfo>.GetValue()
	{
		throw new System.NotSupportedException();
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Gets or sets whether the new property can be redefined or deleted.")]
	public bool isRedefinable
	{
		get
		{
			return redefinable;
		}
		set
		{
			redefinable = value;
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Gets or sets whether the new property shows up during enumeration of properties.")]
	public bool isEnumerable
	{
		get
		{
			return enumerable;
		}
		set
		{
			enumerable = value;
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Gets or sets the getter for the new property.")]
	public System.Func<ScriptCallInfo, object> getter
	{
		get
		{
			return getterFunc;
		}
		set
		{
			getterFunc = value;
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Gets or sets the setter for the new property.")]
	public System.Func<ScriptCallInfo, object> setter
	{
		get
		{
			return setterFunc;
		}
		set
		{
			setterFunc = value;
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Gets or sets the getter for the new property.")]
	public JsValue getterValue
	{
		get
		{
			return getterHandle;
		}
		set
		{
			getterHandle = value;
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Gets or sets the setter for the new property.")]
	public JsValue setterValue
	{
		get
		{
			return setterHandle;
		}
		set
		{
			setterHandle = value;
		}
	}

	nint Interop.IAccessorDescriptor<ScriptCallInfo>.JSGet
	{
		get
		{
			// A null getterValue yields IntPtr.Zero for the native side.
			if (getterValue != null)
			{
				return getterValue.handle;
			}
			return System.IntPtr.Zero;
		}
	}

	nint Interop.IAccessorDescriptor<ScriptCallInfo>.JSSet
	{
		get
		{
			// A null setterValue yields IntPtr.Zero for the native side.
			if (setterValue != null)
			{
				return setterValue.handle;
			}
			return System.IntPtr.Zero;
		}
	}
}

[System.ComponentModel.Category("Settings")]
internal sealed partial class JavaScriptContext : Interop.IValueFactory<JsValue>
{
	internal Interop.CallbackHost<ScriptCallInfo, JsValue> host;

	private Document2 doc;

	private ScriptOptions opts;

	/// <summary>
	/// The cached values below are each created once, on first access, through host. host must be
	/// set before any of them is read.
	/// </summary>
	private JsValue cachedUndefined;

	private JsValue cachedNull;

	private JsValue cachedTrue;

	private JsValue cachedFalse;

	private JsValue cachedGlobal;

	internal JavaScriptContext(Document2 doc, ScriptOptions opts)
	{
		this.doc = doc;
		this.opts = opts;
	}

	/// <summary>
	/// Clearing host makes every later call that goes through host fail, including the first read
	/// of any value not yet cached.
	/// </summary>
	void Interop.IValueFactory<JsValue>.Dispose()
	{
		host = null;
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Gets the PDF document on which JavaScript code runs.")]
	public Document2 document
	{
		get
		{
			return doc;
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Gets the options for running JavaScript code.")]
	public ScriptOptions options
	{
		get
		{
			return opts;
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Gets the JavaScript undefined value.")]
	public JsValue undefinedValue
	{
		get
		{
			if (cachedUndefined == null)
			{
				cachedUndefined = new JsValue(this, host.GetUndefinedHandle());
			}
			return cachedUndefined;
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Gets the JavaScript null value.")]
	public JsValue nullValue
	{
		get
		{
			if (cachedNull == null)
			{
				cachedNull = new JsValue(this, host.GetNullHandle());
			}
			return cachedNull;
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Gets the JavaScript true value.")]
	public JsValue trueValue
	{
		get
		{
			if (cachedTrue == null)
			{
				cachedTrue = new JsValue(this, host.GetTrueValue());
			}
			return cachedTrue;
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Gets the JavaScript false value.")]
	public JsValue falseValue
	{
		get
		{
			if (cachedFalse == null)
			{
				cachedFalse = new JsValue(this, host.GetFalseValue());
			}
			return cachedFalse;
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Gets the JavaScript global object.")]
	public JsValue globalObject
	{
		get
		{
			if (cachedGlobal == null)
			{
				cachedGlobal = new JsValue(this, host.GetGlobalObject());
			}
			return cachedGlobal;
		}
	}

	/// <summary>
	/// A zero handle gives null instead of a wrapper.
	/// </summary>
	JsValue Interop.IValueFactory<JsValue>.NewValue(nint handle)
	{
		if (handle != System.IntPtr.Zero)
		{
			return new JsValue(this, handle);
		}
		return null;
	}

	[System.ComponentModel.Category("Settings")]
	public void RegisterGetter(System.Func<ScriptCallInfo, object> callback)
	{
		host.RemoveCallback(callback);
	}

	[System.ComponentModel.Category("Settings")]
	public JsValue CreateBoolValue(bool value)
	{
		// Returns the cached true and false values, so each call reuses the same two instances.
		if (!value)
		{
			return falseValue;
		}
		return trueValue;
	}

	[System.ComponentModel.Category("Settings")]
	public JsValue CreateValue(double value)
	{
		return JsValue.Wrap(this, host.CreateNumber(value));
	}

	[System.ComponentModel.Category("Settings")]
	public JsValue CreateValue(int value)
	{
		return JsValue.Wrap(this, host.CreateNumber(value));
	}

	[System.ComponentModel.Category("Settings")]
	public JsValue CreateValue(long value)
	{
		return JsValue.Wrap(this, host.CreateNumber(value));
	}

	[System.ComponentModel.Category("Settings")]
	public JsValue CreateValue(string value)
	{
		// A null string gives null without calling host.
		if (value != null)
		{
			return JsValue.Wrap(this, host.CreateString(value));
		}
		return null;
	}

	public JsValue CreateValue(System.Func<ScriptCallInfo, object> callback)
	{
		return host.GetCallbackValue(callback);
	}

	[System.ComponentModel.Category("Settings")]
	public JsValue CreateValue(object value)
	{
		if (value == null)
		{
			return null;
		}
		JsValue jsValue = value as JsValue;
		if (jsValue != null)
		{
			return jsValue;
		}
		bool flag;
		if (value is bool)
		{
			flag = (bool)value;
			return CreateBoolValue(flag);
		}
		Interop.INativeObject native = value as Interop.INativeObject;
		if (native != null)
		{
			switch (native.GetObjectKind())
			{
			case Interop.INativeObject.ObjectKind.Undefined:
				return undefinedValue;
			case Interop.INativeObject.ObjectKind.Null:
				return nullValue;
			}
		}
		return JsValue.Wrap(this, host.CreateValue(value));
	}

	[System.ComponentModel.Category("Settings")]
	public JsValue CreateUndefinedValue()
	{
		return JsValue.Wrap(this, host.CreateEmptyObject());
	}

	[System.ComponentModel.Category("Settings")]
	public JsValue CreateNullValue()
	{
		return JsValue.Wrap(this, host.CreateSymbolHandle());
	}
}

internal sealed class StringLessThanOperator : Operation
{
	public override string ToString()
	{
		return ManifestStrings.ResolveString(-42059489);
	}

	public override OperatorKind Kind()
	{
		return OperatorKind.StringLess;
	}

	public override Expression2 Accept(Evaluator2 evaluator)
	{
		string left, right;
		Expression2 error = evaluator.PopTwoStrings(out left, out right);
		if (error != null)
		{
			return evaluator.NullToUndefined(error);
		}
		// Uses an ordinal comparison, so "B" sorts before "a", since 66 is less than 97.
		return evaluator.PushBool(string.CompareOrdinal(left, right) < 0);
	}
}
