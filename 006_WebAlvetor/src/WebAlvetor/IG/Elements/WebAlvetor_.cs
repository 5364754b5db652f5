/*
 * Wraps one node of a document's object graph (an Atom) together with the IndirectObject that owns
 * it, and gives typed, null-tolerant access to dictionary and array contents. Initialize is the
 * one place that sets document, reference and atom, and the constructors, Create, CloneElement and
 * AttachDocument all reach it. Getters read a key or index, resolve references through the
 * document, report shape mismatches and referenced resources to an optional ContentVisitor, and
 * return null when a value is missing or of another type. Setters write new atoms, or remove the
 * key when given null. Array wrappers can carry a DeferredAssignment that the matching setter
 * later passes to DeferredAssignment.Apply.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.IG.Elements {
	[System.Diagnostics.DebuggerDisplayAttribute("{DebugValue,nq}")]
internal partial class Element : System.ICloneable, System.IEquatable<Element>, System.IComparable<Element> {
/// <summary>
/// Document used to resolve references; only Initialize sets it.
/// </summary>
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
private IndirectObject document;
/// <summary>
/// Non-null only when Initialize received a ReferenceAtom2; atom then holds the resolved target.
/// </summary>
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
private ReferenceAtom2 reference;
/// <summary>
/// Resolved node that the typed getters cast; Initialize can leave it null on failure.
/// </summary>
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
private WebAlvetor.IG.Atoms.Atom atom;
/// <summary>
/// Read by AttachDocument: true makes a new indirect object, false makes a new direct dictionary.
/// </summary>
private bool ownsAtom;
/// <summary>
/// When true, GetKeyKind treats every key as known.
/// </summary>
private bool isFixed;
/// <summary>
/// Keys that GetKeyKind reports as known when the element is not fixed; null means no such set.
/// </summary>
private System.Collections.Generic.HashSet<string> allowedKeys;
/// <summary>
/// A null parent marks a top-level element: Accept lists its keys, and its reference goes to
/// ProcessResource.
/// </summary>
private Element parent;
/// <summary>
/// Optional; when set, getters send type mismatches and referenced resources to it.
/// </summary>
private ContentVisitor visitor;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
protected UriAction uriAction;
/// <summary>
/// Needed for the new() constraint and Activator.CreateInstance; typed getters throw through
/// EnsureValid until Initialize runs.
/// </summary>
public Element() {
}
/// <summary>
/// Throws when the source does not resolve; a null source or owner already raises
/// NullReferenceException inside Initialize.
/// </summary>
public Element(WebAlvetor.IG.Atoms.Atom source, IndirectObject owner) {
if (!Initialize(source, owner)) {
throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
}
}
/// <summary>
/// Wraps the owner itself, by reference when it has a positive object id.
/// </summary>
public Element(IndirectObject owner) {
if (!Initialize(owner)) {
throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
}
}
/// <summary>
/// Does not copy other's content: it only takes other's document and, through AttachDocument,
/// builds a new empty container there. CreateMode.Default leaves ownsAtom at false, as Direct does.
/// </summary>
public Element(Element other, CreateMode mode = CreateMode.Default) {
if (mode == CreateMode.Indirect) {
SetOwnsAtom(true);
}
if (mode == CreateMode.Direct) {
SetOwnsAtom(false);
}
AttachDocument(other.GetDocument());
}
protected bool GetOwnsAtom() {
return ownsAtom;
}
protected void SetOwnsAtom(bool value) {
ownsAtom = value;
}
internal bool IsFixed() {
return isFixed;
}
internal void SetFixed(bool value) {
isFixed = value;
}
internal System.Collections.Generic.HashSet<string> GetAllowedKeys() {
return allowedKeys;
}
internal void SetAllowedKeys(System.Collections.Generic.HashSet<string> value) {
allowedKeys = value;
}
internal Element GetParent() {
return parent;
}
internal void SetParent(Element value) {
parent = value;
}
internal ContentVisitor GetVisitor() {
return visitor;
}
internal void SetVisitor(ContentVisitor value) {
visitor = value;
}
/// <summary>
/// Without a factory, builds T and initializes it, returning null when the source does not resolve.
/// With a factory, the factory picks the type, and a result that is not a T, null included, gives
/// null. State is only passed to the factory.
/// </summary>
internal static T Create<T>(Element.ElementFactory factory, WebAlvetor.IG.Atoms.Atom source, IndirectObject owner, object state) where T : Element, new() {
T element;
element = default(T);
if (factory == null) {
element = System.Activator.CreateInstance<T>();
if (!element.Initialize(source, owner)) {
return default(T);
}
return element;
}
Element created = factory.Invoke(source, owner, state);
if (!(created is T)) {
return default(T);
}
return (T)(object)created;
}
/// <summary>
/// In owning mode, a new indirect object is added to the owner's ObjectSoup and wrapped. Otherwise
/// a new empty DictAtom is wrapped directly. Either way, the new node is stored in no parent; the
/// caller must store GetAtomOrReference somewhere.
/// </summary>
protected virtual void AttachDocument(IndirectObject owner) {
if (GetOwnsAtom()) {
IndirectObject created = IndirectObject.Create(ManifestStrings.ResolveString(-42011564));
owner.ObjectSoup.AddObject(created);
Initialize(created);
return;
}
Initialize(new DictAtom(), owner);
}
public virtual bool Initialize(IndirectObject owner) {
// A positive ObjectId means the owner can be referenced. Otherwise its content is wrapped directly
// and reference stays null.
return Initialize(owner.ObjectId > 0 ? new ReferenceAtom2(owner) : owner.Content, owner);
}
/// <summary>
/// Fields are overwritten before the result is known, so a false return still leaves the element
/// pointing at the new owner. A reference whose ObjectNumber equals the owner's ObjectId takes the
/// owner's Content with no lookup; any other reference goes through ResolveAtom.
/// </summary>
public virtual bool Initialize(WebAlvetor.IG.Atoms.Atom source, IndirectObject owner) {
if (owner == null) {
throw new System.NullReferenceException(ManifestStrings.ResolveString(-42011485));
}
if (source == null) {
throw new System.NullReferenceException(ManifestStrings.ResolveString(-42011514));
}
document = owner;
reference = (object)source as ReferenceAtom2;
atom = reference == null ? source : reference.ObjectNumber == document.ObjectId ? document.Content : document.ResolveAtom(reference);
return atom != null;
}
public IndirectObject GetDocument() {
return document;
}
public ReferenceAtom2 GetReference() {
return reference;
}
public WebAlvetor.IG.Atoms.Atom GetAtom() {
return atom;
}
/// <summary>
/// The form to store in a parent container, so an indirect element stays shared instead of being
/// inlined.
/// </summary>
public WebAlvetor.IG.Atoms.Atom GetAtomOrReference() {
if (reference == null) {
return atom;
}
return reference;
}
/// <summary>
/// Null for direct elements; for references, the indirect object that holds the target.
/// </summary>
public IndirectObject GetOwningDocument() {
if (reference != null) {
if (reference.ObjectNumber != document.ObjectId) {
return document.ResolveObject(reference);
}
return document;
}
return null;
}
/// <summary>
/// Each typed getter returns null when the atom is another kind. EnsureValid throws only for an
/// element never initialized, where all three fields are null.
/// </summary>
public DictAtom GetDictionary() {
EnsureValid();
return (object)atom as DictAtom;
}
public ArrayAtom GetArray() {
EnsureValid();
return (object)atom as ArrayAtom;
}
public NameAtom GetString() {
EnsureValid();
return (object)atom as NameAtom;
}
public NumberAtom GetNumber() {
EnsureValid();
return (object)atom as NumberAtom;
}
public StringAtom GetName() {
EnsureValid();
return (object)atom as StringAtom;
}
public BooleanAtom GetBoolean() {
EnsureValid();
return (object)atom as BooleanAtom;
}
private void EnsureValid() {
if (atom == null && reference == null && document == null) {
throw new System.ArgumentException(ManifestStrings.ResolveString(-42011419));
}
}
/// <summary>
/// Removes the namespace, so "WebAlvetor.IG.Elements.Element" becomes "Element", then places the
/// name between two resolved strings.
/// </summary>
private protected string GetTypeLabel() {
string typeName = GetType().ToString();
int dot = typeName.LastIndexOf('.');
if (dot >= 0) {
typeName = typeName.Substring(dot + 1);
}
return ManifestStrings.ResolveString(-42070700) + typeName + ManifestStrings.ResolveString(-42011302);
}
/// <summary>
/// A referenced source gives a duplicate of the reference, so the clone points at the same target.
/// A direct source with indirect set gives a duplicate of its content in a new indirect object,
/// added to the source's document and wrapped by reference. Otherwise the clone is a detached
/// duplicate. A null or uninitialized source gives null.
/// </summary>
protected static T CloneElement<T>(T source, bool indirect) where T : Element, new() {
WebAlvetor.IG.Atoms.Atom copy = null;
if (source != null && source.GetReference() != null) {
copy = source.GetReference().Duplicate();
}
else if (source != null && source.GetAtom() != null) {
if (indirect) {
IndirectObject created = new IndirectObject();
created.Content = source.GetAtom().Duplicate();
source.GetDocument().ObjectSoup.AddObject(created);
copy = new ReferenceAtom2(created);
}
else {
copy = source.GetAtom().Duplicate();
}
}
if (copy == null) {
return default(T);
}
T result = System.Activator.CreateInstance<T>();
result.Initialize(copy, source.GetDocument());
return result;
}
public override bool Equals(object other) {
return Equals(other as Element);
}
/// <summary>
/// Compares only the resolved atoms through Atom.AreEqual; document and reference play no part.
/// </summary>
public bool Equals(Element other) {
return other != null && WebAlvetor.IG.Atoms.Atom.AreEqual(GetAtom(), other.GetAtom());
}
/// <summary>
/// Orders by atom address, for example 0x10 against 0x20 gives -1. A null other, or a null atom,
/// counts as address zero.
/// </summary>
public int CompareTo(Element other) {
nint mine = GetAtomAddress(GetAtom());
nint theirs = other != null ? GetAtomAddress(other.GetAtom()) : System.IntPtr.Zero;
if (mine != theirs) {
if (mine.ToInt64() <= theirs.ToInt64()) {
return -1;
}
return 1;
}
return 0;
}
/// <summary>
/// The hash must agree with Equals, which compares the nodes the atoms unwrap to, so the unwrapped
/// node is hashed rather than the atom address.
/// </summary>
public override int GetHashCode() {
WebAlvetor.IG.Atoms.Atom atom = GetAtom();
return GetAtomAddress(atom) == System.IntPtr.Zero ? 0 : atom.Descriptor.GetUnwrappedHandle().GetHashCode();
}
/// <summary>
/// Maps null to IntPtr.Zero, which CompareTo and GetHashCode read as "no atom".
/// </summary>
internal static nint GetAtomAddress(WebAlvetor.IG.Atoms.Atom value) {
if (value != null) {
return value.GetAddress();
}
return System.IntPtr.Zero;
}
/// <summary>
/// If the element is not a dictionary, the mismatch is reported with the actual type, or a fixed
/// label when atom is null, and null is returned. Otherwise the stored value is resolved, the
/// visitor receives the stored reference (null for a direct value), and only a NameAtom yields
/// text. A missing key returns null without any report.
/// </summary>
internal string GetStringValue(string key) {
if (GetDictionary() == null) {
if (GetVisitor() != null) {
GetVisitor().ReportTypeMismatch(typeof(DictAtom).Name, GetAtom() != null ? GetAtom().GetType().Name : ManifestStrings.ResolveString(-42045152), GetAtom());
}
return null;
}
WebAlvetor.IG.Atoms.Atom stored = GetDictionary()[key];
WebAlvetor.IG.Atoms.Atom resolved = document.ResolveAtom(stored);
if (GetVisitor() != null) {
GetVisitor().ProcessResource((object)stored as ReferenceAtom2);
}
if (resolved == null) {
return null;
}
if (resolved is NameAtom) {
return ((NameAtom)(object)resolved).Text;
}
if (GetVisitor() != null) {
GetVisitor().ReportTypeMismatch(typeof(NameAtom).Name, resolved.GetType().Name, resolved);
}
return null;
}
/// <summary>
/// A null array or an index out of range returns null with no report. For example, count 3 and
/// index 3 give null. Unlike the keyed form, ProcessResource is not called.
/// </summary>
internal string GetStringValueAt(ArrayAtom array, int index) {
int count = array != null ? array.Count : 0;
if (index < 0 || index >= count) {
return null;
}
WebAlvetor.IG.Atoms.Atom resolved = document.ResolveAtom(array[index]);
if (resolved == null) {
return null;
}
if (resolved is NameAtom) {
return ((NameAtom)(object)resolved).Text;
}
if (GetVisitor() != null) {
GetVisitor().ReportTypeMismatch(typeof(NameAtom).Name, resolved.GetType().Name, resolved);
}
return null;
}
/// <summary>
/// Null removes the key. The caller must make sure the element wraps a dictionary, because
/// GetDictionary's result is used without a check.
/// </summary>
internal void SetStringValue(string key, string value) {
if (value == null) {
GetDictionary().RemoveKey(key);
return;
}
GetDictionary()[key] = new NameAtom(value);
}
/// <summary>
/// Null stores a null slot instead of removing it, so the count stays the same. The index is not
/// range-checked here.
/// </summary>
internal void SetStringValueAt(ArrayAtom array, int index, string value) {
if (value == null) {
array[index] = null;
return;
}
array[index] = new NameAtom(value);
}
/// <summary>
/// Same flow as GetStringValue, returning IntValue from a NumberAtom.
/// </summary>
internal System.Nullable<int> GetIntValue(string key) {
if (GetDictionary() == null) {
if (GetVisitor() != null) {
GetVisitor().ReportTypeMismatch(typeof(DictAtom).Name, GetAtom() != null ? GetAtom().GetType().Name : ManifestStrings.ResolveString(-42045152), GetAtom());
}
return default(System.Nullable<int>);
}
WebAlvetor.IG.Atoms.Atom stored = GetDictionary()[key];
WebAlvetor.IG.Atoms.Atom resolved = document.ResolveAtom(stored);
if (GetVisitor() != null) {
GetVisitor().ProcessResource((object)stored as ReferenceAtom2);
}
if (resolved == null) {
return default(System.Nullable<int>);
}
if (resolved is NumberAtom) {
return new System.Nullable<int>(((NumberAtom)(object)resolved).IntValue);
}
if (GetVisitor() != null) {
GetVisitor().ReportTypeMismatch(typeof(NumberAtom).Name, resolved.GetType().Name, resolved);
}
return default(System.Nullable<int>);
}
internal System.Nullable<int> GetIntValueAt(ArrayAtom array, int index) {
int count = array != null ? array.Count : 0;
if (index < 0 || index >= count) {
return default(System.Nullable<int>);
}
WebAlvetor.IG.Atoms.Atom resolved = document.ResolveAtom(array[index]);
if (resolved == null) {
return default(System.Nullable<int>);
}
if (resolved is NumberAtom) {
return new System.Nullable<int>(((NumberAtom)(object)resolved).IntValue);
}
if (GetVisitor() != null) {
GetVisitor().ReportTypeMismatch(typeof(NumberAtom).Name, resolved.GetType().Name, resolved);
}
return default(System.Nullable<int>);
}
internal void SetIntValue(string key, System.Nullable<int> value) {
if (!value.HasValue) {
GetDictionary().RemoveKey(key);
return;
}
GetDictionary()[key] = new NumberAtom(value.Value);
}
internal void SetIntValueAt(ArrayAtom array, int index, System.Nullable<int> value) {
if (!value.HasValue) {
array[index] = null;
return;
}
array[index] = new NumberAtom(value.Value);
}
/// <summary>
/// Same flow as GetIntValue, but reads RealValue, so a stored integer is also returned.
/// </summary>
internal System.Nullable<double> GetDoubleValue(string key) {
if (GetDictionary() == null) {
if (GetVisitor() != null) {
GetVisitor().ReportTypeMismatch(typeof(DictAtom).Name, GetAtom() != null ? GetAtom().GetType().Name : ManifestStrings.ResolveString(-42045152), GetAtom());
}
return default(System.Nullable<double>);
}
WebAlvetor.IG.Atoms.Atom stored = GetDictionary()[key];
WebAlvetor.IG.Atoms.Atom resolved = document.ResolveAtom(stored);
if (GetVisitor() != null) {
GetVisitor().ProcessResource((object)stored as ReferenceAtom2);
}
if (resolved == null) {
return default(System.Nullable<double>);
}
if (resolved is NumberAtom) {
return new System.Nullable<double>(((NumberAtom)(object)resolved).RealValue);
}
if (GetVisitor() != null) {
GetVisitor().ReportTypeMismatch(typeof(NumberAtom).Name, resolved.GetType().Name, resolved);
}
return default(System.Nullable<double>);
}
internal System.Nullable<double> GetDoubleValueAt(ArrayAtom array, int index) {
int count = array != null ? array.Count : 0;
if (index < 0 || index >= count) {
return default(System.Nullable<double>);
}
WebAlvetor.IG.Atoms.Atom resolved = document.ResolveAtom(array[index]);
if (resolved == null) {
return default(System.Nullable<double>);
}
if (resolved is NumberAtom) {
return new System.Nullable<double>(((NumberAtom)(object)resolved).RealValue);
}
if (GetVisitor() != null) {
GetVisitor().ReportTypeMismatch(typeof(NumberAtom).Name, resolved.GetType().Name, resolved);
}
return default(System.Nullable<double>);
}
internal void SetDoubleValue(string key, System.Nullable<double> value) {
if (!value.HasValue) {
GetDictionary().RemoveKey(key);
return;
}
GetDictionary()[key] = new NumberAtom(value.Value);
}
internal void SetDoubleValueAt(ArrayAtom array, int index, System.Nullable<double> value) {
if (!value.HasValue) {
array[index] = null;
return;
}
array[index] = new NumberAtom(value.Value);
}
/// <summary>
/// Reads StringAtom values, while GetStringValue reads NameAtom values.
/// </summary>
internal string GetNameValue(string key) {
if (GetDictionary() == null) {
if (GetVisitor() != null) {
GetVisitor().ReportTypeMismatch(typeof(DictAtom).Name, GetAtom() != null ? GetAtom().GetType().Name : ManifestStrings.ResolveString(-42045152), GetAtom());
}
return null;
}
WebAlvetor.IG.Atoms.Atom stored = GetDictionary()[key];
WebAlvetor.IG.Atoms.Atom resolved = document.ResolveAtom(stored);
if (GetVisitor() != null) {
GetVisitor().ProcessResource((object)stored as ReferenceAtom2);
}
if (resolved == null) {
return null;
}
if (resolved is StringAtom) {
return ((StringAtom)(object)resolved).Text;
}
if (GetVisitor() != null) {
GetVisitor().ReportTypeMismatch(typeof(StringAtom).Name, resolved.GetType().Name, resolved);
}
return null;
}
/// <summary>
/// Writes a StringAtom, the type GetNameValue reads back.
/// </summary>
internal void SetNameValue(string key, string value) {
if (value == null) {
GetDictionary().RemoveKey(key);
return;
}
GetDictionary()[key] = new StringAtom(value);
}
/// <summary>
/// Same flow as GetStringValue, accepting only a BooleanAtom.
/// </summary>
internal System.Nullable<bool> GetBoolValue(string key) {
if (GetDictionary() == null) {
if (GetVisitor() != null) {
GetVisitor().ReportTypeMismatch(typeof(DictAtom).Name, GetAtom() != null ? GetAtom().GetType().Name : ManifestStrings.ResolveString(-42045152), GetAtom());
}
return default(System.Nullable<bool>);
}
WebAlvetor.IG.Atoms.Atom stored = GetDictionary()[key];
WebAlvetor.IG.Atoms.Atom resolved = document.ResolveAtom(stored);
if (GetVisitor() != null) {
GetVisitor().ProcessResource((object)stored as ReferenceAtom2);
}
if (resolved == null) {
return default(System.Nullable<bool>);
}
if (resolved is BooleanAtom) {
return new System.Nullable<bool>(((BooleanAtom)(object)resolved).Value);
}
if (GetVisitor() != null) {
GetVisitor().ReportTypeMismatch(typeof(BooleanAtom).Name, resolved.GetType().Name, resolved);
}
return default(System.Nullable<bool>);
}
internal void SetBoolValue(string key, System.Nullable<bool> value) {
if (!value.HasValue) {
GetDictionary().RemoveKey(key);
return;
}
GetDictionary()[key] = new BooleanAtom(value.Value);
}
/// <summary>
/// Stores the reference when value has one, so the target stays shared. With requireReference, a
/// direct value is rejected. On a non-dictionary element it writes nothing and returns null.
/// </summary>
internal T SetElement<T>(string key, bool requireReference, Element.ElementFactory factory, T value) where T : Element, new() {
if (GetDictionary() == null) {
return default(T);
}
if (requireReference && value != null && value.GetReference() == null) {
throw new System.ArgumentException(ManifestStrings.ResolveString(-42011310));
}
if (value != null) {
GetDictionary()[key] = value.GetAtomOrReference();
}
else {
GetDictionary().RemoveKey(key);
}
return value;
}
/// <summary>
/// A null value removes the item at index, while SetStringValueAt stores a null slot.
/// </summary>
internal T SetElementAt<T>(int index, bool requireReference, Element.ElementFactory factory, T value) where T : Element, new() {
if (GetArray() == null) {
return default(T);
}
if (requireReference && value != null && value.GetReference() == null) {
throw new System.ArgumentException(ManifestStrings.ResolveString(-42011310));
}
if (value != null) {
GetArray()[index] = value.GetAtomOrReference();
}
else {
GetArray().RemoveAt(index);
}
return value;
}
/// <summary>
/// A missing or unresolvable key gives null. An array value is wrapped as it is, and the visitor is
/// told of its reference. A single non-array value with wrapSingle is placed in a new one-item
/// array that is not yet written to the dictionary. For example, a key holding one dictionary gives
/// a one-item ArrayElement while the dictionary still holds that dictionary alone.
/// </summary>
internal ArrayElement<T> GetArrayElement<T>(string key, bool ordered, bool wrapSingle, bool allowsNulls, Element.ElementFactory factory) where T : Element, new() {
if (GetDictionary() == null) {
if (GetVisitor() != null) {
GetVisitor().ReportTypeMismatch(typeof(DictAtom).Name, GetAtom() != null ? GetAtom().GetType().Name : ManifestStrings.ResolveString(-42045152), GetAtom());
}
return null;
}
WebAlvetor.IG.Atoms.Atom stored = GetDictionary()[key];
if (stored == null) {
return null;
}
WebAlvetor.IG.Atoms.Atom resolved = GetDocument().ResolveAtom(stored);
if (resolved == null) {
return null;
}
ArrayAtom array = (object)resolved as ArrayAtom;
if (GetVisitor() != null && array != null) {
GetVisitor().ProcessResource((object)stored as ReferenceAtom2);
}
DeferredAssignment pending = null;
if (array == null) {
if (!wrapSingle) {
return null;
}
// The stored atom is appended, so a reference stays a reference inside the wrapper.
array = new ArrayAtom();
array.Append(stored);
// Records the dictionary, key and new array; SetArrayElement later passes this to
// DeferredAssignment.Apply.
pending = new DeferredAssignment(GetDictionary(), key, array);
}
ArrayElement<T> element = new ArrayElement<T>(array, GetDocument());
if (element == null && GetVisitor() != null) {
GetVisitor().ReportTypeMismatch(typeof(T).Name, null, stored);
}
// Settings are applied after construction and are reapplied by SetArrayElement.
element.SetRevision(pending);
element.SetAllowsNulls(allowsNulls);
element.SetContainer(factory);
element.SetOrdered(ordered);
return element;
}
/// <summary>
/// Any pending wrap-single revision is applied first, and the result of Apply replaces it. Then the
/// value's atom or reference is written under key, or the key is removed for null.
/// </summary>
internal ArrayElement<T> SetArrayElement<T>(string key, bool ordered, bool wrapSingle, bool allowsNulls, Element.ElementFactory factory, ArrayElement<T> value) where T : Element, new() {
if (GetDictionary() == null) {
return null;
}
if (value != null) {
value.SetRevision(DeferredAssignment.Apply(value.GetRevision()));
}
if (value != null) {
GetDictionary()[key] = value.GetAtomOrReference();
}
else {
GetDictionary().RemoveKey(key);
}
if (value != null) {
value.SetAllowsNulls(allowsNulls);
value.SetContainer(factory);
value.SetOrdered(ordered);
}
return value;
}
/// <summary>
/// Same flow as GetArrayElement, except that a wrapped single value is appended in resolved form,
/// so the array holds the value rather than its reference.
/// </summary>
internal AtomicArrayElement<T> GetAtomicArrayElement<T>(string key, bool wrapSingle, AtomicTypes types) {
if (GetDictionary() == null) {
if (GetVisitor() != null) {
GetVisitor().ReportTypeMismatch(typeof(DictAtom).Name, GetAtom() != null ? GetAtom().GetType().Name : ManifestStrings.ResolveString(-42045152), GetAtom());
}
return null;
}
WebAlvetor.IG.Atoms.Atom stored = GetDictionary()[key];
if (stored == null) {
return null;
}
WebAlvetor.IG.Atoms.Atom resolved = GetDocument().ResolveAtom(stored);
if (resolved == null) {
return null;
}
ArrayAtom array = (object)resolved as ArrayAtom;
if (GetVisitor() != null && array != null) {
GetVisitor().ProcessResource((object)stored as ReferenceAtom2);
}
DeferredAssignment pending = null;
if (array == null) {
if (!wrapSingle) {
return null;
}
array = new ArrayAtom();
array.Append(resolved);
pending = new DeferredAssignment(GetDictionary(), key, array);
}
AtomicArrayElement<T> element = new AtomicArrayElement<T>(array, GetDocument());
if (element == null && GetVisitor() != null) {
GetVisitor().ReportTypeMismatch(typeof(T).Name, null, stored);
}
if (GetVisitor() != null) {
GetVisitor().ProcessResource((object)stored as ReferenceAtom2);
}
element.SetRevision(pending);
element.SetTypes(types);
return element;
}
/// <summary>
/// An existing element first has its pending revision applied and is then cleared. Null values then
/// remove the key and return null. With no element, a new ArrayAtom is stored under key before
/// filling. For example, values [1,2] with no element give a new two-item array in the dictionary.
/// </summary>
internal AtomicArrayElement<T> SetAtomicArrayElement<T>(string key, AtomicTypes types, AtomicArrayElement<T> element, System.Collections.Generic.IList<T> values) {
if (GetDictionary() == null) {
return null;
}
if (element != null) {
element.SetRevision(DeferredAssignment.Apply(element.GetRevision()));
element.Clear();
}
if (values == null) {
GetDictionary().RemoveKey(key);
return null;
}
if (element == null) {
ArrayAtom array = new ArrayAtom();
GetDictionary()[key] = array;
element = new AtomicArrayElement<T>(array, GetDocument());
element.SetTypes(types);
}
foreach (T value in values) {
element.Add(value);
}
return element;
}
/// <summary>
/// Returns null unless the dictionary has a value for a specific key. It wraps the same atom or
/// reference as a TypedArrayElement whose parent is this element. For a TableElement2, a failed
/// Initialize still returns the binding.
/// </summary>
internal TypedArrayElement GetBindingElement() {
if (GetDictionary() == null || GetDictionary()[ManifestStrings.ResolveString(-42008816)] == null) {
return null;
}
TypedArrayElement binding = new TypedArrayElement();
if (!binding.Initialize(GetAtomOrReference(), GetDocument()) && !(this is TableElement2)) {
return null;
}
binding.SetParent(this);
return binding;
}
/// <summary>
/// True when the fifth character is an underscore, so "abcd_x" is true but "abc_" is false, being
/// too short, or when the key starts with a fixed prefix.
/// </summary>
internal bool IsSpecialKey(string key) {
if (key.Length >= 5 && key[4] == '_') {
return true;
}
if (key.StartsWith(ManifestStrings.ResolveString(-42011250))) {
return true;
}
return false;
}
/// <summary>
/// Allows 100 levels of nesting below the key's value.
/// </summary>
internal bool ContainsReferenceForKey(string key) {
if (GetDictionary() == null) {
if (GetVisitor() != null) {
GetVisitor().ReportTypeMismatch(typeof(DictAtom).Name, GetAtom() != null ? GetAtom().GetType().Name : ManifestStrings.ResolveString(-42045152), GetAtom());
}
return false;
}
return ContainsReference(GetDictionary()[key], 100);
}
/// <summary>
/// Recurses through array items and dictionary values, one level less each time, and throws once
/// depth drops below zero. References are not followed, so the walk stays inside direct values. For
/// example, an array holding a dictionary that holds a reference returns true at depth 98.
/// </summary>
internal bool ContainsReference(WebAlvetor.IG.Atoms.Atom value, int depth) {
if (depth < 0) {
throw new System.Exception(ManifestStrings.ResolveString(-42011257));
}
if (value is ReferenceAtom2) {
return true;
}
if (value is ArrayAtom) {
foreach (WebAlvetor.IG.Atoms.Atom item in (ArrayAtom)(object)value) {
if (ContainsReference(item, depth - 1)) {
return true;
}
}
}
else if (value is DictAtom) {
using (DictAtom.PairEnumerator pairs = ((DictAtom)(object)value).GetPairEnumerator()) {
while (pairs.MoveNext()) {
System.Collections.Generic.KeyValuePair<string, WebAlvetor.IG.Atoms.Atom> pair = pairs.Current;
if (ContainsReference(pair.Value, depth - 1)) {
return true;
}
}
}
}
return false;
}
/// <summary>
/// Empty in this class; an override can add key names to the list.
/// </summary>
internal virtual void CollectKeys(System.Collections.Generic.List<string> keys) {
}
/// <summary>
/// Order matters: one specific key is always Special, even when fixed or allowed. Next come fixed
/// elements, or keys in allowedKeys (&amp;&amp; binds before ||). Then the special-key pattern
/// applies, and anything else is None.
/// </summary>
public virtual ElementFlags GetKeyKind(string key) {
if (key == ManifestStrings.ResolveString(-42073780)) {
return ElementFlags.Special;
}
if (IsFixed() || GetAllowedKeys() != null && GetAllowedKeys().Contains(key)) {
return ElementFlags.Known;
}
if (IsSpecialKey(key)) {
return ElementFlags.Known;
}
return ElementFlags.None;
}
/// <summary>
/// A false BeginElement skips the body, but the finally block still runs: EndElement is always
/// called, and a top-level element's reference goes to ProcessResource. Exceptions from the body go
/// to ReportError instead of propagating. Only top-level dictionary elements list their keys and
/// visit the URI action.
/// </summary>
public virtual void Accept(ContentVisitor contentVisitor) {
try {
if (!contentVisitor.BeginElement(this)) {
return;
}
if (GetParent() == null && GetDictionary() != null) {
UriAction action;
ElementFlags flags;
using (DictAtom.PairEnumerator pairs = GetDictionary().GetPairEnumerator()) {
while (pairs.MoveNext()) {
System.Collections.Generic.KeyValuePair<string, WebAlvetor.IG.Atoms.Atom> pair = pairs.Current;
flags = GetKeyKind(pair.Key);
if (flags != ElementFlags.None) {
contentVisitor.SetProperty(pair.Key, flags);
}
else {
contentVisitor.UnknownKey(pair.Key);
}
}
}
action = GetUriAction();
if (action != null) {
action.Accept(contentVisitor);
}
}
return;
}
catch (System.Exception ex) {
contentVisitor.ReportError(this, ex);
return;
}
finally {
if (GetParent() == null) {
contentVisitor.ProcessResource(GetReference());
}
contentVisitor.EndElement(this);
}
}
/// <summary>
/// Clears the cached URI action.
/// </summary>
public virtual void ResetElements() {
uriAction = null;
}
private static class ElementFactories {
public static Element.ElementFactory PrimaryFactory;
public static Element.ElementFactory SecondaryFactory;
}
/// <summary>
/// Receives the source atom and owner, plus the state that Create passes through.
/// </summary>
internal delegate Element ElementFactory(WebAlvetor.IG.Atoms.Atom source, IndirectObject owner, object state);
}
}
