using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Runtime.ConstrainedExecution;
namespace WebAlvetor.ABCpdf6.Atoms {
/// <summary>
/// A PDF atomic object comprising a basic chunk of PDF data.
/// </summary>
[System.ComponentModel.Description("A PDF atomic object comprising a basic chunk of PDF data.")]
[System.ComponentModel.Category("Component")]
internal abstract class Atom : ICloneable, IDisposable {
/// <summary>
/// Native handle owned by this wrapper. Dispose deletes it, so two Atoms must never share one
/// handle.
/// </summary>
internal WebAlvetor.ABCpdf8.Internal.NAtom mAtom;
internal Atom() {
}
internal Atom(WebAlvetor.ABCpdf8.Internal.NAtom inAtom) {
	// The wrapper takes ownership of inAtom here, without copying it.
	mAtom = inAtom;
}
/// <summary>
/// Atom destructor.
/// </summary>
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description("Atom destructor.")]
~Atom() {Dispose(false);}
/// <summary>
/// Create an appropriate type of Atom from a raw PDF string representation.
/// </summary>
[System.ComponentModel.Description("Create an appropriate type of Atom from a raw PDF string representation.")]
[System.ComponentModel.Category("Settings")]
public static Atom FromString(string value)
{ return CreateFromIntPtr(WebAlvetor.ABCpdf8.Internal.NAtom.NewFromString(value)); }
/// <summary>
/// Gets the Name value from the Atom if it is a NameAtom.
/// </summary>
[System.ComponentModel.Description("Gets the Name value from the Atom if it is a NameAtom.")]
[System.ComponentModel.Category("Settings")]
public static string GetName(Atom atom) {
	// These getters return a neutral default (empty string, false, 0 or 0.0) for null or another
	// atom type, so a default cannot be told apart from a stored value.
	if(atom is NameAtom) return ((NameAtom)atom).Text;
	else return string.Empty;
}
/// <summary>
/// Gets the String value from the Atom if it is a StringAtom.
/// </summary>
[System.ComponentModel.Description("Gets the String value from the Atom if it is a StringAtom.")]
[System.ComponentModel.Category("Settings")]
public static string GetText(Atom atom) {
	if(atom is StringAtom) return ((StringAtom)atom).Text;
	else return string.Empty;
}
/// <summary>
/// Gets the Boolean value from the Atom if it is a BoolAtom.
/// </summary>
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description("Gets the Boolean value from the Atom if it is a BoolAtom.")]
public static bool GetBool(Atom atom) {
	if(atom is BoolAtom) return ((BoolAtom)atom).Truth;
	else return false;
}
/// <summary>
/// Gets the Integer value from the Atom if it is a NumAtom.
/// </summary>
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description("Gets the Integer value from the Atom if it is a NumAtom.")]
public static int GetInt(Atom atom) {
	// GetInt and GetDouble read the same NumAtom, through Num and Real respectively.
	if(atom is NumAtom) return ((NumAtom)atom).Num;
	else return 0;
}
/// <summary>
/// Gets the Double value from the Atom if it is a NumAtom.
/// </summary>
[System.ComponentModel.Description("Gets the Double value from the Atom if it is a NumAtom.")]
[System.ComponentModel.Category("Settings")]
public static double GetDouble(Atom atom) {
	if(atom is NumAtom) return ((NumAtom)atom).Real;
	else return 0.0;
}
/// <summary>
/// Gets the Object ID value from the Atom if it is a RefAtom.
/// </summary>
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description("Gets the Object ID value from the Atom if it is a RefAtom.")]
public static int GetID(Atom atom) {
	if(atom is RefAtom) return ((RefAtom)atom).ID;
	else return 0;
}
/// <summary>
/// Gets the named entry from the Atom if it is a DictAtom.
/// </summary>
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description("Gets the named entry from the Atom if it is a DictAtom.")]
public static Atom GetItem(Atom atom, string key) {
	if(atom is DictAtom) return ((DictAtom)atom)[key];
	return null;
}
/// <summary>
/// Gets the indexed entry from the Atom if it is a DictAtom or ArrayAtom.
/// </summary>
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description("Gets the indexed entry from the Atom if it is a DictAtom or ArrayAtom.")]
public static Atom GetItem(Atom atom, int index) {
	if(atom is DictAtom) {
		// Dictionary entries are reached by position through their key, so the index follows KeyAt
		// ordering.
		string key = ((DictAtom)atom).KeyAt(index);
		return ((DictAtom)atom)[key];
	}
	if(atom is ArrayAtom)
		return ((ArrayAtom)atom)[index];
	// Atoms that are neither dictionaries nor arrays yield null.
	return null;
}
/// <summary>
/// Removes the named entry from the Atom if it is a DictAtom.
/// </summary>
[System.ComponentModel.Description("Removes the named entry from the Atom if it is a DictAtom.")]
[System.ComponentModel.Category("Settings")]
public static void RemoveItem(Atom atom, string key) {
	if(atom is DictAtom)
		((DictAtom)atom).Remove(key);
}
/// <summary>
/// Adds the named entry to the Atom if it is a DictAtom.
/// </summary>
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description("Adds the named entry to the Atom if it is a DictAtom.")]
public static Atom SetItem(Atom atom, string key, Atom val) {
	Atom cur = null;
	if(atom is DictAtom) {
		((DictAtom)atom)[key] = val;
		// Returns the entry as read back from the dictionary rather than val, and null when atom
		// is not a DictAtom.
		cur = ((DictAtom)atom)[key];
	}
	return cur;
}
/// <summary>
/// Add the indexed entry to the Atom if it is an ArrayAtom.
/// </summary>
[System.ComponentModel.Description("Add the indexed entry to the Atom if it is an ArrayAtom.")]
[System.ComponentModel.Category("Settings")]
public static Atom SetItem(Atom atom, int index, Atom val) {
	Atom cur = null;
	if(atom is ArrayAtom) {
		// A negative index appends val instead of replacing an existing entry.
		if(index < 0) index = ((ArrayAtom)atom).Add(val);
		else ((ArrayAtom)atom)[index] = val;
		cur = ((ArrayAtom)atom)[index];
	}
	return cur;
}
/// <summary>
/// Test whether the two Atoms are the same.
/// </summary>
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description("Test whether the two Atoms are the same.")]
public override bool Equals(object obj) {
	if(obj == null) return false;
	// Unequal hashes reject early. Otherwise equality is decided by the PDF text, and a non-Atom
	// obj is judged by its own hash and ToString.
	if(GetHashCode() != obj.GetHashCode()) return false;
	return (ToString() == obj.ToString());
}
/// <summary>
/// Creates a deep copy of the current Atom.
/// </summary>
[System.ComponentModel.Description("Creates a deep copy of the current Atom.")]
[System.ComponentModel.Category("Settings")]
public Atom Clone() { 
	WebAlvetor.ABCpdf8.Internal.NAtom retAtom = mAtom.get_PropAtom(WebAlvetor.ABCpdf8.Internal.AtomMethod.Copy, 0);
	// Same reason as in Dispose: the finalizer must not run while the native copy is being made.
	GC.KeepAlive(this);
	return CreateFromIntPtr(retAtom); 
}
/// <summary>
/// A hash code for the Atom.
/// </summary>
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description("A hash code for the Atom.")]
public override int GetHashCode() { 
	int hash = mAtom.get_PropInt32(WebAlvetor.ABCpdf8.Internal.AtomMethod.Hash, 0);
	GC.KeepAlive(this);
	return hash; 
}
/// <summary>
/// The string representation of the Atom as it would appear in a PDF.
/// </summary>
[System.ComponentModel.Description("The string representation of the Atom as it would appear in a PDF.")]
[System.ComponentModel.Category("Settings")]
public override string ToString() { 
	string str = mAtom.get_PropString(WebAlvetor.ABCpdf8.Internal.AtomMethod._ToString, 0);
	GC.KeepAlive(this);
	return str; 
}
/// <summary>
/// Dispose of the Atom.
/// </summary>
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description("Dispose of the Atom.")]
public void Dispose() {
	Dispose(true);
	// Finalization is skipped because the native atom has already been deleted.
	GC.SuppressFinalize(this);
}
/// <summary>
/// Dispose of the Atom.
/// </summary>
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description("Dispose of the Atom.")]
protected virtual void Dispose(bool disposing) {
	if(!mAtom.IsNull) {
		mAtom.Delete();
		// Swapping in an empty handle makes a second Dispose or the finalizer skip Delete, so the
		// native atom is freed only once.
		mAtom = new WebAlvetor.ABCpdf8.Internal.NAtom();
	}
	// Keeps this wrapper reachable until the native call ends, so the finalizer cannot delete
	// mAtom while it is in use.
	GC.KeepAlive(this);
}
internal static Atom GetInsertable(Atom value) {
	// A null value is inserted as a NullAtom rather than being skipped.
	if(value == null) value = new NullAtom();
	else value = value.GetInsertable();
	return value;
}
internal Atom GetInsertable() {
	Atom retValue = this;
	int detached = mAtom.get_PropInt32(WebAlvetor.ABCpdf8.Internal.AtomMethod.Detached, 0);
	// When the native Detached property is 0, a copy is returned so the caller's atom is not
	// inserted itself. Otherwise the same instance comes back, so callers must not assume they
	// hold a new object.
	if(detached == 0) retValue = retValue.Clone();
	GC.KeepAlive(this);
	return retValue; 
}
	/// <summary>
	/// Creates a new object that is a copy of the current instance.
	/// </summary>
	object ICloneable.Clone()
		{ return Clone(); }
