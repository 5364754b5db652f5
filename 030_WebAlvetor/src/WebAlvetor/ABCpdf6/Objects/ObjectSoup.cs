/*
 * Presents a PDF's indirect objects, held in a native NSoup handle, as a non-generic IList of
 * IndirectObject wrappers. Reads go through the indexer, which builds wrappers with
 * IndirectObjectFactory and treats slot 0 as reserved; writes and Add store the wrapped native
 * object and mark the wrapper as owned by this collection. The explicit IList and ICollection
 * members forward to the typed methods. The owning Doc decides whether Dispose deletes the native
 * soup or just releases it.
 */
using System;
using System.Collections;

using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// The collection of IndirectObjects for a PDF.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("The collection of IndirectObjects for a PDF.")]
	internal sealed class ObjectSoup: System.Collections.IList, IDisposable
	{

		/// <summary>
		/// Native handle to the object table; every member reads or writes through it, and Dispose
		/// swaps it for an empty handle.
		/// </summary>
		NSoup mSoup;
		/// <summary>
		/// Owning document, or null when none was given or after Dispose; it supplies the Catalog
		/// index and the SyncRoot.
		/// </summary>
		Doc mDoc;

		internal ObjectSoup(NSoup inSoup, Doc inOwner)
		{
			mSoup = inSoup;
			mDoc = inOwner;
		}

		/// <summary>
		/// ObjectSoup destructor.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("ObjectSoup destructor.")]
		~ObjectSoup()
		{
			Dispose(false);
		}

		/// <summary>
		/// Dispose of the Collection.
		/// </summary>
		[System.ComponentModel.Description("Dispose of the Collection.")]
		[System.ComponentModel.Category("Settings")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The native soup is deleted only when there is no owning Doc; otherwise the handle is
		/// just dropped. In both cases mSoup is then empty, so a second call does nothing to the
		/// soup.
		/// </summary>
		internal void Dispose(bool disposing)
		{
			if(!mSoup.IsNull)
			{
				if(mDoc == null)
					mSoup.Delete();
				mSoup = new NSoup();
			}
			mDoc = null;
			// The KeepAlive calls after native calls throughout the class keep this object
			// reachable until the native call returns, so the finalizer cannot run partway through
			// it.
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Gets the number of items in the Collection.
		/// </summary>
		[System.ComponentModel.Description("Gets the number of items in the Collection.")]
		[System.ComponentModel.Category("Settings")]
		public int Count
		{
			get
			{
				int rtn = mSoup.Count;
				GC.KeepAlive(this);
				return rtn;
			}
		}

		/// <summary>
		/// Copies the objects in the Collection to an Array.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Copies the objects in the Collection to an Array.")]
		public void CopyTo(IndirectObject[] array, int index)
		{
			// Count is read once, so the loop copies a snapshot of the table.
			int i, count = mSoup.Count;
			GC.KeepAlive(this);

			for(i = 0; i < count; i++)
			{
				// Copying starts at slot 0 and includes empty slots as nulls. For example, with
				// Count 3 and index 5 the items land at array positions 5, 6 and 7.
				array.SetValue(this[i], index);
				index++;
			}
		}

		/// <summary>
		/// Gets or sets the object at the specified index.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Gets or sets the object at the specified index.")]
		public IndirectObject this[int index]
		{
			get
			{
				if(index < 0)
					throw new ArgumentOutOfRangeException("index");

				NIndirectObject io = mSoup.get_Item(index, null);
				GC.KeepAlive(this);

				// A null handle means the slot is empty and gives null. A minus-one handle means
				// the index is past the table and throws.
				if(io.IsNull)
					return null;
				else if(io.IsMinusOne)
					throw new ArgumentOutOfRangeException("index");
				else
					return IndirectObjectFactory.Create(io, this);
			}

			set
			{
				if(index < 0)
					throw new ArgumentOutOfRangeException("index");
				// Writes to slot 0 are silently ignored.
				if(index == 0)
					return;
				// A wrapper that already belongs to a collection is cloned, so the caller's object
				// stays with its first owner and the clone is stored here.
				if(value != null && value.mObjects != null)
					value = value.Clone();
				// Assigning null stores an empty native object, which clears the slot.
				NIndirectObject io = (value == null) ? new NIndirectObject() : value.mIndirectObject;

				mSoup.put_Item(index, io);
				GC.KeepAlive(this);
				GC.KeepAlive(value);
				// Ownership is recorded only after the native store succeeds.
				if(value != null)
					value.mObjects = this;
			}
		}

		/// <summary>
		/// Gives raw native access for internal callers. Index 0, negative indexes and indexes past
		/// the end all give an empty handle rather than an exception.
		/// </summary>
		internal NIndirectObject GetObjectPtr(int index)
		{
			NIndirectObject rtn = new NIndirectObject();
			if(index > 0)
			{
				rtn = mSoup.get_Item(index, null);
				GC.KeepAlive(this);
				if(rtn.IsMinusOne)
					rtn = new NIndirectObject();
			}

			return rtn;
		}

		/// <summary>
		/// Adds an object to the Collection.
		/// </summary>
		[System.ComponentModel.Description("Adds an object to the Collection.")]
		[System.ComponentModel.Category("Settings")]
		public int Add(IndirectObject value)
		{
			if(value != null && value.mObjects != null)
				value = value.Clone();
			NIndirectObject io = (value == null) ? new NIndirectObject() : value.mIndirectObject;
			// Add passes -2 rather than a position, and the int returned by the soup is returned
			// as the new object's index. The cloning and ownership rules match the indexer setter.
			int rtn = mSoup.put_Item(-2, io);

			GC.KeepAlive(this);
			GC.KeepAlive(value);
			if(value != null)
				value.mObjects = this;

			return rtn;
		}

		/// <summary>
		/// Removes all objects from the Collection.
		/// </summary>
		[System.ComponentModel.Description("Removes all objects from the Collection.")]
		[System.ComponentModel.Category("Settings")]
		public void Clear()
		{
			// Starts at 1, keeping slot 0 in line with the indexer setter, and uses a Count taken
			// before any removal.
			for(int count = Count, i = 1; i < count; i++)
				mSoup.Remove(i);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Determines whether the Collection contains a specific object.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Determines whether the Collection contains a specific object.")]
		public bool Contains(IndirectObject value)
		{
			// Contains only checks the slot at the object's own ID and compares it with Equals; it
			// does not search the table.
			if(value.ID < 0 || value.ID >= Count)
				return false;
			IndirectObject comp = this[value.ID];
			if(comp == null)
				return false;
			return comp.Equals(value);
		}

		/// <summary>
		/// Determines the index of a specific object.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Determines the index of a specific object.")]
		public int IndexOf(IndirectObject value)
		{
			// The index of an object is its ID, so IndexOf is just a Contains check.
			if(Contains(value))
				return value.ID;
			else
				return -1;
		}

		/// <summary>
		/// Inserts an object into the Collection at the specified position.
		/// </summary>
		[System.ComponentModel.Description("Inserts an object into the Collection at the specified position.")]
		[System.ComponentModel.Category("Settings")]
		public void Insert(int index, IndirectObject value)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Removes an object from the Collection.
		/// </summary>
		[System.ComponentModel.Description("Removes an object from the Collection.")]
		[System.ComponentModel.Category("Settings")]
		public void Remove(IndirectObject value)
		{
			if(Contains(value))
				RemoveAt(value.ID);
		}

		/// <summary>
		/// Removes an object at a specified position from the Collection.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Removes an object at a specified position from the Collection.")]
		public void RemoveAt(int index)
		{
			int current = mSoup.Remove(index);
			GC.KeepAlive(this);
			// The soup returns the index it removed; any other value is treated as an invalid
			// index.
			if(current != index)
				throw new ArgumentOutOfRangeException("index");
		}

		/// <summary>
		/// Gets an enumerator for the Collection.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Gets an enumerator for the Collection.")]
		public IEnumerator GetEnumerator()
		{
			return new IndirectObjectEnumerator(this);
		}

		/// <summary>
		/// The Catalog for the document.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The Catalog for the document.")]
		public Catalog Catalog
		{
			get
			{
				// The catalog is the object at the Doc's Root index. The result is null with no
				// Doc or when that object is not a Catalog.
				if(mDoc == null)
					return null;
				else
					return this[mDoc.Root] as Catalog;
			}
		}

		/// <summary>
		/// The Trailer or XRef for the document.
		/// </summary>
		[System.ComponentModel.Description("The Trailer or XRef for the document.")]
		[System.ComponentModel.Category("Settings")]
		public StreamObject Trailer
		{
			get
			{
				// The trailer is read from index -1. It is null when absent or when the object
				// there is not a StreamObject.
				NIndirectObject nio = mSoup.get_Item(-1, null);
				GC.KeepAlive(this);

				if(nio.IsNull || nio.IsMinusOne)
					return null;
				else
					return IndirectObjectFactory.Create(nio, this) as StreamObject;
			}
		}

		#region IList members
		bool IList.IsFixedSize
		{
			get { return false; }
		}

		bool IList.IsReadOnly
		{
			get { return false; }
		}

		object IList.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (IndirectObject)value; }
		}

		int IList.Add(object value)
		{
			return Add((IndirectObject)value);
		}

		void IList.Clear()
		{
			Clear();
		}

		bool IList.Contains(object value)
		{
			// A non-null object of another type is simply reported as absent, rather than failing
			// the cast.
			if(value != null && !(value is IndirectObject))
				return false;

			return Contains((IndirectObject)value);
		}

		int IList.IndexOf(object value)
		{
			if(value != null && !(value is IndirectObject))
				return -1;

			return IndexOf((IndirectObject)value);
		}

		void IList.Insert(int index, object value)
		{
			Insert(index, (IndirectObject)value);
		}

		void IList.Remove(object value)
		{
			// Values of other types are ignored instead of throwing.
			if(value == null || value is IndirectObject)
				Remove((IndirectObject)value);
		}

		void IList.RemoveAt(int index)
		{
			RemoveAt(index);
		}
		#endregion

		#region ICollection members

		int ICollection.Count
		{
			get { return Count; }
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			// Returns the owning Doc, which is null after Dispose.
			get { return mDoc; }
		}

		void ICollection.CopyTo(System.Array array, int index)
		{
			// Same snapshot copy as the typed CopyTo, but into any Array, with type checks left to
			// Array.SetValue.
			int i, count = mSoup.Count;
			GC.KeepAlive(this);

			for(i = 0; i < count; i++)
			{
				array.SetValue(this[i], index);
				index++;
			}
		}
		#endregion

		#region IEnumerable members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion

		internal Doc Doc
		{
			get { return mDoc; }
		}
	}
}
