/*
 * Keeps a stack of attribute sets that mirrors the nesting of SVG elements being read, so an
 * element can inherit an attribute from the nearest enclosing element that set it. The bottom
 * level is created with fill set to black. ReadLevel pushes one level per element, ReleaseLevel
 * pops it and must be paired with it, and FindAttribute searches from the top down.
 */
using System.Xml;

using System.Collections;

namespace WebAlvetor.ABCpdf7.SVG
{
    class AttributesCollection
    {

        protected ArrayList mAttributeLevels = new ArrayList();

        protected SVGDoc mDoc;

        public AttributesCollection(SVGDoc doc)
        {
            mDoc = doc;
            AttributesLevel atts = new AttributesLevel(mDoc);
            atts.Attributes.Add("fill", "black"); // SVG default
            mAttributeLevels.Add(atts);
        }

        /// <summary>
        /// When an element containing attributes is read, we create a new level
        /// </summary>
        public void ReadLevel(XmlReader reader)
        {
            AttributesLevel level = new AttributesLevel(mDoc);
            level.ReadAttributes(reader);
            mAttributeLevels.Add(level);
        }

        /// <summary>
        /// When an element containing attributes is finished, we remove a level
        /// </summary>
        public void ReleaseLevel()
        {
            // Popping more levels than were pushed removes the base level too. After that,
            // RemoveAt(-1) throws on the empty list.
            mAttributeLevels.RemoveAt(mAttributeLevels.Count - 1);
        }

        public string FindAttribute(string name)
        {
            int atLevel = -1;
            return FindAttribute(name, mAttributeLevels.Count - 1, ref atLevel);
        }

        /// <summary>
        /// Searches from startLevel down to 0 and reports in atLevel where the value was found; a
        /// miss leaves atLevel unchanged. A negative startLevel means the top level, and a
        /// startLevel past the top returns null. Example: with levels [base fill=black, g fill=red,
        /// rect], a search for fill from the top gives red at level 1, and from startLevel 0 it
        /// gives black.
        /// </summary>
        public string FindAttribute(string name, int startLevel, ref int atLevel)
        {
            if (startLevel < 0)
                startLevel = mAttributeLevels.Count - 1;

            if (mAttributeLevels.Count > startLevel)
            {
                for (int n = startLevel; n >= 0; n--)
                {
                    AttributesLevel level = mAttributeLevels[n] as AttributesLevel;
                    if (level != null)
                    {
                        string result = level.FindAttribute(name);
                        if (result != null)
                        {
                            atLevel = n;
                            return result;
                        }
                    }
                }
            }

            return null;
        }
    }
}
