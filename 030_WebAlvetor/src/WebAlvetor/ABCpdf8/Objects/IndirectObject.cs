using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Operations;

namespace WebAlvetor.ABCpdf8.Objects
{
	/// <summary>Represents a PDF Indirect Object.</summary>
	[Description("A PDF Indirect Object.")]
	[Category("Component")]
	internal class IndirectObject : ICloneable, IDisposable
	{
		#region Data
		
		internal NIndirectObject mIndirectObject;
		internal ObjectSoup mObjects;
		
		#endregion

		#region Constructors
		
		/// <summary>
		/// Wraps an existing native object. The wrapper takes it over, so Dispose or the finalizer
		/// will delete it.
		/// </summary>
		internal IndirectObject ( NIndirectObject inIndirectObject, ObjectSoup objects )
		{
			mIndirectObject = inIndirectObject;
			mObjects = objects;

			// Keeps this wrapper reachable until the native handle has been stored, so the
			// finalizer cannot run Dispose and delete it partway through construction.
			GC.KeepAlive(this);
		}

		internal IndirectObject ( string value ) : this ( value, null ) { }

		/// <summary>
		/// Parses the PDF object text into a new native object. With no soup, Resolve, ResolveRef,
		/// ResolveObj and Doc cannot look past this object.
		/// </summary>
		internal	IndirectObject ( string value, ObjectSoup objects )
		{
			mIndirectObject = NIndirectObject.NewFromString ( value );
			mObjects = objects;

			GC.KeepAlive(this);
		}

		/// <summary>Construct an appropriate type of IndirectObject given a string value.</summary>
		[Description("Construct an appropriate type of IndirectObject given a string value.")]
		[Category("Settings")]
		public static IndirectObject FromString ( string value )
		{
			// Unlike the constructors, this goes through the factory, so the result can be a more
			// specific subclass chosen for the parsed content. It is never attached to a soup.
			NIndirectObject o = NIndirectObject.NewFromString ( value );
			return IndirectObjectFactory.Create ( o, null);

		}
		
		/// <summary>IndirectObject constructor.</summary>
		[Category("Settings")]
		[Description("IndirectObject constructor.")]
		public		IndirectObject ()
		{
			// Builds a native object from a null string, giving a blank, unattached object.
			mIndirectObject = NIndirectObject.NewFromString ( null );
			mObjects = null;
			
			GC.KeepAlive(this);
		}
		
		/// <summary>IndirectObject destructor.</summary>
		[Category("Settings")]
		[Description("IndirectObject destructor.")]
		~IndirectObject ()
		{
			// The finalizer passes false, so Dispose(bool) must not touch other managed objects
			// when called from here.
			Dispose ( false );
		}
		
		/// <summary>Whether the two IndirectObjects are the same.</summary>
		/// <remarks>This method overrides <see cref="System.Object.Equals(object)"/>.</remarks>
		[Description("Whether the two IndirectObjects are the same.")]
		[Category("Settings")]
		public override bool Equals ( object obj )
		{
			// Uses an exact type match, so a base IndirectObject never equals a StreamObject, even
			// with the same native hash.
			if ( obj == null || this.GetType() != obj.GetType() )
				return false;

			IndirectObject o = (IndirectObject) obj;
			// Equality depends only on the native hash, which GetHashCode also returns, so the two
			// stay consistent.
			bool b = mIndirectObject.Hash == o.mIndirectObject.Hash;

			// Both operands are kept alive until the hashes have been read, so neither finalizer
			// can delete its native object during the comparison.
			GC.KeepAlive(this);
			GC.KeepAlive(o);

			return b;
		}
		
		/// <summary>Creates a deep copy of the current IndirectObject.</summary>
		[Description("Creates a deep copy of the current IndirectObject.")]
		[Category("Settings")]
		public		IndirectObject Clone ()
		{
			// Copies from the native object through the factory, so the clone's type can differ
			// from this wrapper's. The clone has no soup.
			IndirectObject o = IndirectObjectFactory.Copy ( mIndirectObject );
			GC.KeepAlive(this);
			return o;
		}
		
