/*
 * Holds defaults for SVG rendering: page rectangle, font, namespace prefixes, whether DTDs are
 * skipped and whether invisible elements are drawn.
 */
namespace WebAlvetor.ABCpdf8.SVG
{
    using System.Collections.Generic;

    using WebAlvetor.ABCpdf;
    using WebAlvetor.ABCpdf8.Fonts;
    using System;

    class SVGOptions
    {
        public XRect DefaultDocumentRect { get { return mDefaultDocumentRect; } }
        public string DefaultFont { get { return mDefaultFont; } set { mDefaultFont = value; } }    
        public Dictionary<string, string> XmlNamespaces { get { return mXmlNamespaces; } }
        public bool SkipDTDs { get { return mbSkipDTDs; } set { mbSkipDTDs = value; } }
        public bool DrawInvisible { get { return mDrawInvisible; } set { mDrawInvisible = value; } }
                        
        protected bool mDrawInvisible = false;
        protected XRect mDefaultDocumentRect = new XRect();
        protected string mDefaultFont = "Helvetica";
        protected Dictionary<string, string> mXmlNamespaces = new Dictionary<string, string>();
        protected bool mbSkipDTDs = true;

        public SVGOptions()
        {
            // Left bottom right top, so the default page is 612 wide and 792 tall from the
            // bottom-left origin; the getter returns this same XRect, so callers can change it in
            // place.
            mDefaultDocumentRect.String = "0 0 612 792";
            mXmlNamespaces["xlink"] = "http://www.w3.org/1999/xlink";
        }
    }
}
