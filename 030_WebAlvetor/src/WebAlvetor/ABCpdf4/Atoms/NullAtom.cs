using System.ComponentModel;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf4.Atoms
{
	/// <summary>
	/// A null Atom.
	/// </summary>
	[Description("A null atom."), Category("Component")]
	internal sealed class NullAtom : Atom
	{
		#region -- Internal --

		internal NullAtom(NAtom inAtom) : base(inAtom)
		{
			// empty
		}

		#endregion

		#region -- Construction --

		/// <summary>
		/// Create a null atom.
		/// </summary>
		[Description("Create a null atom."), Category("Settings")]
		public NullAtom()
		{
			// Creates its own native null object, so this atom owns it and releases it when
			// disposed.
			mAtom = NAtom.NewFromType(AtomType.Null);
		}

		#endregion
	}
}
