using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf4.Objects
{
    /// <summary>
    /// A Pages node within the document.
    /// </summary>
    [Description("A Pages node within the document.")]
    [Category("Component")]
    internal class Pages : IndirectObject
    {
        internal Pages(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

        /// <summary>
        /// The parent of this node.
        /// </summary>
        [Category("Settings"), Description("The parent of this node.")]
        public Pages Parent
        {
            get 
            {
                // A node detached from any soup cannot resolve its parent.
                if (mObjects == null)
                    return null;
                int ioPages = mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0);
                GC.KeepAlive(this);
                // Returns null when the parent ID does not resolve to a Pages node, which includes
                // the root node.
                return mObjects[ioPages] as Pages;
            }
        }
        /// <summary>
        /// The number of visible pages under this node.
        /// </summary>
        [Category("Settings"), Description("The number of visible pages under this node.")]
        public int Count
        {
            get 
            { 
                int retVal = mIndirectObject.get_PropInt32(ObjectMethod.Count, 0);
                GC.KeepAlive(this);
                return retVal;
            }
        }
        /// <summary>
        /// Gets all the visible Page objects under this node.
        /// </summary>
        [Category("Settings"), Description("Gets all the visible Page objects under this node.")]
        public Page[] GetPageArray()
        {
            // The native side returns the page IDs as a string. These are converted to integers
            // and resolved against this node's soup.
            string pages = mIndirectObject.get_PropString(ObjectMethod.Pages, 0);
            GC.KeepAlive(this);
            return Page.MakeArray(Utilities.StringToIntArray(pages), mObjects);
        }
        internal static Pages[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return MakeArray<Pages>(inIDs, inObjects); }
    }
}
