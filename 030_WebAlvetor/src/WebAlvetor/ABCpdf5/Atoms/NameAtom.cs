/*
 * Wraps a native name atom and exposes its text as a string, read and written through the
 * AtomMethod.Name property at index 0.
 */
using System;
using System.ComponentModel;
 
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf5.Atoms
{
	[Category("Component"), Description("An atom representing a name.")]
	sealed class NameAtom : Atom
	{
		internal NameAtom(NAtom inAtom) : base(inAtom) {}
		
		[Category("Settings"), Description("Create a name atom.")]
		public NameAtom()
		{
			mAtom = NAtom.NewFromType(AtomType.Name);
		}
		
		[Category("Settings"), Description("Create a name atom from a string.")]
		public NameAtom(String value)
		{
			mAtom = NAtom.NewFromType(AtomType.Name);
            // The string constructor first creates an empty native name and then sets its text
            // with the same call the Text setter uses.
            mAtom.set_PropString(AtomMethod.Name, 0, value);
            GC.KeepAlive(this);
		}
		
        [Category("Settings"), Description("The text of the name.")]
		public String Text
		{
			get 
			{
                string aResult = mAtom.get_PropString(AtomMethod.Name, 0);
                GC.KeepAlive(this);
                return aResult;
			}
			set 
			{
                mAtom.set_PropString(AtomMethod.Name, 0, value);
                GC.KeepAlive(this);
			}
		}
	}
}
