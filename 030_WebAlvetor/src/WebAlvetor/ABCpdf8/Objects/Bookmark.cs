/*
 * Models a PDF outline item and its list of child items over a native indirect object. Scalar
 * properties such as Open, Title and PageID are read and written live on the native object. The
 * children are kept in the managed array mKids, which Refresh fills from the native Kids id list
 * and which each list member loads lazily when it is still null. Changes to the children are made
 * both natively and in mKids so the two stay in step, and Adopt moves an existing bookmark from
 * its parent to this one within the same ObjectSoup. Outline is the top-level variant, and
 * BookmarkEnumerator walks the cached children by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf8.Objects
{
    /// <summary>
    /// A bookmark or outline item.
    /// </summary>
    [Category("Component")]
    [Description("A bookmark or outline item.")]
    internal class Bookmark : IndirectObject, IList<Bookmark>, IList
    {
        //internal methods...
        internal Bookmark(NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
        }
        internal static Bookmark Create()
        {
            // The new bookmark has an empty title and a Parent reference to object 0; Insert is
            // what adds it to an ObjectSoup.
            return (Bookmark)FromString("<< /Title () /Parent 0 0 R >>");
        }

        /// <summary>
        /// Managed cache of the children; null means not loaded yet, and members that use it call
        /// Refresh first. Entries may be null, which Refresh and IndexOf(String) check for.
        /// </summary>
        internal Bookmark[] mKids = null;
        /// <summary>
        /// Set by Refresh on each loaded child; the Parent property does not read it but asks the
        /// native object.
        /// </summary>
        internal Bookmark mParent = null;

        //public properties...
        /// <summary>
        /// Whether the bookmark appears open or closed.
        /// </summary>
        [Category("Settings")]
        [Description("Whether the bookmark appears open or closed.")]
        public virtual bool Open
        {
            get
            {
                int result = mIndirectObject.get_PropInt32(ObjectMethod.Open, 0);
                GC.KeepAlive(this);
                // Any nonzero native value counts as open; the setter writes back only 1 or 0.
                return result != 0;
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
                // Without an ObjectSoup no parent can be resolved. The native parent id is looked
                // up in the soup, and anything other than a Bookmark gives null (an Outline
                // passes, being a subclass); Adopt treats that null as the top of the tree.
                if (mObjects == null)
                    return null;

                Int32 id = mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0);
                GC.KeepAlive(this);
                Object obj = mObjects[id];
                if (obj is Bookmark)
                    return (Bookmark)obj;
                else
                    return null;
            }
        }
        /// <summary>
        /// The destination Page associated with this bookmark.
        /// </summary>
        [Category("Settings")]
        [Description("The destination Page associated with this bookmark.")]
        public virtual Page Page
        {
            get
            {
                if (mObjects == null)
                    return null;

                // Same pattern as Parent: the id from PageID resolves to a Page or else to null.
                Int32 id = PageID;
                Object obj = mObjects[id];
                if (obj is Page)
                    return (Page)obj;
                else
                    return null;
            }
            set
            {
                // A null page is stored as id 0.
                PageID = value == null ? 0 : value.ID;
            }
        }
        /// <summary>
        /// The destination Page ID associated with this bookmark.
        /// </summary>
        [Category("Settings")]
        [Description("The destination Page ID associated with this bookmark.")]
        public virtual Int32 PageID
        {
            get
            {
                // The raw id is returned without checking that it names a page; Page gives the
                // resolved object.
                Int32 result = mIndirectObject.get_PropInt32(ObjectMethod.Page, 0);
                GC.KeepAlive(this);
                return result;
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
        [Category("Settings")]
        [Description("The bookmark title to be displayed on screen.")]
        public virtual String Title
        {
            get
            {
                String result = mIndirectObject.get_PropString(ObjectMethod.Title, 0);
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                mIndirectObject.set_PropString(ObjectMethod.Title, 0, value);
                GC.KeepAlive(this);
            }
        }
        //public methods...
        /// <summary>
        /// Refresh and reload the document bookmarks. 
        /// </summary>
        [Category("Settings")]
        [Description("Refresh and reload the document bookmarks.")]
        public virtual void Refresh()
        {
            // The native object reports its children as a string of ids, which is turned into an
            // int array and then into Bookmark objects. Any cached mKids is replaced wholesale,
            // and each non-null child gets this bookmark as mParent.
            String s = mIndirectObject.get_PropString(ObjectMethod.Kids, 0);
            GC.KeepAlive(this);
            mKids = MakeArray(Utilities.StringToIntArray(s), mObjects);
            for (Int32 i = 0; i < mKids.Length; i++)
            {
                Bookmark b = mKids[i];
                if (b != null)
                    b.mParent = this;
            }
        }
        /// <summary>
        /// Adopt a specified bookmark.
        /// </summary>
        [Category("Settings")]
        [Description("Adopt a specified bookmark.")]
        public void Adopt(Bookmark value)
        {
            Adopt(value, false);
        }
        /// <summary>
        /// With silent true each failed check returns without a change; with silent false it throws
        /// PDFException. The checks run in order: same document, not self, no cycle, value has a
        /// parent, value is found in that parent; only after all of them is anything modified.
        /// </summary>
        private void Adopt(Bookmark value, Boolean silent)
        {
            if (mKids == null)
                Refresh();

            // Documents are compared by ObjectSoup reference.
            if (value.mObjects != mObjects)
            {
                if (silent)
                    return;
                else
                    throw PDFException.Create("Bookmarks cannot be adopted into other documents.");
            }
            // Adopting itself is a no-op even when not silent.
            if (ID == value.ID)
                return;

            // check we won't introduce a loop
            Int32 idValue = value.ID;
            Bookmark parentCheck = this;
            Int32 iCnt;
            // Walks from this bookmark up through Parent for at most 1000 steps; meeting value on
            // the way means value is this bookmark or one of its ancestors, and adopting it would
            // create a cycle. e.g. with A the parent of B, B.Adopt(A) checks B, then A, and
            // throws. An ancestor chain longer than 1000 is not checked past that point.
            for (iCnt = 0; iCnt < 1000; iCnt++)
            {
                if (parentCheck.ID == idValue)
                {
                    if (silent)
                        return;
                    else
                        throw PDFException.Create("A child cannot adopt its parent.");
                }
                parentCheck = parentCheck.Parent;
                if (parentCheck == null)
                    break;
            }

            // check we can detach
            parentCheck = value.Parent;
            // A bookmark whose Parent resolves to null sits at the top and cannot be moved.
            if (parentCheck == null)
            {
                if (silent)
                    return;
                else
                    throw PDFException.Create("Cannot detach top level bookmark.");
            }

            // find index in parent
            Int32 iIndex = parentCheck.IndexOf(value);
            // IndexOf loads the old parent's cache through Count if needed, so parentCheck.mKids
            // is non-null below.
            if (iIndex < 0)
            {
                if (silent)
                    return;
                else
                    throw PDFException.Create("Unable to find index of child in parent.");
            }

            // remove value
            Bookmark[] kids = new Bookmark[parentCheck.mKids.Length - 1];
            // Rebuilds the old parent's cache without value: e.g. [a, b, c] with iIndex 1 copies
            // a, then c, giving [a, c].
            if (iIndex > 0)
                Array.Copy(parentCheck.mKids, 0, kids, 0, iIndex);
            Array.Copy(parentCheck.mKids, iIndex + 1, kids, iIndex, parentCheck.mKids.Length - iIndex - 1);
            parentCheck.mKids = kids;

            // detach from parent
            value.mIndirectObject.set_PropInt32(ObjectMethod.Detach, 0, 0);
            GC.KeepAlive(value);

            // extend Kids
            kids = new Bookmark[mKids.Length + 1];
            // value becomes the last child in this cache; Detach on value's native object has
            // already run by now, before this bookmark's Attach.
            Array.Copy(mKids, 0, kids, 0, mKids.Length);
            kids[mKids.Length] = value;
            mKids = kids;

            // The native attach is given the child by its id.
            mIndirectObject.set_PropInt32(ObjectMethod.Attach, 0, value.ID);
            GC.KeepAlive(this);
        }

        //public properties...
        /// <summary>
        /// The number of Bookmarks in the collection.
        /// </summary>
        [Category("Settings")]
        [Description("The number of Bookmarks in the collection.")]
        public Int32 Count
        {
            get
            {
                // Count loads the cache on first use and then reports its length, not a fresh
                // native count.
                if (mKids == null)
                    Refresh();

                return mKids.Length;
            }
        }
        //public methods...
        /// <summary>
        /// Copies the Bookmarks into an array.
        /// </summary>
        [Category("Settings")]
        [Description("Copies the Bookmarks into an array.")]
        public void CopyTo(Bookmark[] array, Int32 index)
        {
            if (mKids == null)
                Refresh();

            // After the check above, iCnt is the cached length; every slot, null included, is
            // written to array starting at index.
            Int32 iCnt = Count;
            for (Int32 i = 0; i < iCnt; i++)
            {
                array.SetValue(mKids[i], index);
                index++;
            }
        }
        /// <summary>
        /// Gets or sets the Bookmark at the specified index. 
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets the Bookmark at the specified index.")]
        public Bookmark this[Int32 index]
        {
            get
            {
                if (mKids == null)
                    Refresh();

                if (index < 0 || index >= mKids.Length)
                    throw new ArgumentOutOfRangeException("index");

                return mKids[index];
            }
            set
            {
                if (mKids == null)
                    Refresh();

                if (index < 0 || index >= mKids.Length)
                    throw new ArgumentOutOfRangeException("index");

                // Replacing is a RemoveAt followed by an Insert, so the old bookmark is deleted
                // from the document when one is present and the new one is added to the
                // ObjectSoup, ending up at the same index.
                RemoveAt(index);
                Insert(index, value);
            }
        }
        //IList implementation

        /// <summary>
        /// Add a Bookmark to the end of the list.
        /// </summary>
        [Category("Settings")]
        [Description("Add a Bookmark to the end of the list.")]
        public Int32 Add(Bookmark value)
        {
            if (mKids == null)
                Refresh();

            // Appending is Insert at the current length; the new length minus one is then the
            // added bookmark's index, e.g. 2 for a list that had 2 children.
            Insert(mKids.Length, value);
            return mKids.Length - 1;
        }
        /// <summary>
        /// Add a Bookmark to the end of the list.
        /// </summary>
        [Category("Settings")]
        [Description("Add a Bookmark to the end of the list.")]
        public Int32 Add(String value)
        {
            if (mKids == null)
                Refresh();

            // Creates a new bookmark titled value, through Insert and InsertAndGet, and appends
            // it.
            Insert(mKids.Length, value);
            return mKids.Length - 1;
        }
        /// <summary>
        /// Removes all child Bookmarks. 
        /// </summary>
        [Category("Settings")]
        [Description("Removes all child Bookmarks.")]
        public void Clear()
        {
            if (mKids == null)
                Refresh();

            // The length is captured first and index 0 is removed that many times, since each
            // RemoveAt shifts the remaining children down.
            Int32 iCnt = mKids.Length;
            for (Int32 i = 0; i < iCnt; i++)
                RemoveAt(0);
        }
        /// <summary>
        /// Determines whether the array contains a specific Bookmark. 
        /// </summary>
        [Category("Settings")]
        [Description("Determines whether the array contains a specific Bookmark.")]
        public Boolean Contains(Bookmark value)
        {
            return (IndexOf(value) >= 0);
        }
        /// <summary>
        /// Determines the index of a specific Bookmark. 
        /// </summary>
        [Category("Settings")]
        [Description("Determines the index of a specific Bookmark.")]
        public Int32 IndexOf(Bookmark value)
        {
            if (value != null)
            {
                Int32 iCnt = Count;
                for (Int32 i = 0; i < iCnt; i++)
                {
                    // Compared with value.Equals, so the first matching child wins; a null value
                    // gives -1.
                    if (value.Equals(this[i]))
                        return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Determines the index of a specific Bookmark. 
        /// </summary>
        [Category("Settings")]
        [Description("Determines the index of a specific Bookmark.")]
        public Int32 IndexOf(String value)
        {
            if (value != null)
            {
                Int32 iCnt = Count;
                for (Int32 i = 0; i < iCnt; i++)
                {
                    // Titles are compared with ordinal, case-sensitive string equality; null
                    // children are skipped and the first match is returned.
                    if (this[i] != null && this[i].Title == value)
                        return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Inserts a Bookmark into the list at the specified position. 
        /// </summary>
        [Category("Settings")]
        [Description("Inserts a Bookmark into the list at the specified position.")]
        public void Insert(Int32 index, Bookmark value)
        {
            if (mKids == null)
                Refresh();

            if (index < 0 || index > mKids.Length)
                throw new ArgumentOutOfRangeException("index");

            // value is added to this bookmark's ObjectSoup and the stored object is read back by
            // the returned id; that instance, not the argument, is what gets linked and cached.
            value = (Bookmark)mObjects[mObjects.Add(value)];
            // The native Insert gets the position and the child's id before the managed cache is
            // updated.
            mIndirectObject.set_PropInt32(ObjectMethod.Insert, index, value.ID);

            Bookmark[] kids = new Bookmark[mKids.Length + 1];
            // Opens a slot in the cache: e.g. [a, b] with index 1 becomes [a, value, b], and an
            // index equal to the length appends.
            Array.Copy(mKids, 0, kids, 0, index);
            kids[index] = value;
            Array.Copy(mKids, index, kids, index + 1, mKids.Length - index);
            mKids = kids;

            GC.KeepAlive(this);
        }
        /// <summary>
        /// Inserts a Bookmark into the list at the specified position. 
        /// </summary>
        [Category("Settings")]
        [Description("Inserts a Bookmark into the list at the specified position.")]
        public void Insert(Int32 index, String value)
        {
            InsertAndGet(index, value);
        }
        /// <summary>
        /// Creates a blank bookmark with Create, inserts it at index, then sets its Title; the
        /// range check runs first, so a bad index throws before anything is created.
        /// </summary>
        private Bookmark InsertAndGet(Int32 index, String value)
        {
            if (mKids == null)
                Refresh();

            if (index < 0 || index > mKids.Length)
                throw new ArgumentOutOfRangeException("index");

            Bookmark result = Create();
            this.Insert(index, result);
            result.Title = value;

            // The document's current Page id, when nonzero, becomes the new bookmark's
            // destination; with no document or a zero id, PageID is left as created.
            if ((mObjects != null) && (mObjects.Doc != null))
            {
                Int32 iPage = mObjects.Doc.Page;
                if (iPage != 0)
                    result.PageID = iPage;
            }
            return result;
        }
        /// <summary>
        /// Removes a Bookmark. 
        /// </summary>
        [Category("Settings")]
        [Description("Removes a Bookmark.")]
        public Boolean Remove(Bookmark value)
        {
            Int32 iIndex = IndexOf(value);
            if (iIndex < 0)
                return false;

            RemoveAt(iIndex);
            return true;
        }
        /// <summary>
        /// Removes a Bookmark at a specified position. 
        /// </summary>
        [Category("Settings")]
        [Description("Removes a Bookmark at a specified position.")]
        public void RemoveAt(Int32 index)
        {
            if (mKids == null)
                Refresh();

            if (index < 0 || index >= mKids.Length)
                throw new ArgumentOutOfRangeException("index");

            // Deleting the child from the document by ID and dropping it from the cache both
            // happen only when an ObjectSoup with a document is present.
            if ((mObjects != null) && (mObjects.Doc != null))
            {
                Bookmark obj = (Bookmark)this[index];
                if (obj != null)
                    mObjects.Doc.Delete(obj.ID);

                // e.g. [a, b, c] with index 0 copies nothing from the front and b, c from the
                // back, giving [b, c].
                Bookmark[] kids = new Bookmark[mKids.Length - 1];
                if (index > 0)
                    Array.Copy(mKids, 0, kids, 0, index);
                Array.Copy(mKids, index + 1, kids, index, mKids.Length - index - 1);
                mKids = kids;
            }
        }
        /// <summary>
        /// Gets an enumerator for the Collection.
        /// </summary>
        [Category("Settings")]
        [Description("Gets an enumerator for the Collection.")]
        public IEnumerator<Bookmark> GetEnumerator()
        {
            // The enumerator reads the managed cache through Count and the indexer, not the native
            // Kids list.
            return new BookmarkEnumerator(this);
        }

        //private IList implementation

        #region IList<Bookmark> Members

        Boolean ICollection<Bookmark>.IsReadOnly
        {
            get { return false; }
        }

        void ICollection<Bookmark>.Add(Bookmark value)
        {
            Add(value);
        }

        #endregion
        #region IList Members

        Boolean IList.IsFixedSize
        {
            get { return false; }
        }
        Boolean IList.IsReadOnly
        {
            get { return false; }
        }

        Object IList.this[Int32 index]
        {
            get
            {
                return this[index];
            }
            set
            {
                // The cast throws InvalidCastException for a non-Bookmark before anything is
                // removed.
                this[index] = (Bookmark)value;
            }
        }

        Int32 IList.Add(Object value)
        {
            return Add((Bookmark)value);
        }
        Boolean IList.Contains(Object value)
        {
            // Non-Bookmark objects answer false without a cast error; null reaches IndexOf, which
            // gives -1 and so false.
            if (value == null || value is Bookmark)
                return Contains((Bookmark)value);

            return false;
        }
        Int32 IList.IndexOf(Object value)
        {
            if (value == null || value is Bookmark)
                return IndexOf((Bookmark)value);

            return -1;
        }

        void IList.Insert(Int32 index, Object value)
        {
            Insert(index, (Bookmark)value);
        }
        void IList.Remove(Object value)
        {
            if (value == null || value is Bookmark)
                Remove((Bookmark)value);
        }

        #endregion
        #region ICollection Members

        Boolean ICollection.IsSynchronized
        {
            get { return false; }
        }
        Object ICollection.SyncRoot
        {
            get { return this; }
        }

        void ICollection.CopyTo(Array array, Int32 index)
        {
            Int32 iCnt = Count;
            for (Int32 i = 0; i < iCnt; i++)
            {
                array.SetValue(this[i], index);
                index++;
            }
        }

        #endregion
        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
        //internal methods...
        internal static new Bookmark[] MakeArray(Int32[] inIDs, ObjectSoup inObjects)
        {
            // Hides the base MakeArray with one typed to Bookmark; Refresh uses it to turn the
            // native Kids ids into children.
            return MakeArray<Bookmark>(inIDs, inObjects);
        }
    }
    /// <summary>
    /// The top level outline item.
    /// </summary>
    [Category("Component")]
    [Description("The top level outline item.")]
    internal class Outline : Bookmark
    {
        internal Outline(NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
        }

        /// <summary>
        /// Typed counterpart for outlines, hiding Bookmark.MakeArray in the same way.
        /// </summary>
        internal new static Outline[] MakeArray(Int32[] inIDs, ObjectSoup inObjects)
        {
            return MakeArray<Outline>(inIDs, inObjects);
        }
    }
}

namespace WebAlvetor.ABCpdf8.Objects
{
    /// <summary>
    /// Walks the children by index, capturing Count at creation; MoveNext throws
    /// InvalidOperationException once the count later differs. Count and the indexer read the
    /// cached mKids, so only changes made through this Bookmark's own members or Refresh are seen.
    /// </summary>
    internal sealed class BookmarkEnumerator : IEnumerator<Bookmark>
    {
        // Enumerators are positioned before the first element
        // until the first MoveNext() call.
        private Bookmark mArray;
        private Int32 mIndex;
        private Int32 mCount;
        private Bookmark mItem;
        public BookmarkEnumerator(Bookmark col)
        {
            this.mArray = col;
            this.mIndex = -1;
            // Reading Count here loads the cache if it was not loaded yet.
            this.mCount = mArray.Count;
            this.mItem = null;
        }

        #region IEnumerator generic
        void IDisposable.Dispose()
        {
        }

        public Bookmark Current
        {
            get
            {
                // mItem is null before the first MoveNext, after the end and after Reset, so
                // Current throws in each of those states.
                if (mItem == null)
                    throw new InvalidOperationException();

                return mItem;
            }
        }
        #endregion
        #region IEnumerator

        Object System.Collections.IEnumerator.Current
        {
            get
            {
                return this.Current;
            }
        }

        public Boolean MoveNext()
        {
            mIndex++;
            mItem = null;

            if (mCount != mArray.Count)
                throw new InvalidOperationException();

            if (mIndex < 0 || mIndex >= mCount)
                return false;

            mItem = mArray[mIndex];

            return true;
        }

        public void Reset()
        {
            // The captured count is kept, so once the list has changed size, MoveNext keeps
            // throwing after Reset.
            mIndex = -1;
            mItem = null;
        }
        #endregion
    }
}
