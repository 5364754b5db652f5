using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf8.Atoms
{	
	/// <summary>
	/// An atom representing a name.
	/// </summary>
	[Category("Component"), Description("An atom representing a name.")]
	internal sealed class NameAtom : WebAlvetor.ABCpdf8.Atoms.Atom
	{
		internal NameAtom(NAtom inAtom) : base(inAtom) { }

		/// <summary>
		/// Create a name atom.
		/// </summary>
		[Category("Settings"), Description("Create a name atom.")]
		public NameAtom() { mAtom = NAtom.NewFromType(AtomType.Name); }

		/// <summary>
		/// Create a name atom from a string.
		/// </summary>
		[Category("Settings"), Description("Create a name atom from a string.")]
		public NameAtom(string value)
		{
			// The atom must exist as a Name before its string can be set.
			mAtom = NAtom.NewFromType(AtomType.Name);
			mAtom.set_PropString(AtomMethod.Name, 0, value);
			// Keeps this wrapper reachable until the call on mAtom has returned, so nothing tied
			// to its collection can run during the call.
			System.GC.KeepAlive(this);
		}

		/// <summary>
		/// The text of the name.
		/// </summary>
		[Category("Settings"), Description("The text of the name.")]
		public string Text { get { string r = mAtom.get_PropString(AtomMethod.Name, 0); System.GC.KeepAlive(this); return r; } set { mAtom.set_PropString(AtomMethod.Name, 0, value); System.GC.KeepAlive(this); } }
	}
}
