/*
 * Wraps a boolean atom, storing its value in the native atom's BoolValue property as 1 for true
 * and 0 for false.
 */
using System;

using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf5.Atoms
{
	/// <summary>
	/// Summary description for BoolAtom.
	/// </summary>
	[System.ComponentModel.Description("An Atom containing a boolean value.")]
	[System.ComponentModel.Category("Component")]
	internal sealed class BoolAtom : Atom
	{
		/// <summary>
		/// Wraps an existing native atom without checking its type.
		/// </summary>
		internal BoolAtom(NAtom inAtom) : base (inAtom)
		{
		}

		/// <summary>
		/// Constructor fabricates an atom
		/// </summary>
		[System.ComponentModel.Description("Create a boolean atom.")]
		[System.ComponentModel.Category("Settings")]
		public BoolAtom() 
		{
			// Creates a new Bool-typed native atom, leaving its value at whatever default the
			// native side gives it.
			this.mAtom = NAtom.NewFromType(AtomType.Bool);
		}

		/// <summary>
		/// Constructor fabricates an atom
		/// </summary>
		[System.ComponentModel.Description("Create a boolean atom from a boolean value.")]
		[System.ComponentModel.Category("Settings")]
		public BoolAtom(bool value) 
		{
			this.mAtom = NAtom.NewFromType(AtomType.Bool);
			this.mAtom.set_PropInt32(AtomMethod.BoolValue, 0, value ? 1 : 0);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Boolean value of atom
		/// </summary>
		[System.ComponentModel.Description("Whether the boolean is true or false.")]
		[System.ComponentModel.Category("Settings")]
		public bool Truth
		{
			get 
			{ 
				int returnInt = this.mAtom.get_PropInt32(AtomMethod.BoolValue, 0);
				GC.KeepAlive(this);
				// Any nonzero stored value reads as true, so a 2 written through another path
				// still gives true.
				return returnInt == 0 ? false : true;
			}
			set 
			{
				this.mAtom.set_PropInt32(AtomMethod.BoolValue, 0, value ? 1 : 0);
				GC.KeepAlive(this);
			}
		}
	}
}
