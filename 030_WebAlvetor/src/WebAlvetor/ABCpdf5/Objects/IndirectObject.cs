using System;
using WebAlvetor.ABCpdf8.Internal;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf5.Objects
{
	/// <summary>
	/// <para>A PDF Indirect Object.</para>
	/// </summary>
	[Description("A PDF Indirect Object."), Category("Component")]
	internal class IndirectObject : ICloneable, IDisposable
	{
		#region public and/or internal members

		/// <summary>
		/// <para>Construct an appropriate type of IndirectObject given a string value.</para>
		/// </summary>
		[Description("Construct an appropriate type of IndirectObject given a string value."), Category("Settings")]
		public static IndirectObject FromString(string value)
		{
			NIndirectObject indirectObject = NIndirectObject.NewFromString(value);
			// A null soup means the created object does not belong to any ObjectSoup, so members
			// that need one, such as ColorSpace.IccProfile, will be limited.
			return IndirectObjectFactory.Create(indirectObject, null);
		}

		#endregion

		#region protected and cached members

		internal NIndirectObject mIndirectObject;
		internal ObjectSoup mObjects;

		#endregion

		#region member factory methods

		internal IndirectObject(NIndirectObject inIndirectObject, ObjectSoup objects)
		{
			mIndirectObject = inIndirectObject;
			mObjects = objects;
		}

		#endregion

		#region constructors
		
		/// <summary>
		/// <para>IndirectObject constructor.</para>
		/// </summary>
		[Description("IndirectObject constructor."), Category("Settings")]
		public IndirectObject()
		{
			// Created detached with no soup; ID-based lookups on this object will not resolve.
			mIndirectObject = NIndirectObject.NewFromString(null);
			mObjects = null;
			GC.KeepAlive(this);
		}

		#endregion

		#region destructors
		/// <summary>
		/// <para>IndirectObject destructor.</para>
		/// </summary>
		[Description("IndirectObject destructor."), Category("Settings")]
		~IndirectObject()
		{
			Dispose(false);
		}

		/// <summary>
		/// <para>Whether the two IndirectObjects are the same.</para>
		/// </summary>
		[Description("Whether the two IndirectObjects are the same."), Category("Settings")]
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			// Objects of different wrapper types are never equal, even when they share a native
			// hash.
			if (GetType() != obj.GetType()) return false;
			IndirectObject other = (IndirectObject) obj;
			// Equality uses only the native hash, and GetHashCode uses the same value, which keeps
			// the two consistent.
			bool v = (mIndirectObject.Hash == other.mIndirectObject.Hash);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return v;
		}

		/// <summary>
		/// <para>Creates a deep copy of the current IndirectObject.</para>
		/// </summary>
		[Description("Creates a deep copy of the current IndirectObject."), Category("Settings")]
		public IndirectObject Clone()
		{
			// The copy is built from the native object alone and is not placed in this object's
			// soup.
			IndirectObject v = IndirectObjectFactory.Copy(mIndirectObject);
			GC.KeepAlive(this);
			return v;
		}

		/// <summary>
		/// <para>A hash code for the IndirectObject.</para>
		/// </summary>
		[Description("A hash code for the IndirectObject."), Category("Settings")]
		public override int GetHashCode()
		{
			int v = mIndirectObject.Hash;
			GC.KeepAlive(this);
			return v;
		}

		/// <summary>
		/// <para>The string representation of the IndirectObject.</para>
		/// </summary>
		[Description("The string representation of the IndirectObject."), Category("Settings")]
		public override string ToString()
		{
			string v = mIndirectObject.get_PropString(ObjectMethod.Value, 0);
			GC.KeepAlive(this);
			return v;
		}

		/// <summary>
		/// <para>Dispose of the IndirectObject.</para>
		/// </summary>
		[Description("Dispose of the IndirectObject."), Category("Settings")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// <para>Dispose of the IndirectObject.</para>
		/// </summary>
		[Description("Dispose of the IndirectObject."), Category("Settings")]
		protected virtual void Dispose(bool disposing)
		{
			if (!mIndirectObject.IsNull)
			{
				// This deletes the native object even when it came from a soup, and the reset
				// makes repeated disposal a no-op.
				mIndirectObject.Delete();
				mIndirectObject = new NIndirectObject();
			}
			GC.KeepAlive(this);
		}

		#endregion

		#region properties

		/// <summary>
		/// <para>The ID of the PDF object.</para>
		/// </summary>
		[Description("The ID of the PDF object."), Category("Settings")]
		public int ID
		{
			get
			{
				int v = mIndirectObject.ID;
				GC.KeepAlive(this);
				return v;
			}
		}

		/// <summary>
		/// <para>The Generation of the PDF object.</para>
		/// </summary>
		[Description("The Generation of the PDF object."), Category("Settings")]
		public int Gen
		{
			get
			{
				int v = mIndirectObject.Gen;
				GC.KeepAlive(this);
				return v;
			}
		}

		/// <summary>
		/// <para>The minimum version of the PDF specification required to support this object.</para>
		/// </summary>
		[Description("The minimum version of the PDF specification required to support this object."), Category("Settings")]
		public int Version
		{
			get
			{
				int v = mIndirectObject.Version;
				GC.KeepAlive(this);
				return v;
			}
			set
			{
				mIndirectObject.Version = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// <para>Whether the IndirectObject is currently alive.</para>
		/// </summary>
		[Description("Whether the IndirectObject is currently alive."), Category("Settings")]
		public bool Alive
		{
			get
			{
				int v = mIndirectObject.Alive;
				GC.KeepAlive(this);
				return (v != 0);
			}
		}

		/// <summary>
		/// <para>The atom contained by the IndirectObject.</para>
		/// </summary>
		[Description("The atom contained by the IndirectObject."), Category("Settings")]
		public WebAlvetor.ABCpdf5.Atoms.Atom Atom
		{
			get
			{
				NAtom v = mIndirectObject.get_Atom();
				GC.KeepAlive(this);
				return WebAlvetor.ABCpdf5.Atoms.Atom.CreateFromIntPtr(v);
			}
			set
			{
				// This compares an Atom with an IndirectObject. Because Equals requires the same
				// type, this check cannot succeed, so the assignment always proceeds.
				if (Equals(value)) return;
				// The atom is first converted by GetInsertable, and the converted atom's native
				// handle is the one stored.
				value = value.GetInsertable();
				mIndirectObject.set_Atom(value.mAtom);
				GC.KeepAlive(this);
				GC.KeepAlive(value);
			}
		}

		#endregion

		#region methods
		object ICloneable.Clone()
		{
			return Clone();
		}

		#endregion

		#region static helpers

		internal static IndirectObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<IndirectObject>(inIDs, inObjects);
		}

		internal static ObjT[] MakeArray<ObjT>(int[] inIDs, ObjectSoup inObjects) where ObjT: IndirectObject
		{
			// A null ID list or null soup gives a null array, not an empty one.
			if (inIDs == null || inObjects == null) return null;
			ObjT[] array = new ObjT[inIDs.Length];
			for (int i = 0; i < inIDs.Length; i++)
			{
                IndirectObject obj = inObjects[inIDs[i]];
				// Entries whose object is not an ObjT become null, so the result keeps the same
				// length and order as inIDs.
				array[i] = obj as ObjT;
			}
			return array;
		}

		#endregion
	}
}
