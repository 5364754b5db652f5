/*
 * Splits a seekable JPEG stream into an ordered list of segments and writes that list back out,
 * with an XMP packet added, replaced or removed along the way. The constructor runs Scan, which
 * alternates GetNextMarker and ProcessMarker. Each marker becomes a Segment, or a typed subclass,
 * that records a position and length in the shared stream, and bytes found between markers become
 * padding segments. The reader and its stream stay shared by all segments after parsing, because
 * Save and the Data accessors read the bytes from it again. Header facts such as size, JFIF, Exif
 * and progressive mode come from the few segments kept in fields.
 */
using System.Buffers.Binary;
using System.Diagnostics;
using System.Text;

namespace WebAlvetor.ImageGlue8
{
    public class ParseJpeg
    {
        /// <summary>
        /// Every segment reads and copies its bytes through this reader, so its stream has to stay
        /// open and unchanged for as long as segments are used.
        /// </summary>
        internal JpegStreamReader _reader;
        /// <summary>
        /// These header segments are picked out during Scan and stay null when their marker is
        /// absent; the Is*, Width, Height and Components properties below read them.
        /// </summary>
        internal SegmentAPP0 _segmentAPP0;
        internal SegmentAPP1 _segmentEXIF;
        internal SegmentAPP13 _segmentAPP13;
        internal SegmentSOF _segmentSOF;
        /// <summary>
        /// Set by the EOI marker; a non-null value ends the Scan loop and makes IsComplete true.
        /// </summary>
        internal Segment _segmentEOI;
        /// <summary>
        /// Holds any bytes found after EOI, and its presence makes IsExtended true.
        /// </summary>
        internal Segment _segmentPad;
        /// <summary>
        /// Counts the SOS headers seen; IsTruncatedProgressive needs more than one.
        /// </summary>
        internal int _segmentSOSCount;

        /// <summary>
        /// Marker byte values, meaning the byte that follows 0xFF; Segment uses them only to name
        /// segments in ToString, while ProcessMarker switches on the raw numbers.
        /// </summary>
        public enum Marker
        {
            TEM = 0x01,     // Temporary
            SOF0 = 0xC0,    // Start of Frame, non-differential, Huffam, baseline
            SOF1 = 0xC1,    // Start of Frame, non-differential, Huffam
            SOF = 0xFF,     // Start of Frame, truncated marker
            SOF2 = 0xC2,    // Start of Frame, non-differential, Huffam, progressive
            SOF3 = 0xC3,    // Start of Frame, non-differential, Huffam
            SOF5 = 0xC5,    // Start of Frame, differential, Huffam
            SOF6 = 0xC6,    // Start of Frame, differential, Huffam, progressive
            SOF7 = 0xC7,    // Start of Frame, differential, Huffam
            SOF9 = 0xC9,    // Start of Frame, non-differential, Arithmetic
            SOF10 = 0xCA,   // Start of Frame, non-differential, Arithmetic, progressive
            SOF11 = 0xCB,   // Start of Frame, non-differential, Arithmetic
            SOF13 = 0xCD,   // Start of Frame, differential, Arithmetic
            SOF14 = 0xCE,   // Start of Frame, differential, Arithmetic, progressive
            SOF15 = 0xCF,   // Start of Frame, differential, Arithmetic
            SOI = 0xD8,     // Start of Image
            EOI = 0xD9,     // End of Image
            SOS = 0xDA,     // Start of Scan
            DQT = 0xDB,     // Define Quantization Table
            APP0 = 0xE0,    // Reserved for application use
            APP1 = 0xE1,    // Reserved for application use
            APP2 = 0xE2,    // Reserved for application use
            APP3 = 0xE3,    // Reserved for application use
            APP4 = 0xE4,    // Reserved for application use
            APP5 = 0xE5,    // Reserved for application use
            APP6 = 0xE6,    // Reserved for application use
            APP7 = 0xE7,    // Reserved for application use
            APP8 = 0xE8,    // Reserved for application use
            APP9 = 0xE9,    // Reserved for application use
            APP10 = 0xEA,   // Reserved for application use
            APP11 = 0xEB,   // Reserved for application use
            APP12 = 0xEC,   // Reserved for application use
            APP13 = 0xED,   // Reserved for application use
            APP14 = 0xEE,   // Reserved for application use
            APP15 = 0xEF,   // Reserved for application use
            COM = 0xFE,     // Comment
            DHT = 0xC4,     // Define Huffman Table
            RST0 = 0xD0,    // Restart Marker
            RST1 = 0xD1,    // Restart Marker
            RST2 = 0xD2,    // Restart Marker
            RST3 = 0xD3,    // Restart Marker
            RST4 = 0xD4,    // Restart Marker
            RST5 = 0xD5,    // Restart Marker
            RST6 = 0xD6,    // Restart Marker
            RST7 = 0xD7,    // Restart Marker
        }

