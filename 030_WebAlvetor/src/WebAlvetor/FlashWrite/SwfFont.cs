/*
 * Holds a font's identifier and a sorted map from character code to SwfGlyph, which callers read
 * through the two properties.
 */
using System.Collections.Generic;

namespace WebAlvetor.FlashWrite
{
    class SwfFont
    {
        public SwfFont()
        {
        }

        public SwfFont(SwfFont v)
        {
            _id = v._id;
            // Copies the reference, so both fonts share one glyph map.
            _glyphMap = v._glyphMap;
        }
        
        public FontId Id
        {
            get { return _id; }
        }

        public SortedDictionary<uint, SwfGlyph> GlyphMap
        {
            get { return _glyphMap; }
        }

        protected FontId _id;
        protected System.Collections.Generic.SortedDictionary<uint, SwfGlyph> _glyphMap; // Maps unicode character to glyph
    }
}
