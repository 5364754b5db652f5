/*
 * Holds one text record: its style flags, font, colour, position, font height and the glyphs to
 * draw. Text turns each glyph index back into a character through the font's code table, and
 * returns null when the font offers no table. SwfTextRecordFlags packs the record flags into one
 * byte, with a property for each bit and RawByte for the whole byte.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;

namespace WebAlvetor.FlashEngine
{
    sealed class SwfTextRecord
    {
        public SwfTextRecordFlags RecordFlags;
        
        public SwfDefineFontBaseTag Font;
        public Color Color;
        public Point Point;
        public ushort FontHeight;
        public Glyph[] Glyphs;

        /// <summary>
        /// A plain font tag keeps its code table in FontInfo, while the other font tag family holds
        /// it directly; any other font type, a missing FontInfo or a null table yields null.
        /// </summary>
        public string Text
        {
            get
            {
                char[] codeTable;
                var fontTag = Font as SwfDefineFontTag;
                if (fontTag != null)
                {
                    if (fontTag.FontInfo == null)
                    {
                        return null;
                    }
                    codeTable = fontTag.FontInfo.CodeTable;
                }
                else
                {
                    var fontTag2 = Font as SwfDefineFont2BaseTag;
                    if (fontTag2 == null)
                    {
                        return null;
                    }
                    codeTable = fontTag2.CodeTable;
                }
                if (codeTable == null)
                {
                    return null;
                }
                // Glyphs must not be null here. An index past the end of the table is skipped, so
                // with a 3-character table and indices 0, 5, 2 the result has two characters.
                var sb = new StringBuilder(Glyphs.Length);
                for (int i = 0; i < Glyphs.Length; i++)
                {
                    var index = Glyphs[i].Index;
                    if (index < codeTable.Length)
                    {
                        sb.Append(codeTable[index]);
                    }
                }
                return sb.ToString();
            }
        }

        [StructLayout(LayoutKind.Auto)]
        public struct Glyph
        {
            public uint Index;
            public int Advance;
        }
    }
    struct SwfTextRecordFlags
    {
        RecordFlags _flags;

        [Flags]
        enum RecordFlags
            : byte
        {
            HasX = 1,
            HasY = 2,
            HasColor = 4,
            HasFont = 8,
            IsRecord = 128
        }

        /// <summary>
        /// Sets or clears one bit and leaves the rest alone; e.g. clearing HasColor on 0x8C gives
        /// 0x88.
        /// </summary>
        void SetFlag(RecordFlags flag, bool v)
        {
            if (v)
            {
                _flags |= flag;
            }
            else
            {
                _flags &= ~flag;
            }
        }

        public override string ToString()
        {
            return _flags.ToString();
        }

        /// <summary>
        /// Any byte is accepted as is, so bits outside the named flags are kept and come back out
        /// unchanged.
        /// </summary>
        public byte RawByte
        {
            get
            {
                return (byte)_flags;
            }
            set
            {
                _flags = (RecordFlags)value;
            }
        }

        public bool HasX
        {
            get
            {
                return (_flags & RecordFlags.HasX) != 0;
            }
            set
            {
                SetFlag(RecordFlags.HasX, value);
            }
        }

        public bool HasY
        {
            get
            {
                return (_flags & RecordFlags.HasY) != 0;
            }
            set
            {
                SetFlag(RecordFlags.HasY, value);
            }
        }

        public bool HasColor
        {
            get
            {
                return (_flags & RecordFlags.HasColor) != 0;
            }
            set
            {
                SetFlag(RecordFlags.HasColor, value);
            }
        }

        public bool HasFont
        {
            get
            {
                return (_flags & RecordFlags.HasFont) != 0;
            }
            set
            {
                SetFlag(RecordFlags.HasFont, value);
            }
        }

        public bool IsRecord
        {
            get
            {
                return (_flags & RecordFlags.IsRecord) != 0;
            }
            set
            {
                SetFlag(RecordFlags.IsRecord, value);
            }
        }
    }
}
