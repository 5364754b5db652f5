/*
 * Wraps a native PDF object table so it can be used as a .NET list of IndirectObject, where each
 * object's ID is also its index in the list. The indexer, Add, the Remove methods and the trailer
 * getter all pass through the native soup handle mSoup. Objects it hands back are wrapped by
 * IndirectObjectFactory and point back at this collection. Index 0 is kept as a placeholder slot,
 * and the trailer is read through the native index -1. After each native call, GC.KeepAlive keeps
 * the finalizer from deleting the soup while that call is still running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using WebAlvetor.ABCpdf8.Atoms;

namespace WebAlvetor.ABCpdf8.Objects
{
	/// <summary>
	/// A sealed list of indirect objects. Positions are object IDs, so removing an object does not
	/// shift the others.
	/// </summary>
	[Category("Component")]
	[Description("The collection of IndirectObjects for a PDF.")]
	internal sealed class ObjectSoup : IList<IndirectObject>, IList, IDisposable
	{
		/// <summary>
		/// Native handle to the object table. Dispose resets it to a default-constructed handle,
		/// which IsNull reports as null.
		/// </summary>
		internal Internal.NSoup mSoup;
		/// <summary>
		/// Owning document. When it is null, this instance owns mSoup and deletes it on disposal.
		/// </summary>
		private Doc mDoc;

		internal ObjectSoup(Internal.NSoup inSoup, Doc inOwner)
		{
			mSoup = inSoup;
            mDoc = inOwner; // can be null
		}

		[Description("ObjectSoup destructor.")]
		[Category("Settings")]
		~ObjectSoup()
		{
			Dispose(false);
		}

		// IDisposable
		[Category("Settings")]
		[Description("Dispose of the Collection.")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this); // must be last
		}
		/// <summary>
		/// Runs from both Dispose and the finalizer. The native soup is deleted only when there is
		/// no owning Doc, because otherwise the document owns it. A second call does nothing to the
		/// soup, since mSoup is already null.
		/// </summary>
		internal void Dispose(bool disposing)
		{
			if (!mSoup.IsNull)
			{
				if (mDoc == null) { mSoup.Delete(); }
				mSoup = new Internal.NSoup(); // now null
			}
            
            mDoc = null;
   
           	// ObjectSoup is used in _Managed
			GC.KeepAlive(this);
		}

		// IList
		[Category("Settings")]
		[Description("Gets the number of items in the Collection.")]
		public int Count
		{
			// Each native read is followed by KeepAlive so the finalizer cannot free mSoup before
			// the call returns.
			get
			{
				int val = mSoup.Count;
				GC.KeepAlive(this); // ObjectSoup is used in _Managed
				return val;
			}
		}

		// IList
		[Category("Settings")]
		[Description("Copies the objects in the Collection to an Array.")]
		public void CopyTo(IndirectObject[] array, int index)
		{
			// The copy starts at slot 0, so the array gets Count entries, and some of them may be
			// null for empty IDs.
			for (int i = 0, n = Count; i < n; i++)
			{
				array.SetValue(this[i], index);
				index++;
			}
		}

		// IList
		[Category("Settings")]
		[Description("Gets or sets the object at the specified index.")]
		public IndirectObject this[int index]
		{
			get
			{
				return GetObject(index, null);
			}
			set
			{
				// Negative IDs are rejected. Writing to slot 0 is silently ignored, which keeps
				// the reserved placeholder in place.
				if (index < 0) { throw new ArgumentOutOfRangeException("index"); }
				if (index == 0) { return; }

				// objects remember their owner, so copy before use
				if (value != null && value.mObjects != null)
				{
					// An object that already belongs to a soup is cloned, so the caller's instance
					// keeps its original owner. The clone is what gets stored and re-owned.
					value = value.Clone();
				}

				// Assigning null stores an empty native object at that ID.
				Internal.NIndirectObject obj = (value == null)
					? new Internal.NIndirectObject()
					: value.mIndirectObject;

				mSoup.put_Item(index, obj);

				// ObjectSoup is used in _Managed
				GC.KeepAlive(this); 
				GC.KeepAlive(value); // IndirectObject is used in _Managed

				// Ownership is recorded only after the native store, so mObjects points to this
				// soup only once the object is actually in it.
				if (value != null) { value.mObjects = this; }
			}
		}

		/// <summary>
		/// Returns the raw native handle with no validator callback. For IDs of 0 or below, or for
		/// an out-of-range marker, it returns an empty handle instead of throwing.
		/// </summary>
		internal Internal.NIndirectObject GetObjectPtr(int index)
		{
			Internal.NIndirectObject obj = new Internal.NIndirectObject();

			if (index > 0)
			{
				// called a lot, so callbacks turned off for speed
				obj = mSoup.get_Item(index, null);

				GC.KeepAlive(this); // ObjectSoup is used in _Managed

				if (obj.IsMinusOne) { obj = new Internal.NIndirectObject(); }
			}

			return obj;
		}

		/// <summary>
		/// Unlike GetObjectPtr, an ID that is out of range throws here, while an empty slot returns
		/// null. The validator is passed through to the native lookup.
		/// </summary>
		internal IndirectObject GetObject(int index, Internal.ManagedResource.ManagedResourceManager.InvokeDelegate validator)
		{
			if (index < 0) { throw new ArgumentOutOfRangeException("index"); }
            
			Internal.NIndirectObject obj = mSoup.get_Item(index, validator);    
        
         	// ObjectSoup is used in _Managed
			GC.KeepAlive(this); 
                        
			if (obj.IsNull) { return null; }
			if (obj.IsMinusOne) { throw new ArgumentOutOfRangeException("index"); }

			return IndirectObjectFactory.Create(obj, this);
		}

		internal StreamObject GetTrailer(Internal.ManagedResource.ManagedResourceManager.InvokeDelegate validator)
		{
			// Native index -1 selects the trailer. If it is missing, or is not a StreamObject, the
			// result is null.
			Internal.NIndirectObject trailer = mSoup.get_Item(-1, validator);
        
        	// ObjectSoup is used in _Managed
			GC.KeepAlive(this); 
                        
			if (trailer.IsNull || trailer.IsMinusOne) { return null; }
            
			return (IndirectObjectFactory.Create(trailer, this) as StreamObject);
		}

		/// <summary>
		/// Returns the last RefAtom followed in the chain, or null if the atom was not a reference
		/// or could not be resolved.
		/// </summary>
		internal RefAtom ResolveRef(Atom atom)
		{
			RefAtom refAtom;
			ResolveObject(ref atom, out refAtom);
			return refAtom; // return ref atom
		}

		/// <summary>
		/// Returns the final non-reference atom. An atom that is not a RefAtom comes back
		/// unchanged, and a broken or circular chain gives null.
		/// </summary>
		internal Atom Resolve(Atom atom)
		{
			RefAtom refAtom;
			ResolveObject(ref atom, out refAtom);
			return atom; // return non-ref atom
		}

		internal IndirectObject ResolveObject(Atom atom)
		{
			RefAtom refAtom;
			return ResolveObject(ref atom, out refAtom);
		}

		/// <summary>
		/// Follows reference chains. Example: a ref to 5, whose atom is a ref to 7, whose atom is a
		/// dictionary, yields object 7, with atom set to the dictionary and outRefAtom set to the
		/// ref to 7. If the input is not a ref, obj and outRefAtom stay null.
		/// </summary>
		internal IndirectObject ResolveObject(ref Atom atom, out RefAtom outRefAtom)
		{
			RefAtom refAtom = null;
			IndirectObject obj = null;
			int count = 0;
			while (atom is RefAtom)
			{
				// guard against circular refs
				if (++count > 11) { atom = null; outRefAtom = null; return null; }

				refAtom = (RefAtom)atom;
				obj = this[refAtom.ID];

				if (obj == null) { atom = null; outRefAtom = null; return null; }

				atom = obj.Atom; // unwrap refatom
			}
			outRefAtom = refAtom;
			return obj;
		}

		// IList
		[Category("Settings")]
		[Description("Adds an object to the Collection.")]
		public int Add(IndirectObject value)
		{
			// objects remember their owner, so copy before use
			if (value != null && value.mObjects != null)
			{
				value = value.Clone();
			}

			Internal.NIndirectObject obj = (value == null)
				? new Internal.NIndirectObject()
				: value.mIndirectObject;
			// Index -2 asks the native soup to append, and the new object ID is returned.
			int id = mSoup.put_Item(-2, obj);

			// ObjectSoup is used in _Managed
			GC.KeepAlive(this);
			GC.KeepAlive(value); // IndirectObject is used in _Managed

			if (value != null) { value.mObjects = this; }

			return id;
		}

		// IList
		[Category("Settings")]
		[Description("Removes all objects from the Collection.")]
		public void Clear()
		{
			// leave object 0 on - some functions rely on it being there
			for (int i = 1, n = Count; i < n; i++)
			{
				mSoup.Remove(i);
			}

			GC.KeepAlive(this); // ObjectSoup is used in _Managed
		}

		// IList
		[Category("Settings")]
		[Description("Determines whether the Collection contains a specific object.")]
		public bool Contains(IndirectObject value)
		{
			// Membership means the slot at value.ID holds an object equal to value, not that the
			// same reference is stored there.
			if (value.ID < 0 || value.ID >= Count) { return false; }
			IndirectObject obj = this[value.ID];
			if (obj == null) { return false; }
			return obj.Equals(value);
		}

		// IList
		[Category("Settings")]
		[Description("Determines the index of a specific object.")]
		public int IndexOf(IndirectObject value)
		{
			// A contained object's index is simply its ID.
			return (Contains(value)) ? value.ID : -1;
		}

		// IList
		[Category("Settings")]
		[Description("Inserts an object into the Collection at the specified position.")]
		public void Insert(int index, IndirectObject value)
		{
			// Objects cannot be placed at a chosen position; use Add or the indexer instead.
			throw new NotSupportedException();
		}

		// IList
		[Category("Settings")]
		[Description("Removes an object from the Collection.")]
		public bool Remove(IndirectObject value)
		{
			if (!Contains(value)) { return false; }
			RemoveAt(value.ID);
			return true;
		}

		// IList
		[Category("Settings")]
		[Description("Removes an object at a specified position from the Collection.")]
		public void RemoveAt(int index)
		{
			int test = mSoup.Remove(index);
			GC.KeepAlive(this); // ObjectSoup is used in _Managed
			// The native Remove returns the ID it removed. Any other result means the index was
			// not valid.
			if (test != index) { throw new ArgumentOutOfRangeException("index"); }
		}

		// IList
		[Category("Settings")]
		[Description("Gets an enumerator for the Collection.")]
		public IEnumerator<IndirectObject> GetEnumerator()
		{
			return new IndirectObjectEnumerator(this);
		}

		[Category("Settings")]
		[Description("The Catalog for the document.")]
		public Catalog Catalog
		{
			get
			{
				// The document's Root value is used as the catalog's object ID. The result is null
				// when there is no owning Doc, or when that slot is not a Catalog.
				return (mDoc == null) ? null : this[mDoc.Root] as Catalog;
			}
		}

		[Category("Settings")]
		[Description("The Trailer or XRef for the document.")]
		public StreamObject Trailer
		{
			get
			{
				return GetTrailer(null);
			}
        }
        
		#region IList<> Members
		bool ICollection<IndirectObject>.IsReadOnly { get { return false; } }
		void ICollection<IndirectObject>.Add(IndirectObject value) { this.Add(value); }
		#endregion

		#region IList Members
		bool IList.IsFixedSize { get { return false; } }
		bool IList.IsReadOnly { get { return false; } }
		object IList.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (IndirectObject)value; }
		}
		int IList.Add(object value) { return this.Add( (IndirectObject)value); }
		bool IList.Contains(object value)
		{
			return (value == null || value is IndirectObject) ? Contains((IndirectObject)value) : false;
		}
		int IList.IndexOf(object value)
		{
			return (value == null || value is IndirectObject) ? IndexOf((IndirectObject)value) : -1;
		}
		void IList.Insert(int index, object value) { Insert(index, (IndirectObject)value); }
		void IList.Remove(object value)
		{
			if (value == null || value is IndirectObject) { Remove((IndirectObject)value); }
		}
		#endregion

		#region ICollection Members
		bool ICollection.IsSynchronized { get { return false; } }
		/// <summary>
		/// Returns the owning Doc, which is null for a soup without an owner.
		/// </summary>
		object ICollection.SyncRoot { get { return mDoc; } }
		void ICollection.CopyTo(Array array, int index)
		{
			for (int i = 0, n = Count; i < n; i++)
			{
				array.SetValue(this[i], index);
				index++;
			}
		}
		#endregion

		// IEnumerable
		IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }

		internal Doc Doc { get { return mDoc; } }
	}

	#region IndirectObjectEnumerator

	internal sealed class IndirectObjectEnumerator : IEnumerator<IndirectObject>, IEnumerator
	{
		private ObjectSoup mArray;
		private int mIndex;
		private int mCount;
		private IndirectObject mItem;

		public IndirectObjectEnumerator(ObjectSoup col)
		{
			mArray = col;
			mIndex = -1;
			// The count is taken once at construction, and MoveNext compares against it on every
			// step to detect changes to the size.
			mCount = mArray.Count;
			mItem = null;
		}

		// IDisposable
		void IDisposable.Dispose() { }

		// IEnumerator
		public IndirectObject Current { get { return mItem; } }
		Object IEnumerator.Current { get { return this.Current; } }
		public bool MoveNext()
		{
			++mIndex;

			mItem = null;

			// If objects are added or the count changes during enumeration, the enumeration stops
			// with an exception.
			if (mCount != mArray.Count) throw new InvalidOperationException();
			if (mIndex >= mCount || mIndex < 0)
				return false;
			else
			{
				// use mArray[] to wrap up C++ object
				mItem = mArray[mIndex];
                return true; 
			}
		}
		public void Reset()
		{
			// Reset does not take a new count, so a size change since construction still throws on
			// the next MoveNext.
			mIndex = -1;
			mItem = null;
        }
    }


	#endregion
}
