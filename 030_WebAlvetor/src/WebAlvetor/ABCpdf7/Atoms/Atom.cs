/*
 * Abstract base for wrappers over native NAtom handles that hold PDF values. CreateFromIntPtr
 * reads the native type and builds the matching subclass, and turns stream atoms into a DictAtom
 * of their dictionary. The static Get, SetItem and RemoveItem helpers type-test their argument and
 * fall back to empty string, false, 0 or null, or do nothing, when it is another kind, so callers
 * can probe atoms without casting. Equality checks the native Hash first and then compares
 * ToString output. GetInsertable clones atoms whose Detached property is 0 and returns detached
 * ones unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Internal = WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf7.Atoms {
	[Description("A PDF atomic object comprising a basic chunk of PDF data.")]
	[Category("Component")]
	internal abstract class Atom : ICloneable, IDisposable {

		#region Construction
		
		[Category("Settings"),
		Description("Atom destructor.")]
		~Atom() {
			Dispose(false);
		}

		/// <summary>
		/// Leaves mAtom at its default value, for subclasses that set it later.
		/// </summary>
		internal Atom() {
		}

		internal Atom(Internal.NAtom inAtom) {
			mAtom = inAtom;
		}

		[Category("Settings"),
		Description("Create an appropriate type of Atom from a raw PDF string representation.")]
		public static Atom FromString(string value) {
			return CreateFromIntPtr(Internal.NAtom.NewFromString(value));
		}

		#endregion

		#region Utility

		[Category("Settings"),
		Description("Gets the Name value from the Atom if it is a NameAtom.")]
		public static string GetName(Atom atom) {
			// A null atom fails the type test too, so it also yields String.Empty.
			if (!(atom is NameAtom)) return String.Empty;
			return ((NameAtom)atom).Text;
		}

		[Category("Settings"),
		Description("Gets the String value from the Atom if it is a StringAtom.")]
		public static string GetText(Atom atom) {
			if (!(atom is StringAtom)) return String.Empty;
			return ((StringAtom)atom).Text;
		}

		[Category("Settings"),
		Description("Gets the Boolean value from the Atom if it is a BoolAtom.")]
		public static bool GetBool(Atom atom) {
			if (!(atom is BoolAtom)) return false;
			return ((BoolAtom)atom).Truth;
		}

		[Category("Settings"),
		Description("Gets the Integer value from the Atom if it is a NumAtom.")]
		public static int GetInt(Atom atom) {
			if (!(atom is NumAtom)) return 0;
			return ((NumAtom)atom).Num;
		}

		[Category("Settings"),
		Description("Gets the Double value from the Atom if it is a NumAtom.")]
		public static double GetDouble(Atom atom) {
			if (!(atom is NumAtom)) return 0.0;
			return ((NumAtom)atom).Real;
		}

		[Category("Settings"),
		Description("Gets the Object ID value from the Atom if it is a RefAtom.")]
		public static int GetID(Atom atom) {
			if (!(atom is RefAtom)) return 0;
			return ((RefAtom)atom).ID;
		}

		[Category("Settings"),
		Description("Gets the named entry from the Atom if it is a DictAtom.")]
		public static Atom GetItem(Atom atom, string key) {
			if (!(atom is DictAtom)) return null;
			return ((DictAtom)atom)[key];
		}

		[Category("Settings"),
		Description("Gets the indexed entry from the Atom if it is a DictAtom or ArrayAtom.")]
		public static Atom GetItem(Atom atom, int index) {
			if (atom is DictAtom) {
				// A dictionary is indexed by position through KeyAt, and the key found there is
				// then looked up.
				string key = ((DictAtom)atom).KeyAt(index);
				return (((DictAtom)atom)[key]);
			} else if (atom is ArrayAtom) {
				return ((ArrayAtom)atom)[index];
			}
			return null;
		}

		[Category("Settings"),
		Description("Removes the named entry from the Atom if it is a DictAtom.")]
		public static void RemoveItem(Atom atom, string key) {
			if (atom is DictAtom) {
				((DictAtom)atom).Remove(key);
			}
		}

		[Category("Settings"),
		Description("Adds the named entry to the Atom if it is a DictAtom.")]
		public static Atom SetItem(Atom atom, string key, Atom val) {
			Atom atomRet = null;
			if (atom is DictAtom) {
				((DictAtom)atom)[key] = val;
				// The result is read back from the dictionary after the store, not the val that
				// was passed in.
				atomRet = ((DictAtom)atom)[key];
			}
			return atomRet;
		}

		[Category("Settings"),																														 
		Description("Add the indexed entry to the Atom if it is an ArrayAtom.")]
		public static Atom SetItem(Atom atom, int index, Atom val) {
			Atom atomRet = null;
			if (atom is ArrayAtom) {
				// A negative index appends val, and whatever Add returns becomes the index used to
				// read it back.
				if (index < 0) {
					index = ((ArrayAtom)atom).Add(val);
				} else {
					((ArrayAtom)atom)[index] = val;
				}
				atomRet = ((ArrayAtom)atom)[index];
			}
			return atomRet;
		}

		[Category("Settings"),
		Description("Test whether the two Atoms are the same.")]
		public override bool Equals(object obj) {
			if (obj == null) {
				return false;
			}
			// Different hashes rule out equality cheaply; equal hashes are confirmed by comparing
			// the PDF text, so an Atom and any other object whose hash and ToString match also
			// compare equal.
			if (GetHashCode() != obj.GetHashCode()) {
				return false;
			}
			return ToString() == obj.ToString();
		}

		[Category("Settings"),
		Description("Creates a deep copy of the current Atom.")]
		public Atom Clone() {
			// The copy is made natively through the Copy property and wrapped again, so the result
			// has its own handle.
			Internal.NAtom inAtom = mAtom.get_PropAtom(WebAlvetor.ABCpdf8.Internal.AtomMethod.Copy, 0);
			GC.KeepAlive(this);
			return CreateFromIntPtr(inAtom);
		}

		[Category("Settings"),
		Description("A hash code for the Atom.")]
		public override int GetHashCode() {
			int nRet = mAtom.get_PropInt32(WebAlvetor.ABCpdf8.Internal.AtomMethod.Hash, 0);
			GC.KeepAlive(this);
			return nRet;
		}

		[Category("Settings"),
		Description("The string representation of the Atom as it would appear in a PDF.")]
		public override string ToString() {
			string sRet = mAtom.get_PropString(WebAlvetor.ABCpdf8.Internal.AtomMethod._ToString, 0);
			GC.KeepAlive(this);
			return sRet;
		}

		[Category("Settings"),
		Description("Dispose of the Atom.")]
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		[Category("Settings"),
		Description("Dispose of the Atom.")]
		protected virtual void Dispose(bool disposing) {
			// Delete runs only on a non-null handle, and the handle is then replaced by a default
			// NAtom so the deleted one is not kept.
			if (!mAtom.IsNull) {
				mAtom.Delete();
				mAtom = new Internal.NAtom();
			}
			GC.KeepAlive(this);
		}

		#endregion

		#region Implementation

		// inheritors need to have read access to the internal atom, but not full write access
		internal Internal.NAtom mAtom;
		
		internal static Atom GetInsertable(Atom value) {
			if (value == null) {
				// A null value becomes a NullAtom, so callers always get an atom back.
				value = new NullAtom();
			} else {
				value = value.GetInsertable();
			}
			return value;
		}

		internal Atom GetInsertable() {
			Atom atomRet = this;
			// A result of 0 means the atom is not detached, so a clone is returned in its place;
			// otherwise this same instance is returned.
			int detatched = mAtom.get_PropInt32(WebAlvetor.ABCpdf8.Internal.AtomMethod.Detached, 0);
			if (detatched == 0) {
				atomRet = atomRet.Clone();
			}
			GC.KeepAlive(this);
			return atomRet;
		}
		#endregion

		#region ICloneable Members
		object ICloneable.Clone() {
			 return Clone();
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// The explicit interface implementation does the same as the public Dispose.
		/// </summary>
		void System.IDisposable.Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		#region Static Members

		internal static Atom CreateFromIntPtr(Internal.NAtom inAtom) {
			Atom atomRet = null;
			// The native type code chooses the wrapper subclass; the wrapper takes ownership of
			// inAtom.
			Internal.AtomType type = (Internal.AtomType)inAtom.get_PropInt32(WebAlvetor.ABCpdf8.Internal.AtomMethod.Type, 0);
			switch (type) {
				case Internal.AtomType.Bool: 	atomRet = new BoolAtom(inAtom); break; 
				case Internal.AtomType.Num: 	atomRet = new NumAtom(inAtom); break; 
				case Internal.AtomType.String: 	atomRet = new StringAtom(inAtom); break;
				case Internal.AtomType.Name: 	atomRet = new NameAtom(inAtom); break;
				case Internal.AtomType.Array: 	atomRet = new ArrayAtom(inAtom); break;
				case Internal.AtomType.Dict: 	atomRet = new DictAtom(inAtom); break;
				case Internal.AtomType.Null: 	atomRet = new NullAtom(inAtom); break;
				case Internal.AtomType.Ref: 	atomRet = new RefAtom(inAtom); break;
				case Internal.AtomType.Stream: { // stream atoms have a reference to the stream data, which we represent as a Dict
													Internal.NAtom inDict = inAtom.get_PropAtom(WebAlvetor.ABCpdf8.Internal.AtomMethod.Dict, 0);
													atomRet = new DictAtom(inDict);
													// After this, the returned DictAtom wraps the
													// dictionary handle, and the stream handle passed in
													// is no longer valid.
													inAtom.Delete(); // delete stream atom since we only want Dict atom
					break; 
				}
			}

			// A type code with no case still gets wrapped, as a NullAtom around the original
			// handle.
			if(atomRet == null) {
				return new NullAtom(inAtom);
			}

			return atomRet;
		}
		#endregion
	}
}
