/*
 * Wraps a font used in the document as an indirect object with no members of its own beyond
 * construction and typed array lookup; all other behaviour comes from the base class.
 */
namespace WebAlvetor.ABCpdf6
{
    #region auto-generated code
    using System.ComponentModel;
    using WebAlvetor.ABCpdf8.Internal;

    namespace Objects
    {
        using WebAlvetor.ABCpdf6;
        using WebAlvetor.ABCpdf5.Atoms;
        using WebAlvetor.ABCpdf8.Internal;

        /// <summary>
        /// <para>A specific font as used in the document.</para>
        /// </summary>
        [Description("A specific font as used in the document.")]
        [Category("Component")]
        internal class FontObject : IndirectObject
        {
            #region public and/or internal members
            #endregion
            #region protected and cached members
            #endregion
            #region member factory methods
            /// <summary>
            /// There is no public constructor, so a FontObject is made only by wrapping an existing
            /// native object together with its soup.
            /// </summary>
            internal FontObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}
            #endregion
            #region constructors
            #endregion
            #region destructors
            #endregion
            #region properties
            #endregion
            #region methods
            #endregion
            #region static helpers

            /// <summary>
            /// Hides the base MakeArray so callers get a typed array; each ID is resolved through
            /// the soup as a FontObject.
            /// </summary>
            internal static new FontObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
            {
                return IndirectObject.MakeArray<FontObject>(inIDs, inObjects);
            }

            #endregion
        }
    }
    #endregion auto-generated code
}
