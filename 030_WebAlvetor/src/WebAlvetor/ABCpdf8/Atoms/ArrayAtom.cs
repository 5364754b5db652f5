/*
 * Presents a native array atom as a managed list of Atoms, with extra typed access to integers,
 * doubles and strings. Each member forwards to the native handle mAtom through get_Prop and
 * set_Prop calls keyed by an AtomMethod and an index, so counts and elements are read live and
 * nothing is cached on the managed side. GC.KeepAlive after each call keeps the wrapper reachable
 * until the native call has returned. The IList and ICollection members forward to the typed
 * members, and ArrayAtomEnumerator walks the elements by index while checking that the count has
 * not changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf8.Atoms
{
    /// <summary>
    /// An Atom containing an array of other Atoms.
    /// </summary>
    [Category("Component")]
    [Description("An Atom containing an array of other Atoms.")]
    internal sealed class ArrayAtom : Atom, IList<Atom>, IList
    {
        //internal methods...
        internal ArrayAtom(NAtom inAtom)
            : base(inAtom)
        {
        }

        //public constructor...
        /// <summary>
        /// ArrayAtom constructor.
        /// </summary>
        [Category("Settings")]
        [Description("ArrayAtom constructor.")]
        public ArrayAtom()
        {
            // Starts a new, empty native array; the internal constructor instead wraps an existing
            // native atom.
            mAtom = NAtom.NewFromType(AtomType.Array);
        }

        //public properties...

        /// <summary>
        /// The number of Atoms in the array.
        /// </summary>
        [Category("Settings")]
        [Description("The number of Atoms in the array.")]
        public Int32 Count
        {
            get
            {
                // Asked of the native array on every call, so a loop that tests Count on each pass
                // makes one native call per pass.
                Int32 result = mAtom.get_PropInt32(AtomMethod.ArrayCount, 0);
                GC.KeepAlive(this);
                return result;
            }
        }

        //public methods...
        /// <summary>
        /// Copies the Atoms into an array.
        /// </summary>
        [Category("Settings")]
        [Description("Copies the Atoms into an array.")]
        public void CopyTo(Atom[] array, Int32 index)
        {
            // Count is read once and each element goes through the indexer; Array.SetValue throws
            // if the destination runs out, e.g. 3 atoms copied to index 2 need an array of at
            // least 5.
            Int32 iCnt = Count;
            for (Int32 i = 0; i < iCnt; i++)
            {
                array.SetValue(this[i], index);
                index++;
            }
        }
        /// <summary>
        /// Gets or sets the Atom at the specified index. 
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets the Atom at the specified index.")]
        public Atom this[Int32 index]
        {
            get
            {
                // There is no managed bounds check here: an out-of-range index is reported only by
                // the native call returning a null handle, which becomes
                // ArgumentOutOfRangeException.
                NAtom result = mAtom.get_PropAtom(AtomMethod.Item, index);
                GC.KeepAlive(this);
                if (result.IsNull)
                    throw new ArgumentOutOfRangeException("index");

                return CreateFromIntPtr(result);
            }
            set
            {
                // The setter only replaces: index must lie in 0..Count-1, checked against the live
                // native count, so growing the array needs Add or Insert.
                if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0))
                    throw new ArgumentOutOfRangeException("index");
                value = GetInsertable(value);
                mAtom.set_PropAtom(AtomMethod.Item, index, value.mAtom);
                GC.KeepAlive(this);
                // value's native handle has been handed to the array, so value is also kept
                // reachable until the call returns.
                GC.KeepAlive(value);
            }
        }

        /// <summary>
        /// Gets or sets the integer at the specified index. 
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets the integer at the specified index.")]
        public Int32 this[Int32 index, Int32 def]
        {
            get
            {
                // The type of def selects this overload, e.g. a[2, 0] reads an integer and a[2,
                // 0.0] a double. Int32.MinValue from the native call is taken as no integer and
                // replaced by def, so a stored Int32.MinValue also reads back as def.
                Int32 result = mAtom.get_PropInt32(AtomMethod.Integers, index);
                GC.KeepAlive(this);
                if (result == Int32.MinValue)
                    return def;

                return result;
            }
            set
            {
                // The typed setters check bounds in managed code although the getters do not, so a
                // bad index throws ArgumentOutOfRangeException before any native write.
                if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0))
                    throw new ArgumentOutOfRangeException("index");
                mAtom.set_PropInt32(AtomMethod.Integers, index, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Gets or sets the double at the specified index. 
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets the double at the specified index.")]
        public Double this[Int32 index, Double def]
        {
            get
            {
                Double result = mAtom.get_PropDouble(AtomMethod.Doubles, index);
                GC.KeepAlive(this);
                // Double.MaxValue plays the same role for doubles: it is replaced by def,
                // including when that is the value actually stored.
                if (result == Double.MaxValue)
                    return def;

                return result;
            }
            set
            {
                if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0))
                    throw new ArgumentOutOfRangeException("index");
                mAtom.set_PropDouble(AtomMethod.Doubles, index, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Gets or sets the string at the specified index. 
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets the string at the specified index.")]
        public String this[Int32 index, String def]
        {
            get
            {
                String result = mAtom.get_PropString(AtomMethod.Strings, index);
                GC.KeepAlive(this);
                // A result equal to this sentinel string is replaced by def; every other result is
                // returned as read.
                if (result == "abcpdf_undefined")
                    return def;

                return result;
            }
            set
            {
                if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0))
                    throw new ArgumentOutOfRangeException("index");
                mAtom.set_PropString(AtomMethod.Strings, index, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Add an Atom to the end of the array.
        /// </summary>
        [Category("Settings")]
        [Description("Add an Atom to the end of the array.")]
        public Int32 Add(Atom value)
        {
            value = GetInsertable(value);
            // The Append method adds value after the last element; the return is the new last
            // index, e.g. 4 when the array held 4 atoms before the call.
            mAtom.set_PropAtom(AtomMethod.Append, 0, value.mAtom);
            GC.KeepAlive(this);
            GC.KeepAlive(value);
            return Count - 1;
        }
        /// <summary>
        /// Add an integer to the end of the array.
        /// </summary>
        [Category("Settings")]
        [Description("Add an integer to the end of the array.")]
        public Int32 Add(Int32 value)
        {
            // Int32.MaxValue is passed as the index for the typed append, and Count - 1 is then
            // reported as the new element's position.
            mAtom.set_PropInt32(AtomMethod.Integers, Int32.MaxValue, value);
            GC.KeepAlive(this);
            return Count - 1;
        }
        /// <summary>
        /// Add a double to the end of the array.
        /// </summary>
        [Category("Settings")]
        [Description("Add a double to the end of the array.")]
        public Int32 Add(Double value)
        {
            mAtom.set_PropDouble(AtomMethod.Doubles, Int32.MaxValue, value);
            GC.KeepAlive(this);
            return Count - 1;
        }
        /// <summary>
        /// Add a string to the end of the array.
        /// </summary>
        [Category("Settings")]
        [Description("Add a string to the end of the array.")]
        public Int32 Add(String value)
        {
            mAtom.set_PropString(AtomMethod.Strings, Int32.MaxValue, value);
            GC.KeepAlive(this);
            return Count - 1;
        }
        /// <summary>
        /// Removes all Atoms from the array.
        /// </summary>
        [Category("Settings")]
        [Description("Removes all Atoms from the array.")]
        public void Clear()
        {
            // Clearing goes through a native getter call whose return value is ignored; only its
            // effect on the array matters.
            mAtom.get_PropInt32(AtomMethod.ArrayClear, 0);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Determines whether the array contains a specific Atom. 
        /// </summary>
        [Category("Settings")]
        [Description("Determines whether the array contains a specific Atom.")]
        public Boolean Contains(Atom value)
        {
            return (IndexOf(value) >= 0);
        }
        /// <summary>
        /// Determines the index of a specific Atom. 
        /// </summary>
        [Category("Settings")]
        [Description("Determines the index of a specific Atom.")]
        public Int32 IndexOf(Atom value)
        {
            // A null value gives -1 without touching the native array. Otherwise the scan is
            // linear, reading each element through the indexer and comparing with Equals, so the
            // first match wins when an atom occurs more than once.
            if (value != null)
            {
                Int32 iCnt = Count;
                for (Int32 i = 0; i < iCnt; i++)
                {
                    if (this[i].Equals(value))
                        return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Inserts an Atom into the array at the specified position. 
        /// </summary>
        [Category("Settings")]
        [Description("Inserts an Atom into the array at the specified position.")]
        public void Insert(Int32 index, Atom value)
        {
            // Unlike the indexer setter, index may equal Count, which inserts after the last
            // element.
            if (index < 0 || index > mAtom.get_PropInt32(AtomMethod.ArrayCount, 0))
                throw new ArgumentOutOfRangeException("index");

            value = GetInsertable(value);
            
            mAtom.set_PropAtom(AtomMethod.Insert, index, value.mAtom);
            GC.KeepAlive(this);
            GC.KeepAlive(value);
        }
        /// <summary>
        /// Removes an Atom from the array.
        /// </summary>
        [Category("Settings")]
        [Description("Removes an Atom from the array.")]
        public Boolean Remove(Atom value)
        {
            Int32 iIndex = IndexOf(value);
            if (iIndex < 0)
                return false;

            RemoveAt(iIndex);
            return true;
        }
        /// <summary>
        /// Removes an Atom at a specified position from the array. 
        /// </summary>
        [Category("Settings")]
        [Description("Removes an Atom at a specified position from the array.")]
        public void RemoveAt(Int32 index)
        {
            // Bounds are left to the native call; a result of 0 means nothing was removed and
            // becomes ArgumentOutOfRangeException.
            Int32 result = mAtom.get_PropInt32(AtomMethod.RemoveAt, index);
            GC.KeepAlive(this);
            if (result == 0)
                throw new ArgumentOutOfRangeException("index");
        }
        /// <summary>
        /// Gets an enumerator for the Collection.
        /// </summary>
        [Category("Settings")]
        [Description("Gets an enumerator for the Collection.")]
        public IEnumerator<Atom> GetEnumerator()
        {
            return new ArrayAtomEnumerator(this);
        }

        //private IList implementation

        #region IList<Atom> Members

        Boolean ICollection<Atom>.IsReadOnly
        {
            get { return false; }
        }

        void ICollection<Atom>.Add(Atom value)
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
                // A non-Atom value throws InvalidCastException from the cast before the native
                // array is touched.
                this[index] = (Atom)value;
            }
        }

        Int32 IList.Add(Object value)
        {
            return Add((Atom)value);
        }
        Boolean IList.Contains(Object value)
        {
            // Objects that are neither null nor an Atom answer false instead of failing the cast;
            // null falls through to IndexOf, which gives -1 and so also false.
            if (value == null || value is Atom)
                return Contains((Atom)value);

            return false;
        }
        Int32 IList.IndexOf(Object value)
        {
            if (value == null || value is Atom)
                return IndexOf((Atom)value);

            return -1;
        }

        void IList.Insert(Int32 index, Object value)
        {
            Insert(index, (Atom)value);
        }
        void IList.Remove(Object value)
        {
            if (value == null || value is Atom)
                Remove((Atom)value);
        }

        #endregion
        #region ICollection Members

        Boolean ICollection.IsSynchronized
        {
            get { return false; }
        }
        Object ICollection.SyncRoot
        {
            // The list itself is the lock object, and IsSynchronized is false, so callers that
            // share an instance across threads lock on it themselves.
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
    }
}

namespace WebAlvetor.ABCpdf8.Atoms
{
    /// <summary>
    /// Walks an ArrayAtom by index. The count is captured at construction and each MoveNext
    /// compares it with the live count, throwing InvalidOperationException once they differ, so
    /// adding or removing elements during enumeration stops it; replacing an element in place keeps
    /// the count equal and goes unnoticed.
    /// </summary>
    internal sealed class ArrayAtomEnumerator : IEnumerator<Atom>
    {
        // Enumerators are positioned before the first element
        // until the first MoveNext() call.
        private ArrayAtom mArray;
        private Int32 mIndex;
        private Int32 mCount;
        private Atom mItem;
        public ArrayAtomEnumerator(ArrayAtom col)
        {
            this.mArray = col;
            this.mIndex = -1;
            this.mCount = mArray.Count;
            this.mItem = null;
        }

        #region IEnumerator generic
        void IDisposable.Dispose()
        {
        }
        public Atom Current
        {
            get
            {
                // mItem is null before the first MoveNext, after MoveNext returns false and after
                // Reset, so Current throws in each of those states.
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

            // e.g. with 3 elements MoveNext yields indexes 0, 1 and 2, then returns false on the
            // fourth call with mIndex at 3.
            if (mIndex < 0 || mIndex >= mCount)
                return false;

            mItem = mArray[mIndex];

            return true;
        }

        public void Reset()
        {
            // Reset does not re-read the count, so once the array has changed size every later
            // MoveNext still throws.
            mIndex = -1;
            mItem = null;
        }
        #endregion
    }
}
