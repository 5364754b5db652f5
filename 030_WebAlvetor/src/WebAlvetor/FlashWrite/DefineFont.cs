/*
 * Writes a DefineFont3 tag to an SwfWriter in several passes, because the shape offset table and
 * the tag length depend on glyph sizes that are only known after the glyphs are written.
 * StartWriteTo writes the header with a zeroed length field and a zero-filled offset table. Each
 * glyph is then written either by WriteSpaceGlyphBitsTo, or by StartWriteGlyphBitsTo followed by
 * any WriteMoveBitsTo and WriteEdgeBitsTo calls and then EndWriteGlyphBitsTo. All of these share a
 * WriteInfo passed by reference that tracks stream positions, the running tag length, per-glyph
 * byte sizes and the pen position. EndWriteTo then seeks back to fill in the offset table and the
 * length, and appends the code table.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.FlashWrite {
    internal sealed class DefineFont {
        [StructLayout(LayoutKind.Auto)]
        public struct WriteInfo {
            public ushort CharacterId;
            /// <summary>
            /// Stream position of the 4-byte length field, which StartWriteTo writes as zero and
            /// EndWriteTo overwrites.
            /// </summary>
            public long TagLengthPosition;
            /// <summary>
            /// Tag body bytes counted so far, not including the length field itself; each finished
            /// glyph adds its byte size.
            /// </summary>
            public uint TagLength;
            /// <summary>
            /// Distance from TagLengthPosition to the first shape offset entry: 11 fixed bytes plus
            /// the name bytes written.
            /// </summary>
            public uint ShapeOffsetTableOffset;
            /// <summary>
            /// Size of the offset table, which is also the first glyph's offset, since offsets
            /// count from the start of the table.
            /// </summary>
            public uint ShapeOffset0;
            public uint[] ShapeSizeTable;
            /// <summary>
            /// Slot in ShapeSizeTable for the next glyph; writing more glyphs than GlyphCount runs
            /// past the array.
            /// </summary>
            public int GlyphIndex;
            /// <summary>
            /// Bits written for the current glyph, used to round its size up to whole bytes.
            /// </summary>
            public int GlyphBitCount;
            public RectD GlyphBounds;
            /// <summary>
            /// Last pen position, unscaled here and scaled in PreviousPoint; edges are encoded
            /// relative to the scaled one, and their bounds are computed from the unscaled one.
            /// </summary>
            public PointD PreviousPointD;
            public System.Drawing.Point PreviousPoint;
        }

        /// <summary>
        /// Factor applied to glyph coordinates before they are turned into integers.
        /// </summary>
        const int _scale = 20480;

        bool _bold;
        bool _italic;
        string _name;
        bool _wideCodePoint;
        bool _wideShapeOffset;
        ushort _glyphCount;

        public bool Bold { get { return _bold; } set { _bold = value; } }
        public bool Italic { get { return _italic; } set { _italic = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public bool WideCodePoint { get { return _wideCodePoint; } set { _wideCodePoint = value; } }
        public bool WideShapeOffset { get { return _wideShapeOffset; } set { _wideShapeOffset = value; } }
        public ushort GlyphCount { get { return _glyphCount; } set { _glyphCount = value; } }

        public void StartWriteTo(SwfWriter writer, ushort characterId, out WriteInfo outInfo) {
            writer.WriteTagHeader(63u, SwfTagType.DefineFont3);

            outInfo = new WriteInfo();
            outInfo.CharacterId = characterId;

            outInfo.TagLengthPosition = writer.Position;
            // Counts the length field (4), character id (2), flags (1), the zero byte (1), the
            // name length (1) and the glyph count (2).
            outInfo.ShapeOffsetTableOffset = 2 + 4 + 1 + 1 + 1 + 2;
            outInfo.ShapeSizeTable = new uint[_glyphCount];
            writer.WriteUInt32(0);
            writer.WriteUInt16(characterId);
            SwfDefineFontFlags flags = new SwfDefineFontFlags();
            if (_bold) { flags.Bold = true; }
            if (_italic) { flags.Italic = true; }
            if (_wideCodePoint) { flags.WideCode = true; }
            if (_wideShapeOffset) { flags.WideOffset = true; }
            writer.WriteByte(flags.RawByte);
            writer.WriteByte(0);

            if (_name == null) {
                writer.WriteByte(0);
            }
            else {
                byte[] nameBytes = Encoding.UTF8.GetBytes(_name);
                if (nameBytes.Length <= 0) {
                    writer.WriteByte(0);
                }
                else {
                    // The name length is stored in one byte, so at most 255 name bytes are
                    // written.
                    int bytesToWrite = Math.Min(255, nameBytes.Length);
                    outInfo.ShapeOffsetTableOffset += (uint)bytesToWrite;
                    writer.WriteByte((byte)bytesToWrite);
                    // Flushes the writer before writing to its stream directly, so buffered bytes
                    // come first.
                    writer.Flush();
                    writer.Stream.Write(nameBytes, 0, bytesToWrite);
                }
            }

            writer.WriteUInt16(_glyphCount);

            // One entry per glyph plus a final entry for the code table offset, at 4 or 2 bytes
            // each.
            uint shapeOffset0 = (uint)(_wideShapeOffset
                ? 4 * (_glyphCount + 1)
                : 2 * (_glyphCount + 1));
            outInfo.ShapeOffset0 = shapeOffset0;
            // Example: a 5-byte name, 3 glyphs and narrow offsets give 16 + 8 - 4 = 20, the body
            // bytes written so far.
            outInfo.TagLength = outInfo.ShapeOffsetTableOffset + shapeOffset0 - 4;

            writer.Flush();
            // Reserves the offset table with zeros in chunks of at most 4096 bytes; shapeOffset0
            // is never zero, because it counts GlyphCount + 1 entries.
            byte[] filler = new byte[Math.Min(4096, shapeOffset0)];
            for (; shapeOffset0 > 4096; shapeOffset0 -= 4096) {
                writer.Stream.Write(filler, 0, 4096);
            }
            if (shapeOffset0 > 0) {
                writer.Stream.Write(filler, 0, (int)shapeOffset0);
            }
        }

        public FontId EndWriteTo(SwfWriter writer, ref WriteInfo info, char[] codeTable) {
            writer.Flush();
            // The stream now sits after the last glyph, which is where the code table goes.
            long afterFlashGrids = writer.Stream.Position;
            writer.Stream.Position = info.TagLengthPosition + info.ShapeOffsetTableOffset;
            // Each entry is the previous one plus that glyph's size, and the last entry points at
            // the code table. Example: sizes 3, 10 and 12 with ShapeOffset0 = 8 give 8, 11, 21,
            // 33.
            uint runningOffset = info.ShapeOffset0;
            int i;
            if (_wideShapeOffset) {
                for (i = 0; i < _glyphCount; ++i) {
                    writer.WriteUInt32(runningOffset);
                    runningOffset += info.ShapeSizeTable[i];
                }
                writer.WriteUInt32(runningOffset);
            }
            else {
                for (i = 0; i < _glyphCount; ++i) {
                    writer.WriteUInt16((ushort)runningOffset);
                    runningOffset += info.ShapeSizeTable[i];
                }
                writer.WriteUInt16((ushort)runningOffset);
            }

            writer.Flush();
            writer.Stream.Position = info.TagLengthPosition;
            // Adds the code table at one or two bytes per glyph; in the example, 20 + 25 glyph
            // bytes + 3 = 48.
            uint finalTagLength = info.TagLength
                + (_wideCodePoint ? 2u * _glyphCount : (uint)_glyphCount);
            writer.WriteUInt32(finalTagLength);

            writer.Flush();
            writer.Stream.Position = afterFlashGrids;
            if (_wideCodePoint) {
                for (i = 0; i < _glyphCount; ++i) {
                    writer.WriteUInt16((ushort)codeTable[i]);
                }
            }
            else {
                for (i = 0; i < _glyphCount; ++i) {
                    writer.WriteByte((byte)codeTable[i]);
                }
            }

            // The tag starts 2 bytes before the length field, and its total size adds those 2
            // bytes and the 4-byte length field: 54 in the example.
            return new FontId(info.CharacterId, info.TagLengthPosition - 2, 6 + finalTagLength);
        }

        /// <summary>
        /// Writes a glyph with no edges. The leading byte and the 16-bit value make the 3 bytes
        /// recorded below, and the glyph gets null bounds. Edge writes must not follow it without
        /// StartWriteGlyphBitsTo, which recreates GlyphBounds.
        /// </summary>
        public void WriteSpaceGlyphBitsTo(SwfWriter writer, ref WriteInfo info) {
            writer.WriteByte(0x10);
            SwfShapeRecordFlags flags = new SwfShapeRecordFlags();
            flags.HasFillStyle0 = true;
            writer.WriteUInt16((ushort)(
                flags.RawByte << 2
                | (1 << 1)
            ));

            info.GlyphBitCount = 0;
            info.PreviousPoint.X = 0;
            info.PreviousPoint.Y = 0;
            info.PreviousPointD.X = 0;
            info.PreviousPointD.Y = 0;
            info.ShapeSizeTable[info.GlyphIndex] = 3; // rounded byte size
            info.TagLength += 3;
            ++info.GlyphIndex;
            info.GlyphBounds = null;
        }

        public void StartWriteGlyphBitsTo(SwfWriter writer, ref WriteInfo info, PointD point) {
            writer.WriteByte(0x10);
            SwfShapeRecordFlags flags = new SwfShapeRecordFlags();
            // A move-to is written only for a start point away from the origin, where the pen
            // begins.
            if (point.X != 0 || point.Y != 0) {
                flags.HasMoveTo = true;
            }
            flags.HasFillStyle0 = true;
            writer.WriteBits(flags.RawByte, 6);

            // 15 counts the leading byte (8), the flag bits (6) and the single bit written at the
            // end of this method.
            info.GlyphBitCount = 15;
            if (!flags.HasMoveTo) {
                info.PreviousPoint.X = 0;
                info.PreviousPoint.Y = 0;
            }
            else {
                int x = StaticMath.ClampToInt32(_scale * point.X);
                int y = StaticMath.ClampToInt32(_scale * point.Y);
                // The scaled coordinates are passed by reference and then stored as PreviousPoint,
                // so later edges are encoded relative to what was actually written.
                info.GlyphBitCount += writer.Write31BitsMaxCounted(ref x, ref y);
                info.PreviousPoint.X = x;
                info.PreviousPoint.Y = y;
            }
            info.PreviousPointD = point;
            info.GlyphBounds = new RectD(point.X, point.Y, 0, 0);
            writer.WriteBits(0x01, 1);
        }

        public void WriteMoveBitsTo(SwfWriter writer, ref WriteInfo info, PointD point) {
            int x = StaticMath.ClampToInt32(_scale * point.X);
            int y = StaticMath.ClampToInt32(_scale * point.Y);
            // A move to the current pen position, compared after clamping, writes no record and
            // changes no state.
            if (StaticMath.ClampToInt31(x) == info.PreviousPoint.X
                    && StaticMath.ClampToInt31(y) == info.PreviousPoint.Y) {
                return;
            }

            SwfShapeRecordFlags flags = new SwfShapeRecordFlags();
            flags.HasMoveTo = true;
            writer.WriteBits(flags.RawByte, 6);

            info.GlyphBitCount
                += 6 + writer.Write31BitsMaxCounted(ref x, ref y);
            info.PreviousPoint.X = x;
            info.PreviousPoint.Y = y;
            // Moves update the pen position but not GlyphBounds, so only edges extend the bounds.
            info.PreviousPointD = point;
        }

        public void WriteEdgeBitsTo(SwfWriter writer, ref WriteInfo info, Edge edge) {
            // Uses the same scale as the move coordinates, so edge deltas share the units of
            // PreviousPoint.
            ShapeTransform fontScale = new ShapeTransform(_scale, 0, 0);
            info.GlyphBitCount += edge.WriteBitsTo(
                writer, ref fontScale, ref info.PreviousPoint
            );
            // Bounds are measured from the unscaled start point, so the union uses PreviousPointD
            // before it advances; GlyphBounds is null unless StartWriteGlyphBitsTo ran for this
            // glyph.
            info.GlyphBounds.Union(edge.GetBounds(info.PreviousPointD));
            info.PreviousPointD = edge.EndPoint;
        }

        public void EndWriteGlyphBitsTo(SwfWriter writer, ref WriteInfo info, out RectD outBounds) {
            writer.WriteBits(0x00, 6);
            writer.Align();

            // Adds the 6 end-record bits plus 7 to round up: a glyph of 15 bits gives (15 + 13) /
            // 8 = 3 bytes.
            uint byteSize = (uint)(info.GlyphBitCount + 13) / 8;
            info.ShapeSizeTable[info.GlyphIndex] = byteSize;
            info.TagLength += byteSize;
            info.GlyphBitCount = 0;
            ++info.GlyphIndex;
            outBounds = info.GlyphBounds;
            info.GlyphBounds = null;
        }
    }
}
