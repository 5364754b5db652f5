/*
 * Reads a seekable JPEG stream once, at construction, into an ordered list of segments, and can
 * write the file back out by replaying those segments. Scan walks the stream marker by marker.
 * ProcessMarker builds a typed segment for each marker, and bytes lying between markers, such as
 * entropy-coded scan data, fill bytes and trailing data, become padding segments. Every segment
 * keeps only its position and length and reads its bytes back from the shared reader when asked,
 * so the source stream must stay open while the object is used. The XMP property edits the segment
 * list in memory, and Save then writes the changed list. PathData is a separate holder for
 * parallel arrays of path point types and coordinates.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Drawing;
using Microsoft.Win32;

namespace WebAlvetor.ImageGlue9 {
	//WebAlvetor.ImageGlue9.ParseJpeg.cs
	public class ParseJpeg {
		/// <summary>
		/// Shared by every segment. Segment constructors advance its stream, while GetData and Save
		/// reposition it.
		/// </summary>
		internal BigEndianStream _reader;
		internal SegmentAPP0 _segmentAPP0;
		/// <summary>
		/// Holds the last APP1 segment found with an Exif signature.
		/// </summary>
		internal SegmentAPP1 _segmentEXIF;
		internal SegmentAPP13 _segmentAPP13;
		internal SegmentSOF _segmentSOF;
		/// <summary>
		/// Stays null until an EOI marker is parsed. Scan stops at the first one, and IsComplete is
		/// true only once this is set.
		/// </summary>
		internal Segment _segmentEOI;
		/// <summary>
		/// Holds any bytes that follow EOI. It is null when EOI is the last thing in the stream.
		/// </summary>
		internal Segment _segmentPad;
		/// <summary>
		/// Counts SOS markers, so a progressive file cut off after several scans can be told apart
		/// from one cut off earlier.
		/// </summary>
		internal int _segmentSOSCount;

		private ParseJpeg() {
		}

		/// <summary>
		/// Parsing happens here. A file that is not a JPEG leaves Segments empty and adds a reason
		/// to Warnings instead of throwing, but a malformed segment length still throws from the
		/// Segment constructor.
		/// </summary>
		public ParseJpeg(Stream stream) {
			if (!stream.CanRead) { throw new ArgumentException("required"); }
			if (!stream.CanSeek) { throw new ArgumentException("required"); }
			_reader = new BigEndianStream(stream);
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

		public List<Segment> Segments { get; private set; }
		public List<string> Warnings { get; private set; }
		public bool IsGood => IsHeaderGood && IsComplete;
		public bool IsJfif => _segmentAPP0 != null && _segmentAPP0.IsJFIF;
		public bool IsExif => _segmentEXIF != null && _segmentEXIF.IsExif;
		public bool IsPhotoshop => _segmentAPP13 != null && _segmentAPP13.IsPhotoshop;
		public bool IsExtended => _segmentPad != null;
		public int Width => _segmentSOF == null ? 0 : _segmentSOF.Width;
		public int Height => _segmentSOF == null ? 0 : _segmentSOF.Height;
		public int Components => _segmentSOF == null ? 0 : _segmentSOF.Components;
		/// <summary>
		/// Requires at least one recognised metadata segment (JFIF, Exif or Photoshop) as well as
		/// non-zero dimensions from a SOF segment.
		/// </summary>
		public bool IsHeaderGood => (IsJfif || IsExif || IsPhotoshop) && Width > 0 && Height > 0 && Components > 0;
		public bool IsComplete => _segmentEOI != null;

		/// <summary>
		/// The four markers listed are the progressive frame types, SOF2, SOF6, SOF10 and SOF14. A
		/// file with no SOF segment reports false.
		/// </summary>
		public bool IsProgressive {
			get {
				switch (_segmentSOF == null ? 0 : _segmentSOF.Marker) {
					case 0xC2:
					case 0xC6:
					case 0xCA:
					case 0xCE:
						return true;
				}
				return false;
			}
		}
		/// <summary>
		/// A progressive image with a sound header and more than one scan, but no end-of-image marker.
		/// </summary>
		internal bool IsTruncatedProgressive => IsHeaderGood && !IsComplete && IsProgressive && _segmentSOSCount > 1;

		/// <summary>
		/// Writes the segments in list order, so edits made through Xmp are reflected. Throws when
		/// the scan found nothing, for example for a file under 16 bytes.
		/// </summary>
		public void Save(Stream stream) {
			if (Segments.Count == 0) { throw new Exception("required"); }
			for (int a = 0; a < Segments.Count; a++) { Segments[a].Save(stream); }
		}

		/// <summary>
		/// Stops when it reaches EOI, or at the end of the stream, in which case IsComplete stays
		/// false. Anything after EOI is kept as one padding segment so Save reproduces it.
		/// </summary>
		private void Scan() {
			Stream stream = _reader.GetStream();
			if (stream.Length < 16) {
				Warnings.Add("File too small");
				return;
			}
			stream.Position = 0;
			if (_reader.ReadByteOrThrow() != 0xFF || _reader.ReadByteOrThrow() != 0xD8) {
				Warnings.Add("No SOI marker");
				return;
			}
			// Rewinds after the signature check so the loop parses the leading FF D8 itself and
			// records it as the SOI segment.
			stream.Position = 0;
			bool skipZeros = false;
			do {
				long markerStartPos = stream.Position;
				int marker = GetNextMarker(skipZeros);
				skipZeros = false;
				long markerEndPos = stream.Position;
				// The bytes consumed minus the two marker bytes. For example, 1000 scan-data bytes
				// followed by FF D9 consume 1002 bytes and give 1000 bytes of padding. At the end
				// of the stream (marker -1) nothing is subtracted, so the whole remainder becomes
				// padding.
				int paddingByteCount = (int)(markerEndPos - markerStartPos) - (marker >= 0 ? 2 : 0);
				if (paddingByteCount > 0) {
					Segments.Add(new SegmentPadding(this, markerStartPos, paddingByteCount));
				}
				if (marker < 0) {
					return;
				}
				ProcessMarker(marker, ref skipZeros);
			}
			while (_segmentEOI == null);
			int extendedDataSize = (int)(stream.Length - stream.Position);
			if (extendedDataSize > 0) {
				_segmentPad = new SegmentPadding(this, stream.Position, extendedDataSize);
				Segments.Add(_segmentPad);
			}
		}

		/// <summary>
		/// Returns the byte that follows the last of one or more 0xFF bytes, or -1 at end of
		/// stream. When inSkipZeroMarker is set, an FF 00 pair does not end the search and scanning
		/// continues past it.
		/// </summary>
		private int GetNextMarker(bool inSkipZeroMarker) {
			Stream stream = _reader.GetStream();
			int marker = 0;
			bool badend = false;
			bool markerRangeError = false;
			while (!badend) {
				long markerStartPos = stream.Position;
				int skipped = _reader.ReadUntil(0xff);
				markerRangeError = markerRangeError || stream.Position != markerStartPos + 1;
				if (skipped < 0) {
					return -1; // end of stream
				}
				// skip repeated 0xff
				do {
					// Runs of 0xFF are fill bytes, so FF FF FF D8 yields marker 0xD8. The extra
					// FFs are counted as padding by Scan.
					marker = stream.ReadByte();
					if (marker < 0) {
						return -1; // end of stream
					}
				}
				while (marker == 0xff);
				badend = (marker != 0 || !inSkipZeroMarker); // this 0xff,0x00 sequence is used to encode 0xff in compressed data.
			}
			return marker;
		}

		/// <summary>
		/// Markers with no length field (SOI, EOI, TEM, RST) are created with hasLength false.
		/// Every other marker reads its 16-bit length and is skipped past in the Segment
		/// constructor. Unknown markers fall into the default case and are assumed to carry a
		/// length.
		/// </summary>
		private void ProcessMarker(int inMarker, ref bool inOutSkipZeros) {
			switch (inMarker) {
				case (int)Marker.SOI: {
						Segments.Add(new Segment(this, inMarker, false));
					}
					break;
				case (int)Marker.EOI: {
						_segmentEOI = new Segment(this, inMarker, false);
						Segments.Add(_segmentEOI);
					}
					break;
				case (int)Marker.TEM: {
						Warnings.Add("Unknown marker");
						Segments.Add(new Segment(this, inMarker, false));
					}
					break;
				case (int)Marker.SOF0: // Start of Frame N
				case (int)Marker.SOF1:
				case (int)Marker.SOF2:
				case (int)Marker.SOF3:
				case (int)Marker.SOF5:
				case (int)Marker.SOF6:
				case (int)Marker.SOF7:
				case (int)Marker.SOF9:
				case (int)Marker.SOF10:
				case (int)Marker.SOF11:
				case (int)Marker.SOF13:
				case (int)Marker.SOF14:
				case (int)Marker.SOF15: {
						// A second SOF replaces the first, so Width, Height and IsProgressive come
						// from the last one found.
						if (_segmentSOF != null) { Warnings.Add($"Already have SOF {_segmentSOF.Marker:X2}, found SOF {inMarker:X2}"); }
						_segmentSOF = new SegmentSOF(this, inMarker);
						Segments.Add(_segmentSOF);
					}
					break;
				case (int)Marker.SOS: {
						SegmentSOS seg = new SegmentSOS(this, inMarker);
						Segments.Add(seg);
						// Entropy-coded data follows SOS and RST markers, so the next marker
						// search must step over stuffed FF 00 pairs. Scan clears the flag after
						// every search, so it lasts for only one search.
						inOutSkipZeros = true;
						_segmentSOSCount++;
					}
					break;
				case (int)Marker.RST0:
				case (int)Marker.RST1:
				case (int)Marker.RST2:
				case (int)Marker.RST3:
				case (int)Marker.RST4:
				case (int)Marker.RST5:
				case (int)Marker.RST6:
				case (int)Marker.RST7: {
						Segments.Add(new Segment(this, inMarker, false));
						inOutSkipZeros = true;
					}
					break;
				case (int)Marker.COM: {
						Segments.Add(new Segment(this, inMarker, true));
					}
					break;
				case (int)Marker.APP0: {
						SegmentAPP0 seg = new SegmentAPP0(this, inMarker);
						// Only the first JFIF APP0 is kept for IsJfif. Later ones still go into
						// Segments, with a warning.
						if (seg.IsJFIF) {
							if (_segmentAPP0 != null) { Warnings.Add("Already have JFIF"); }
							else { _segmentAPP0 = seg; }
						}
						Segments.Add(seg);
					}
					break;
				case (int)Marker.APP1: {
						SegmentAPP1 seg = new SegmentAPP1(this, inMarker);
						Segments.Add(seg);
						// Unlike APP0, a later Exif APP1 replaces the earlier one after the
						// warning.
						if (seg.IsExif) {
							if (_segmentEXIF != null) { Warnings.Add("Already have EXIF"); }
							_segmentEXIF = seg;
						}
					}
					break;
				case (int)Marker.APP2: {
						Segments.Add(new SegmentAPP2(this, inMarker));
					}
					break;
				case (int)Marker.APP3:
				case (int)Marker.APP4:
				case (int)Marker.APP5: {
						Segments.Add(new Segment(this, inMarker, true));
					}
					break;
				case (int)Marker.APP12: {
						Segments.Add(new Segment(this, inMarker, true));
					}
					break;
				case (int)Marker.APP13: {
						SegmentAPP13 seg = new SegmentAPP13(this, inMarker);
						// The last Photoshop APP13 wins, with no warning.
						if (seg.IsPhotoshop) { _segmentAPP13 = seg; }
						Segments.Add(seg);
					}
					break;
				case (int)Marker.APP14: {
						Segments.Add(new SegmentAPP14(this, inMarker));
					}
					break;
				case (int)Marker.DQT: {
						Segments.Add(new Segment(this, inMarker, true));
					}
					break;
				case (int)Marker.DHT: {
						Segments.Add(new Segment(this, inMarker, true));
					}
					break;
				default: {
						Segments.Add(new Segment(this, inMarker, true));
					}
					break;
			}
		}

		/// <summary>
		/// Setting null removes every XMP segment. Setting a string updates the single existing XMP
		/// segment in place, or inserts a new one when there is none.
		/// </summary>
		public string Xmp {
			get {
				ParseJpeg.SegmentAPP1 segmentXMP = GetXmp();
				return segmentXMP == null ? null : segmentXMP.Xmp;
			}
			set {
				if (value == null) { RemoveXmp(); return; }
				SegmentAPP1 segmentXMP = GetXmp();
				if (segmentXMP != null) { segmentXMP.Xmp = value; return; }
				AddXmp(value);
			}
		}

		/// <summary>
		/// Throws when more than one XMP APP1 is present, which also makes the Xmp getter and
		/// setter throw in that case.
		/// </summary>
		internal SegmentAPP1 GetXmp() {
			List<SegmentAPP1> segments = new List<SegmentAPP1>();
			foreach (Segment segment in Segments) {
				SegmentAPP1 segApp1 = segment as SegmentAPP1;
				if (segApp1 != null && segApp1.IsXmp) { segments.Add(segApp1); }
			}
			if (segments.Count > 1) { throw new Exception("Multiple XMP segments found"); }
			return segments.Count == 1 ? segments[0] : null;
		}

		/// <summary>
		/// The new segment goes directly after the last APPn segment (markers E0 to EF). For
		/// segments SOI, APP0, DQT, APP1, SOF, XMP is inserted at index 4. A file with no APPn
		/// segment throws.
		/// </summary>
		internal void AddXmp(string xmp) {
			int index = -1;
			for (int a = 0; a < Segments.Count; a++) {
				int marker = Segments[a].Marker;
				if (marker >= 0xE0 && marker <= 0xEF) { index = a; }
			}
			if (index < 0) { throw new Exception("No in-line point for xmp"); }
			SegmentAPP1 xmpSegment = SegmentAPP1.FromXmp(xmp);
			Segments.Insert(index + 1, xmpSegment);
		}

		/// <summary>
		/// Walks backwards so that RemoveAt does not shift entries that have not been checked yet.
		/// </summary>
		internal void RemoveXmp() {
			for (int a = Segments.Count - 1; a >= 0; a--) {
				SegmentAPP1 segmentApp1 = Segments[a] as SegmentAPP1;
				if (segmentApp1 != null && segmentApp1.IsXmp) { Segments.RemoveAt(a); }
			}
		}

		/// <summary>
		/// Values are the second byte of each two-byte marker. Segment uses the enum names for
		/// display.
		/// </summary>
		public enum Marker {
			TEM = 0x01,
			SOF0 = 0xC0,
			SOF1 = 0xC1,
			SOF2 = 0xC2,
			SOF3 = 0xC3,
			SOF5 = 0xC5,
			SOF6 = 0xC6,
			SOF7 = 0xC7,
			SOF9 = 0xC9,
			SOF10 = 0xCA,
			SOF11 = 0xCB,
			SOF13 = 0xCD,
			SOF14 = 0xCE,
			SOF15 = 0xCF,
			SOI = 0xD8,
			EOI = 0xD9,
			SOS = 0xDA,
			DQT = 0xDB,
			APP0 = 0xE0,
			APP1 = 0xE1,
			APP2 = 0xE2,
			APP3 = 0xE3,
			APP4 = 0xE4,
			APP5 = 0xE5,
			APP6 = 0xE6,
			APP7 = 0xE7,
			APP8 = 0xE8,
			APP9 = 0xE9,
			APP10 = 0xEA,
			APP11 = 0xEB,
			APP12 = 0xEC,
			APP13 = 0xED,
			APP14 = 0xEE,
			APP15 = 0xEF,
			COM = 0xFE,
			SOF = 0xFF,
			DHT = 0xC4,
			RST0 = 0xD0,
			RST1 = 0xD1,
			RST2 = 0xD2,
			RST3 = 0xD3,
			RST4 = 0xD4,
			RST5 = 0xD5,
			RST6 = 0xD6,
			RST7 = 0xD7,
		}

		/// <summary>
		/// A segment records where its data starts, just after the two marker bytes, and how many
		/// bytes it covers. For length-tagged segments that count includes the 2-byte length field
		/// itself.
		/// </summary>
		[DebuggerDisplay("{ToString()}")]
		public class Segment {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private static string[] _names;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private ParseJpeg _parse;

			/// <summary>
			/// Builds a 256-entry display name table. Known markers get their enum name, for
			/// example 0xE1 gives "APP1", and every other byte gets two hex digits, for example
			/// 0x3A gives "3A".
			/// </summary>
			static Segment() {
				_names = new string[256];
				for (int a = 0; a < _names.Length; a++) {
					_names[a] = $"{a:X2}";
				}
				foreach (Marker value in Enum.GetValues(typeof(Marker))) {
					_names[(int)value] = $"{value}";
				}
			}

			private Segment() {
			}

			/// <summary>
			/// Used for segments built in memory. There is no parser, position or length here, so
			/// such a segment needs an overriding Save that does not touch the source stream.
			/// </summary>
			internal Segment(int marker, bool hasLength) {
				Marker = (byte)marker;
				HasLengthTag = hasLength;
			}

			/// <summary>
			/// Position is the current stream position, the first byte after the marker. For a
			/// length-tagged segment the stream is left at the end of the segment, for example
			/// Position 20 with Length 16 ends at 36.
			/// </summary>
			internal Segment(ParseJpeg parse, int marker, bool hasLength) {
				_parse = parse;
				Marker = (byte)marker;
				BigEndianStream reader = _parse._reader;
				Position = reader.GetStream().Position;
				Length = 0;
				HasLengthTag = hasLength;
				if (HasLengthTag) {
					Length = reader.ReadUInt16();
					// The length counts its own two bytes, so any value below 2 cannot be valid.
					if (Length < 2) { throw new Exception($"Invalid {marker} segment at {Position}, length too small"); }
					reader.GetStream().Seek(Length - 2, SeekOrigin.Current);
					// Also rejects a segment that ends exactly at the stream end, because the
					// check uses >=.
					if (reader.GetStream().Position < 0 || reader.GetStream().Position >= reader.GetStream().Length) { throw new Exception($"Invalid {marker} segment at {Position}, length beyond end of data"); }
				}
			}

			public byte Marker { get; private set; }
			public long Position { get; protected set; }
			public int Length { get; protected set; }
			public bool HasLengthTag { get; private set; }

			/// <summary>
			/// Begin and End are measured from this segment's start and end rather than the
			/// stream's. Subclass constructors call Seek(0, End) so Scan resumes right after the
			/// segment no matter how much they read.
			/// </summary>
			internal void Seek(long offset, SeekOrigin seekOrigin) {
				BigEndianStream reader = _parse._reader;
				switch (seekOrigin) {
					case SeekOrigin.Begin: {
							reader.GetStream().Seek(Position + offset, SeekOrigin.Begin);
						}
						break;
					case SeekOrigin.Current: {
							reader.GetStream().Seek(offset, SeekOrigin.Current);
						}
						break;
					case SeekOrigin.End: {
							reader.GetStream().Seek(Position + Length + offset, SeekOrigin.Begin);
						}
						break;
				}
			}

			/// <summary>
			/// Padding has Marker 0 and gets no FF prefix. Other segments re-emit their marker and
			/// then copy Length bytes, including the length field, straight from the source stream.
			/// </summary>
			internal virtual void Save(Stream stream) {
				if (Marker != 0) {
					stream.WriteByte(0xFF);
					stream.WriteByte(Marker);
				}
				_parse._reader.GetStream().Position = Position;
				_parse._reader.CopyStreamTo(stream, Length);
			}

			/// <summary>
			/// Strips the 2-byte length field from length-tagged segments. Padding and marker-only
			/// segments return all of their bytes, or none.
			/// </summary>
			public byte[] Data {
				get {
					int headerSize = HasLengthTag ? 2 : 0;
					return GetData(headerSize, Length - headerSize);
				}
			}

			public string Text => Encoding.UTF8.GetString(Data);

			public override string ToString() {
				return $"{_names[Marker]} at {Position}, size {Length}";
			}

			/// <summary>
			/// The offset is relative to Position and must lie within the segment. The lock and the
			/// finally block make sure a read leaves the shared stream where it was, so a read made
			/// while parsing does not disturb the scan.
			/// </summary>
			internal virtual byte[] GetData(long offset, int length) {
				if (offset < 0 || offset + length > Length) { throw new Exception("Read data exceeds package length"); }
				if (length == 0) { return new byte[0]; }
				lock (_parse) {
					BigEndianStream reader = _parse._reader;
					long originalPosition = reader.GetStream().Position;
					try {
						reader.GetStream().Position = Position + offset;
						byte[] result = new byte[length];
						if (reader.GetStream().Read(result, 0, result.Length) < result.Length) { throw new EndOfStreamException(); }
						return result;
					}
					finally {
						reader.GetStream().Position = originalPosition;
					}
				}
			}
		}

		public class SegmentAPP0 : Segment {
			public readonly bool IsJFIF;
			public readonly byte MajorVersion;
			public readonly byte MinorVersion;
			public readonly byte DensityType;
			public readonly int DensityX;
			public readonly int DensityY;

			/// <summary>
			/// The signature bytes are compared one at a time and reading stops at the first
			/// mismatch. Version, density and the two thumbnail size bytes are read only on a
			/// match.
			/// </summary>
			internal SegmentAPP0(ParseJpeg parse, int marker) : base(parse, marker, true) {
				BigEndianStream reader = parse._reader;
				reader.GetStream().Position = Position + 2;
				if (Length >= 14) {
					IsJFIF = true;
					IsJFIF = IsJFIF && reader.ReadByteOrThrow() == 0x4A;
					IsJFIF = IsJFIF && reader.ReadByteOrThrow() == 0x46;
					IsJFIF = IsJFIF && reader.ReadByteOrThrow() == 0x49;
					IsJFIF = IsJFIF && reader.ReadByteOrThrow() == 0x46;
					IsJFIF = IsJFIF && reader.ReadByteOrThrow() == 0x00;
					if (IsJFIF) {
						MajorVersion = reader.ReadByteOrThrow();
						MinorVersion = reader.ReadByteOrThrow();
						DensityType = reader.ReadByteOrThrow();
						DensityX = reader.ReadUInt16();
						DensityY = reader.ReadUInt16();
						reader.ReadByteOrThrow(); // thumbnail
						reader.ReadByteOrThrow(); // thumbnail
					}
				}
				Seek(0, SeekOrigin.End);
			}
		}

		//  https://web.archive.org/web/20180516021953/https://www.adobe.com/content/dam/acom/en/devnet/xmp/pdfs/XMPSpecificationPart3.pdf
		public class SegmentAPP1 : Segment {
			/// <summary>
			/// Once set, Metadata and Save use _packet instead of the bytes in the source stream.
			/// </summary>
			private bool _override;
			private byte[] _packet;

			internal SegmentAPP1() : base(0xE1, true) {}

			/// <summary>
			/// HeaderSize counts the length field plus the signature: 2 + 6 = 8 for Exif and 2 + 29
			/// = 31 for XMP. Metadata starts right after it.
			/// </summary>
			internal SegmentAPP1(ParseJpeg parse, int marker) : base(parse, marker, true) {
				_override = false;
				_packet = null;
				BigEndianStream reader = parse._reader;
				reader.GetStream().Position = Position + 2;
				long dataPosition = reader.GetStream().Position;
				//                                                         Exif\0\0  http://ns.adobe.com/xap/1.0/\0
				string pattern = Encoding.ASCII.GetString(reader.ReadBytes(29, true));
				IsExif = pattern.StartsWith("Exif\0\0");
				IsXmp = pattern.StartsWith("http://ns.adobe.com/xap/1.0/\0");
				HeaderSize = IsExif ? 8 : IsXmp ? 31 : 0;
				Seek(0, SeekOrigin.End);
			}
			
			public bool IsExif { get; internal set; }
			public bool IsXmp { get; internal set; }
			public int HeaderSize { get; internal set; }

			public static SegmentAPP1 FromXmp(string xmp) {
				SegmentAPP1 segmentAPP1 = new SegmentAPP1();
				segmentAPP1.IsExif = false;
				segmentAPP1.IsXmp = true;
				segmentAPP1.HeaderSize = segmentAPP1.IsExif ? 8 : segmentAPP1.IsXmp ? 31 : 0;
				segmentAPP1.Xmp = xmp;
				return segmentAPP1;
			}

			/// <summary>
			/// Setting this switches the segment to in-memory content for Save, Encoding and Xmp.
			/// </summary>
			public byte[] Metadata {
				get { return _override ? _packet : GetData(HeaderSize, Length - HeaderSize); }
				set { _override = true; _packet = value; }
			}

			public Encoding Encoding {
				get {
					// Plain byte search used to find byte-order marks in the first bytes of the
					// packet.
					bool Contains(byte[] data, byte[] find) {
						for (int a = 0; a < data.Length - find.Length; a++) {
							bool found = false;
							for (int b = 0; b < find.Length; b++) {
								found = find[b] == data[a + b];
								if (!found) { break; }
							}
							if (found) { return true; }
						}
						return false;
					}
					// Looks at no more than the first 64 payload bytes, or at the whole replaced
					// packet.
					byte[] first = _override ? _packet : GetData(HeaderSize, Math.Min(Length - HeaderSize, 64));
					// The 4-byte UTF-32 marks are tested before the 2-byte UTF-16 ones, because FF
					// FE 00 00 also contains FF FE and would otherwise be read as UTF-16. With no
					// mark found, the result is UTF-8.
					if (Contains(first, new byte[] { 0x00, 0x00, 0xFE, 0xFF })) { return new UTF32Encoding(bigEndian: true, byteOrderMark: true); }
					if (Contains(first, new byte[] { 0xFF, 0xFE, 0x00, 0x00 })) { return Encoding.UTF32; }
					if (Contains(first, new byte[] { 0xFE, 0xFF })) { return Encoding.BigEndianUnicode; }
					if (Contains(first, new byte[] { 0xFF, 0xFE })) { return new UnicodeEncoding(false, true); }
					return Encoding.UTF8;
				}
			}

			public string Xmp {
				get {
					byte[] metadata = Metadata;
					if (metadata == null) { return null; }
					string xml = Encoding.GetString(metadata);
					int xmlStart = xml.IndexOf("<?xpacket begin=");
					int xmlEnd = xml.LastIndexOf("<?xpacket end=");
					if (xmlStart < 0 || xmlEnd < 0) { throw new Exception("Failed to get Xmp from segment"); }
					// The result starts at the begin processing instruction. It ends just before
					// "<?xpacket end=", so the end instruction is not included.
					string result = xml.Substring(xmlStart, xmlEnd - xmlStart);
					return result;
				}
				set {
					if (value == null) { Metadata = null; return; }
					// The written packet is prefix + value + suffix. Reading it back returns
					// everything from the begin instruction up to the end instruction, so the
					// prefix and the "<a/>" element come back too.
					byte[] prefix = Encoding.UTF8.GetBytes("<?xpacket begin=\"\"?>");
					byte[] data = Encoding.UTF8.GetBytes(value);
					byte[] suffix = Encoding.UTF8.GetBytes("<a/><?xpacket end=\"w\"?>");
					byte[] result = new byte[prefix.Length + data.Length + suffix.Length];
					prefix.CopyTo(result, 0);
					data.CopyTo(result, prefix.Length);
					suffix.CopyTo(result, prefix.Length + data.Length);
					Metadata = result;
				}
			}

			/// <summary>
			/// An unmodified segment is copied byte for byte. A replaced one is rebuilt as marker,
			/// new length, header and packet.
			/// </summary>
			internal override void Save(Stream stream) {
				if (!_override) { base.Save(stream); return; }
				if (_packet == null) { throw new NullReferenceException("Failed to save APP1 segment"); }
				stream.WriteByte(0xFF);
				stream.WriteByte(Marker);
				BigEndianStream writer = new BigEndianStream(stream);
				// A replaced packet keeps the Exif header of an Exif segment; any other segment is
				// written with the XMP namespace header.
				byte[] header = IsExif ? GetData(2, HeaderSize - 2) : Encoding.ASCII.GetBytes("http://ns.adobe.com/xap/1.0/\0");
				// The total is the 2-byte length field, the header and the packet. It must fit the
				// 16-bit length field.
				int length = 2 + header.Length + _packet.Length;
				// For example, the 29-byte XMP header plus a 1000-byte packet gives 2 + 29 + 1000
				// = 1031 as the length.
				if (length > 65535) { throw new Exception("Failed to write jpeg"); }
				writer.WriteUInt16(length);
				stream.Write(header, 0, header.Length);
				stream.Write(_packet, 0, _packet.Length);
			}
		}

		public class SegmentAPP13 : Segment {
			public readonly bool IsPhotoshop;

			/// <summary>
			/// The signature is searched anywhere in the first 20 payload bytes, not only at the
			/// start.
			/// </summary>
			internal SegmentAPP13(ParseJpeg parse, int marker) : base(parse, marker, true) {
				BigEndianStream reader = parse._reader;
				reader.GetStream().Position = Position + 2;
				string pattern = Encoding.ASCII.GetString(reader.ReadBytes(20, true));
				//                                                         Photoshop 3.0\0
				IsPhotoshop = pattern.Contains("Photoshop 3.0\0");
				Seek(0, SeekOrigin.End);
			}
		}

		// http://www.ijg.org/files/Markers.html#APP14
		public class SegmentAPP14 : Segment {
			public readonly bool IsAdobe;
			public readonly int Version;
			public readonly int Flags0;
			public readonly int Flags1;
			public readonly int ColorTransform;
			public readonly int HeaderSize = 12;

			/// <summary>
			/// Version, the two flag words and ColorTransform stay 0 unless the segment is long
			/// enough and starts with the expected signature.
			/// </summary>
			internal SegmentAPP14(ParseJpeg parse, int marker) : base(parse, marker, true) {
				BigEndianStream reader = parse._reader;
				reader.GetStream().Position = Position + 2;
				if (Length >= HeaderSize) {
					//                                                         Adobe
					string pattern = Encoding.ASCII.GetString(reader.ReadBytes(5, true));
					IsAdobe = pattern.StartsWith("Adobe");
					if (IsAdobe) {
						Version = reader.ReadUInt16();
						Flags0 = reader.ReadUInt16();
						Flags1 = reader.ReadUInt16();
						ColorTransform = reader.ReadByteOrThrow();
					}
				}
				Seek(0, SeekOrigin.End);
			}
		}

		// http://www.npes.org/pdf/ICC_V4.0-final-20180605.zip
		public class SegmentAPP2 : Segment {
			public readonly bool IsIcc;
			public readonly int Index;
			public readonly int Count;
			public readonly int HeaderSize = 14;

			/// <summary>
			/// Index and Count come from the two bytes right after the signature and are read only
			/// when the signature matches.
			/// </summary>
			internal SegmentAPP2(ParseJpeg parse, int marker) : base(parse, marker, true) {
				BigEndianStream reader = parse._reader;
				reader.GetStream().Position = Position + 2;
				if (Length >= HeaderSize) {
					//                                                         ICC_PROFILE\0
					string pattern = Encoding.ASCII.GetString(reader.ReadBytes(12, true));
					IsIcc = pattern.StartsWith("ICC_PROFILE\0");
					if (IsIcc) {
						Index = reader.ReadByteOrThrow();
						Count = reader.ReadByteOrThrow();
					}
				}
				Seek(0, SeekOrigin.End);
			}
		}

		public class SegmentPadding : Segment {
			/// <summary>
			/// The base constructor reads nothing because hasLength is false. Position and Length
			/// are then replaced with the span Scan measured.
			/// </summary>
			internal SegmentPadding(ParseJpeg parse, long pos, int length) : base(parse, 0, false) {
				Position = pos;
				Length = length;
			}
		}

		public class SegmentSOF : Segment {
			public readonly int Precision;
			public readonly int Width;
			public readonly int Height;
			public readonly int Components;

			/// <summary>
			/// Reads exactly 8 + 3 × Components bytes, so after the length check the stream already
			/// sits at the segment's end and no Seek is needed. Height comes before Width in the
			/// data.
			/// </summary>
			internal SegmentSOF(ParseJpeg parse, int marker) : base(parse, marker, true) {
				BigEndianStream reader = parse._reader;
				reader.GetStream().Position = Position + 2;
				Precision = reader.ReadByteOrThrow();
				Height = reader.ReadUInt16();
				Width = reader.ReadUInt16();
				Components = reader.ReadByteOrThrow();
				// For example, 3 components require a Length of 8 + 9 = 17.
				if (Length != 8 + (Components * 3)) { throw new Exception($"Invalid SOF segment at {Position}"); }
				for (int a = 0; a < Components; a++) {
					reader.ReadByteOrThrow(); // component identifier
					reader.ReadByteOrThrow(); // sampling factor
					reader.ReadByteOrThrow(); // quantization table number
				}
			}
		}

		public class SegmentSOS : Segment {
			public readonly int Components;

			internal SegmentSOS(ParseJpeg parse, int marker) : base(parse, marker, true) {
				BigEndianStream reader = parse._reader;
				reader.GetStream().Position = Position + 2;
				Components = reader.ReadByteOrThrow();
				// For example, 3 components require a Length of 6 + 6 = 12. The compressed data
				// after it is picked up as padding by the next marker search.
				if (Length != 6 + (Components * 2)) { throw new Exception($"Invalid SOS segment at {Position}"); }
				Seek(0, SeekOrigin.End);
			}
		}
	}

	//WebAlvetor.ImageGlue9.PathData.cs
	[DebuggerDisplay("{DebugDisplay}")]
	public sealed class PathData {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] _typeList;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PointF[] _ptList;

		public PathData() {
		}

		/// <summary>
		/// Prints one entry per index up to the shorter array. Each entry is a letter for the base
		/// type (s, l or b), then one coordinate pair for a line or three for a Bezier, then B, C
		/// or D for each flag bit set.
		/// </summary>
		internal string DebugDisplay {
			get {
				StringBuilder sb = new StringBuilder();
				for (int a = 0; a < Math.Min(_typeList.Length, _ptList.Length); a++) {
					if (a != 0) { sb.Append(", "); }
					int piece = 0;
					PathPointType tp = (PathPointType)_typeList[a];
					switch (tp & PathPointType.PathTypeMask) {
						case PathPointType.Start: {
								sb.Append('s');
							}
							break;
						case PathPointType.Line: {
								sb.Append('l');
								piece = 1;
							}
							break;
						case PathPointType.Bezier: {
								sb.Append('b');
								piece = 3;
							}
							break;
					}
					for (int b = 0; b < piece; b++) {
						sb.Append($"({_ptList[b].X:0.##},{_ptList[b].Y:0.##})");
					}
					if ((tp & PathPointType.DashMode) != 0) { sb.Append("B"); }
					if ((tp & PathPointType.PathMarker) != 0) { sb.Append("C"); }
					if ((tp & PathPointType.CloseSubPath) != 0) { sb.Append("D"); }
				}
				return sb.ToString();
			}
		}

		/// <summary>
		/// The arrays are stored and returned as the same references, with no copying and no check
		/// that their lengths match.
		/// </summary>
		public byte[] Types {
			get { return _typeList; }
			set { _typeList = value; }
		}

		public PointF[] Points {
			get { return _ptList; }
			set { _ptList = value; }
		}
	}
}