		/// <summary>A hash code for the IndirectObject.</summary>
		/// <remarks>This method overrides <see cref="System.Object.GetHashCode"/>.</remarks>
		[Category("Settings")]
		[Description("A hash code for the IndirectObject.")]
		public override int	GetHashCode ()
		{
			int n = mIndirectObject.Hash;
			GC.KeepAlive(this);
			return n;
		}
		
		/// <summary>The string representation of the IndirectObject.</summary>
		/// <remarks>This method overrides <see cref="System.Object.ToString"/>.</remarks>
		[Category("Settings")]
		[Description("The string representation of the IndirectObject.")]
		public override string	ToString ()
		{
			string o = mIndirectObject.get_PropString ( ObjectMethod.Value, 0 );
			GC.KeepAlive(this);
			return o;
		}
		
		/// <summary>Dispose of the IndirectObject.</summary>
		[Category("Settings")]
		[Description("Dispose of the IndirectObject.")]
		public void Dispose ()
		{
			Dispose ( true );
			GC.SuppressFinalize ( this );
		}

		/// <summary>Dispose of the IndirectObject.</summary>
		[Description("Dispose of the IndirectObject.")]
		[Category("Settings")]
		protected virtual void		Dispose	( bool disposing )
		{
			// Deletes the native object once, then stores an empty handle. A second Dispose, or
			// the finalizer after an explicit Dispose, finds IsNull and does nothing.
			if ( !mIndirectObject.IsNull )
			{
				mIndirectObject.Delete ();
				mIndirectObject = new NIndirectObject ();
			}

			GC.KeepAlive(this);
		}
		
		#endregion

		#region Properties
		
		internal IntPtr		UnwrappedObject		{ 
			get {
				// Exposes the raw native pointer. It is only valid while this wrapper stays alive
				// and undisposed.
				IntPtr o = mIndirectObject.UnwrappedObject;
				GC.KeepAlive(this);
				return o;	}}

		/// <summary>The ID of the PDF object.</summary>
		[Category("Settings")]
		[Description("The ID of the PDF object.")]
		public	int			ID			{ 
			get {
				int n = mIndirectObject.ID;
				GC.KeepAlive(this);
				return n;	}}
		
		/// <summary>The Generation of the PDF object.</summary>
		[Category("Settings")]
		[Description("The Generation of the PDF object.")]
		public	int			Gen			{ 
			get {
				int n = mIndirectObject.Gen;
				GC.KeepAlive(this);
				return n;	}}

