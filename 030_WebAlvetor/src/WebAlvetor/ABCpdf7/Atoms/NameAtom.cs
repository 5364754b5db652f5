/*
 * Wraps an internal atom of type Name and exposes its string. An instance either adopts an atom
 * handed in by the library or creates a fresh Name atom. Construction from a string and the Text
 * property both go through the Name property at index 0 of that atom.
 */
using System;

namespace WebAlvetor.ABCpdf7.Atoms
{
	/// <summary>
	/// <para>Represents an atom containing a name.</para>
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("An atom representing a name.")]
	internal sealed class NameAtom : Atom
	{
		/// <summary>
		/// Adopts an existing atom through the base constructor instead of creating a new one.
		/// </summary>
		internal NameAtom(WebAlvetor.ABCpdf8.Internal.NAtom inAtom) : base(inAtom)
		{
		}

		/// <summary>
		/// Create a name atom.
		/// </summary>
		[System.ComponentModel.Description("Create a name atom.")]
		[System.ComponentModel.Category("Settings")]
		public NameAtom()
		{
			mAtom = WebAlvetor.ABCpdf8.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf8.Internal.AtomType.Name);
		}

		/// <summary>
		/// Create a name atom from a string.
		/// </summary>
		[System.ComponentModel.Description("Create a name atom from a string.")]
		[System.ComponentModel.Category("Settings")]
		public NameAtom(string value)
		{
			mAtom = WebAlvetor.ABCpdf8.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf8.Internal.AtomType.Name);
			mAtom.set_PropString(WebAlvetor.ABCpdf8.Internal.AtomMethod.Name, 0, value);
			// Keeps this wrapper reachable until the preceding call on mAtom has returned.
			GC.KeepAlive(this);
		}

		/// <summary>
		/// <para>The name string.</para>
		/// </summary>
		[System.ComponentModel.Description("The text of the name.")]
		[System.ComponentModel.Category("Settings")]
		public string Text
		{
			get
			{
				string pString = mAtom.get_PropString(WebAlvetor.ABCpdf8.Internal.AtomMethod.Name, 0);
				GC.KeepAlive(this);
				return pString;
			}
			set
			{
				mAtom.set_PropString(WebAlvetor.ABCpdf8.Internal.AtomMethod.Name, 0, value);
				GC.KeepAlive(this);
			}
		}
	}
}
