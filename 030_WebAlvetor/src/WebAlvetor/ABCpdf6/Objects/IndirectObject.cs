/*
 * Wraps a native NIndirectObject handle together with an optional ObjectSoup that links it to a
 * Doc. Each property read or write forwards to the handle and is followed by GC.KeepAlive(this),
 * which keeps the wrapper reachable, so its finalizer cannot delete the handle in the middle of a
 * native call. Equality and hashing both come from the handle's Hash. Resolve follows chains of
 * RefAtoms by looking each ID up in the ObjectSoup and taking that object's Atom. Dispose deletes
 * the native handle and swaps in a default one, whether it is called directly or from the
 * finalizer.
 */
using System;
using System.ComponentModel;

using Internal = WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf6.Objects {
	[Description("A PDF Indirect Object.")]
	[Category("Component")]
	internal class IndirectObject : ICloneable, IDisposable {
		#region Construction

		/// <summary>
		/// Wraps an existing handle; objects may be null, in which case Doc returns null and
		/// Resolve cannot follow references.
		/// </summary>
		internal IndirectObject(Internal.NIndirectObject inIndirectObject, ObjectSoup objects) {
			mIndirectObject = inIndirectObject;
			mObjects = objects;
			GC.KeepAlive(this);
		}

		internal IndirectObject(string value) : this(value, null) {
		}
		
		internal IndirectObject(string value, ObjectSoup objects) {
			mIndirectObject = Internal.NIndirectObject.NewFromString(value);
			mObjects = objects;
			GC.KeepAlive(this);
		}

		[Category("Settings"),
		Description("Construct an appropriate type of IndirectObject given a string value.")]
		public static IndirectObject FromString(string value) {
			// Unlike the constructor, this goes through IndirectObjectFactory.Create, so the
			// factory chooses the wrapper type; the result has no ObjectSoup.
			Internal.NIndirectObject inIndirectObject = Internal.NIndirectObject.NewFromString(value);
			return WebAlvetor.ABCpdf6.Objects.IndirectObjectFactory.Create(inIndirectObject, null);
		}

		#endregion

		#region Constructor

		[Category("Settings"),
		Description("IndirectObject constructor.")]
		public IndirectObject() {
			mIndirectObject = Internal.NIndirectObject.NewFromString(null);
			mObjects = null;
			GC.KeepAlive(this);
		}

		[Category("Settings"),
		Description("IndirectObject destructor.")]
		~IndirectObject() {
			Dispose(false);
		}

		#endregion

		#region Utility

		[Category("Settings"),
		Description("Whether the two IndirectObjects are the same.")]
		public override bool Equals(object obj) {
			// Because the exact runtime types must match, a derived wrapper never equals a base
			// one, even when their hashes agree.
			if (obj == null || GetType() != obj.GetType()) {
				return false;
			}
			IndirectObject io = (IndirectObject)obj;
			// Equality rests only on the native Hash, so two distinct objects with equal hashes
			// compare equal.
			bool bRet = mIndirectObject.Hash == io.mIndirectObject.Hash;
			GC.KeepAlive(this);
			GC.KeepAlive(io);
			return bRet;
		}

		[Category("Settings"),
		Description("Creates a deep copy of the current IndirectObject.")]
		public IndirectObject Clone() {
			IndirectObject ioRet;
			ioRet = WebAlvetor.ABCpdf6.Objects.IndirectObjectFactory.Copy(mIndirectObject);
			GC.KeepAlive(this);
			return ioRet;
		}

		[Category("Settings"),
		Description("A hash code for the IndirectObject.")]
		public override int GetHashCode() {
			int nRet = mIndirectObject.Hash;
			GC.KeepAlive(this);
			return nRet;
		}

		[Category("Settings"),
		Description("The string representation of the IndirectObject.")]
		public override string ToString() {
			string sRet = mIndirectObject.get_PropString(WebAlvetor.ABCpdf8.Internal.ObjectMethod.Value, 0);
			GC.KeepAlive(this);
			return sRet;
		}

		[Category("Settings"),
		Description("Dispose of the IndirectObject.")]
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		[Category("Settings"),
		Description("Dispose of the IndirectObject.")]
        protected virtual void Dispose(bool disposing) {
			// Delete runs only on a non-null handle, and the handle is then replaced by a default
			// NIndirectObject so the deleted one is not kept.
			if (!mIndirectObject.IsNull) {
				mIndirectObject.Delete();
				mIndirectObject = new Internal.NIndirectObject();
			}
			GC.KeepAlive(this);
		}

		[Category("Settings"),
		Description("The ID of the PDF object.")]
		public int ID {
			get {
				int nRet = mIndirectObject.ID;
				GC.KeepAlive(this);
				return nRet;
			}
		}

		[Category("Settings"),
		Description("The Generation of the PDF object.")]
		public int Gen {
			get {
				int nRet = mIndirectObject.Gen;
				GC.KeepAlive(this);
				return nRet;
			}
		}

		[Category("Settings"),
		Description("The minimum version of the PDF specification required to support this object.")]
		public int Version {
			get {
				int nRet = mIndirectObject.Version;
				GC.KeepAlive(this);
				return nRet;
			}
			set {
				mIndirectObject.Version = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Settings"),
		Description("Whether the IndirectObject is currently alive.")]
		public bool Alive {
			get {
				// The native Alive is an integer, and any non-zero value counts as alive.
				bool bRet = mIndirectObject.Alive == 0 ? false : true;
				GC.KeepAlive(this);
				return bRet;
			}
		}

		[Category("Settings"),
		Description("The atom contained by the IndirectObject.")]
		public WebAlvetor.ABCpdf6.Atoms.Atom Atom {
			get {
				Internal.NAtom inAtom = mIndirectObject.get_Atom();
				GC.KeepAlive(this);
				return WebAlvetor.ABCpdf6.Atoms.Atom.CreateFromIntPtr(inAtom);
			} 
			set {
				if (!Equals(value)) {
					value = value.GetInsertable();
					mIndirectObject.set_Atom(value.mAtom);
					GC.KeepAlive(this);
					GC.KeepAlive(value);
				}
			}
		}

		#endregion

		#region ICloneable Members
		object ICloneable.Clone() {
			  return Clone();
		}
		#endregion

		#region Indirection


		[Category("Settings"),
		Description("Resolves any indirect references and returns the Atom.")]
		public WebAlvetor.ABCpdf6.Atoms.Atom Resolve(WebAlvetor.ABCpdf6.Atoms.Atom atom) {
			return Resolve(atom, false);
		}

		[Category("Settings"),
		Description("Resolves any indirect references and returns the final RefAtom.")]
		public WebAlvetor.ABCpdf6.Atoms.RefAtom ResolveRef(WebAlvetor.ABCpdf6.Atoms.Atom atom) {
			return (WebAlvetor.ABCpdf6.Atoms.RefAtom)Resolve(atom, true);
		}

		internal WebAlvetor.ABCpdf6.Atoms.Atom Resolve(WebAlvetor.ABCpdf6.Atoms.Atom atom, bool wantRefAtom) {
			// With no ObjectSoup nothing can be looked up, so a non-reference atom is returned as
			// it is when a value is wanted, and null is returned otherwise.
			if (mObjects == null) {					  
				if (!wantRefAtom && !(atom is WebAlvetor.ABCpdf6.Atoms.RefAtom)) {
					return atom;
				} else {
					return null;
				}
			}

			// aRef keeps the last RefAtom followed, because that is the result when wantRefAtom is
			// set.
			WebAlvetor.ABCpdf6.Atoms.RefAtom aRef = null;
			int cnt = 0;
			while (true) {
				// A chain of up to 10 references resolves; on an 11th hop cnt reaches 11, atom
				// becomes null and the loop exits, so longer chains and cycles yield null.
				if (cnt++ > 10) { // arbitrary recursion limit
					atom = null;
				}
				if (!(atom is WebAlvetor.ABCpdf6.Atoms.RefAtom)) {
					break;
				}
				aRef = (WebAlvetor.ABCpdf6.Atoms.RefAtom)atom;

				int objRefID = aRef.ID;

				IndirectObject objectRef = mObjects[objRefID];
				// An ID missing from the soup also ends the loop, with a null result.
				atom = objectRef != null ? objectRef.Atom : null;
			}
			// When the input atom is not a RefAtom, aRef stays null, so ResolveRef returns null
			// for it.
			if (atom != null && wantRefAtom) {
				return aRef;
			} else {
				return atom;
			}
		}
		#endregion

		#region Document
		
		[Category("Settings"),
		Description("The Doc containing this IndirectObject.")]
		public Doc Doc {
            get {
				if (mObjects == null) {
					return null;
				}
				return mObjects.Doc;
			}
		}
		#endregion

		#region Implementation
		internal ObjectSoup mObjects;
		internal Internal.NIndirectObject mIndirectObject;
		#endregion

		#region Static Members

		internal static IndirectObject[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return MakeArray<WebAlvetor.ABCpdf6.Objects.IndirectObject>(inIDs, inObjects);
		}

		/// <summary>
		/// Returns null if either input is null; otherwise the array has one slot per ID, and IDs
		/// that are missing or not of type ObjT leave null through the as cast.
		/// </summary>
		internal static ObjT[] MakeArray<ObjT>(int[] inIDs, ObjectSoup inObjects) where ObjT : IndirectObject {
			if (inIDs == null || inObjects == null) {
				return null;
			}
			ObjT[] objRet = new ObjT[inIDs.Length];
			for (int i=0; i<inIDs.Length; i++) {
				IndirectObject ioTmp = inObjects[inIDs[i]];
				objRet[i] = ioTmp as ObjT;
			}
			return objRet;
		}
		#endregion
	}
}
