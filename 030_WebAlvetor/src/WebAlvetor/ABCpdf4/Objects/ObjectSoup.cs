/*
 * Wraps a native object table (NSoup) as a non-generic IList of IndirectObject wrappers. Reads go
 * through the indexer, which fetches the native entry at an index and turns it into a typed
 * wrapper through IndirectObjectFactory, keyed on the native object's type code. Writes and Add
 * clone any object already attached to a collection, store its native handle, then point the
 * wrapper's mObjects back at this collection. The enumerator walks indices from zero until the
 * indexer throws. Trailer uses the special index -1, and Catalog uses the owning document's Root
 * ID.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using WebAlvetor.ABCpdf8.Internal;

#region WebAlvetor.ABCpdf4.Objects.ObjectSoup

namespace WebAlvetor.ABCpdf4.Objects
{
	using System.Collections;

	[Description("The collection of IndirectObjects for a PDF."), Category("Component")]
	sealed class ObjectSoup : IList, IDisposable
	{
		/// <summary>
		/// Native table handle; disposal replaces it with an empty NSoup so later IsNull checks see
		/// it as released.
		/// </summary>
		private NSoup mSoup;
		/// <summary>
		/// Owning document; while it is null the collection owns the native table and deletes it on
		/// disposal.
		/// </summary>
		private Doc mDoc;

#region Constructors, Destructors, and Factory

		internal ObjectSoup(NSoup inSoup, Doc inOwner)
		{
			mSoup = inSoup;
			mDoc = inOwner;
		}

		/// <summary>
		/// ObjectSoup destructor.
		/// </summary>
		[Description("ObjectSoup destructor."), Category("Settings")]
		~ObjectSoup()
		{
			// Dispose ignores its flag, so finalization does the same work as an explicit Dispose.
			Dispose(false);
		}

		/// <summary>
		/// Dispose of the Collection.
		/// </summary>
		[Description("Dispose of the Collection."), Category("Settings")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Deletes the native table only when no document owns it. Either way the handle is reset
		/// and the owner link dropped, so a second call finds IsNull true and leaves the table
		/// alone.
		/// </summary>
		internal void Dispose(bool disposing)
		{
			if (!mSoup.IsNull)
			{
				if (mDoc == null)
				{
					mSoup.Delete();
				}
				mSoup = new NSoup();
			}
			mDoc = null;
			GC.KeepAlive(this);
		}
		#endregion

	#region Attributes

		/// <summary>
		/// Gets the number of items in the Collection.
		/// </summary>
		[Description("Gets the number of items in the Collection."), Category("Settings")]
		public int Count
		{
			get
			{
				int retVal = mSoup.Count;
				GC.KeepAlive(this);
				return retVal;
			}
		}

		/// <summary>
		/// Copies the objects in the Collection to an Array.
		/// </summary>
		/// <param name="array">The target array.</param>
		/// <param name="index">The index of the target.</param>
		[Description("Copies the objects in the Collection to an Array."), Category("Settings")]
		public void CopyTo(IndirectObject[] array, int index)
		{
			int count = mSoup.Count;
			GC.KeepAlive(this);
			// Copies Count entries into the array starting at index; slots whose native object is
			// null are stored as null.
			for (int i = 0; i < count; i++)
			{
				array.SetValue(this[i], index);
				index++;
			}
		}

		/// <summary>
		/// Gets or sets the object at the specified index.
		/// </summary>
		[Description("Gets or sets the object at the specified index."), Category("Settings")]
		public IndirectObject this[int index]
		{
			get
			{
				// Negative indices are rejected here. The native call reports an empty slot with
				// IsNull, which is returned as null, and an index past the end with IsMinusOne,
				// which throws.
				if (index < 0) { throw new ArgumentOutOfRangeException("index"); }
				NIndirectObject obj = mSoup.get_Item(index, null);
				GC.KeepAlive(this);
				if (obj.IsNull) { return null; }
				if (obj.IsMinusOne) { throw new ArgumentOutOfRangeException("index"); }
				return IndirectObjectFactory.Create(obj, this);
			}
			set
			{
				if (index < 0) { throw new ArgumentOutOfRangeException("index"); }
				// Writes to index 0 are ignored without error.
				if (index == 0) { return; }
				// An object already in a collection is cloned, so two collections never share one
				// native object; the copy is what gets stored and rebound.
				if (value != null && value.mObjects != null)
				{
					value = value.Clone();
				}
				// A null value stores an empty native handle, which clears the slot.
				NIndirectObject obj = (value == null? new NIndirectObject(): value.mIndirectObject);
				mSoup.put_Item(index, obj);
				GC.KeepAlive(this);
				// Keeps the wrapper, and so its native handle, alive until the native store has
				// finished.
				GC.KeepAlive(value);
				if (value != null)
				{
					// Rebinds the wrapper so its later ID lookups, such as Catalog.Pages, resolve
					// against this collection.
					value.mObjects = this;
				}
			}
		}
#endregion

#region Methods

		/// <summary>
		/// Adds an object to the Collection.
		/// </summary>
		/// <param name="value">The object.</param>
		/// <returns>The index where the object is stored.</returns>
		[Description("Adds an object to the Collection."), Category("Settings")]
		public int Add(IndirectObject value)
		{
			if (value != null && value.mObjects != null)
			{
				value = value.Clone();
			}
			NIndirectObject obj = (value == null? new NIndirectObject(): value.mIndirectObject);
			// Index -2 asks the native table to append; the returned slot number is the index
			// reported to the caller.
			int retVal = mSoup.put_Item(-2, obj);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
			if (value != null)
			{
				value.mObjects = this;
			}
			return retVal;
		}

		/// <summary>
		/// Removes all objects from the Collection.
		/// </summary>
		[Description("Removes all objects from the Collection."), Category("Settings")]
		public void Clear()
		{
			int count = Count;
			// Starts at 1, so the entry at index 0 survives, matching the setter's refusal to
			// write index 0.
			for (int i = 1; i < count; i++)
			{
				mSoup.Remove(i);
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Determines whether the Collection contains a specific object.
		/// </summary>
		/// <param name="value">The object.</param>
		/// <returns>True if the object is contained in the Collection.</returns>
		[Description("Determines whether the Collection contains a specific object."), Category("Settings")]
		public bool Contains(IndirectObject value)
		{
			if (value == null) { return false; }
			// Membership is decided by the object's own ID: the slot at that ID is fetched and
			// compared with Equals. For example, an object with ID 5 in a collection whose Count
			// is 3 returns false without any native lookup.
			if (value.ID < 0 || value.ID >= Count) { return false; }
			IndirectObject test = this[value.ID];
			if (test == null) { return false; }
			return test.Equals(value);
		}

		/// <summary>
		/// Determines the index of a specific object.
		/// </summary>
		/// <param name="value">The object.</param>
		/// <returns>The objects index, or -1 if it doesn't exist.</returns>
		[Description("Determines the index of a specific object."), Category("Settings")]
		public int IndexOf(IndirectObject value)
		{
			if (Contains(value))
			{
				return value.ID;
			}
			return -1;
		}

		/// <summary>
		/// Inserts an object into the Collection at the specified position.
		/// </summary>
		/// <param name="index">The position.</param>
		/// <param name="value">The object.</param>
		[Description("Inserts an object into the Collection at the specified position."), Category("Settings")]
		public void Insert(int index, IndirectObject value)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Removes an object from the Collection.
		/// </summary>
		/// <param name="value">The object.</param>
		[Description("Removes an object from the Collection."), Category("Settings")]
		public void Remove(IndirectObject value)
		{
			if (Contains(value))
			{
				RemoveAt(value.ID);
			}
		}

		/// <summary>
		/// Removes an object at a specified position from the Collection.
		/// </summary>
		/// <param name="index">The position.</param>
		[Description("Removes an object at a specified position from the Collection."), Category("Settings")]
		public void RemoveAt(int index)
		{
			// The native removal returns the index it removed; any other result means the index
			// was not valid.
			int check = mSoup.Remove(index);
			GC.KeepAlive(this);
			if (check != index)
			{
				throw new ArgumentOutOfRangeException("index");
			}
		}

		/// <summary>
		/// Gets an enumerator for the Collection.
		/// </summary>
		/// <returns>The enumerator.</returns>
		[Description("Gets an enumerator for the Collection."), Category("Settings")]
		public IEnumerator GetEnumerator()
		{
			return new IndirectObjectEnumerator(this);
		}
#endregion

#region Properties

		/// <summary>
		/// The Catalog for the document.
		/// </summary>
		[Description("The Catalog for the document."), Category("Settings")]
		public WebAlvetor.ABCpdf4.Objects.Catalog Catalog
		{
			get
			{
				if (mDoc != null)
				{
					// The document's Root ID selects the entry; the result is null if that entry
					// is not a Catalog.
					return this[mDoc.Root] as WebAlvetor.ABCpdf4.Objects.Catalog;
				}
				return null;
			}
		}

		/// <summary>
		/// The Trailer or XRef for the document.
		/// </summary>
		[Description("The Trailer or XRef for the document."), Category("Settings")]
		public StreamObject Trailer
		{
			get
			{
				// Index -1 addresses the trailer or XRef entry rather than a numbered object.
				NIndirectObject obj = mSoup.get_Item(-1, null);
				GC.KeepAlive(this);
				if (obj.IsNull || obj.IsMinusOne) { return null; }
				return IndirectObjectFactory.Create(obj, this) as StreamObject;
			}
		}
#endregion

#region Explicit Implementations

		bool IList.IsFixedSize
		{
			get
			{
				return false;
			}
		}

		bool IList.IsReadOnly
		{
			get
			{
				return false;
			}
		}

		object IList.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				this[index] = (IndirectObject)value;
			}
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
			// Values of other types are reported as absent instead of failing the cast. Null
			// passes through to Contains, which returns false.
			if (value != null && !(value is IndirectObject))
			{
				return false;
			}
			return Contains((IndirectObject)value);
		}

		int IList.IndexOf(object value)
		{
			if (value != null && !(value is IndirectObject))
			{
				return -1;
			}
			return IndexOf((IndirectObject)value);
		}

		void IList.Insert(int index, object value)
		{
			Insert(index, (IndirectObject)value);
		}

		void IList.Remove(object value)
		{
			// Values of other types are ignored without error.
			if (value == null || value is IndirectObject)
			{
				Remove((IndirectObject)value);
			}
		}

		void IList.RemoveAt(int index)
		{
			RemoveAt(index);
		}

		int ICollection.Count
		{
			get
			{
				return Count;
			}
		}

		bool ICollection.IsSynchronized
		{
			get
			{
				return false;
			}
		}

		object ICollection.SyncRoot
		{
			get
			{
				// Locks on the owning document, which is null once disposed or when the collection
				// has no owner.
				return mDoc;
			}
		}

		void ICollection.CopyTo(Array array, int index)
		{
			int count = mSoup.Count;
			GC.KeepAlive(this);
			for (int i = 0; i < count; i++)
			{
				array.SetValue(this[i], index);
				index++;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
#endregion
	}
}

namespace WebAlvetor.ABCpdf4.Objects
{
	using System.Collections;

	internal sealed class IndirectObjectEnumerator : IEnumerator
	{
		private ObjectSoup mCollection;
		/// <summary>
		/// Starts at -1 so the first MoveNext reads index 0.
		/// </summary>
		private int mIndex;
		private IndirectObject mItem;

		public IndirectObjectEnumerator(ObjectSoup col)
		{
			mCollection = col;
			mIndex = -1;
			mItem = null;
		}

		object IEnumerator.Current
		{
			get
			{
				return mItem;
			}
		}

		bool IEnumerator.MoveNext()
		{
			mIndex++;
			mItem = null;
			try
			{
				// Iteration stops at the first index the indexer rejects. Empty slots give a null
				// Current and iteration continues past them.
				mItem = mCollection[mIndex];
			}
			catch (ArgumentOutOfRangeException)
			{
				return false;
			}
			return true;
		}

		void IEnumerator.Reset()
		{
			mIndex = -1;
			mItem = null;
		}
	}

	internal static class IndirectObjectFactory
	{
		internal static IndirectObject Create(NIndirectObject inIndirectObject, ObjectSoup inObjects)
		{
			int type = inIndirectObject.Type;
			// Maps the native object's numeric type code to a wrapper class. Several codes share
			// StreamObject, and any code not listed gets a plain IndirectObject.
			switch (type)
			{
			case 1667331169: return new Catalog(inIndirectObject, inObjects);
			case 1885431667: return new Pages(inIndirectObject, inObjects);
			case 1885431653: return new Page(inIndirectObject, inObjects);
			case 1634627183: return new Annotation(inIndirectObject, inObjects);
			case 1937011309: return new StreamObject(inIndirectObject, inObjects);
			case 1869968492: return new Outline(inIndirectObject, inObjects);
			case 1718578804: return new FontObject(inIndirectObject, inObjects);
			case 1651470187: return new Bookmark(inIndirectObject, inObjects);
			case 1768776039: return new ImageLayer(inIndirectObject, inObjects);
			case 1785750887: return new PixMap(inIndirectObject, inObjects);
			case 1952807028: return new TextLayer(inIndirectObject, inObjects);
			case 1818848869: return new GraphicLayer(inIndirectObject, inObjects);
			case 2003135846: return new ViewLayer(inIndirectObject, inObjects);
			case 1667326836: return new StreamObject(inIndirectObject, inObjects);
			case 1735551332: return new StreamObject(inIndirectObject, inObjects);
			case 2003136627: return new StreamObject(inIndirectObject, inObjects);
			case 1668246643: return new ColorSpace(inIndirectObject, inObjects);
			case 1768121200: return new IccProfile(inIndirectObject, inObjects);
			case 2020762982: return new StreamObject(inIndirectObject, inObjects);
			case 1735553908: return new GraphicsState(inIndirectObject, inObjects);
			case 1868723060: return new StreamObject(inIndirectObject, inObjects);
			case 1719168866: return new StreamObject(inIndirectObject, inObjects);
			case 1953067105: return new StreamObject(inIndirectObject, inObjects);
			case 1936943201: return new StreamObject(inIndirectObject, inObjects);
			case 1936094574: return new StreamObject(inIndirectObject, inObjects);
			default: return new IndirectObject(inIndirectObject, inObjects);
			}
		}
		internal static IndirectObject Copy(NIndirectObject inIndirectObject)
		{
			NIndirectObject copy = inIndirectObject.Clone();
			// The clone is wrapped with no collection, so it is detached; Add or the indexer then
			// stores it without cloning it a second time.
			IndirectObject retVal = Create(copy, null);
			return retVal;
		}
	}
}
#endregion