/// <summary>
/// Dispose of the Atom.
/// </summary>
void IDisposable.Dispose() {
	Dispose(true);
	GC.SuppressFinalize(this);
}
internal static Atom CreateFromIntPtr(WebAlvetor.ABCpdf8.Internal.NAtom inAtom) {
	Atom retValue = null;
	// The native Type property picks the wrapper class, and that wrapper becomes the owner of
	// inAtom.
	WebAlvetor.ABCpdf8.Internal.AtomType atomType = (WebAlvetor.ABCpdf8.Internal.AtomType)inAtom.get_PropInt32(WebAlvetor.ABCpdf8.Internal.AtomMethod.Type, 0);
	switch(atomType) {
		case WebAlvetor.ABCpdf8.Internal.AtomType.Bool:
			retValue = new BoolAtom(inAtom); break;
		case WebAlvetor.ABCpdf8.Internal.AtomType.Num:
			retValue = new NumAtom(inAtom); break;
		case WebAlvetor.ABCpdf8.Internal.AtomType.String:
			retValue = new StringAtom(inAtom); break;
		case WebAlvetor.ABCpdf8.Internal.AtomType.Name:
			retValue = new NameAtom(inAtom); break;
		case WebAlvetor.ABCpdf8.Internal.AtomType.Array:
			retValue = new ArrayAtom(inAtom); break;
		case WebAlvetor.ABCpdf8.Internal.AtomType.Dict:
			retValue = new DictAtom(inAtom); break;
		case WebAlvetor.ABCpdf8.Internal.AtomType.Null:
			retValue = new NullAtom(inAtom); break;
		case WebAlvetor.ABCpdf8.Internal.AtomType.Ref:
			retValue = new RefAtom(inAtom); break;
		case WebAlvetor.ABCpdf8.Internal.AtomType.Stream:
			// A stream comes back as a DictAtom built from its Dict property. That property must
			// be read before inAtom is deleted, and the result never holds the stream handle
			// itself.
			retValue = new DictAtom(inAtom.get_PropAtom(WebAlvetor.ABCpdf8.Internal.AtomMethod.Dict, 0));
			inAtom.Delete(); break;
	}
	// A type not handled above still gets a NullAtom, which takes ownership of inAtom so the
	// handle is freed when that wrapper is disposed.
	if(retValue == null) return new NullAtom(inAtom);
	return retValue;
}
}
}
namespace WebAlvetor.ABCpdf5.Atoms {
/// <summary>
/// A PDF atomic object comprising a basic chunk of PDF data.
/// </summary>
[System.ComponentModel.Description("A PDF atomic object comprising a basic chunk of PDF data.")]
[System.ComponentModel.Category("Component")]
internal abstract class Atom : ICloneable, IDisposable {
/// <summary>
/// Native handle owned by this wrapper and deleted on Dispose.
/// </summary>
internal WebAlvetor.ABCpdf8.Internal.NAtom mAtom;
internal Atom() {
}
internal Atom(WebAlvetor.ABCpdf8.Internal.NAtom inAtom) {
	mAtom = inAtom;
}
/// <summary>
/// Atom destructor.
/// </summary>
[System.ComponentModel.Description("Atom destructor.")]
[System.ComponentModel.Category("Settings")]
~Atom() {Dispose(false);}
/// <summary>
/// Create an appropriate type of Atom from a raw PDF string representation.
/// </summary>
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description("Create an appropriate type of Atom from a raw PDF string representation.")]
public static Atom FromString(string value)
{ return CreateFromIntPtr(WebAlvetor.ABCpdf8.Internal.NAtom.NewFromString(value)); }
/// <summary>
/// Test whether the two Atoms are the same.
/// </summary>
[System.ComponentModel.Description("Test whether the two Atoms are the same.")]
[System.ComponentModel.Category("Settings")]
public override bool Equals(object obj) {
	if(obj == null) return false;
	// Hash mismatch rejects early; equal hashes fall back to comparing PDF text.
	if(GetHashCode() != obj.GetHashCode()) return false;
	return (ToString() == obj.ToString());
}
/// <summary>
/// Creates a deep copy of the current Atom.
/// </summary>
[System.ComponentModel.Description("Creates a deep copy of the current Atom.")]
[System.ComponentModel.Category("Settings")]
public Atom Clone() { 
	WebAlvetor.ABCpdf8.Internal.NAtom retAtom = mAtom.get_PropAtom(WebAlvetor.ABCpdf8.Internal.AtomMethod.Copy, 0);
	GC.KeepAlive(this);
	return CreateFromIntPtr(retAtom); 
}
/// <summary>
/// A hash code for the Atom.
/// </summary>
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description("A hash code for the Atom.")]
public override int GetHashCode() { 
	int hash = mAtom.get_PropInt32(WebAlvetor.ABCpdf8.Internal.AtomMethod.Hash, 0);
	GC.KeepAlive(this);
	return hash; 
}
/// <summary>
/// The string representation of the Atom as it would appear in a PDF.
/// </summary>
[System.ComponentModel.Description("The string representation of the Atom as it would appear in a PDF.")]
[System.ComponentModel.Category("Settings")]
public override string ToString() { 
	string str = mAtom.get_PropString(WebAlvetor.ABCpdf8.Internal.AtomMethod._ToString, 0);
	GC.KeepAlive(this);
	return str; 
}
/// <summary>
/// Dispose of the Atom.
/// </summary>
[System.ComponentModel.Category("Settings")]
[System.ComponentModel.Description("Dispose of the Atom.")]
public void Dispose() {
	Dispose(true);
	GC.SuppressFinalize(this);
}
/// <summary>
/// Dispose of the Atom.
/// </summary>
[System.ComponentModel.Description("Dispose of the Atom.")]
[System.ComponentModel.Category("Settings")]
protected virtual void Dispose(bool disposing) {
	if(!mAtom.IsNull) {
		mAtom.Delete();
		// The empty handle stops a repeat Dispose or the finalizer from deleting twice.
		mAtom = new WebAlvetor.ABCpdf8.Internal.NAtom();
	}
	// Keeps this alive until the native delete has finished.
	GC.KeepAlive(this);
}
internal static Atom GetInsertable(Atom value) {
	// A null value becomes a NullAtom.
	if(value == null) value = new NullAtom();
	else value = value.GetInsertable();
	return value;
}
internal Atom GetInsertable() {
	Atom retValue = this;
	int detached = mAtom.get_PropInt32(WebAlvetor.ABCpdf8.Internal.AtomMethod.Detached, 0);
	// A copy is returned while Detached is 0; otherwise this same instance is returned.
	if(detached == 0) retValue = retValue.Clone();
	GC.KeepAlive(this);
	return retValue; 
}
	/// <summary>
	/// Creates a new object that is a copy of the current instance.
	/// </summary>
	object ICloneable.Clone()
		{ return Clone(); }
