/*
 * Wraps stored PDF objects that hold visible content, so a caller can read a layer's bounds or an
 * image layer's PixMap. Each getter reads a property from the wrapped indirect object and keeps
 * the wrapper alive until that read has finished.
 */
using System;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Objects;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf6.Objects
{
    [Category("Component"), Description("A layer of visible content.")]
    internal class Layer : StreamObject
    {
        internal Layer(NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
        }

        [Category("Settings"), Description("The rect defining the bounds of the visible content.")]
        public XRect Rect
        {
            get
            {
                string s = mIndirectObject.get_PropString(ObjectMethod.Rect, 0);
                // Keeps this wrapper reachable until the property read above has finished, so it
                // cannot be collected while that call is still using the indirect object it wraps.
                GC.KeepAlive(this);
                return new XRect(s);
            }
        }

        #region Internal allocators

        /// <summary>
        /// Hides the base allocator so that callers get a Layer array built from the given object
        /// IDs.
        /// </summary>
        internal static new Layer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return MakeArray<Layer>(inIDs, inObjects);
        }
        #endregion
    }

    [Category("Component"), Description("A rendition of a image on a page.")]
    internal class ImageLayer : Layer
    {
        internal ImageLayer(NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
        }

        [Category("Settings"), Description("The PixMap containing the image data.")]
        public virtual PixMap PixMap
        {
            get
            {
                // The XObject property yields an object ID. That ID is then looked up in the
                // owning soup.
                int id = mIndirectObject.get_PropInt32(ObjectMethod.XObject, 0);
                GC.KeepAlive(this);
                // With no soup, or when the ID resolves to something other than a PixMap, the
                // property returns null rather than throwing.
                IndirectObject obj = this.mObjects == null ? null : this.mObjects[id];
                return (obj is PixMap ? (PixMap)obj : null);
            }
        }

        #region Internal allocators
        internal static new ImageLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return MakeArray<ImageLayer>(inIDs, inObjects);
        }
        #endregion
    }
}