		/// <summary>The minimum version of the PDF specification required to support this object.</summary>
		[Category("Settings")]
		[Description("The minimum version of the PDF specification required to support this object.")]
		public int					Version		{
			get {
				int n = mIndirectObject.Version;
				GC.KeepAlive(this);
				return n;	}
			set {
				mIndirectObject.Version = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>The minimum extension level of Adobe Supplement to the PDF specification required to support this object.</summary>
		/// <remarks>The array holds the extension and the level. Setting null clears the extension level; arrays with fewer than two entries,
		/// a non-positive extension or a negative level are ignored.</remarks>
		[Category("Settings")]
		[Description("The minimum extension level of Adobe Supplement to the PDF specification required to support this object.")]
		public int[]				AdbeExtLevel {
			get {
				int e = 0, l = 0;
				// Null means the native object reports no extension level. Otherwise the result is
				// always a two-element array holding extension and level.
				if ( !mIndirectObject.get_AdbeExtLevel ( ref e, ref l ) )
					return null;
				GC.KeepAlive(this);
				return new int[] { e, l }; }
			set {
				// Null is sent as extension 0 with level int.MinValue to clear the setting. Input
				// that fails the checks below leaves the current value unchanged.
				if ( value == null )
					mIndirectObject.set_AdbeExtLevel ( 0, int.MinValue );
				else if ( value.Length >= 2 && value[0] > 0 && value[1] >= 0 )
					mIndirectObject.set_AdbeExtLevel ( value[0], value[1] );
				GC.KeepAlive(this);
			}
		}
		
		/// <summary>Whether the IndirectObject is currently alive.</summary>
		[Category("Settings")]
		[Description("Whether the IndirectObject is currently alive.")]
		public bool			Alive	{ 
			get {
				// The native side reports liveness as an int, and any nonzero value counts as
				// alive.
				int a = mIndirectObject.Alive;
				GC.KeepAlive(this);
				return a != 0;	}}

		/// <summary>The atom contained by the IndirectObject.</summary>
		[Category("Settings")]
		[Description("The atom contained by the IndirectObject.")]
		public Atom			Atom		{
			get {
				NAtom o = mIndirectObject.get_Atom ();
				GC.KeepAlive(this);
				return Atom.CreateFromIntPtr ( o );	}
			set {
				if ( !this.Equals ( value ) )
				{
					// The atom is converted with GetInsertable before its native handle is passed
					// on, so the value that is stored is the converted one.
					value = value.GetInsertable();
					mIndirectObject.set_Atom ( value.mAtom );
					GC.KeepAlive(this);
					GC.KeepAlive(value);
				}
			}
		}
		
		internal AtomType	AtomType	{
			get {
				// Takes a temporary native atom only to read its type, and deletes it straight
				// away so it is not leaked.
				NAtom a = mIndirectObject.get_Atom ();
				GC.KeepAlive(this);
				AtomType t = Atom.GetAtomType ( a );
				a.Delete();
				return t;	
			}
		}
		
		#endregion

		#region Atom Methods

		Object	ICloneable.Clone()
		{
			return Clone ();
		}
		
		/// <summary>Resolves any indirect references and returns the Atom.</summary>
		[Category("Settings")]
		[Description("Resolves any indirect references and returns the Atom.")]
		public Atom Resolve ( Atom atom )
		{
			// Without a soup, a reference cannot be followed. A RefAtom becomes null, and any
			// other atom is returned unchanged.
			if ( mObjects == null )
				return atom is RefAtom ? null : atom;

			return mObjects.Resolve(atom);
		}
		
		/// <summary>Resolves any indirect references and returns the final RefAtom.</summary>
		[Category("Settings")]
		[Description("Resolves any indirect references and returns the final RefAtom.")]
		public RefAtom ResolveRef ( Atom atom )
		{
			// ResolveRef and ResolveObj return null whenever this object has no soup.
			if ( mObjects == null )
				return null;

			return mObjects.ResolveRef(atom);
		}
		
		/// <summary>Resolves any indirect references and returns the final IndirectObject.</summary>
		[Category("Settings")]
		[Description("Resolves any indirect references and returns the final IndirectObject.")]
		public IndirectObject ResolveObj ( Atom atom )
		{
			if ( mObjects == null )
				return null;

			return mObjects.ResolveObject(atom);
		}
		
		#endregion
		
		#region Utility Methods
		
		/// <summary>The Doc containing this IndirectObject.</summary>
		[Description("The Doc containing this IndirectObject.")]
		[Category("Settings")]
		public Doc					Doc		{ get { return mObjects == null ? null : mObjects.Doc; }}
		
		/// <summary>
		/// Returns a pointer into native memory. It must be used while this wrapper is still alive.
		/// </summary>
		internal bool		GetStreamRawData ( out IntPtr outData, out uint outSize )
		{
			bool b = mIndirectObject.GetStreamRawData ( out outData, out outSize );
			GC.KeepAlive(this);
			return b;
		}
		
		internal void		ClearStreamRawData ()
		{
			mIndirectObject.ClearStreamRawData ();
			GC.KeepAlive(this);
		}

		#endregion
		
		#region Make Method
		
		[SuppressMessage(FxCopRules.Design, FxCopRules.ReturnArraysInsteadOfCollections)]
		internal	static	ConcreteObjT[] MakeArray<ConcreteObjT>( int[] inIDs, ObjectSoup inObjects ) where ConcreteObjT : IndirectObject
		{
			// Builds an array the same length as inIDs. Any ID whose object is missing or is not a
			// ConcreteObjT leaves a null entry at that position.
			ConcreteObjT[] o = new ConcreteObjT[inIDs.Length];
			for ( int i = 0; i < inIDs.Length; ++i )
				o[i] = inObjects[inIDs[i]] as ConcreteObjT;
			return o;
		}
		
		/// <summary>Make a set of objects from an array of object IDs.</summary>
		[SuppressMessage(FxCopRules.Design, FxCopRules.ReturnArraysInsteadOfCollections)]
		internal	static	IndirectObject[] MakeArray( int[] inIDs, ObjectSoup inObjects )
		{
			return MakeArray<IndirectObject>( inIDs, inObjects );
		}
		
		#endregion
	}
}
