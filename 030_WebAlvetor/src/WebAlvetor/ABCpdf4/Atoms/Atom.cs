using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf4.Atoms
{
	/// <summary>
	/// The Atom object.
	/// </summary>
	[Category("Component"), Description("A PDF atomic object comprising a basic chunk of PDF data.")]
	internal abstract class Atom : ICloneable, IDisposable
	{
		#region -- Data --

		internal NAtom mAtom;

		#endregion

		#region Internal

		internal static Atom GetInsertable(Atom value)
		{
			// A null value becomes a new NullAtom, so callers always get an atom they can insert.
			if (value == null) value = new NullAtom();
			else value = value.GetInsertable();
			return value;
		}

		internal Atom GetInsertable()
		{
			Atom atom = this;
			int tmp = mAtom.get_PropInt32(AtomMethod.Detached, 0);
			// An atom that is still attached elsewhere is cloned, so inserting it never shares the
			// native data with its current owner.
			if (tmp == 0) atom = atom.Clone();
			GC.KeepAlive(this);
			return atom;
		}

		internal Atom()
		{
			// empty
		}

		internal Atom(NAtom inAtom)
		{
			this.mAtom = inAtom;
		}

		#endregion

		#region -- Construction and Destruction --

		/// <summary>
		/// Atom destructor.
		/// </summary>
		[Description("Atom destructor."), Category("Settings")]
		~Atom()
		{
			this.Dispose(false);
		}

		#endregion

		#region -- Methods --

		/// <summary>
		/// Create an appropriate type of Atom from a raw PDF string representation.
		/// </summary>
		[Description("Create an appropriate type of Atom from a raw PDF string representation."), Category("Settings")]
		public static Atom FromString(string value)
		{
			return CreateFromIntPtr(NAtom.NewFromString(value));
		}

		#endregion

		#region -- Properties --

		/// <summary>
		/// A hash code for the Atom.
		/// </summary>
		[Description("A hash code for the Atom."), Category("Settings")]
		public override int GetHashCode()
		{
			int tmp = mAtom.get_PropInt32(AtomMethod.Hash, 0);
			GC.KeepAlive(this);
			return tmp;
		}

		/// <summary>
		/// The string representation of the Atom as it would appear in a PDF.
		/// </summary>
		[Description("The string representation of the Atom as it would appear in a PDF."), Category("Settings")]
		public override string ToString()
		{
			string tmp = mAtom.get_PropString(AtomMethod._ToString, 0);
			GC.KeepAlive(this);
			return tmp;
		}

		#endregion

		#region -- Operators --

		/// <summary>
		/// Test whether the two Atoms are the same.
		/// </summary>
		[Description("Test whether the two Atoms are the same."), Category("Settings")]
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			// Hash codes are compared first as a cheap early exit; equal atoms are then confirmed
			// by their PDF text.
			if (this.GetHashCode() != obj.GetHashCode()) return false;
			return this.ToString() == obj.ToString();
		}

		#endregion

		#region -- Interface IDisposable --

		/// <summary>
		/// Creates a deep copy of the current Atom.
		/// </summary>
		[Category("Settings"), Description("Creates a deep copy of the current Atom.")]
		public Atom Clone()
		{
			NAtom atom = mAtom.get_PropAtom(AtomMethod.Copy, 0);
			GC.KeepAlive(this);
			return CreateFromIntPtr(atom);
		}

		/// <summary>
		/// Dispose of the Atom.
		/// </summary>
		[Description("Dispose of the Atom."), Category("Settings")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of the Atom.
		/// </summary>
		[Category("Settings"), Description("Dispose of the Atom.")]
		protected virtual void Dispose(bool disposing)
		{
			// After deletion the handle is replaced with an empty NAtom, so a second Dispose or
			// the finalizer does nothing.
			if (!mAtom.IsNull)
			{
				mAtom.Delete();
				mAtom = new NAtom();
			}
			GC.KeepAlive(this);
		}

		#endregion

		/// <summary>
		/// Clone this atom.
		/// </summary>
		object ICloneable.Clone()
		{
			return this.Clone();
		}

		/// <summary>
		/// Dispose of the atom.
		/// </summary>
		void IDisposable.Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		#region Private

		internal static Atom CreateFromIntPtr(NAtom inAtom)
		{
			Atom value = null;
			AtomType type = (AtomType)inAtom.get_PropInt32(AtomMethod.Type, 0);
			switch (type)
			{
				case AtomType.Bool:
					value = new BoolAtom(inAtom);
					break;
				case AtomType.Num:
					value = new NumAtom(inAtom);
					break;
				case AtomType.String:
					value = new StringAtom(inAtom);
					break;
				case AtomType.Name:
					value = new NameAtom(inAtom);
					break;
				case AtomType.Array:
					value = new ArrayAtom(inAtom);
					break;
				case AtomType.Dict:
					value = new DictAtom(inAtom);
					break;
				case AtomType.Null:
					value = new NullAtom(inAtom);
					break;
				case AtomType.Ref:
					value = new RefAtom(inAtom);
					break;
				case AtomType.Stream:
					// A stream is wrapped as its dictionary only; the stream handle is deleted
					// here and the dictionary is kept.
					value = new DictAtom(inAtom.get_PropAtom(AtomMethod.Dict, 0));
					inAtom.Delete();
					break;
			}
			// Unknown types fall back to a NullAtom that still owns the native handle, so it is
			// released on dispose.
			if (value == null) return new NullAtom(inAtom);
			return value;
		}

		#endregion
	}
}
