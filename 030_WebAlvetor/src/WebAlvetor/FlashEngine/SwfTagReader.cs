/*
 * Parses SWF movie data from a BitStream: the file header, the movie header, and then one tag at a
 * time into SwfTag objects. ReadTag reads each tag's code and length and dispatches through a
 * lazily built table of static per-type handlers. Afterwards it skips any bytes the handler left
 * unread, so the stream always stops at the tag boundary. Handlers share one scratch byte buffer,
 * the version byte that selects the string encoding and some field widths, and caller-supplied
 * delegates that map character IDs to earlier definitions and read sprite control lists. Version,
 * OldEncoding, Movie and the delegates must be assigned before the tags that use them are read.
 * Errors come back as message strings, and null means success.
 */
using System;
using System.Text;
using System.Drawing;
using System.Threading;
using System.Collections.Generic;
using SysMath = System.Math;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// Holds the reading state shared by all tag handlers: the stream, the scratch buffers, the
	/// version and the resolution callbacks. Dispose closes the underlying stream and releases both
	/// style readers.
	/// </summary>
	internal sealed class SwfTagReader : IDisposable {
		public const string NoTag = "The stream does not contain SWF tag.";
		public const string InvalidTag = "The stream contains an invalid SWF tag.";

		/// <summary>
		/// Signature of every per-type handler. It reads the tag body from the reader's stream,
		/// sets outTag and returns null on success, or returns an error message. tagLength is the
		/// body size from the tag header; a handler may read less, because ReadTag skips whatever
		/// remains.
		/// </summary>
		private delegate string ReadTagMethod(SwfTagReader reader, ref SwfTag outTag, uint tagLength);
		/// <summary>
		/// Resolves a character ID to a definition read earlier. Handlers cast the result with as,
		/// so an unknown ID or a definition of the wrong kind becomes null rather than an
		/// exception.
		/// </summary>
		public delegate SwfDefinitionTag MapDefinitionMethod(ushort characterId);
		/// <summary>
		/// Reads a sprite's nested control tags. DefineSprite passes its declared frame count and
		/// the number of body bytes left after its 4-byte header.
		/// </summary>
		public delegate string ReadControlTagListMethod(ref SwfFrameControlList outV, ref int frameCount, uint bodyLength);
		public delegate void RequestResolveFrameLabelMethod(string label, SwfGoToLabelAction action);

		/// <summary>
		/// Dispatch table indexed by tag type code. ReadTagMethods fills it on first use, and all
		/// readers share it.
		/// </summary>
		private static ReadTagMethod[] _readTagMethodList;
		private BitStream _stream;
		/// <summary>
		/// Scratch buffer for fixed-size reads. It starts at 80 bytes and is replaced by a larger
		/// array whenever a read needs more. BitStream.Skip may also replace it, so code holding a
		/// local copy must reload it from this field after such calls.
		/// </summary>
		private byte[] _buffer;
		/// <summary>
		/// Decode target for strings. It is kept between calls and grown when a chunk decodes to
		/// more characters than it holds.
		/// </summary>
		private char[] _charBuffer;
		/// <summary>
		/// SWF version. Below 6, strings are decoded with _oldEncoding and clip-action event flags
		/// are 16 bits wide instead of 32.
		/// </summary>
		private byte _version;
		private Encoding _oldEncoding;
		private SwfMovie _movie;
		private MapDefinitionMethod _mapDefinition;
		private ReadControlTagListMethod _readControlTagList;
		private RequestResolveFrameLabelMethod _requestResolveFrameLabel;
		/// <summary>
		/// Shape and morph-shape readers that call back into this reader through their TagReader
		/// property. Their per-shape state is cleared in finally blocks after each tag, so a failed
		/// tag leaves nothing behind for the next one.
		/// </summary>
		private SwfStyleReader _styleReader;
		private SwfMorphStyleReader _morphStyleReader;

		/// <summary>
		/// Only the stream, buffers and style readers are set up here. Version, OldEncoding, Movie
		/// and the delegates stay unset until the caller assigns them.
		/// </summary>
		public SwfTagReader(BitStream stream) {
			_stream = stream;
			_buffer = new byte[80];
			_styleReader = new SwfStyleReader();
			_styleReader.TagReader = this;
			_morphStyleReader = new SwfMorphStyleReader();
			_morphStyleReader.TagReader = this;
		}

		/// <summary>
		/// Reads a clip-action list into outV: event flag words and action records, terminated by a
		/// zero flag word.
		/// </summary>
		private string ReadClipActions(ref SwfClipEventActions outV) {
			int j, i;
			uint v;
			// The first two buffer bytes are skipped. The all-events flags come next, followed by
			// the first record's event flags. Each is 16 bits before version 6 and 32 bits from
			// version 6 on, so the first read is 6 or 10 bytes.
			if (_version < 6) {
				if (_stream.Read(_buffer, 0, 6) != 6) return Strings.ErrorSwfTooShort;
				outV.EventFlags.RawUInt16 = BitStream.ToUInt16(_buffer, 2);
				v = BitStream.ToUInt16(_buffer, 4);
			} else {
				if (_stream.Read(_buffer, 0, 10) != 10) return Strings.ErrorSwfTooShort;
				outV.EventFlags.RawUInt32 = BitStream.ToUInt32(_buffer, 2);
				v = BitStream.ToUInt32(_buffer, 6);
			}

			// One list per low event-flag bit. A record is added to the list of every bit it sets,
			// so one SwfEventAction instance can appear in several lists. Bits above 18 are not
			// indexed.
			List<SwfEventAction>[] array = new List<SwfEventAction>[19];
			// A zero first flag word means there are no records, and EventActions stays an array
			// of nulls.
			if (v != 0) {
				SwfActionReader reader = new SwfActionReader(this);
				do {
					uint byteCount = 0;
					// Each record declares its own size in bytes, counted after this size field.
					if (!this.ReadUInt32(ref byteCount)) return Strings.ErrorSwfTooShort;
					SwfEventAction action = new SwfEventAction();
					// When bit 0x20000 is set, a one-byte key code comes before the actions and
					// counts toward the declared size, so the action reader's byte count starts at
					// 1. Before version 6 the flags hold only 16 bits, so this branch is never
					// taken there.
					if ((v & 0x20000) != 0) {
						if (_stream.Read(_buffer, 0, 1) != 1) return Strings.ErrorSwfTooShort;
						action.KeyCode = (SwfKeyCode)_buffer[0];
						reader.ByteCount = 1;
					} else {
						reader.ByteCount = 0;
					}

					string error = reader.ReadActionArray(ref action.Actions);
					if (error != null) return error;

					// If the actions used fewer bytes than declared, the rest is skipped so the
					// next flag word is read at the right place. Using more than declared makes
					// the file invalid. For example, a declared size of 20 with 17 bytes consumed
					// skips 3.
					if (reader.ByteCount != byteCount) {
						if (reader.ByteCount > byteCount) return Strings.ErrorInvalidSwf;
						if (!_stream.Skip(ref _buffer, byteCount - reader.ByteCount)) return Strings.ErrorSwfTooShort;
					}

					action.Actions.TrimExcess();
					// Example: flags 0x5 add this record to lists 0 and 2.
					for (i = 0; i < 19; i++) {
						if ((v & (1 << i)) != 0) {
							if (array[i] == null) array[i] = new List<SwfEventAction>(1);
							array[i].Add(action);
						}
					}

					// Reads the next record's flags, 2 or 4 bytes depending on the version. A zero
					// value is the terminator and ends the loop.
					if (_version < 6) {
						if (_stream.Read(_buffer, 0, 2) != 2) return Strings.ErrorSwfTooShort;
						v = BitStream.ToUInt16(_buffer, 0);
					} else if (!this.ReadUInt32(ref v)) {
						return Strings.ErrorSwfTooShort;
					}
				} while (v != 0);

				// Only the lists that were created are trimmed; event slots no record used stay
				// null.
				for (j = 0; j < 19; j++) {
					if (array[j] != null) array[j].TrimExcess();
				}
			}

			outV.EventActions = array;
			return null;
		}

		/// <summary>
		/// The whole body is one action array. tagLength is not consulted, because ReadTag skips
		/// anything left over.
		/// </summary>
		private static string ReadDoActionTag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			SwfActionReader actionReader = new SwfActionReader(reader);
			SwfDoActionTag tag = new SwfDoActionTag();
			string error = actionReader.ReadActionArray(ref tag.Actions);
			if (error != null) return error;
			tag.Actions.TrimExcess();
			outTag = tag;
			return null;
		}

		/// <summary>
		/// The target ID is resolved to a sprite. An unknown ID, or one that is not a sprite,
		/// leaves Character null, and the actions are still read.
		/// </summary>
		private static string ReadDoInitActionTag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			ushort characterId = 0;
			if (!reader.ReadUInt16(ref characterId)) return Strings.ErrorSwfTooShort;

			SwfDoInitActionTag tag = new SwfDoInitActionTag();
			tag.Character = reader._mapDefinition(characterId) as SwfDefineSpriteTag;

			SwfActionReader actionReader = new SwfActionReader(reader);
			string error = actionReader.ReadActionArray(ref tag.Actions);
			if (error != null) return error;
			tag.Actions.TrimExcess();
			outTag = tag;
			return null;
		}

		/// <summary>
		/// Reads a first-format button: state records, then one action array for the whole button.
		/// </summary>
		private static string ReadDefineButtonTag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			BitStream stream = reader._stream;
			byte[] buffer = reader._buffer;
			// Reads the button ID and the first record's flag byte. A zero flag byte means there
			// are no records, and Records becomes an empty list.
			if (stream.Read(buffer, 0, 3) != 3) return Strings.ErrorSwfTooShort;

			SwfDefineButtonTag tag = new SwfDefineButtonTag();
			tag.CharacterId = BitStream.ToUInt16(buffer, 0);

			List<SwfButtonRecord> list = new List<SwfButtonRecord>();

			if (buffer[2] != 0) {
				byte flags = buffer[2];
				// Each record is its flag byte, a character ID, a depth and a matrix. It is
				// followed by the next record's flag byte, and zero ends the list.
				do {
					SwfButtonRecord record = new SwfButtonRecord();
					record.RecordFlags.RawByte = flags;

					if (stream.Read(buffer, 0, 4) != 4) return Strings.ErrorSwfTooShort;
					record.Character = reader._mapDefinition(BitStream.ToUInt16(buffer, 0)) as SwfVisualTag;
					record.Depth = BitStream.ToUInt16(buffer, 2);
					if (!reader.ReadSwfMatrix(ref record.Matrix)) return Strings.ErrorSwfTooShort;

					list.Add(record);

					if (!stream.ReadByte(buffer, ref flags)) return Strings.ErrorSwfTooShort;
				} while (flags != 0);
				list.TrimExcess();
			}
			tag.Records = list;

			// The action array follows directly after the terminating zero flag byte.
			SwfActionReader actionReader = new SwfActionReader(reader);
			string error = actionReader.ReadActionArray(ref tag.Actions);
			if (error != null) return error;
			tag.Actions.TrimExcess();

			// The button keeps a reference to the movie being built.
			tag.Movie = reader._movie;

			outTag = tag;
			return null;
		}

		/// <summary>
		/// Reads a color transform for an existing button. It is attached only if the referenced
		/// button exists and has no transform yet, so the first such tag for a button wins. The tag
		/// is returned either way.
		/// </summary>
		private static string ReadDefineButtonColorTransform(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			byte[] buffer = reader._buffer;
			if (reader._stream.Read(buffer, 0, 2) != 2) return Strings.ErrorSwfTooShort;

			SwfDefineButtonTag defineButtonTag = reader._mapDefinition(BitStream.ToUInt16(buffer, 0)) as SwfDefineButtonTag;

			SwfDefineButtonTag.ButtonColorTransformTag tag = new SwfDefineButtonTag.ButtonColorTransformTag();
			if (!reader.ReadSwfRgbTransform(ref tag.ColorTransform)) return Strings.ErrorSwfTooShort;

			if (defineButtonTag != null && defineButtonTag.ColorTransform == null) defineButtonTag.ColorTransform = tag;

			outTag = tag;
			return null;
		}

		/// <summary>
		/// Reads a second-format button: state records sorted by depth, then optional
		/// condition-action records located through an offset.
		/// </summary>
		private static string ReadDefineButton2Tag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			BitStream stream = reader._stream;
			byte[] buffer = reader._buffer;
			// Reads six bytes: the button ID, the button flags, the 16-bit action offset, and the
			// first record's flag byte.
			if (stream.Read(buffer, 0, 6) != 6) return Strings.ErrorSwfTooShort;

			SwfDefineButton2Tag tag = new SwfDefineButton2Tag();
			tag.CharacterId = BitStream.ToUInt16(buffer, 0);
			tag.ButtonFlags.RawByte = buffer[2];
			ushort offset = BitStream.ToUInt16(buffer, 3);
			// The action offset counts from its own first byte, so 1 would point inside the field
			// itself. Zero means no actions follow.
			if (offset == 1) return Strings.ErrorInvalidSwf;

			List<SwfButton2Record> list = new List<SwfButton2Record>();

			// byteCount tracks the bytes consumed after the offset field. It starts at 1 for the
			// flag byte already read, so it can be compared with offset - 2 once the records end.
			int byteCount = 1;
			if (buffer[5] != 0) {
				byte flags = buffer[5];
				do {
					SwfButton2Record record = new SwfButton2Record();
					record.RecordFlags.RawByte = flags;

					if (stream.Read(buffer, 0, 4) != 4) return Strings.ErrorSwfTooShort;
					byteCount += 4;
					record.Character = reader._mapDefinition(BitStream.ToUInt16(buffer, 0)) as SwfVisualTag;
					record.Depth = BitStream.ToUInt16(buffer, 2);
					// These overloads add the bytes they consume to byteCount, which keeps the
					// action-offset check exact.
					if (!reader.ReadSwfMatrix(ref record.Matrix, ref byteCount)) return Strings.ErrorSwfTooShort;
					if (!reader.ReadSwfRgbaTransform(ref record.ColorTransform, ref byteCount)) return Strings.ErrorSwfTooShort;
					if (record.RecordFlags.HasFilters) {
						string error = reader.ReadFilters(ref record.Filters, ref byteCount);
						if (error != null) return error;
					}
					if (record.RecordFlags.HasBlendMode) {
						if (stream.Read(buffer, 0, 1) != 1) return Strings.ErrorSwfTooShort;
						byteCount += 1;
						record.BlendMode = (SwfBlendMode)buffer[0];
					}
					list.Add(record);

					// The next flag byte is counted too, including the final zero.
					if (!stream.ReadByte(buffer, ref flags)) return Strings.ErrorSwfTooShort;
					byteCount += 1;
				} while (flags != 0);
				list.TrimExcess();

				// For a list of button records to process properly, they need some order so they stack.
				list.Sort(delegate(SwfButton2Record v0, SwfButton2Record v1) {
					return v0.Depth.CompareTo(v1.Depth);
				});
			}
			tag.Records = list;

			// An offset of 2 or more means actions exist. Example: offset 40 puts the actions 38
			// bytes after the offset field. If the records consumed 35, three bytes are skipped;
			// consuming more than 38 makes the file invalid.
			if (offset >= 2) {
				offset -= 2;
				if (byteCount != offset) { // offset needed
					if (byteCount > offset) return Strings.ErrorInvalidSwf;
					buffer = null; // Skip will copy the buffer if it has to and we want to preserve the data.
					if (!stream.Skip(ref reader._buffer, (uint)(offset - byteCount))) return Strings.ErrorSwfTooShort;
					// The local copy is reloaded because Skip may have replaced the scratch
					// buffer.
					buffer = reader._buffer;
				}

				// If offset is here then there are actions.

				if (!stream.ReadUInt16(buffer, ref offset)) return Strings.ErrorSwfTooShort;

				SwfEventAction action;
				int i, j;
				SwfButtonEventFlags eventTypeFlags = new SwfButtonEventFlags();
				// Ten event lists, one per bit of the non-key-press flags. Slot 9 also collects
				// every record that carries a key code.
				List<SwfEventAction>[] array = new List<SwfEventAction>[10];
				SwfActionReader actionReader = new SwfActionReader(reader);
				do {
					if (stream.Read(buffer, 0, 2) != 2) return Strings.ErrorSwfTooShort;
					eventTypeFlags.RawUInt16 = BitStream.ToUInt16(buffer, 0);

					action = new SwfEventAction();
					action.KeyCode = eventTypeFlags.KeyCode;
					// Each condition record starts with its 2-byte size and 2-byte flags, and both
					// count toward that size. The action reader therefore starts its count at 4.
					actionReader.ByteCount = 4;
					string error = actionReader.ReadActionArray(ref action.Actions);
					if (error != null) return error;
					action.Actions.TrimExcess();

					ushort nonKeyPressFlags = eventTypeFlags.NonKeyPressEventTypeFlags;
					for (i = 0; i < 10; i++) {
						if ((nonKeyPressFlags & (1 << i)) != 0) {
							if (array[i] == null) array[i] = new List<SwfEventAction>(1);
							array[i].Add(action);
						}
					}

					if (action.KeyCode != SwfKeyCode.None) {
						j = 9;
						if (array[j] == null) array[j] = new List<SwfEventAction>(1);
						array[j].Add(action);
					}

					// A size of zero marks the last condition record, so no skip or further read
					// follows it.
					if (offset == 0) break;

					// A record shorter than its declared size has its remaining bytes skipped. A
					// record longer than declared makes the file invalid.
					if (actionReader.ByteCount != offset) {
						if (actionReader.ByteCount > offset) return Strings.ErrorInvalidSwf;
						buffer = null; // Skip will copy the buffer if it has to and we want to preserve the data.
						if (!stream.Skip(ref reader._buffer, offset - actionReader.ByteCount)) return Strings.ErrorSwfTooShort;
						buffer = reader._buffer;
					}

					// Reads the size of the next condition record, which decides whether another
					// one follows.
					if (!stream.ReadUInt16(buffer, ref offset)) return Strings.ErrorSwfTooShort;
				} while (true);

				for (i = 0; i < 10; i++) {
					if (array[i] != null) array[i].TrimExcess();
				}
				tag.EventActions = array;
			}

			tag.Movie = reader._movie;

			outTag = tag;
			return null;
		}

		/// <summary>
		/// Reads three bytes in red, green, blue order as an opaque color.
		/// </summary>
		public static Color ToRgb(byte[] buffer, int offset) {
			return Color.FromArgb(buffer[offset], buffer[offset + 1], buffer[offset + 2]);
		}

		/// <summary>
		/// The stream order is red, green, blue, alpha, but Color.FromArgb takes alpha first, so
		/// byte offset + 3 is passed first.
		/// </summary>
		public static Color ToRgba(byte[] buffer, int offset) {
			return Color.FromArgb(buffer[offset + 3], buffer[offset], buffer[offset + 1], buffer[offset + 2]);
		}

		/// <summary>
		/// Widens one byte into a 16-bit out value. Returns false if the stream has ended.
		/// </summary>
		public bool ReadUInt16FromByte(ref ushort outV) {
			if (_stream.Read(_buffer, 0, 1) != 1) return false;
			outV = _buffer[0];
			return true;
		}

		/// <summary>
		/// Reads a count that is one byte unless that byte is 0xff, in which case a 16-bit count
		/// follows. Example: 0x05 gives 5 and adds 1 to outByteCount; 0xff followed by 0x0120 gives
		/// 288 and adds 3.
		/// </summary>
		public bool ReadConditionalCountUInt16(ref ushort outV, ref uint outByteCount) {
			byte b = 0;
			if (!this.ReadByte(ref b)) return false;
			if (b != 0xff) {
				outV = b;
				outByteCount += 1;
				return true;
			} else {
				if (!this.ReadUInt16(ref outV)) return false;
				outByteCount += 3;
				return true;
			}
		}

		/// <summary>
		/// These wrappers pass the shared scratch buffer to BitStream. They return false when the
		/// stream ends before the value is complete, and outV is then left as BitStream leaves it.
		/// </summary>
		public bool ReadByte(ref byte outV) {
			return _stream.ReadByte(_buffer, ref outV);
		}

		public bool ReadInt16(ref short outV) {
			return _stream.ReadInt16(_buffer, ref outV);
		}

		public bool ReadUInt16(ref ushort outV) {
			return _stream.ReadUInt16(_buffer, ref outV);
		}

		public bool ReadInt32(ref int outV) {
			return _stream.ReadInt32(_buffer, ref outV);
		}

		public bool ReadUInt32(ref uint outV) {
			return _stream.ReadUInt32(_buffer, ref outV);
		}

		public bool ReadSingle(ref float outV) {
			return _stream.ReadSingle(_buffer, ref outV);
		}

		public bool ReadDouble(ref double outV) {
			return _stream.ReadDouble(_buffer, ref outV);
		}

		/// <summary>
		/// Reads three bytes as an opaque color. Returns false if fewer than three bytes remain.
		/// </summary>
		public bool ReadRgb(ref Color outV) {
			if (_stream.Read(_buffer, 0, 3) != 3) return false;
			outV = ToRgb(_buffer, 0);
			return true;
		}

		public bool ReadRgba(ref Color outV) {
			if (_stream.Read(_buffer, 0, 4) != 4) return false;
			outV = ToRgba(_buffer, 0);
			return true;
		}

		/// <summary>
		/// Allocates count colors and fills them. outV is replaced only on success.
		/// </summary>
		public bool ReadRgbArray(ref Color[] outV, int count) {
			Color[] list = new Color[count];
			if (!this.ReadRgbArray(list, 0, count)) return false;
			outV = list;
			return true;
		}

		/// <summary>
		/// Reads count RGB triples into outV starting at index, in chunks of at most 2730 pixels
		/// (8190 bytes) so the scratch buffer stays bounded. Example: count 5000 reads 2730 pixels,
		/// then the remaining 2270. With count 0, the first read asks for zero bytes and the loop
		/// ends at once.
		/// </summary>
		public bool ReadRgbArray(Color[] outV, int index, int count) {
			const int DefaultPixelsPerRead = 0x0aaa; // 2730
			ushort pixelsToRead = (count >= DefaultPixelsPerRead) ? (ushort)DefaultPixelsPerRead : (ushort)count;
			int bytesToRead = 3 * pixelsToRead;
			if (_buffer.Length < bytesToRead) _buffer = new byte[bytesToRead];

			int pixelIndex = index;
			int i, endIndex = index + count;
			while (true) {
				if (_stream.Read(_buffer, 0, bytesToRead) != bytesToRead) return false;
				for (i = 0; i < bytesToRead; i += 3) {
					outV[pixelIndex] = ToRgb(_buffer, i);
					++pixelIndex;
				}

				if (pixelIndex >= endIndex) break;
				// Only the last chunk shrinks, to the number of pixels still missing.
				if (pixelsToRead > endIndex - pixelIndex) {
					pixelsToRead = (ushort)(endIndex - pixelIndex);
					bytesToRead = 3 * pixelsToRead;
				}
			}

			return true;
		}

		/// <summary>
		/// Allocates count colors and fills them with RGBA values. outV is replaced only on
		/// success.
		/// </summary>
		public bool ReadRgbaArray(ref Color[] outV, int count) {
			Color[] list = new Color[count];
			if (!this.ReadRgbaArray(list, 0, count)) return false;
			outV = list;
			return true;
		}

		/// <summary>
		/// Uses the same chunking as the RGB reader, with four bytes per pixel and at most 2048
		/// pixels (8192 bytes) per read.
		/// </summary>
		public bool ReadRgbaArray(Color[] outV, int index, int count) {
			const int DefaultPixelsPerRead = 0x0800; // 2048
			ushort pixelsToRead = (count >= DefaultPixelsPerRead) ? (ushort)DefaultPixelsPerRead : (ushort)count;
			int bytesToRead = 4 * pixelsToRead;
			if (_buffer.Length < bytesToRead) _buffer = new byte[bytesToRead];

			int pixelIndex = index;
			int i, endIndex = index + count;
			while (true) {
				if (_stream.Read(_buffer, 0, bytesToRead) != bytesToRead) return false;
				for (i = 0; i < bytesToRead; i += 4) {
					outV[pixelIndex] = ToRgba(_buffer, i);
					++pixelIndex;
				}

				if (pixelIndex >= endIndex) break;
				if (pixelsToRead > endIndex - pixelIndex) {
					pixelsToRead = (ushort)(endIndex - pixelIndex);
					bytesToRead = 4 * pixelsToRead;
				}
			}

			return true;
		}

		/// <summary>
		/// Reads exactly byteCount bytes as a string. It decodes with OldEncoding before version 6
		/// and with UTF-8 otherwise, and drops one trailing NUL if present.
		/// </summary>
		public bool ReadFixedString(ref string outV, int byteCount) {
			const int DefaultBytesPerRead = 0x2000; // 8192
			// The chunk size is byteCount capped at 8192. Once _charBuffer exists, the cap is
			// instead the larger of 8192 and the smaller of the two buffer sizes.
			int bytesToRead = SysMath.Min(byteCount, (_charBuffer == null ? DefaultBytesPerRead : SysMath.Max(DefaultBytesPerRead, SysMath.Min(_buffer.Length, _charBuffer.Length))));
			if (_buffer.Length < bytesToRead) _buffer = new byte[bytesToRead];

			Encoding encoding = (_version < 6) ? _oldEncoding : Encoding.UTF8;

			// A string that fits in one chunk is read and decoded in a single call.
			if (bytesToRead >= byteCount) {
				if (_stream.Read(_buffer, 0, bytesToRead) != bytesToRead) return false;
				outV = encoding.GetString(_buffer, 0, bytesToRead);
				if (outV.Length > 0 && outV[outV.Length - 1] == '\0') outV = outV.Substring(0, outV.Length - 1);
			} else {
				if (_charBuffer == null || _charBuffer.Length < bytesToRead) _charBuffer = new char[bytesToRead];

				// Longer strings are read in chunks through one Decoder, which holds back a
				// multi-byte sequence split between two chunks and completes it on the next call.
				// Example: 20000 bytes with 8192-byte chunks are read as 8192, 8192 and then 3616.
				Decoder decoder = encoding.GetDecoder();
				StringBuilder sb = new StringBuilder();
				int charCount;
				while (true) {
					if (_stream.Read(_buffer, 0, bytesToRead) != bytesToRead) return false;
					charCount = decoder.GetCharCount(_buffer, 0, bytesToRead);
					if (_charBuffer.Length < charCount) _charBuffer = new char[charCount];
					charCount = decoder.GetChars(_buffer, 0, bytesToRead, _charBuffer, 0);
					sb.Append(_charBuffer, 0, charCount);

					if (byteCount <= bytesToRead) break;
					byteCount -= bytesToRead;
					if (byteCount < bytesToRead) bytesToRead = byteCount;
				}

				// Only a single NUL at the very end is removed; NULs inside the string stay.
				if (sb.Length > 0 && sb[sb.Length - 1] == '\0') {
					outV = sb.ToString(0, sb.Length - 1);
				} else {
					outV = sb.ToString();
				}
			}
			return true;
		}

		/// <summary>
		/// Reads a NUL-terminated string and discards the byte count.
		/// </summary>
		public bool ReadString(ref string outV) {
			int outByteCount = 0;
			return ReadString(ref outV, ref outByteCount);
		}

		/// <summary>
		/// Reads a NUL-terminated string one byte at a time and adds the bytes consumed, terminator
		/// included, to outByteCount.
		/// </summary>
		public bool ReadString(ref string outV, ref int outByteCount) {
			if (_stream.Read(_buffer, 0, 1) != 1) return false;
			outByteCount += 1;
			// A leading NUL yields an empty string after consuming one byte.
			if (_buffer[0] == 0) {
				outV = String.Empty;
				return true;
			}

			int bufferIndex;
			const int DefaultBytesPerRead = 0x2000; // 8192
			int bytesToRead = SysMath.Min(DefaultBytesPerRead, _buffer.Length);

			if (_charBuffer == null || _charBuffer.Length < bytesToRead) _charBuffer = new char[bytesToRead];
			// The first byte already sits at index 0, so collection continues at index 1.
			bufferIndex = 1;
			Encoding encoding = (_version < 6) ? _oldEncoding : Encoding.UTF8;
			Decoder decoder = encoding.GetDecoder();
			StringBuilder sb = new StringBuilder();
			while (true) {
				if (_stream.Read(_buffer, bufferIndex, 1) != 1) return false;
				// A NUL or a full buffer triggers decoding. On a NUL, the short-circuit leaves
				// bufferIndex on the terminator, so the terminator is not decoded. Example: for
				// "ab" plus NUL, bufferIndex ends at 2, bytes 0 and 1 are decoded, and
				// outByteCount grows by 1 and then by 2, giving 3.
				if (_buffer[bufferIndex] == 0 || ++bufferIndex >= _buffer.Length) {
					int charCount = decoder.GetCharCount(_buffer, 0, bufferIndex);
					if (_charBuffer.Length < charCount) _charBuffer = new char[charCount];
					charCount = decoder.GetChars(_buffer, 0, bufferIndex, _charBuffer, 0);
					sb.Append(_charBuffer, 0, charCount);
					outByteCount += bufferIndex;
					// A full buffer is decoded and collection restarts at index 0. The Decoder
					// carries any partial multi-byte character over to the next batch.
					if (bufferIndex < _buffer.Length) break;
					bufferIndex = 0;
				}
			}
			outV = sb.ToString();
			return true;
		}

		public bool ReadSwfRectangle(ref Rectangle outV) {
			int outByteCount = 0;
			return ReadSwfRectangle(ref outV, ref outByteCount);
		}

		/// <summary>
		/// Reads a bit-packed rectangle. A count field gives the bit width shared by four signed
		/// values, read as X, right edge, Y and bottom edge. Width and Height are stored as the
		/// differences from X and Y.
		/// </summary>
		public bool ReadSwfRectangle(ref Rectangle outV, ref int outByteCount) {
			if (_stream.Read(_buffer, 0, 1) != 1) return false;
			int bitCount = BitStream.BitsToByte(_buffer[0], SwfRectangle.NBitsBitCount);
			// A zero width means all four values are zero, and only the first byte is used.
			if (bitCount <= 0) {
				outV.X = 0;
				outV.Width = 0;
				outV.Y = 0;
				outV.Height = 0;
				outByteCount += 1;
				return true;
			}

			// The first byte is already in the buffer, so (bitLength - 1) / 8 more bytes complete
			// the record. Example: with a 5-bit count field and bitCount 10, bitLength is 45, so
			// five more bytes are read, six in all.
			int bitLength = SwfRectangle.NBitsBitCount + 4 * bitCount;
			int byteCount = (bitLength - 1) / 8;
			if (_stream.Read(_buffer, 1, byteCount) != byteCount) return false;

			int bitOffset = SwfRectangle.NBitsBitCount;
			outV.X = (int)BitStream.BitsToInt32(_buffer, bitOffset, bitCount);
			bitOffset += bitCount;
			outV.Width = (int)BitStream.BitsToInt32(_buffer, bitOffset, bitCount) - outV.X;
			bitOffset += bitCount;
			outV.Y = (int)BitStream.BitsToInt32(_buffer, bitOffset, bitCount);
			outV.Height = (int)BitStream.BitsToInt32(_buffer, bitOffset + bitCount, bitCount) - outV.Y;
			outByteCount += 1 + byteCount;

			return true;
		}

		public bool ReadSwfMatrix(ref SwfMatrix outV) {
			int outByteCount = 0;
			return this.ReadSwfMatrix(ref outV, ref outByteCount);
		}

		/// <summary>
		/// Adapter for callers that count bytes in a uint. It runs the int overload from zero and
		/// adds the result.
		/// </summary>
		public bool ReadSwfMatrix(ref SwfMatrix outV, ref uint outByteCount) {
			int outDifference = 0;
			if (!this.ReadSwfMatrix(ref outV, ref outDifference)) return false;
			outByteCount += (uint)outDifference;
			return true;
		}

		/// <summary>
		/// Reads a bit-packed matrix: an optional scale pair, an optional rotate-skew pair, then a
		/// translate pair that is always present. Each pair shares the bit width given by the count
		/// field in front of it. Bytes are fetched from the stream only as far as the next field
		/// that must be known.
		/// </summary>
		public bool ReadSwfMatrix(ref SwfMatrix outV, ref int outByteCount) {
			if (_stream.Read(_buffer, 0, 1) != 1) return false;
			{
				int byteCursor;
				// bitCursor counts the bytes loaded into _buffer (one so far) and ends as the byte
				// size of the matrix. byteCursor holds a bit position within _buffer.
				int bitCursor = 1;
				int expectedCount;

				byteCursor = 1;
				// Without scale, both scale terms are set to one and the rotate-skew flag is read
				// from the byte already loaded.
				if (!BitStream.BitToBool(_buffer[0])) {
					outV.ScaleX.SetToOne();
					outV.ScaleY.SetToOne();
				} else {
					// The scale width follows the flag bit. expectedCount then becomes the bit
					// position just past both scale values; for example, width 16 gives 1 +
					// ScaleBitCount + 32.
					int bitCount = (int)BitStream.BitsToUInt32(_buffer, byteCursor, SwfMatrix.ScaleBitCount);
					byteCursor += SwfMatrix.ScaleBitCount;
					expectedCount = byteCursor + 2 * bitCount;
					if (!_stream.ReadBits(_buffer, ref bitCursor, expectedCount + 1 + SwfMatrix.ScaleBitCount)) return false; // Read scale sections, Matrix.HasRotateSkew and its bit count
					outV.ScaleX.RawInt32 = BitStream.BitsToInt32(_buffer, byteCursor, bitCount);
					byteCursor += bitCount;
					outV.ScaleY.RawInt32 = BitStream.BitsToInt32(_buffer, byteCursor, bitCount);
					byteCursor += bitCount;
				}

				// Without rotate-skew, both terms are zero and the translate count field follows
				// directly.
				if (!BitStream.BitToBool(_buffer, byteCursor++)) {
					outV.RotateSkew0.SetToZero();
					outV.RotateSkew1.SetToZero();
				} else {
					int bitCount = (int)BitStream.BitsToUInt32(_buffer, byteCursor, SwfMatrix.ScaleBitCount);
					byteCursor += SwfMatrix.ScaleBitCount;
					expectedCount = byteCursor + 2 * bitCount;
					// This load covers both rotate-skew values plus the translate bit-count field
					// that follows them.
					if (!_stream.ReadBits(_buffer, ref bitCursor, expectedCount + SwfMatrix.TranslateBitCount)) return false; // Read rotateSkew sections
					outV.RotateSkew0.RawInt32 = BitStream.BitsToInt32(_buffer, byteCursor, bitCount);
					byteCursor += bitCount;
					outV.RotateSkew1.RawInt32 = BitStream.BitsToInt32(_buffer, byteCursor, bitCount);
					byteCursor += bitCount;
				}

				{
					// The translate values are stored as plain integers rather than through
					// RawInt32 like the other terms.
					int bitCount = (int)BitStream.BitsToUInt32(_buffer, byteCursor, SwfMatrix.TranslateBitCount);
					byteCursor += SwfMatrix.TranslateBitCount;
					expectedCount = byteCursor + 2 * bitCount;
					if (!_stream.ReadBits(_buffer, ref bitCursor, expectedCount)) return false; // Read translate sections
					outV.TranslateX = BitStream.BitsToInt32(_buffer, byteCursor, bitCount);
					outV.TranslateY = BitStream.BitsToInt32(_buffer, byteCursor + bitCount, bitCount);
				}

				// The matrix ends on a byte boundary, so the bytes loaded equal its size.
				outByteCount += bitCursor;
			}
			return true;
		}

		/// <summary>
		/// Wraps the struct overload so the result can be stored through the interface. outV
		/// changes only on success.
		/// </summary>
		public bool ReadSwfRgbTransform(ref ISwfColorTransform outV) {
			SwfRgbTransform s = new SwfRgbTransform();
			if (!ReadSwfRgbTransform(ref s)) return false;
			outV = s;
			return true;
		}

		/// <summary>
		/// Reads a bit-packed RGB color transform: a preamble with add and multiply flags and one
		/// shared bit width, then the multiply terms and then the add terms, three per group
		/// present. Absent multiply terms default to one and absent add terms to zero. Unlike the
		/// RGBA reader, it reports no byte count.
		/// </summary>
		public bool ReadSwfRgbTransform(ref SwfRgbTransform outV) {
			if (_stream.Read(_buffer, 0, 1) != 1) return false;
			int byteCursor;
			int bitCount = BitStream.BitsToByte(_buffer[0], 2, SwfRgbTransform.BitCountLength);
			int bitOffset;
			bool hasAdd, hasMultiply;
			int bitCursor = 1;

			// byteCursor starts as the bit position after the preamble, and bitOffset becomes the
			// end of the data. Example: bitCount 8 with both flags set adds 48 bits after the
			// preamble.
			byteCursor = SwfRgbTransform.PreambleBitLength;
			bitOffset = byteCursor;
			hasAdd = BitStream.BitToBool(_buffer[0]);
			if (hasAdd) {
				bitOffset += 3 * bitCount;
			} else {
				outV.TranslateRed = 0;
				outV.TranslateGreen = 0;
				outV.TranslateBlue = 0;
			}

			hasMultiply = BitStream.BitToBool(_buffer[0], SwfColorTransform.HasMultiplyBitOffset);
			if (hasMultiply) {
				bitOffset += 3 * bitCount;
			} else {
				outV.ScaleRed.SetToOne();
				outV.ScaleGreen.SetToOne();
				outV.ScaleBlue.SetToOne();
			}

			// When neither flag is set, nothing beyond the first byte is read.
			if (bitOffset > byteCursor) { // Read the scale and/or add portion
				if (!_stream.ReadBits(_buffer, ref bitCursor, bitOffset)) return false;
				if (hasMultiply) {
					outV.ScaleRed.RawInt16 = (short)BitStream.BitsToInt32(_buffer, byteCursor, bitCount);
					byteCursor += bitCount;
					outV.ScaleGreen.RawInt16 = (short)BitStream.BitsToInt32(_buffer, byteCursor, bitCount);
					byteCursor += bitCount;
					outV.ScaleBlue.RawInt16 = (short)BitStream.BitsToInt32(_buffer, byteCursor, bitCount);
					byteCursor += bitCount;
				}
				if (hasAdd) {
					outV.TranslateRed = (short)BitStream.BitsToInt32(_buffer, byteCursor, bitCount);
					byteCursor += bitCount;
					outV.TranslateGreen = (short)BitStream.BitsToInt32(_buffer, byteCursor, bitCount);
					outV.TranslateBlue = (short)BitStream.BitsToInt32(_buffer, byteCursor + bitCount, bitCount);
				}
			}

			return true;
		}

		/// <summary>
		/// Discards the byte count and stores the result through the interface. outV changes only
		/// on success.
		/// </summary>
		public bool ReadSwfRgbaTransform(ref ISwfColorTransform outV) {
			int outByteCount = 0;
			SwfRgbaTransform s = new SwfRgbaTransform();
			if (!this.ReadSwfRgbaTransform(ref s, ref outByteCount)) return false;
			outV = s;
			return true;
		}

		/// <summary>
		/// Stores the result through the interface while still passing the byte count on.
		/// </summary>
		public bool ReadSwfRgbaTransform(ref ISwfColorTransform outV, ref int outByteCount) {
			SwfRgbaTransform s = new SwfRgbaTransform();
			if (!ReadSwfRgbaTransform(ref s, ref outByteCount)) return false;
			outV = s;
			return true;
		}

		public bool ReadSwfRgbaTransform(ref SwfRgbaTransform outV) {
			int outByteCount = 0;
			return ReadSwfRgbaTransform(ref outV, ref outByteCount);
		}

		/// <summary>
		/// Same layout as the RGB transform, with an alpha term in each group (four per group). The
		/// bytes loaded are added to outByteCount.
		/// </summary>
		public bool ReadSwfRgbaTransform(ref SwfRgbaTransform outV, ref int outByteCount) {
			if (_stream.Read(_buffer, 0, 1) != 1) return false;
			int byteCursor;
			int bitCount = BitStream.BitsToByte(_buffer[0], 2, SwfRgbaTransform.BitCountLength);
			int bitOffset;
			bool hasAdd, hasMultiply;
			int bitCursor = 1;

			byteCursor = SwfRgbaTransform.PreambleBitLength;
			bitOffset = byteCursor;
			hasAdd = BitStream.BitToBool(_buffer[0]);
			if (hasAdd) {
				bitOffset += 4 * bitCount;
			} else {
				outV.TranslateRed = 0;
				outV.TranslateGreen = 0;
				outV.TranslateBlue = 0;
				outV.TranslateAlpha = 0;
			}

			hasMultiply = BitStream.BitToBool(_buffer[0], SwfColorTransform.HasMultiplyBitOffset);
			if (hasMultiply) {
				bitOffset += 4 * bitCount;
			} else {
				outV.ScaleRed.SetToOne();
				outV.ScaleGreen.SetToOne();
				outV.ScaleBlue.SetToOne();
				outV.ScaleAlpha.SetToOne();
			}

			if (bitOffset > byteCursor) { // Read the scale and/or add portion
				if (!_stream.ReadBits(_buffer, ref bitCursor, bitOffset)) return false;
				if (hasMultiply) {
					outV.ScaleRed.RawInt16 = (short)BitStream.BitsToInt32(_buffer, byteCursor, bitCount);
					byteCursor += bitCount;
					outV.ScaleGreen.RawInt16 = (short)BitStream.BitsToInt32(_buffer, byteCursor, bitCount);
					byteCursor += bitCount;
					outV.ScaleBlue.RawInt16 = (short)BitStream.BitsToInt32(_buffer, byteCursor, bitCount);
					byteCursor += bitCount;
					outV.ScaleAlpha.RawInt16 = (short)BitStream.BitsToInt32(_buffer, byteCursor, bitCount);
					byteCursor += bitCount;
				}
				if (hasAdd) {
					outV.TranslateRed = (short)BitStream.BitsToInt32(_buffer, byteCursor, bitCount);
					byteCursor += bitCount;
					outV.TranslateGreen = (short)BitStream.BitsToInt32(_buffer, byteCursor, bitCount);
					byteCursor += bitCount;
					outV.TranslateBlue = (short)BitStream.BitsToInt32(_buffer, byteCursor, bitCount);
					outV.TranslateAlpha = (short)BitStream.BitsToInt32(_buffer, byteCursor + bitCount, bitCount);
				}
			}
			outByteCount += bitCursor;
			return true;
		}

		/// <summary>
		/// Reads a color matrix as 20 consecutive floats. Each run of five fills Matrix0n through
		/// Matrix4n, with n going from 0 to 3. The last offset is added without being stored
		/// because nothing reads it afterwards.
		/// </summary>
		public bool ReadSwfColorMatrix(ref SwfColorMatrix outV) {
			if (_stream.Read(_buffer, 0, SwfColorMatrix.ByteSize) != SwfColorMatrix.ByteSize) return false;
			outV.Matrix00 = BitStream.ToSingle(_buffer, 0);
			int offset = SizeOf.SingleByteSize;
			outV.Matrix10 = BitStream.ToSingle(_buffer, offset);
			outV.Matrix20 = BitStream.ToSingle(_buffer, offset += SizeOf.SingleByteSize);
			outV.Matrix30 = BitStream.ToSingle(_buffer, offset += SizeOf.SingleByteSize);
			outV.Matrix40 = BitStream.ToSingle(_buffer, offset += SizeOf.SingleByteSize);
			outV.Matrix01 = BitStream.ToSingle(_buffer, offset += SizeOf.SingleByteSize);
			outV.Matrix11 = BitStream.ToSingle(_buffer, offset += SizeOf.SingleByteSize);
			outV.Matrix21 = BitStream.ToSingle(_buffer, offset += SizeOf.SingleByteSize);
			outV.Matrix31 = BitStream.ToSingle(_buffer, offset += SizeOf.SingleByteSize);
			outV.Matrix41 = BitStream.ToSingle(_buffer, offset += SizeOf.SingleByteSize);
			outV.Matrix02 = BitStream.ToSingle(_buffer, offset += SizeOf.SingleByteSize);
			outV.Matrix12 = BitStream.ToSingle(_buffer, offset += SizeOf.SingleByteSize);
			outV.Matrix22 = BitStream.ToSingle(_buffer, offset += SizeOf.SingleByteSize);
			outV.Matrix32 = BitStream.ToSingle(_buffer, offset += SizeOf.SingleByteSize);
			outV.Matrix42 = BitStream.ToSingle(_buffer, offset += SizeOf.SingleByteSize);
			outV.Matrix03 = BitStream.ToSingle(_buffer, offset += SizeOf.SingleByteSize);
			outV.Matrix13 = BitStream.ToSingle(_buffer, offset += SizeOf.SingleByteSize);
			outV.Matrix23 = BitStream.ToSingle(_buffer, offset += SizeOf.SingleByteSize);
			outV.Matrix33 = BitStream.ToSingle(_buffer, offset += SizeOf.SingleByteSize);
			outV.Matrix43 = BitStream.ToSingle(_buffer, offset + SizeOf.SingleByteSize);
			return true;
		}

		/// <summary>
		/// Allocates count values and fills them. outV is replaced only on success.
		/// </summary>
		public bool ReadInt16Array(ref short[] outV, int count) {
			short[] list = new short[count];
			if (!this.ReadInt16Array(list, 0, count)) return false;
			outV = list;
			return true;
		}

		/// <summary>
		/// Reads count 16-bit values into outV from index, at most 4096 values (8192 bytes) per
		/// read. Example: 5000 values are read as 4096 and then 904.
		/// </summary>
		public bool ReadInt16Array(short[] outV, int index, int count) {
			const int DefaultItemsPerRead = 0x1000; // 4096
			ushort itemsToRead = (count >= DefaultItemsPerRead) ? (ushort)DefaultItemsPerRead : (ushort)count;
			int bytesToRead = SizeOf.Int16ByteSize * itemsToRead;
			if (_buffer.Length < bytesToRead) _buffer = new byte[bytesToRead];

			int itemIndex = index;
			int i, endIndex = index + count;
			while (true) {
				if (_stream.Read(_buffer, 0, bytesToRead) != bytesToRead) return false;
				for (i = 0; i < bytesToRead; i += SizeOf.Int16ByteSize) {
					outV[itemIndex] = BitStream.ToInt16(_buffer, i);
					++itemIndex;
				}

				if (itemIndex >= endIndex) break;
				if (itemsToRead > endIndex - itemIndex) {
					itemsToRead = (ushort)(endIndex - itemIndex);
					bytesToRead = SizeOf.Int16ByteSize * itemsToRead;
				}
			}

			return true;
		}

		/// <summary>
		/// Allocates count codes and fills them. outV is replaced only on success.
		/// </summary>
		public bool ReadSwfCodeTable(ref char[] outV, int count, bool wideCode) {
			char[] list = new char[count];
			if (!this.ReadSwfCodeTable(list, 0, count, wideCode)) return false;
			outV = list;
			return true;
		}

		/// <summary>
		/// Reads a glyph code table: 16-bit codes when wideCode is set, otherwise single bytes
		/// widened to char with no encoding applied. Both branches chunk like the other array
		/// readers, at 4096 wide or 8192 narrow entries per read.
		/// </summary>
		public bool ReadSwfCodeTable(char[] outV, int index, int count, bool wideCode) {
			if (wideCode) {
				const int DefaultItemsPerRead = 0x1000; // 4096
				ushort itemsToRead = (count >= DefaultItemsPerRead) ? (ushort)DefaultItemsPerRead : (ushort)count;
				int bytesToRead = SizeOf.UInt16ByteSize * itemsToRead;
				if (_buffer.Length < bytesToRead) _buffer = new byte[bytesToRead];

				int itemIndex = index;
				int i, endIndex = index + count;
				while (true) {
					if (_stream.Read(_buffer, 0, bytesToRead) != bytesToRead) return false;
					for (i = 0; i < bytesToRead; i += SizeOf.UInt16ByteSize) {
						outV[itemIndex] = (char)BitStream.ToUInt16(_buffer, i);
						++itemIndex;
					}

					if (itemIndex >= endIndex) break;
					if (itemsToRead > endIndex - itemIndex) {
						itemsToRead = (ushort)(endIndex - itemIndex);
						bytesToRead = SizeOf.UInt16ByteSize * itemsToRead;
					}
				}
			} else {
				const int DefaultItemsPerRead = 0x2000; // 8192
				ushort itemsToRead = (count >= DefaultItemsPerRead) ? (ushort)DefaultItemsPerRead : (ushort)count;
				int bytesToRead = SizeOf.ByteSize * itemsToRead;
				if (_buffer.Length < bytesToRead) _buffer = new byte[bytesToRead];

				int itemIndex = index;
				int i, endIndex = index + count;
				while (true) {
					if (_stream.Read(_buffer, 0, bytesToRead) != bytesToRead) return false;
					for (i = 0; i < bytesToRead; ++i) {
						outV[itemIndex] = (char)_buffer[i];
						++itemIndex;
					}

					if (itemIndex >= endIndex) break;
					if (itemsToRead > endIndex - itemIndex) {
						itemsToRead = (ushort)(endIndex - itemIndex);
						bytesToRead = SizeOf.ByteSize * itemsToRead;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// The body is a character ID, a depth and a matrix, with an optional RGB transform only
		/// when bytes remain in the tag.
		/// </summary>
		private static string ReadPlaceObjectTag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			BitStream stream = reader._stream;
			byte[] buffer = reader._buffer;

			int byteCount = 4;
			if (stream.Read(buffer, 0, 4) != 4) return Strings.ErrorSwfTooShort;

			SwfPlaceObjectTag tag = new SwfPlaceObjectTag();
			tag.Character = reader._mapDefinition(BitStream.ToUInt16(buffer, 0)) as SwfVisualTag;
			tag.Depth = BitStream.ToUInt16(buffer, 2);
			SwfMatrix matrix = new SwfMatrix();
			if (!reader.ReadSwfMatrix(ref matrix, ref byteCount)) return Strings.ErrorSwfTooShort;
			tag.Matrix = matrix;

			// byteCount started at 4 and the matrix added its own bytes, so anything left must be
			// the transform. Example: tagLength 12 with a 3-byte matrix leaves 5 bytes, so the
			// transform is read.
			if (tagLength > byteCount) {
				SwfRgbTransform colorTransform = new SwfRgbTransform();
				if (!reader.ReadSwfRgbTransform(ref colorTransform)) return Strings.ErrorSwfTooShort;
				tag.ColorTransform = colorTransform;
			}

			outTag = tag;
			return null;
		}

		/// <summary>
		/// Reads the flag byte and the depth, then the flag-driven fields shared with PlaceObject3,
		/// then clip actions if they are flagged.
		/// </summary>
		private static string ReadPlaceObject2Tag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			BitStream stream = reader._stream;
			byte[] buffer = reader._buffer;
			if (stream.Read(buffer, 0, 3) != 3) return Strings.ErrorSwfTooShort;

			SwfPlaceObject2Tag tag = new SwfPlaceObject2Tag();
			tag.PlacementFlags.RawByte = buffer[0];
			tag.Depth = BitStream.ToUInt16(buffer, 1);

			// The remaining length is clamped at zero so that a short tag cannot wrap the unsigned
			// value.
			string error = reader.ReadPlaceObject2TagBody(tag, (tagLength <= 3) ? 0 : tagLength - 3);
			if (error != null) return error;

			if (tag.PlacementFlags.HasClipActions) {
				error = reader.ReadClipActions(ref tag.ClipActions);
				if (error != null) return error;
			}

			outTag = tag;
			return null;
		}

		/// <summary>
		/// Like PlaceObject2, but with 16-bit flags, and with an optional class name, filters,
		/// blend mode and cache byte read in that order around the shared body.
		/// </summary>
		private static string ReadPlaceObject3Tag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			BitStream stream = reader._stream;
			byte[] buffer = reader._buffer;
			if (stream.Read(buffer, 0, 4) != 4) return Strings.ErrorSwfTooShort;

			SwfPlaceObject3Tag tag = new SwfPlaceObject3Tag();
			tag.PlacementFlags.RawUInt16 = BitStream.ToUInt16(buffer, 0);
			tag.Depth = BitStream.ToUInt16(buffer, 2);

			// The class name is present when its own flag is set, or when both the image and
			// character flags are set.
			if (tag.PlacementFlags.HasClassName || (tag.PlacementFlags.HasImage && tag.PlacementFlags.HasCharacter)) {
				if (!reader.ReadString(ref tag.ClassName)) return Strings.ErrorSwfTooShort;
			}

			string error = reader.ReadPlaceObject2TagBody(tag, (tagLength <= 4) ? 0 : tagLength - 4);
			if (error != null) return error;

			if (tag.PlacementFlags.HasFilters) {
				error = reader.ReadFilters(ref tag.Filters);
				if (error != null) return error;
			}

			if (tag.PlacementFlags.HasBlendMode) {
				if (stream.Read(buffer, 0, 1) != 1) return Strings.ErrorSwfTooShort;
				tag.BlendMode = (SwfBlendMode)buffer[0];
			}

			if (tag.PlacementFlags.HasCacheAsBitmap) {
				if (!reader.ReadByte(ref tag.CacheAsBitmap)) return Strings.ErrorSwfTooShort;
			}

			if (tag.PlacementFlags.HasClipActions) {
				error = reader.ReadClipActions(ref tag.ClipActions);
				if (error != null) return error;
			}

			outTag = tag;
			return null;
		}

		/// <summary>
		/// Reads the optional fields in stream order (character, matrix, RGBA transform, ratio,
		/// name, clip depth); each is present only when its flag is set. tagLength is not
		/// consulted.
		/// </summary>
		private string ReadPlaceObject2TagBody(SwfPlaceObject2BaseTag outTag, uint tagLength) {
			if (outTag.PlacementFlags.HasCharacter) {
				ushort characterId = 0;
				if (!this.ReadUInt16(ref characterId)) return Strings.ErrorSwfTooShort;
				outTag.Character = _mapDefinition(characterId) as SwfVisualTag;
			}
			if (outTag.PlacementFlags.HasMatrix) {
				SwfMatrix matrix = new SwfMatrix();
				if (!this.ReadSwfMatrix(ref matrix)) return Strings.ErrorSwfTooShort;
				outTag.Matrix = matrix;
			}
			if (outTag.PlacementFlags.HasColorTransform) {
				if (!this.ReadSwfRgbaTransform(ref outTag.ColorTransform)) return Strings.ErrorSwfTooShort;
			}
			if (outTag.PlacementFlags.HasRatio) {
				if (!this.ReadUInt16(ref outTag.Ratio)) return Strings.ErrorSwfTooShort;
			}
			if (outTag.PlacementFlags.HasName) {
				if (!this.ReadString(ref outTag.Name)) return Strings.ErrorSwfTooShort;
			}
			if (outTag.PlacementFlags.HasClipDepth) {
				if (!this.ReadUInt16(ref outTag.ClipDepth)) return Strings.ErrorSwfTooShort;
			}
			return null;
		}

		/// <summary>
		/// Reads a filter list and discards the byte count.
		/// </summary>
		private string ReadFilters(ref ISwfFilter[] outV) {
			int outByteCount = 0;
			return ReadFilters(ref outV, ref outByteCount);
		}

		/// <summary>
		/// Reads a one-byte filter count, then for each filter a type byte and a body whose size
		/// depends on the type. outByteCount grows by the body size plus one for the type byte. An
		/// unknown type returns the invalid-file error, because the size of its body cannot be
		/// known.
		/// </summary>
		private string ReadFilters(ref ISwfFilter[] outV, ref int outByteCount) {
			uint i;
			byte c = 0;
			if (!this.ReadByte(ref c)) return Strings.ErrorSwfTooShort;
			outByteCount += 1;

			outV = new ISwfFilter[c];
			for (i = 0; i < c; ++i) {
				if (_stream.Read(_buffer, 0, 1) != 1) return Strings.ErrorSwfTooShort;
				switch ((SwfFilterType)_buffer[0]) {
					// The 23-byte body holds an RGBA color, then blur X, blur Y, angle and
					// distance as 32-bit raw values, a 16-bit strength and a flag byte.
					case SwfFilterType.DropShadow: {
						if (_stream.Read(_buffer, 0, 23) != 23) return Strings.ErrorSwfTooShort;
						SwfDropShadowFilter filter = new SwfDropShadowFilter();
						filter.Color = ToRgba(_buffer, 0);
						filter.BlurX.RawInt32 = BitStream.ToInt32(_buffer, 4);
						filter.BlurY.RawInt32 = BitStream.ToInt32(_buffer, 8);
						filter.Angle.RawInt32 = BitStream.ToInt32(_buffer, 12);
						filter.Distance.RawInt32 = BitStream.ToInt32(_buffer, 16);
						filter.Strength.RawInt16 = BitStream.ToInt16(_buffer, 20);
						filter.FilterFlags.RawByte = _buffer[22];
						outV[i] = filter;
						outByteCount += 24;
					}
					break;
					// The 9-byte body holds blur X and blur Y as 32-bit raw values and a flag
					// byte.
					case SwfFilterType.Blur: {
						if (_stream.Read(_buffer, 0, 9) != 9) return Strings.ErrorSwfTooShort;
						SwfBlurFilter filter = new SwfBlurFilter();
						filter.BlurX.RawInt32 = BitStream.ToInt32(_buffer, 0);
						filter.BlurY.RawInt32 = BitStream.ToInt32(_buffer, 4);
						filter.FilterFlags.RawByte = _buffer[8];
						outV[i] = filter;
						outByteCount += 10;
					}
					break;
					// The 15-byte body holds an RGBA color, blur X and blur Y, a 16-bit strength
					// and a flag byte.
					case SwfFilterType.Glow: {
						if (_stream.Read(_buffer, 0, 15) != 15) return Strings.ErrorSwfTooShort;
						SwfGlowFilter filter = new SwfGlowFilter();
						filter.Color = ToRgba(_buffer, 0);
						filter.BlurX.RawInt32 = BitStream.ToInt32(_buffer, 4);
						filter.BlurY.RawInt32 = BitStream.ToInt32(_buffer, 8);
						filter.Strength.RawInt16 = BitStream.ToInt16(_buffer, 12);
						filter.FilterFlags.RawByte = _buffer[14];
						outV[i] = filter;
						outByteCount += 16;
					}
					break;
					// The 27-byte body holds shadow and highlight colors, blur X/Y, angle and
					// distance, a 16-bit strength and a flag byte.
					case SwfFilterType.Bevel: {
						if (_stream.Read(_buffer, 0, 27) != 27) return Strings.ErrorSwfTooShort;
						SwfBevelFilter filter = new SwfBevelFilter();
						filter.ShadowColor = ToRgba(_buffer, 0);
						filter.HighlightColor = ToRgba(_buffer, 4);
						filter.BlurX.RawInt32 = BitStream.ToInt32(_buffer, 8);
						filter.BlurY.RawInt32 = BitStream.ToInt32(_buffer, 12);
						filter.Angle.RawInt32 = BitStream.ToInt32(_buffer, 16);
						filter.Distance.RawInt32 = BitStream.ToInt32(_buffer, 20);
						filter.Strength.RawInt16 = BitStream.ToInt16(_buffer, 24);
						filter.FilterFlags.RawByte = _buffer[26];
						outV[i] = filter;
						outByteCount += 28;
					}
					break;
					case SwfFilterType.GradientGlow: {
						SwfGradientGlowFilter filter = new SwfGradientGlowFilter();
						// The gradient body adds its own size and its count byte, so the extra 1
						// here is the type byte.
						if (!ReadGradientFilterBody(filter, ref outByteCount)) return Strings.ErrorSwfTooShort;
						outV[i] = filter;
						outByteCount += 1;
					}
					break;
					case SwfFilterType.Convolution: {
						if (_stream.Read(_buffer, 0, 10) != 10) return Strings.ErrorSwfTooShort;
						byte maxMatrixSizeX = _buffer[0];
						byte maxMatrixSizeY = _buffer[1];

						SwfConvolutionFilter filter = new SwfConvolutionFilter();
						filter.Divisor = BitStream.ToSingle(_buffer, 2);
						filter.Bias = BitStream.ToSingle(_buffer, 6);

						// The body is a 10-byte header (two size bytes, divisor, bias), then X*Y
						// floats, then an RGBA color and a flag byte, which gives matrixByteCount
						// + 5. Example: 3 by 3 gives 36 + 5 = 41 bytes, and outByteCount grows by
						// 1 + 10 + 41 = 52.
						int matrixByteCount = 4 * maxMatrixSizeY * maxMatrixSizeX;
						int requiredByteSize = matrixByteCount + 5;
						if (_buffer.Length < requiredByteSize) _buffer = new byte[requiredByteSize];
						if (_stream.Read(_buffer, 0, requiredByteSize) != requiredByteSize) return Strings.ErrorSwfTooShort;

						float[,] array = new float[maxMatrixSizeX, maxMatrixSizeY];
						for (int y = 0; y < maxMatrixSizeX; ++y) {
							for (int x = 0; x < maxMatrixSizeY; ++x) {
								array[y, x] = BitStream.ToSingle(_buffer, 4 * (y + maxMatrixSizeX * x));
							} 
						}
						filter.Matrix = array;

						filter.Color = ToRgba(_buffer, matrixByteCount);
						filter.FilterFlags.RawByte = _buffer[matrixByteCount + 4];
						outV[i] = filter;
						outByteCount += 11 + requiredByteSize;
					}
					break;
					case SwfFilterType.ColorMatrix: {
						SwfColorMatrixFilter filter = new SwfColorMatrixFilter();
						if (!ReadSwfColorMatrix(ref filter.ColorMatrix)) return Strings.ErrorSwfTooShort;
						outV[i] = filter;
						// 80 bytes for 20 four-byte floats, plus the type byte.
						outByteCount += 81;
					} break;
					case SwfFilterType.GradientBevel: {
						SwfGradientBevelFilter filter = new SwfGradientBevelFilter();
						if (!ReadGradientFilterBody(filter, ref outByteCount)) return Strings.ErrorSwfTooShort;
						outV[i] = filter;
						outByteCount += 1;
					} break;
					default:
						return Strings.ErrorInvalidSwf;
				}
			}
			return null;
		}

		/// <summary>
		/// Reads a count byte, then count RGBA colors, then count ratio bytes, then 19 bytes of
		/// blur X/Y, angle, distance, strength and flags. Example: 3 records take 15 bytes, with
		/// colors at 0 to 11, ratios at 12 to 14 and BlurX at 15, so 34 bytes are read after the
		/// count.
		/// </summary>
		bool ReadGradientFilterBody(SwfGradientFilter outFilter, ref int outByteCount) {
			int i;
			byte recordCount = 0;
			if (!this.ReadByte(ref recordCount)) return false;
			int recordsRawByteSize = 5 * recordCount;
			int requiredByteSize = recordsRawByteSize + 19;
			if (_buffer.Length < requiredByteSize) _buffer = new byte[requiredByteSize];
			if (_stream.Read(_buffer, 0, requiredByteSize) != requiredByteSize) return false;

			SwfGradientRecord[] records = new SwfGradientRecord[recordCount];
			for (i = 0; i < recordCount; ++i) {
				records[i].Color = ToRgba(_buffer, 4 * i);
				records[i].Ratio = _buffer[4 * recordCount + i];
			}
			outFilter.Records = records;

			outFilter.BlurX.RawInt32 = BitStream.ToInt32(_buffer, recordsRawByteSize + 0);
			outFilter.BlurY.RawInt32 = BitStream.ToInt32(_buffer, recordsRawByteSize + 4);
			outFilter.Angle.RawInt32 = BitStream.ToInt32(_buffer, recordsRawByteSize + 8);
			outFilter.Distance.RawInt32 = BitStream.ToInt32(_buffer, recordsRawByteSize + 12);
			outFilter.Strength.RawInt16 = BitStream.ToInt16(_buffer, recordsRawByteSize + 16);
			outFilter.FilterFlags.RawByte = _buffer[recordsRawByteSize + 18];
			outByteCount += 1 + requiredByteSize;
			return true;
		}

		/// <summary>
		/// The body is the character ID to remove followed by its depth.
		/// </summary>
		private static string ReadRemoveObjectTag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			BitStream stream = reader._stream;
			byte[] buffer = reader._buffer;
			if (stream.Read(buffer, 0, 4) != 4) return Strings.ErrorSwfTooShort;

			SwfRemoveObjectTag tag = new SwfRemoveObjectTag();
			tag.Character = reader._mapDefinition(BitStream.ToUInt16(buffer, 0)) as SwfVisualTag;
			tag.Depth = BitStream.ToUInt16(buffer, 2);

			outTag = tag;
			return null;
		}

		/// <summary>
		/// Only a depth is stored; no character is named.
		/// </summary>
		private static string ReadRemoveObject2Tag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			SwfRemoveObject2Tag tag = new SwfRemoveObject2Tag();
			if (!reader.ReadUInt16(ref tag.Depth)) return Strings.ErrorSwfTooShort;

			outTag = tag;
			return null;
		}

		/// <summary>
		/// Reads a first-format font: an offset table, then one unstyled shape per glyph.
		/// </summary>
		private static string ReadDefineFontTag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			BitStream stream = reader._stream;
			byte[] buffer = reader._buffer;
			if (stream.Read(buffer, 0, 4) != 4) return Strings.ErrorSwfTooShort;

			SwfDefineFontTag tag = new SwfDefineFontTag();
			tag.CharacterId = BitStream.ToUInt16(buffer, 0);
			// The first offset in the table equals the table's size, and each entry is 2 bytes, so
			// half of it is the glyph count. Example: an offset of 10 gives 5 glyphs.
			ushort offset0 = BitStream.ToUInt16(buffer, 2);
			int glyphCount = offset0 / 2;
			tag.Shapes = new List<SwfPath>[glyphCount];
			if (glyphCount > 0) {
				// The rest of the offset table is read so the stream stands at the first glyph
				// shape. The glyphs are then read one after another.
				byte[] buffer2 = new byte[offset0];
				buffer2[0] = buffer[2];
				buffer2[1] = buffer[3];
				if (stream.Read(buffer2, 2, offset0 - 2) != offset0 - 2) return Strings.ErrorSwfTooShort;
				try {
					int i;
					for (i = 0; i < glyphCount; ++i) {
						// Each glyph is a shape without styles, read under the DefineShape rules.
						string error = reader._styleReader.ReadShape(ref tag.Shapes[i], reader._styleReader.DefineShapeConditionalReader);
						if (error != null) return error;
						tag.Shapes[i].TrimExcess();
					}
				} finally {
					reader._styleReader.Clear();
				}
			}

			outTag = tag;
			return null;
		}

		/// <summary>
		/// Reads font info for a font defined earlier: name, flags, and a code table with one entry
		/// per glyph of that font.
		/// </summary>
		private static string ReadDefineFontInfoTag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			BitStream stream = reader._stream;
			byte[] buffer = reader._buffer;
			if (stream.Read(buffer, 0, 3) != 3) return Strings.ErrorSwfTooShort;
			SwfDefineFontTag fontOwner = reader._mapDefinition(BitStream.ToUInt16(buffer, 0)) as SwfDefineFontTag;
			// Font info must follow its font, because the code table size is that font's glyph
			// count.
			if (fontOwner == null) return Strings.ErrorInvalidSwf;

			SwfDefineFontTag.FontInfoTag fontInfoTag = new SwfDefineFontTag.FontInfoTag();
			// A name length of zero leaves FontName null.
			if (buffer[2] > 0 && !reader.ReadFixedString(ref fontInfoTag.FontName, buffer[2])) return Strings.ErrorSwfTooShort;
			if (stream.Read(buffer, 0, 1) != 1) return Strings.ErrorSwfTooShort;
			fontInfoTag.FontInfoFlags.RawByte = buffer[0];

			if (!reader.ReadSwfCodeTable(ref fontInfoTag.CodeTable, fontOwner.Shapes.Length, fontInfoTag.FontInfoFlags.WideCode)) return Strings.ErrorSwfTooShort;

			// Only the first font info tag for a font is attached to it.
			if (fontOwner != null && fontOwner.FontInfo == null) fontOwner.FontInfo = fontInfoTag;
			outTag = fontInfoTag;
			return null;
		}

		/// <summary>
		/// Same as the first font info format, plus a language code byte. This tag always replaces
		/// the font's current info.
		/// </summary>
		private static string ReadDefineFontInfo2Tag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			BitStream stream = reader._stream;
			byte[] buffer = reader._buffer;
			if (stream.Read(buffer, 0, 3) != 3) return Strings.ErrorSwfTooShort;
			SwfDefineFontTag fontOwner = reader._mapDefinition(BitStream.ToUInt16(buffer, 0)) as SwfDefineFontTag;

			if (fontOwner == null) return Strings.ErrorInvalidSwf;

			SwfDefineFontTag.FontInfo2Tag fontInfoTag = new SwfDefineFontTag.FontInfo2Tag();
			if (buffer[2] > 0 && !reader.ReadFixedString(ref fontInfoTag.FontName, buffer[2])) return Strings.ErrorSwfTooShort;
			if (stream.Read(buffer, 0, 2) != 2) return Strings.ErrorSwfTooShort;
			fontInfoTag.FontInfoFlags.RawByte = buffer[0];
			fontInfoTag.LanguageCode = buffer[1];

			if (!reader.ReadSwfCodeTable(ref fontInfoTag.CodeTable, fontOwner.Shapes.Length, fontInfoTag.FontInfoFlags.WideCode)) return Strings.ErrorSwfTooShort;

			SwfDefineFontTag.FontInfoBaseTag baseTag = fontInfoTag;
			fontOwner.FontInfo = fontInfoTag;
			outTag = baseTag;
			return null;
		}

		/// <summary>
		/// Uses the DefineShape3 rules for glyphs; DefineFont3 below uses the DefineShape4 rules
		/// and shares the same reader.
		/// </summary>
		private static string ReadDefineFont2Tag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			SwfDefineFont2Tag tag = new SwfDefineFont2Tag();
			string error = reader.ReadDefineFont2BaseTag(tag, tagLength, reader._styleReader.DefineShape3ConditionalReader);
			if (error != null) return error;
			outTag = tag;
			return null;
		}

		private static string ReadDefineFont3Tag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			SwfDefineFont3Tag tag = new SwfDefineFont3Tag();
			string error = reader.ReadDefineFont2BaseTag(tag, tagLength, reader._styleReader.DefineShape4ConditionalReader);
			if (error != null) return error;
			outTag = tag;
			return null;
		}

		/// <summary>
		/// Reads the ID, flags, language, name, glyph count, offset table, glyph shapes, code
		/// table, and the optional layout (ascent, descent, leading, then per-glyph advance and
		/// bounds, then kerning pairs).
		/// </summary>
		private string ReadDefineFont2BaseTag(SwfDefineFont2BaseTag outTag, uint tagLength, SwfStyleReader.ConditionalReader condReader) {
			if (_stream.Read(_buffer, 0, 5) != 5) return Strings.ErrorSwfTooShort;
			outTag.CharacterId = BitStream.ToUInt16(_buffer, 0);
			outTag.FontFlags.RawByte = _buffer[2];
			outTag.LanguageCode = _buffer[3];
			if (_buffer[4] > 0 && !this.ReadFixedString(ref outTag.FontName, _buffer[4])) return Strings.ErrorSwfTooShort;

			ushort glyphCount = 0;
			if (!this.ReadUInt16(ref glyphCount)) return Strings.ErrorSwfTooShort;
			outTag.Shapes = new List<SwfPath>[glyphCount];
			uint offset0;
			if (glyphCount > 0) {
				bool isWideOffset = outTag.FontFlags.WideOffset;
				// The table holds glyphCount + 1 entries of 4 or 2 bytes, and the last one is the
				// offset of the code table. Example: 3 glyphs with narrow offsets take 8 bytes,
				// and offset0 comes from bytes 6 and 7.
				int byteCount = isWideOffset ? SizeOf.UInt32ByteSize * (glyphCount + 1) : SizeOf.UInt16ByteSize * (glyphCount + 1);
				byte[] buffer = new byte[byteCount];
				if (_stream.Read(buffer, 0, byteCount) != byteCount) return Strings.ErrorSwfTooShort;
				offset0 = isWideOffset ? BitStream.ToUInt32(buffer, byteCount - SizeOf.UInt32ByteSize) : BitStream.ToUInt16(buffer, byteCount - SizeOf.UInt16ByteSize);
				try {
					// The style reader's byte count is primed with the table size. After the
					// glyphs it then counts bytes from the table start, which is the base offset0
					// is measured from.
					_styleReader.ByteCount = (uint)byteCount;
					int i;
					for (i = 0; i < glyphCount; ++i) {
						string error = _styleReader.ReadShape(ref outTag.Shapes[i], condReader);
						if (error != null) return error;
						outTag.Shapes[i].TrimExcess();
					}
					byteCount = (int)_styleReader.ByteCount;
				} finally {
					_styleReader.Clear();
				}
				// A gap between the shapes and the code table is skipped. Shapes that run past the
				// code table offset make the file invalid.
				if (byteCount != offset0) { // offset needed
					if (byteCount > offset0) return Strings.ErrorInvalidSwf;
					if (!_stream.Skip(ref _buffer, offset0 - (uint)byteCount)) return Strings.ErrorSwfTooShort;
				}

				if (!this.ReadSwfCodeTable(ref outTag.CodeTable, glyphCount, outTag.FontFlags.WideCode)) return Strings.ErrorSwfTooShort;
				// The three layout values are read into offsets 4 to 9, where the shared layout
				// code below expects them.
				if (outTag.FontFlags.HasLayout && _stream.Read(_buffer, 4, 6) != 6) return Strings.ErrorSwfTooShort;
			} else if (outTag.FontFlags.HasLayout) {
				// With no glyphs, the code-table offset and the layout header are read in one
				// call. The read is aligned so that ascent lands at offset 4 and the kerning count
				// at offset 10 in both widths: the wide form puts its 4-byte offset at 0, the
				// narrow form its 2-byte offset at 2.
				if (outTag.FontFlags.WideOffset) {
					if (_stream.Read(_buffer, 0, 12) != 12) return Strings.ErrorSwfTooShort;
					offset0 = BitStream.ToUInt32(_buffer, 0);
				} else {
					if (_stream.Read(_buffer, 2, 10) != 10) return Strings.ErrorSwfTooShort;
					offset0 = BitStream.ToUInt16(_buffer, 2);
				}
			}

			if (outTag.FontFlags.HasLayout) {
				SwfFontLayout layout = new SwfFontLayout();
				layout.Ascent = BitStream.ToInt16(_buffer, 4);
				layout.Descent = BitStream.ToInt16(_buffer, 6);
				layout.Leading = BitStream.ToInt16(_buffer, 8);
				ushort kerningCount = 0;
				// When there are no glyphs, the kerning count was already read along with the
				// header.
				if (glyphCount <= 0) {
					kerningCount = BitStream.ToUInt16(_buffer, 10);
				} else {
					if (!this.ReadInt16Array(ref layout.AdvanceTable, glyphCount)) return Strings.ErrorSwfTooShort;

					Rectangle[] bounds = new Rectangle[glyphCount];
					int i;
					for (i = 0; i < glyphCount; ++i) {
						if (!this.ReadSwfRectangle(ref bounds[i])) return Strings.ErrorSwfTooShort;
					}
					layout.BoundsTable = bounds;

					if (!this.ReadUInt16(ref kerningCount)) return Strings.ErrorSwfTooShort;
				}
				if (kerningCount > 0) {
					SwfFontLayout.Kerning[] kerning = new SwfFontLayout.Kerning[kerningCount];

					// Wide kerning records are two 16-bit codes and a 16-bit adjustment, read at
					// most 1365 records (8190 bytes) at a time. Example: 3000 records are read as
					// 1365, 1365 and then 270.
					if (outTag.FontFlags.WideCode) {
						const int TotalFieldSize = 6; // two wide codes and an adjustment
						const int DefaultKernsPerRead = 0x0555; // 1365
						ushort kernsToRead = SysMath.Min((ushort)DefaultKernsPerRead, kerningCount);
						int bytesToRead = TotalFieldSize * kernsToRead;
						if (_buffer.Length < bytesToRead) _buffer = new byte[bytesToRead];

						int kernIndex = 0;
						int i;
						while (true) {
							if (_stream.Read(_buffer, 0, bytesToRead) != bytesToRead) return Strings.ErrorSwfTooShort;
							for (i = 0; i < bytesToRead; i += TotalFieldSize) {
								kerning[kernIndex].Code1 = (char)BitStream.ToUInt16(_buffer, i);
								kerning[kernIndex].Code2 = (char)BitStream.ToUInt16(_buffer, i + 2);
								kerning[kernIndex].Adjustment = BitStream.ToInt16(_buffer, i + 4);
								++kernIndex;
							}

							if (kernIndex >= kerningCount) break;
							if (kernsToRead > kerningCount - kernIndex) {
								kernsToRead = (ushort)(kerningCount - kernIndex);
								bytesToRead = TotalFieldSize * kernsToRead;
							}
						}
					} else {
						// Narrow kerning records use single-byte codes, 4 bytes each, read at most
						// 2048 records (8192 bytes) at a time.
						const int TotalFieldSize = 4; // two codes and an adjustment
						const int DefaultKernsPerRead = 0x0800; // 2048
						ushort kernsToRead = SysMath.Min((ushort)DefaultKernsPerRead, kerningCount);
						int bytesToRead = TotalFieldSize * kernsToRead;
						if (_buffer.Length < bytesToRead) _buffer = new byte[bytesToRead];

						int kernIndex = 0;
						int i;
						while (true) {
							if (_stream.Read(_buffer, 0, bytesToRead) != bytesToRead) return Strings.ErrorSwfTooShort;
							for (i = 0; i < bytesToRead; i += TotalFieldSize) {
								kerning[kernIndex].Code1 = (char)_buffer[i];
								kerning[kernIndex].Code2 = (char)_buffer[i + 1];
								kerning[kernIndex].Adjustment = BitStream.ToInt16(_buffer, i + 2);
								++kernIndex;
							}

							if (kernIndex >= kerningCount) break;
							if (kernsToRead > kerningCount - kernIndex) {
								kernsToRead = (ushort)(kerningCount - kernIndex);
								bytesToRead = TotalFieldSize * kernsToRead;
							}
						}
					}
					layout.KerningTable = kerning;
				}
				outTag.FontLayout = layout;
			}
			return null;
		}

		/// <summary>
		/// DefineText uses the DefineShape conditional reader; DefineText2 below uses the
		/// DefineShape3 one, which governs how record colors are read.
		/// </summary>
		private static string ReadDefineTextTag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			SwfDefineTextTag tag = new SwfDefineTextTag();
			string error = reader.ReadDefineTextBaseTag(tag, tagLength, reader._styleReader.DefineShapeConditionalReader);
			if (error != null) return error;
			outTag = tag;
			return null;
		}

		private static string ReadDefineText2Tag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			SwfDefineText2Tag tag = new SwfDefineText2Tag();
			string error = reader.ReadDefineTextBaseTag(tag, tagLength, reader._styleReader.DefineShape3ConditionalReader);
			if (error != null) return error;
			outTag = tag;
			return null;
		}

		/// <summary>
		/// Reads the ID, bounds, matrix, the glyph-index and advance bit widths, and then text
		/// records until a zero flag byte. If the first flag byte is zero or both widths are zero,
		/// no records are read and the list stays empty.
		/// </summary>
		private string ReadDefineTextBaseTag(SwfDefineTextBaseTag outTag, uint tagLength, SwfStyleReader.ConditionalReader condReader) {
			if (!this.ReadUInt16(ref outTag.CharacterId)) return Strings.ErrorSwfTooShort;
			if (!this.ReadSwfRectangle(ref outTag.Bounds)) return Strings.ErrorSwfTooShort;
			if (!this.ReadSwfMatrix(ref outTag.Matrix)) return Strings.ErrorSwfTooShort;
			if (_stream.Read(_buffer, 0, 3) != 3) return Strings.ErrorSwfTooShort;
			int i;

			ushort glyphIndexBitCount = _buffer[0];
			ushort advanceBitCount = _buffer[1];
			ushort totalBitCount = (ushort)(glyphIndexBitCount + advanceBitCount);

			List<SwfTextRecord> list = new List<SwfTextRecord>();
			if (_buffer[2] != 0 && totalBitCount > 0) {
				SwfTextRecord record;
				byte recordFlags = _buffer[2];
				int bitOffset, nextBitOffset;
				int bitCursor;
				ushort glyphCount;
				SwfTextRecord.Glyph[] glyphs;

				// The color size comes from the conditional reader, so the two text tag kinds can
				// differ here.
				int colorByteCount = condReader.ColorByteCount;
				ushort pixelsPerRead;
				{
					// pixelsPerRead caps the number of glyphs loaded per bit read. Example: 12
					// bits per glyph leaves remainder 4 and gives 65536 / 12 = 5461; 13 bits gives
					// 65529 / 13 = 5040. Because the glyph count is one byte, a record is split
					// only when glyph entries are very wide.
					int remainder = totalBitCount % 8;
					if (remainder == 0 || remainder == 4) {
						pixelsPerRead = (ushort)(65536 / totalBitCount);
					} else {
						pixelsPerRead = (ushort)(65529 / totalBitCount);
					}
				}

				do {
					record = new SwfTextRecord();
					record.RecordFlags.RawByte = recordFlags;
					// The header size is one byte for the glyph count plus each optional field.
					// HasFont brings both the font ID and the font height.
					i = 1;
					if (record.RecordFlags.HasX) i += SizeOf.Int16ByteSize;
					if (record.RecordFlags.HasY) i += SizeOf.Int16ByteSize;
					if (record.RecordFlags.HasColor) i += colorByteCount;
					if (record.RecordFlags.HasFont) i += 2 * SizeOf.UInt16ByteSize;
					if (_stream.Read(_buffer, 0, i) != i) return Strings.ErrorSwfTooShort;

					// The fields are taken back in stream order: font ID, color, X, Y, height,
					// with the glyph count last.
					i = 0;
					if (record.RecordFlags.HasFont) {
						record.Font = _mapDefinition(BitStream.ToUInt16(_buffer, 0)) as SwfDefineFontBaseTag;
						i = SizeOf.UInt16ByteSize;
					}
					if (record.RecordFlags.HasColor) {
						record.Color = condReader.ToColor(_buffer, i);
						i += colorByteCount;
					}
					if (record.RecordFlags.HasX) {
						record.Point.X = BitStream.ToInt16(_buffer, i);
						i += SizeOf.Int16ByteSize;
					}
					if (record.RecordFlags.HasY) {
						record.Point.Y = BitStream.ToInt16(_buffer, i);
						i += SizeOf.Int16ByteSize;
					}
					if (record.RecordFlags.HasFont) {
						record.FontHeight = BitStream.ToUInt16(_buffer, i);
						i += SizeOf.UInt16ByteSize;
					}


					byte glyphPairCount = _buffer[i];
					glyphs = new SwfTextRecord.Glyph[glyphPairCount];

					if (glyphPairCount > 0) {
						// Glyph entries are packed bits with no byte alignment between them, so
						// each chunk is measured in bits.
						ushort pixelCount = SysMath.Min(pixelsPerRead, glyphPairCount);

						int chunkBitCount = totalBitCount * pixelCount;
						int bufferLength = (chunkBitCount + 7) / 8;
						if (_buffer.Length < bufferLength) _buffer = new byte[bufferLength];

						int glyphIndex = 0;
						bitOffset = 0;
						bitCursor = 0;
						while (true) {
							nextBitOffset = bitOffset + chunkBitCount;
							// Loads bytes until bit nextBitOffset is available. bitCursor counts
							// the bytes held in the buffer.
							if (!_stream.ReadBits(_buffer, ref bitCursor, nextBitOffset)) return Strings.ErrorSwfTooShort;

							// A field wider than 32 bits keeps only its last 32 bits. The four
							// loops differ only in that offset.
							if (glyphIndexBitCount <= 32 && advanceBitCount <= 32) {
								while (bitOffset < nextBitOffset) {
									glyphs[glyphIndex].Index = BitStream.BitsToUInt32(_buffer, bitOffset, glyphIndexBitCount);
									glyphs[glyphIndex].Advance = BitStream.BitsToInt32(_buffer, bitOffset + glyphIndexBitCount, advanceBitCount);
									++glyphIndex;
									bitOffset += totalBitCount;
								}
							} else if (glyphIndexBitCount <= 32) {
								while (bitOffset < nextBitOffset) {
									glyphs[glyphIndex].Index = BitStream.BitsToUInt32(_buffer, bitOffset, glyphIndexBitCount);
									glyphs[glyphIndex].Advance = BitStream.BitsToInt32(_buffer, bitOffset + glyphIndexBitCount + (advanceBitCount - 32), 32);
									++glyphIndex;
									bitOffset += totalBitCount;
								}
							} else if (advanceBitCount <= 32) {
								while (bitOffset < nextBitOffset) {
									glyphs[glyphIndex].Index = BitStream.BitsToUInt32(_buffer, bitOffset + (glyphIndexBitCount - 32), 32);
									glyphs[glyphIndex].Advance = BitStream.BitsToInt32(_buffer, bitOffset + glyphIndexBitCount, advanceBitCount);
									++glyphIndex;
									bitOffset += totalBitCount;
								}
							} else {
								while (bitOffset < nextBitOffset) {
									glyphs[glyphIndex].Index = BitStream.BitsToUInt32(_buffer, bitOffset + (glyphIndexBitCount - 32), 32);
									glyphs[glyphIndex].Advance = BitStream.BitsToInt32(_buffer, bitOffset + glyphIndexBitCount + (advanceBitCount - 32), 32);
									++glyphIndex;
									bitOffset += totalBitCount;
								}
							}

							if (glyphIndex >= glyphPairCount) break;
							if (pixelCount > glyphPairCount - glyphIndex) {
								pixelCount = (ushort)(glyphPairCount - glyphIndex);
								chunkBitCount = totalBitCount * pixelCount;
							}

							// Drops the bytes already consumed. If the last loaded byte is only
							// partly used, it moves to index 0 and bitOffset keeps the position
							// inside it. Example: bitOffset 20 with 3 bytes loaded leaves
							// bitCursor 1, copies byte 2 to byte 0, and sets bitOffset to 4.
							bitCursor -= bitOffset / 8;
							if (bitOffset % 8 != 0) {
								_buffer[bitCursor - 1] = _buffer[bitOffset / 8];
							}
							bitOffset %= 8;
						}
					}
					record.Glyphs = glyphs;
					list.Add(record);

					// The next record's flag byte; zero ends the list.
					if (!this.ReadByte(ref recordFlags)) return Strings.ErrorSwfTooShort;
				} while (recordFlags != 0);
				list.TrimExcess();
			}
			outTag.Records = list;
			return null;
		}

		/// <summary>
		/// Reads an editable text field: ID, bounds, 16-bit flags, optional fixed fields, a
		/// variable name, and optional initial text.
		/// </summary>
		private static string ReadDefineEditTextTag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			BitStream stream = reader._stream;
			byte[] buffer = reader._buffer;
			if (stream.Read(buffer, 0, 2) != 2) return Strings.ErrorSwfTooShort;

			SwfDefineEditTextTag tag = new SwfDefineEditTextTag();
			tag.CharacterId = BitStream.ToUInt16(buffer, 0);
			if (!reader.ReadSwfRectangle(ref tag.Bounds)) return Strings.ErrorSwfTooShort;
			if (stream.Read(buffer, 0, SizeOf.UInt16ByteSize) != SizeOf.UInt16ByteSize) return Strings.ErrorSwfTooShort;
			tag.EditTextFlags.RawUInt16 = BitStream.ToUInt16(buffer, 0);

			// The optional fixed fields are totalled and read in one call: font ID and height 4,
			// RGBA color 4, max length 2, layout 9 (alignment byte, left and right margins,
			// indent, leading).
			int i = 0;
			if (tag.EditTextFlags.HasFont) i += 4;
			if (tag.EditTextFlags.HasColor) i += 4;
			if (tag.EditTextFlags.HasMaxLength) i += 2;
			if (tag.EditTextFlags.HasLayout) i += 9;

			if (stream.Read(buffer, 0, i) != i) return Strings.ErrorSwfTooShort;

			i = 0;
			if (tag.EditTextFlags.HasFont) {
				tag.Font = reader._mapDefinition(BitStream.ToUInt16(buffer, 0)) as SwfDefineFont2BaseTag;
				tag.FontHeight = BitStream.ToUInt16(buffer, 2);
				i = 4;
			}
			if (tag.EditTextFlags.HasColor) {
				tag.Color = ToRgba(buffer, i);
				i += 4;
			} else {
				// Text without a color flag defaults to black.
				tag.Color = Color.Black;
			}

			if (tag.EditTextFlags.HasMaxLength) {
				tag.MaxLength = BitStream.ToUInt16(buffer, i);
				i += SizeOf.UInt16ByteSize;
			}
			if (tag.EditTextFlags.HasLayout) {
				tag.Align = (SwfStringAlignment)buffer[i];
				tag.LeftMargin = BitStream.ToUInt16(buffer, i += 1);
				tag.RightMargin = BitStream.ToUInt16(buffer, i += 2);
				tag.Indent = BitStream.ToUInt16(buffer, i += 2);
				tag.Leading = BitStream.ToInt16(buffer, i += 2);
			}
			// The variable name is always present; the initial text appears only when its flag is
			// set.
			if (!reader.ReadString(ref tag.VariableName)) return Strings.ErrorSwfTooShort;
			if (tag.EditTextFlags.HasText && !reader.ReadString(ref tag.InitialText)) return Strings.ErrorSwfTooShort;

			tag.Movie = reader._movie;

			outTag = tag;
			return null;
		}

		/// <summary>
		/// Builds the dispatch table once, indexed by tag type code, with 92 slots. Empty slots
		/// stay null, and ReadTag skips tags of those types.
		/// </summary>
		private static ReadTagMethod[] ReadTagMethods {
			get {
				if (_readTagMethodList != null) return _readTagMethodList;
				ReadTagMethod[] readTagMethodList = new ReadTagMethod[92];
				readTagMethodList[(ushort)SwfTagType.End] = new ReadTagMethod(SwfTagReader.ReadEndTag);
				readTagMethodList[(ushort)SwfTagType.ShowFrame] = new ReadTagMethod(SwfTagReader.ReadShowFrameTag);
				readTagMethodList[(ushort)SwfTagType.SetBackgroundColor] = new ReadTagMethod(SwfTagReader.ReadSetBackgroundColorTag);
				readTagMethodList[(ushort)SwfTagType.DefineShape] = new ReadTagMethod(SwfTagReader.ReadDefineShapeTag);
				readTagMethodList[(ushort)SwfTagType.DefineShape2] = new ReadTagMethod(SwfTagReader.ReadDefineShape2Tag);
				readTagMethodList[(ushort)SwfTagType.DefineShape3] = new ReadTagMethod(SwfTagReader.ReadDefineShape3Tag);
				readTagMethodList[(ushort)SwfTagType.DefineShape4] = new ReadTagMethod(SwfTagReader.ReadDefineShape4Tag);
				readTagMethodList[(ushort)SwfTagType.DefineMorphShape] = new ReadTagMethod(SwfTagReader.ReadDefineMorphShapeTag);
				readTagMethodList[(ushort)SwfTagType.DefineMorphShape2] = new ReadTagMethod(SwfTagReader.ReadDefineMorphShape2Tag);
				readTagMethodList[(ushort)SwfTagType.PlaceObject] = new ReadTagMethod(SwfTagReader.ReadPlaceObjectTag);
				readTagMethodList[(ushort)SwfTagType.PlaceObject2] = new ReadTagMethod(SwfTagReader.ReadPlaceObject2Tag);
				readTagMethodList[(ushort)SwfTagType.PlaceObject3] = new ReadTagMethod(SwfTagReader.ReadPlaceObject3Tag);
				readTagMethodList[(ushort)SwfTagType.RemoveObject] = new ReadTagMethod(SwfTagReader.ReadRemoveObjectTag);
				readTagMethodList[(ushort)SwfTagType.RemoveObject2] = new ReadTagMethod(SwfTagReader.ReadRemoveObject2Tag);
				readTagMethodList[(ushort)SwfTagType.DefineFont] = new ReadTagMethod(SwfTagReader.ReadDefineFontTag);
				readTagMethodList[(ushort)SwfTagType.DefineFontInfo] = new ReadTagMethod(SwfTagReader.ReadDefineFontInfoTag);
				readTagMethodList[(ushort)SwfTagType.DefineFontInfo2] = new ReadTagMethod(SwfTagReader.ReadDefineFontInfo2Tag);
				readTagMethodList[(ushort)SwfTagType.DefineFont2] = new ReadTagMethod(SwfTagReader.ReadDefineFont2Tag);
				readTagMethodList[(ushort)SwfTagType.DefineFont3] = new ReadTagMethod(SwfTagReader.ReadDefineFont3Tag);
				readTagMethodList[(ushort)SwfTagType.DefineText] = new ReadTagMethod(SwfTagReader.ReadDefineTextTag);
				readTagMethodList[(ushort)SwfTagType.DefineText2] = new ReadTagMethod(SwfTagReader.ReadDefineText2Tag);
				readTagMethodList[(ushort)SwfTagType.DefineEditText] = new ReadTagMethod(SwfTagReader.ReadDefineEditTextTag);
				readTagMethodList[(ushort)SwfTagType.DefineSprite] = new ReadTagMethod(SwfTagReader.ReadDefineSpriteTag);
				readTagMethodList[(ushort)SwfTagType.DefineBitsJpeg] = new ReadTagMethod(SwfTagReader.ReadDefineBitsJpegTag);
				readTagMethodList[(ushort)SwfTagType.JpegTables] = new ReadTagMethod(SwfTagReader.ReadJpegTablesTag);
				readTagMethodList[(ushort)SwfTagType.DefineBitsJpeg2] = new ReadTagMethod(SwfTagReader.ReadDefineBitsJpeg2Tag);
				readTagMethodList[(ushort)SwfTagType.DefineBitsJpeg3] = new ReadTagMethod(SwfTagReader.ReadDefineBitsJpeg3Tag);
				readTagMethodList[(ushort)SwfTagType.DefineBitsJpeg4] = new ReadTagMethod(SwfTagReader.ReadDefineBitsJpeg4Tag);
				readTagMethodList[(ushort)SwfTagType.DefineBitsLossLess] = new ReadTagMethod(SwfTagReader.ReadDefineBitsLossLessTag);
				readTagMethodList[(ushort)SwfTagType.DefineBitsLossLess2] = new ReadTagMethod(SwfTagReader.ReadDefineBitsLossLess2Tag);
				readTagMethodList[(ushort)SwfTagType.DefineButton] = new ReadTagMethod(SwfTagReader.ReadDefineButtonTag);
				readTagMethodList[(ushort)SwfTagType.DefineButtonColorTransform] = new ReadTagMethod(SwfTagReader.ReadDefineButtonColorTransform);
				readTagMethodList[(ushort)SwfTagType.DefineButton2] = new ReadTagMethod(SwfTagReader.ReadDefineButton2Tag);
				readTagMethodList[(ushort)SwfTagType.DoAction] = new ReadTagMethod(SwfTagReader.ReadDoActionTag);
				readTagMethodList[(ushort)SwfTagType.DoInitAction] = new ReadTagMethod(SwfTagReader.ReadDoInitActionTag);
				readTagMethodList[(ushort)SwfTagType.FrameLabel] = new ReadTagMethod(SwfTagReader.ReadFrameLabelTag);
				readTagMethodList[(ushort)SwfTagType.ExportAssets] = new ReadTagMethod(SwfTagReader.ReadExportAssetsTag);
				// The barrier keeps the array from being published before its entries are written.
				// Two threads racing here may each build a table, and the tables they build are
				// the same.
				Thread.MemoryBarrier();
				_readTagMethodList = readTagMethodList;
				return readTagMethodList;
			}
		}

		/// <summary>
		/// Disposes the underlying stream and clears BaseStream, drops the buffers, encoding and
		/// delegates, and disposes both style readers.
		/// </summary>
		public void Dispose() {
			if (_stream.BaseStream != null) {
				_stream.BaseStream.Dispose();
				_stream.BaseStream = null;
			}
			_buffer = null;
			_charBuffer = null;
			_oldEncoding = null;
			_mapDefinition = null;
			_readControlTagList = null;
			_styleReader.Dispose();
			_morphStyleReader.Dispose();
		}

		public BitStream BaseStream {
			get {
				return _stream;
			}
			set {
				_stream = value;
			}
		}

		/// <summary>
		/// Exposes the shared scratch buffer to helper readers. Reads may replace it, so it should
		/// be fetched again after any read.
		/// </summary>
		internal byte[] Buffer {
			get {
				return _buffer;
			}
			set {
				_buffer = value;
			}
		}

		/// <summary>
		/// Must be set before tags are read. It selects the string encoding and the width of
		/// clip-action event flags; ReadHeader does not set it.
		/// </summary>
		public byte Version {
			get {
				return _version;
			}
			set {
				_version = value;
			}
		}

		/// <summary>
		/// Encoding used to decode strings when Version is below 6.
		/// </summary>
		public Encoding OldEncoding {
			get {
				return _oldEncoding;
			}
			set {
				_oldEncoding = value;
			}
		}

		/// <summary>
		/// Attached to buttons, edit texts and sprites; its JpegTables tag is handed to
		/// DefineBitsJpeg tags.
		/// </summary>
		public SwfMovie Movie {
			get {
				return _movie;
			}
			set {
				_movie = value;
			}
		}

		/// <summary>
		/// Must be set before reading tags that refer to other characters. Most handlers treat a
		/// null or mismatched result as no character, but font info tags fail on it.
		/// </summary>
		public MapDefinitionMethod MapDefinition {
			get {
				return _mapDefinition;
			}
			set {
				_mapDefinition = value;
			}
		}

		/// <summary>
		/// Called by DefineSprite to read the sprite's nested tags.
		/// </summary>
		public ReadControlTagListMethod ReadControlTagList {
			get {
				return _readControlTagList;
			}
			set {
				_readControlTagList = value;
			}
		}

		public RequestResolveFrameLabelMethod RequestResolveFrameLabel {
			get {
				return _requestResolveFrameLabel;
			}
			set {
				_requestResolveFrameLabel = value;
			}
		}

		/// <summary>
		/// Reads the 8-byte file header: a three-byte signature, a version byte and a 32-bit
		/// length. The signature must end in "WS"; a first byte of 'F' marks an uncompressed file
		/// and 'C' a compressed one, and anything else is invalid.
		/// </summary>
		public string ReadHeader(ref SwfHeader outHeader) {
			if (_stream.Read(_buffer, 0, 8) != 8) return Strings.ErrorSwfTooShort;
			if (_buffer[2] != (byte)'S' || _buffer[1] != (byte)'W') return Strings.ErrorInvalidSwf;

			if (_buffer[0] == (byte)'F') {
				outHeader.Compressed = false;
			} else if (_buffer[0] == (byte)'C') {
				outHeader.Compressed = true;
			} else {
				return Strings.ErrorInvalidSwf;
			}

			outHeader.Version = _buffer[3];
			outHeader.MovieLength = BitStream.ToUInt32(_buffer, 4);
			return null;
		}

		/// <summary>
		/// Reads the frame bounds, then the 16-bit raw frame rate and the frame count, and adds the
		/// bytes used to outByteCount. A short stream gives the header-too-short error.
		/// </summary>
		public string ReadMovieHeader(ref SwfHeader outHeader, ref int outByteCount) {
			if (!this.ReadSwfRectangle(ref outHeader.FrameBounds, ref outByteCount)) return Strings.ErrorSwfHeaderTooShort;
			if (_stream.Read(_buffer, 0, 4) != 4) return Strings.ErrorSwfHeaderTooShort;
			outByteCount += 4;
			outHeader.FrameRate.RawUInt16 = BitStream.ToUInt16(_buffer, 0);
			outHeader.FrameCount = BitStream.ToUInt16(_buffer, 2);
			return null;
		}

		/// <summary>
		/// Reads one tag and leaves the stream at its end. Returns null on success; outTag is null
		/// for tag types that are skipped.
		/// </summary>
		public string ReadTag(ref SwfTag outTag) {
			uint tagLength;
			{
				ushort tagTypeField = 0;
				if (!this.ReadUInt16(ref tagTypeField)) return Strings.ErrorSwfTooShort;
				// The 16-bit code holds the tag type in its high bits and the length in its low
				// bits. A length with every mask bit set means the real length follows as a 32-bit
				// value.
				SwfTagType typeNumber = (SwfTagType)(tagTypeField >> SwfTag.TagTypeOffset);
				tagLength = (uint)(tagTypeField & SwfTag.TagLengthMask);
				if (tagLength == SwfTag.TagLengthMask && !this.ReadUInt32(ref tagLength)) return Strings.ErrorSwfTooShort;

				ReadTagMethod[] readMethods = ReadTagMethods;

				// Types beyond the table, or with no handler, are skipped whole.
				if ((ushort)typeNumber >= readMethods.Length || readMethods[(ushort)typeNumber] == null) return SkipTag(ref outTag, tagLength, null);

				string s;
				// The bytes used by the handler are measured from the stream position, so a
				// handler may stop early.
				long streamByteCount = _stream.BaseStream.Position;
				s = readMethods[(ushort)typeNumber](this, ref outTag, tagLength);
				if (s != null) return s;

				long byteCount = _stream.BaseStream.Position - streamByteCount;
				// Example: tagLength 10 with 7 bytes used skips 3. Using more than 10 bytes makes
				// the file invalid.
				if (byteCount != tagLength) {
					if (byteCount < 0 || byteCount > tagLength) return Strings.ErrorInvalidSwf;
					if (!_stream.Skip(ref _buffer, tagLength - (uint)byteCount)) return Strings.ErrorSwfTooShort;
				}
			}
			return null;
		}

		/// <summary>
		/// Skips byteCount bytes through the shared buffer. Returns false if the stream ends first.
		/// </summary>
		public bool Skip(uint byteCount) {
			return _stream.Skip(ref _buffer, byteCount);
		}

		/// <summary>
		/// Skips the whole body and returns tag, which may be null, as the result.
		/// </summary>
		private string SkipTag(ref SwfTag outTag, uint tagLength, SwfTag tag) {
			if (tagLength > 0 && !_stream.Skip(ref _buffer, tagLength)) return Strings.ErrorSwfTooShort;
			outTag = tag;
			return null;
		}

		/// <summary>
		/// Returns the shared end instance; any body bytes are skipped.
		/// </summary>
		private static string ReadEndTag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			return reader.SkipTag(ref outTag, tagLength, SwfEndTag.Instance);
		}

		/// <summary>
		/// Returns the shared show-frame instance; any body bytes are skipped.
		/// </summary>
		private static string ReadShowFrameTag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			return reader.SkipTag(ref outTag, tagLength, SwfShowFrameTag.Instance);
		}

		/// <summary>
		/// The body is one RGB color.
		/// </summary>
		private static string ReadSetBackgroundColorTag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			SwfSetBackgroundColorTag tag = new SwfSetBackgroundColorTag();
			if (!reader.ReadRgb(ref tag.Color)) return Strings.ErrorSwfTooShort;
			outTag = tag;
			return null;
		}

		private static string ReadDefineShapeTag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			return reader.ReadDefineShapeGenericTag(ref outTag, tagLength, new SwfDefineShapeTag(), reader._styleReader.DefineShapeConditionalReader);
		}

		private static string ReadDefineShape2Tag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			return reader.ReadDefineShapeGenericTag(ref outTag, tagLength, new SwfDefineShape2Tag(), reader._styleReader.DefineShape2ConditionalReader);
		}

		private static string ReadDefineShape3Tag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			return reader.ReadDefineShapeGenericTag(ref outTag, tagLength, new SwfDefineShape3Tag(), reader._styleReader.DefineShape3ConditionalReader);
		}

		/// <summary>
		/// Reads the ID, the bounds and the styled shape. The style reader is cleared in finally
		/// even when reading fails.
		/// </summary>
		private string ReadDefineShapeGenericTag(ref SwfTag outTag, uint tagLength, SwfDefineShapeBaseTag tag, SwfStyleReader.ConditionalReader condReader) {
			if (!this.ReadUInt16(ref tag.CharacterId)) return Strings.ErrorSwfTooShort;
			if (!this.ReadSwfRectangle(ref tag.Bounds)) return Strings.ErrorSwfTooShort;
			try {
				string error = _styleReader.ReadShapeWithStyle(ref tag.Paths, condReader);
				if (error != null) return error;
			} finally {
				_styleReader.Clear();
			}
			tag.Paths.TrimExcess();
			outTag = tag;
			return null;
		}

		/// <summary>
		/// Same as the generic shape reader, plus non-stroke bounds and a stroke flag byte before
		/// the shape.
		/// </summary>
		private static string ReadDefineShape4Tag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			SwfDefineShape4Tag tag = new SwfDefineShape4Tag();
			if (!reader.ReadUInt16(ref tag.CharacterId)) return Strings.ErrorSwfTooShort;
			if (!reader.ReadSwfRectangle(ref tag.Bounds)) return Strings.ErrorSwfTooShort;
			if (!reader.ReadSwfRectangle(ref tag.NonStrokeBounds)) return Strings.ErrorSwfTooShort;
			byte bitFlags = 0;
			if (!reader.ReadByte(ref bitFlags)) return Strings.ErrorSwfTooShort;
			tag.StrokeInfoFlags.RawByte = bitFlags;

			try {
				string error = reader._styleReader.ReadShapeWithStyle(ref tag.Paths, reader._styleReader.DefineShape4ConditionalReader);
				if (error != null) return error;
			} finally {
				reader._styleReader.Clear();
			}

			tag.Paths.TrimExcess();
			outTag = tag;
			return null;
		}

		/// <summary>
		/// Reads the ID, the start and end bounds, and a 32-bit offset that is handed to the morph
		/// style reader along with the shape data. outTag is set only when the reader produced
		/// paths; otherwise it keeps its previous value and null is still returned.
		/// </summary>
		private static string ReadDefineMorphShapeTag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			SwfDefineMorphShapeTag tag = new SwfDefineMorphShapeTag();
			if (!reader.ReadUInt16(ref tag.CharacterId)) return Strings.ErrorSwfTooShort;
			if (!reader.ReadSwfRectangle(ref tag.StartBounds)) return Strings.ErrorSwfTooShort;
			if (!reader.ReadSwfRectangle(ref tag.EndBounds)) return Strings.ErrorSwfTooShort;
			uint offset1 = 0;
			if (!reader.ReadUInt32(ref offset1)) return Strings.ErrorSwfTooShort;
			try {
				string error = reader._morphStyleReader.ReadShapeWithStyle(ref tag.Paths, offset1, reader._morphStyleReader.DefineMorphShapeConditionalReader);
				if (error != null) return error;
			} finally {
				reader._morphStyleReader.Clear();
			}
			if (tag.Paths != null) {
				tag.Paths.TrimExcess();
				outTag = tag;
			}
			return null;
		}

		/// <summary>
		/// Like the first morph shape, but with start and end non-stroke bounds and a stroke flag
		/// byte before the offset.
		/// </summary>
		private static string ReadDefineMorphShape2Tag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			SwfDefineMorphShape2Tag tag = new SwfDefineMorphShape2Tag();
			if (!reader.ReadUInt16(ref tag.CharacterId)) return Strings.ErrorSwfTooShort;
			if (!reader.ReadSwfRectangle(ref tag.StartBounds)) return Strings.ErrorSwfTooShort;
			if (!reader.ReadSwfRectangle(ref tag.EndBounds)) return Strings.ErrorSwfTooShort;
			if (!reader.ReadSwfRectangle(ref tag.StartNonStrokeBounds)) return Strings.ErrorSwfTooShort;
			if (!reader.ReadSwfRectangle(ref tag.EndNonStrokeBounds)) return Strings.ErrorSwfTooShort;
			byte bitFlags = 0;
			if (!reader.ReadByte(ref bitFlags)) return Strings.ErrorSwfTooShort;
			tag.StrokeInfoFlags.RawByte = bitFlags;
			uint offset1 = 0;
			if (!reader.ReadUInt32(ref offset1)) return Strings.ErrorSwfTooShort;

			try {
				string error = reader._morphStyleReader.ReadShapeWithStyle(ref tag.Paths, offset1, reader._morphStyleReader.DefineMorphShape2ConditionalReader);
				if (error != null) return error;
			} finally {
				reader._morphStyleReader.Clear();
			}
			if (tag.Paths != null) {
				tag.Paths.TrimExcess();
				outTag = tag;
			}
			return null;
		}

		/// <summary>
		/// The body after the ID and frame count is nested tags, read by the ReadControlTagList
		/// delegate within the remaining length.
		/// </summary>
		private static string ReadDefineSpriteTag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			byte[] buffer = reader._buffer;
			if (reader._stream.Read(buffer, 0, 4) != 4) return Strings.ErrorSwfTooShort;

			SwfDefineSpriteTag tag = new SwfDefineSpriteTag();
			tag.CharacterId = BitStream.ToUInt16(buffer, 0);
			int frameCount = BitStream.ToUInt16(buffer, 2);
			// The remaining length is clamped at zero for bodies no longer than the 4-byte header.
			string error = reader._readControlTagList(ref tag.FrameControlList, ref frameCount, (tagLength <= 4) ? 0 : tagLength - 4);
			if (error != null) return error;
			tag.FrameControlList.ControlList.TrimExcess();
			tag.Movie = reader._movie;
			outTag = tag;

			return null;
		}

		/// <summary>
		/// The rest of the body after the ID is image data, paired with the movie's JpegTables tag
		/// as it stands when this tag is read. An empty body is invalid.
		/// </summary>
		private static string ReadDefineBitsJpegTag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			SwfDefineBitsJpegTag tag = new SwfDefineBitsJpegTag();
			if (!reader.ReadUInt16(ref tag.CharacterId)) return Strings.ErrorSwfTooShort;

			int byteCount = (int)tagLength - 2;
			if (byteCount <= 0) return Strings.ErrorInvalidSwf;
			byte[] array = new byte[byteCount];
			if (reader._stream.Read(array, 0, byteCount) != byteCount) return Strings.ErrorSwfTooShort;
			tag.JpegData = array;
			tag.TablesTag = reader.Movie.UniqueTags.JpegTablesTag;
			outTag = tag;
			return null;
		}

		/// <summary>
		/// The whole body is table data, and an empty body gives an empty array. A length above
		/// int.MaxValue turns negative in the cast and is rejected.
		/// </summary>
		private static string ReadJpegTablesTag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			int byteCount = (int)tagLength;
			if (byteCount < 0) return Strings.ErrorInvalidSwf;
			byte[] array = new byte[byteCount];
			if (byteCount > 0 && reader._stream.Read(array, 0, byteCount) != byteCount) return Strings.ErrorSwfTooShort;

			SwfJpegTablesTag tag = new SwfJpegTablesTag();
			tag.JpegData = array;
			outTag = tag;
			return null;
		}

		/// <summary>
		/// The rest of the body after the ID is image data; an empty body is invalid.
		/// </summary>
		private static string ReadDefineBitsJpeg2Tag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			SwfDefineBitsJpeg2Tag tag = new SwfDefineBitsJpeg2Tag();
			if (!reader.ReadUInt16(ref tag.CharacterId)) return Strings.ErrorSwfTooShort;
			int byteCount = (int)tagLength - SizeOf.UInt16ByteSize;
			if (byteCount <= 0) return Strings.ErrorInvalidSwf;
			byte[] array = new byte[byteCount];
			if (reader._stream.Read(array, 0, byteCount) != byteCount) return Strings.ErrorSwfTooShort;

			tag.JpegData = array;
			outTag = tag;
			return null;
		}

		/// <summary>
		/// The header is the ID and a 32-bit image size. The image data follows, and when IsJpeg
		/// holds, the rest of the tag is kept as zlib alpha data. Example: tagLength 1000 with
		/// image size 900 leaves 1000 - 6 - 900 = 94 alpha bytes.
		/// </summary>
		private static string ReadDefineBitsJpeg3Tag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			BitStream stream = reader._stream;
			byte[] buffer = reader._buffer;
			if (stream.Read(buffer, 0, SizeOf.UInt16ByteSize + SizeOf.UInt32ByteSize) != SizeOf.UInt16ByteSize + SizeOf.UInt32ByteSize) return Strings.ErrorSwfTooShort;

			SwfDefineBitsJpeg3Tag tag = new SwfDefineBitsJpeg3Tag();
			tag.CharacterId = BitStream.ToUInt16(buffer, 0);
			int byteCount = (int)BitStream.ToUInt32(buffer, SizeOf.UInt16ByteSize);
			// The image size must be positive and fit in the body after the 6-byte header. A size
			// above int.MaxValue turns negative in the cast and is rejected.
			if (byteCount <= 0 || byteCount > (long)tagLength - SizeOf.UInt16ByteSize - SizeOf.UInt32ByteSize) return Strings.ErrorInvalidSwf;
			byte[] array = new byte[byteCount];
			if (stream.Read(array, 0, byteCount) != byteCount) return Strings.ErrorSwfTooShort;

			tag.JpegData = array;
			byteCount = (int)tagLength - SizeOf.UInt16ByteSize - SizeOf.UInt32ByteSize - byteCount;
			if (byteCount < 0) return Strings.ErrorInvalidSwf;
			if (tag.IsJpeg) {
				if (byteCount <= 0) return Strings.ErrorInvalidSwf;
				array = new byte[byteCount];
				if (stream.Read(array, 0, byteCount) != byteCount) return Strings.ErrorSwfTooShort;
				tag.AlphaData = new ZlibData(array);
			}

			outTag = tag;
			return null;
		}

		/// <summary>
		/// Same layout as Jpeg3, with a 16-bit deblocking value after the image size, making an
		/// 8-byte header.
		/// </summary>
		private static string ReadDefineBitsJpeg4Tag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			BitStream stream = reader._stream;
			byte[] buffer = reader._buffer;
			if (stream.Read(buffer, 0, SizeOf.UInt16ByteSize + SizeOf.UInt32ByteSize + SizeOf.UInt16ByteSize) != SizeOf.UInt16ByteSize + SizeOf.UInt32ByteSize + SizeOf.UInt16ByteSize) return Strings.ErrorSwfTooShort;

			SwfDefineBitsJpeg4Tag tag = new SwfDefineBitsJpeg4Tag();
			tag.CharacterId = BitStream.ToUInt16(buffer, 0);
			int byteCount = (int)BitStream.ToUInt32(buffer, SizeOf.UInt16ByteSize);
			if (byteCount <= 0 || byteCount > (long)tagLength - SizeOf.UInt16ByteSize - SizeOf.UInt32ByteSize - SizeOf.UInt16ByteSize) return Strings.ErrorInvalidSwf;
			tag.DeblockParam.RawUInt16 = BitStream.ToUInt16(buffer, SizeOf.UInt16ByteSize + SizeOf.UInt32ByteSize);
			byte[] array = new byte[byteCount];
			if (stream.Read(array, 0, byteCount) != byteCount) return Strings.ErrorSwfTooShort;

			tag.JpegData = array;
			byteCount = (int)tagLength - SizeOf.UInt16ByteSize - SizeOf.UInt32ByteSize - SizeOf.UInt16ByteSize - byteCount;
			if (byteCount < 0) return Strings.ErrorInvalidSwf;
			if (tag.IsJpeg) {
				if (byteCount <= 0) return Strings.ErrorInvalidSwf;
				array = new byte[byteCount];
				if (stream.Read(array, 0, byteCount) != byteCount) return Strings.ErrorSwfTooShort;
				tag.AlphaData = new ZlibData(array);
			}

			outTag = tag;
			return null;
		}

		/// <summary>
		/// The 7-byte header holds the ID, a format byte, the width and the height. The 8-bit
		/// indexed format adds a byte holding the palette size minus one, so the palette is
		/// allocated with count + 1 entries; its colors are not read here. The rest of the tag is
		/// kept as zlib data. Example: tagLength 500 with the indexed format leaves 492 bytes.
		/// </summary>
		private static string ReadDefineBitsLossLessTag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			BitStream stream = reader._stream;
			byte[] buffer = reader._buffer;
			if (stream.Read(buffer, 0, 7) != 7) return Strings.ErrorSwfTooShort;

			SwfDefineBitsLossLessTag tag = new SwfDefineBitsLossLessTag();
			tag.CharacterId = BitStream.ToUInt16(buffer, 0);
			tag.PixelFormat = (SwfDefineBitsLossLessTag.OpaquePixelFormat)buffer[2];
			tag.Width = BitStream.ToUInt16(buffer, 3);
			tag.Height = BitStream.ToUInt16(buffer, 5);
			int offset1 = 7;
			if (tag.PixelFormat == SwfDefineBitsLossLessTag.OpaquePixelFormat.Format8bppIndexed) {
				byte count = 0;
				if (!reader.ReadByte(ref count)) return Strings.ErrorSwfTooShort;
				tag.Palette = new Color[count + 1];
				++offset1;
			}
			int offset2 = (int)tagLength - offset1;
			if (offset2 <= 0) return Strings.ErrorInvalidSwf;
			byte[] array = new byte[offset2];
			if (stream.Read(array, 0, offset2) != offset2) return Strings.ErrorSwfTooShort;
			tag.Data = new ZlibData(array);
			outTag = tag;
			return null;
		}

		/// <summary>
		/// Same layout as the first lossless format, using the transparent pixel formats.
		/// </summary>
		private static string ReadDefineBitsLossLess2Tag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			BitStream stream = reader._stream;
			byte[] buffer = reader._buffer;
			if (stream.Read(buffer, 0, 7) != 7) return Strings.ErrorSwfTooShort;

			SwfDefineBitsLossLess2Tag tag = new SwfDefineBitsLossLess2Tag();
			tag.CharacterId = BitStream.ToUInt16(buffer, 0);
			tag.PixelFormat = (SwfDefineBitsLossLess2Tag.TransparentPixelFormat)buffer[2];
			tag.Width = BitStream.ToUInt16(buffer, 3);
			tag.Height = BitStream.ToUInt16(buffer, 5);
			int offset1 = 7;
			if (tag.PixelFormat == SwfDefineBitsLossLess2Tag.TransparentPixelFormat.Format8bppIndexed) {
				byte count = 0;
				if (!reader.ReadByte(ref count)) return Strings.ErrorSwfTooShort;
				tag.Palette = new Color[count + 1];
				++offset1;
			}
			int offset2 = (int)tagLength - offset1;
			if (offset2 <= 0) return Strings.ErrorInvalidSwf;
			byte[] array = new byte[offset2];
			if (stream.Read(array, 0, offset2) != offset2) return Strings.ErrorSwfTooShort;
			tag.Data = new ZlibData(array);
			outTag = tag;
			return null;
		}

		/// <summary>
		/// If the label and its terminator use fewer bytes than the tag holds, one more byte
		/// follows, and any nonzero value marks the label as an anchor.
		/// </summary>
		private static string ReadFrameLabelTag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			int byteCount = 0;
			SwfFrameLabelTag tag = new SwfFrameLabelTag();
			if (!reader.ReadString(ref tag.Label, ref byteCount)) return Strings.ErrorSwfTooShort;
			if (byteCount < tagLength) {
				byte count = 0;
				if (!reader.ReadByte(ref count)) return Strings.ErrorSwfTooShort;
				tag.IsAnchor = !(count == 0);
			}

			outTag = tag;
			return null;
		}

		/// <summary>
		/// The body is a 16-bit count followed by that many pairs of character ID and
		/// NUL-terminated name.
		/// </summary>
		private static string ReadExportAssetsTag(SwfTagReader reader, ref SwfTag outTag, uint tagLength) {
			ushort count = 0;
			if (!reader.ReadUInt16(ref count)) return Strings.ErrorSwfTooShort;
			SwfAsset[] array = new SwfAsset[count];
			for (ushort i = 0; i < count; ++i) {
				if (!reader.ReadUInt16(ref array[i].CharacterId)) return Strings.ErrorSwfTooShort;
				if (!reader.ReadString(ref array[i].Name)) return Strings.ErrorSwfTooShort;
			}

			SwfExportAssetsTag tag = new SwfExportAssetsTag();
			tag.Assets = array;

			outTag = tag;
			return null;
		}
	}
}
