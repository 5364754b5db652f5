using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf7.Atoms;
using WebAlvetor.ABCpdf7.Objects;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf7.Objects
{	
	/// <summary>
	/// A PDF Indirect Object.
	/// </summary>
	[Category("Component")]
	[Description("A PDF Indirect Object.")]
	internal class IndirectObject : ICloneable, IDisposable
	{
		internal NIndirectObject mIndirectObject;

		internal ObjectSoup mObjects;
		internal IndirectObject(NIndirectObject inIndirectObject, ObjectSoup objects)
		{
			mIndirectObject = inIndirectObject;
			mObjects = objects;
			GC.KeepAlive(this);
		}

		internal IndirectObject(string value) : this(value, null)
		{
		}

		internal IndirectObject(string value, ObjectSoup objects)
		{
			mIndirectObject = NIndirectObject.NewFromString(value);
			mObjects = objects;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Construct an appropriate type of IndirectObject given a string value.
		/// </summary>
		[Category("Settings")]
		[Description("Construct an appropriate type of IndirectObject given a string value.")]
		public static IndirectObject FromString(string value)
		{
			NIndirectObject intmp = NIndirectObject.NewFromString(value);
			// The factory picks the concrete subclass from the parsed native object. The result
			// has no object soup, so reference resolution on it returns null.
			return IndirectObjectFactory.Create(intmp, null);
		}

		#region Constructors and description

		/// <summary>
		/// IndirectObject constructor.
		/// </summary>
		[Category("Settings")]
		[Description("IndirectObject constructor.")]
		public IndirectObject()
		{
			mIndirectObject = NIndirectObject.NewFromString(null);
			mObjects = null;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// IndirectObject destructor.
		/// </summary>
		[Category("Settings")]
		[Description("IndirectObject destructor.")]
		~IndirectObject()
		{
			Dispose(false);
		}

		/// <summary>
		/// Whether the two IndirectObjects are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the two IndirectObjects are the same.")]
		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}
			IndirectObject objCast = (IndirectObject)obj;
			// Equality and GetHashCode both use the native Hash, so equal objects always share a
			// hash code. Objects of different runtime types are never equal, even if their hashes
			// match.
			bool ret = mIndirectObject.Hash == objCast.mIndirectObject.Hash;
			GC.KeepAlive(this);
			GC.KeepAlive(obj);
			return ret;
		}

		/// <summary>
		/// Creates a deep copy of the current IndirectObject.
		/// </summary>
		[Category("Settings")]
		[Description("Creates a deep copy of the current IndirectObject.")]
		public IndirectObject Clone()
		{
			// The copy is made by the factory from the native object alone, so the clone carries
			// no object soup.
			IndirectObject v = IndirectObjectFactory.Copy(mIndirectObject);
			GC.KeepAlive(this); return v;
		}

		/// <summary>
		/// A hash code for the IndirectObject.
		/// </summary>
		[Category("Settings")]
		[Description("A hash code for the IndirectObject.")]
		public override int GetHashCode()
		{
			int ret = mIndirectObject.Hash;
			GC.KeepAlive(this);
			return ret;
		}

		/// <summary>
		/// The string representation of the IndirectObject.
		/// </summary>
		[Category("Settings")]
		[Description("The string representation of the IndirectObject.")]
		public override string ToString()
		{
			string v = mIndirectObject.get_PropString(ObjectMethod.Value, 0);
			GC.KeepAlive(this); return v;
		}

		/// <summary>
		/// Dispose of the IndirectObject.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the IndirectObject.")]
		public void Dispose()
		{
			Dispose(true);
			// After an explicit Dispose the finalizer is not needed, because the native object has
			// already been released.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of the IndirectObject.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the IndirectObject.")]
		protected virtual void Dispose(bool disposing)
		{
			// The native object is deleted once, then replaced with an empty handle. Repeated
			// Dispose calls and the finalizer after an explicit Dispose therefore do nothing.
			if (!mIndirectObject.IsNull)
			{
				mIndirectObject.Delete();
				mIndirectObject = new NIndirectObject();
			}
			GC.KeepAlive(this);
		}

		#endregion

		internal IntPtr UnwrappedObject
		{
			get { IntPtr v = mIndirectObject.UnwrappedObject; GC.KeepAlive(this); return v; }
		}

		#region IndirectObject functions and properties
		
		/// <summary>
		/// The ID of the PDF object.
		/// </summary>
		[Category("Settings")]
		[Description("The ID of the PDF object.")]
		public int ID
		{
			get { int v = mIndirectObject.ID; GC.KeepAlive(this); return v; }
		}

		/// <summary>
		/// The Generation of the PDF object.
		/// </summary>
		[Category("Settings")]
		[Description("The Generation of the PDF object.")]
		public int Gen
		{
			get { int v = mIndirectObject.Gen; GC.KeepAlive(this); return v; }
		}

		/// <summary>
		/// The minimum version of the PDF specification required to support this object.
		/// </summary>
		[Category("Settings")]
		[Description("The minimum version of the PDF specification required to support this object.")]
		public int Version
		{
			get { int v = mIndirectObject.Version; GC.KeepAlive(this); return v; }
			set { mIndirectObject.Version = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The minimum extension level of Adobe Supplement to the PDF specification required to support this object.
		/// </summary>
		[Category("Settings")]
		[Description("The minimum extension level of Adobe Supplement to the PDF specification required to support this object.")]
		public int[] AdbeExtLevel
		{
			get 
			{ 
				int baseVer = 0, extLevel = 0;
				// This returns null when the native object reports no extension level. In that
				// case KeepAlive is skipped, which is harmless because no later native access
				// follows.
				if (!mIndirectObject.get_AdbeExtLevel(ref baseVer, ref extLevel)) return null; 
				GC.KeepAlive(this);
				return new int[2] {baseVer, extLevel};
			}
			set
			{
				if (value == null)
				{
					// A null value clears the level by passing base 0 and int.MinValue. Arrays
					// shorter than two elements, a base of zero or below, or a negative level are
					// silently ignored.
					mIndirectObject.set_AdbeExtLevel(0, int.MinValue);
				}
				else if (value.Length >= 2 && value[0] > 0 && value[1] >= 0)
				{
					mIndirectObject.set_AdbeExtLevel(value[0], value[1]);
				}
				GC.KeepAlive(this);
			}
		}		

		/// <summary>
		/// Whether the IndirectObject is currently alive.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the IndirectObject is currently alive.")]
		public bool Alive
		{
			get { int v = mIndirectObject.Alive; GC.KeepAlive(this); return v != 0; }
		}

		/// <summary>
		/// The atom contained by the IndirectObject.
		/// </summary>
		[Category("Settings")]
		[Description("The atom contained by the IndirectObject.")]
		public Atom Atom
		{
			get { NAtom outAtom = mIndirectObject.get_Atom(); GC.KeepAlive(this); return Atom.CreateFromIntPtr(outAtom); }
			set
			{
				// The Equals check compares the atom against this IndirectObject, not against the
				// current atom, so it only skips the assignment when the two types and hashes
				// match. Otherwise the atom is converted to an insertable form before the native
				// set.
				if (!Equals(value))
				{
					value = value.GetInsertable();
					mIndirectObject.set_Atom(value.mAtom);
					GC.KeepAlive(this); GC.KeepAlive(value);
				}
			}
		}

		#endregion
		
		/// <summary>
		/// Creates a deep copy of the current IndirectObject.
		/// </summary>
		object ICloneable.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// Resolves any indirect references and returns the Atom.
		/// </summary>
		[Category("Settings")]
		[Description("Resolves any indirect references and returns the Atom.")]
		public Atom Resolve(Atom atom)
		{
			if (mObjects != null)
			{
				return mObjects.Resolve(atom);
			}
			else
			{
				// With no object soup, references cannot be followed, so a RefAtom resolves to
				// null. Any other atom is returned unchanged.
				if (atom is RefAtom)
				{
					return null;
				}
				return atom;
			}
		}

		/// <summary>
		/// Resolves any indirect references and returns the final RefAtom.
		/// </summary>
		[Category("Settings")]
		[Description("Resolves any indirect references and returns the final RefAtom.")]
		public RefAtom ResolveRef(Atom atom)
		{
			// Without an object soup, resolution always yields null.
			if (mObjects != null)
			{
				return mObjects.ResolveRef(atom);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Resolves any indirect references and returns the final IndirectObject.
		/// </summary>
		[Category("Settings")]
		[Description("Resolves any indirect references and returns the final IndirectObject.")]
		public IndirectObject ResolveObj(Atom atom)
		{
			if (mObjects != null)
			{
				return mObjects.ResolveObject(atom);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// The Doc containing this IndirectObject.
		/// </summary>
		[Category("Settings")]
		[Description("The Doc containing this IndirectObject.")]
		public Doc Doc
		{
			get
			{
				if (mObjects == null) return null;
				return mObjects.Doc;
			}
		}

		#region Pointer based functions

		internal bool GetStreamRawData(out IntPtr outData, out uint outSize)
		{
			// outData points into native memory owned by this object. This object must stay
			// undisposed while that data is in use.
			bool v = mIndirectObject.GetStreamRawData(out outData, out outSize); GC.KeepAlive(this); return v;
		}

		internal void ClearStreamRawData()
		{
			mIndirectObject.ClearStreamRawData(); GC.KeepAlive(this);
		}

		#endregion

		#region Arrays

		/// <summary>
		/// Creates an array of IndirectObjects.
		/// </summary>
		internal static IndirectObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<IndirectObject>(inIDs, inObjects);
		}

		/// <summary>
		/// Creates an array of IndirectObjects.
		/// </summary>
		internal static ObjT[] MakeArray<ObjT>(int[] inIDs, ObjectSoup inObjects) where ObjT : IndirectObject
		{
			ObjT[] result = new ObjT[inIDs.Length];
			for (int ii = 0; ii < inIDs.Length; ii++)
			{
				// The result has one entry per ID, in the same order. An object that is not of
				// type ObjT becomes null in the array instead of raising an error.
				IndirectObject newObj = inObjects[inIDs[ii]];
				result[ii] = newObj as ObjT;
			}
			return result;
		}

		#endregion
	}
}
