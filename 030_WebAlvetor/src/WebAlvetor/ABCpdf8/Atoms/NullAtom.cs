/*
 * Represents the PDF null object by either adopting an existing native handle or, through the
 * public constructor, asking the native side for a fresh null atom.
 */
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf8.Atoms
{
	/// <include file='documentation/atoms/nullatom.xml' path='//Class[@name="NullAtom"]/ClassSummary/*' />
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("A null atom.")]
	internal sealed class NullAtom : Atom
	{
        /// <summary>
        /// Used by CreateFromIntPtr, which also sends unrecognized type codes here.
        /// </summary>
        internal NullAtom(NAtom inAtom) : base(inAtom) { }

        /// <include file='documentation/atoms/nullatom.xml' path='//Constructor[@name="Constructor1"]/Docs/*' />
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Create a null atom.")]
		public NullAtom() { mAtom = NAtom.NewFromType(AtomType.Null); }
	}
}
