/*
 * Immutable record of one glyph: its index in the font, its bounds, its advance width and whether
 * it is a space, all set once by the constructor.
 */
using System;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.FlashWrite
{
    class SwfGlyph
    {
        public SwfGlyph(ushort index, RectD bounds, int advanceWidth, bool isSpace)
        {
            this._index = index;
            this._bounds = bounds;
            this._advanceWidth = advanceWidth;
            // IsSpace is stored as passed; nothing here derives it from the bounds or the width.
            this._isSpace = isSpace;
        }

        public ushort Index
        {
            get { return _index; }
        }

        public RectD Bounds
        {
            get { return _bounds; }
        }

        public int AdvanceWidth
        {
            get { return _advanceWidth; }
        }

        public bool IsSpace
        {
            get { return _isSpace; }
        }

        private ushort _index; // glyph index in the font
        private RectD _bounds;
        private int _advanceWidth;
        private bool _isSpace;
    }
}