/// <summary>
/// Dispose of the Atom.
/// </summary>
void IDisposable.Dispose() {
	Dispose(true);
	GC.SuppressFinalize(this);
}
internal static Atom CreateFromIntPtr(WebAlvetor.ABCpdf8.Internal.NAtom inAtom) {
	Atom retValue = null;
	WebAlvetor.ABCpdf8.Internal.AtomType atomType = (WebAlvetor.ABCpdf8.Internal.AtomType)inAtom.get_PropInt32(WebAlvetor.ABCpdf8.Internal.AtomMethod.Type, 0);
	switch(atomType) {
		case WebAlvetor.ABCpdf8.Internal.AtomType.Bool:
			retValue = new BoolAtom(inAtom); break;
		case WebAlvetor.ABCpdf8.Internal.AtomType.Num:
			retValue = new NumAtom(inAtom); break;
		case WebAlvetor.ABCpdf8.Internal.AtomType.String:
			retValue = new StringAtom(inAtom); break;
		case WebAlvetor.ABCpdf8.Internal.AtomType.Name:
			retValue = new NameAtom(inAtom); break;
		case WebAlvetor.ABCpdf8.Internal.AtomType.Array:
			retValue = new ArrayAtom(inAtom); break;
		case WebAlvetor.ABCpdf8.Internal.AtomType.Dict:
			retValue = new DictAtom(inAtom); break;
		case WebAlvetor.ABCpdf8.Internal.AtomType.Null:
			retValue = new NullAtom(inAtom); break;
		case WebAlvetor.ABCpdf8.Internal.AtomType.Ref:
			retValue = new RefAtom(inAtom); break;
		case WebAlvetor.ABCpdf8.Internal.AtomType.Stream:
			// As in the ABCpdf6 class: the stream's Dict is read first, then the stream handle is
			// deleted.
			retValue = new DictAtom(inAtom.get_PropAtom(WebAlvetor.ABCpdf8.Internal.AtomMethod.Dict, 0));
			inAtom.Delete(); break;
	}
	// Unknown types still wrap and own inAtom, so it is freed on dispose.
	if(retValue == null) return new NullAtom(inAtom);
	return retValue;
}
}
}
