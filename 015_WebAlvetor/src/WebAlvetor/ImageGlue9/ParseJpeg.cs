/*
 * Splits a seekable JPEG stream into an ordered list of segments and can write them back out, with
 * optional XMP editing. The constructor runs Scan, which finds markers one by one with
 * GetNextMarker and hands each to ProcessMarker. ProcessMarker builds a Segment or a typed
 * subclass that records a position and length in the source stream and reads any header fields it
 * needs. Bytes between markers and after the end-of-image marker become padding segments, so the
 * list covers the file from the start of image onward. Save and GetData read the recorded ranges
 * again through the shared reader, so the source stream must stay open and unchanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace WebAlvetor.ImageGlue9
{
    /// <summary>
    /// Segments holds every recorded byte range in file order. The typed fields point at chosen
    /// entries of that list so the header properties can answer without searching it. Problems that
    /// do not stop the scan are collected in Warnings.
    /// </summary>
    public class ParseJpeg
    {
        #region Constructor

        /// <summary>
        /// Shared by the parser and every segment. Its stream position is mutable state that each
        /// segment constructor moves, so any read outside the scan must restore it, as GetData
        /// does.
        /// </summary>
        internal JpegStreamReader _reader;
        internal SegmentAPP0 _segmentAPP0;
        /// <summary>
        /// Holds the last APP1 segment with an Exif header; a later one replaces an earlier one
        /// after a warning is added.
        /// </summary>
        internal SegmentAPP1 _segmentEXIF;
        internal SegmentAPP13 _segmentAPP13;
        /// <summary>
        /// When several frame markers occur, this holds the last one, and a warning names both
        /// markers.
        /// </summary>
        internal SegmentSOF _segmentSOF;
        internal Segment _segmentEOI;
        /// <summary>
        /// Set only for bytes after the end-of-image marker. Gaps between markers are added to
        /// Segments but not stored here, so IsExtended reports trailing data only.
        /// </summary>
        internal Segment _segmentPad;
        /// <summary>
        /// Counts start-of-scan markers. IsTruncatedProgressive reads it, because a progressive
        /// image has one scan per pass.
        /// </summary>
        internal int _segmentSOSCount;

        private ParseJpeg() { }
        /// <summary>
        /// The stream is checked before any read, because Scan rewinds it and segments seek inside
        /// it. Segment constructors throw on a bad length field, and that exception leaves this
        /// constructor, so no instance is returned.
        /// </summary>
        public ParseJpeg(Stream stream)
        {
            if (!stream.CanRead)
                throw new ArgumentException("The input stream must be readable");
            if (!stream.CanSeek)
                throw new ArgumentException("The input stream must be seekable");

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

            // Must run last, because segment constructors read _reader and ProcessMarker fills the
            // lists set up above.
            Scan();
        }

        #endregion

        #region Fields

        public List<Segment> Segments { get; private set; }

        public List<string> Warnings { get; private set; }

        /// <summary>
        /// True only when a recognised header with positive dimensions was found and the
        /// end-of-image marker was reached.
        /// </summary>
        public bool IsGood
        {
            get { return this.IsHeaderGood && this.IsComplete; }
        }

        public bool IsJfif
        {
            get { return _segmentAPP0 != null && _segmentAPP0.IsJFIF; }
        }

        public bool IsExif
        {
            get { return _segmentEXIF != null && _segmentEXIF.IsExif; }
        }

        public bool IsPhotoshop
        {
            get { return _segmentAPP13 != null && _segmentAPP13.IsPhotoshop; }
        }

        public bool IsExtended
        {
            get { return _segmentPad != null; }
        }

        public int Width
        {
            get { return _segmentSOF == null ? 0 : _segmentSOF.Width; }
        }
        public int Height
        {
            get { return _segmentSOF == null ? 0 : _segmentSOF.Height; }
        }
        public int Components
        {
            get { return _segmentSOF == null ? 0 : _segmentSOF.Components; }
        }
        /// <summary>
        /// Example: an Exif file with a 640 by 480, three-component frame returns true. A file that
        /// has a frame header but no JFIF APP0, Exif APP1 or Photoshop APP13 returns false,
        /// whatever its dimensions.
        /// </summary>
        public bool IsHeaderGood
        {
            get
            {
                if (this.IsJfif || this.IsExif || this.IsPhotoshop)
                {
                    if (this.Width > 0 && this.Height > 0)
                        return this.Components > 0;
                }
                return false;
            }
        }
        public bool IsComplete
        {
            get { return _segmentEOI != null; }
        }

        public bool IsProgressive
        {
            get
            {
                // With no frame segment the marker is 0, which matches no case, so the result is
                // false. The four listed values are the progressive frame types.
                var marker = _segmentSOF != null ? _segmentSOF.Marker : 0;
                switch (marker)
                {
                    case 0xc2:
                    case 0xc6:
                    case 0xca:
                    case 0xce:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// A progressive image stores its scans one after another, so more than one SOS is expected
        /// here. The header and the scan count are checked, and the end-of-image marker must be absent.
        /// </summary>
        internal bool IsTruncatedProgressive
        {
            get
            {
                return this.IsHeaderGood && !this.IsComplete && this.IsProgressive && _segmentSOSCount > 1;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes each segment in list order. Segments read from the file copy their bytes again
        /// from the source stream, so that stream must still hold the same data. If Scan stopped
        /// early the list is empty, and the call throws.
        /// </summary>
        public void Save(Stream stream)
        {
            if (Segments.Count == 0)
                throw new Exception("The segment list is empty");

            for (int i = 0; i < Segments.Count; i++)
                Segments[i].Save(stream);
        }

        /// <summary>
        /// Walks the stream from offset 0, stopping at the end-of-image marker or when no further
        /// marker is found. Short or non-JPEG input only adds a warning and leaves Segments empty.
        /// </summary>
        private void Scan()
        {
            var stream = _reader.GetStream();
            if (stream.Length < 16)
            {
                Warnings.Add("Insufficient length");
                return;
            }
            stream.Position = 0;
            // The two reads consume the start-of-image marker. Rewinding below lets GetNextMarker
            // find it again, so it is stored as the first segment.
            if (_reader.ReadByte() != 0xff || _reader.ReadByte() != 0xd8)
            {
                Warnings.Add("SOI marker not found");
                return;
            }
            stream.Position = 0;
            // Set to true only by ProcessMarker after a start-of-scan or restart marker, and
            // cleared on every pass. So only the search that follows one of those passes over 0xff
            // 0x00 pairs inside entropy-coded data.
            bool skipZeros = false;

            long prevPos = 0;
            int prevMarker;

            do
            {
                prevPos = stream.Position;

                prevMarker = GetNextMarker(skipZeros);
                skipZeros = false;

                long markerPos = stream.Position;
                // The number of bytes since the previous marker.
                // This includes the two previous marker identifier bytes.
                int dif = (int)(markerPos - prevPos) - (prevMarker >= 0 ? 2 : 0);

                // Example: the previous segment ends at offset 100 and bytes 0xff 0xe1 sit at 100
                // and 101. Then markerPos is 102 and dif is 0. Scan data of 5000 bytes between a
                // start-of-scan header and 0xff 0xd9 gives dif 5000, recorded as one padding
                // segment. An extra 0xff fill byte before a marker gives dif 1, so Save writes
                // that byte again.
                if (dif > 0)
                {
                    // There are skipped bytes between the last processed marker and the current marker.
                    // This can occur if skipZeros is true and the file contains only zero bytes between these two markers.
                    Segments.Add(new SegmentPadding(this, prevPos, dif));
                }

                // A negative value means no further marker was found. The loop ends without an
                // end-of-image segment, so IsComplete stays false, and no 2 bytes were subtracted
                // for a marker in the padding size.
                if (prevMarker < 0) break;
                ProcessMarker(prevMarker, ref skipZeros);
            }
            while (_segmentEOI == null);

            if (_segmentEOI != null)
            {
                // There are additional bytes in the file after the EOI marker.
                int dif = (int)(stream.Length - stream.Position);
                // Example: a 10,000-byte stream whose end-of-image marker ends at 9,990 gets a
                // 10-byte trailing segment, and IsExtended becomes true.
                if (dif > 0)
                {
                    _segmentPad = new SegmentPadding(this, stream.Position, dif);
                    Segments.Add(_segmentPad);
                }
            }
        }

        /// <summary>
        /// Returns the byte after the next 0xff that is not itself 0xff, with the stream left just
        /// after that byte, or -1 when the stream runs out. When skipping zeros, a 0xff 0x00 pair
        /// is treated as a stuffed data byte and the search continues.
        /// </summary>
        private int GetNextMarker(bool inSkipZeroMarker)
        {
            int buffScan = 0;
            bool foundMarker = false;
            bool hasPadding = false;

            while (!foundMarker)
            {
                long pos = _reader.GetStream().Position;
                var result = _reader.SeekToByte(0xff);
                hasPadding = hasPadding || (_reader.GetStream().Position != (pos + 1));
                if (result < 0)
                    return -1;
                // Repeated 0xff bytes are fill before a marker, so they are consumed until a
                // different byte appears.
                do { buffScan = _reader.GetStream().ReadByte(); if (buffScan < 0) return -1; } while (buffScan == 0xff);
                foundMarker = buffScan != 0 || !inSkipZeroMarker;
            }
            return buffScan;
        }

        /// <summary>
        /// Builds one segment for the marker just read and adds it to Segments. Each constructor
        /// leaves the stream at the end of its segment, ready for the next search. The ref flag
        /// tells the next GetNextMarker call to pass over stuffed zeros.
        /// </summary>
        private void ProcessMarker(int inMarker, ref bool inOutSkipZeros)
        {
            switch (inMarker)
            {
                // Start of image, end of image, the temporary marker and restart markers are built
                // without a length field. Their Length is 0, so Save writes only the two marker
                // bytes for them.
                case 0xd8: // start of image
                    Segments.Add(new Segment(this, inMarker, false));
                    break;
                case 0xd9: // end of image
                    _segmentEOI = new Segment(this, inMarker, false);
                    Segments.Add(_segmentEOI);
                    break;
                case 0x01: // for temp private use
                    Warnings.Add("Uncommon within JPEG file format");
                    Segments.Add(new Segment(this, inMarker, false));
                    break;
                case 0xc0: // SOF (start of frame) markers
                case 0xc1:
                case 0xc2:
                case 0xc3:
                case 0xc5:
                case 0xc6:
                case 0xc7:
                case 0xc9:
                case 0xca:
                case 0xcb:
                case 0xcd:
                case 0xce:
                case 0xcf:
                    if (_segmentSOF != null)
                        Warnings.Add($"Multiple SOF0 Markers: {_segmentSOF.Marker:x2} and {inMarker:x2}");
                    // The frame constructor validates the length against the component count and
                    // throws on a mismatch.
                    _segmentSOF = new SegmentSOF(this, inMarker);
                    Segments.Add(_segmentSOF);
                    break;
                case 0xda: // SOS (start of scan) marker
                    Segments.Add(new SegmentSOS(this, inMarker));
                    // Entropy-coded data follows the scan header, so the next search must not stop
                    // at its stuffed 0xff 0x00 pairs.
                    inOutSkipZeros = true;
                    _segmentSOSCount++;
                    break;
                case 0xd0:
                case 0xd1:
                case 0xd2:
                case 0xd3:
                case 0xd4:
                case 0xd5:
                case 0xd6:
                case 0xd7:
                    // RST (restart) markers divide the entropy-coded data into restart intervals.
                    Segments.Add(new Segment(this, inMarker, false));
                    inOutSkipZeros = true;
                    break;
                case 0xfe: // comment
                    Segments.Add(new Segment(this, inMarker, true));
                    break;
                case 0xe0: // appn
                    SegmentAPP0 seg0 = new SegmentAPP0(this, inMarker);
                    // Only the first APP0 with a JFIF header is kept for IsJfif. Later ones, and
                    // APP0 segments without the header, are still listed and saved.
                    if (seg0.IsJFIF)
                    {
                        if (_segmentAPP0 != null)
                            Warnings.Add("Multiple APP0 markers with JFIF header");
                        else
                            _segmentAPP0 = seg0;
                    }
                    Segments.Add(seg0);
                    break;
                case 0xe1: // appn
                    SegmentAPP1 seg1 = new SegmentAPP1(this, inMarker);
                    Segments.Add(seg1);
                    if (seg1.IsExif)
                    {
                        if (_segmentEXIF != null)
                            Warnings.Add("Multiple APP0 markers with EXIF header");
                        _segmentEXIF = seg1;
                    }
                    break;
                case 0xe2: // Used for embedding ICC profiles
                    Segments.Add(new SegmentAPP2(this, inMarker));
                    break;
                case 0xe3:
                case 0xe4:
                case 0xe5:
                    Segments.Add(new Segment(this, inMarker, true));
                    break;
                case 0xec:
                    Segments.Add(new Segment(this, inMarker, true));
                    break;
                case 0xed: // Used for IPTC data
                    // A later Photoshop APP13 replaces an earlier one without a warning.
                    // Non-Photoshop APP13 segments are only listed.
                    var seg13 = new SegmentAPP13(this, inMarker);
                    if (seg13.IsPhotoshop)
                        _segmentAPP13 = seg13;
                    Segments.Add(seg13);
                    break;
                case 0xee: // Used for Adobe
                    Segments.Add(new SegmentAPP14(this, inMarker));
                    break;
                case 0xdb: // DQT (define quantization tables) marker
                    Segments.Add(new Segment(this, inMarker, true));
                    break;
                case 0xc4: // Define Huffman table(s)
                    Segments.Add(new Segment(this, inMarker, true));
                    break;
                // Any other marker is assumed to carry a length field. The Segment constructor
                // skips the segment using that length.
                default:
                    Segments.Add(new Segment(this, inMarker, true));
                    break;
            }
        }

        /// <summary>
        /// Supplies readable names for Segment.ToString. Values not listed here are shown in
        /// hexadecimal.
        /// </summary>
        public enum Marker
        {
            TEM = 0x01,
            SOF0 = 0xc0,
            SOF1 = 0xc1,
            SOF2 = 0xc2,
            SOF3 = 0xc3,
            SOF5 = 0xc5,
            SOF6 = 0xc6,
            SOF7 = 0xc7,
            SOF9 = 0xc9,
            SOF10 = 0xca,
            SOF11 = 0xcb,
            SOF13 = 0xcd,
            SOF14 = 0xce,
            SOF15 = 0xcf,
            SOI = 0xd8,
            EOI = 0xd9,
            SOS = 0xda,
            DQT = 0xdb,
            APP0 = 0xe0,
            APP1 = 0xe1,
            APP2 = 0xe2,
            APP3 = 0xe3,
            APP4 = 0xe4,
            APP5 = 0xe5,
            APP6 = 0xe6,
            APP7 = 0xe7,
            APP8 = 0xe8,
            APP9 = 0xe9,
            APP10 = 0xea,
            APP11 = 0xeb,
            APP12 = 0xec,
            APP13 = 0xed,
            APP14 = 0xee,
            APP15 = 0xef,
            COM = 0xfe,
            SOF = 0xff,
            DHT = 0xc4,
            RST0 = 0xd0,
            RST1 = 0xd1,
            RST2 = 0xd2,
            RST3 = 0xd3,
            RST4 = 0xd4,
            RST5 = 0xd5,
            RST6 = 0xd6,
            RST7 = 0xd7,
        }
        #endregion

        #region Segments

        /// <summary>
        /// A marker plus a byte range in the source stream. Position is the offset just after the
        /// marker byte, which is the length field when there is one. Length counts those two length
        /// bytes, so Position + Length is the offset of the next segment.
        /// </summary>
        [DebuggerDisplay("{ToString()}")]
        public class Segment
        {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private static string[] _names;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private ParseJpeg _parse;
            
            /// <summary>
            /// Fills all 256 entries with hexadecimal text first, then overwrites the entries named
            /// in Marker. Any byte value, including 0 for padding, then has a name.
            /// </summary>
            static Segment()
            {
                _names = new string[256];
                for (int i = 0; i < _names.Length; i++)
                    _names[i] = $"0x{i:x2}";
                var names = Enum.GetValues(typeof(Marker));
                foreach (var name in names)
                    _names[(int)name] = ((Marker)name).ToString();
            }
            private Segment() { }
            /// <summary>
            /// Used for segments built in memory. They have no parser or stream position, so only a
            /// subclass that writes its own bytes can save them.
            /// </summary>
            internal Segment(int marker, bool hasLength)
            {
                Marker = (byte)marker;
                HasLengthTag = hasLength;
            }
            /// <summary>
            /// Records the current stream position as the segment start. For a segment with a
            /// length field, it reads the length and seeks past the body.
            /// </summary>
            internal Segment(ParseJpeg parse, int marker, bool hasLength)
            {
                _parse = parse;
                Marker = (byte)marker;

                var reader = parse._reader;
                this.Position = reader.GetStream().Position;
                this.Length = 0;
                this.HasLengthTag = hasLength;

                if (HasLengthTag)
                {
                    // Example: a length of 0x0010 gives Length 16. The two length bytes are
                    // already read, so the seek below skips the remaining 14.
                    Length = reader.ReadUInt16();
                    if (Length < 2)
                        throw new Exception($"Invalid length: 0x{marker} at 0x{Position}.");
                    reader.GetStream().Seek(Length - 2, SeekOrigin.Current);

                    // After the skip, the position must lie inside the stream; otherwise the
                    // segment is reported as cut off by the end of the stream.
                    if (reader.GetStream().Position < 0 || reader.GetStream().Position >= reader.GetStream().Length)
                        throw new Exception($"EOS before end of segment: 0x{marker} at 0x{Position}.");
                }
            }

            public byte Marker
            {
                get;
                private set;
            }

            public long Position
            {
                get; protected set;
            }

            public int Length
            {
                get; protected set;
            }

            public bool HasLengthTag
            {
                get;
                private set;
            }

            /// <summary>
            /// Begin is relative to the segment start, and End is relative to the segment end.
            /// Seek(0, SeekOrigin.End) is how subclasses leave the stream after their segment once
            /// they have read their header.
            /// </summary>
            internal void Seek(long offset, SeekOrigin seekOrigin)
            {
                var reader = _parse._reader;
                if (seekOrigin == SeekOrigin.Begin) reader.GetStream().Seek(this.Position + offset, SeekOrigin.Begin);
                else if (seekOrigin == SeekOrigin.Current) reader.GetStream().Seek(offset, SeekOrigin.Current);
                else if (seekOrigin == SeekOrigin.End) reader.GetStream().Seek(this.Position + this.Length + offset, SeekOrigin.Begin);
            }

            /// <summary>
            /// Marker 0 identifies padding, which is written as raw bytes only. Other segments get
            /// 0xff and the marker, followed by Length bytes copied from Position, which include
            /// the length field.
            /// </summary>
            internal virtual void Save(Stream stream)
            {
                // Write markers, except in the case of the pad data.
                if (Marker != 0)
                {
                    stream.WriteByte(0xff);
                    stream.WriteByte(Marker);
                }

                var reader = _parse._reader;

                reader.GetStream().Position = Position;
                reader.CopyTo(stream, this.Length);
            }

            /// <summary>
            /// Skips the two length bytes when present. Example: a comment segment with Length 10
            /// yields 8 bytes.
            /// </summary>
            public byte[] Data
            {
                get
                {
                    int offset = HasLengthTag ? 2 : 0;
                    return GetData(offset, Length - offset);
                }
            }

            /// <summary>
            /// Always decodes as UTF-8, whatever the segment contains.
            /// </summary>
            public string Text
            {
                get { return Encoding.UTF8.GetString(Data); }
            }

            public override string ToString()
            {
                return $"{_names[Marker]} at 0x{Position}:{Length}";
            }

            /// <summary>
            /// Reads length bytes starting offset bytes past Position. Offset and length must stay
            /// within Length, otherwise it throws. The lock and the saved position let it run
            /// during or after scanning without disturbing the shared reader. A short read throws
            /// EndOfStreamException.
            /// </summary>
            internal virtual byte[] GetData(long offset, int length)
            {
                if (offset < 0 || offset + length > this.Length)
                    throw new Exception("Segment offset/length is out of bounds");
                if (length == 0)
                    return new byte[0];

                var reader = _parse._reader;
                lock (_parse)
                {
                    var curPos = reader.GetStream().Position;
                    try
                    {
                        reader.GetStream().Position = Position + offset;
                        var result = new byte[length];
                        if (reader.GetStream().Read(result) < result.Length) throw new EndOfStreamException();
                        return result;
                    }
                    finally
                    {
                        reader.GetStream().Position = curPos;
                    }
                }
            }
        }

        /// <summary>
        /// Parses a JFIF APP0 header when one is present. A segment without it keeps IsJFIF false
        /// and zeros in every other field.
        /// </summary>
        public class SegmentAPP0 : Segment
        {
            public readonly bool IsJFIF;
            public readonly byte MajorVersion;
            public readonly byte MinorVersion;
            public readonly byte DensityType;
            public readonly int DensityX;
            public readonly int DensityY;

            internal SegmentAPP0(ParseJpeg parse, int marker) : base(parse, marker, true)
            {
                var reader = parse._reader;
                reader.GetStream().Position = Position + 2;
                // Fourteen bytes cover the length field, the five identifier bytes, two version
                // bytes, the density type and two 16-bit densities. The thumbnail size bytes read
                // after them are discarded.
                if (Length >= 14)
                {
                    IsJFIF = true;
                    // Each test runs only while the previous ones matched, so reading stops at the
                    // first mismatched byte.
                    IsJFIF = IsJFIF && reader.ReadByte() == 0x4a; // J
                    IsJFIF = IsJFIF && reader.ReadByte() == 0x46; // F
                    IsJFIF = IsJFIF && reader.ReadByte() == 0x49; // I
                    IsJFIF = IsJFIF && reader.ReadByte() == 0x46; // F
                    IsJFIF = IsJFIF && reader.ReadByte() == 0x00; // 0-term
                    if (IsJFIF)
                    {
                        MajorVersion = reader.ReadByte();
                        MinorVersion = reader.ReadByte();
                        DensityType = reader.ReadByte();
                        DensityX = reader.ReadUInt16();
                        DensityY = reader.ReadUInt16();
                        var thumbnailWidth = reader.ReadByte();
                        var thumbnailHeight = reader.ReadByte();
                    }
                }
                this.Seek(0, SeekOrigin.End);
            }

        }

        /// <summary>
        /// An APP1 segment that is either read from the file or built for new XMP. Setting Metadata
        /// marks it as overridden, after which Save writes the new packet instead of copying the
        /// original bytes.
        /// </summary>
        public class SegmentAPP1 : Segment
        {
            private bool _override;
            private byte[] _packet;

            internal SegmentAPP1() : base(0xe1, true) { }
            internal SegmentAPP1(ParseJpeg parse, int marker) : base(parse, marker, true)
            {
                _override = false;
                _packet = null;

                var reader = parse._reader;
                reader.GetStream().Position = Position + 2;
                var pos = reader.GetStream().Position;
                var st = Encoding.ASCII.GetString(reader.ReadBytes(29, true));
                IsExif = st.StartsWith("Exif");
                IsXmp = st.StartsWith("http://ns.adobe.com/xap/1.0/");
                // HeaderSize is measured from Position, so it includes the 2-byte length field.
                // For Exif that adds six identifier bytes, giving 8. For XMP it adds the 29-byte
                // identifier, giving 31. Metadata starts after these bytes.
                HeaderSize = IsExif ? 8 : IsXmp ? 31 : 0;

                this.Seek(0, SeekOrigin.End);
            }

            public bool IsExif { get; internal set; }
            public bool IsXmp { get; internal set; }
            public int HeaderSize { get; internal set; }

            /// <summary>
            /// The result has no source bytes. Its content lives entirely in the overridden packet
            /// set through the Xmp setter, and AddXmp places it in the list.
            /// </summary>
            public static SegmentAPP1 FromXmp(string xmp)
            {
                var result = new SegmentAPP1();
                result.IsExif = false;
                result.IsXmp = true;
                result.HeaderSize = result.IsExif ? 8 : result.IsXmp ? 31 : 0;
                result.Xmp = xmp;
                return result;
            }

            /// <summary>
            /// Returns the overridden packet if one was set, which may be null, otherwise the
            /// segment bytes after HeaderSize.
            /// </summary>
            public byte[] Metadata
            {
                get
                {
                    if (_override) return _packet;
                    return this.GetData(HeaderSize, Length - HeaderSize);
                }
                set
                {
                    _override = true;
                    _packet = value;
                }
            }

            /// <summary>
            /// Guesses the packet encoding from byte order marks found in its first 64 bytes,
            /// defaulting to UTF-8.
            /// </summary>
            public Encoding Encoding
            {
                get
                {
                    bool Contains(byte[] data, byte[] find)
                    {
                        for (int i = 0; i < data.Length - find.Length; i++)
                        {
                            bool same = false;
                            for (int j = 0; j < find.Length; j++)
                            {
                                same = find[j] == data[i + j];
                                if (!same) break;
                            }
                            if (same) return true;
                        }
                        return false;
                    }

                    // A stored segment reads only its first 64 bytes from the stream.
                    var meta = _override ? _packet : this.GetData(HeaderSize, Math.Min(Length - HeaderSize, 64));
                    var start = new byte[Math.Min(meta.Length, 64)];
                    Array.Copy(meta, start, start.Length);
                    // The UTF-32 patterns are tested before the UTF-16 ones, because the
                    // little-endian UTF-32 mark 0xff 0xfe 0 0 also contains the UTF-16 mark 0xff
                    // 0xfe.
                    if (Contains(start, new byte[] { 0, 0, 0xfe, 0xff })) return new UTF32Encoding(true, true);
                    if (Contains(start, new byte[] { 0xff, 0xfe, 0, 0 })) return Encoding.UTF32;
                    if (Contains(start, new byte[] { 0xfe, 0xff })) return Encoding.BigEndianUnicode;
                    if (Contains(start, new byte[] { 0xff, 0xfe })) return new UnicodeEncoding(false, true);
                    return Encoding.UTF8;
                }
            }

            /// <summary>
            /// The getter returns null when Metadata is null, and throws when either xmpmeta tag is
            /// absent. Example: an opening tag at index 50 and a closing tag at 900 give a
            /// substring of 900 + 12 − 50 = 862 characters.
            /// </summary>
            public string Xmp
            {
                get
                {
                    var d = Metadata;
                    if (d == null) return null;
                    var s = this.Encoding.GetString(d);
                    var i = s.IndexOf("<x:xmpmeta");
                    var j = s.LastIndexOf("</x:xmpmeta>");
                    if (i < 0 || j < 0) throw new Exception("xmpmeta tag is missing");
                    // Runs from "<x:xmpmeta" through the closing tag.
                    return s.Substring(i, j + "</x:xmpmeta>".Length - i);
                }
                set
                {
                    if (value == null)
                    {
                        this.Metadata = null;
                        return;
                    }

                    // The value is wrapped in xpacket processing instructions and stored as UTF-8.
                    // Setting null clears the packet, and Save then throws for this segment.
                    byte[] head = Encoding.UTF8.GetBytes("<?xpacket begin=\"?\" id=\"W5M0MpCehiHzreSzNTczkc9d\"?>\n");
                    byte[] body = Encoding.UTF8.GetBytes(value);
                    byte[] tail = Encoding.UTF8.GetBytes("\n<?xpacket end=\"w\"?>"); // r or w
                    var packet = new byte[head.Length + body.Length + tail.Length];
                    head.CopyTo(packet, 0);
                    body.CopyTo(packet, head.Length);
                    tail.CopyTo(packet, head.Length + body.Length);
                    this.Metadata = packet;
                }
            }

            /// <summary>
            /// Setting Metadata causes the segment to be rebuilt here from the Exif header of an
            /// Exif segment, or else the XMP identifier, and the packet. Length counts the 2-byte
            /// length field and the terminator after the XMP identifier.
            /// </summary>
            internal override void Save(Stream stream)
            {
                // A segment whose metadata was never set is copied byte for byte from the source.
                if (_override == false)
                {
                    base.Save(stream);
                }
                else
                {
                    if (_packet == null)
                        throw new NullReferenceException("No metadata exists to save");

                    // Write markers, except in the case of the pad data.
                    stream.WriteByte(0xff);
                    stream.WriteByte(Marker);

                    var wr = new JpegStreamReader(stream);

                    // Construct the Xmp packet.
                    var id = IsExif ? GetData(2, HeaderSize - 2) : Encoding.ASCII.GetBytes("http://ns.adobe.com/xap/1.0/\0");
                    // Example: an XMP packet of 1000 bytes with the 29-byte identifier gives 2 +
                    // 29 + 1000 = 1031. For Exif, the 6 identifier bytes are reread from the
                    // original segment.
                    var len = 2 + id.Length + _packet.Length;
                    // The length field is 16 bits, so a packet that does not fit in one segment
                    // throws.
                    if (len > 0xffff) throw new Exception("Metadata is too big to store in a single segment");
                    wr.WriteUInt16(len);
                    stream.Write(id, 0, id.Length);
                    stream.Write(_packet, 0, _packet.Length);
                }
            }
        }

        /// <summary>
        /// Flags an APP13 segment as Photoshop when "Photoshop" occurs anywhere in its first 20
        /// bytes after the length field.
        /// </summary>
        public class SegmentAPP13 : Segment
        {
            public readonly bool IsPhotoshop;

            internal SegmentAPP13(ParseJpeg parse, int marker) : base(parse, marker, true)
            {
                var reader = parse._reader;
                reader.GetStream().Position = Position + 2;
                var id = Encoding.ASCII.GetString(reader.ReadBytes(20, true));
                IsPhotoshop = id.Contains("Photoshop");
                this.Seek(0, SeekOrigin.End);
            }

        }

        /// <summary>
        /// Reads the Adobe identifier and its version, flag and color transform fields when Length
        /// reaches HeaderSize. Otherwise every field keeps its default, and the stream is moved
        /// past the segment either way.
        /// </summary>
        public class SegmentAPP14 : Segment
        {
            public readonly bool IsAdobe;
            public readonly int Version;
            public readonly int Flags0;
            public readonly int Flags1;
            public readonly int ColorTransform;
            public readonly int HeaderSize = 12;

            internal SegmentAPP14(ParseJpeg parse, int marker) : base(parse, marker, true)
            {
                var reader = parse._reader;
                reader.GetStream().Position = Position + 2;
                if (Length >= HeaderSize)
                {
                    var id = Encoding.ASCII.GetString(reader.ReadBytes(5, true));
                    IsAdobe = id.StartsWith("Adobe");
                    if (IsAdobe)
                    {
                        Version = reader.ReadUInt16();
                        Flags0 = reader.ReadUInt16();
                        Flags1 = reader.ReadUInt16();
                        ColorTransform = reader.ReadByte();
                    }
                }
                this.Seek(0, SeekOrigin.End);
            }
        }

        /// <summary>
        /// Recognises an APP2 ICC profile chunk. Index and Count give this chunk's place among the
        /// chunks of a profile split over several segments.
        /// </summary>
        public class SegmentAPP2 : Segment
        {
            public readonly bool IsIcc;
            public readonly int Index;
            public readonly int Count;
            public readonly int HeaderSize = 14;

            internal SegmentAPP2(ParseJpeg parse, int marker) : base(parse, marker, true)
            {
                var reader = parse._reader;
                reader.GetStream().Position = Position + 2;
                if (Length >= HeaderSize)
                {
                    var id = Encoding.ASCII.GetString(reader.ReadBytes(12, true));
                    IsIcc = id.StartsWith("ICC_PROFILE");
                    if (IsIcc)
                    {
                        Index = reader.ReadByte();
                        Count = reader.ReadByte();
                    }
                }
                this.Seek(0, SeekOrigin.End);
            }
        }

        /// <summary>
        /// Covers a byte range with no marker. Marker 0 makes Save copy the bytes without writing a
        /// marker. Position and Length replace the values the base constructor set from the current
        /// stream position.
        /// </summary>
        public class SegmentPadding : Segment
        {
            internal SegmentPadding(ParseJpeg parse, long pos, int length)
                : base(parse, 0, false)
            {
                this.Position = pos;
                this.Length = length;
            }
        }

        /// <summary>
        /// Reads the frame header: sample precision, then height before width, then the component
        /// count.
        /// </summary>
        public class SegmentSOF : Segment
        {
            public readonly int Precision;
            public readonly int Width;
            public readonly int Height;
            public readonly int Components;

            internal SegmentSOF(ParseJpeg parse, int marker) : base(parse, marker, true)
            {
                var reader = parse._reader;
                reader.GetStream().Position = Position + 2;
                Precision = reader.ReadByte();
                Height = reader.ReadUInt16();
                Width = reader.ReadUInt16();
                Components = reader.ReadByte();
                // Example: three components need a Length of 8 + 3 × 3 = 17. Any other value
                // throws.
                if (Length != 8 + Components * 3)
                    throw new Exception($"Invalid SOF0 segment at 0x{Position}");
                // The three bytes per component are read only to advance. After them the stream
                // sits exactly at Position + Length, so no Seek is needed here.
                for (int i = 0; i < Components; i++)
                {
                    var component = reader.ReadByte();
                    var sampling = reader.ReadByte();
                    var quantization = reader.ReadByte();
                }
            }
        }

        /// <summary>
        /// Reads only the scan header. The entropy-coded data after it becomes padding, found by
        /// the zero-skipping search that ProcessMarker enables.
        /// </summary>
        public class SegmentSOS : Segment
        {
            public readonly int Components;

            internal SegmentSOS(ParseJpeg parse, int marker) : base(parse, marker, true)
            {
                var reader = parse._reader;
                reader.GetStream().Position = Position + 2;
                Components = reader.ReadByte();
                // Example: three components need a Length of 6 + 3 × 2 = 12.
                if (Length != 6 + Components * 2)
                    throw new Exception($"Invalid SOS segment at 0x{Position}");

                this.Seek(0, SeekOrigin.End);
            }
        }
        #endregion

        #region Metadata

        /// <summary>
        /// The getter returns null when the file has no XMP segment. The setter edits the existing
        /// XMP segment, inserts a new one, or removes all XMP segments when given null.
        /// </summary>
        public string Xmp
        {
            get
            {
                var xmp = GetXmp();
                if (xmp == null) return null;
                return xmp.Xmp;
            }
            set
            {
                if (value == null)
                {
                    RemoveXmp();
                    return;
                }
                var xmp = GetXmp();
                if (xmp != null)
                    xmp.Xmp = value;
                else
                    AddXmp(value);
            }
        }

        /// <summary>
        /// Finds the APP1 segment that carries XMP. More than one throws, so callers never have to
        /// choose between packets.
        /// </summary>
        internal SegmentAPP1 GetXmp()
        {
            var packets = new List<SegmentAPP1>();
            foreach (var s in Segments)
            {
                if (s is SegmentAPP1 a1 && a1.IsXmp) packets.Add(a1);
            }

            if (packets.Count > 1)
                throw new Exception("Multiple xmp packets are not supported");
            if (packets.Count > 0)
                return packets[0];
            return null;
        }

        /// <summary>
        /// Inserts a new XMP segment directly after the last APPn segment (0xe0 to 0xef) in the
        /// list. Example: SOI, APP0, Exif APP1, DQT gives index 2, so the new segment goes in at 3.
        /// A file with no APPn segment throws.
        /// </summary>
        internal void AddXmp(string xmp)
        {
            int a0End = -1;

            for (int i = 0; i < Segments.Count; i++)
            {
                int marker = Segments[i].Marker;
                if (marker >= 0xe0 && marker <= 0xef)
                    a0End = i;
            }

            if (a0End < 0)
                throw new Exception("Invalid jpeg, no APP segment located.");

            var seg = SegmentAPP1.FromXmp(xmp);

            this.Segments.Insert(a0End + 1, seg);
        }

        /// <summary>
        /// Walks backwards, so RemoveAt never shifts an index that has not yet been checked.
        /// </summary>
        internal void RemoveXmp()
        {
            for (int i = Segments.Count - 1; i >= 0; i--)
            {
                if (Segments[i] is SegmentAPP1 a1 && a1.IsXmp) Segments.RemoveAt(i);
            }
        }

        #endregion
    }
}
