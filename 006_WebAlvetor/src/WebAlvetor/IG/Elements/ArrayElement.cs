/*
 * Presents an ArrayAtom in a document as a typed list of Element-derived T. The constructors
 * either attach to an existing atom, where Initialize accepts only ArrayAtom, or create a fresh
 * empty ArrayAtom in another element's document. Reads go through WrapAtom, and writes store each
 * item's GetAtomOrReference result. Every change (set, insert, remove, clear) replaces the
 * revision with DeferredAssignment.Apply of the previous one. All public and explicit
 * IList/ICollection members route through the private *Item helpers.
 */
namespace WebAlvetor.IG.Elements
{
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using WebAlvetor.IG.Atoms;


	[System.Serializable]
	[DebuggerDisplay( "{DebugValue,nq}" )]
	internal sealed partial class ArrayElement<T> : Element, IList<T>, IList where T : Element, new() {

		#region Properties
		private ElementFactory container;
		/// <summary>
		/// allowsNulls governs SetItem and InsertItem, where a null item is refused unless it is
		/// set.
		/// </summary>
		private bool ordered, allowsNulls;
		/// <summary>
		/// Replaced on each change with DeferredAssignment.Apply of its previous value, so it moves
		/// forward once per modification.
		/// </summary>
		private DeferredAssignment revision;
		#endregion

		#region Constructors

		public ArrayElement() : base() {
		}
		public ArrayElement( Atom atom, IndirectObject document ) : this() {
			// Throws when the base rejects the atom or the atom is not an ArrayAtom.
			if(!Initialize( atom, document )) {
				throw new System.ArgumentException( ManifestStrings.ResolveString( -42071591 ) );
			}
		}
		public ArrayElement( IndirectObject document ) : this() {
			if(!base.Initialize( document )) {
				throw new System.ArgumentException( ManifestStrings.ResolveString( -42070523 ) );
			}
		}
		/// <summary>
		/// CreateMode aild forces atom ownership on, ailf forces it off, and any other mode,
		/// including the default, leaves ownership as the base set it; a new empty array is then
		/// created in the element's document.
		/// </summary>
		public ArrayElement( Element element, CreateMode mode = CreateMode.aiqq ) : this() {
			if(mode == CreateMode.aild) { base.SetOwnsAtom( true ); }
			if(mode == CreateMode.ailf) { base.SetOwnsAtom( false ); }
			AttachDocument( element.GetDocument() );
		}

		/// <summary>
		/// Always starts from a new, empty ArrayAtom rather than reusing an existing one.
		/// </summary>
		protected override void AttachDocument( IndirectObject document ) {
			Initialize( new ArrayAtom(), document );
		}
		#endregion

		#region Overrides - Atoms
		public override bool Initialize( Atom atom, IndirectObject document ) {
			// Short-circuit order means the ArrayAtom type check runs only after the base accepted
			// the atom.
			return base.Initialize( atom, document ) && (base.GetAtom() is ArrayAtom);
		}
		internal ElementFactory GetContainer() {
			return container;
		}
		internal void SetContainer( ElementFactory value ) {
			container = value;
		}
		#endregion

		#region Protected
		
		public System.Type GetElementType() {
			return typeof( T );
		}

		public bool IsOrdered() {
			return ordered;
		}
		public void SetOrdered( bool value ) {
			ordered = value;
		}
		public bool AllowsNulls() {
			return allowsNulls;
		}
		public void SetAllowsNulls( bool value ) {
			allowsNulls = value;
		}

		internal DeferredAssignment GetRevision() {
			return revision;
		}
		internal void SetRevision( DeferredAssignment value ) {
			revision = value;
		}
		#endregion

		#region Private

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private System.Collections.Generic.Dictionary<Atom, T> _cache = new System.Collections.Generic.Dictionary<Atom, T>();


		/// <summary>
		/// Drops the namespace from the element type name, e.g. "A.B.FooElement" becomes
		/// "FooElement", then joins it with Count between resolved fixed strings.
		/// </summary>
		private string GetDebugValue() {
			string s = GetElementType().ToString();
			int i = s.LastIndexOf( '.' );

			if(i >= 0) {
				s = s.Substring( i + 1 );
			}

			return ManifestStrings.ResolveString( -42070700 ) + s + ManifestStrings.ResolveString( -42061193 ) + Count.ToString() + ManifestStrings.ResolveString( -42070612 );
		}

