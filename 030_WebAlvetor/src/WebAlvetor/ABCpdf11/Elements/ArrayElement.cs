/*
 * Wraps the array atom read by the Element base as a typed IList<T>. GetItem turns each atom into
 * a T on first read through Element.bkjf with Handler, caches the result by atom, and reports
 * failures through bkjd(). Writes go the other way: they store the element's bkjk() atom into
 * bkjn() and refresh Altered through aob.wjj. The _allownulls flag decides whether null elements
 * may be written, and _twoway makes reads reject converted items whose atom is not an ain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// ArrayElement&lt;T>
	/// </summary>
	[Serializable, DebuggerDisplay("{DebugValue,nq}")]
	internal sealed class ArrayElement<T> : Element, IList<T>, IList where T : Element, new() {
		#region Private Fields

		/// <summary>
		/// Handler.
		/// </summary>
		private Element.enn _handler;

		/// <summary>
		/// Require indirect items.
		/// </summary>
		private bool _twoway;

		/// <summary>
		/// Allow nulls.
		/// </summary>
		private bool _allownulls;

		/// <summary>
		/// Changed pattern.
		/// </summary>
		private aob _changedPattern;
        #endregion
        #region Cache

        /// <summary>
        /// Elements already created for atoms.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<Atom,T> _cache = new();
        #endregion
        #region Public Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ArrayElement() { }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <exception cref="ArgumentException">If atom is not an Array.</exception>
		public ArrayElement(Atom atom, bqk doc) : this() {
			// ffq fails when the atom is not a bce, for example a dictionary. The message uses
			// Atom.Type, which is empty unless the atom is an avm.
			if (!ffq(atom, doc))
				throw new ArgumentException(string.Format("ARRAY({0}) is not an Array",Atom.Type(atom)));
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <exception cref="ArgumentException">If the Element is not an Array.</exception>
		public ArrayElement(bqk doc) : this() {
			if (!bkjg(doc))
				throw new ArgumentException("Element is not an Array.");
		}

		/// <summary>
		/// Creates an instance with optional serialisation override.
		/// </summary>
		public ArrayElement(Element e, zq mode = default(zq)) : this() {
			// Set the type (must be before the read as that changes the type based on atom being null or not)
			if (mode == zq.Always) bkiw(true);
			// Any other mode leaves the type unchanged before the read.
			if (mode == zq.Never) bkiw(false);

			// init from an element
			gxu(e.bkjh());
		}

		/// <summary>
		/// Read, default to an empty array.
		/// </summary>
		protected override void gxu(bqk doc) {
            // Reading a new empty bce means an element built this way starts with Count 0. The ffq
            // result is not checked here.
            ffq(new bce(), doc);
        }
        #endregion
        /// <summary>
        /// Read array atom.
        /// </summary>
        /// <returns>True if successful.</returns>
        public override bool ffq(Atom atom, bqk doc) {
			// Short-circuits, so the bkjj() type test runs only after the base read returns true.
			return base.ffq(atom,doc) && bkjj() is bce;
		}

		/// <summary>
		/// ArrayElement.Handler
		/// </summary>
		internal Element.enn Handler {
			get { return _handler; }
			set { _handler = value; }
		}

		/// <summary>
		/// The element type.
		/// </summary>
		public Type ElementType {
			get { return typeof(T); }
		}

		/// <summary>
		/// ArrayElement._twoway used internally.
		/// </summary>
		public bool GetTwoWay() {
			return _twoway;
		}

		/// <summary>
		/// ArrayElement._twoway used internally.
		/// </summary>
		public void SetTwoWay(bool w) {
			_twoway = w;
		}

		/// <summary>
		/// ArrayElement._allownulls used internally.
		/// </summary>
		public bool GetAllowNulls() {
			return _allownulls;
		}

		/// <summary>
		/// ArrayElement._allownulls used internally.
		/// </summary>
		public void SetAllowNulls(bool nulls) {
			_allownulls = nulls;
		}

		/// <summary>
		/// ArrayElement._changedPattern used internally.
		/// </summary>
		internal aob Altered {
			get { return _changedPattern; }
			set { _changedPattern = value; }
		}

		/// <summary>
		/// For example, a T whose full name is A.B.Item with three entries shows TYPE(Item)
		/// COUNT(3).
		/// </summary>
		string DebugValue {
			get {
				var type = ElementType.ToString();
				int i = type.LastIndexOf('.');
				if (i >= 0)
					type = type.Substring(i + 1);
				return "TYPE(" + type + ") COUNT(" + Count.ToString() + ")";
			}
		}

		#region List<T>

		/// <summary>
		/// A null atom returns null and is not cached. Atom overrides Equals and GetHashCode, so
		/// cache keys match by atom value, not by reference.
		/// </summary>
		private T GetItem(Atom item, int index) {
			if (item == null)
				return null;

			T obj;
			_cache.TryGetValue(item, out obj);
			// A cached null counts as a miss, so an item that failed to convert is converted
			// again, and reported again, on every read.
			if (obj != null)
				return obj;

			obj = Element.bkjf<T>(Handler, item, bkjh(), index);

			if (obj == null && bkjd() != null) {
				// A failure is recorded only when bkjd() exists. It is skipped when nulls are
				// allowed and the atom resolved through bkjh().aibh is a bcg.
				if (!_allownulls || !(bkjh().aibh(item) is bcg)) {
					bkjd().bbmx(index);
					bkjd().bbmz(typeof(T).Name, null, item);
				}
			}

			_cache[item] = obj;

			// When _twoway is set, an item that converted but whose atom is not an ain throws
			// ArgumentException.
			if ( obj != null && _twoway && !(item is ain)) {
				throw new ArgumentException(ElementType.Name + " not indirect.", "parent");
			}
			return obj;
		}

		private T GetList(int index) {
			return GetItem(bkjn()[index], index);
		}

		/// <summary>
		/// Only the element's atom is stored and the cache is not updated, so reading the index
		/// back may return a different T instance built from that atom.
		/// </summary>
		private void SetList(int index, T obj) {
			if (obj == null && !_allownulls)
				throw new NullReferenceException();

			var item = obj!=null ? obj.bkjk() : null;

            bkjn()[index] = item;

			// Every mutation passes the previous Altered value to aob.wjj, so Altered changes
			// after each set, insert, remove or clear.
			Altered = aob.wjj(Altered);
		}

		private int IndexOfList(T item) {
			// The search is by atom, not by T instance; a null item searches for a null entry.
			var obj = item!=null ? item.bkjk() : null;

			return bkjn().IndexOf(obj);
		}

		private void InsertList(int index, T obj) {
			if (obj == null && !_allownulls)
				throw new NullReferenceException();

			var item = obj!=null ? obj.bkjk() : null;

			// An index equal to Count appends, which is what Add and IList.Add rely on.
			bkjn().Insert(index, item);

			Altered = aob.wjj(Altered);
		}

		private void RemoveAtList(int index) {
            // Removal leaves any _cache entry for the removed atom in place.
            bkjn().RemoveAt(index);

			Altered = aob.wjj(Altered);
		}

		private void ClearList() {
            bkjn().Clear();

			Altered = aob.wjj(Altered);
		}

		private int CountList() {
            return bkjn().Count;
		}

		public T this[int index] {
			get { return GetList(index); }
			set { SetList(index, value); }
		}

		public int IndexOf(T item) {
			return IndexOfList(item);
		}

		public void Insert(int index, T obj) {
			InsertList(index, obj);
		}

		public void RemoveAt(int index) {
			RemoveAtList(index);
		}

		bool IList.IsFixedSize {
			get { return false; }
		}

		bool IList.IsReadOnly {
			get { return false; }
		}

		object IList.this[int index] {
			get { return GetList(index); }
			set { SetList(index, (T)value); }
		}

		/// <summary>
		/// Returns the old Count, which is the position the item was inserted at.
		/// </summary>
		int IList.Add(object item) {
			var index = Count;
			Insert(index, (T)item);
			return index;
		}

		void IList.Clear() {
			ClearList();
		}

		bool IList.Contains(object item) {
			return IndexOfList((T)item) >= 0;
		}

		int IList.IndexOf(object item) {
			return IndexOfList((T)item);
		}

		void IList.Insert(int index, object item) {
			InsertList(index, (T)item);
		}

		void IList.Remove(object item) {
			// Removes only the first matching entry.
			var i = IndexOfList((T)item);
			if (i >= 0)
				RemoveAtList(i);
		}

		void IList.RemoveAt(int index) {
			RemoveAtList(index);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public int Count {
			get { return CountList(); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public bool IsReadOnly {
			get { return false; }
		}

		public void Add(T item) {
			Insert(Count, item);
		}

		public void Clear() {
			ClearList();
		}

		public bool Contains(T item) {
			return IndexOfList(item) >= 0;
		}

		public void CopyTo(T[] array, int arrayIndex) {
			int length = CountList();
			// Each item goes through GetList, so copying converts and caches every entry. The
			// array needs room for Count items starting at arrayIndex.
			for (int i = 0; i < length; i++) array[arrayIndex++] = GetList(i);
		}

		public bool Remove(T item) {
			var index = IndexOfList(item);
			if (index >= 0)
				RemoveAtList(index);
			return index >= 0;
		}

		int ICollection.Count {
			get { return CountList(); }
		}

		bool ICollection.IsSynchronized {
			get { return false; }
		}

		object ICollection.SyncRoot {
			get { return this; }
		}

		void ICollection.CopyTo(System.Array array, int index) {
			int length = CountList();
			for (int i = 0; i < length; i++) array.SetValue(GetList(i), index++);
		}

        public IEnumerator<T> GetEnumerator() {
			int length = CountList();
			// The length is taken once, so removing items during enumeration can make GetList
			// index past the end.
			for (int i = 0; i < length; i++) yield return GetList(i);
		}

        IEnumerator IEnumerable.GetEnumerator() {
			int length = CountList();
			for (int i = 0; i < length; i++) yield return GetList(i);
		}
        #endregion
	}
}
