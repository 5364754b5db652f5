/*
 * Wraps a native PDF indirect object handle together with the object soup it came from, and
 * forwards identity, version, liveness and atom access to that handle. Each member uses the handle
 * and then calls GC.KeepAlive on the wrapper. This stops the finalizer, which deletes the handle
 * through Dispose, from running while a native call is still in progress. Equality and hashing
 * both rest on the handle's Hash, and MakeArray turns object IDs into typed wrappers looked up in
 * a soup.
 */
using System.ComponentModel;

using WebAlvetor.ABCpdf4.Atoms;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf4;

namespace WebAlvetor.ABCpdf4.Objects
{

	/// <summary>
	/// A PDF indirect object.
	/// </summary>
	[
	Category("Component"),
	Description("A PDF Indirect Object.")
	]	
	internal class IndirectObject : System.ICloneable, System.IDisposable
	{
		/// <summary>
		/// Native handle; Dispose deletes it and replaces it with a default-constructed one.
		/// </summary>
		internal					NIndirectObject	mIndirectObject;
		/// <summary>
		/// Owning soup; null for objects built by FromString or the public constructor.
		/// </summary>
		internal					ObjectSoup		mObjects;

		internal					IndirectObject					( NIndirectObject inIndirectObject,
																	  ObjectSoup objects )
			{
			mIndirectObject		= inIndirectObject;
			mObjects			= objects;
			}

		[
		Category("Settings"),
		Description("Construct an appropriate type of IndirectObject given a string value.")
		]
		public static IndirectObject	FromString			( string value )
			{
				NIndirectObject a = NIndirectObject.NewFromString( value );	
				// The factory picks the wrapper subtype for the parsed object; it is given no
				// soup, so the result is not tied to any document.
				return IndirectObjectFactory.Create( a, null );	
			}

		
		[
		Category("Settings"),
		Description("IndirectObject constructor.")
		]
		public						IndirectObject		()
			{
			// Starts from a handle made from a null string, not from one taken out of a soup.
			mIndirectObject		= NIndirectObject.NewFromString( null );
			mObjects			= null;
			System.GC.KeepAlive( this );
			}


		[
		Category("Settings"),
		Description("IndirectObject destructor.")
		]
		~IndirectObject								()
				{
				// The finalizer passes false, but Dispose(bool) deletes the native handle either
				// way.
				Dispose				( false );
				}


		[
		Category("Settings"),
		Description("Whether the two IndirectObjects are the same.")
		]
		public override bool		Equals				( object obj )
			{
			// Requires the exact same runtime type, so a GraphicsState never equals a plain
			// IndirectObject, even when their hashes match.
			if ( !(obj is IndirectObject) || obj == null || GetType() != obj.GetType() )
				return false;
			IndirectObject		that			= (IndirectObject)obj;
			// Two wrappers are equal when their native hashes match; GetHashCode returns that same
			// hash, so the two stay consistent.
			bool				retValue		= mIndirectObject.Hash == that.mIndirectObject.Hash;
			System.GC.KeepAlive	( this );
			System.GC.KeepAlive	( that );
			return retValue;
			}


		[
		Category("Settings"),
		Description("Creates a deep copy of the current IndirectObject.")
		]
		public IndirectObject		Clone				()
			{
			IndirectObject	retValue					= IndirectObjectFactory.Copy( mIndirectObject );
			System.GC.KeepAlive							( this );
			return retValue;
			}


		[
		Category("Settings"),
		Description("A hash code for the IndirectObject.")
		]
		public override int			GetHashCode			()
			{
			int		retValue							= mIndirectObject.Hash;
			System.GC.KeepAlive							( this );
			return retValue;
			}


		[
		Category("Settings"),
		Description("The string representation of the IndirectObject.")
		]
		public override string		ToString			()
			{
			string		retValue						= mIndirectObject.get_PropString(ObjectMethod.Value,0);
			System.GC.KeepAlive							( this );
			return retValue;
			}


		//
		// idisposable interface members...
		//
		[
		Category("Settings"),
		Description("Dispose of the IndirectObject.")
		]
		public void					Dispose				()
			{
			Dispose								( true );
			// The native handle is already released, so the finalizer has nothing left to do.
			System.GC.SuppressFinalize			( this );
			}


		[
		Category("Settings"),
		Description("Dispose of the IndirectObject.")
		]
		protected virtual void		Dispose				( bool disposing )
			{
			// Only a non-null handle is deleted, and a fresh default handle then takes its place.
			if ( !mIndirectObject.IsNull )
				{
				mIndirectObject.Delete				();
				mIndirectObject					= new NIndirectObject();
				}
			System.GC.KeepAlive					( this );
			}


		[
		Category("Settings"),
		Description("The ID of the PDF object.")
		]
		public int					ID					
		{
			get
				{
				int					retValue						= mIndirectObject.ID;
				System.GC.KeepAlive									( this );
				return retValue;
				}
		}


		[
		Category("Settings"),
		Description("The Generation of the PDF object.")
		]
		public int					Gen
		{
			get
				{
				int					retValue						= mIndirectObject.Gen;
				System.GC.KeepAlive									( this );
				return retValue;
				}
		}


		[
		Category("Settings"),
		Description("The minimum version of the PDF specification required to support this object.")
		]
		public int           		Version
		{
			get
				{
				int					retValue						= mIndirectObject.Version;
				System.GC.KeepAlive									( this );
				return retValue;
				}
			set
				{
				mIndirectObject.Version								= value;
				System.GC.KeepAlive									( this );
				}
		}


		[
		Category("Settings"),
		Description("Whether the IndirectObject is currently alive.")
		]
		public bool					Alive
		{
			get
				{
				int					retValue						= mIndirectObject.Alive;
				System.GC.KeepAlive									( this );
				// The native flag is an int; any nonzero value counts as alive.
				return retValue != 0;
				}
		}


		[
		Category("Settings"),
		Description("The atom contained by the IndirectObject.")
		]
		public WebAlvetor.ABCpdf4.Atoms.Atom		Atom
			{
			get
				{
				NAtom						retValue			= mIndirectObject.Atom;
				System.GC.KeepAlive										( this );
				return WebAlvetor.ABCpdf4.Atoms.Atom.CreateFromIntPtr	( retValue );

				}
			set
				{
				if ( !Equals( value ) )
					{
					// The value is first converted to its insertable form, and that form's native
					// atom is what gets stored.
					value									= value.GetInsertable();
					mIndirectObject.Atom					= value.mAtom;
					System.GC.KeepAlive						( this );
					System.GC.KeepAlive						( value );
					}

				}

			}
		object System.ICloneable.Clone()
			{ 
			return this.Clone();
			}

		//
		// internal members...
		//
		internal static IndirectObject[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return MakeArray<IndirectObject>(inIDs, inObjects);
		}

		internal static ObjT[]				MakeArray			< ObjT >(int[] inIDs, ObjectSoup inObjects)
			where			ObjT					:			IndirectObject
		{
			// A null argument yields null, not an empty array.
			if ( inIDs == null || inObjects == null )
			return null;
			ObjT[]					retValue							= new ObjT[inIDs.Length];
			for ( int i = 0; i < inIDs.Length; ++i )
			{
			IndirectObject			o									= inObjects[inIDs[i]];
			// The as cast leaves a null slot when the soup entry is not an ObjT; for example, IDs
			// {4, 9}, where 9 is not a GraphicsState, give {gs, null}.
			retValue[i]											= o as ObjT;
			}
			return retValue;
		}

	}

}