		/// <summary>
		/// Turns the stored atom into a T through WrapAtom, passing the index as well.
		/// </summary>
		private T GetItem( int index ) {
			return WrapAtom( GetArray()[ index ], index );
		}
		private void SetItem( int index, T item ) {
			// Rejects null before touching the array, so a refused item leaves both the array and
			// the revision unchanged.
			if(item == null && !AllowsNulls()) {
				throw new System.NullReferenceException();
			}

			// A null item that is allowed is stored as a null entry.
			Atom at = item == null ? null : item.GetAtomOrReference();
			GetArray()[ index ] = at;
			SetRevision( DeferredAssignment.Apply( GetRevision() ) );
		}
		/// <summary>
		/// The lookup compares the atom the item produces against stored atoms, so a match depends
		/// on the array's atom comparison and not on T; a null item matches the first null entry.
		/// </summary>
		private int IndexOfItem( T item ) {
			Atom at = item == null ? null : item.GetAtomOrReference();

			return GetArray().IndexOf( at );
		}
		private void InsertItem( int index, T item ) {
			if(item == null && !AllowsNulls()) {
				throw new System.NullReferenceException();
			}

			// Index bounds are left to ArrayAtom.Insert; the revision advances only if the insert
			// returns normally.
			Atom at = item == null ? null : item.GetAtomOrReference();
			GetArray().Insert( index, at );
			SetRevision( DeferredAssignment.Apply( GetRevision() ) );
		}
		private void RemoveItemAt( int index ) {
			GetArray().RemoveAt( index );
			SetRevision( DeferredAssignment.Apply( GetRevision() ) );
		}
		private void ClearItems() {
			GetArray().Clear();
			SetRevision( DeferredAssignment.Apply( GetRevision() ) );
		}
		private int GetCount() {
			return GetArray().Count;
		}
		#endregion

		#region IList & ICollection

		public T this[ int index ] {
			get { return GetItem( index ); }
			set { SetItem( index, value ); }
		}
		public int IndexOf( T item ) {
			return IndexOfItem( item );
		}
		public void Insert( int index, T item ) {
			InsertItem( index, item );
		}
		public void RemoveAt( int index) {
			RemoveItemAt( index );
		}

		bool IList.IsFixedSize { get { return false; } }
		bool IList.IsReadOnly { get { return false; } }
		object IList.this[ int index ] { get { return GetItem( index ); } set { SetItem( index, (T)value ); } }
		/// <summary>
		/// The new item goes at the end, and its index is the old count: with 3 items it is
		/// inserted at 3 and 3 is returned.
		/// </summary>
		int IList.Add( object value ) {
			int i = Count; Insert( i, (T)value ); return i;
		}
		void IList.Clear() {
			ClearItems();
		}
		/// <summary>
		/// The cast throws InvalidCastException for a non-null value that is not a T.
		/// </summary>
		bool IList.Contains( object value ) {
			return IndexOfItem( (T)value ) >= 0;
		}
		int IList.IndexOf( object value ) {
			return IndexOfItem( (T)value );
		}
		void IList.Insert( int index, object value ) {
			InsertItem( index, (T)value );
		}
		/// <summary>
		/// Does nothing when the value is absent.
		/// </summary>
		void IList.Remove( object value ) {
			int i = IndexOfItem( (T)value );

			if(i >= 0) {
				RemoveItemAt( i );
			}
		}
		void IList.RemoveAt( int index ) {
			RemoveItemAt( index );
		}
		
		#region Collection
		
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		public int Count { get { return GetCount(); } }
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		public bool IsReadOnly { get { return false; } }
		public void Add( T item ) {
			Insert( Count, item );
		}
		public void Clear() {
			ClearItems();
		}
		public bool Contains( T item ) {
			return IndexOfItem( item ) >= 0;
		}
		/// <summary>
		/// Copies in index order; an array too short for Count items throws partway, after earlier
		/// slots are written.
		/// </summary>
		public void CopyTo( T[] array, int arrayIndex ) {
			int c = GetCount();

			for(int i = 0; i < c; i++) {
				array[ arrayIndex++ ] = GetItem( i );
			}
		}
		/// <summary>
		/// Removes only the first match and reports whether one was found.
		/// </summary>
		public bool Remove( T item ) {
			int i = IndexOfItem(item);

			if(i >= 0) {
				RemoveItemAt( i );
			}

			return i >= 0;
		}
		#endregion

		#region ICollection

		int System.Collections.ICollection.Count { get { return GetCount(); } }
		bool System.Collections.ICollection.IsSynchronized { get { return false; } }
		/// <summary>
		/// SyncRoot is the list itself.
		/// </summary>
		object System.Collections.ICollection.SyncRoot { get { return this; } }

		void System.Collections.ICollection.CopyTo( System.Array array, int arrayIndex ) {
			int c = GetCount();

			for(int i = 0; i < c; i++) {
				array.SetValue( GetItem( i ), arrayIndex++ );
			}
		}
		#endregion

		#region IEnumerable

		/// <summary>
		/// Count is taken once when enumeration starts, so items added later are not seen, and
		/// removals during enumeration can make GetItem go out of range.
		/// </summary>
		public IEnumerator<T> GetEnumerator() {
			int c = GetCount();

			for(int i = 0; i < c; i++) {
				yield return GetItem( i );
			}
		}
		IEnumerator IEnumerable.GetEnumerator() {
			int c = GetCount();

			for(int i = 0; i < c; i++) {
				yield return GetItem( i );
			}
		}
		#endregion
		#endregion
	}
}
