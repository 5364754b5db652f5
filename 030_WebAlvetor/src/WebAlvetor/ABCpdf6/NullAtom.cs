/*
 * Represents the PDF null value as an atom that carries no data, either wrapping an existing
 * native null atom or creating a fresh one.
 */
namespace WebAlvetor.ABCpdf6
{
    namespace Atoms
    {
        #region auto-generated code
        using System.ComponentModel;
        using WebAlvetor.ABCpdf5.Objects;
        using WebAlvetor.ABCpdf8.Internal;

        /// <summary>
        /// <para>A null atom.</para>
        /// </summary>
        [Description("A null atom.")]
        [Category("Component")]
        internal sealed class NullAtom : Atom
        {
            #region public and/or internal members
            /// <summary>
            /// Adopts a native atom handle as is; the type of the handle is not checked here.
            /// </summary>
            internal NullAtom(NAtom inAtom) : base(inAtom) {}
            #endregion
            #region protected and cached members
            #endregion
            #region member factory methods
            #endregion
            #region constructors
            /// <summary>
            /// <para>Create a null atom.</para>
            /// </summary>
            [Description("Create a null atom.")]
            [Category("Settings")]
            public NullAtom()
            {
                // Creates a new native atom of the Null type; the class offers no properties, so
                // it has no state beyond this handle.
                mAtom = NAtom.NewFromType(AtomType.Null);
            }
            #endregion
            #region destructors
            #endregion
            #region properties
            #endregion
            #region methods
            #endregion
            #region static helpers
            #endregion
        }
        #endregion auto-generated code
    }
}
