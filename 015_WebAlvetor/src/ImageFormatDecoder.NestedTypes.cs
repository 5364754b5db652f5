/*
 * Helper members and nested types of the decoder. Some routines keep small de-duplicated lists
 * (tags, resources, warnings) in step; ApplyState raises the values held in origin and checks key
 * atoms against them; others build warning and error text from fixed templates. Four nested
 * structs implement IAtomAccessor as small adapters that give a key, a rendering of text and
 * optional table matching. Several nested classes hold callbacks taking two native pointers: they
 * read a record from the first and write an int flag through the second. WriteContext and
 * ReleaseUnused share a list of PageItem handles and a CountMap of per-id counters, and NumberList
 * stores a set of values as sorted, disjoint inclusive ranges.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.InteropServices;
using Atom = WebAlvetor.IG.Atoms.Atom;
using WebAlvetor.ImageGlue.Internal;

internal sealed partial class ImageFormatDecoder : TokenReaderBase {

	/// <summary>
	/// Counts occurrences of key b. txs gives the key's index, or the complement of its insertion
	/// point when the key is absent. In that case txe inserts the key there with a count of 1;
	/// otherwise the stored count is incremented through the returned reference.
	/// </summary>
	[Obfuscation(Feature="constant_encrypt", Exclude=false)]
	private void IncrementCount(CountMap<int,int> a, int b, bool e) {
		int s = a.txs(b);
		if (s < 0) a.txe(~s,b,1); else a.txa(s)++;
	}

	/// <summary>
	/// Disposes up to e handles whose target id (amud) has no entry in the count map b, removing
	/// those items and lowering e once for each. The list is walked from the end, so RemoveAt never
	/// shifts an item not yet visited. Items with a null handle are kept, and nothing happens when
	/// e is zero or negative.
	/// </summary>
	private static void ReleaseUnused(System.Collections.Generic.List<ImageFormatDecoder.PageItem> a, CountMap<int,int> b, ref int e) {
		if (e > 0) {
			int i = a.Count;
			while (i > 0) {
				ImageFormatDecoder.PageItem g = a[--i];
				if ((g.handle != null) && (b.txs(g.target.amud) < 0)) {
					g.handle.ownsHandle = true;
					g.handle.Dispose();
					a.RemoveAt(i);
					if (--e <= 0) break;
				}
			}
		}
	}

	[Obfuscation(Feature="blacklist", Exclude=false)]
	private void AddOrUpdateEntry(ContentObject a, CacheEntry b, int e, ParseContext g, string i, AtomDictionary m, PaintMode p) {
		// Outside any-kind and read-only mode the paint mode is not tracked, so the entry is
		// stored with mode 0.
		if (!IsAnyKind() && !IsReadOnly()) p = (PaintMode)0;
		ContentItem v = new ContentItem(a, b, e, (g == null) ? 0 : g.amud, i, m, p);
		// A null list counts as no match; the list is only created when the first item is added.
		int s = (tags == null) ? -1 : tags.FindIndex((new ContentItem.dem(ref v)).aikt);
		if (s < 0) {
			if (tags == null) tags = new System.Collections.Generic.List<ContentItem>();
			tags.Add(v);
		} else if ((e != 0) || ((int)p != 0)) {
			v = tags[s];
			// The non-short-circuit | lets both updates run. The assignment inside the condition
			// always yields true, so the second part holds exactly when p is higher than the
			// stored mode: with stored 1 and p 3 it stores 3, while p 2 against a stored 3 changes
			// nothing. The item is written back only when aikq returns true or the mode was
			// raised.
			if (((e != 0) && v.aikq(e)) | (((int)p != 0) && ((int)v.aikn < (int)p) && ((v.aikn = p) == p))) {
				tags[s] = v;
			}
		}
	}

	[Obfuscation(Feature="blacklist", Exclude=false)]
	internal void AddFormEntry(CacheEntry a, int b, string e, AtomDictionary g, PaintMode i) {
		if (!IsAnyKind() && !IsReadOnly()) i = (PaintMode)0;
		// Builds the candidate from the record created for FormXObject, with b in the id position;
		// unlike AddOrUpdateEntry, this expects tags to exist already.
		ContentItem m = new ContentItem((ContentObject)(object)ConfigTables.znh(KnownNames.FormXObject), a, 0, b, e, g, i);
		int s = tags.FindIndex((new ContentItem.dem(ref m)).aiku);
		if (s < 0) {
			tags.Add(m);
		} else if ((int)i != 0) {
			m = tags[s];
			if ((int)m.aikn < (int)i) {
				m.aikn = i;
				tags[s] = m;
			}
		}
	}

	[Obfuscation(Feature="blacklist", Exclude=false)]
	private void AddLink(CacheEntry a) {
		// Adds a reference to a only when no element of resources already refers to the same
		// entry, so repeated calls leave one element per entry.
		ObjectRef b = new ObjectRef(a);
		if (resources.FindIndex((new ObjectRef.RefHolder(ref b)).SameRefAs) < 0) resources.Add(b);
	}

	[Obfuscation(Feature="blacklist", Exclude=false)]
	private void RegisterPairedEntry(AtomDictionary a, bool b) {
		if (a == null) return;
		bool c = false;
		// Resolves the entry stored under a fixed key; only entries whose emk is a ContentStream
		// are registered.
		CacheEntry f = ResolveEntry(a[cod.adwg(1990496354)], null, out Atom x, ref c);
		if ((f == null) || !(f.emk is ContentStream)) return;
		ScopedValue v = new ScopedValue(f, b);
		int s = warnings.FindIndex((new ScopedValue.ValueTracker(ref v)).HasSameResource);
		// Keeps one ScopedValue per resource. Its flag is sticky: a later call with b true sets
		// it, but a call with b false never clears it.
		if (s < 0) {
			warnings.Add(v);
		} else {
			ScopedValue t = warnings[s];
			if (b && !t.flag) {
				t.flag = true;
				warnings[s] = t;
			}
		}
	}
	
	/// <summary>
	/// Raises origin to the values carried by a, then picks a pair of atoms and, in any-kind or
	/// read-only mode, reports errors when they are missing or differ. In this method yrk is called
	/// only with a larger value, and yri only grows while yrj() stays equal.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Complex algorithm required")]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="Complex algorithm required")]
	private void ApplyState(ParseContext a) {

		// e records whether origin changed; further down it is reused for an unrelated flag.
		bool e = false;
		int c = a.amug;
		if (origin.yrj() < c) {
			origin.yrk(c);
			e = true;
		}
		int[] mp;
		// mp is read as a pair: mp[0] against yrj() and mp[1] against yri. With yrj() at 3 and yri
		// at 2, mp {3, 5} sets yri to 5, mp {4, -7} calls yrk(4) and sets yri to -1, and mp {2, 9}
		// changes nothing.
		if (((mp = a.amuh) != null) && (origin.yrj() <= mp[0])) {
			if (origin.yrj() < mp[0]) {
				origin.yrk(mp[0]);
				origin.yri = System.Math.Max((-1),mp[1]);
				e = true;
			} else if (origin.yri < mp[1]) {
				origin.yri = mp[1];
				e = true;
			}
		}
		// allowedFlags is recomputed from initialFlags only when origin changed and format is 0.
		if (e && (format == 0)) allowedFlags = (int)AdjustFlags((cka)(int)(initialFlags));
		// Clearing hasAlpha makes b and v the same atom below.
		if ((firstKeyCount > 2) || (height > 2)) hasAlpha = false;

		Atom b, v;
		// When yrg is 1 and yrh lies in 0 to 4, only the first key and end atoms are used, and the
		// two warnings may be added. Otherwise lastKeyAtom and minOffsetAtom take precedence when
		// non-null, and their flags are OR-ed with the fallback flags.
		if ((origin.yrg == 1) && (origin.yrh >= 0) && (origin.yrh <= 4)) {

			v = firstKeyAtom;
			if (!hasAlpha) {
				b = v;
				e = firstKeyFlag;
			} else {
				b = endAtom;
				e = hasEnd;
			}
			if (hasStreamObject)
				AddWarning(cod.adwg(1990292994));
			if (hasNullInput)
				AddWarning(cod.adwg(1990293059));
		} else {
			v = lastKeyAtom ?? firstKeyAtom;
			if (!hasAlpha) {
				b = v;
				e = hasMark || firstKeyFlag;
			} else {
				b = minOffsetAtom ?? endAtom;
				e = hasTail || hasEnd;
			}
		}
		// b must resolve to a non-special atom, and e must be false. When hasAlpha is set, v must
		// also resolve and equal b by albb or Equals. The reporter for each error is picked by
		// IsAnyKind.
		if (IsAnyKind() || IsReadOnly()) {
			b = NotSpecialAtom(ResolveAtom(b, null));
			if (b == null) 
				AddError(IsAnyKind() ? ErrorReporter.pzc() : ErrorReporter.pxo(), cod.adwg(1990293115));
			if (e)
				AddError(IsAnyKind() ? ErrorReporter.pzc() : ErrorReporter.pxo(), cod.adwg(1990293170));
			if (hasAlpha && (b != null)) {
				v = NotSpecialAtom(ResolveAtom(v, null));
				if (v == null) 
					AddError(IsAnyKind() ? ErrorReporter.pzc() : ErrorReporter.pxo(), cod.adwg(1990293230));
				else if (!Atom.albb(b, v) && !b.Equals(v)) {
					AddError(IsAnyKind() ? ErrorReporter.pzc() : ErrorReporter.pxo(), cod.adwg(1990292804));
				}
			}
		}
	}

	/// <summary>
	/// Emits when a is older than format and origin, in any-kind or read-only mode, or when
	/// a.IsOlderThan(0, zjq()) holds. The out flag picks the message template callers use and is
	/// passed negated to FormatKind.
	/// </summary>
	private bool ShouldEmit(ObjectReference a, out bool b) {
		b = a.IsOlderThan(format, origin);
		return b || IsAnyKind() || IsReadOnly() || a.IsOlderThan(0, ConfigTables.zjq());
	}

	[Obfuscation(Feature="blacklist", Exclude=false)]
	internal void LogEntry(ObjectReference a, string b, int e, string g, string i, bool m) {
		if (!ShouldEmit(a, out bool v))
			return;
		AddFormattedWarning(b, new object[] {
			e, 
			g, 
			FormatMessage(v ? cod.adwg(1990292959) : cod.adwg(1990292931), new object[] {
				m ? cod.adwg(1990292502) : cod.adwg(1990292483), 
				i,
				a.FormatKind(format, !v)
			})
		});
	}

	[Obfuscation(Feature="blacklist", Exclude=false)]
	internal void LogAtom(BoundValue a, string b, string e, ErrorReporter g, ParseContext i) {
		// A null b falls back to a fixed message key. Unlike LogEntry and LogFlag, this reports
		// without a ShouldEmit check, through the given reporter g.
		AddFormattedError(g, b ?? cod.adwg(1990292511), new object[] { i.amud, e, FormatMessage(cod.adwg(1990301502), new object[] { a.yge }) });
	}

	[Obfuscation(Feature="blacklist", Exclude=false)]
	internal void LogFlag(ObjectReference a, string b, int e, string g, string i) {
		if (!ShouldEmit(a, out bool v))
			return;
		AddFormattedWarning(b, new object[] {
			e, 
			g, 
			FormatMessage(v ? cod.adwg(1990292554) : cod.adwg(1990292523), new object[] {
				i,
				a.FormatKind(format, !v)
			})
		});
	}

	[Obfuscation(Feature="constant_encrypt", Exclude=false)]
	internal static string FormatMessage(string a) {
		return FormatMessage(cod.adwg(1990292603), new object[] { a });
	}

	[Obfuscation(Feature="constant_encrypt", Exclude=false)]
	internal static string BuildText(string a, string b) {
		// Fills a's three placeholders. With b null the middle one is empty; otherwise it is b
		// followed by a fixed suffix, and the first value also differs.
		return b == null ? FormatMessage(a, new object[] { cod.adwg(1990292655), string.Empty, cod.adwg(1990292645) }) : FormatMessage(a, new object[] { cod.adwg(1990301492), b + cod.adwg(1990292624), cod.adwg(1990292645) });
	}

	[Obfuscation(Feature="constant_encrypt", Exclude=false)]
	internal static string BuildText(out string a, string b) {
		a = FormatMessage(b);
		return FormatMessage(cod.adwg(1990291563), new object[] { b });
	}

	[Obfuscation(Feature="constant_encrypt", Exclude=false)]
	internal static string BuildText(ref string a, string b, string e) {
		return (a == null) ? BuildText(out a, e) : BuildText(a, b);
	}

	/// <summary>
	/// Throws IGException when LicenseCheck.afhu returns false.
	/// </summary>
	private static void EnsureSupported() {
		if (!LicenseCheck.afhu()) {
			throw IGException.Create(cod.adwg(1990292671));
		}
	}

	/// <summary>
	/// Common shape for the adapters below. In each implementation here, Matches only works when
	/// HasLookup returns true.
	/// </summary>
	private interface IAtomAccessor {
		[Obfuscation(Feature="blacklist", Exclude=false)]
		string GetKey();

		[Obfuscation(Feature="blacklist", Exclude=false)]
		bool AcceptsAll();

		[Obfuscation(Feature="blacklist", Exclude=false)]
		bool HasLookup();

		[Obfuscation(Feature="blacklist", Exclude=false)]
		string Wrap(string p0);

		[Obfuscation(Feature="blacklist", Exclude=false)]
		bool Matches(string p0, OutputOptions p1, ObjectReference p2);
	}

	private struct ObjectTracker {

		/// <summary>
		/// Builds a new array instead of changing a. When a is null, slot 0 is 0. The appended
		/// values are b alone, or all of e with b ignored. Examples: (null, 7, null) gives {0, 7};
		/// (null, 7, {5, 6}) gives {0, 5, 6}; ({0, 3}, 7, null) gives {0, 3, 7}.
		/// </summary>
		private static int[] ExtendArray(int[] a, int b, System.Collections.Generic.IList<int> e) {
			if ((a == null) && (e == null)) return new int[2]{0,b};
			int f = (a == null) ? 1 : a.Length;
			int[] t = new int[f+((e == null) ? 1 : e.Count)];
			if (a != null) Array.Copy(a, t, a.Length);
			if (e == null) t[f] = b; else e.CopyTo(t, f);
			return t;
		}
		
		/// <summary>
		/// For each key in b, appends e, or the values of g, to that key's array, creating the
		/// dictionary on first use through the ref parameter. While creating, keys go in with Add,
		/// so a repeated key in b throws ArgumentException; once the dictionary exists, a repeated
		/// key just appends twice.
		/// </summary>
		public void AppendOffsets(ref System.Collections.Generic.SortedDictionary<int,int[]> a, System.Collections.Generic.IList<int> b, int e, System.Collections.Generic.List<int> g) {
			if (a == null) {
				a = new System.Collections.Generic.SortedDictionary<int,int[]>();
				for (int i = 0;i < b.Count;i++) {
					int[] m = ExtendArray(null,e,g);
					a.Add(b[i],m);
				}
			} else {
				for (int i = 0;i < b.Count;i++) {
					int r = b[i];
					a.TryGetValue(r,out int[] s);
					int[] m = ExtendArray(s,e,g);
					a[r] = m;
				}
			}
		}
	}

    /// <summary>
    /// Callback state that compares widths from the widths list with a value computed from each
    /// native record, writing 1 to the flag at b when they disagree.
    /// </summary>
    private sealed class GlyphWidthState {

        public int recordSize;
        public System.Collections.Generic.HashSet<char> allowedChars;
        public int charOffset;
        public string allowedText;
        public ImageFormatDecoder owner;
        public AtomList widths;

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Complex algorithm required")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="Complex algorithm required")]
		internal void ScanRecord(nint a, nint b) {
			if (NativeMemory.ymx(b) != 0) return;
			int c = NativeMemory.ymx(a,IntPtr.Size);
			if (c == -1) return;
			int i = NativeMemory.ymx(a,IntPtr.Size+3*recordSize);

			// allowedChars wins when present; otherwise allowedText must be non-empty and contain
			// the character as found by NumberParser.gdd.
			if ((allowedChars != null) ? !allowedChars.Contains((char)(charOffset+i)) : (string.IsNullOrEmpty(allowedText) || (NumberParser.gdd(allowedText, 0,allowedText.Length-1, (char)(charOffset+i)) < 0))) return; 

			double g;
			if (!((owner.ResolveAtom(widths[i],null)) is AtomValue d)) return;
			g = d.RealValue;

			// A negative width forces s to -1, which always sets the flag.
			int s = (g < 0) ? -1 : NativeMemory.ymx(a,IntPtr.Size+1*recordSize);
			// t is c scaled by 1000/s with truncating division, and q is the remainder; an s of
			// 1000 skips the division. An exact result lets the width differ by 1 either way; a
			// positive remainder accepts t to t+1, and a negative one accepts t-1 to t. Example: c
			// 500 and s 2048 give t 244 and q 288, so widths 244 and 245 pass and 246 sets the
			// flag.
			if (s > 0) {
				int t = c;
				int q = 0;
				if (s != 1000) t = System.Math.DivRem(c*1000,s,out q);
				if (g != t) {
					if (q == 0) {
						if ((g > t+1) || (g < t-1)) s = 0;
					} else {
						if (q >= 0) {
							if (g < t || g > t+1) s = 0;
						} else {
							if (g > t || g < t-1) s = 0;
						}
					}
				}
			}
			// A zero or negative s read from the record also sets the flag.
			if (s <= 0) NativeMemory.ynd(b,1);
		}
    }

	/// <summary>
	/// Adapter over a TextAtom: keyed by its amxf, it accepts every value and has no lookup.
	/// </summary>
	private struct NamedTextFilter : IAtomAccessor {

        TextAtom source;

        public NamedTextFilter(TextAtom a) {
            this.source = a;
		}

		public string GetKey() {
            return this.source?.amxf;
        }

		public bool AcceptsAll() { 
            return true; 
        }

		public bool HasLookup() { 
            return false; 
        }

		/// <summary>
		/// Puts the same fixed string on both sides of a; null stays null.
		/// </summary>
		public string Wrap(string a) { 
            return (a == null) ? null : (cod.adwg(1990515295) + a + cod.adwg(1990515295)); 
        }

		public bool Matches(string a, OutputOptions b, ObjectReference c) {
			throw new NotSupportedException();
		}
	}

	private struct ChoiceValidator : IAtomAccessor {

        NameAtom name;
        System.Collections.Generic.IDictionary<string,ChoiceField.ChoiceOption> options;

        public ChoiceValidator(NameAtom a, System.Collections.Generic.IDictionary<string,ChoiceField.ChoiceOption> b) {
            this.name = a;
            this.options = b;
		}

		public string GetKey() {
            return this.name?.Text;
        }

		public bool AcceptsAll() { 
            return true; 
        }

		public bool HasLookup() { 
            return (this.options != null); 
        }

		public string Wrap(string a) { 
            return a; 
        }

		/// <summary>
		/// A value matches when it is a known option whose smd is not older than b and c; unknown
		/// values do not match.
		/// </summary>
		public bool Matches(string a, OutputOptions b, ObjectReference c) {
			return this.options.TryGetValue(a, out ChoiceField.ChoiceOption d) ? !d.smd.IsOlderThan(b, c) : false;
		}
	}

	/// <summary>
	/// Pairs a parse context with a native handle; the handle is null for items that only record
	/// the context.
	/// </summary>
	private struct PageItem {

		public ParseContext target;

		public NativeHandle handle;

		public PageItem(ParseContext a, NativeHandle b) {
			this.target = a;
			this.handle = b;
		}

		[Obfuscation(Feature="blacklist", Exclude=false)]
		internal sealed class ItemFilter {

			public ParseContext target;

			[Obfuscation(Feature="blacklist", Exclude=false)]
			public bool Matches(ImageFormatDecoder.PageItem a) {
				return a.target == this.target;
			}
		}
	}

    /// <summary>
    /// Keeps the arguments for a later call; binding and options live in fields so
    /// CollectSubActions can update them by reference.
    /// </summary>
    private sealed class DeferredAction {
        
        private ImageFormatDecoder owner;
		private ElementBinding binding;
        private ExpressionBuilder context;
        private Options2 options;
        private System.Collections.Generic.List<bjb> actions;

        public DeferredAction(ImageFormatDecoder a, ref ElementBinding b, ExpressionBuilder e, Options2 g, System.Collections.Generic.List<bjb> i) {
            this.owner = a;
			this.binding = b;
			this.context = e;
			this.options = g;
			this.actions = i;
		}

        public void Flush() {
			// Only the low three bits of the result are tested; unless they equal 4, the collected
			// actions are reported as unsupported.
			if ((owner.CollectSubActions(ref binding, context, ref options, ref actions) & (ActionResult)7) != (ActionResult)4) {
                owner.ReportUnsupportedActions(ref binding, context, options, actions);
            }
        }
	}

	/// <summary>
	/// IAtomTable adapter: record creation goes to ConfigTables, canonicalization to the decoder's
	/// ResolveAtom, and name lookups to the resource table.
	/// </summary>
	private sealed class AtomResolver : IAtomTable {

        ImageFormatDecoder owner;
        ResourceTable lookup;

        public AtomResolver(ImageFormatDecoder a, ResourceTable b) {
            this.owner = a;
			this.lookup = b;
		}

        [Obfuscation(Feature="blacklist", Exclude=false)]
		public BoundValue CreateRecord(KnownNames a) {
			return ConfigTables.znh(a);
		}

		[Obfuscation(Feature="blacklist", Exclude=false)]
		public Atom Canonicalize(Atom a) {
			return owner.ResolveAtom(a, null);
		}

		[Obfuscation(Feature="blacklist", Exclude=false)]
		public Atom Intern(string a) {
			// Returns null when there is no table; the extra results of Find are discarded.
			return (lookup == null) ? null : lookup.Find(a, out ParseContext c, out string d, out CacheEntry b);
		}
	}
	
    /// <summary>
    /// Like DeferredAction, but passes the saved atoms, scope and the stored flags OR-ed with the
    /// new result to CheckFieldFlags.
    /// </summary>
    private sealed class DeferredEvaluation {
        
        ImageFormatDecoder owner;
		private ElementBinding state;
		ExpressionBuilder context;
        Atom startAtom;
        Atom endAtom;
        CacheEntry scope;
        Options2 options;
        private ActionResult flags;
        System.Collections.Generic.List<bjb> actions;

        public DeferredEvaluation(ImageFormatDecoder a, ref ElementBinding b, ExpressionBuilder e, Atom g, Atom i, CacheEntry m, Options2 p, ActionResult r, System.Collections.Generic.List<bjb> s) {
            this.owner = a;
			this.state = b;
			this.context = e;
			this.startAtom = g;
			this.endAtom = i;
			this.scope = m;
			this.options = p;
			this.flags = r;
			this.actions = s;
		}

        public void Flush() {
			ActionResult c = owner.CollectSubActions(ref state, context, ref options, ref actions);
			if ((c & (ActionResult)7) != (ActionResult)4) {
				owner.CheckFieldFlags(ref state, options, flags | c, actions, startAtom, endAtom, scope);
			}
		}
	}

	/// <summary>
	/// Adapter with no key, no accept-all and no lookup; Wrap ignores its argument and returns the
	/// atom's text, or null.
	/// </summary>
	private struct AtomNameFilter : IAtomAccessor {

        private Atom atom;

        public AtomNameFilter(Atom a) {
            this.atom = a;
		}

		public string GetKey() { 
            return null; 
        }

		public bool AcceptsAll() { 
            return false; 
        }

		public bool HasLookup() { 
            return false; 
        }

		public string Wrap(string a) { 
            return this.atom?.ToString(); 
        }

		public bool Matches(string a, OutputOptions b, ObjectReference c) {
			throw new NotSupportedException();
		}
	}

    /// <summary>
    /// Callback state that clears isValid when aapj rejects a record's text; nothing here sets it
    /// back to true.
    /// </summary>
    private sealed class NameValidator {

        public bool isValid;
        public int offset;
        public int length;

        internal void CheckName(nint a, nint b) {
            // The text is read from the pointer at offset, with its length from the int at
            // offset+length. A null string sets the flag without touching isValid.
            string s = NativeMemory.yml(NativeMemory.yna(a,this.offset),NativeMemory.ymx(a,this.offset+this.length));
			if (s == null) {
				NativeMemory.ynd(b, 1);
            } else if (!ImageFormatDecoder.aapj(s)) {
                this.isValid = false;
				NativeMemory.ynd(b, 1);
            }
		}
	}

    /// <summary>
    /// Callback state that stores, for each record's key, a number from values together with the id
    /// of the entry that map resolves for that key.
    /// </summary>
    private sealed class EntryRecorder {
        
        public ImageFormatDecoder owner;
        public AtomList values;
        public AtomDictionary map;
        public CacheEntry scope;
        public CacheEntry fallback;
        public int keyOffset;
        public int keyLength;
        public FormScope formScope;

        internal void RecordEntry(nint a, nint b) {
			// A nonzero flag is reset to 0, and the record is not stored.
			if (NativeMemory.ymx(b) != 0) {
                NativeMemory.ynd(b,0);
            } else {
                int i = NativeMemory.ymx(a);
                if (!((owner.ResolveAtom(values[i],null)) is AtomValue d)) return;
                string s = NativeMemory.yml(NativeMemory.yna(a,this.keyOffset),NativeMemory.ymx(a,this.keyOffset+this.keyLength));
                if (s == null) return;
                bool l = false;
                // A null map counts as a failed lookup, and scope is preferred over fallback. A
                // failure sets mgj and writes 1 to the flag; a success overwrites any pair stored
                // earlier under the same key.
                CacheEntry k = (map == null) ? null : owner.ResolveEntry(map[s], scope ?? fallback, out _, ref l);
                if (k == null) {
                    formScope.mgj = true;
                    NativeMemory.ynd(b,1);
                } else {
                    formScope.mgi[s] = new FormScope.ael(d.RealValue,k.emk.amud);
                }
			}
		}
	}
	
	/// <summary>
	/// Bundles delegates bound to one decoder with a list and a lazily created placeholder; a
	/// default value, not built by the constructor, has all of these null.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	protected struct CacheContext {

		public readonly dje_zLMDLAVEGLSMQGG67G8ZPHZ5Y2WNHTM59CSNERXP8LMCR87A_ejd.dje_zFSEDBSPD_ejd readChunk;

		public readonly AttributeMatcher.MatchHandler atomTable;

		public readonly System.Collections.Generic.List<ExpressionBuilder> items;

		private Atom placeholder;

		public CacheContext(ImageFormatDecoder a) {
			readChunk = new dje_zLMDLAVEGLSMQGG67G8ZPHZ5Y2WNHTM59CSNERXP8LMCR87A_ejd.dje_zFSEDBSPD_ejd(a.ReadChunk);
			atomTable = new AttributeMatcher.MatchHandler(a.ResolveAtomOrParent);
			items = new System.Collections.Generic.List<ExpressionBuilder>();
			placeholder = null;
		}

		/// <summary>
		/// Creates the AtomDictionary on the first call and returns the same one afterwards for the
		/// instance it is called on.
		/// </summary>
		public Atom EnsureAtom() {
			if (placeholder == null) {
				placeholder = new AtomDictionary();
			}
			return placeholder;
		}
	}

    /// <summary>
    /// Shared instance whose callback accepts the two native pointers and does nothing.
    /// </summary>
    [Serializable]
    private sealed class NoOpCallbackHolder {

        public static ChildProcCallback SharedHandle;
        public static readonly NoOpCallbackHolder Instance = new NoOpCallbackHolder();

        internal void Noop(nint a, nint b) {}
	}

	/// <summary>
	/// Adapter over a number and a table keyed by double. Matching uses RealValue as an exact key
	/// and succeeds when the constraint's adzb is not older than b and c; Wrap ignores its
	/// argument.
	/// </summary>
	private struct MeasureFilter : IAtomAccessor {

        AtomValue value;
        System.Collections.Generic.IDictionary<double,NumericField.NumericConstraint> widthTable;

        public MeasureFilter(AtomValue a, System.Collections.Generic.IDictionary<double,NumericField.NumericConstraint> b) {
            this.value = a;
            this.widthTable = b;
		}

		public string GetKey() { 
            return null; 
        }

		public bool AcceptsAll() { 
            return false; 
        }

		public bool HasLookup() { 
            return (this.widthTable != null); 
        }

		public string Wrap(string a) { 
            return this.value.ToString(); 
        }

		public bool Matches(string a, OutputOptions b, ObjectReference c) {
			return this.widthTable.TryGetValue(this.value.RealValue, out NumericField.NumericConstraint e) ? !e.adzb.IsOlderThan(b, c) : false;
		}
	}

	/// <summary>
	/// Hands out native handles per parse context, keeping the list that ReleaseUnused reads and
	/// the per-id counters in counts.
	/// </summary>
	private sealed class WriteContext {

		public ImageFormatDecoder.PageItem.ItemFilter matcher;
        public System.Collections.Generic.List<ImageFormatDecoder.PageItem> items;
        public Predicate<ImageFormatDecoder.PageItem> matchPredicate;
        public CountMap<int, int> counts;
        public int unmatchedCount;

		[Obfuscation(Feature="blacklist", Exclude=false)]
		internal NativeHandle Track(bool? a, ParseContext b, NativeHandle e) {
			if (a.HasValue) {
				this.matcher.target = b;
				int i = this.items.FindIndex(this.matchPredicate);
				if (i >= 0) {
					e = this.items[i].handle;
					return e;
				}

				e = b.nxi(a.Value);
				if (e == null) {
					return null;
				}
			}

			if (e != null) {
				// If adding fails, the new handle is disposed unless the last listed item already
				// holds it, and the exception is rethrown.
				try {
					this.items.Add(new ImageFormatDecoder.PageItem(b,e));
				} catch {
					if ((this.items.Count <= 0) || (this.items[this.items.Count-1].handle != e)) e.Dispose();
					throw;
				}
			}
			
			// Ids absent from counts only raise unmatchedCount, and only for non-null handles. For
			// a tracked id, a count of 0 or less is left alone. A count of 1 or 2 drops to 0,
			// adding a null-handle item when there is no handle. Higher counts drop by one, so 5
			// becomes 4.
			int d = b.amud;
			int k = counts.txs(d);
			if (k < 0) {
				if (e != null) { int v = unmatchedCount + 1; unmatchedCount = v; }
				return e;
			}

			ref int j = ref counts.txa(k);
			if (j <= 0) {
				return e;
			}
			if (j <= 2) {
				if (e == null) this.items.Add(new ImageFormatDecoder.PageItem(b,null));
				if (j == 2) j--;
			}
			j--;

			return e;
		}
	}
}

/// <summary>
/// Each range has start uda and end udb. The comparer's __n914ddacca58178b0375f7225 returns 0 for
/// equal values, -1 when the first is directly below the second, and less than -1 when there is a
/// gap, with positive results for the reverse. ElementAt with 1 or -1 steps to the next or previous
/// value.
/// </summary>
[SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
internal sealed class NumberList<T0> : ICollection<T0>, IEnumerable<T0>, IEnumerable where T0 : struct, IConvertible {
	
	private IOrderedComparer<T0> comparer;

	/// <summary>
	/// Used with Array.BinarySearch to locate a range by its start; a negative result is the
	/// complement of the insertion point.
	/// </summary>
	private System.Collections.Generic.IComparer<bfp<T0>> rangeComparer;

	[Obfuscation(Feature="blacklist", Exclude=false)]
	private int count;

	private int rangeCount;

	/// <summary>
	/// Only the first rangeCount slots hold ranges; a slot freed by a merge or removal is reset
	/// with udc.
	/// </summary>
	private bfp<T0>[] ranges;

	public NumberList() : this(NumericComparer<T0>.Instance()) {
	}

	[Obfuscation(Feature="blacklist", Exclude=false)]
	public NumberList(IOrderedComparer<T0> a) {
		this.comparer = a;
		this.rangeComparer = new bfp<T0>.bfq(a);
	}

	public NumberList(int a) : this(NumericComparer<T0>.Instance(), a) {
	}

	/// <summary>
	/// A negative capacity throws; zero leaves the array unallocated until the first insert, which
	/// allocates four slots.
	/// </summary>
	public NumberList(IOrderedComparer<T0> a, int b) {
		if (b < 0) {
			throw new ArgumentOutOfRangeException(cod.adwg(1990646644), (object)b, cod.adwg(1990646655));
		}
		this.comparer = a;
		this.rangeComparer = new bfp<T0>.bfq(a);
		if (b > 0) {
			this.ranges = new bfp<T0>[b];
		}
	}

	[Obfuscation(Feature="blacklist", Exclude=false)]
	public IOrderedComparer<T0> GetValueOps() {
		return this.comparer;
	}

	[Obfuscation(Feature="blacklist", Exclude=false)]
	public int Count {
		get {
			return this.count;
		}
	}

	[Obfuscation(Feature="blacklist", Exclude=false)]
	bool ICollection<T0>.IsReadOnly {
		get {
			return false;
		}
	}

	[Obfuscation(Feature="blacklist", Exclude=false)]
	public int GetRangeCount() {
		return this.rangeCount;
	}

	[Obfuscation(Feature="blacklist", Exclude=false)]
	public int GetCapacity() {
		return (this.ranges == null) ? 0 : this.ranges.Length;
	}

	/// <summary>
	/// Reallocates to exactly a slots, keeping the ranges in use. An a below rangeCount throws, and
	/// with no ranges an a of 0 or less drops the array.
	/// </summary>
	public void SetCapacity(int a) {
		if (this.ranges != null && this.ranges.Length == a) {
			return;
		}
		if (a < this.rangeCount) {
			throw new ArgumentOutOfRangeException(cod.adwg(1990646690), (object)a, cod.adwg(1990646709));
		}
		if (this.rangeCount <= 0) {
			this.ranges = ((a <= 0) ? null : new bfp<T0>[a]);
			return;
		}
		bfp<T0>[] array = new bfp<T0>[a];
		Array.Copy(this.ranges, array, this.rangeCount);
		this.ranges = array;
	}

	[Obfuscation(Feature="blacklist", Exclude=false)]
	public T0 GetRange(int a, out T0 b) {
		if (a >= this.rangeCount) {
			throw new ArgumentOutOfRangeException(cod.adwg(1990646753), (object)a, cod.adwg(1990523623));
		}
		b = this.ranges[a].udb;
		return this.ranges[a].uda;
	}

	/// <summary>
	/// Clears only the slots in use and keeps the array.
	/// </summary>
	public void Clear() {
		if (this.rangeCount <= 0) {
			return;
		}
		Array.Clear(this.ranges, 0, this.rangeCount);
		this.rangeCount = 0;
		this.count = 0;
	}

	/// <summary>
	/// Expands every range into its values, stepping with ElementAt; the target needs room for
	/// count values from b. Ranges [2..4] and [7..7] write 2, 3, 4, 7.
	/// </summary>
	public void CopyTo(T0[] a, int b) {
		if (a == null) {
			throw new ArgumentNullException(cod.adwg(1990646772));
		}
		if (b < 0 || a.Length - b < this.count) {
			throw new ArgumentOutOfRangeException(cod.adwg(1990646783), (object)b, cod.adwg(1990523623));
		}
		for (int i = 0; i < this.rangeCount; i++) {
			bfp<T0> array = this.ranges[i];
			a[b] = array.uda;
			int num = this.comparer.__n914ddacca58178b0375f7225(array.uda, array.udb);
			if (num < 0) {
				while (num < -1) {
					array.uda = this.comparer.ElementAt(array.uda, 1);
					a[++b] = array.uda;
					num = this.comparer.__n914ddacca58178b0375f7225(array.uda, array.udb);
				}
				a[++b] = array.udb;
			}
			b++;
		}
	}

	/// <summary>
	/// Writes each range as a start and end pair, needing 2*rangeCount slots.
	/// </summary>
	public void CopyPairsTo(T0[] a, int b) {
		if (b < 0 || a.Length - b < 2 * this.rangeCount) {
			throw new ArgumentOutOfRangeException(cod.adwg(1990646274), (object)b, cod.adwg(1990523623));
		}
		for (int i = 0; i < this.rangeCount; i++) {
			a[b] = this.ranges[i].uda;
			a[++b] = this.ranges[i].udb;
			b++;
		}
	}

	[Obfuscation(Feature="blacklist", Exclude=false)]
	public void Add(T0 a) {
		if (!this.InsertRange(a)) {
			throw new ArgumentException(cod.adwg(1990646293), cod.adwg(1990646325));
		}
	}

	/// <summary>
	/// Returns false when the value is a range start or lies inside the range before its insertion
	/// point; otherwise it extends, merges or inserts a range. With [1..3] and [7..9], adding 4
	/// gives [1..4], then 6 gives [6..9], then 5 joins them into [1..9]. Adding 5 to the original
	/// pair instead inserts [5..5]. A full array doubles.
	/// </summary>
	public bool InsertRange(T0 a) {
		if (this.rangeCount <= 0) {
			if (this.ranges == null) {
				this.ranges = new bfp<T0>[4];
			}
			this.ranges[0].udd(a, a);
			this.rangeCount = 1;
			this.count = 1;
			return true;
		}
		int num = Array.BinarySearch<bfp<T0>>(this.ranges, 0, this.rangeCount, new bfp<T0>(a, a), this.rangeComparer);
		if (num >= 0) {
			return false;
		}
		// Stays 2, meaning not adjacent, when no range precedes the insertion point.
		int num2 = 2;
		num = ~num;
		if (num > 0) {
			num2 = this.comparer.__n914ddacca58178b0375f7225(a, this.ranges[num - 1].udb);
			if (num2 <= 0) {
				return false;
			}
		}
		// -2 stands for no following range, so the value cannot join a range it would precede.
		if (((num >= this.rangeCount) ? -2 : this.comparer.__n914ddacca58178b0375f7225(a, this.ranges[num].uda)) >= -1) {
			if (num2 > 1) {
				this.ranges[num].uda = a;
			} else {
				this.ranges[num - 1].udb = this.ranges[num].udb;
				Array.Copy(this.ranges, num + 1, this.ranges, num, this.rangeCount - (num + 1));
				this.rangeCount--;
				this.ranges[this.rangeCount].udc();
			}
		}
		else if (num2 <= 1) {
			this.ranges[num - 1].udb = a;
		}
		else {
			if (this.rangeCount < this.ranges.Length) {
				Array.Copy(this.ranges, num, this.ranges, num + 1, this.rangeCount - num);
				this.ranges[num].udd(a, a);
			}
			else {
				bfp<T0>[] array = new bfp<T0>[2 * this.rangeCount];
				Array.Copy(this.ranges, array, num);
				array[num].udd(a, a);
				Array.Copy(this.ranges, num, array, num + 1, this.rangeCount - num);
				this.ranges = array;
			}
			this.rangeCount++;
		}
		this.count++;
		return true;
	}

	/// <summary>
	/// A value equal to a range start either advances that start or removes a one-value range. A
	/// value inside the previous range either pulls its end back by one or splits the range:
	/// removing 4 from [1..9] leaves [1..3] and [5..9]. The split grows a full array by doubling.
	/// </summary>
	public bool Remove(T0 a) {
		if (this.rangeCount <= 0) {
			return false;
		}
		int num = Array.BinarySearch<bfp<T0>>(this.ranges, 0, this.rangeCount, new bfp<T0>(a, a), this.rangeComparer);
		if (num >= 0) {
			int num2 = this.comparer.__n914ddacca58178b0375f7225(a, this.ranges[num].udb);
			if (num2 < 0) {
				this.ranges[num].uda = ((num2 < -1) ? this.comparer.ElementAt(a, 1) : this.ranges[num].udb);
			}
			else {
				Array.Copy(this.ranges, num + 1, this.ranges, num, this.rangeCount - (num + 1));
				this.rangeCount--;
				this.ranges[this.rangeCount].udc();
			}
			this.count--;
			return true;
		}
		num = ~num;
		if (num <= 0) {
			return false;
		}
		int num3 = this.comparer.__n914ddacca58178b0375f7225(a, this.ranges[num - 1].udb);
		if (num3 > 0) {
			return false;
		}
		if (num3 >= 0) {
			this.ranges[num - 1].udb = this.comparer.ElementAt(a, -1);
		}
		else {
			T0 t2 = (num3 < -1) ? this.comparer.ElementAt(a, 1) : this.ranges[num - 1].udb;
			T0 t3 = this.comparer.ElementAt(a, -1);
			if (this.rangeCount < this.ranges.Length) {
				Array.Copy(this.ranges, num, this.ranges, num + 1, this.rangeCount - num);
				this.ranges[num].udd(t2, this.ranges[num - 1].udb);
				this.ranges[num - 1].udb = t3;
			}
			else {
				bfp<T0>[] array = new bfp<T0>[2 * this.rangeCount];
				Array.Copy(this.ranges, array, num - 1);
				array[num - 1].udd(this.ranges[num - 1].uda, t3);
				array[num].udd(t2, this.ranges[num - 1].udb);
				Array.Copy(this.ranges, num, array, num + 1, this.rangeCount - num);
				this.ranges = array;
			}
			this.rangeCount++;
		}
		this.count--;
		return true;
	}

	/// <summary>
	/// True when the value is a range start or lies no higher than the end of the range before its
	/// insertion point.
	/// </summary>
	public bool Contains(T0 a) {
		if (this.rangeCount <= 0) {
			return false;
		}
		int num = Array.BinarySearch<bfp<T0>>(this.ranges, 0, this.rangeCount, new bfp<T0>(a, a), this.rangeComparer);
		if (num >= 0) {
			return true;
		}
		num = ~num;
		return num > 0 && this.comparer.Compare(a, this.ranges[num - 1].udb) <= 0;
	}

	/// <summary>
	/// Yields the values lazily in ascending order, stepping through each range the same way CopyTo
	/// does.
	/// </summary>
	public IEnumerator<T0> GetEnumerator() {
		int num;
		int num2;
		bfp<T0> range;
		for (num = 0; num < this.rangeCount; num++) {
			range = this.ranges[num];
			yield return range.uda;
			num2 = this.comparer.__n914ddacca58178b0375f7225(range.uda, range.udb);
			if (num2 >= 0) {
				continue;
			}
			while (num2 < -1) {
				range.uda = this.comparer.ElementAt(range.uda, 1);
				yield return range.uda;
				num2 = this.comparer.__n914ddacca58178b0375f7225(range.uda, range.udb);
			}
			yield return range.udb;
		}
		yield break;
	}

	[Obfuscation(Feature="blacklist", Exclude=false)]
	IEnumerator IEnumerable.GetEnumerator() {
		return this.GetEnumerator();
	}
}
