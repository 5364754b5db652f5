/*
 * Presents an ArrayAtom as a list of primitive values of type T, limited to string, int, double,
 * double? and bool. Stored atoms are converted to T on read and back to atoms on write. ToValue
 * resolves references through the document and tries each enabled conversion that fits T. When
 * none fits, it reports the mismatch to the visitor and returns default(T). ToAtom picks the first
 * enabled flag that fits T. IndexOf is a linear scan that converts every entry. As in the element
 * array, each change advances the revision through DeferredAssignment.Apply.
 */
namespace WebAlvetor.IG.Elements
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using WebAlvetor.IG.Atoms;


	[Serializable]
	[DebuggerDisplay( "{DebugValue,nq}" )]
	internal sealed class AtomicArrayElement<T> : Element, IList<T>, IList {

		#region Constructors
		
		public AtomicArrayElement() : base() {
			// Only these exact types pass; float, long or int?, for example, throw
			// InvalidOperationException before any atom exists.
			if(typeof(T) != typeof( string ) && typeof(T) != typeof( int ) && typeof(T) != typeof( double ) && typeof(T) != typeof( double? ) && typeof(T) != typeof( bool )) {
				throw new InvalidOperationException( ManifestStrings.ResolveString( -42073504 ) + typeof(T).ToString() + ManifestStrings.ResolveString( -42046708 ) );
			}

			// All four families are enabled by default, which makes string values go through the
			// Names branch first in both ToValue and ToAtom.
			SetTypes( AtomicTypes.Names | AtomicTypes.Strings | AtomicTypes.Numbers | AtomicTypes.Booleans );
		}
		public AtomicArrayElement( Atom atom, IndirectObject document ) : this() {
			if(!Initialize( atom, document )) {
				throw new System.ArgumentException( ManifestStrings.ResolveString( -42071591 ) );
			}
		}
		public AtomicArrayElement( IndirectObject document ) : this() {
			if(!base.Initialize( document )) {
				throw new System.ArgumentException( ManifestStrings.ResolveString( -42070523 ) );
			}
		}
		public AtomicArrayElement( Element element, CreateMode mode = CreateMode.aiqq ) : this() {
			if(mode == CreateMode.aild) { base.SetOwnsAtom( true ); }
			if(mode == CreateMode.ailf) { base.SetOwnsAtom( false ); }
			AttachDocument( element.GetDocument() );
		}

		protected override void AttachDocument( IndirectObject document ) {
			Initialize( new ArrayAtom(), document );
		}
		#endregion

		#region Overrides - Atoms
		public override bool Initialize( Atom atom, IndirectObject document ) {
			return base.Initialize( atom, document ) && (base.GetAtom() is ArrayAtom);
		}
		#endregion

		#region Protected

		public AtomicTypes GetTypes() {
			return types;
		}
		public void SetTypes( AtomicTypes value ) {
			types = value;
		}

		internal DeferredAssignment GetRevision() {
			return revision;
		}
		internal void SetRevision( DeferredAssignment value ) {
			revision = value;
		}
		#endregion

		#region Private
		
		/// <summary>
		/// Bit flags choosing which atom families ToValue and ToAtom accept; a family whose flag is
		/// cleared is neither read nor written.
		/// </summary>
		private AtomicTypes types;
		/// <summary>
		/// Replaced with DeferredAssignment.Apply of its previous value on each set, insert, remove
		/// or clear.
		/// </summary>
		private DeferredAssignment revision;


		private string GetDebugValue() {
			// The type name is lowercased before its namespace is stripped, e.g. "System.Int32"
			// becomes "int32".
			string s = typeof( T ).ToString().ToLowerInvariant();
			int i = s.LastIndexOf( '.' );

			if(i >= 0) {
				s = s.Substring( i + 1 );
			}

			return ManifestStrings.ResolveString( -42070700 ) + s + ManifestStrings.ResolveString( -42061193 ) + Count.ToString() + ManifestStrings.ResolveString( -42070612 );
		}

		private T ToValue( Atom atom ) {
			// The visitor is told about reference atoms before resolution; a non-reference atom
			// reaches it as null through the as-cast.
			if(base.GetVisitor() != null) { base.GetVisitor().ProcessResource( atom as ReferenceAtom2 ); }

			atom = base.GetDocument().ResolveAtom( atom );
			string s = null;

			// For string T with Names and Strings both on, a NameAtom returns here; otherwise
			// control falls to the StringAtom check, so both atom kinds read as strings.
			if((GetTypes() & AtomicTypes.Names) == AtomicTypes.Names && typeof( T ) == typeof( string )) {
				NameAtom at = atom as NameAtom;

				if(at != null) {
					return (T)(object)at.Text;
				}
				else {
					s = ManifestStrings.ResolveString( -42073520 );
				}
			}

			// A match here returns the text; on failure s takes this branch's message, overwriting
			// the one set by the Names branch.
			if((GetTypes() & AtomicTypes.Strings) == AtomicTypes.Strings && typeof( T ) == typeof( string )) {
				StringAtom at = atom as StringAtom;

				if(at != null) {
					return (T)(object)at.Text;
				}
				else {
					s = ManifestStrings.ResolveString( -42073437 );
				}
			}

			if((GetTypes() & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof( T ) == typeof( double )) {
				NumberAtom at = atom as NumberAtom;

				if(at != null) {
					return (T)(object)at.RealValue;
				}
				else {
					s = ManifestStrings.ResolveString( -42073424 );
				}
			}

			// For double?, an AtomNull entry reads as null, while any other non-number atom is a
			// mismatch.
			if((GetTypes() & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof( double? )) {
				NumberAtom at = atom as NumberAtom;
				
				if(at != null) {
					return (T)(object)(double?)at.RealValue;
				}

				if(atom is AtomNull) {
					return default;
				}
				else {
					s = ManifestStrings.ResolveString( -42073424 );
				}
			}

			if((GetTypes() & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof(T) == typeof( int )) {
				NumberAtom at = atom as NumberAtom;

				if(at != null) {
					// Int values come from IntValue of the number atom; how fractions are handled
					// depends on NumberAtom.
					return (T)(object)at.IntValue;
				} else {
					s = ManifestStrings.ResolveString( -42073424 );
				}
			}

			if((GetTypes() & AtomicTypes.Booleans) == AtomicTypes.Booleans && typeof( T ) == typeof( bool )) {
				BooleanAtom at = atom as BooleanAtom;

				if(at != null) {
					return (T)(object)at.Value;
				}
				else {
					s = ManifestStrings.ResolveString( -42073470 );
				}
			}

			// s holds the message of the last branch that failed; it stays null if T matched no
			// enabled branch, and a missing atom is named by a fixed resolved string.
			if(base.GetVisitor() != null) { base.GetVisitor().ReportTypeMismatch( s, atom != null ? atom.GetType().Name : ManifestStrings.ResolveString( -42045152 ), atom ); }

			// The fallback is null for string and double?, 0 for int and double, and false for
			// bool.
			return default;
		}
		/// <summary>
		/// With default flags, string values become NameAtom, never StringAtom, because the Names
		/// check comes first; when no enabled flag fits T the result is null and is stored as a
		/// null entry.
		/// </summary>
		private Atom ToAtom( T value ) {
			if((GetTypes() & AtomicTypes.Names) == AtomicTypes.Names && typeof( T ) == typeof( string )) {
				return new NameAtom( (string)(object)value );
			}
			if((GetTypes() & AtomicTypes.Strings) == AtomicTypes.Strings && typeof( T ) == typeof( string )) {
				return new StringAtom( (string)(object)value );
			}
			if((GetTypes() & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof( T ) == typeof( int )) {
				return new NumberAtom( (int)(object)value );
			}
			if((GetTypes() & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof( T ) == typeof( double )) {
				return new NumberAtom( (double)(object)value );
			}
			if((GetTypes() & AtomicTypes.Numbers) == AtomicTypes.Numbers && typeof( T ) == typeof( double? )) {
				// A null double? is written as AtomNull, which ToValue reads back as null.
				double? d = (double?)(object)value; return d.HasValue ? new NumberAtom( d.Value ) : new AtomNull();
			}
			if((GetTypes() & AtomicTypes.Booleans) == AtomicTypes.Booleans && typeof( T ) == typeof( bool )) {
				return new BooleanAtom( (bool)(object)value );
			}

			return null;
		}

		private T GetItem( int index ) {
			return ToValue( GetArray()[ index ] );
		}
		/// <summary>
		/// Nothing is null-checked here; the atom comes straight from ToAtom.
		/// </summary>
		private void SetItem( int index, T item ) {
			GetArray()[ index ] = ToAtom( item );
			SetRevision( DeferredAssignment.Apply( GetRevision() ) );
		}
		/// <summary>
		/// Each entry is converted with ToValue, which may call the visitor, and compared by value
		/// with EqualityComparer. An entry that fails conversion yields default(T), so it can match
		/// a search for that default, e.g. 0 in an int list.
		/// </summary>
		private int IndexOfItem( T item ) {
			ArrayAtom ci = GetArray();
			int count = ci.Count;

			for(int i = 0; i < count; i++) {
				Atom test = base.GetDocument().ResolveAtom( ci[ i ] );
				T tt = ToValue( test );

				if(EqualityComparer<T>.Default.Equals( item, tt )) {
					return i;
				}
			}

			return -1;
		}
		private void InsertItem( int index, T item ) {
			GetArray().Insert( index, ToAtom( item ) );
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
		/// Appends at the end and returns the old count as the new index.
		/// </summary>
		int IList.Add( object value ) {
			int i = Count; Insert( i, (T)value ); return i;
		}
		void IList.Clear() {
			ClearItems();
		}
		/// <summary>
		/// The unboxing cast throws for null when T is a value type, and for a boxed value of
		/// another type.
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
		/// Each slot receives a converted value; the destination must hold Count items from
		/// arrayIndex.
		/// </summary>
		public void CopyTo( T[] array, int arrayIndex ) {
			int c = GetCount();

			for(int i = 0; i < c; i++) {
				array[ arrayIndex++ ] = GetItem( i );
			}
		}
		/// <summary>
		/// Removes only the first entry whose converted value equals item.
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
		object System.Collections.ICollection.SyncRoot { get { return this; } }

		/// <summary>
		/// System.Array.SetValue boxes each converted value and throws if the array's element type
		/// cannot hold T.
		/// </summary>
		void System.Collections.ICollection.CopyTo( System.Array array, int arrayIndex ) {
			int c = GetCount();

			for(int i = 0; i < c; i++) {
				array.SetValue( GetItem( i ), arrayIndex++ );
			}
		}
		#endregion

		#region IEnumerable

		/// <summary>
		/// Count is read once at the start, so changes made during enumeration are not tracked.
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
