using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf4.Atoms
{
	/// <summary>
	/// A string atom.
	/// </summary>
	[Description("An atom representing a textual value."), Category("Component")]
	internal sealed class StringAtom : Atom
	{
		internal StringAtom(NAtom inAtom) : base(inAtom)
		{
			// empty
		}

		/// <summary>
		/// Create a string atom.
		/// </summary>
		[Description("Create a string atom."), Category("Settings")]
		public StringAtom()
		{
			mAtom = NAtom.NewFromType(AtomType.String);
		}

		/// <summary>
		/// Create a string atom from a string.
		/// </summary>
		[Description("Create a string atom from a string."), Category("Settings")]
		public StringAtom(string value)
		{
			mAtom = NAtom.NewFromType(AtomType.String);
			// Sets the text on the new native string atom; with no text given, the atom is created
			// empty.
			mAtom.set_PropString(AtomMethod.Text, 0, value);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The text of the string.
		/// </summary>
		[Description("The text of the string."), Category("Settings")]
		public string Text
		{
			get
			{
				string tmp = mAtom.get_PropString(AtomMethod.Text, 0);
				GC.KeepAlive(this);
				return tmp;
			}
			set
			{
				mAtom.set_PropString(AtomMethod.Text, 0, value);
				GC.KeepAlive(this);
			}
		}
	}
}
