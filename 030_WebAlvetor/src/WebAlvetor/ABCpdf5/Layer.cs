/*
 * Exposes a layer of visible content as a stream object whose bounds come from the native PDF
 * object. Rect reads the bounds from the native object as a string and builds a new XRect from it
 * on each call. MakeArray turns a list of object IDs into Layer wrappers by looking each one up in
 * the shared ObjectSoup.
 */
namespace WebAlvetor.ABCpdf5
{
    namespace Objects
    {
        #region auto-generated code
        using System;
        using System.ComponentModel;
        using WebAlvetor.ABCpdf8.Internal;

        using WebAlvetor.ABCpdf5;

        /// <summary>
        /// <para>A layer of visible content.</para>
        /// </summary>
        [Description("A layer of visible content.")]
        [Category("Component")]
        internal class Layer : StreamObject
        {
            #region public and/or internal members
            /// <summary>
            /// Wraps an existing native object and its soup; nothing new is created.
            /// </summary>
            internal Layer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}
            #endregion
            #region protected and cached members
            #endregion
            #region member factory methods
            #endregion
            #region constructors
            #endregion
            #region destructors
            #endregion
            #region properties
            /// <summary>
            /// <para>The rect defining the bounds of the visible content.</para>
            /// </summary>
            [Description("The rect defining the bounds of the visible content.")]
            [Category("Settings")]
            public XRect Rect
            {
                get
                {
                    string v = mIndirectObject.get_PropString(ObjectMethod.Rect, 0);
                    // Keeps the wrapper reachable until the native read returns, since its
                    // finalizer deletes the native object.
                    GC.KeepAlive(this);
                    return new XRect(v);
                }
            }
            #endregion
            #region methods
            #endregion
            #region static helpers

            /// <summary>
            /// Returns null if either argument is null; an ID whose object is not a Layer yields a
            /// null entry.
            /// </summary>
            internal static new Layer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
            {
                return IndirectObject.MakeArray<Layer>(inIDs, inObjects);
            }

            #endregion
        }
        #endregion auto-generated code
    }
}
