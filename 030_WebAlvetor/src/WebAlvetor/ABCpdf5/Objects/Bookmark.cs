/*
 * Wraps an outline item held in a native indirect object and exposes its child bookmarks as a
 * list. The children are cached in mKids, which Refresh fills lazily from the native Kids id
 * string. Every list member loads the cache first if it is null, then edits both the native object
 * (Insert, Attach, Detach) and the cached array, so the two stay in step. Parent is read from the
 * native object each time, while mParent is only set by Refresh. BookmarkEnumerator walks the
 * children by index through Count and the indexer.
 */
using System;
using System.Collections;
using System.ComponentModel;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf5.Objects
{
	/// <summary>
	/// The Bookmark object.
	/// </summary>
	[Description("A bookmark or outline item.")]
	[Category("Component")]
	internal class Bookmark : IndirectObject, IList, ICollection, IEnumerable
	{
		/// <summary>
		/// Cached children; null means not yet loaded, and each list member checks for that and
		/// calls Refresh. Refresh tolerates null entries in this array.
		/// </summary>
		internal Bookmark[] mKids;
		/// <summary>
		/// Set by Refresh on each non-null child; the Parent property does not read this field but
		/// asks the native object instead.
		/// </summary>
		internal Bookmark mParent;

		internal Bookmark(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
			// empty
		}

		internal static new Bookmark Create()
		{
			// Builds a new bookmark from a PDF dictionary with an empty title and a parent
			// reference to object 0; the cast assumes FromString yields a Bookmark for this
			// dictionary.
			return (Bookmark)FromString("<< /Title () /Parent 0 0 R >>");
		}

		#region -- IndirectObject --

		/// <summary>
		/// Whether the bookmark appears open or closed.
		/// </summary>
		[Description("Whether the bookmark appears open or closed."), Category("Settings")]
		public virtual bool Open
		{
			get
			{
				int tmp = mIndirectObject.get_PropInt32(ObjectMethod.Open, 0);
				GC.KeepAlive(this);
				// Any nonzero native value counts as open; the setter stores 1 or 0.
				return tmp != 0;
			}
			set
			{
				mIndirectObject.set_PropInt32(ObjectMethod.Open, 0, value ? 1 : 0);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The parent of this bookmark.
		/// </summary>
		[Category("Settings")]
		[Description("The parent of this bookmark.")]
		public virtual Bookmark Parent
		{
			get
			{
				if (mObjects == null) return null;
				// The native parent id is resolved through the object soup; the result is null if
				// there is no soup or the object at that id is not a Bookmark.
				int id = mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0);
				GC.KeepAlive(this);
				return mObjects[id] as Bookmark;
			}
		}

		/// <summary>
		/// The destination Page associated with this bookmark.
		/// </summary>
		[Description("The destination Page associated with this bookmark."), Category("Settings")]
		public virtual Page Page
		{
			get
			{
				// Goes through PageID, so the result is null when the stored id does not resolve
				// to a Page.
				if (mObjects != null) return mObjects[PageID] as Page;
				return null;
			}
			set
			{
				// Clearing the page stores id 0.
				PageID = value != null ? value.ID : 0;
			}
		}

		/// <summary>
		/// The destination Page ID associated with this bookmark.
		/// </summary>
		[Description("The destination Page ID associated with this bookmark."), Category("Settings")]
		public virtual int PageID
		{
			get
			{
				int tmp = mIndirectObject.get_PropInt32(ObjectMethod.Page, 0);
				GC.KeepAlive(this);
				return tmp;
			}
			set
			{
				mIndirectObject.set_PropInt32(ObjectMethod.Page, 0, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The bookmark title to be displayed on screen.
		/// </summary>
		[Category("Settings"), Description("The bookmark title to be displayed on screen.")]
		public virtual string Title
		{
			get
			{
				string tmp = mIndirectObject.get_PropString(ObjectMethod.Title, 0);
				GC.KeepAlive(this);
				return tmp;
			}
			set
			{
				mIndirectObject.set_PropString(ObjectMethod.Title, 0, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Refresh and reload the document bookmarks.
		/// </summary>
		[Description("Refresh and reload the document bookmarks."), Category("Settings")]
		public virtual void Refresh()
		{
			// Replaces the whole cache with bookmarks resolved from the native child id list, so
			// Bookmark objects held from an earlier Refresh are no longer the cached ones.
			string tmp = mIndirectObject.get_PropString(ObjectMethod.Kids, 0);
			GC.KeepAlive(this);
			mKids = MakeArray(Utilities.StringToIntArray(tmp), mObjects);
			for (int i = 0; i < mKids.Length; i++)
			{
				Bookmark bookmark = mKids[i];
				if (bookmark != null) bookmark.mParent = this;
			}
		}

		/// <summary>
		/// Adopt a specified bookmark.
		/// </summary>
		[Category("Settings"), Description("Adopt a specified bookmark.")]
		public void Adopt(Bookmark value)
		{
			if (mKids == null) Refresh();
			if (value.mObjects != mObjects) throw PDFException.Create("Bookmarks cannot be adopted into other documents.");
			// Adopting itself is a no-op.
			if (ID == value.ID) return;
			int id = value.ID;
			Bookmark bookmark = this;
			int num;
			// Walks up from this bookmark through the native parents and throws if value is this
			// bookmark or one of its ancestors, since adopting it would form a cycle. The
			// 1000-step cap bounds the walk if the parent chain loops.
			for (num = 0; num < 1000; num++)
			{
				if (bookmark.ID == id) throw PDFException.Create("A child cannot adopt its parent.");
				bookmark = bookmark.Parent;
				if (bookmark == null) break;
			}
			bookmark = value.Parent;
			// A bookmark with no Bookmark parent cannot be moved.
			if (bookmark == null) throw PDFException.Create("Cannot detach top level bookmark.");
			// IndexOf goes through Count, which loads the old parent's cache, so bookmark.mKids is
			// non-null from here on.
			int num2 = bookmark.IndexOf(value);
			if (num2 < 0) throw PDFException.Create("Unable to find index of child in parent.");
			// Rebuilds the old parent's cache without value. For example, with 4 kids and value at
			// index 1, item 0 is copied first, then items 2 and 3 are copied into slots 1 and 2.
			Bookmark[] array = new Bookmark[bookmark.mKids.Length - 1];
			if (num2 > 0) Array.Copy(bookmark.mKids, 0, array, 0, num2);
			Array.Copy(bookmark.mKids, num2 + 1, array, num2, bookmark.mKids.Length - num2 - 1);
			bookmark.mKids = array;
			// Detaches value natively from its old parent first, then appends it to this
			// bookmark's cache and attaches it natively by id.
			value.mIndirectObject.set_PropInt32(ObjectMethod.Detach, 0, 0);
			GC.KeepAlive(value);
			array = new Bookmark[mKids.Length + 1];
			Array.Copy(mKids, 0, array, 0, mKids.Length);
			array[mKids.Length] = value;
			mKids = array;
			mIndirectObject.set_PropInt32(ObjectMethod.Attach, 0, value.ID);
			GC.KeepAlive(this);
		}

		#endregion

		#region -- IBookmark --

		/// <summary>
		/// The number of Bookmarks in the collection.
		/// </summary>
		[Description("The number of Bookmarks in the collection."), Category("Settings")]
		public int Count
		{
			get
			{
				if (mKids == null) Refresh();
				return mKids.Length;
			}
		}

		/// <summary>
		/// Copies the Bookmarks into an array.
		/// </summary>
		[Description("Copies the Bookmarks into an array."), Category("Settings")]
		public void CopyTo(Bookmark[] array, int index)
		{
			if (mKids == null) Refresh();
			int count = Count;
			for (int i = 0; i < count; i++)
			{
				// The target array must have room for Count items starting at index, or SetValue
				// throws.
				array.SetValue(mKids[i], index);
				index++;
			}
		}

		/// <summary>
		/// Gets or sets the Bookmark at the specified index.
		/// </summary>
		[Description("Gets or sets the Bookmark at the specified index."), Category("Settings")]
		public Bookmark this[int index]
		{
			get
			{
				if (mKids == null) Refresh();
				if (index < 0 || index >= mKids.Length) throw new ArgumentOutOfRangeException("index");
				return mKids[index];
			}
			set
			{
				if (mKids == null) Refresh();
				if (index < 0 || index >= mKids.Length) throw new ArgumentOutOfRangeException("index");
				// Replacing an item is a RemoveAt followed by an Insert, so the old bookmark is
				// deleted from the document rather than only unlinked.
				RemoveAt(index);
				Insert(index, value);
			}
		}

		/// <summary>
		/// Add a Bookmark to the end of the list.
		/// </summary>
		[Category("Settings"), Description("Add a Bookmark to the end of the list.")]
		public int Add(Bookmark value)
		{
			if (mKids == null) Refresh();
			Insert(mKids.Length, value);
			// Insert at the end grew mKids by one, so the new item sits at the last index.
			return mKids.Length - 1;
		}

		/// <summary>
		/// Add a Bookmark to the end of the list.
		/// </summary>
		[Description("Add a Bookmark to the end of the list."), Category("Settings")]
		public int Add(string value)
		{
			if (mKids == null) Refresh();
			Insert(mKids.Length, value);
			return mKids.Length - 1;
		}

		/// <summary>
		/// Removes all child Bookmarks.
		/// </summary>
		[Description("Removes all child Bookmarks."), Category("Settings")]
		public void Clear()
		{
			if (mKids == null) Refresh();
			int num = mKids.Length;
			// The count is captured first because each RemoveAt(0) shrinks mKids; this also
			// deletes each child from the document.
			for (int i = 0; i < num; i++) RemoveAt(0);
		}

		/// <summary>
		/// Determines whether the array contains a specific Bookmark.
		/// </summary>
		[Description("Determines whether the array contains a specific Bookmark."), Category("Settings")]
		public bool Contains(Bookmark value)
		{
			return IndexOf(value) >= 0;
		}

		/// <summary>
		/// Determines the index of a specific Bookmark.
		/// </summary>
		[Description("Determines the index of a specific Bookmark."), Category("Settings")]
		public int IndexOf(Bookmark value)
		{
			if (value != null)
			{
				int count = Count;
				for (int i = 0; i < count; i++)
				{
					// Compares with the element's Equals. A null value returns -1 without
					// scanning.
					if (value.Equals(this[i])) return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Inserts a Bookmark into the list at the specified position.
		/// </summary>
		[Category("Settings"), Description("Inserts a Bookmark into the list at the specified position.")]
		public void Insert(int index, Bookmark value)
		{
			if (mKids == null) Refresh();
			if (index < 0 || index > mKids.Length) throw new ArgumentOutOfRangeException("index");
			// Adds value to the object soup and keeps the instance the soup returns at that index,
			// so the cache holds the soup's object. The native insert then uses its id.
			value = (Bookmark)mObjects[mObjects.Add(value)];
			mIndirectObject.set_PropInt32(ObjectMethod.Insert, index, value.ID);
			// For example, with 2 kids and index 1, the new array is kids[0], value, kids[1].
			Bookmark[] array = new Bookmark[mKids.Length + 1];
			Array.Copy(mKids, 0, array, 0, index);
			array[index] = value;
			Array.Copy(mKids, index, array, index + 1, mKids.Length - index);
			mKids = array;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Inserts a Bookmark into the list at the specified position.
		/// </summary>
		[Category("Settings"), Description("Inserts a Bookmark into the list at the specified position.")]
		public void Insert(int index, string value)
		{
			if (mKids == null) Refresh();
			if (index < 0 || index > mKids.Length) throw new ArgumentOutOfRangeException("index");
			Bookmark value2 = Create();
			// The new bookmark is inserted before its title is set.
			Insert(index, value2);
			value2.Title = value;
			if (mObjects != null && mObjects.Doc != null)
			{
				int pageID = mObjects.Doc.Page;
				// The new bookmark points at the document's current page only when that page id is
				// nonzero.
				if (pageID != 0) value2.PageID = pageID;
			}
		}

		/// <summary>
		/// Removes a Bookmark.
		/// </summary>
		[Category("Settings"), Description("Removes a Bookmark.")]
		public void Remove(Bookmark value)
		{
			int num = IndexOf(value);
			if (num >= 0) RemoveAt(num);
		}

		/// <summary>
		/// Removes a Bookmark at a specified position.
		/// </summary>
		[Category("Settings"), Description("Removes a Bookmark at a specified position.")]
		public void RemoveAt(int index)
		{
			if (mKids == null) Refresh();
			if (index < 0 || index >= mKids.Length) throw new ArgumentOutOfRangeException("index");
			// The bookmark is deleted from the document by id and then dropped from the cache.
			// Both steps are skipped when there is no soup or no Doc, so the list is left
			// unchanged.
			if (mObjects != null && mObjects.Doc != null)
			{
				Bookmark bookmark = this[index];
				if (bookmark != null)
				{
					mObjects.Doc.Delete(bookmark.ID);
				}
				Bookmark[] array = new Bookmark[mKids.Length - 1];
				if (index > 0) Array.Copy(mKids, 0, array, 0, index);
				Array.Copy(mKids, index + 1, array, index, mKids.Length - index - 1);
				mKids = array;
			}
		}

		#endregion

		#region -- IEnumerable --

		/// <summary>
		/// Gets an enumerator for the Collection.
		/// </summary>
		[Description("Gets an enumerator for the Collection."), Category("Settings")]
		public IEnumerator GetEnumerator()
		{
			// Enumeration is live: it reads Count and the indexer on each step instead of taking a
			// snapshot.
			return new BookmarkEnumerator(this);
		}

		#region -- IList Members --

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
				this[index] = (Bookmark)value;
			}
		}

		int IList.Add(object value)
		{
			return Add((Bookmark)value);
		}

		void IList.Clear()
		{
			Clear();
		}

		bool IList.Contains(object value)
		{
			// Objects that are not bookmarks report as not found instead of failing the cast; null
			// passes through to the typed method, which returns false.
			if (value != null && !(value is Bookmark)) return false;
			return Contains((Bookmark)value);
		}

		int IList.IndexOf(object value)
		{
			// Same filtering as Contains: objects that are not bookmarks give -1.
			if (value != null && !(value is Bookmark)) return -1;
			return IndexOf((Bookmark)value);
		}

		void IList.Insert(int index, object value)
		{
			Insert(index, (Bookmark)value);
		}

		void IList.Remove(object value)
		{
			// Objects that are not bookmarks are ignored.
			if (value == null || value is Bookmark) Remove((Bookmark)value);
		}

		void IList.RemoveAt(int index)
		{
			RemoveAt(index);
		}

		#endregion

		#region -- ICollection Members --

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
				return this;
			}
		}

		void ICollection.CopyTo(Array array, int index)
		{
			int num = Count;
			for (int i = 0; i < num; i++)
			{
				array.SetValue(this[i], index);
				index++;
			}
		}

		#endregion

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion

		#region Internal

		internal static new Bookmark[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<Bookmark>(inIDs, inObjects);
		}

		#endregion
	}
}
namespace WebAlvetor.ABCpdf5.Objects
{
	/// <summary>
	/// Enumerator object.
	/// </summary>
	internal sealed class BookmarkEnumerator : IEnumerator
	{
		/// <summary>
		/// The bookmark whose children are walked; each step goes back to it, so changes made
		/// during enumeration affect the remaining items.
		/// </summary>
		private Bookmark mArray;
		private int mIndex;
		private Bookmark mItem;

		/// <summary>
		/// A new enumerator for this object.
		/// </summary>
		public BookmarkEnumerator(Bookmark col)
		{
			mArray = col;
			mIndex = -1;
			mItem = null;
		}

		object IEnumerator.Current
		{
			get
			{
				// Throws before the first MoveNext, after the end, and also when the current child
				// entry is null.
				if (mItem == null) throw new InvalidOperationException();
				return mItem;
			}
		}

		bool IEnumerator.MoveNext()
		{
			mIndex++;
			mItem = null;
			// Running past Count returns false and leaves mItem null, so Current then throws.
			if (mIndex < 0 || mIndex >= mArray.Count) return false;
			mItem = mArray[mIndex];
			return true;
		}

		void IEnumerator.Reset()
		{
			mIndex = -1;
			mItem = null;
		}
	}
}
