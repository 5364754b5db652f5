// make a JPEG parse object 
// this lets you look at the internals of a jpeg including the raw segments
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace WebAlvetor.ImageGlue8
{
	/// <summary>
	/// Parses the whole stream once in the constructor and keeps only segment positions and
	/// lengths, so the stream must stay open and unchanged while segment data is read or the image
	/// is saved.
	/// </summary>
	public class ParseJpeg
	{
		/// <summary>
		/// This enum is for display purposes only. It exists purely to make it easier to set breakpoints 
		/// on certain markers and to inspect the segment list in a more readable way.
		/// This is not a complete marker list.
		/// </summary>
		public enum Marker
		{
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
			SOI = 0xD8, //start
			EOI = 0xD9, //end
			SOS = 0xDA, //start of scan
			DQT = 0xDB, //quantization table definition
			APP0 = 0xE0, //application segment
			APP1 = 0xE1, //application segment
			APP2 = 0xE2, //application segment
			APP3 = 0xE3, //application segment
			APP4 = 0xE4, //application segment
			APP5 = 0xE5, //application segment
			APP6 = 0xE6, //application segment
			APP7 = 0xE7, //application segment
			APP8 = 0xE8, //application segment
			APP9 = 0xE9, //application segment
			APP10 = 0xEA, //application segment
			APP11 = 0xEB, //application segment
			APP12 = 0xEC, //application segment
			APP13 = 0xED, //application segment
			APP14 = 0xEE, //application segment
			APP15 = 0xEF, //application segment
			COM = 0xFE, //comment
			SOF = 0xFF, //start of frame
			DHT = 0xC4, //huffman table definition
			RST0 = 0xD0, //restart markers
			RST1 = 0xD1,
			RST2 = 0xD2,
			RST3 = 0xD3,
			RST4 = 0xD4,
			RST5 = 0xD5,
			RST6 = 0xD6,
			RST7 = 0xD7,
		}

		/// <summary>
		/// Represents a single segment in a jpeg. There must always be a start and an end marker
		/// and any padding data is represented by a "special" segment, but other than these the
		/// entire jpeg is composed of segments.
		/// </summary>
		[System.Diagnostics.DebuggerDisplay("{ToString()}")]
		public class Segment
		{
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			private static string[] _names; // for display only
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			private ParseJpeg _parse; // null for segments not read from a stream

			static Segment()
			{
				// Every byte value gets a display name first so ToString never indexes a null
				// entry; enum members then overwrite their own slots.
				_names = new string[256];

				for (int i = 0; i < _names.Length; i++)
					_names[i] = "Undefined 0x" + i.ToString("X2");

				foreach (var value in Enum.GetValues(typeof(Marker)))
				{
					_names[(int)value] = ((Marker)value).ToString();
				}
			}

			private Segment()
			{
			}

			/// <summary>
			/// make a segment that doesn't actually exist in the jpeg stream
			/// this is used when creating a new jpeg to inject custom tags
			/// </summary>
			internal Segment(int marker, bool hasLength)
			{
				// With no owning parse object, Save and GetData on this segment would dereference
				// a null parse, so subclasses built this way must override both.
				Marker = (byte)marker;
				HasLengthTag = hasLength;
			}

			internal Segment(ParseJpeg parse, int marker, bool hasLength)
			{
				_parse = parse;

				Marker = (byte)marker;
				var r = parse._reader;
				// Position is taken after the marker has been consumed, so it points at the length
				// bytes or, for markers without length, at whatever follows.
				Position = r.GetStream().Position;
				Length = 0;
				HasLengthTag = hasLength;

				if (HasLengthTag)
				{
					Length = r.ReadU16();

					// segments have a minimum length of 2 (this 16 bit length token itself)
					if (Length < 2)
						throw new Exception($"Unexpected jpeg segment length value. Marker: {marker} Position: {Position}.");

					// Skips the body so the stream is left just past this segment, where the scan
					// looks for the next marker. A length of 2 means an empty body and no move.
					r.GetStream().Seek(Length - 2, SeekOrigin.Current);

					// must be on or after the last position
					// must not be past the end of the file
					if (r.GetStream().Position < 0 || r.GetStream().Position >= r.GetStream().Length)
						throw new Exception($"Unexpected jpeg segment length value. Marker: {marker} Position: {Position}.");
				}
			}

			public byte Marker
			{
				get;
				private set;
			}

			/// <summary>
			/// This gives the position of the start of the segment in the file. This is just after the
			/// 2 bytes of marker token, so for segments with a length it starts at the 2 bytes of length.
			/// </summary>
			public long Position
			{
				get;
				protected set;
			}

			/// <summary>
			/// For segments with a length tag this includes the 2 bytes of the length tag itself, so it will
			/// always be at least 2. Segments without a length tag have a length of zero.
			/// </summary>
			public int Length
			{
				get;
				protected set;
			}

			public bool HasLengthTag
			{
				get;
				private set;
			}

			/// <summary>
			/// Forwards to the stream position. All offsets are relative to the start of the segment 
			/// (which is just after the marker - at the length data).
			/// </summary>
			internal void Seek(long offset, SeekOrigin seekOrigin)
			{
				var r = _parse._reader;

				// Begin and End are translated to absolute stream positions within this segment;
				// Current is passed through unchanged.
				if (seekOrigin == SeekOrigin.Begin)
					r.GetStream().Seek(Position + offset, SeekOrigin.Begin);
				else if (seekOrigin == SeekOrigin.Current)
					r.GetStream().Seek(offset, SeekOrigin.Current);
				else if (seekOrigin == SeekOrigin.End)
					r.GetStream().Seek(Position + Length + offset, SeekOrigin.Begin);
			}

			internal virtual void Save(Stream stream)
			{
				// Padding segments use marker 0 and hold raw bytes only, so no 0xFF marker token
				// is written for them.
				if (Marker != 0)
				{
					// write the marker token
					stream.WriteByte(0xff);
					stream.WriteByte(Marker);
				}

				// write the data
				_parse._reader.GetStream().Position = Position;
				_parse._reader.CopyTo(stream, Length);
			}

			/// <summary>
			/// This excludes the length tag.
			/// </summary>
			public byte[] Data
			{
				get
				{
					// For example, a segment with Length 16 yields 14 data bytes starting 2 bytes
					// in.
					int offset = HasLengthTag ? 2 : 0;
					return GetData(offset, Length - offset);
				}
			}

			public string Text
			{
				get
				{
					return Encoding.UTF8.GetString(Data);
				}
			}

			public override string ToString()
			{
				return $"{_names[Marker]} @ {Position}.{Length}";
			}

			internal virtual byte[] GetData(long offset, int length)
			{
				// Offset and length are relative to Position and must fall within Length, which
				// counts the length tag.
				if (offset < 0 || offset + length > Length)
					throw new Exception("Invalid arguments. Request was outside segment bounds.");
				if (length == 0)
					return new byte[] { };

				// Locks on the parse object because all segments share one reader. The old stream
				// position is restored afterwards so a read does not disturb a scan or save in
				// progress.
				lock (_parse)
				{
					var r = _parse._reader;
					long old = r.GetStream().Position;

					try
					{
						r.GetStream().Position = Position + offset;
						var result = new byte[length];

						if (r.GetStream().Read(result, 0, result.Length) < result.Length)
							throw new EndOfStreamException();

						return result;
					}
					finally
					{
						r.GetStream().Position = old;
					}
				}
			}
		}

		public class SegmentAPP0 : Segment
		{
			public readonly bool IsJFIF;
			public readonly byte MajorVersion;
			public readonly byte MinorVersion;
			public readonly byte DensityType;
			public readonly int DensityX;
			public readonly int DensityY;

			internal SegmentAPP0(ParseJpeg parse, int marker) :
				base(parse, marker, true)
			{
				var r = parse._reader;
				// Skips the two length bytes so the identifier is read first.
				r.GetStream().Position = Position + 2;

				// 14 is the 2 length bytes plus the 5-byte "JFIF\0" identifier plus the 7 header
				// bytes read below.
				if (Length >= 14)
				{
					IsJFIF = true;
					IsJFIF = IsJFIF && r.ReadU8() == 'J';
					IsJFIF = IsJFIF && r.ReadU8() == 'F';
					IsJFIF = IsJFIF && r.ReadU8() == 'I';
					IsJFIF = IsJFIF && r.ReadU8() == 'F';
					// Each && stops comparing after the first mismatch, so later bytes are not
					// read once the identifier differs.
					IsJFIF = IsJFIF && r.ReadU8() == '\0';

					// we assume that the APP0 tag summarizes the base image.
					// the APP0 tags for thumbnails are optional.
					if (IsJFIF)
					{
						MajorVersion = r.ReadU8();
						MinorVersion = r.ReadU8();
						DensityType = r.ReadU8();
						DensityX = r.ReadU16();
						DensityY = r.ReadU16();
						r.ReadU8();
						r.ReadU8();
					}
				}

				// Leaves the stream at the end of the segment whatever the header read, so
				// scanning continues from the next marker.
				Seek(0, SeekOrigin.End);
			}
		}

		public class SegmentAPP1 : Segment
		{
			public bool IsExif { get; internal set; }
			public bool IsXmp { get; internal set; }
			public int HeaderSize { get; internal set; }

			private bool _override = false;
			// packet is the data from the segment without the app1 header
			private byte[] _packet = null;

			/// <summary>
			/// this constructor is for making fake! app1 segments for creating metadata.
			/// </summary>
			internal SegmentAPP1() :
				base(0xe1, true)
			{
			}

			internal SegmentAPP1(ParseJpeg parse, int marker) :
				base(parse, marker, true)
			{
				_override = false;
				_packet = null;
				var r = parse._reader;
				r.GetStream().Position = Position + 2;

				// generously size the readahead block
				string name = Encoding.ASCII.GetString(r.ReadBytes(29, true));
				IsExif = name.StartsWith("Exif\0");
				IsXmp = name.StartsWith("http://ns.adobe.com/xap/1.0/\0");

				// HeaderSize is the start of the content within the segment (counting the 16 bit length tag)
				HeaderSize = IsExif ? 8 : IsXmp ? 31 : 0;

				Seek(0, SeekOrigin.End);
			}

			public static SegmentAPP1 FromXmp(string xmp)
			{
				var segment = new SegmentAPP1();
				segment.IsExif = false;
				segment.IsXmp = true;
				segment.HeaderSize = 31;
				segment.Xmp = xmp;
				return segment;
			}

			/// <summary>
			/// This gives you the segment data after the app1 header. This does not include the length bytes or
			/// the identifier. You can also set the metadata yourself; it is then written in place of the
			/// original data on save.
			/// </summary>
			public byte[] Metadata
			{
				get
				{
					if (_override)
						return _packet;

					return GetData(HeaderSize, Length - HeaderSize);
				}

				set
				{
					// From here the original stream bytes are ignored. Save writes this packet,
					// and null makes Save throw.
					_override = true;
					_packet = value;
				}
			}

			public Encoding Encoding
			{
				get
				{
					// http://www.adobe.com/devnet/xmp/pdfs/XMPSpecificationPart3.pdf
					// UCS-2 starting with a big-endian BOM means UTF-32BE
					// UCS-2 starting with a little-endian BOM means UTF-32LE
					// UCS-2 starting with UTF BOM means UTF-16BE (probably with the BOM removed)
					// UCS-2 starting with a little-endian BOM means UTF-16LE
					// otherwise the text is UTF-8
					var data = _override ? _packet : GetData(HeaderSize, Math.Min(Length - HeaderSize, 64));

					if (data == null)
						return Encoding.UTF8;

					bool Contains(byte[] data, byte[] find)
					{
						// The strict < bound skips a match that ends exactly at the last byte of
						// the data.
						for (int j = 0; j < data.Length - find.Length; j++)
						{
							bool ok = false;

							for (int i = 0; i < find.Length; i++)
							{
								ok = find[i] == data[j + i];
								if (!ok)
									break;
							}

							if (ok)
								return true;
						}

						return false;
					}

					// Four-byte UTF-32 marks are tested before the two-byte ones, because 0xFF
					// 0xFE also begins the UTF-32LE mark.
					if (Contains(data, new byte[] { 0, 0, 0xfe, 0xff }))
					{
						return new UTF32Encoding(true, true);
					}
					else if (Contains(data, new byte[] { 0xff, 0xfe, 0, 0 }))
					{
						return Encoding.UTF32; // guaranteed little-endian
					}
					else if (Contains(data, new byte[] { 0xfe, 0xff }))
					{
						return Encoding.BigEndianUnicode;
					}
					else if (Contains(data, new byte[] { 0xff, 0xfe }))
					{
						return new System.Text.UnicodeEncoding(false, true);
					}

					return Encoding.UTF8;
				}
			}

			public string Xmp
			{
				get
				{
					byte[] data = this.Metadata;

					if (data == null)
						return null;

					// Decoding uses the Encoding property, which scans for a BOM anywhere in the
					// packet.
					string text = Encoding.GetString(data);

					// normally the data has a lot of whitespace in it, like this
					// <x:xmpmeta xmlns:x="adobe:ns:meta/" x:xmptk="XMP Core 4.4.0-Exiv2">
					// <rdf:RDF xmlns:rdf="http://www.w3.org/1999/02/22-rdf-syntax-ns#">
					// <rdf:Description rdf:about=""

					int x = text.IndexOf("<x");
					int y = text.LastIndexOf("</x");

					if (x < 0 || y < 0)
						throw new Exception("Not supported XMP. Missing start or end xml token.");

					// The result runs from the opening x element through the end of its closing
					// tag.
					int z = text.IndexOf('>', y);
					return text.Substring(x, (z < 0 ? text.Length - 1 : z) - x + 1);
				}

				set
				{
					// Null marks the packet as overridden with no data, so a later Save of this
					// segment throws.
					if (value == null)
					{
						this.Metadata = null;
						return;
					}

					// XMP_Packet_Start  =  "<?xpacket begin=\"\xFE\xFF\" id=\"W5M0MpCehiHzreSzNTczkc9d\"?>\n<x:xmpmeta xmlns:x=\"adobe:ns:meta/\">"
					// XMP_Packet_End    =  "</x:xmpmeta>\n<?xpacket end=\""
					// packetHeader      =  "<?xpacket begin='...' id='...'?>"; allows for XML_BOM (0x00 or 0xFEFF), Latin 5-byte or Unicode 5-byte sentinel strings
					// "<?xpacket end=\"w\"?>"
					// "<?xpacket end=\"r\"?>"

					byte[] prefix = Encoding.UTF8.GetBytes("<?xpacket begin='\xFEFF' id='W5M0MpCehiHzreSzNTczkc9d'?>\r\n<x:xmpmeta xmlns:x='adobe:ns:meta/' x:xmptk='Adobe XMP Core 4.2.1-c041 52.342996, 2008/05/07-20:48:00        '>\r\n<rdf:RDF xmlns:rdf='http://www.w3.org/1999/02/22-rdf-syntax-ns#'>\r\n<rdf:Description rdf:about=''>");
					// The caller supplies only the content placed inside rdf:Description. The
					// getter does not return that same text, because it strips less wrapping.
					byte[] body = Encoding.UTF8.GetBytes(value);
					byte[] footer = Encoding.UTF8.GetBytes("</rdf:Description></rdf:RDF></x:xmpmeta>\r\n<?xpacket end='w'?>");

					byte[] combined = new byte[prefix.Length + body.Length + footer.Length];
					prefix.CopyTo(combined, 0);
					body.CopyTo(combined, prefix.Length);
					footer.CopyTo(combined, prefix.Length + body.Length);
					this.Metadata = combined;
				}
			}

			internal override void Save(Stream stream)
			{
				if (!_override)
				{
					base.Save(stream);
					return;
				}

				if (_packet == null)
					throw new NullReferenceException("Packet data was null.");

				// write the marker token
				stream.WriteByte(0xff);
				stream.WriteByte(Marker);

				// write the length
				var writer = new ByteStreamReader(stream);
				var data = IsExif ? GetData(2, HeaderSize - 2) : Encoding.ASCII.GetBytes("http://ns.adobe.com/xap/1.0/\0");
				// The length counts its own 2 bytes, the identifier and the packet. Its 16-bit
				// field caps the packet at 65535 - HeaderSize bytes.
				int length = 2 + data.Length + _packet.Length;

				if (length > 0xffff)
					throw new Exception("App1 segment was too long to store.");

				writer.WriteU16(length);

				// write the data
				stream.Write(data, 0, data.Length);
				stream.Write(_packet, 0, _packet.Length);
			}
		}

		public class SegmentAPP13 : Segment
		{
			public readonly bool IsPhotoshop;

			internal SegmentAPP13(ParseJpeg parse, int marker) :
				base(parse, marker, true)
			{
				var r = parse._reader;
				r.GetStream().Position = Position + 2;
				var text = Encoding.ASCII.GetString(r.ReadBytes(20, true));
				IsPhotoshop = text.Contains("Photoshop 3.0");
				Seek(0, SeekOrigin.End);
			}
		}

		public class SegmentAPP14 : Segment
		{
			public readonly bool IsAdobe;

			// Version is always 100, it just denotes application version
			public readonly int Version;
			public readonly int Flags0;
			public readonly int Flags1;
			// color transform is Adobe YCCK or RGB => CMYK.
			public readonly int ColorTransform;
			/// <summary>
			/// 12 is the 2 length bytes, "Adobe", then three 16-bit values and one byte.
			/// </summary>
			public readonly int HeaderSize = 12;

			internal SegmentAPP14(ParseJpeg parse, int marker) :
				base(parse, marker, true)
			{
				var r = parse._reader;
				r.GetStream().Position = Position + 2;

				if (Length >= HeaderSize)
				{
					var text = Encoding.ASCII.GetString(r.ReadBytes(5, true));
					IsAdobe = text.StartsWith("Adobe");
					if (IsAdobe)
					{
						Version = r.ReadU16();
						Flags0 = r.ReadU16();
						Flags1 = r.ReadU16();
						ColorTransform = r.ReadU8();
					}
				}

				Seek(0, SeekOrigin.End);
			}
		}

		public class SegmentAPP2 : Segment
		{
			public readonly bool IsIcc;

			// Index is always 0 and Count is always 1
			// as long as the whole file fits in one APP2 marker
			// this is ICC 1.42 part B
			public readonly int Index;
			public readonly int Count;
			/// <summary>
			/// 14 is the 2 length bytes, the 12-byte "ICC_PROFILE\0" identifier and the index and
			/// count bytes.
			/// </summary>
			public readonly int HeaderSize = 14;

			internal SegmentAPP2(ParseJpeg parse, int marker) :
				base(parse, marker, true)
			{
				var r = parse._reader;
				r.GetStream().Position = Position + 2;

				if (Length >= HeaderSize)
				{
					var text = Encoding.ASCII.GetString(r.ReadBytes(12, true));
					IsIcc = text.StartsWith("ICC_PROFILE\0");
					if (IsIcc)
					{
						Index = r.ReadU8();
						Count = r.ReadU8();
					}
				}
				Seek(0, SeekOrigin.End);
			}
		}

		public class SegmentPadding : Segment
		{
			internal SegmentPadding(ParseJpeg parse, long pos, int length) :
				base(parse, 0, false)
			{
				// Covers raw bytes between or after markers. Length has no tag here, so Save
				// copies exactly these bytes.
				Position = pos;
				Length = length;
			}
		}

		public class SegmentSOF : Segment
		{
			public readonly int Precision;
			public readonly int Width;
			public readonly int Height;
			public readonly int Components;

			internal SegmentSOF(ParseJpeg parse, int marker) :
				base(parse, marker, true)
			{
				var r = parse._reader;
				r.GetStream().Position = Position + 2;

				Precision = r.ReadU8();
				Height = r.ReadU16();
				Width = r.ReadU16();
				Components = r.ReadU8();

				// The stream is already past the segment. Precision, height, width and count are
				// re-read from just after the length, and the size must equal 8 + 3 bytes per
				// component, e.g. 17 for 3 components.
				if (Length != 8 + Components * 3)
					throw new Exception($"Invalid SOF segment at {Position}");

				// component details are right after
				for (int i = 0; i < Components; i++)
				{
					r.ReadU8(); // different semantics for each component
					r.ReadU8(); // sampling factors
					r.ReadU8(); // quantization table to use
				}
			}
		}

		public class SegmentSOS : Segment
		{
			public readonly int Components;

			internal SegmentSOS(ParseJpeg parse, int marker) :
				base(parse, marker, true)
			{
				var r = parse._reader;
				r.GetStream().Position = Position + 2;

				Components = r.ReadU8();

				// For example, 3 components need a length of 12: 2 length, 1 count, 2 bytes per
				// component and 3 trailing bytes.
				if (Length != 6 + Components * 2)
					throw new Exception($"Invalid SOS segment at {Position}");

				Seek(0, SeekOrigin.End);
			}
		}

		internal ByteStreamReader _reader;
		internal SegmentAPP0 _segmentAPP0;
		internal SegmentAPP1 _segmentEXIF;
		internal SegmentAPP13 _segmentAPP13;
		internal SegmentSOF _segmentSOF;
		internal Segment _segmentEOI;
		internal Segment _segmentPad;
		internal int _segmentSOSCount;

		private ParseJpeg()
		{
		}

		public ParseJpeg(Stream stream)
		{
			if (!stream.CanRead)
				throw new ArgumentException("Must be able to read the stream.");
			if (!stream.CanSeek)
				throw new ArgumentException("Must be able to seek the stream.");

			_reader = new ByteStreamReader(stream);
			_segmentAPP0 = null;
			_segmentEXIF = null;
			_segmentAPP13 = null;
			_segmentSOF = null;
			_segmentEOI = null;
			_segmentPad = null;
			_segmentSOSCount = 0;

			this.Segments = new List<Segment>();
			this.Warnings = new List<string>();
			Scan();
		}

		public List<Segment> Segments { get; private set; }

		public List<string> Warnings { get; private set; }

		public bool IsGood
		{
			get
			{
				// Requires a recognised JFIF, Exif or Photoshop header, non-zero dimensions and
				// components, and an EOI marker.
				return IsHeaderGood && IsComplete;
			}
		}

		public bool IsJfif
		{
			get
			{
				return _segmentAPP0 != null && _segmentAPP0.IsJFIF;
			}
		}

		public bool IsExif
		{
			get
			{
				return _segmentEXIF != null && _segmentEXIF.IsExif;
			}
		}

		public bool IsPhotoshop
		{
			get
			{
				return _segmentAPP13 != null && _segmentAPP13.IsPhotoshop;
			}
		}

		public bool IsExtended
		{
			get
			{
				return _segmentPad != null;
			}
		}

		public int Width
		{
			get
			{
				if (_segmentSOF == null)
					return 0;
				return _segmentSOF.Width;
			}
		}

		public int Height
		{
			get
			{
				if (_segmentSOF == null)
					return 0;
				return _segmentSOF.Height;
			}
		}

		public int Components
		{
			get
			{
				if (_segmentSOF == null)
					return 0;
				return _segmentSOF.Components;
			}
		}

		/// <summary>
		/// True when the essential bits of the header can be guaranteed.
		/// </summary>
		public bool IsHeaderGood
		{
			get
			{
				if (IsJfif || IsExif || IsPhotoshop)
					if (Width > 0 && Height > 0)
						return Components > 0;
				return false;
			}
		}

		public bool IsComplete
		{
			get
			{
				return _segmentEOI != null;
			}
		}

		public bool IsProgressive
		{
			get
			{
				// here's the marker semantics definitions
				// http://www.vocal.com/multimedia/jpeg-in-a-nutshell-part-1/
				switch (_segmentSOF != null ? _segmentSOF.Marker : 0x00)
				{
					case 0xC2:
					case 0xC6:
					case 0xCA:
					case 0xCE:
						return true; // progressive jpeg formats
				}

				return false;
			}
		}

		// true when the image is progressive, has more than one scan and lacks the end-of-image marker
		internal bool IsTruncatedProgressive
		{
			get
			{
				// Counts SOS segments seen anywhere in the file; a progressive image with more
				// than one scan and no end-of-image marker is reported here.
				return IsHeaderGood && !IsComplete && IsProgressive && _segmentSOSCount > 1;
			}
		}

		public void Save(Stream stream)
		{
			if (Segments.Count == 0)
				throw new Exception("Can't write until the jpeg file has been parsed.");

			for (int i = 0; i < Segments.Count; i++)
				Segments[i].Save(stream);
		}

		#region PARSING

		private void Scan()
		{
			var s = _reader.GetStream();

			// Shorter streams are not treated as JPEG. Scan adds a warning and leaves Segments
			// empty, so Save throws.
			if (s.Length < 16)
			{
				Warnings.Add("Stream too small to be a jpeg file.");
				return;
			}

			s.Position = 0;

			// check for SOI
			if (_reader.ReadU8() != 0xff || _reader.ReadU8() != (byte)Marker.SOI)
			{
				Warnings.Add("Invalid SOI marker.");
				return;
			}

			// Rewinds so the SOI marker is read again by the main loop and recorded as a segment.
			s.Position = 0;

			// skip past segments until we have what we want
			bool skipZeroMarker = false;

			do
			{
				long begin = s.Position;
				int marker = GetNextMarker(skipZeroMarker);
				skipZeroMarker = false;
				long end = s.Position;

				// account for pad bytes, meaning the area that isn't covered by the segment or marker tags
				int pad = (int)(end - begin) - (marker >= 0 ? 2 : 0);

				if (pad > 0)
					Segments.Add(new SegmentPadding(this, begin, pad));

				// With no further marker, parsing stops without an EOI, so IsComplete is false.
				if (marker < 0)
					return;

				// decode the marker, at this point the stream position is just after the marker token
				ProcessMarker(marker, ref skipZeroMarker);

				// the JPEG doesn't have to end right at EOI anymore
				// the parser _never_ fails, you just won't find anything useful at a given position
			} while (_segmentEOI == null);

			// grab the last padding after the end marker
			int end2 = (int)(s.Length - s.Position);
			if (end2 > 0)
			{
				_segmentPad = new SegmentPadding(this, s.Position, end2);
				Segments.Add(_segmentPad);
			}
		}

		// returns the marker byte that follows the 0xff token, otherwise returns -1
		// stream position is left just after the marker if returned value >=0
		private int GetNextMarker(bool inSkipZeroMarker)
		{
			int marker = 0;
			bool found = false;

			while (!found)
			{
				int result = _reader.ReadUntilByte(0xff);

				if (result < 0)
					return -1;

				// read past the 0xff marker taking any extra fills into consideration
				// find the end of the block of 0xff fills
				do
				{
					marker = _reader.GetStream().ReadByte();
					if (marker < 0)
						return -1;
				}
				while (marker == 0xff);
				// Inside scan data, 0xFF 0x00 is a stuffed data byte rather than a marker, so it
				// is skipped when the flag is set.
				found = marker != 0 || inSkipZeroMarker == false;
			}

			return marker;
		}

		private void ProcessMarker(int inMarker, ref bool inOutSkipZeros)
		{
			switch (inMarker)
			{
				// zero content tokens
				case (int)Marker.SOI:
					Segments.Add(new Segment(this, inMarker, false));
					break;
				case (int)Marker.EOI:
					_segmentEOI = new Segment(this, inMarker, false);
					Segments.Add(_segmentEOI);
					break;
				case (int)Marker.TEM:
					Warnings.Add("TEM marker historically unsupported, possible JPEG parsing error.");
					Segments.Add(new Segment(this, inMarker, false));
					break;

				// start of scan, the entropy coded data after it is skipped
				case (int)Marker.SOS:
					var seg = new SegmentSOS(this, inMarker);
					Segments.Add(seg);
					// Data after SOS and after each RST is entropy coded, so stuffed zeros must
					// not be taken as markers.
					inOutSkipZeros = true;
					_segmentSOSCount++;
					break;

				// variable content tokens
				// sof sets the bit depth and pixel dimensions and color modality
				case (int)Marker.SOF0:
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
				case (int)Marker.SOF15:
					if (_segmentSOF != null)
						Warnings.Add($"Marker {_segmentSOF.Marker:X2}b overrode previous SOF marker of {inMarker:X2}b. Some previous data was discarded.");

					_segmentSOF = new SegmentSOF(this, inMarker);
					Segments.Add(_segmentSOF);
					break;
				
				// RST without content
				case (int)Marker.RST0:
				case (int)Marker.RST1:
				case (int)Marker.RST2:
				case (int)Marker.RST3:
				case (int)Marker.RST4:
				case (int)Marker.RST5:
				case (int)Marker.RST6:
				case (int)Marker.RST7:
					Segments.Add(new Segment(this, inMarker, false));
					inOutSkipZeros = true;
					break;

				// ignore COM
				case (int)Marker.COM:
					// COM carries a length, so its body is skipped rather than scanned for
					// markers.
					Segments.Add(new Segment(this, inMarker, true));
					break;

				// these APP markers are of interest
				case (int)Marker.APP0:
					var app0 = new SegmentAPP0(this, inMarker);
					if (app0.IsJFIF)
					{
						if (_segmentAPP0 != null)
							Warnings.Add("The JPEG had more than one JFIF segment. Ignoring the later.");
						else
							_segmentAPP0 = app0;
					}
					Segments.Add(app0);
					break;
				case (int)Marker.APP1:
					var app1 = new SegmentAPP1(this, inMarker);
					Segments.Add(app1);

					// we choose to report the last Exif
					if (app1.IsExif)
					{
						if (_segmentEXIF != null)
							Warnings.Add("The JPEG had more than one Exif segment. Ignoring the later.");

						// Despite the warning text, the later Exif segment replaces the earlier
						// one.
						_segmentEXIF = app1;
					}

					break;
				case (int)Marker.APP2:
					Segments.Add(new SegmentAPP2(this, inMarker));
					break;
				case (int)Marker.APP3:
				case (int)Marker.APP4:
				case (int)Marker.APP5:
					Segments.Add(new Segment(this, inMarker, true));
					break;
				case (int)Marker.APP12:
					Segments.Add(new Segment(this, inMarker, true));
					break;
				case (int)Marker.APP13:
					var segApp13 = new SegmentAPP13(this, inMarker);

					if (segApp13.IsPhotoshop)
						_segmentAPP13 = segApp13;

					Segments.Add(segApp13);
					break;
				case (int)Marker.APP14:
					Segments.Add(new SegmentAPP14(this, inMarker));
					break;

				// quantization table
				case (int)Marker.DQT:
					Segments.Add(new Segment(this, inMarker, true));
					break;
				// huffman table
				case (int)Marker.DHT:
					Segments.Add(new Segment(this, inMarker, true));
					break;
				// unknown/unsupported segments
				default:
					Segments.Add(new Segment(this, inMarker, true));
					break;
			}
		}
		#endregion

		#region XMP

		/// <summary>
		/// Get or set the primary XMP packet.
		/// </summary>
		public string Xmp
		{
			get
			{
				var segment = GetXmp();

				if (segment == null)
					return null;

				return segment.Xmp;
			}

			set
			{
				if (value == null)
				{
					RemoveXmp();
					return;
				}

				var segment = GetXmp();

				if (segment != null)
				{
					// An existing XMP segment is edited in place, keeping its position in the
					// segment list.
					segment.Xmp = value;
					return;
				}

				AddXmp(value);
			}
		}

		internal SegmentAPP1 GetXmp()
		{
			var list = new List<SegmentAPP1>();

			foreach (var segment in Segments)
			{
				var app1 = segment as SegmentAPP1;

				if (app1 != null)
					if (app1.IsXmp)
						list.Add(app1);
			}

			// if more than one throw, should not be legally possible.
			if (list.Count > 1)
				throw new Exception("Multiple XMP tags in JPEG file.");

			if (list.Count <= 0)
				return null;

			return list[0];
		}

		internal void AddXmp(string xmp)
		{
			// just put it after the last APP segment

			int first = -1;

			for (int i = 0; i < Segments.Count; i++)
			{
				int marker = Segments[i].Marker;

				// The last APP segment wins, so new XMP goes after every APP0 to APP15 segment.
				// Files without APP segments cannot receive XMP.
				if (marker >= 0xe0 && marker <= 0xef)
					first = i;
			}

			if (first < 0)
				throw new Exception("Could not insert XMP.");

			var app1 = SegmentAPP1.FromXmp(xmp);
			Segments.Insert(first + 1, app1);
		}

		internal void RemoveXmp()
		{
			// have to reverse loop to have any hope
			for (int i = Segments.Count - 1; i >= 0; i--)
			{
				var app1 = Segments[i] as SegmentAPP1;

				if (app1 is object)
					if (app1.IsXmp)
						Segments.RemoveAt(i);
			}
		}
		#endregion

	}
}