        /// <summary>
        /// A marker plus the stream range that follows it. Position is the offset just past the two
        /// marker bytes, and Length counts from there, including the two-byte length field when
        /// HasLengthTag is set. Only positions are stored; the contents are read from the shared
        /// stream on demand.
        /// </summary>
        [DebuggerDisplay("{ToString()}")]
        public class Segment
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private static string[] _names;
            /// <summary>
            /// Builds a 256-entry name table indexed by marker byte. Every entry first gets an
            /// escaped hex form, then the known enum values overwrite their own entries. Because
            /// Marker is a byte, ToString never indexes out of range, and an unknown marker such as
            /// 0x02 still prints, as \x02.
            /// </summary>
            static Segment()
            {
                _names = new string[256];
                for (int i = 0; i < _names.Length; i++)
                {
                    _names[i] = $"\\x{i:x2}";
                }
                foreach (Marker e in Enum.GetValues(typeof(Marker)))
                {
                    _names[(int)e] = e.ToString();
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private ParseJpeg _parse;

            public byte Marker { get; private set; }
            public long Position { get; protected set; }
            public int Length { get; protected set; }
            public bool HasLengthTag { get; private set; }

            private Segment() { }

            /// <summary>
            /// Creates a segment with no parser or stream behind it, so Position and Length are 0;
            /// SegmentAPP1's parameterless constructor uses this for segments built in memory.
            /// </summary>
            internal Segment(int marker,
                bool hasLength)
            {
                Marker = (byte)marker;
                HasLengthTag = hasLength;
            }

            /// <summary>
            /// This reading constructor expects the stream to sit just past the marker bytes. With
            /// a length tag, it reads the 16-bit length, which counts its own two bytes, and skips
            /// the rest, leaving the stream after the segment. For example, Length 16 at Position
            /// 100 leaves the stream at 116. A length below 2 throws, and so does a segment that
            /// would reach or pass the end of the stream. Without a tag, Length stays 0 and the
            /// stream does not move.
            /// </summary>
            internal Segment(ParseJpeg parse,
                int marker,
                bool hasLength)
            {
                _parse = parse;
                Marker = (byte)marker;
                JpegStreamReader reader = parse._reader;
                Stream stream = reader.GetStream();

                Position = stream.Position;
                Length = 0;
                HasLengthTag = hasLength;

                if (HasLengthTag)
                {
                    Length = reader.ReadUInt16();
                    if (Length < 2)
                    {
                        throw new Exception($"Invalid marker length {marker} at {Position}.");
                    }
                    stream.Seek(Length - 2, SeekOrigin.Current);
                    if (stream.Position < 0 || stream.Position >= stream.Length)
                    {
                        throw new Exception($"Invalid marker length {marker} at {Position} outside bounds.");
                    }
                }
            }

            /// <summary>
            /// Moves the shared stream relative to this segment. Begin counts from Position,
            /// Current from the stream's present place, and End from Position + Length, just past
            /// the segment. Subclass constructors call Seek(0, End) after reading their fields so
            /// that Scan resumes at the next segment.
            /// </summary>
            internal void Seek(long offset, SeekOrigin seekOrigin)
            {
                JpegStreamReader reader = _parse._reader;
                Stream stream = reader.GetStream();
                if (seekOrigin == SeekOrigin.Begin)
                {
                    stream.Seek(Position + offset, SeekOrigin.Begin);
                }
                else if (seekOrigin == SeekOrigin.Current)
                {
                    stream.Seek(offset, SeekOrigin.Current);
                }
                else if (seekOrigin == SeekOrigin.End)
                {
                    stream.Seek(Position + Length + offset, SeekOrigin.Begin);
                }
            }

            /// <summary>
            /// Writes the 0xFF marker pair unless Marker is 0, as it is for padding, then copies
            /// Length bytes from Position; for tagged segments that range includes the length
            /// field. Unlike GetData, this leaves the shared stream position moved.
            /// </summary>
            internal virtual void Save(Stream stream)
            {
                if (Marker != 0)
                {
                    stream.WriteByte(0xFF);
                    stream.WriteByte(Marker);
                }
                _parse._reader.GetStream().Position = Position;
                _parse._reader.CopyTo(stream, Length);
            }

            /// <summary>
            /// Returns the payload without the length field. A tagged segment of Length 16 gives
            /// GetData(2, 14), an untagged marker of Length 0 gives an empty array, and padding
            /// gives all of its bytes.
            /// </summary>
            public byte[] Data
            {
                get
                {
                    int headerOffset = HasLengthTag ? 2 : 0;
                    return GetData(headerOffset, Length - headerOffset);
                }
            }

            /// <summary>
            /// Decodes Data as UTF-8 whatever the segment holds, so binary payloads come out as
            /// replacement characters.
            /// </summary>
            public string Text => Encoding.UTF8.GetString(Data);

            public override string ToString()
            {
                return $"{_names[Marker]} @ {Position} for {Length}";
            }

            /// <summary>
            /// Reads length bytes starting offset bytes after Position, where offset 0 is the first
            /// byte after the marker. The requested range must lie within Length, otherwise it
            /// throws. The lock on the parser serializes these reads, and the finally block
            /// restores the stream position, so callers can fetch payloads without disturbing other
            /// stream use. A short read throws EndOfStreamException.
            /// </summary>
            internal virtual byte[] GetData(long offset, int length)
            {
                if (offset < 0 || offset + length > Length)
                {
                    throw new Exception("Invalid GetData range");
                }
                if (length == 0)
                {
                    return new byte[0];
                }
                lock (_parse)
                {
                    JpegStreamReader reader = _parse._reader;
                    Stream stream = reader.GetStream();
                    long streamPosition = stream.Position;
                    try
                    {
                        stream.Position = Position + offset;
                        byte[] result = new byte[length];
                        if (stream.Read(result, 0, result.Length) < result.Length)
                        {
                            throw new EndOfStreamException();
                        }
                        return result;
                    }
                    finally
                    {
                        stream.Position = streamPosition;
                    }
                }
            }
        }

        /// <summary>
        /// An APP0 segment that records whether its identifier matches and, when it does, the
        /// version and density fields.
        /// </summary>
        public class SegmentAPP0 : Segment
        {
            public readonly bool IsJFIF;
            public readonly byte MajorVersion;
            public readonly byte MinorVersion;
            public readonly byte DensityType;
            public readonly int DensityX;
            public readonly int DensityY;

            /// <summary>
            /// The base constructor has already skipped the segment, so this rewinds to Position +
            /// 2, past the length field, to read the payload. The &amp;&amp; chain stops reading at
            /// the first identifier byte that does not match. Seek(0, End) then puts the stream
            /// back after the segment, however many bytes were read.
            /// </summary>
            internal SegmentAPP0(ParseJpeg parse,
                int marker) : base(parse, marker, true)
            {
                JpegStreamReader reader = parse._reader;
                reader.GetStream().Position = Position + 0x02;

                if (Length >= 14)
                {
                    IsJFIF = true;
                    IsJFIF = IsJFIF && reader.ReadByte() == 0x4A;
                    IsJFIF = IsJFIF && reader.ReadByte() == 0x46;
                    IsJFIF = IsJFIF && reader.ReadByte() == 0x49;
                    IsJFIF = IsJFIF && reader.ReadByte() == 0x46;
                    IsJFIF = IsJFIF && reader.ReadByte() == 0x00;
                    if (IsJFIF)
                    {
                        MajorVersion = reader.ReadByte();
                        MinorVersion = reader.ReadByte();
                        DensityType = reader.ReadByte();
                        DensityX = reader.ReadUInt16();
                        DensityY = reader.ReadUInt16();
                        reader.ReadByte();
                        reader.ReadByte();
                    }
                }
                Seek(0, SeekOrigin.End);
            }
        }

        /// <summary>
        /// An APP1 segment classified as Exif or XMP by its identifier prefix. Its metadata can be
        /// replaced in memory, and Save then writes a rebuilt segment instead of copying the old
        /// bytes.
        /// </summary>
        public class SegmentAPP1 : Segment
        {
            public bool IsExif { get; internal set; }
            public bool IsXmp { get; internal set; }
            public int HeaderSize { get; internal set; }

            internal SegmentAPP1() : base(0xE1, true)
            {
            }

            internal SegmentAPP1(ParseJpeg parse,
                int marker) : base(parse, marker, true)
            {
                _override = false;
                _packet = null;
                JpegStreamReader reader = parse._reader;
                reader.GetStream().Position = Position + 0x02;
                // 29 bytes is the length of the XMP identifier including its terminating zero, the
                // same bytes Save writes back; both prefix tests run on this string.
                string id = Encoding.ASCII.GetString(reader.ReadBytes(29, true));
                IsExif = id.StartsWith("Exif");
                IsXmp = id.StartsWith("http://ns.adobe.com/xap/1.0/");
                // HeaderSize counts from Position, so it includes the two length bytes. A value of
                // 8 skips those plus a six-byte Exif identifier. 0x1F (31) skips them plus the
                // 29-byte XMP identifier. 0 leaves other APP1 payloads whole.
                HeaderSize = IsExif ? 8 : (IsXmp ? 0x1F : 0);
                Seek(0, SeekOrigin.End);
            }

            /// <summary>
            /// Builds a detached XMP segment with no stream behind it. Setting Xmp stores the
            /// wrapped packet as an override, so Save writes the segment from memory.
            /// </summary>
            public static SegmentAPP1 FromXmp(string xmp)
            {
                SegmentAPP1 result = new SegmentAPP1();
                result.IsExif = false;
                result.IsXmp = true;
                result.HeaderSize = result.IsExif ? 8 : (result.IsXmp ? 0x1F : 0);
                result.Xmp = xmp;
                return result;
            }

            /// <summary>
            /// While _override is set, Metadata, Encoding and Save use _packet instead of the
            /// stream; any assignment to Metadata sets the flag, even an assignment of null.
            /// </summary>
            private bool _override;
            private byte[] _packet;
            public byte[] Metadata
            {
                get
                {
                    if (_override)
                    {
                        return _packet;
                    }
                    // Without an override, the metadata is the stored payload after HeaderSize;
                    // for example, an Exif segment of Length 1000 yields 992 bytes.
                    return GetData(HeaderSize, Length - HeaderSize);
                }
                set
                {
                    _override = true;
                    _packet = value;
                }
            }

            /// <summary>
            /// Tries to determine the encoding for the included (or would-be included) xmp data
            ///  by testing for null byte patterns that correspond to different utf versions.
            /// </summary>
            public Encoding Encoding
            {
                get
                {
                    bool Contains(byte[] data, byte[] find)
                    {
                        for (int i = 0; i < data.Length - find.Length; i++)
                        {
                            bool found = false;
                            for (int j = 0; j < find.Length; j++)
                            {
                                found = find[j] == data[i + j];
                                if (!found)
                                {
                                    break;
                                }
                            }
                            if (found)
                            {
                                return true;
                            }
                        }
                        return false;
                    }

                    // Reading from the stream, only the first 64 payload bytes are searched; an
                    // override packet is searched in full.
                    byte[] data = _override ? _packet : GetData(HeaderSize, Math.Min(Length - HeaderSize, 64));
                    // The four-byte patterns are tested before the two-byte ones because each
                    // UTF-32 pattern contains a UTF-16 one. For example, FF FE 00 00 also contains
                    // FF FE and would otherwise be taken for little-endian UTF-16.
                    if (Contains(data, new byte[] { 0x00, 0x00, 0xFE, 0xFF }))
                    {
                        return new UTF32Encoding(true, true);
                    }
                    if (Contains(data, new byte[] { 0xFF, 0xFE, 0x00, 0x00 }))
                    {
                        return Encoding.UTF32;
                    }
                    if (Contains(data, new byte[] { 0xFE, 0xFF }))
                    {
                        return Encoding.BigEndianUnicode;
                    }
                    if (Contains(data, new byte[] { 0xFF, 0xFE }))
                    {
                        return new UnicodeEncoding(false, true);
                    }
                    // When no pattern is found, UTF-8 is assumed.
                    return Encoding.UTF8;
                }
            }

            public string Xmp
            {
                get
                {
                    // A null override makes this property return null instead of throwing.
                    byte[] data = Metadata;
                    if (data == null)
                    {
                        return null;
                    }
                    // Decodes with the guessed Encoding, then requires a "?>" followed by a later
                    // "<?". If either is missing or they are out of order, as in "<?a?>", an
                    // exception is thrown.
                    string xmp = Encoding.GetString(data);
                    int begin = xmp.IndexOf("?>");
                    int end = xmp.LastIndexOf("<?");
                    if (begin < 0 || end < 0 || end < begin + 2)
                    {
                        throw new Exception("Invalid XMP container.");
                    }
                    // This keeps what lies between the first "?>" and the last "<?". Given
                    // "<?a?>B<?c?>", the result is "B".
                    return xmp.Substring(begin + 2, end - begin - 2);
                }
                // Wraps the value in an xpacket header and trailer, all as UTF-8, and stores the
                // bytes as an override. Null instead stores a null override, which makes Save
                // throw.
                set
                {
                    if (value == null)
                    {
                        Metadata = null;
                        return;
                    }
                    byte[] head = Encoding.UTF8.GetBytes("<?xpacket begin=\"\" id=\"W5M0MpCehiHzreSzNTczkc9d\"?>");
                    byte[] body = Encoding.UTF8.GetBytes(value);
                    byte[] tail = Encoding.UTF8.GetBytes("<?xpacket end=\"w\"?>");
                    byte[] data = new byte[head.Length + body.Length + tail.Length];
                    head.CopyTo(data, 0);
                    body.CopyTo(data, head.Length);
                    tail.CopyTo(data, head.Length + body.Length);
                    Metadata = data;
                }
            }

            /// <summary>
            /// An unchanged segment is copied as parsed. An override is written as a new segment:
            /// marker, 16-bit length, identifier, packet. For Exif, the six identifier bytes come
            /// from the original stream through GetData(2, HeaderSize - 2); any other segment gets
            /// the XMP identifier with its zero byte.
            /// </summary>
            internal override void Save(Stream stream)
            {
                if (!_override)
                {
                    base.Save(stream);
                    return;
                }
                else if (_packet == null)
                {
                    throw new NullReferenceException("Invalid metadata.");
                }
                else
                {
                    stream.WriteByte(0xFF);
                    stream.WriteByte(Marker);
                    // This JpegStreamReader over the output is used only for WriteUInt16.
                    JpegStreamReader writer = new JpegStreamReader(stream);
                    byte[] xap = IsExif ? GetData(2, HeaderSize - 2) : Encoding.ASCII.GetBytes("http://ns.adobe.com/xap/1.0/\0");
                    // The length counts its own two bytes, the identifier and the packet, for
                    // example 2 + 29 + 1000 = 1031 for a 1000-byte XMP packet, and it has to fit
                    // the 16-bit field.
                    int l = 2 + xap.Length + _packet.Length;
                    if (l > 65535)
                    {
                        throw new Exception("Metadata too long to write.");
                    }
                    writer.WriteUInt16(l);
                    stream.Write(xap, 0, xap.Length);
                    stream.Write(_packet, 0, _packet.Length);
                }
            }
        }

        /// <summary>
        /// An APP13 segment flagged when its first 20 payload bytes contain "Photoshop".
        /// </summary>
        public class SegmentAPP13 : Segment
        {
            public readonly bool IsPhotoshop;

            internal SegmentAPP13(ParseJpeg parse,
                int marker) : base(parse, marker, true)
            {
                JpegStreamReader reader = parse._reader;
                reader.GetStream().Position = Position + 0x02;
                string id = Encoding.ASCII.GetString(reader.ReadBytes(20, true));
                IsPhotoshop = id.Contains("Photoshop");
                Seek(0, SeekOrigin.End);
            }
        }

        /// <summary>
        /// An APP14 segment that checks the Adobe identifier and, when it matches, reads the
        /// version, two flag words and the color transform byte. HeaderSize 12 is 5 identifier
        /// bytes plus 2 + 2 + 2 + 1.
        /// </summary>
        public class SegmentAPP14 : Segment
        {
            public readonly bool IsAdobe;
            public readonly int Version;
            public readonly int Flags0;
            public readonly int Flags1;
            public readonly int ColorTransform;
            public readonly int HeaderSize = 12;

            internal SegmentAPP14(ParseJpeg parse,
                    int marker) : base(parse, marker, true)
            {
                JpegStreamReader reader = parse._reader;
                reader.GetStream().Position = Position + 0x02;

                if (Length >= this.HeaderSize)
                {
                    string id = Encoding.ASCII.GetString(reader.ReadBytes(5, true));
                    IsAdobe = id.StartsWith("Adobe");
                    if (IsAdobe)
                    {
                        Version = reader.ReadUInt16();
                        Flags0 = reader.ReadUInt16();
                        Flags1 = reader.ReadUInt16();
                        ColorTransform = reader.ReadByte();
                    }
                }
                Seek(0, SeekOrigin.End);
            }
        }

        /// <summary>
        /// An APP2 segment checked for an ICC_PROFILE identifier. Index and Count are the two bytes
        /// after the 12-byte identifier and stay 0 when it does not match.
        /// </summary>
        public class SegmentAPP2 : Segment
        {
            public readonly bool IsIcc;
            public readonly int Index;
            public readonly int Count;
            public readonly int HeaderSize = 14;

            internal SegmentAPP2(ParseJpeg parse,
                int marker) : base(parse, marker, true)
            {
                JpegStreamReader reader = parse._reader;
                reader.GetStream().Position = Position + 0x02;

                if (Length >= this.HeaderSize)
                {
                    string id = Encoding.ASCII.GetString(reader.ReadBytes(12, true));
                    IsIcc = id.StartsWith("ICC_PROFILE");
                    if (IsIcc)
                    {
                        Index = reader.ReadByte();
                        Count = reader.ReadByte();
                    }
                }
                Seek(0, SeekOrigin.End);
            }
        }

        /// <summary>
        /// An unmarked run of bytes with Marker 0, so Save copies only the bytes. Scan creates
        /// these for gaps between markers, such as scan data or extra 0xFF bytes, and for anything
        /// after EOI. Because HasLengthTag is false, the base constructor reads nothing.
        /// </summary>
        public class SegmentPadding : Segment
        {
            internal SegmentPadding(ParseJpeg parse,
                long pos,
                int length) : base(parse, 0, false)
            {
                Position = pos;
                Length = length;
            }
        }

        /// <summary>
        /// The SOF header with sample precision, image size and component count; Height is stored
        /// before Width and is read in that order.
        /// </summary>
        public class SegmentSOF : Segment
        {
            public readonly int Precision;
            public readonly int Width;
            public readonly int Height;
            public readonly int Components;

            internal SegmentSOF(ParseJpeg parse,
                int marker) : base(parse, marker, true)
            {
                JpegStreamReader reader = parse._reader;
                reader.GetStream().Position = Position + 0x02;

                Precision = reader.ReadByte();
                Height = reader.ReadUInt16();
                Width = reader.ReadUInt16();
                Components = reader.ReadByte();
                // The length must be 8 (length field, precision, height, width, count) plus 3 per
                // component, for example 17 for three components. Reading every component triple
                // then leaves the stream exactly at the segment's end, so no Seek is needed.
                if (Length != 8 + Components * 3)
                {
                    throw new Exception($"Unexpected SOF length at {Position}.");
                }
                for (int i = 0; i < Components; i++)
                {
                    reader.ReadByte();   // Component ID
                    reader.ReadByte();   // Relative size (high nibble horizontal, low nibble vertical)
                    reader.ReadByte();   // Quantization table
                }
            }
        }

        /// <summary>
        /// Only the scan header forms this segment; the coded data after it becomes a padding
        /// segment once Scan finds the next marker.
        /// </summary>
        public class SegmentSOS : Segment
        {
            public readonly int Components;

            internal SegmentSOS(ParseJpeg parse,
                int marker) : base(parse, marker, true)
            {
                JpegStreamReader reader = parse._reader;
                reader.GetStream().Position = Position + 0x02;

                Components = reader.ReadByte();
                // 6 covers the length field, the count byte and three trailing header bytes, plus
                // 2 per component, for example 12 for three components.
                if (Length != 6 + Components * 2)
                {
                    throw new Exception($"Unexpected SOS length at {Position}.");
                }
                Seek(0, SeekOrigin.End);
            }
        }

        /// <summary>
        /// Holds all segments in file order; Save writes them in this order, and the XMP helpers
        /// insert into or remove from this list.
        /// </summary>
        public List<Segment> Segments { get; private set; }
        public List<string> Warnings { get; private set; }
        public bool IsGood => IsHeaderGood && IsComplete;
        public bool IsJfif => _segmentAPP0 != null && _segmentAPP0.IsJFIF;
        public bool IsExif => _segmentEXIF != null && _segmentEXIF.IsExif;
        public bool IsPhotoshop => _segmentAPP13 != null && _segmentAPP13.IsPhotoshop;
        public bool IsExtended => _segmentPad != null;

        public int Width => _segmentSOF != null ? _segmentSOF.Width : 0;
        public int Height => _segmentSOF != null ? _segmentSOF.Height : 0;
        public int Components => _segmentSOF != null ? _segmentSOF.Components : 0;

        /// <summary>
        /// Needs one recognised header (JFIF, Exif or Photoshop) and an SOF with nonzero width,
        /// height and component count; without an SOF all three are 0.
        /// </summary>
        public bool IsHeaderGood => (IsJfif || IsExif || IsPhotoshop) && Width > 0 && Height > 0 && Components > 0;

        public bool IsComplete => _segmentEOI != null;

        /// <summary>
        /// Decided by the marker of the SOF segment held in _segmentSOF; with no SOF the marker is
        /// 0 and the result is false.
        /// </summary>
        public bool IsProgressive
        {
            get
            {
                byte softMarker = _segmentSOF != null ? _segmentSOF.Marker : (byte)0;
                return (softMarker == 0xC2 || // progressive huffman
                        softMarker == 0xC6 || // differential progressive huffman
                        softMarker == 0xCA || // progressive arithmaetic
                        softMarker == 0xCE);  // differential progressive arithmetic
            }
        }

        /// <summary>
        /// A progressive file that has passed the header checks and has more than one scan, but no
        /// end-of-image marker.
        /// </summary>
        internal bool IsTruncatedProgressive
        {
            get
            {
                return (IsHeaderGood &&
                    !IsComplete &&
                    IsProgressive &&
                    _segmentSOSCount > 1);
            }
        }

        private ParseJpeg() { }

        /// <summary>
        /// Parsing happens here. A file that is too short or lacks the start bytes leaves Segments
        /// empty with a warning, while malformed segment lengths throw from the segment
        /// constructors.
        /// </summary>
        public ParseJpeg(Stream stream)
        {
            if (!stream.CanRead)
            {
                throw new ArgumentException("Reading required!");
            }
            if (!stream.CanSeek)
            {
                throw new ArgumentException("Seeking required!");
            }
            _reader = new JpegStreamReader(stream);
            _segmentAPP0 = null;
            _segmentEXIF = null;
            _segmentAPP13 = null;
            _segmentSOF = null;
            _segmentEOI = null;
            _segmentPad = null;
            _segmentSOSCount = 0;
            Segments = new List<Segment>();
            Warnings = new List<string>();
            Scan();
        }

        /// <summary>
        /// After checking the size and the first two bytes, this rewinds to 0 so that SOI itself is
        /// found as the first marker. Each pass records the bytes skipped before a marker as
        /// padding, then hands the marker to ProcessMarker, whose constructors leave the stream at
        /// the next segment. The loop ends at EOI; if no further marker is found, it returns with
        /// the remaining bytes already kept as padding.
        /// </summary>
        private void Scan()
        {
            Stream stream = _reader.GetStream();
            // Streams under 16 bytes only add a warning; no exception is thrown.
            if (stream.Length < 16)
            {
                Warnings.Add($"File too short.");
                return;
            }
            stream.Position = 0;
            if (_reader.ReadByte() != 0xFF ||
                _reader.ReadByte() != 0xD8)
            {
                Warnings.Add("Invalid file signature.");
                return;
            }
            stream.Position = 0;
            bool inSkipZeros = false;
            do
            {
                long positionBeforeNextMarker = stream.Position;
                int nextMarker = GetNextMarker(inSkipZeros);
                // Zero skipping applies only to the search right after SOS or RST; ProcessMarker
                // sets the flag again when the next such marker appears.
                inSkipZeros = false;
                long positionAfterNextMarker = stream.Position;
                // The two marker bytes are not counted as padding. For example, starting at 500, a
                // 0xFF 0xD9 found at 1500 leaves the stream at 1502, so bytes 500 to 1499 become a
                // 1000-byte padding segment. Adjacent markers give 0, and when no marker is found
                // every byte read counts.
                int paddingSize = (int)(positionAfterNextMarker - positionBeforeNextMarker) - (nextMarker >= 0 ? 2 : 0);
                if (paddingSize > 0)
                {
                    Segments.Add(new SegmentPadding(this, positionBeforeNextMarker, paddingSize));
                }
                if (nextMarker < 0)
                {
                    // no marker found
                    return;
                }
                ProcessMarker(nextMarker, ref inSkipZeros);
            }
            while (_segmentEOI == null);

            // The bytes after EOI are kept so that Save writes them back and IsExtended can report
            // them.
            int nonParsableLength = (int)(stream.Length - stream.Position);
            if (nonParsableLength > 0)
            {
                _segmentPad = new SegmentPadding(this, stream.Position, nonParsableLength);
                Segments.Add(_segmentPad);
            }
        }

        /// <summary>
        /// Returns the byte after a run of 0xFF bytes and leaves the stream just after it, or -1
        /// when SkipToByte reports a negative value or the stream ends. Repeated 0xFF bytes count
        /// as fill. When inSkipZeroMarker is set, a 0xFF 0x00 pair does not count as a marker and
        /// the search goes on; otherwise 0 is returned like any other marker byte.
        /// </summary>
        private int GetNextMarker(bool inSkipZeroMarker)
        {
            int marker = 0;
            bool finished = false;
            while (!finished)
            {
                int lastRead = _reader.SkipToByte(0xFF);
                if (lastRead < 0)
                {
                    return -1;
                }
                do
                {
                    marker = _reader.GetStream().ReadByte();
                    if (marker < 0)
                    {
                        return -1;
                    }
                }
                while (marker == 0xFF);
                finished = marker != 0 || !inSkipZeroMarker;
            }
            return marker;
        }

        /// <summary>
        /// Builds the segment for one marker, with the stream just past it, and adds the segment to
        /// Segments. SOI, EOI, TEM and RST take no bytes; every other marker, including unknown
        /// ones in the default case, is read as length-tagged. SOS and RST set inOutSkipZeros so
        /// that the next search passes over 0xFF 0x00 pairs in the data that follows.
        /// </summary>
        private void ProcessMarker(int inMarker,
            ref bool inOutSkipZeros)
        {
            switch (inMarker)
            {
                case 0xD8: // SOI 
                    Segments.Add(new Segment(this, inMarker, false));
                    break;
                case 0xD9: // EOI 
                    _segmentEOI = new Segment(this, inMarker, false);
                    Segments.Add(_segmentEOI);
                    break;
                case 0x01: // TEM
                    Warnings.Add("Encountered fishy marker 0x01");
                    Segments.Add(new Segment(this, inMarker, false));
                    break;
                case 0xC0: // SOF0
                case 0xC1: // SOF1
                case 0xC2: // SOF2
                case 0xC3: // SOF3
                case 0xC5: // SOF5
                case 0xC6: // SOF6
                case 0xC7: // SOF7
                case 0xC9: // SOF9
                case 0xCA: // SOF10
                case 0xCB: // SOF11
                case 0xCD: // SOF13
                case 0xCE: // SOF14
                case 0xCF: // SOF15
                    // Each later SOF replaces _segmentSOF, so size and progressive mode come from
                    // the last one, while earlier ones stay in Segments.
                    if (_segmentSOF != null)
                    {
                        Warnings.Add($"Duplicate SOF segment {_segmentSOF.Marker:x2} vs {inMarker:x2}. Retaining previous segment.");
                    }
                    _segmentSOF = new SegmentSOF(this, inMarker);
                    Segments.Add(_segmentSOF);
                    break;
                case 0xDA: // SOS
                    Segments.Add(new SegmentSOS(this, inMarker));
                    inOutSkipZeros = true;
                    _segmentSOSCount++;
                    break;
                case 0xD0: // RST0
                case 0xD1: // RST1
                case 0xD2: // RST2
                case 0xD3: // RST3
                case 0xD4: // RST4
                case 0xD5: // RST5
                case 0xD6: // RST6
                case 0xD7: // RST7
                    Segments.Add(new Segment(this, inMarker, false));
                    inOutSkipZeros = true;
                    break;
                case 0xFE: // COM
                    Segments.Add(new Segment(this, inMarker, true));
                    break;
                case 0xE0: // APP0
                    SegmentAPP0 app0 = new SegmentAPP0(this, inMarker);
                    // Only the first JFIF APP0 is held in the field, but every APP0 still goes
                    // into Segments.
                    if (app0.IsJFIF)
                    {
                        if (_segmentAPP0 != null)
                        {
                            Warnings.Add($"Found multiple APP0/JFIF segments. Retaining first one.");
                        }
                        else
                        {
                            _segmentAPP0 = app0;
                        }
                    }
                    Segments.Add(app0);
                    break;
                case 0xE1: // APP1
                    SegmentAPP1 app1 = new SegmentAPP1(this, inMarker);
                    Segments.Add(app1);
                    // For Exif, the last APP1 found is held in the field.
                    if (app1.IsExif)
                    {
                        if (_segmentEXIF != null)
                        {
                            Warnings.Add($"Multiple APP1/EXIF segments found. Retaining last one.");
                        }
                        _segmentEXIF = app1;
                    }
                    break;
                case 0xE2: // APP2
                    Segments.Add(new SegmentAPP2(this, inMarker));
                    break;
                case 0xE3: // APP3
                case 0xE4: // APP4
                case 0xE5: // APP5
                    Segments.Add(new Segment(this, inMarker, true));
                    break;
                case 0xEC: // APP12
                    Segments.Add(new Segment(this, inMarker, true));
                    break;
                case 0xED: // APP13
                    SegmentAPP13 app13 = new SegmentAPP13(this, inMarker);
                    // APP13 likewise keeps the last Photoshop segment in the field, without a
                    // warning.
                    if (app13.IsPhotoshop)
                    {
                        _segmentAPP13 = app13;
                    }
                    Segments.Add(app13);
                    break;
                case 0xEE: // APP14
                    Segments.Add(new SegmentAPP14(this, inMarker));
                    break;
                case 0xDB: // DQT
                    Segments.Add(new Segment(this, inMarker, true));
                    break;
                case 0xC4: // DHT
                    Segments.Add(new Segment(this, inMarker, true));
                    break;
                default:
                    Segments.Add(new Segment(this, inMarker, true));
                    break;
            }
        }

        /// <summary>
        /// Writes each segment in list order. Since padding covers the gaps between markers, an
        /// unchanged parse lays the output out like the input. An empty list, left by a failed
        /// Scan, throws.
        /// </summary>
        public void Save(Stream stream)
        {
            if (Segments.Count == 0)
            {
                throw new Exception("File unparsed or not valid.");
            }
            for (int i = 0; i < Segments.Count; i++)
            {
                Segments[i].Save(stream);
            }
        }

        /// <summary>
        /// Reads through the single XMP APP1 segment, or returns null when there is none. Setting
        /// null removes every XMP segment, setting text replaces the packet of the existing one,
        /// and otherwise a new segment is inserted.
        /// </summary>
        public string Xmp
        {
            get
            {
                SegmentAPP1 xmp = GetXmp();
                if (xmp == null)
                {
                    return null;
                }
                return xmp.Xmp;
            }
            set
            {
                if (value == null)
                {
                    RemoveXmp();
                    return;
                }
                SegmentAPP1 xmp = GetXmp();
                if (xmp != null)
                {
                    xmp.Xmp = value;
                }
                else
                {
                    AddXmp(value);
                }
            }
        }

        /// <summary>
        /// Throws instead of choosing when more than one XMP segment exists, so the Xmp property
        /// throws in that case too.
        /// </summary>
        internal SegmentAPP1 GetXmp()
        {
            List<SegmentAPP1> results = new List<SegmentAPP1>();
            foreach (Segment s in Segments)
            {
                if (s is SegmentAPP1 a1 && a1.IsXmp)
                {
                    results.Add(a1);
                }
            }
            if (results.Count > 1)
            {
                throw new Exception("Multiple XMP segments found.");
            }
            return results.Count > 0 ? results[0] : null;
        }

        /// <summary>
        /// Inserts the new segment directly after the last APPn segment (markers 0xE0 to 0xEF). For
        /// example, with APP0 at index 1 and APP1 at index 2, it goes to index 3. Throws when there
        /// is no APPn segment; padding, with marker 0, never counts.
        /// </summary>
        internal void AddXmp(string xmp)
        {
            int insertAfter = -1;
            for (int i = 0; i < Segments.Count; i++)
            {
                int m = Segments[i].Marker;
                if (m >= 0xE0 && m <= 0xEF)
                {
                    insertAfter = i;
                }
            }
            if (insertAfter < 0)
            {
                throw new Exception("No valid segment headers found.");
            }
            SegmentAPP1 s = SegmentAPP1.FromXmp(xmp);
            Segments.Insert(insertAfter + 1, s);
        }

        /// <summary>
        /// Walks backwards so that removing an entry does not shift the ones still to be checked;
        /// unlike GetXmp, it accepts several XMP segments.
        /// </summary>
        internal void RemoveXmp()
        {
            for (int i = Segments.Count - 1; i >= 0; i--)
            {
                if (Segments[i] is SegmentAPP1 a1 && a1.IsXmp)
                {
                    Segments.RemoveAt(i);
                }
            }
        }
    }
}
