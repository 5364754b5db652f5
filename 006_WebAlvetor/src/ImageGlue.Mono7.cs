/*
 * Holds several independent helpers for a document and scripting toolkit. A lazily checked license
 * cache, a call descriptor that wraps native script handles on demand, and a list adapter that
 * converts elements between two types and keeps a parallel cache of converted values. Utilities
 * that flatten and rebuild numbered entry arrays in an atom tree, a form stream object and a
 * settings wrapper around a native encryption handle that can round-trip its state through a
 * delimited string. Two stack operators for an evaluator and a numbered node type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;

/// <summary>
/// Keeps one process-wide license, loaded from the registry on first request or supplied through
/// ApplyLicense or ActivateLicense.
/// </summary>
static class LicenseManager2 {
	private static WebAlvetor.TaskGarden.License license = null;
	private static bool licenseChecked = false;
	private static readonly object licenseLock = new object();
	public static WebAlvetor.TaskGarden.License GetLicense() {
		// The check runs without the lock, so two first callers can both read the registry;
		// ApplyLicense itself is serialized.
		if ((license == null) && (!licenseChecked)) {
			try {
				// A missing, unreadable or invalid stored key throws here and is swallowed,
				// leaving license null.
				ApplyLicense(RegistryHelper.ReadRegistryValue());
			} catch (Exception) {
			}
			// Set even after a failed attempt, so later calls return null without reading the
			// registry again until ApplyLicense succeeds.
			licenseChecked = true;
		}
		return license;
	}
	public static void ApplyLicense(string licenseKey) {
		lock (licenseLock) {
			WebAlvetor.TaskGarden.License lic = LicenseManager.Instance.ParseLicense(licenseKey);
			// A key that does not parse or is not valid throws, and any previously applied license
			// stays in place.
			if ((lic == null) || (!LicenseManager.Instance.IsValid(lic))) {
				throw new WebAlvetor.TaskGarden.InvalidLicenseException();
			}
			license = lic;
		}
	}
	/// <summary>
	/// Applies first and only writes the key to the registry if the license is then available, so a
	/// rejected key is never stored.
	/// </summary>
	internal static void ActivateLicense(string licenseKey) {
		ApplyLicense(licenseKey);
		// After a successful ApplyLicense the field is already set, so GetLicense returns it
		// without consulting the registry.
		if (GetLicense() == null) {
			throw new WebAlvetor.TaskGarden.Core.CoreException(ManifestStrings.ResolveString(-42398096));
		}
		RegistryHelper.WriteRegistryValue(licenseKey);
	}
}

/// <summary>
/// Describes one script function call, either built from native handles by the bridge or from
/// managed values by a caller; native handles are wrapped in JsValue objects only when first read
/// and then cached.
/// </summary>
[CategoryAttribute("Settings")]
sealed class ScriptCallInfo {
	private JavaScriptContext jsContext;
	private IntPtr calleeHandle;
	private IntPtr argsHandle;
	private IntPtr thisHandle;
	private IntPtr constructorHandle;
	private JsValue calleeValue;
	private IList<JsValue> argumentList;
	private JsValue thisValue;
	private JsValue constructorValue;
	private ushort argCount;
	private bool isConstruct;
	/// <summary>
	/// When cons is zero, the this and constructor handles stay zero and isConstruct stays false,
	/// so ThisArgument and ConstructorFunction return null.
	/// </summary>
	internal ScriptCallInfo(JavaScriptContext cx, IntPtr context, IntPtr args, ushort argc, IntPtr cons) {
		jsContext = cx;
		calleeHandle = context;
		argsHandle = args;
		argCount = argc;
		if (cons != IntPtr.Zero) {
			jsContext.Bridge.GetFunctionInfo(cons, out thisHandle, out constructorHandle, out isConstruct);
		}
	}
	/// <summary>
	/// Managed form: the argument list is used as given, and no native handles are set, so no lazy
	/// wrapping happens.
	/// </summary>
	[CategoryAttribute("Settings")]
	[DescriptionAttribute("Creates a new JavaScript call information object.")]
	public ScriptCallInfo(JavaScriptContext cx, JsValue callee, bool construct, IList<JsValue> args) {
		if (cx == null)
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42427927));
		jsContext = cx;
		calleeValue = callee;
		isConstruct = construct;
		argumentList = args;
	}
	[CategoryAttribute("Settings")]
	[DescriptionAttribute("Gets the JavaScript context.")]
	public JavaScriptContext Context {
		get {
			return jsContext;
		}
	}
	[CategoryAttribute("Settings")]
	[DescriptionAttribute("Gets the callee.")]
	public JsValue Callee {
		get {
			// The first read wraps the handle and caches the wrapper; later reads return the same
			// JsValue.
			if ((calleeValue == null) && (calleeHandle != IntPtr.Zero)) {
				calleeValue = new JsValue(jsContext, calleeHandle);
			}
			return calleeValue;
		}
	}
	[CategoryAttribute("Settings")]
	[DescriptionAttribute("Indicates whether the call is a 'new' call.")]
	public bool IsNewCall {
		get {
			return isConstruct;
		}
	}
	[CategoryAttribute("Settings")]
	[DescriptionAttribute("Gets the arguments to the function.")]
	public IList<JsValue> Arguments {
		get {
			if ((argumentList == null) && (argsHandle != IntPtr.Zero)) {
				argumentList = new JsValue.JsValueList(jsContext, argsHandle, argCount);
			}
			return argumentList;
		}
	}
	[CategoryAttribute("Settings")]
	[DescriptionAttribute("Gets the number of arguments.")]
	public int ArgumentCount {
		// Uses the materialized list when present so a replaced list reports its own count;
		// otherwise it returns argc without building the list.
		get {
			if (argumentList != null) {
				return argumentList.Count;
			}
			return argCount;
		}
	}
	[CategoryAttribute("Settings")]
	[DescriptionAttribute("Gets or sets the 'this' argument of the call.")]
	public JsValue ThisArgument {
		get {
			if ((thisValue == null) && (thisHandle != IntPtr.Zero)) {
				thisValue = new JsValue(jsContext, thisHandle);
			}
			return thisValue;
		}
		// Clearing the handle stops the getter from re-wrapping the native value, so a value
		// assigned here, including null, is what later reads return.
		set {
			thisHandle = IntPtr.Zero;
			thisValue = value;
		}
	}
	[CategoryAttribute("Settings")]
	[DescriptionAttribute("Gets or sets the constructor function of the 'new' call.")]
	public JsValue ConstructorFunction {
		get {
			if ((constructorValue == null) && (constructorHandle != IntPtr.Zero)) {
				constructorValue = new JsValue(jsContext, constructorHandle);
			}
			return constructorValue;
		}
		set {
			constructorHandle = IntPtr.Zero;
			constructorValue = value;
		}
	}
}

static class ToolkitHelper {
	public static IHandleReleaser CreateDefault() {
	    return new HandleReleaser();
	}
	public static void ApplyConfiguration(string body) {
		TempFileCleaner.OpenWithDefault(body);
	}
}


/// <summary>
/// Presents an IList of T1 as an IList of T0, converting each element with the converter on first
/// read and storing it in a parallel cache; the cache can be shorter than the inner list, and a
/// null slot means not yet converted.
/// </summary>
sealed class ConvertingList<T0, T1> : IList<T0> where T0 : class where T1 : class {
	private IList<T1> inner;
	private ConvertingList<T0, T1>.IElementConverter converter;
	/// <summary>
	/// Indices match the inner list: cache[i] is the converted form of inner[i] whenever it is
	/// non-null.
	/// </summary>
	private List<T0> cache;
	public ConvertingList(IList<T1> impl, ConvertingList<T0, T1>.IElementConverter cast) {
		inner = impl;
		converter = cast;
	}
	public T0 this[int index] {
		get {
			// An index beyond the cache or a null slot both fall through to converting from the
			// inner list; a null inner value is returned as null without caching.
			T0 nValue = ((cache != null) && (index < cache.Count)) ? cache[index] : null;
			if (nValue == null) {
				T1 iValue = inner[index];
				if (iValue != null) {
					// Example: inner has 5 items, cache is empty, index 3 is read; the cache is
					// created with capacity 5, EnsureCache(3, 4) pads it with three nulls, then
					// the converted value is added at index 3.
					if (cache == null) cache = new List<T0>(inner.Count);
					if (index < cache.Count) cache[index] = nValue = converter.ConvertToElement(iValue);
					else {
						EnsureCache(index, index + 1);
						cache.Add(nValue = converter.ConvertToElement(iValue));
					}
				}
			}
			return nValue;
		}
		set {
			// A null is written straight through and its cache slot cleared, so the next read
			// converts nothing and returns null.
			if (value == null) {
				inner[index] = null;
				if ((cache != null) && (index < cache.Count)) cache[index] = value;
			} else {
				if (cache == null) cache = new List<T0>(inner.Count);
				// Pads the cache so index is a valid slot before both lists are written.
				if (index >= cache.Count) EnsureCache(index + 1, index + 1);
				inner[index] = converter.ConvertToSource(value);
				cache[index] = value;
			}
		}
	}
	public int Count {
		get { return inner.Count; }
	}
	public bool IsReadOnly {
		get { return inner.IsReadOnly; }
	}
	/// <summary>
	/// Pads the cache with nulls up to ensureCountIs and only raises capacity when the need exceeds
	/// it by more than 16, then to 1.5 times the need; example: capacity 4 and need 30 gives 20
	/// &lt; 30, so capacity becomes 45.
	/// </summary>
	void EnsureCache(int ensureCountIs, int ensureCapacityIs) {
		if (cache.Capacity + 16 < ensureCapacityIs) {
			cache.Capacity = ensureCapacityIs * 3 / 2;
		}
		while (ensureCountIs > cache.Count) {
			cache.Add(null);
		}
	}
	public void Add(T0 item) {
		// Null items go only to the inner list, leaving the cache shorter, which reads treat as
		// unconverted.
		if (item == null) {
			inner.Add(null);
			return;
		}
		if (cache == null) cache = new List<T0>(inner.Count);
		// Pads the cache to the inner count so the new item lands at the same index in both lists.
		if (inner.Count > cache.Count) EnsureCache(inner.Count, inner.Count + 1);
		inner.Add(converter.ConvertToSource(item));
		cache.Add(item);
	}
	public void Clear() {
		inner.Clear();
		if (cache != null) cache.Clear();
	}
	/// <summary>
	/// Non-null items are looked up only among cached values, so an inner element that has never
	/// been read or written through this list is not found.
	/// </summary>
	public bool Contains(T0 item) {
		return (item == null) ? inner.Contains(null) : (cache != null) && cache.Contains(item);
	}
	public void CopyTo(T0[] array, int arrayIndex) {
		if (array == null) {
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42226865));
		}
		// Fails before any copy when the target space from arrayIndex is smaller than the inner
		// count.
		if ((arrayIndex < 0) || ((inner != null) && ((array.Length - arrayIndex) < inner.Count))) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42226854), arrayIndex, ManifestStrings.ResolveString(-42046519));
		}
		// Goes through the indexer, so every uncached element is converted and cached as it is
		// copied.
		for (int a = 0; a < inner.Count; a++) {
			array[arrayIndex + a] = this[a];
		}
	}
	public int IndexOf(T0 item) {
		return (item == null) ? inner.IndexOf(null) : ((cache == null) ? (-1) : cache.IndexOf(item));
	}
	public void Insert(int index, T0 item) {
		if (item == null) {
			inner.Insert(index, null);
			// The cache shifts only when the index falls inside it; otherwise it is already
			// shorter and stays aligned.
			if ((cache != null) && (index < cache.Count)) cache.Insert(index, item);
			return;
		}
		if (cache == null) cache = new List<T0>(inner.Count);
		// Pads to index so the insert keeps both lists aligned.
		if (index > cache.Count) EnsureCache(index, index + 1);
		inner.Insert(index, converter.ConvertToSource(item));
		cache.Insert(index, item);
	}
	public bool Remove(T0 item) {
		int idx = IndexOf(item);
		if (idx < 0) return false;
		RemoveAt(idx);
		return true;
	}
	public void RemoveAt(int index) {
		inner.RemoveAt(index);
		// Removes the cache slot only if it exists, keeping later cached entries at their matching
		// indices.
		if ((cache != null) && (index < cache.Count)) cache.RemoveAt(index);
	}
	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
		return GetEnumerator();
	}
	public IEnumerator<T0> GetEnumerator() {
		return new ConvertingList<T0, T1>.ConvertingEnumerator(this);
	}
	/// <summary>
	/// Walks the list by index through its indexer, converting elements lazily; it takes no
	/// snapshot, so changes to the list during iteration are seen directly.
	/// </summary>
	sealed class ConvertingEnumerator : IEnumerator<T0> {
		private ConvertingList<T0, T1> list;
		private int position;
		public ConvertingEnumerator(ConvertingList<T0, T1> impl) {
			list = impl;
			position = -1;
		}
		public T0 Current {
			get { return list[position]; }
		}
		Object IEnumerator.Current {
			get { return Current; }
		}
		public void Dispose() {
		}
		public bool MoveNext() {
			// Once position reaches Count it stops advancing, so repeated calls after the end keep
			// returning false.
			return (position < list.Count) ? (++position < list.Count) : false;
		}
		public void Reset() {
			position = -1;
		}
	}

	internal interface IElementConverter {
		T0 ConvertToElement(T1 item);
		T1 ConvertToSource(T0 item);
	}
}

sealed class AtomUtilities {
	public AtomUtilities() {
	}
	/// <summary>
	/// Resolves the child atom under one key of the page content, then the child under key, and
	/// removes the entry named value from that atom.
	/// </summary>
	public static void SetEntry(PageRef pageRef, string key, string value) {
		WebAlvetor.IG.Atoms.Atom page = pageRef.ResolveAtom(WebAlvetor.IG.Atoms.Atom.GetChild(pageRef.Content, ManifestStrings.ResolveString(-42045604)));
		WebAlvetor.IG.Atoms.Atom.RemoveChild(pageRef.ResolveAtom(WebAlvetor.IG.Atoms.Atom.GetChild(page, key)), value);
	}
	public static Dictionary<int, WebAlvetor.IG.Atoms.Atom> CollectAtoms(IndirectObject file, DictAtom info) {
		Dictionary<int, WebAlvetor.IG.Atoms.Atom> ans = new Dictionary<int, WebAlvetor.IG.Atoms.Atom>();
		CollectAtoms(file, info, ans);
		return ans;
	}
	/// <summary>
	/// Walks the tree depth first: it first descends into every dictionary in the array under one
	/// key, then reads this node's flat pair array, so a node's own entries overwrite equal numbers
	/// from its descendants.
	/// </summary>
	private static void CollectAtoms(IndirectObject file, DictAtom info, Dictionary<int, WebAlvetor.IG.Atoms.Atom> ans) {
		if (info != null) {
			ArrayAtom kids = (ArrayAtom)file.ResolveAtom(WebAlvetor.IG.Atoms.Atom.GetChild(info, ManifestStrings.ResolveString(-42021727)));
			if (kids != null) {
				// Elements that are not DictAtom become null and are skipped by the null check at
				// the top.
				foreach (WebAlvetor.IG.Atoms.Atom kid in kids)
					CollectAtoms(file, kid as DictAtom, ans);
			}

			ArrayAtom preds = (ArrayAtom)file.ResolveAtom(WebAlvetor.IG.Atoms.Atom.GetChild(info, ManifestStrings.ResolveString(-42019992)));
			int max = (preds != null) ? preds.Count : 0;
			// The array alternates number and atom; example: [3, a, 7, b] gives ans[3] = a and
			// ans[7] = b, with later pairs overwriting earlier ones for the same number.
			for (int i = 0; i < max; i += 2) {
				NumberAtom ind = preds[i] as NumberAtom;
				ans[ind.IntValue] = preds[i + 1];
			}
		}
	}
	/// <summary>
	/// Writes a numbered map into a new object registered in the collection, as the same
	/// alternating number and atom array that CollectAtoms reads.
	/// </summary>
	public static IndirectObject BuildObject(Dictionary<int, WebAlvetor.IG.Atoms.Atom> fixups, ObjectCollection from) {
		string kPredictor = ManifestStrings.ResolveString(-42019992);

		IndirectObject to = IndirectObject.Create(ManifestStrings.ResolveString(-42391504));

		from.AddObject(to);

		ArrayAtom preds = WebAlvetor.IG.Atoms.Atom.GetChild(to.Content, kPredictor) as ArrayAtom;
		List<int> keys = new List<int>(fixups.Keys);
		// Sorting gives ascending numbers in the output; example: {7: b, 3: a} becomes [3, a, 7,
		// b].
		keys.Sort();
		foreach (int key in keys) {
			preds.Append(key);
			preds.Append(fixups[key]);
		}
		return to;
	}
	/// <summary>
	/// Parses declarations separated by semicolons; example: "Color: Red; WIDTH:10px; a:b:c" gives
	/// color = Red, width = 10px and a = b:c.
	/// </summary>
	public static Dictionary<string, string> ParseParameters(string cssText) {
		Dictionary<string, string> ans = new Dictionary<string, string>();
		foreach (string part in cssText.Split(new[] { ';' })) {
			int colon = part.IndexOf(':');
			// Requires a colon after at least one character, so parts with no colon or an empty
			// key are skipped; a repeated key keeps its last value.
			if (colon > 0) {
				// Normalize
				string key = part.Substring(0, colon).Trim().ToLowerInvariant();
				string val = part.Substring(colon + 1).Trim();
				ans[key] = val;
			}
		}

		return ans;
	}
	/// <summary>
	/// Returns the content bytes for a page or form object, an empty array for an Annotation2, and
	/// null for any other object.
	/// </summary>
	public static byte[] GetBytes(IndirectObject file) {
		PageRef af = file as PageRef;
		if (af != null) {
			return af.GetContentBytes();
		}
		FormXObject sf = file as FormXObject;
		if (sf != null) {
			return sf.GetBytes(true);
		}
		if (file is Annotation2) {
			return new byte[0];
		}
		return null;
	}
	/// <summary>
	/// Writes new content into a page or form object and returns the stream written, or null for
	/// any other object.
	/// </summary>
	public static StreamObject ApplyBytes(IndirectObject file, byte[] buffer, int offset, int length) {
		PageRef af = file as PageRef;
		if (af != null) {
			return af.WriteData(buffer, offset, length, true);
		}
		FormXObject sf = file as FormXObject;
		if (sf != null) {
			// The form branch passes the whole buffer, so offset and length apply only to the page
			// branch.
			sf.SetData(buffer, true);
			sf.IsWellFormed();
			return sf;
		}
		return null;
	}
}

/// <summary>
/// A stream object whose dictionary holds a bounding box and an optional transformation matrix.
/// </summary>
[CategoryAttribute("Component")]
sealed class FormXObject : StreamObject, IEquatable<FormXObject> {
	internal FormXObject(NativeThingHandle a, ObjectCollection collection) : base(a, collection) {
	}

	/// <summary>
	/// A null collection leaves the new object unregistered.
	/// </summary>
	[CategoryAttribute("Settings")]
	[DescriptionAttribute("StreamObject constructor.")]
	public FormXObject(ObjectCollection collection)
		: base(ManifestStrings.ResolveString(-42373474)) {
		if (collection != null) {
			collection.AddObject(this);
		}
	}

	[CategoryAttribute("Settings")]
	[DescriptionAttribute("Test whether the two FormXObjects are the same.")]
	public bool Equals(FormXObject that) {
		return base.Equals(that);
	}

	[CategoryAttribute("Settings")]
	[DescriptionAttribute("The rect defining the bounding box of the graphic. Content will be clipped to this area.")]
	public XRect2 BoundingBox {
		// A missing bounding box entry yields a rectangle built from an empty string rather than
		// null.
		get {
			ArrayAtom a = ResolveAtom(WebAlvetor.IG.Atoms.Atom.GetChild(Content, ManifestStrings.ResolveString(-42045524))) as ArrayAtom;
			return new XRect2((a != null) ? a.ToString() : String.Empty);
		}
		set {
			WebAlvetor.IG.Atoms.Atom.SetChild(Content, ManifestStrings.ResolveString(-42045524), ArrayAtom.FindArray(value));
		}
	}

	[CategoryAttribute("Settings")]
	[DescriptionAttribute("The transformation matrix used for mapping the Form XObject space into user space. This entry may be null which signifies the identity matrix.")]
	public AffineTransform Matrix {
		get {
			ArrayAtom a = ResolveAtom(WebAlvetor.IG.Atoms.Atom.GetChild(Content, ManifestStrings.ResolveString(-42045357))) as ArrayAtom;
			if (a == null) return null;
			return new AffineTransform(a.ToString());
		}
		set {
			// Null removes the entry, which the getter reports as null for the identity matrix.
			if (value == null) WebAlvetor.IG.Atoms.Atom.RemoveChild(Content, ManifestStrings.ResolveString(-42045357));
			else WebAlvetor.IG.Atoms.Atom.SetChild(Content, ManifestStrings.ResolveString(-42045357), ArrayAtom.FindArray(value));
		}
	}

	[CategoryAttribute("Operation")]
	public IDictionary<string, WebAlvetor.IG.Atoms.Atom> GetDictionary(string name) {
		return GetDictionary(name, false, false, null, null);
	}

	/// <summary>
	/// Collects entries from this object into a new dictionary, starting from its own object id
	/// with the remaining flags off.
	/// </summary>
	[CategoryAttribute("Operation")]
	public IDictionary<string, WebAlvetor.IG.Atoms.Atom> GetDictionary(string name, bool annots, bool output, ISet<int> ensureResourceCapacity, ISet<WebAlvetor.IG.Atoms.Atom> predicted) {
		// Supplies an empty sorted set so CollectEntries always receives one.
		if (ensureResourceCapacity == null) ensureResourceCapacity = new SortedSet<int>();

		IDictionary<string, WebAlvetor.IG.Atoms.Atom> ans = new Dictionary<string, WebAlvetor.IG.Atoms.Atom>();
		CollectEntries(ObjectId, name, false, annots, output, false, ensureResourceCapacity, predicted, ans);
		return ans;
	}

	[CategoryAttribute("Operation")]
	public string GetEntryText(IndirectObject file, string comp, string type) {
		return FindOrCreateKey(this, file, ManifestStrings.ResolveString(-42185838), comp, type);
	}

	/// <summary>
	/// KeepAlive holds this object until the native read has finished, as every native call in
	/// these classes does.
	/// </summary>
	[CategoryAttribute("Settings")]
	public int GetIdentifier() {
		int ans = NativeBridge.GetPropInt32(LookupKeys3.LookupKey053, 0);
		GC.KeepAlive(this);
		return ans;
	}
}

/// <summary>
/// Wraps a native encryption handle and exposes its level, passwords, permissions and crypt
/// methods; every property reads or writes the handle directly.
/// </summary>
[CategoryAttribute("Component")]
sealed class DocumentEncryption : IDisposable {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private EncryptionHandle encryptionHandle;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private object fileObject;

	internal DocumentEncryption(EncryptionHandle encrypt, object file) {
		encryptionHandle = encrypt;
		fileObject = file;
	}

	[CategoryAttribute("Settings")]
	[DescriptionAttribute("XEncryption destructor.")]
	~DocumentEncryption() {
		Dispose(false);
	}

	[CategoryAttribute("Settings")]
	[DescriptionAttribute("Dispose of the XEncryption.")]
	public void Dispose() {
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Once the handle is satisfied, nothing is done to it; otherwise it is committed only when no
	/// file object is attached, then reset to its default.
	/// </summary>
	[CategoryAttribute("Settings")]
	protected void Dispose(bool releaseall) {
		if (!(encryptionHandle.IsSatisfied())) {
			if (fileObject == null) {
				encryptionHandle.Commit();
			}
			encryptionHandle = default(EncryptionHandle);
		}
		// Cleared on every call, so a second Dispose finds no file object.
		fileObject = null;
		GC.KeepAlive(this);
	}

	[CategoryAttribute("Settings")]
	[DescriptionAttribute("The level of encryption to use.")]
	public int EncryptionLevel {
		get { int value = encryptionHandle.GetEncryptionType(); GC.KeepAlive(this); return value; }
		set {
			encryptionHandle.SetEncryptionType(value);
			GC.KeepAlive(this);
		}
	}

	[CategoryAttribute("Settings")]
	[DescriptionAttribute("The crypt method for strings.")]
	public EncryptionMethod StringCryptMethod {
		// A negative value from the handle is reported as None.
		get {
			int type = encryptionHandle.GetCryptMethod(0);
			GC.KeepAlive(this);
			return (type < 0) ? EncryptionMethod.None : (EncryptionMethod)type;
		}
	}

	[CategoryAttribute("Settings")]
	[DescriptionAttribute("The crypt method for streams.")]
	public EncryptionMethod StreamCryptMethod {
		get {
			int type = encryptionHandle.GetCryptMethod(1);
			GC.KeepAlive(this);
			return (type < 0) ? EncryptionMethod.None : (EncryptionMethod)type;
		}
	}

	[CategoryAttribute("Settings")]
	public void SetCryptMethods(EncryptionMethod type) {
		if (type == EncryptionMethod.None) {
			throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42385683));
		}
		encryptionHandle.SetCryptMethods(new[] { (int)type });
		GC.KeepAlive(this);
	}

	[CategoryAttribute("Settings")]
	public void SetCryptMethods(EncryptionMethod strType, EncryptionMethod streamType) {
		if ((strType == EncryptionMethod.None) || (streamType == EncryptionMethod.None)) {
			throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42385683));
		}
		// Two different methods are accepted only if one of them is Identity.
		if ((strType != streamType) && (strType != EncryptionMethod.Identity) && (streamType != EncryptionMethod.Identity)) {
			throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42385723));
		}
		encryptionHandle.SetCryptMethods(new[] { (int)strType, (int)streamType });
		GC.KeepAlive(this);
	}

	[CategoryAttribute("Settings")]
	[DescriptionAttribute("The user password.")]
	public string UserPassword {
		get { string value = encryptionHandle.GetPassword(); GC.KeepAlive(this); return value; }
		set {
			encryptionHandle.SetPassword(value);
			GC.KeepAlive(this);
		}
	}

	[CategoryAttribute("Settings")]
	[DescriptionAttribute("The owner password.")]
	public string OwnerPassword {
		get { string value = encryptionHandle.GetOwnerPassword(); GC.KeepAlive(this); return value; }
		set {
			encryptionHandle.SetOwnerPassword(value);
			GC.KeepAlive(this);
		}
	}

	[CategoryAttribute("Settings")]
	[DescriptionAttribute("Whether to encrypt the document metadata.")]
	public bool EncryptMetadata {
		get { bool value = encryptionHandle.GetEncryptMetadata(); GC.KeepAlive(this); return value; }
		set {
			encryptionHandle.SetEncryptMetadata(value);
			GC.KeepAlive(this);
		}
	}

	[CategoryAttribute("Settings")]
	[DescriptionAttribute("Whether a user can print the document.")]
	public bool AllowPrinting {
		get { bool value = encryptionHandle.CanPrint(); GC.KeepAlive(this); return value; }
		set {
			encryptionHandle.SetCanPrint(value);
			GC.KeepAlive(this);
		}
	}

	[CategoryAttribute("Settings")]
	[DescriptionAttribute("Whether a user can modify the document.")]
	public bool AllowModifying {
		get { bool value = encryptionHandle.CanChange(); GC.KeepAlive(this); return value; }
		set {
			encryptionHandle.SetCanChange(value);
			GC.KeepAlive(this);
		}
	}

	[CategoryAttribute("Settings")]
	[DescriptionAttribute("Whether a user can copy from the document.")]
	public bool AllowCopying {
		get { bool value = encryptionHandle.CanCopy(); GC.KeepAlive(this); return value; }
		set {
			encryptionHandle.SetCanCopy(value);
			GC.KeepAlive(this);
		}
	}

	[CategoryAttribute("Settings")]
	[DescriptionAttribute("Whether a user can edit the document.")]
	public bool AllowEditing {
		get { bool value = encryptionHandle.CanEdit(); GC.KeepAlive(this); return value; }
		set {
			encryptionHandle.SetCanEdit(value);
			GC.KeepAlive(this);
		}
	}

	[CategoryAttribute("Settings")]
	[DescriptionAttribute("Whether a user can fill forms in the document.")]
	public bool AllowFormFilling {
		get { bool value = encryptionHandle.CanFillForms(); GC.KeepAlive(this); return value; }
		set {
			encryptionHandle.SetCanFillForms(value);
			GC.KeepAlive(this);
		}
	}

	[CategoryAttribute("Settings")]
	[DescriptionAttribute("Whether a user can extract detail from the document.")]
	public bool AllowExtraction {
		get { bool value = encryptionHandle.CanExtract(); GC.KeepAlive(this); return value; }
		set {
			encryptionHandle.SetCanExtract(value);
			GC.KeepAlive(this);
		}
	}

	[CategoryAttribute("Settings")]
	[DescriptionAttribute("Whether a user can assemble the document.")]
	public bool AllowAssembly {
		get { bool value = encryptionHandle.CanAssemble(); GC.KeepAlive(this); return value; }
		set {
			encryptionHandle.SetCanAssemble(value);
			GC.KeepAlive(this);
		}
	}

	[CategoryAttribute("Settings")]
	[DescriptionAttribute("Whether a user can print a high resolution copy of the document.")]
	public bool AllowHighResPrinting {
		get { bool value = encryptionHandle.CanPrintHi(); GC.KeepAlive(this); return value; }
		set {
			encryptionHandle.SetCanPrintHi(value);
			GC.KeepAlive(this);
		}
	}

	[CategoryAttribute("Settings")]
	[DescriptionAttribute("A string representation of the encryption state.")]
	public override string ToString() {
		return StateString;
	}

	/// <summary>
	/// Serializes all fourteen settings in a fixed order, each followed by a semicolon, so
	/// splitting yields fifteen parts with an empty last one that the setter ignores.
	/// </summary>
	[CategoryAttribute("Settings")]
	[DescriptionAttribute("A string representation of the encryption state.")]
	public string StateString {
		get {
			System.Text.StringBuilder text = new System.Text.StringBuilder();
			text.Append(EncryptionLevel.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
			// Semicolons inside a password are replaced by a private-use character so the split
			// stays unambiguous; a null password is written as empty text.
			text.Append((UserPassword != null) ? UserPassword.Replace(';', '\ue025') : string.Empty).Append(';');
			text.Append((OwnerPassword != null) ? OwnerPassword.Replace(';', '\ue025') : string.Empty).Append(';');
			text.Append(EncryptMetadata.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
			text.Append(AllowPrinting.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
			text.Append(AllowModifying.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
			text.Append(AllowCopying.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
			text.Append(AllowEditing.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
			text.Append(AllowFormFilling.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
			text.Append(AllowExtraction.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
			text.Append(AllowAssembly.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
			text.Append(AllowHighResPrinting.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
			text.Append(StringCryptMethod.ToString()).Append(';');
			text.Append(StreamCryptMethod.ToString()).Append(';');
			return text.ToString();
		}
		// Reads parts in the getter's order and applies each setting at once, so a failure part
		// way leaves the earlier settings already changed.
		set {
			int index = 0;
			string[] text = value.Split(new[] { ';' });
			EncryptionLevel = int.Parse(text[index++], System.Globalization.CultureInfo.InvariantCulture);
			// Reverses the substitution; a password that was null comes back as an empty string.
			UserPassword = text[index++].Replace('\ue025', ';');
			OwnerPassword = text[index++].Replace('\ue025', ';');
			EncryptMetadata = bool.Parse(text[index++]);
			AllowPrinting = bool.Parse(text[index++]);
			AllowModifying = bool.Parse(text[index++]);
			AllowCopying = bool.Parse(text[index++]);
			AllowEditing = bool.Parse(text[index++]);
			AllowFormFilling = bool.Parse(text[index++]);
			AllowExtraction = bool.Parse(text[index++]);
			AllowAssembly = bool.Parse(text[index++]);
			AllowHighResPrinting = bool.Parse(text[index++]);
			EncryptionMethod strType = (EncryptionMethod)Enum.Parse(typeof(EncryptionMethod), text[index++]);
			EncryptionMethod streamType = (EncryptionMethod)Enum.Parse(typeof(EncryptionMethod), text[index++]);
			// Applied last; if either method reads as None, SetCryptMethods throws after all the
			// other settings were written.
			SetCryptMethods(strType, streamType);
		}
	}
}


/// <summary>
/// Pops one value, resolves it to a sequence node and calls CanBind on it, pushing nothing.
/// </summary>
sealed class RemoveSpriteOperator : Operation {
	public RemoveSpriteOperator() {
	}
	public override string ToString() {
		return ManifestStrings.ResolveString(-42058815);
	}
	[SpecialName]
	public override OperatorKind Kind() {
		return OperatorKind.RemoveSprite;
	}
	/// <summary>
	/// A non-null return is an error from popping or resolving and is passed back unchanged.
	/// </summary>
	public override Expression2 Accept(Evaluator2 cx) {
		Expression2 value;
		Expression2 error = cx.PopValue(out value);
		if (error != null) return error;
		SequenceNode animator;
		error = cx.ResolveObject(value, out animator);
		if (error != null) return error;
		// A value that resolves to no node is ignored and counts as success.
		if (animator == null) return null;
		animator.CanBind(cx);
		return null;
	}
}

sealed class DecrementOperator : Operation {
	public DecrementOperator() {
	}
	public override string ToString() {
		return ManifestStrings.ResolveString(-42057615);
	}
	[SpecialName]
	public override OperatorKind Kind() {
		return OperatorKind.Decrement;
	}
	/// <summary>
	/// Pops a number and pushes it minus one; example: 5 gives 4.
	/// </summary>
	public override Expression2 Accept(Evaluator2 cx) {
		double oper;
		Expression2 err = cx.PopDouble(out oper);
		// An error from the pop is passed through NullToUndefined instead of pushing a result.
		return (err != null) ? cx.NullToUndefined(err) : cx.PushNumber(oper - 1);
	}
}

/// <summary>
/// A numbered node that carries one operator token; the public constructor marks the node as not
/// shared, while Create marks it as shared.
/// </summary>
class TypedOperand : NumberedNode {
	public readonly OperatorToken operand;

	public TypedOperand(int id, DescriptorFlags bbox, OperatorToken mtx) : this(false, id, bbox, mtx) { }
	private TypedOperand(bool shared, int id, DescriptorFlags bbox, OperatorToken mtx) : base(shared, id, bbox) {
		operand = mtx;
	}
	public static TypedOperand Create(int id, DescriptorFlags bbox, OperatorToken mtx) {
		return new TypedOperand(true, id, bbox, mtx);
	}

	/// <summary>
	/// Returns the default value of BuildKind; subclasses can override it.
	/// </summary>
	public virtual BuildKind GetDefaultKind() {
		return default(BuildKind);
	}

	/// <summary>
	/// Builds a LayoutOffset whose first argument is int.MaxValue.
	/// </summary>
	public static LayoutOffset CreateUnlimited() {
		return new LayoutOffset(int.MaxValue, false, -4);
	}
}
