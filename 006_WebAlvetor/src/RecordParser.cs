/*
 * Decodes a tagged binary stream into element objects and reports failure as a message string from
 * ManifestStrings, with null meaning success. ReadTag reads a 16-bit code whose upper ten bits
 * pick a record kind and whose lower six bits give a length, with 63 meaning a 32-bit length
 * follows. It then calls a static reader for that kind and afterwards skips bytes the reader left
 * unread, or reports corruption if the reader went past the record. All readers share m_reader,
 * the scratch buffer m_buf and the version byte, which picks string encoding and header widths.
 * The m_getCode and m_readElement callbacks must be set before records that resolve ids or nest
 * content are read. Bit-packed building blocks such as rectangles, matrices, colour transforms and
 * filters sit beside the record readers that use them.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed partial class RecordParser : IDisposable {
	/// <summary>
	/// Keys handed to ManifestStrings.ResolveString to produce the returned error text. ErrFile
	/// marks a short read from the stream, ErrCorrupted a length or value that contradicts the
	/// record layout, and the three header keys mark header and frame-info failures.
	/// </summary>
	private const int ErrFile = -42048684;
	private const int ErrCorrupted = -42048637;
	private const int ErrHeaderRead = -42059393;
	private const int ErrHeaderSignature = -42059351;
	private const int ErrFrameInfo = -42059362;

	/// <summary>
	/// Byte source for every read here; the static record readers reach it through ctx.m_reader.
	/// </summary>
	private BitStreamReader m_reader;
	/// <summary>
	/// Shared scratch buffer for fixed-size reads. Array readers, filter readers and
	/// SkipOrReadBytes (which takes it by ref) may replace it with a larger array, so a local copy
	/// such as buf = ctx.m_buf is stale after any such call and has to be fetched again, as
	/// ReadButton2 does after skipping.
	/// </summary>
	private byte[] m_buf;
	/// <summary>
	/// Char buffer for decoded string chunks; created lazily by the string readers and grown when a
	/// chunk decodes to more chars than it holds.
	/// </summary>
	private char[] m_tBuf;
	/// <summary>
	/// Version byte: below 6, strings decode with m_encoding and clip-action headers and masks are
	/// 16-bit; from 6 up, strings decode as UTF-8 and those fields are 32-bit.
	/// </summary>
	private byte m_oldVer;
	private Encoding m_encoding;
	private ScriptDocument m_document;
	/// <summary>
	/// Maps a 16-bit id to an object defined earlier; every caller casts the result with as, so an
	/// unknown id or one bound to another type gives null instead of throwing.
	/// </summary>
	private RecordParser.ObjectResolver m_getCode;
	/// <summary>
	/// Parses the nested content of a sprite record; ReadSprite passes it the remaining length and
	/// the frame count.
	/// </summary>
	private RecordParser.ElementReader m_readElement;
	private RecordParser.ValueSink m_valueSink;
	/// <summary>
	/// Path and morph-shape helpers, created with default(...) and so value types; calls on these
	/// fields change them in place, and a copy in a local would not carry its state back.
	/// </summary>
	private RecordReader m_recordReader;
	private ShapeReader m_shapeReader;

	public RecordParser(BitStreamReader reader) {
		m_reader = reader;
		// Eighty bytes holds the largest fixed read in this class (ReadColorMatrix), so fixed
		// reads need no growth; the array readers enlarge it when needed.
		m_buf = new byte[80];
		this.m_recordReader = default(RecordReader);
		// The helpers get a back-reference to this parser so they can read through the same stream
		// and buffer.
		this.m_recordReader.SetStream(this);
		this.m_shapeReader = default(ShapeReader);
		this.m_shapeReader.SetReader(this);
	}

	/// <summary>
	/// Reads the clip-action block: a header, then records each introduced by a nonzero event mask,
	/// ending at a zero mask. Each record is added to every one of 19 lanes whose mask bit is set,
	/// so one record can appear in several lanes. The result goes to actions.lanes; on error the
	/// partly built lanes are dropped.
	/// </summary>
	private string ReadClipActions(ref ProcessingState actions) {
		int i;
		uint mask;
		if (m_oldVer < 6) {
			// Old layout: 6 bytes, of which bytes 0-1 are read past, bytes 2-3 go to the header
			// and bytes 4-5 are the first mask. The newer layout below is 10 bytes, with a 4-byte
			// header and a 4-byte mask.
			if (m_reader.ReadRaw(m_buf, 0, 6) != 6) {
				return ManifestStrings.ResolveString(ErrFile);
			}
			actions.Header.SetUShort(BitStreamReader.GetUInt16LittleEndian(m_buf, 2));
			mask = BitStreamReader.GetUInt16LittleEndian(m_buf, 4);
		} else {
			if (m_reader.ReadRaw(m_buf, 0, 10) != 10) {
				return ManifestStrings.ResolveString(ErrFile);
			}
			actions.Header.SetUInt(BitStreamReader.GetUInt32LittleEndian(m_buf, 2));
			mask = BitStreamReader.GetUInt32LittleEndian(m_buf, 6);
		}
		// One slot per mask bit 0 to 18; slots stay null when no record sets their bit.
		List<PendingBatch>[] mapList = new List<PendingBatch>[19];
		if (mask != 0u) {
			var actionReader = new ActionReader(this);
			do {
				PendingBatch record;
				uint recordSize = 0u;
				// Byte size of this record's body, counted from just after this field; used below
				// to check how far the action reader got.
				if (!ReadUInt32(ref recordSize)) {
					return ManifestStrings.ResolveString(ErrFile);
				}
				record = new PendingBatch();
				// Mask bit 17 (value 131072) adds a key-code byte before the actions. The reader's
				// offset starts at 1 so that byte counts toward recordSize.
				if ((mask & 131072u) != 0u) {
					if (m_reader.ReadRaw(m_buf, 0, 1) != 1) {
						return ManifestStrings.ResolveString(ErrFile);
					}
					record.Header = (KeyCode)m_buf[0];
					actionReader.SetOffset(1u);
				} else {
					actionReader.SetOffset(0u);
				}
				string err = actionReader.ReadActions(ref record.Items);
				if (err != null) {
					return err;
				}
				// Reconcile with the declared size: with recordSize 20 and 15 bytes consumed, 5
				// bytes are skipped; with 22 consumed the record overran and the block is rejected
				// as corrupted.
				if (actionReader.GetOffset() != recordSize) {
					if (actionReader.GetOffset() > recordSize) {
						return ManifestStrings.ResolveString(ErrCorrupted);
					}
					if (!m_reader.SkipOrReadBytes(ref m_buf, recordSize - actionReader.GetOffset())) {
						return ManifestStrings.ResolveString(ErrFile);
					}
				}
				record.Items.TrimExcess();
				// Example: mask 0x5 adds the same PendingBatch to lanes 0 and 2. Mask bits above
				// 18 choose no lane.
				for (i = 0; i < 19; i++) {
					if (((int)mask & (1 << i)) != 0) {
						if (mapList[i] == null) {
							mapList[i] = new List<PendingBatch>(1);
						}
						mapList[i].Add(record);
					}
				}
				// The next record's mask has the same width as the first one; a zero value ends
				// the loop.
				if (m_oldVer < 6) {
					if (m_reader.ReadRaw(m_buf, 0, 2) != 2) {
						return ManifestStrings.ResolveString(ErrFile);
					}
					mask = BitStreamReader.GetUInt16LittleEndian(m_buf, 0);
				} else if (!ReadUInt32(ref mask)) {
					return ManifestStrings.ResolveString(ErrFile);
				}
			} while (mask != 0u);
			for (i = 0; i < 19; i++) {
				if (mapList[i] != null) {
					mapList[i].TrimExcess();
				}
			}
		}
		// Assigned even when the first mask is zero, so a block without records yields an array of
		// 19 nulls.
		actions.lanes = mapList;
		return null;
	}

	/// <summary>
	/// The record body is one action list. The reader finds its own end, and ReadTag skips whatever
	/// bytes of len it leaves.
	/// </summary>
	private static string ReadDoAction(RecordParser ctx, ref ElementHolder data, uint len) {
		var actionReader = new ActionReader(ctx);
		var action = new KindProvider3();
		string err = actionReader.ReadActions(ref action.Items);
		if (err != null) {
			return err;
		}
		action.Items.TrimExcess();
		data = action;
		return null;
	}

	/// <summary>
	/// A 16-bit id comes before the actions. It resolves to a StubResolver, or to null when the id
	/// is unknown or bound to another type.
	/// </summary>
	private static string ReadDoInitAction(RecordParser ctx, ref ElementHolder data, uint len) {
		ushort id = 0;
		if (!ctx.ReadUInt16(ref id)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		var action = new ShapeElement2();
		action.Geometry = ctx.m_getCode(id) as StubResolver;
		var actionReader = new ActionReader(ctx);
		string err = actionReader.ReadActions(ref action.Items);
		if (err != null) {
			return err;
		}
		action.Items.TrimExcess();
		data = action;
		return null;
	}

	/// <summary>
	/// Layout: a 16-bit index, then character records while the flag byte is nonzero, each being a
	/// 16-bit id, a 16-bit Flags value and a matrix, and then a trailing action list.
	/// </summary>
	private static string ReadButton(RecordParser ctx, ref ElementHolder data, uint len) {
		byte[] buf;
		ClipActionsTag button;
		ResourceRecord record;
		List<ResourceRecord> records;
		string err;
		byte flags;
		BitStreamReader rd = ctx.m_reader;
		buf = ctx.m_buf;
		// Bytes 0-1 are the index; byte 2 is the first record's flag byte, and zero means no
		// records.
		if (rd.ReadRaw(buf, 0, 3) != 3) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		button = new ClipActionsTag();
		button.Index = BitStreamReader.GetUInt16LittleEndian(buf, 0);
		records = new List<ResourceRecord>();
		if (buf[2] != 0) {
			flags = buf[2];
			do {
				record = new ResourceRecord();
				record.Info.SetBits(flags);
				if (rd.ReadRaw(buf, 0, 4) != 4) {
					return ManifestStrings.ResolveString(ErrFile);
				}
				record.Parent = ctx.m_getCode(BitStreamReader.GetUInt16LittleEndian(buf, 0)) as GeometryBase;
				record.Flags = BitStreamReader.GetUInt16LittleEndian(buf, 2);
				if (!ctx.ReadMatrix(ref record.Content)) {
					return ManifestStrings.ResolveString(ErrFile);
				}
				records.Add(record);
				// The byte after each record is both the loop terminator (zero) and the next
				// record's Info bits.
				if (!rd.TryReadByte(buf, ref flags)) {
					return ManifestStrings.ResolveString(ErrFile);
				}
			} while (flags != 0);
			records.TrimExcess();
		}
		button.events = records;
		var actionReader = new ActionReader(ctx);
		err = actionReader.ReadActions(ref button.actions);
		if (err != null) {
			return err;
		}
		button.actions.TrimExcess();
		button.Context = ctx.m_document;
		data = button;
		return null;
	}

	/// <summary>
	/// Reads a target id and a colour transform. The transform is attached to the target only when
	/// it exists and has no handler yet, so the first such record wins. The event is returned
	/// either way.
	/// </summary>
	private static string ReadButtonColorTransform(RecordParser ctx, ref ElementHolder data, uint len) {
		byte[] buf = ctx.m_buf;
		if (ctx.m_reader.ReadRaw(buf, 0, 2) != 2) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		var button = ctx.m_getCode(BitStreamReader.GetUInt16LittleEndian(buf, 0)) as ClipActionsTag;
		var clipEvent = new ClipActionsTag.ClipEvent();
		if (!ctx.ReadColorTransform(ref clipEvent.handler)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		if (button != null && button.EventHandler == null) {
			button.EventHandler = clipEvent;
		}
		data = clipEvent;
		return null;
	}

	/// <summary>
	/// Layout: a 16-bit index, a definition byte, a 16-bit action offset and the first record flag
	/// byte. Records follow until a zero flag byte, then condition blocks of actions. readBytes
	/// counts record bytes after the action-offset field so they can be checked against that
	/// offset.
	/// </summary>
	private static string ReadButton2(RecordParser ctx, ref ElementHolder data, uint len) {
		byte[] buf;
		ushort actionOffset;
		SourceEntry record;
		int readBytes;
		List<PendingBatch>[] groups;
		ElementNode5 button;
		PendingBatch batch;
		ActionReader actionReader;
		List<SourceEntry> records;
		byte flags;
		string err;
		ushort bits;
		BitStreamReader rd = ctx.m_reader;
		buf = ctx.m_buf;
		if (rd.ReadRaw(buf, 0, 6) != 6) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		button = new ElementNode5();
		button.Index = BitStreamReader.GetUInt16LittleEndian(buf, 0);
		button.Definition.SetByte(buf[2]);
		actionOffset = BitStreamReader.GetUInt16LittleEndian(buf, 3);
		// The offset counts its own two bytes, so 1 cannot point at actions; 0 means no action
		// blocks and leaves Groups unset.
		if (actionOffset == 1) {
			return ManifestStrings.ResolveString(ErrCorrupted);
		}
		records = new List<SourceEntry>();
		// Starts at 1 because the first flag byte, already in buf[5], lies after the offset field.
		readBytes = 1;
		if (buf[5] != 0) {
			flags = buf[5];
			do {
				record = new SourceEntry();
				record.Info.SetBits(flags);
				if (rd.ReadRaw(buf, 0, 4) != 4) {
					return ManifestStrings.ResolveString(ErrFile);
				}
				readBytes += 4;
				record.Parent = ctx.m_getCode(BitStreamReader.GetUInt16LittleEndian(buf, 0)) as GeometryBase;
				record.Flags = BitStreamReader.GetUInt16LittleEndian(buf, 2);
				if (!ctx.ReadMatrix(ref record.Content, ref readBytes)) {
					return ManifestStrings.ResolveString(ErrFile);
				}
				if (!ctx.ReadColorTransformWithAlpha(ref record.ColorTransform, ref readBytes)) {
					return ManifestStrings.ResolveString(ErrFile);
				}
				if (record.Info.GetHasFilters()) {
					err = ctx.ReadFilterList(ref record.Filters, ref readBytes);
					if (err != null) {
						return err;
					}
				}
				if (record.Info.GetHasBlendMode()) {
					if (rd.ReadRaw(buf, 0, 1) != 1) {
						return ManifestStrings.ResolveString(ErrFile);
					}
					readBytes++;
					record.BlendMode = (FilterMode)buf[0];
				}
				records.Add(record);
				if (!rd.TryReadByte(buf, ref flags)) {
					return ManifestStrings.ResolveString(ErrFile);
				}
				readBytes++;
			} while (flags != 0);
			records.TrimExcess();
			// Orders records by ascending Flags. List.Sort is not stable, so records with equal
			// Flags may change their relative order.
			records.Sort(delegate(SourceEntry x, SourceEntry y) {
				if (x.Flags >= y.Flags) {
					return (x.Flags > y.Flags) ? 1 : 0;
				}
				return -1;
			});
		}
		button.Items = records;
		// Example: actionOffset 20 means 18 bytes lie between the offset field and the actions; if
		// the records used 15, 3 bytes are skipped, and if they used 19 the record is corrupted.
		if (actionOffset >= 2) {
			actionOffset -= 2;
			if (readBytes != actionOffset) {
				if (readBytes > actionOffset) {
					return ManifestStrings.ResolveString(ErrCorrupted);
				}
				if (!rd.SkipOrReadBytes(ref ctx.m_buf, (uint)(actionOffset - readBytes))) {
					return ManifestStrings.ResolveString(ErrFile);
				}
				// SkipOrReadBytes may have replaced m_buf, so the local is refreshed before more
				// reads into it.
				buf = ctx.m_buf;
			}
			// Each condition block starts with a 16-bit offset to the next block, where 0 marks
			// the last block, followed by a 16-bit condition word.
			if (!rd.TryReadUInt16(buf, ref actionOffset)) {
				return ManifestStrings.ResolveString(ErrFile);
			}
			// A batch goes to each of groups 0-9 whose bit is set in the non-key-press bits, and
			// also to group 9 when it carries a nonzero key code, so group 9 can take it twice;
			// unused groups stay null.
			groups = new List<PendingBatch>[10];
			actionReader = new ActionReader(ctx);
			KeyStateFlags condition = default(KeyStateFlags);
			while (true) {
				if (rd.ReadRaw(buf, 0, 2) != 2) {
					return ManifestStrings.ResolveString(ErrFile);
				}
				condition.SetRaw(BitStreamReader.GetUInt16LittleEndian(buf, 0));
				batch = new PendingBatch();
				batch.Header = condition.GetKeyCode();
				// Offset 4 counts the block's offset field and condition word, which is the span
				// the next-block offset measures.
				actionReader.SetOffset(4u);
				err = actionReader.ReadActions(ref batch.Items);
				if (err != null) {
					return err;
				}
				batch.Items.TrimExcess();
				bits = condition.GetNonKeyPressBits();
				for (int i = 0; i < 10; i++) {
					if ((bits & (1 << i)) != 0) {
						if (groups[i] == null) {
							groups[i] = new List<PendingBatch>(1);
						}
						groups[i].Add(batch);
					}
				}
				if (batch.Header != 0) {
					if (groups[9] == null) {
						groups[9] = new List<PendingBatch>(1);
					}
					groups[9].Add(batch);
				}
				// The last block stops here without reconciliation; any bytes after its actions
				// are skipped by ReadTag.
				if (actionOffset == 0) {
					break;
				}
				// Same reconciliation as the record section: skip a shortfall, reject an overrun.
				if (actionReader.GetOffset() != actionOffset) {
					if (actionReader.GetOffset() > actionOffset) {
						return ManifestStrings.ResolveString(ErrCorrupted);
					}
					if (!rd.SkipOrReadBytes(ref ctx.m_buf, actionOffset - actionReader.GetOffset())) {
						return ManifestStrings.ResolveString(ErrFile);
					}
					buf = ctx.m_buf;
				}
				if (!rd.TryReadUInt16(buf, ref actionOffset)) {
					return ManifestStrings.ResolveString(ErrFile);
				}
			}
			for (int i = 0; i < 10; i++) {
				if (groups[i] != null) {
					groups[i].TrimExcess();
				}
			}
			button.Groups = groups;
		}
		button.Context = ctx.m_document;
		data = button;
		return null;
	}

	/// <summary>
	/// Three bytes become a colour with the first FromBytes argument fixed at 255; bytes 10 20 30
	/// pass as (255, 10, 20, 30).
	/// </summary>
	public static Color32 DecodeRgb(byte[] buf, int offset) {
		return Color32.FromBytes(255, buf[offset], buf[offset + 1], buf[offset + 2]);
	}

	/// <summary>
	/// Four bytes where the fourth byte is passed first: bytes 10 20 30 40 pass as (40, 10, 20,
	/// 30).
	/// </summary>
	public static Color32 DecodeRgba(byte[] buf, int offset) {
		return Color32.FromBytes(buf[offset + 3], buf[offset], buf[offset + 1], buf[offset + 2]);
	}

	public bool ReadByteAsUInt16(ref ushort value) {
		if (m_reader.ReadRaw(m_buf, 0, 1) != 1) {
			return false;
		}
		value = m_buf[0];
		return true;
	}

	/// <summary>
	/// One byte gives the value directly; byte 255 is an escape, and the value then comes from the
	/// two bytes after it. Example: 0x07 gives 7 and adds 1 to readBytes; 0xFF followed by two
	/// bytes adds 3.
	/// </summary>
	public bool ReadExtendedUInt16(ref ushort value, ref uint readBytes) {
		byte b = 0;
		if (!ReadByte(ref b)) {
			return false;
		}
		if (b != 255) {
			value = b;
			readBytes += 1u;
			return true;
		}
		if (!ReadUInt16(ref value)) {
			return false;
		}
		readBytes += 3u;
		return true;
	}

	/// <summary>
	/// These thin wrappers pass m_buf to the reader as scratch space, so they overwrite its leading
	/// bytes.
	/// </summary>
	public bool ReadByte(ref byte value) {
		return m_reader.TryReadByte(m_buf, ref value);
	}

	public bool ReadInt16(ref short value) {
		return m_reader.TryReadInt16(m_buf, ref value);
	}

	public bool ReadUInt16(ref ushort value) {
		return m_reader.TryReadUInt16(m_buf, ref value);
	}

	public bool ReadInt32(ref int value) {
		return m_reader.TryReadInt32(m_buf, ref value);
	}

	public bool ReadUInt32(ref uint value) {
		return m_reader.TryReadUInt32(m_buf, ref value);
	}

	public bool ReadSingle(ref float value) {
		return m_reader.TryReadSingle(m_buf, ref value);
	}

	public bool ReadDouble(ref double value) {
		return m_reader.TryReadDouble(m_buf, ref value);
	}

	public bool ReadRgb(ref Color32 color) {
		if (m_reader.ReadRaw(m_buf, 0, 3) != 3) {
			return false;
		}
		color = DecodeRgb(m_buf, 0);
		return true;
	}

	public bool ReadRgba(ref Color32 color) {
		if (m_reader.ReadRaw(m_buf, 0, 4) != 4) {
			return false;
		}
		color = DecodeRgba(m_buf, 0);
		return true;
	}

	/// <summary>
	/// The result is only assigned on success; on a short read arr keeps its old value.
	/// </summary>
	public bool ReadRgbArray(ref Color32[] arr, int size) {
		Color32[] array = new Color32[size];
		if (!ReadRgbArray(array, 0, size)) {
			return false;
		}
		arr = array;
		return true;
	}

	/// <summary>
	/// Reads in chunks of at most 2730 colours (8190 bytes) so m_buf need not match the whole
	/// array. Example: size 6000 reads 2730, 2730 and then 540. Size 0 makes a zero-byte read and
	/// returns true.
	/// </summary>
	public bool ReadRgbArray(Color32[] arr, int off, int size) {
		int num;
		int num2;
		ushort num3 = ((size >= 2730) ? ((ushort)2730) : ((ushort)size));
		num = 3 * num3;
		if (m_buf.Length < num) {
			m_buf = new byte[num];
		}
		num2 = off;
		while (true) {
			if (m_reader.ReadRaw(m_buf, 0, num) != num) {
				return false;
			}
			for (int i = 0; i < num; i += 3) {
				arr[num2] = DecodeRgb(m_buf, i);
				num2++;
			}
			if (num2 >= off + size) {
				break;
			}
			// Only the final chunk shrinks, to the number of colours still missing.
			if (num3 > off + size - num2) {
				num3 = (ushort)(off + size - num2);
				num = 3 * num3;
			}
		}
		return true;
	}

	public bool ReadRgbaArray(ref Color32[] arr, int size) {
		Color32[] array = new Color32[size];
		if (!ReadRgbaArray(array, 0, size)) {
			return false;
		}
		arr = array;
		return true;
	}

	/// <summary>
	/// As ReadRgbArray but four bytes per colour and 2048 colours (8192 bytes) per chunk; size 5000
	/// reads 2048, 2048 and 904.
	/// </summary>
	public bool ReadRgbaArray(Color32[] arr, int off, int size) {
		int num;
		int num2;
		ushort num3 = ((size >= 2048) ? ((ushort)2048) : ((ushort)size));
		num = 4 * num3;
		if (m_buf.Length < num) {
			m_buf = new byte[num];
		}
		num2 = off;
		while (true) {
			if (m_reader.ReadRaw(m_buf, 0, num) != num) {
				return false;
			}
			for (int i = 0; i < num; i += 4) {
				arr[num2] = DecodeRgba(m_buf, i);
				num2++;
			}
			if (num2 >= off + size) {
				break;
			}
			if (num3 > off + size - num2) {
				num3 = (ushort)(off + size - num2);
				num = 4 * num3;
			}
		}
		return true;
	}

	/// <summary>
	/// Reads a string of exactly l bytes. The chunk size is at most 8192 unless both buffers have
	/// already grown past it, and the encoding follows the version byte. One trailing NUL is
	/// removed from the result.
	/// </summary>
	public bool ReadStringInStream(ref string str, int l) {
		int num = Math.Min(l, (m_tBuf == null) ? 8192 : Math.Max(8192, Math.Min(m_buf.Length, m_tBuf.Length)));
		if (m_buf.Length < num) {
			m_buf = new byte[num];
		}
		Encoding encoding = ((m_oldVer < 6) ? m_encoding : Encoding.UTF8);
		// When the whole string fits in one chunk it is read and decoded in a single step.
		if (num >= l) {
			if (m_reader.ReadRaw(m_buf, 0, num) != num) {
				return false;
			}
			str = encoding.GetString(m_buf, 0, num);
			if (str.Length > 0 && str[str.Length - 1] == '\0') {
				str = str.Substring(0, str.Length - 1);
			}
			return true;
		}
		if (m_tBuf == null || m_tBuf.Length < num) {
			m_tBuf = new char[num];
		}
		// A Decoder keeps incomplete byte sequences between GetChars calls, so a multi-byte
		// character split across two chunks still decodes as one. Example: l 20000 with chunk 8192
		// reads 8192, 8192 and then 3616.
		Decoder decoder = encoding.GetDecoder();
		StringBuilder builder = new StringBuilder();
		while (true) {
			if (m_reader.ReadRaw(m_buf, 0, num) != num) {
				return false;
			}
			int charCount = decoder.GetCharCount(m_buf, 0, num);
			if (m_tBuf.Length < charCount) {
				m_tBuf = new char[charCount];
			}
			charCount = decoder.GetChars(m_buf, 0, num, m_tBuf, 0);
			builder.Append(m_tBuf, 0, charCount);
			if (l <= num) {
				break;
			}
			l -= num;
			if (l < num) {
				num = l;
			}
		}
		if (builder.Length > 0 && builder[builder.Length - 1] == '\0') {
			str = builder.ToString(0, builder.Length - 1);
		} else {
			str = builder.ToString();
		}
		return true;
	}

	/// <summary>
	/// Reads a NUL-terminated string and drops the byte count.
	/// </summary>
	public bool ReadStringInStream(ref string str) {
		int count = 0;
		return ReadStringInStream(ref str, ref count);
	}

	/// <summary>
	/// Reads bytes one at a time into m_buf until a NUL, decoding a full buffer whenever it fills
	/// and starting again at index 0. A leading NUL gives string.Empty after one byte. Example: A B
	/// NUL gives "AB" and adds 3 to readBytes, because the first byte is counted once on its own
	/// and again within num, which stands in for the terminator.
	/// </summary>
	public bool ReadStringInStream(ref string str, ref int readBytes) {
		int num;
		int charCount;
		StringBuilder stringBuilder;
		Decoder decoder;
		if (m_reader.ReadRaw(m_buf, 0, 1) != 1) {
			return false;
		}
		readBytes++;
		if (m_buf[0] == 0) {
			str = string.Empty;
			return true;
		}
		int num2 = Math.Min(8192, m_buf.Length);
		if (m_tBuf == null || m_tBuf.Length < num2) {
			m_tBuf = new char[num2];
		}
		num = 1;
		Encoding obj = ((m_oldVer < 6) ? m_encoding : Encoding.UTF8);
		decoder = obj.GetDecoder();
		stringBuilder = new StringBuilder();
		while (true) {
			if (m_reader.ReadRaw(m_buf, num, 1) != 1) {
				return false;
			}
			// The loop goes on while the byte is nonzero and the buffer still has room; a NUL or a
			// full buffer drops through to decoding.
			if (m_buf[num] != 0 && ++num < m_buf.Length) {
				continue;
			}
			charCount = decoder.GetCharCount(m_buf, 0, num);
			if (m_tBuf.Length < charCount) {
				m_tBuf = new char[charCount];
			}
			charCount = decoder.GetChars(m_buf, 0, num, m_tBuf, 0);
			stringBuilder.Append(m_tBuf, 0, charCount);
			readBytes += num;
			// A NUL leaves num below the buffer length and ends the string; a full buffer resets
			// num and goes on reading.
			if (num < m_buf.Length) {
				break;
			}
			num = 0;
		}
		str = stringBuilder.ToString();
		return true;
	}

	public bool ReadRect(ref Bounds2 rect) {
		int num = 0;
		return ReadRect(ref rect, ref num);
	}

	/// <summary>
	/// Packed rectangle: a 5-bit width n from the first byte, then four signed n-bit values min-x,
	/// max-x, min-y, max-y, stored as X, Width = max-x minus min-x, Y and Height = max-y minus
	/// min-y. Width 0 takes one byte and gives an all-zero rectangle.
	/// </summary>
	public bool ReadRect(ref Bounds2 rect, ref int readBytes) {
		if (m_reader.ReadRaw(m_buf, 0, 1) != 1) {
			return false;
		}
		int bits = BitStreamReader.GetHighBits(m_buf[0], 5);
		if (bits <= 0) {
			rect.X = 0;
			rect.Width = 0;
			rect.Y = 0;
			rect.Height = 0;
			readBytes++;
			return true;
		}
		// Remaining bytes after the first: with n 15 the data is 65 bits, nine bytes in all, and
		// extra is (5 + 60 - 1) / 8 = 8.
		int extra = (5 + 4 * bits - 1) / 8;
		if (m_reader.ReadRaw(m_buf, 1, extra) != extra) {
			return false;
		}
		int pos = 5;
		rect.X = BitStreamReader.GetSignedBits(m_buf, pos, bits);
		pos += bits;
		rect.Width = BitStreamReader.GetSignedBits(m_buf, pos, bits) - rect.X;
		pos += bits;
		rect.Y = BitStreamReader.GetSignedBits(m_buf, pos, bits);
		rect.Height = BitStreamReader.GetSignedBits(m_buf, pos + bits, bits) - rect.Y;
		readBytes += 1 + extra;
		return true;
	}

	public bool ReadMatrix(ref TransformState matrix) {
		int num = 0;
		return ReadMatrix(ref matrix, ref num);
	}

	/// <summary>
	/// Adapter for callers that count bytes as uint.
	/// </summary>
	public bool ReadMatrix(ref TransformState matrix, ref uint readBytes) {
		int num = 0;
		if (!ReadMatrix(ref matrix, ref num)) {
			return false;
		}
		readBytes += (uint)num;
		return true;
	}

	/// <summary>
	/// Packed matrix: a scale flag with a 5-bit width and two values (missing scale gives one); a
	/// rotate flag with its own width and two values (missing gives zero); then a 5-bit translate
	/// width and two offsets. AlignToByte loads more bytes into m_buf until the given bit position
	/// is available and tracks them in loaded, which ends up as the matrix's byte count.
	/// </summary>
	public bool ReadMatrix(ref TransformState matrix, ref int readBytes) {
		if (m_reader.ReadRaw(m_buf, 0, 1) != 1) {
			return false;
		}
		int pos;
		int scaleBits;
		int rotateBits;
		int translateBits;
		int loaded = 1;
		pos = 1;
		// With no scale, the rotate flag and the next 5-bit width sit at bits 1-6 and already fit
		// in the first byte, so no load is needed here.
		if (!BitStreamReader.GetBit(m_buf[0])) {
			matrix.CornerOne.SetOne();
			matrix.CornerTwo.SetOne();
		} else {
			scaleBits = (int)BitStreamReader.GetUnsignedBits(m_buf, pos, 5);
			pos += 5;
			// The extra 6 bits cover the rotate flag and the 5-bit width read right after the
			// scale values.
			if (!m_reader.AlignToByte(m_buf, ref loaded, pos + 2 * scaleBits + 6)) {
				return false;
			}
			matrix.CornerOne.Raw = BitStreamReader.GetSignedBits(m_buf, pos, scaleBits);
			pos += scaleBits;
			matrix.CornerTwo.Raw = BitStreamReader.GetSignedBits(m_buf, pos, scaleBits);
			pos += scaleBits;
		}
		if (!BitStreamReader.GetBit(m_buf, pos++)) {
			matrix.CornerThree.SetZero();
			matrix.CornerFour.SetZero();
		} else {
			rotateBits = (int)BitStreamReader.GetUnsignedBits(m_buf, pos, 5);
			pos += 5;
			// The extra 5 bits cover the translate width that follows the rotate values.
			if (!m_reader.AlignToByte(m_buf, ref loaded, pos + 2 * rotateBits + 5)) {
				return false;
			}
			matrix.CornerThree.Raw = BitStreamReader.GetSignedBits(m_buf, pos, rotateBits);
			pos += rotateBits;
			matrix.CornerFour.Raw = BitStreamReader.GetSignedBits(m_buf, pos, rotateBits);
			pos += rotateBits;
		}
		translateBits = (int)BitStreamReader.GetUnsignedBits(m_buf, pos, 5);
		pos += 5;
		// Example: no scale, no rotate and translate width 10 ends at bit 7 + 20 = 27, so the
		// matrix takes four bytes.
		if (!m_reader.AlignToByte(m_buf, ref loaded, pos + 2 * translateBits)) {
			return false;
		}
		matrix.OffsetX = BitStreamReader.GetSignedBits(m_buf, pos, translateBits);
		matrix.OffsetY = BitStreamReader.GetSignedBits(m_buf, pos + translateBits, translateBits);
		readBytes += loaded;
		return true;
	}

	/// <summary>
	/// The value-type transform is boxed into the interface field; on failure the field is left
	/// untouched.
	/// </summary>
	public bool ReadColorTransform(ref ISystemSnapshot transform) {
		ColorTransform4 value;
		value = default(ColorTransform4);
		if (!ReadColorTransform(ref value)) {
			return false;
		}
		transform = value;
		return true;
	}

	/// <summary>
	/// First byte: the first flag bit says offsets are present, the second says multipliers are
	/// present, a 4-bit width follows, and fields start at bit 6. Multipliers come first in the
	/// stream although their flag comes second. Missing offsets become 0 and missing multipliers
	/// one. This form reports no byte count.
	/// </summary>
	public bool ReadColorTransform(ref ColorTransform4 transform) {
		if (m_reader.ReadRaw(m_buf, 0, 1) != 1) {
			return false;
		}
		int pos;
		int bits = BitStreamReader.GetBitRange(m_buf[0], 2, 4);
		int end;
		bool hasAdd, hasMult;
		int loaded = 1;
		pos = 6;
		end = pos;
		hasAdd = BitStreamReader.GetBit(m_buf[0]);
		if (hasAdd) {
			end += 3 * bits;
		} else {
			transform.redOffset = 0;
			transform.greenOffset = 0;
			transform.blueOffset = 0;
		}
		hasMult = BitStreamReader.GetBit(m_buf[0], 1);
		if (hasMult) {
			// Example: both flags with width 9 end at 6 + 27 + 27 = 60 bits, eight bytes; neither
			// flag leaves end at 6 and only the first byte is read.
			end += 3 * bits;
		} else {
			transform.red.SetOne();
			transform.green.SetOne();
			transform.blue.SetOne();
		}
		if (end > pos) {
			if (!m_reader.AlignToByte(m_buf, ref loaded, end)) {
				return false;
			}
			if (hasMult) {
				transform.red.Raw = (short)BitStreamReader.GetSignedBits(m_buf, pos, bits);
				pos += bits;
				transform.green.Raw = (short)BitStreamReader.GetSignedBits(m_buf, pos, bits);
				pos += bits;
				transform.blue.Raw = (short)BitStreamReader.GetSignedBits(m_buf, pos, bits);
				pos += bits;
			}
			if (hasAdd) {
				transform.redOffset = (short)BitStreamReader.GetSignedBits(m_buf, pos, bits);
				pos += bits;
				transform.greenOffset = (short)BitStreamReader.GetSignedBits(m_buf, pos, bits);
				// The last offset is read at pos + bits without moving pos, since nothing follows
				// it.
				transform.blueOffset = (short)BitStreamReader.GetSignedBits(m_buf, pos + bits, bits);
			}
		}
		return true;
	}

	public bool ReadColorTransformWithAlpha(ref ISystemSnapshot transform) {
		int num = 0;
		ColorTransform2 value;
		value = default(ColorTransform2);
		if (!ReadColorTransformWithAlpha(ref value, ref num)) {
			return false;
		}
		transform = value;
		return true;
	}

	public bool ReadColorTransformWithAlpha(ref ISystemSnapshot transform, ref int readBytes) {
		ColorTransform2 value;
		value = default(ColorTransform2);
		if (!ReadColorTransformWithAlpha(ref value, ref readBytes)) {
			return false;
		}
		transform = value;
		return true;
	}

	public bool ReadColorTransformWithAlpha(ref ColorTransform2 transform) {
		int num = 0;
		return ReadColorTransformWithAlpha(ref transform, ref num);
	}

	/// <summary>
	/// Four-channel form of the transform above, with alpha last in each group. Example: both flags
	/// with width 8 end at 6 + 32 + 32 = 70 bits, nine bytes, which is added to readBytes.
	/// </summary>
	public bool ReadColorTransformWithAlpha(ref ColorTransform2 transform, ref int readBytes) {
		if (m_reader.ReadRaw(m_buf, 0, 1) != 1) {
			return false;
		}
		int pos;
		int bits = BitStreamReader.GetBitRange(m_buf[0], 2, 4);
		int end;
		bool hasAdd, hasMult;
		int loaded = 1;
		pos = 6;
		end = pos;
		hasAdd = BitStreamReader.GetBit(m_buf[0]);
		if (hasAdd) {
			end += 4 * bits;
		} else {
			transform.redOffset = 0;
			transform.greenOffset = 0;
			transform.blueOffset = 0;
			transform.alphaOffset = 0;
		}
		hasMult = BitStreamReader.GetBit(m_buf[0], 1);
		if (hasMult) {
			end += 4 * bits;
		} else {
			transform.redMultiplier.SetOne();
			transform.greenMultiplier.SetOne();
			transform.blueMultiplier.SetOne();
			transform.alphaMultiplier.SetOne();
		}
		if (end > pos) {
			if (!m_reader.AlignToByte(m_buf, ref loaded, end)) {
				return false;
			}
			if (hasMult) {
				transform.redMultiplier.Raw = (short)BitStreamReader.GetSignedBits(m_buf, pos, bits);
				pos += bits;
				transform.greenMultiplier.Raw = (short)BitStreamReader.GetSignedBits(m_buf, pos, bits);
				pos += bits;
				transform.blueMultiplier.Raw = (short)BitStreamReader.GetSignedBits(m_buf, pos, bits);
				pos += bits;
				transform.alphaMultiplier.Raw = (short)BitStreamReader.GetSignedBits(m_buf, pos, bits);
				pos += bits;
			}
			if (hasAdd) {
				transform.redOffset = (short)BitStreamReader.GetSignedBits(m_buf, pos, bits);
				pos += bits;
				transform.greenOffset = (short)BitStreamReader.GetSignedBits(m_buf, pos, bits);
				pos += bits;
				transform.blueOffset = (short)BitStreamReader.GetSignedBits(m_buf, pos, bits);
				transform.alphaOffset = (short)BitStreamReader.GetSignedBits(m_buf, pos + bits, bits);
			}
		}
		readBytes += loaded;
		return true;
	}

	/// <summary>
	/// Twenty 4-byte floats. The first three rows of five go to Channel1 to Channel3 and the fourth
	/// row to Channel0; the last value is read at offset 76 without advancing num.
	/// </summary>
	public bool ReadColorMatrix(ref ColorTransform matrix) {
		if (m_reader.ReadRaw(m_buf, 0, 80) != 80) {
			return false;
		}
		matrix.Channel1FromInput0 = BitStreamReader.GetSingle(m_buf, 0);
		int num = 4;
		matrix.Channel1FromInput1 = BitStreamReader.GetSingle(m_buf, num);
		matrix.Channel1FromInput2 = BitStreamReader.GetSingle(m_buf, num += 4);
		matrix.Channel1FromInput3 = BitStreamReader.GetSingle(m_buf, num += 4);
		matrix.Channel1Offset = BitStreamReader.GetSingle(m_buf, num += 4);
		matrix.Channel2FromInput0 = BitStreamReader.GetSingle(m_buf, num += 4);
		matrix.Channel2FromInput1 = BitStreamReader.GetSingle(m_buf, num += 4);
		matrix.Channel2FromInput2 = BitStreamReader.GetSingle(m_buf, num += 4);
		matrix.Channel2FromInput3 = BitStreamReader.GetSingle(m_buf, num += 4);
		matrix.Channel2Offset = BitStreamReader.GetSingle(m_buf, num += 4);
		matrix.Channel3FromInput0 = BitStreamReader.GetSingle(m_buf, num += 4);
		matrix.Channel3FromInput1 = BitStreamReader.GetSingle(m_buf, num += 4);
		matrix.Channel3FromInput2 = BitStreamReader.GetSingle(m_buf, num += 4);
		matrix.Channel3FromInput3 = BitStreamReader.GetSingle(m_buf, num += 4);
		matrix.Channel3Offset = BitStreamReader.GetSingle(m_buf, num += 4);
		matrix.Channel0FromInput0 = BitStreamReader.GetSingle(m_buf, num += 4);
		matrix.Channel0FromInput1 = BitStreamReader.GetSingle(m_buf, num += 4);
		matrix.Channel0FromInput2 = BitStreamReader.GetSingle(m_buf, num += 4);
		matrix.Channel0FromInput3 = BitStreamReader.GetSingle(m_buf, num += 4);
		matrix.Channel0Offset = BitStreamReader.GetSingle(m_buf, num + 4);
		return true;
	}

	public bool ReadInt16Array(ref short[] arr, int size) {
		short[] array = new short[size];
		if (!ReadInt16Array(array, 0, size)) {
			return false;
		}
		arr = array;
		return true;
	}

	/// <summary>
	/// Chunks of at most 4096 values (8192 bytes), same scheme as the colour array readers.
	/// </summary>
	public bool ReadInt16Array(short[] arr, int off, int size) {
		int num;
		int num2;
		ushort num3 = ((size >= 4096) ? ((ushort)4096) : ((ushort)size));
		num = 2 * num3;
		if (m_buf.Length < num) {
			m_buf = new byte[num];
		}
		num2 = off;
		while (true) {
			if (m_reader.ReadRaw(m_buf, 0, num) != num) {
				return false;
			}
			for (int i = 0; i < num; i += 2) {
				arr[num2] = BitStreamReader.GetInt16LittleEndian(m_buf, i);
				num2++;
			}
			if (num2 >= off + size) {
				break;
			}
			if (num3 > off + size - num2) {
				num3 = (ushort)(off + size - num2);
				num = 2 * num3;
			}
		}
		return true;
	}

	public bool ReadCharArray(ref char[] arr, int size, bool wide) {
		char[] array = new char[size];
		if (!ReadCharArray(array, 0, size, wide)) {
			return false;
		}
		arr = array;
		return true;
	}

	/// <summary>
	/// Wide codes are 16-bit units read in chunks of 4096. Narrow codes are single bytes widened
	/// with no encoding, in chunks of 8192, so byte 0xE9 becomes U+00E9.
	/// </summary>
	public bool ReadCharArray(char[] arr, int off, int size, bool wide) {
		if (wide) {
			int num;
			int num2;
			ushort num3 = ((size >= 4096) ? ((ushort)4096) : ((ushort)size));
			num = 2 * num3;
			if (m_buf.Length < num) {
				m_buf = new byte[num];
			}
			num2 = off;
			while (true) {
				if (m_reader.ReadRaw(m_buf, 0, num) != num) {
					return false;
				}
				for (int i = 0; i < num; i += 2) {
					arr[num2] = (char)BitStreamReader.GetUInt16LittleEndian(m_buf, i);
					num2++;
				}
				if (num2 >= off + size) {
					break;
				}
				if (num3 > off + size - num2) {
					num3 = (ushort)(off + size - num2);
					num = 2 * num3;
				}
			}
		} else {
			ushort num = ((size >= 8192) ? ((ushort)8192) : ((ushort)size));
			if (m_buf.Length < num) {
				m_buf = new byte[num];
			}
			int num2 = off;
			while (true) {
				if (m_reader.ReadRaw(m_buf, 0, num) != num) {
					return false;
				}
				for (int i = 0; i < num; i++) {
					arr[num2] = (char)m_buf[i];
					num2++;
				}
				if (num2 >= off + size) {
					break;
				}
				if (num > off + size - num2) {
					num = (ushort)(off + size - num2);
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Layout: a 16-bit character id, a 16-bit value for _renderMode and a matrix. readBytes starts
	/// at 4 for those two fields, and a colour transform is read only if len is larger than the
	/// bytes used so far. Example: len 6 with a one-byte matrix gives 5 &lt; 6, so the transform is
	/// read.
	/// </summary>
	private static string ReadPlaceObject(RecordParser ctx, ref ElementHolder data, uint len) {
		BitStreamReader rd = ctx.m_reader;
		byte[] buf = ctx.m_buf;
		int readBytes = 4;
		if (rd.ReadRaw(buf, 0, 4) != 4) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		var place = new CloneableEntry();
		place._painter = ctx.m_getCode(BitStreamReader.GetUInt16LittleEndian(buf, 0)) as GeometryBase;
		place._renderMode = BitStreamReader.GetUInt16LittleEndian(buf, 2);
		TransformState matrix;
		matrix = default(TransformState);
		if (!ctx.ReadMatrix(ref matrix, ref readBytes)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		place._strokePaint = matrix;
		if (len > readBytes) {
			ColorTransform4 transform;
			transform = default(ColorTransform4);
			if (!ctx.ReadColorTransform(ref transform)) {
				return ManifestStrings.ResolveString(ErrFile);
			}
			place._fillPaint = transform;
		}
		data = place;
		return null;
	}

	/// <summary>
	/// A flag byte and a 16-bit value, then the flag-driven placement fields, then clip actions if
	/// flagged. len is reduced by the three header bytes, with a minimum of 0.
	/// </summary>
	private static string ReadPlaceObject2(RecordParser ctx, ref ElementHolder data, uint len) {
		BitStreamReader rd = ctx.m_reader;
		byte[] buf = ctx.m_buf;
		if (rd.ReadRaw(buf, 0, 3) != 3) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		var place = new NodeKindRecord();
		place.Target.SetByte(buf[0]);
		place._renderMode = BitStreamReader.GetUInt16LittleEndian(buf, 1);
		string err = ctx.ReadPlacement(place, len <= 3u ? 0u : len - 3u);
		if (err != null) {
			return err;
		}
		if (place.Target.GetHasClipActions()) {
			err = ctx.ReadClipActions(ref place.Format);
			if (err != null) {
				return err;
			}
		}
		data = place;
		return null;
	}

	/// <summary>
	/// A 16-bit flag word and a 16-bit value, then an optional name, the placement fields, filters,
	/// blend mode, cache byte and clip actions, all gated by flags and read in this order. The name
	/// is present when the class-name flag is set, or when both the image and character flags are.
	/// </summary>
	private static string ReadPlaceObject3(RecordParser ctx, ref ElementHolder data, uint len) {
		BitStreamReader rd = ctx.m_reader;
		byte[] buf = ctx.m_buf;
		if (rd.ReadRaw(buf, 0, 4) != 4) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		var place = new ObjectRecord();
		place.Target.SetUShort(BitStreamReader.GetUInt16LittleEndian(buf, 0));
		place._renderMode = BitStreamReader.GetUInt16LittleEndian(buf, 2);
		if (place.Target.GetHasClassName() || place.Target.GetHasImage() && place.Target.GetHasCharacter()) {
			if (!ctx.ReadStringInStream(ref place.Name)) {
				return ManifestStrings.ResolveString(ErrFile);
			}
		}
		string err = ctx.ReadPlacement(place, len <= 4u ? 0u : len - 4u);
		if (err != null) {
			return err;
		}
		if (place.Target.GetHasFilters()) {
			err = ctx.ReadFilterList(ref place.Items);
			if (err != null) {
				return err;
			}
		}
		if (place.Target.GetHasBlendMode()) {
			if (rd.ReadRaw(buf, 0, 1) != 1) {
				return ManifestStrings.ResolveString(ErrFile);
			}
			place.Parent = (FilterMode)buf[0];
		}
		if (place.Target.GetHasCacheAsBitmap() && !ctx.ReadByte(ref place.Flags)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		if (place.Target.GetHasClipActions()) {
			err = ctx.ReadClipActions(ref place.Format);
			if (err != null) {
				return err;
			}
		}
		data = place;
		return null;
	}

	/// <summary>
	/// Reads the optional placement fields in stream order, each gated by its flag, and stops with
	/// ErrFile at the first short read; the character id is resolved through m_getCode.
	/// </summary>
	private string ReadPlacement(BaseOperand place, uint len) {
		if (place.Target.GetHasCharacter()) {
			ushort id = 0;
			if (!ReadUInt16(ref id)) {
				return ManifestStrings.ResolveString(ErrFile);
			}
			place._painter = m_getCode(id) as GeometryBase;
		}
		if (place.Target.GetHasMatrix()) {
			TransformState matrix;
			matrix = default(TransformState);
			if (!ReadMatrix(ref matrix)) {
				return ManifestStrings.ResolveString(ErrFile);
			}
			place._strokePaint = matrix;
		}
		if (place.Target.GetHasColorTransform() && !ReadColorTransformWithAlpha(ref place._fillPaint)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		if (place.Target.GetHasRatio() && !ReadUInt16(ref place.Width)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		if (place.Target.GetHasName() && !ReadStringInStream(ref place.Label)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		if (place.Target.GetHasClipDepth() && !ReadUInt16(ref place.Height)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		return null;
	}

	private string ReadFilterList(ref IDocumentHolder[] filters) {
		int num = 0;
		return ReadFilterList(ref filters, ref num);
	}

	/// <summary>
	/// A count byte, then per filter a kind byte and its body. readBytes grows by the kind byte
	/// plus the body, e.g. 24 for a drop shadow (1 + 23). An unknown kind fails with ErrCorrupted;
	/// count 0 yields an empty array.
	/// </summary>
	private string ReadFilterList(ref IDocumentHolder[] filters, ref int readBytes) {
		uint i;
		byte count = 0;
		if (!ReadByte(ref count)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		readBytes++;
		filters = new IDocumentHolder[count];
		for (i = 0u; i < count; i++) {
			if (m_reader.ReadRaw(m_buf, 0, 1) != 1) {
				return ManifestStrings.ResolveString(ErrFile);
			}
			switch ((ElementKind3)m_buf[0]) {
			case ElementKind3.DropShadow: {
				if (m_reader.ReadRaw(m_buf, 0, 23) != 23) {
					return ManifestStrings.ResolveString(ErrFile);
				}
				var shadow = new RenderContext();
				shadow.Target = DecodeRgba(m_buf, 0);
				shadow.StartExtent.Raw = BitStreamReader.GetInt32LittleEndian(m_buf, 4);
				shadow.EndExtent.Raw = BitStreamReader.GetInt32LittleEndian(m_buf, 8);
				shadow.Primary.Raw = BitStreamReader.GetInt32LittleEndian(m_buf, 12);
				shadow.Secondary.Raw = BitStreamReader.GetInt32LittleEndian(m_buf, 16);
				shadow.Gap.Raw = BitStreamReader.GetInt16LittleEndian(m_buf, 20);
				shadow.Flags.SetValue(m_buf[22]);
				filters[(int)i] = shadow;
				readBytes += 24;
				break;
			}
			case ElementKind3.Blur: {
				if (m_reader.ReadRaw(m_buf, 0, 9) != 9) {
					return ManifestStrings.ResolveString(ErrFile);
				}
				var blur = new ColorTuning();
				blur.HueCurve.Raw = BitStreamReader.GetInt32LittleEndian(m_buf, 0);
				blur.SaturationCurve.Raw = BitStreamReader.GetInt32LittleEndian(m_buf, 4);
				blur.LuminanceSource.SetValue(m_buf[8]);
				filters[(int)i] = blur;
				readBytes += 10;
				break;
			}
			case ElementKind3.Glow: {
				if (m_reader.ReadRaw(m_buf, 0, 15) != 15) {
					return ManifestStrings.ResolveString(ErrFile);
				}
				var glow = new DocumentPageInfo();
				glow.Frame = DecodeRgba(m_buf, 0);
				glow.StartExtent.Raw = BitStreamReader.GetInt32LittleEndian(m_buf, 4);
				glow.EndExtent.Raw = BitStreamReader.GetInt32LittleEndian(m_buf, 8);
				glow.Gap.Raw = BitStreamReader.GetInt16LittleEndian(m_buf, 12);
				glow.Flags.SetValue(m_buf[14]);
				filters[(int)i] = glow;
				readBytes += 16;
				break;
			}
			case ElementKind3.Bevel: {
				if (m_reader.ReadRaw(m_buf, 0, 27) != 27) {
					return ManifestStrings.ResolveString(ErrFile);
				}
				var bevel = new ScaleLinePair();
				bevel.startPoint = DecodeRgba(m_buf, 0);
				bevel.endPoint = DecodeRgba(m_buf, 4);
				bevel.StartExtent.Raw = BitStreamReader.GetInt32LittleEndian(m_buf, 8);
				bevel.EndExtent.Raw = BitStreamReader.GetInt32LittleEndian(m_buf, 12);
				bevel.Primary.Raw = BitStreamReader.GetInt32LittleEndian(m_buf, 16);
				bevel.Secondary.Raw = BitStreamReader.GetInt32LittleEndian(m_buf, 20);
				bevel.Gap.Raw = BitStreamReader.GetInt16LittleEndian(m_buf, 24);
				bevel.Flags.SetValue(m_buf[26]);
				filters[(int)i] = bevel;
				readBytes += 28;
				break;
			}
			// ReadGradientFilter already adds its own count byte and body; the extra 1 is this
			// filter's kind byte.
			case ElementKind3.GradientGlow: {
				var gradientGlow = new KindProvider();
				if (!ReadGradientFilter(gradientGlow, ref readBytes)) {
					return ManifestStrings.ResolveString(ErrFile);
				}
				filters[(int)i] = gradientGlow;
				readBytes += 1;
				break;
			}
			// A 10-byte header (column count, row count, two floats), then cols × rows floats, an
			// RGBA colour and a mode byte. Element (x, y) is at 4 × (x + cols × y), so rows are
			// stored one after another. Example: 3 columns and 2 rows give 24 matrix bytes, n =
			// 29, and readBytes += 40.
			case ElementKind3.Convolution: {
				if (m_reader.ReadRaw(m_buf, 0, 10) != 10) {
					return ManifestStrings.ResolveString(ErrFile);
				}
				byte cols = m_buf[0];
				byte rows = m_buf[1];
				var convolution = new TextureLayer();
				convolution.OffsetX = BitStreamReader.GetSingle(m_buf, 2);
				convolution.OffsetY = BitStreamReader.GetSingle(m_buf, 6);
				// Both counts are single bytes, so n is at most 4 × 255 × 255 + 5 and m_buf grows
				// to fit.
				int matrixBytes = 4 * rows * cols;
				int n = matrixBytes + 5;
				if (m_buf.Length < n) {
					m_buf = new byte[n];
				}
				if (m_reader.ReadRaw(m_buf, 0, n) != n) {
					return ManifestStrings.ResolveString(ErrFile);
				}
				float[,] values = new float[cols, rows];
				for (int x = 0; x < cols; x++) {
					for (int y = 0; y < rows; y++) {
						values[x, y] = BitStreamReader.GetSingle(m_buf, 4 * (x + cols * y));
					}
				}
				convolution.Transform = values;
				convolution.Color = DecodeRgba(m_buf, matrixBytes);
				convolution.Mode.SetRawValue(m_buf[matrixBytes + 4]);
				filters[(int)i] = convolution;
				readBytes += 11 + n;
				break;
			}
			case ElementKind3.ColorMatrix: {
				// Kind byte plus the 80-byte matrix.
				var colorMatrix = new ContentHolder();
				if (!ReadColorMatrix(ref colorMatrix.Content)) {
					return ManifestStrings.ResolveString(ErrFile);
				}
				filters[(int)i] = colorMatrix;
				readBytes += 81;
				break;
			}
			case ElementKind3.GradientBevel: {
				var gradientBevel = new ConstantKindProvider();
				if (!ReadGradientFilter(gradientBevel, ref readBytes)) {
					return ManifestStrings.ResolveString(ErrFile);
				}
				filters[(int)i] = gradientBevel;
				readBytes += 1;
				break;
			}
			default:
				return ManifestStrings.ResolveString(ErrCorrupted);
			}
		}
		return null;
	}

	/// <summary>
	/// A count byte c, then c RGBA colours, then c position bytes, then 19 bytes of four Int32
	/// fields, one Int16 and a flag byte. Example: c 3 reads 15 + 19 = 34 bytes, with colours at 0,
	/// 4 and 8, positions at 12-14 and the fields from 15; readBytes grows by 35.
	/// </summary>
	private bool ReadGradientFilter(ContainerBase filter, ref int readBytes) {
		int colorBytes, size;
		byte count = 0;
		if (!ReadByte(ref count)) {
			return false;
		}
		colorBytes = 5 * count;
		size = colorBytes + 19;
		if (m_buf.Length < size) {
			m_buf = new byte[size];
		}
		if (m_reader.ReadRaw(m_buf, 0, size) != size) {
			return false;
		}
		PositionedValue[] stops = new PositionedValue[count];
		for (int i = 0; i < count; i++) {
			stops[i].Color = DecodeRgba(m_buf, 4 * i);
			stops[i].Position = m_buf[4 * count + i];
		}
		filter.Items = stops;
		filter.StartExtent.Raw = BitStreamReader.GetInt32LittleEndian(m_buf, colorBytes);
		filter.EndExtent.Raw = BitStreamReader.GetInt32LittleEndian(m_buf, 4 + colorBytes);
		filter.Primary.Raw = BitStreamReader.GetInt32LittleEndian(m_buf, 8 + colorBytes);
		filter.Secondary.Raw = BitStreamReader.GetInt32LittleEndian(m_buf, 12 + colorBytes);
		filter.Gap.Raw = BitStreamReader.GetInt16LittleEndian(m_buf, 16 + colorBytes);
		filter.Flags.SetValue(m_buf[18 + colorBytes]);
		readBytes += 1 + size;
		return true;
	}

	/// <summary>
	/// A 16-bit character id resolved through m_getCode and a 16-bit index.
	/// </summary>
	private static string ReadRemoveObject(RecordParser ctx, ref ElementHolder data, uint len) {
		BitStreamReader rd = ctx.m_reader;
		byte[] buf = ctx.m_buf;
		if (rd.ReadRaw(buf, 0, 4) != 4) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		var remove = new SpecialCodeRecord();
		remove.Owner = ctx.m_getCode(BitStreamReader.GetUInt16LittleEndian(buf, 0)) as GeometryBase;
		remove.Index = BitStreamReader.GetUInt16LittleEndian(buf, 2);
		data = remove;
		return null;
	}

	/// <summary>
	/// Only the 16-bit index.
	/// </summary>
	private static string ReadRemoveObject2(RecordParser ctx, ref ElementHolder data, uint len) {
		var remove = new TypeCodeOperator();
		if (!ctx.ReadUInt16(ref remove.Index)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		data = remove;
		return null;
	}

	/// <summary>
	/// The first offset-table entry, halved, gives the glyph count because the table holds one
	/// 16-bit entry per glyph and the first glyph starts right after it. Example: first entry 10
	/// means 5 glyphs, and the other 8 table bytes are read to move past the table. Glyph paths are
	/// then read in sequence.
	/// </summary>
	private static string ReadFont(RecordParser ctx, ref ElementHolder data, uint len) {
		byte[] buf;
		GeometryNode font;
		ushort firstOffset;
		int glyphCount;
		byte[] offsets;
		BitStreamReader rd = ctx.m_reader;
		buf = ctx.m_buf;
		if (rd.ReadRaw(buf, 0, 4) != 4) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		font = new GeometryNode();
		font.Index = BitStreamReader.GetUInt16LittleEndian(buf, 0);
		firstOffset = BitStreamReader.GetUInt16LittleEndian(buf, 2);
		glyphCount = firstOffset / 2;
		font.ChildLists = new List<PathBuilder2>[glyphCount];
		if (glyphCount > 0) {
			offsets = new byte[firstOffset];
			// The first entry was already read into buf, so it is copied rather than read again.
			offsets[0] = buf[2];
			offsets[1] = buf[3];
			if (rd.ReadRaw(offsets, 2, firstOffset - 2) != firstOffset - 2) {
				return ManifestStrings.ResolveString(ErrFile);
			}
			try {
				for (int i = 0; i < glyphCount; i++) {
					string err = ctx.m_recordReader.ReadPathsWithDefaultPaint(ref font.ChildLists[i], ctx.m_recordReader.GetPackedRecordReader());
					if (err != null) {
						return err;
					}
					font.ChildLists[i].TrimExcess();
				}
			} finally {
				ctx.m_recordReader.Reset();
			}
		}
		data = font;
		return null;
	}

	/// <summary>
	/// Layout: a font id, a name length byte, the name, a flag byte, then one code per glyph. The
	/// code count comes from the referenced font, so the font must already be resolvable; a missing
	/// font fails with ErrCorrupted after name and flags are read. The info is attached only if the
	/// font has none yet.
	/// </summary>
	private static string ReadFontInfo(RecordParser ctx, ref ElementHolder data, uint len) {
		BitStreamReader rd = ctx.m_reader;
		byte[] buf = ctx.m_buf;
		if (rd.ReadRaw(buf, 0, 3) != 3) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		var font = ctx.m_getCode(BitStreamReader.GetUInt16LittleEndian(buf, 0)) as GeometryNode;
		var info = new GeometryNode.LineNode();
		if (buf[2] > 0 && !ctx.ReadStringInStream(ref info.label, buf[2])) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		if (rd.ReadRaw(buf, 0, 1) != 1) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		info.position.SetByte(buf[0]);
		if (font == null) {
			return ManifestStrings.ResolveString(ErrCorrupted);
		}
		if (!ctx.ReadCharArray(ref info.symbols, font.ChildLists.Length, info.position.IsWideCode())) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		if (font != null && font.innerNode == null) {
			font.innerNode = info;
		}
		data = info;
		return null;
	}

	/// <summary>
	/// Like ReadFontInfo, but the font is checked before anything else is read, an extra tag byte
	/// follows the flags, and the info always replaces the font's current one.
	/// </summary>
	private static string ReadFontInfo2(RecordParser ctx, ref ElementHolder data, uint len) {
		byte[] buf;
		GeometryNode.TaggedByteNode info;
		GeometryNode font;
		BitStreamReader rd = ctx.m_reader;
		buf = ctx.m_buf;
		if (rd.ReadRaw(buf, 0, 3) != 3) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		font = ctx.m_getCode(BitStreamReader.GetUInt16LittleEndian(buf, 0)) as GeometryNode;
		if (font == null) {
			return ManifestStrings.ResolveString(ErrCorrupted);
		}
		info = new GeometryNode.TaggedByteNode();
		if (buf[2] > 0 && !ctx.ReadStringInStream(ref info.label, buf[2])) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		if (rd.ReadRaw(buf, 0, 2) != 2) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		info.position.SetByte(buf[0]);
		info.tag = buf[1];
		if (!ctx.ReadCharArray(ref info.symbols, font.ChildLists.Length, info.position.IsWideCode())) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		font.innerNode = info;
		data = info;
		return null;
	}

	/// <summary>
	/// Differs from ReadFont3 only in the node type and the record format passed for the glyph
	/// paths.
	/// </summary>
	private static string ReadFont2(RecordParser ctx, ref ElementHolder data, uint len) {
		var font = new NodeKindLiteral();
		string err = ctx.ReadFontBody(font, len, ctx.m_recordReader.GetWideRecordReader());
		if (err != null) {
			return err;
		}
		data = font;
		return null;
	}

	private static string ReadFont3(RecordParser ctx, ref ElementHolder data, uint len) {
		var font = new InlineScanner();
		string err = ctx.ReadFontBody(font, len, ctx.m_recordReader.GetWideIndexedReader());
		if (err != null) {
			return err;
		}
		data = font;
		return null;
	}

	/// <summary>
	/// A 5-byte head (id, flags, mode, name length), the name, and a 16-bit glyph count. With
	/// glyphs come an offset table, glyph paths, a code table and optional layout data. The layout
	/// fields are always decoded from m_buf offsets 4 to 11, whichever branch filled them.
	/// </summary>
	private string ReadFontBody(ScannerBase font, uint len, RecordReader.RecordReaderBase format) {
		if (m_reader.ReadRaw(m_buf, 0, 5) != 5) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		font.Index = BitStreamReader.GetUInt16LittleEndian(m_buf, 0);
		font.Source.SetByte(m_buf[2]);
		font.Mode = m_buf[3];
		if (m_buf[4] > 0 && !ReadStringInStream(ref font.Text, m_buf[4])) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		ushort kerningCount;
		ushort glyphCount = 0;
		if (!ReadUInt16(ref glyphCount)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		font.ChildLists = new List<PathBuilder2>[glyphCount];
		if (glyphCount <= 0) {
			if (font.Source.HasLayoutFlag()) {
				if (font.Source.IsWideOffset()) {
					// No glyphs: a wide code-table offset (4 bytes) fills m_buf 0-3, while a
					// narrow one (2 bytes) is read at 2 so it fills 2-3. In both cases the layout
					// fields that follow land at offsets 4 to 11.
					if (m_reader.ReadRaw(m_buf, 0, 12) != 12) {
						return ManifestStrings.ResolveString(ErrFile);
					}
				} else {
					if (m_reader.ReadRaw(m_buf, 2, 10) != 10) {
						return ManifestStrings.ResolveString(ErrFile);
					}
				}
			}
		} else {
			bool wideOffsets = font.Source.IsWideOffset();
			// glyphCount + 1 entries, where the last gives the code-table offset. Example: 3
			// glyphs with narrow offsets make an 8-byte table, with the code offset at bytes 6-7.
			int tableSize = wideOffsets ? 4 * (glyphCount + 1) : 2 * (glyphCount + 1);
			byte[] offsets = new byte[tableSize];
			if (m_reader.ReadRaw(offsets, 0, tableSize) != tableSize) {
				return ManifestStrings.ResolveString(ErrFile);
			}
			uint codeTableOffset = wideOffsets ? BitStreamReader.GetUInt32LittleEndian(offsets, tableSize - 4) : BitStreamReader.GetUInt16LittleEndian(offsets, tableSize - 2);
			uint position;
			try {
				// Positions are counted from the start of the offset table, matching
				// codeTableOffset.
				m_recordReader.SetPosition((uint)tableSize);
				for (int i = 0; i < glyphCount; i++) {
					string err = m_recordReader.ReadPathsWithDefaultPaint(ref font.ChildLists[i], format);
					if (err != null) {
						return err;
					}
					font.ChildLists[i].TrimExcess();
				}
				position = m_recordReader.GetPosition();
			} finally {
				m_recordReader.Reset();
			}
			// Skips padding before the code table, or fails if the glyph paths ran past it.
			if (position != codeTableOffset) {
				if (position > codeTableOffset) {
					return ManifestStrings.ResolveString(ErrCorrupted);
				}
				if (!m_reader.SkipOrReadBytes(ref m_buf, codeTableOffset - position)) {
					return ManifestStrings.ResolveString(ErrFile);
				}
			}
			if (!ReadCharArray(ref font.Buffer, glyphCount, font.Source.IsWideCode())) {
				return ManifestStrings.ResolveString(ErrFile);
			}
			// The three 16-bit layout fields go to m_buf 4-9, matching the no-glyph branch; the
			// kerning count is read on its own further down.
			if (font.Source.HasLayoutFlag() && m_reader.ReadRaw(m_buf, 4, 6) != 6) {
				return ManifestStrings.ResolveString(ErrFile);
			}
		}
		if (font.Source.HasLayoutFlag()) {
			var layout = new TableHeader();
			layout.MajorVersion = BitStreamReader.GetInt16LittleEndian(m_buf, 4);
			layout.MinorVersion = BitStreamReader.GetInt16LittleEndian(m_buf, 6);
			layout.Count = BitStreamReader.GetInt16LittleEndian(m_buf, 8);
			kerningCount = 0;
			if (glyphCount <= 0) {
				kerningCount = BitStreamReader.GetUInt16LittleEndian(m_buf, 10);
			} else {
				if (!ReadInt16Array(ref layout.Offsets, glyphCount)) {
					return ManifestStrings.ResolveString(ErrFile);
				}
				Bounds2[] bounds = new Bounds2[glyphCount];
				for (int i = 0; i < glyphCount; i++) {
					if (!ReadRect(ref bounds[i])) {
						return ManifestStrings.ResolveString(ErrFile);
					}
				}
				layout.Items = bounds;
				if (!ReadUInt16(ref kerningCount)) {
					return ManifestStrings.ResolveString(ErrFile);
				}
			}
			if (kerningCount > 0) {
				TableHeader.Record[] records = new TableHeader.Record[kerningCount];
				if (font.Source.IsWideCode()) {
					// Wide kerning records are 6 bytes (two 16-bit codes and a value), read at
					// most 1365 per chunk (8190 bytes); narrow records are 4 bytes, at most 2048
					// per chunk.
					ushort chunk = Math.Min((ushort)1365, kerningCount);
					int chunkBytes = 6 * chunk;
					if (m_buf.Length < chunkBytes) {
						m_buf = new byte[chunkBytes];
					}
					int index = 0;
					while (true) {
						if (m_reader.ReadRaw(m_buf, 0, chunkBytes) != chunkBytes) {
							return ManifestStrings.ResolveString(ErrFile);
						}
						for (int x = 0; x < chunkBytes; x += 6) {
							records[index].First = (char)BitStreamReader.GetUInt16LittleEndian(m_buf, x);
							records[index].Last = (char)BitStreamReader.GetUInt16LittleEndian(m_buf, x + 2);
							records[index].Value = BitStreamReader.GetInt16LittleEndian(m_buf, x + 4);
							index++;
						}
						if (index >= kerningCount) {
							break;
						}
						if (chunk > kerningCount - index) {
							chunk = (ushort)(kerningCount - index);
							chunkBytes = 6 * chunk;
						}
					}
				} else {
					ushort chunk = Math.Min((ushort)2048, kerningCount);
					int chunkBytes = 4 * chunk;
					if (m_buf.Length < chunkBytes) {
						m_buf = new byte[chunkBytes];
					}
					int index = 0;
					while (true) {
						if (m_reader.ReadRaw(m_buf, 0, chunkBytes) != chunkBytes) {
							return ManifestStrings.ResolveString(ErrFile);
						}
						for (int x = 0; x < chunkBytes; x += 4) {
							records[index].First = (char)m_buf[x];
							records[index].Last = (char)m_buf[x + 1];
							records[index].Value = BitStreamReader.GetInt16LittleEndian(m_buf, x + 2);
							index++;
						}
						if (index >= kerningCount) {
							break;
						}
						if (chunk > kerningCount - index) {
							chunk = (ushort)(kerningCount - index);
							chunkBytes = 4 * chunk;
						}
					}
				}
				layout.Ranges = records;
			}
			font.Context = layout;
		}
		return null;
	}

	private static string ReadText(RecordParser ctx, ref ElementHolder data, uint len) {
		var text = new TypeTagElement();
		string err = ctx.ReadTextBody(text, len, ctx.m_recordReader.GetPackedRecordReader());
		if (err != null) {
			return err;
		}
		data = text;
		return null;
	}

	private static string ReadText2(RecordParser ctx, ref ElementHolder data, uint len) {
		var text = new FixedKindProvider();
		string err = ctx.ReadTextBody(text, len, ctx.m_recordReader.GetWideRecordReader());
		if (err != null) {
			return err;
		}
		data = text;
		return null;
	}

	/// <summary>
	/// A 16-bit id, a bounds rectangle, a matrix and three bytes: glyph-index width, advance width
	/// and the first run's flag byte. Runs are read until a zero flag byte. If both widths are zero
	/// no run is read, and ReadTag skips what remains.
	/// </summary>
	private string ReadTextBody(MappingNodeBase text, uint len, RecordReader.RecordReaderBase colorFormat) {
		if (!ReadUInt16(ref text.Index)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		if (!ReadRect(ref text.target)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		if (!ReadMatrix(ref text.style)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		if (m_reader.ReadRaw(m_buf, 0, 3) != 3) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		ushort indexBits = m_buf[0];
		ushort advanceBits = m_buf[1];
		ushort entryBits = (ushort)(indexBits + advanceBits);
		List<TextRun> runs = new List<TextRun>();
		if (m_buf[2] != 0 && entryBits > 0) {
			byte flags = m_buf[2];
			int colorSize = colorFormat.GetRecordSize();
			ushort maxPerChunk;
			int rem = entryBits % 8;
			// Caps a chunk at about 65536 bits: entryBits 16 gives 4096 entries per chunk and
			// entryBits 13 gives 65529 / 13 = 5040.
			if (rem == 0 || rem == 4) {
				maxPerChunk = (ushort)(65536 / entryBits);
			} else {
				maxPerChunk = (ushort)(65529 / entryBits);
			}
			do {
				TextRun run = new TextRun();
				run.Owner.FromByte(flags);
				// The 1 is the glyph-count byte. The font flag adds 4 because it brings a font id
				// and a 16-bit value that come in different places.
				int headerSize = 1;
				if (run.Owner.HasXFlag()) {
					headerSize += 2;
				}
				if (run.Owner.HasYFlag()) {
					headerSize += 2;
				}
				if (run.Owner.HasColorFlag()) {
					headerSize += colorSize;
				}
				if (run.Owner.HasFontFlag()) {
					headerSize += 4;
				}
				if (m_reader.ReadRaw(m_buf, 0, headerSize) != headerSize) {
					return ManifestStrings.ResolveString(ErrFile);
				}
				// Stream order is font id, colour, x, y, font value, then glyph count. Example:
				// font and x flags give headerSize 7, with the id at 0-1, x at 2-3, the value at
				// 4-5 and the count at 6.
				int pos = 0;
				if (run.Owner.HasFontFlag()) {
					run.Content = m_getCode(BitStreamReader.GetUInt16LittleEndian(m_buf, 0)) as LayerBase;
					pos = 2;
				}
				if (run.Owner.HasColorFlag()) {
					run.Layout = colorFormat.ReadCoordinate(m_buf, pos);
					pos += colorSize;
				}
				if (run.Owner.HasXFlag()) {
					run.Metrics.First = BitStreamReader.GetInt16LittleEndian(m_buf, pos);
					pos += 2;
				}
				if (run.Owner.HasYFlag()) {
					run.Metrics.Second = BitStreamReader.GetInt16LittleEndian(m_buf, pos);
					pos += 2;
				}
				if (run.Owner.HasFontFlag()) {
					run.Count = BitStreamReader.GetUInt16LittleEndian(m_buf, pos);
					pos += 2;
				}
				ushort glyphCount = m_buf[pos];
				TextRun.GlyphEntry[] glyphs = new TextRun.GlyphEntry[glyphCount];
				if (glyphCount > 0) {
					ushort chunk = Math.Min(maxPerChunk, glyphCount);
					int chunkBits = entryBits * chunk;
					int chunkBytes = (chunkBits + 7) / 8;
					if (m_buf.Length < chunkBytes) {
						m_buf = new byte[chunkBytes];
					}
					int index = 0;
					int bitPos = 0;
					int loaded = 0;
					while (true) {
						int endBit = bitPos + chunkBits;
						if (!m_reader.AlignToByte(m_buf, ref loaded, endBit)) {
							return ManifestStrings.ResolveString(ErrFile);
						}
						// A width over 32 bits is read only as its trailing 32 bits; the branches
						// differ only in which field gets that treatment.
						if (indexBits <= 32 && advanceBits <= 32) {
							while (bitPos < endBit) {
								glyphs[index].CharIndex = BitStreamReader.GetUnsignedBits(m_buf, bitPos, indexBits);
								glyphs[index].Width = BitStreamReader.GetSignedBits(m_buf, bitPos + indexBits, advanceBits);
								index++;
								bitPos += entryBits;
							}
						} else if (indexBits <= 32) {
							while (bitPos < endBit) {
								glyphs[index].CharIndex = BitStreamReader.GetUnsignedBits(m_buf, bitPos, indexBits);
								glyphs[index].Width = BitStreamReader.GetSignedBits(m_buf, bitPos + indexBits + (advanceBits - 32), 32);
								index++;
								bitPos += entryBits;
							}
						} else if (advanceBits <= 32) {
							while (bitPos < endBit) {
								glyphs[index].CharIndex = BitStreamReader.GetUnsignedBits(m_buf, bitPos + (indexBits - 32), 32);
								glyphs[index].Width = BitStreamReader.GetSignedBits(m_buf, bitPos + indexBits, advanceBits);
								index++;
								bitPos += entryBits;
							}
						} else {
							while (bitPos < endBit) {
								glyphs[index].CharIndex = BitStreamReader.GetUnsignedBits(m_buf, bitPos + (indexBits - 32), 32);
								glyphs[index].Width = BitStreamReader.GetSignedBits(m_buf, bitPos + indexBits + (advanceBits - 32), 32);
								index++;
								bitPos += entryBits;
							}
						}
						if (index >= glyphCount) {
							break;
						}
						if (chunk > glyphCount - index) {
							chunk = (ushort)(glyphCount - index);
							chunkBits = entryBits * chunk;
						}
						// loaded covers the bytes spanned by the bits read so far, so after
						// removing the fully used bytes it is 1 when a byte is partly used, and
						// that byte moves to index 0. Example: 65 bits read from nine bytes leaves
						// loaded 1, m_buf[0] = m_buf[8] and bitPos 1.
						loaded -= bitPos / 8;
						if (bitPos % 8 != 0) {
							m_buf[loaded - 1] = m_buf[bitPos / 8];
						}
						bitPos %= 8;
					}
				}
				run.Glyphs = glyphs;
				runs.Add(run);
				if (!ReadByte(ref flags)) {
					return ManifestStrings.ResolveString(ErrFile);
				}
			} while (flags != 0);
			runs.TrimExcess();
		}
		text.segments = runs;
		return null;
	}

	/// <summary>
	/// A 16-bit id, a bounds rectangle, a 16-bit flag word, then one block of optional fields whose
	/// size comes from the flags, then the variable name and, if flagged, the initial text.
	/// Example: font and colour flags make an 8-byte block.
	/// </summary>
	private static string ReadEditText(RecordParser ctx, ref ElementHolder data, uint len) {
		FieldBinding field;
		int pos;
		byte[] buf;
		int size;
		BitStreamReader rd = ctx.m_reader;
		buf = ctx.m_buf;
		if (rd.ReadRaw(buf, 0, 2) != 2) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		field = new FieldBinding();
		field.Index = BitStreamReader.GetUInt16LittleEndian(buf, 0);
		if (!ctx.ReadRect(ref field.Operand)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		if (rd.ReadRaw(buf, 0, 2) != 2) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		field.Context.SetBits(BitStreamReader.GetUInt16LittleEndian(buf, 0));
		size = 0;
		if (field.Context.GetHasFont()) {
			size += 4;
		}
		if (field.Context.GetHasColor()) {
			size += 4;
		}
		if (field.Context.GetHasMaxLength()) {
			size += 2;
		}
		if (field.Context.GetHasLayout()) {
			// Layout is 9 bytes: an alignment byte and four 16-bit values.
			size += 9;
		}
		if (rd.ReadRaw(buf, 0, size) != size) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		pos = 0;
		if (field.Context.GetHasFont()) {
			field.Scope = ctx.m_getCode(BitStreamReader.GetUInt16LittleEndian(buf, 0)) as ScannerBase;
			field.OperandKind = BitStreamReader.GetUInt16LittleEndian(buf, 2);
			pos = 4;
		}
		if (field.Context.GetHasColor()) {
			field.Color = DecodeRgba(buf, pos);
			pos += 4;
		} else {
			// Without the colour flag the field colour defaults to black.
			field.Color = Color32.Black();
		}
		if (field.Context.GetHasMaxLength()) {
			field.SourceKind = BitStreamReader.GetUInt16LittleEndian(buf, pos);
			pos += 2;
		}
		if (field.Context.GetHasLayout()) {
			field.Style = (ParagraphAlign)buf[pos];
			pos += 1;
			field.LeftMargin = BitStreamReader.GetUInt16LittleEndian(buf, pos);
			pos += 2;
			field.RightMargin = BitStreamReader.GetUInt16LittleEndian(buf, pos);
			pos += 2;
			field.Indent = BitStreamReader.GetUInt16LittleEndian(buf, pos);
			pos += 2;
			field.Leading = BitStreamReader.GetInt16LittleEndian(buf, pos);
		}
		if (!ctx.ReadStringInStream(ref field.VariableName)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		if (field.Context.GetHasText() && !ctx.ReadStringInStream(ref field.InitialText)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		field.Owner = ctx.m_document;
		data = field;
		return null;
	}

	/// <summary>
	/// Disposes the underlying stream and detaches it, so a later call skips that step, then drops
	/// buffers and callbacks and disposes both helpers.
	/// </summary>
	public void Dispose() {
		if (m_reader.GetStream() != null) {
			m_reader.GetStream().Dispose();
			m_reader.SetStream(null);
		}
		m_buf = null;
		m_tBuf = null;
		m_encoding = null;
		m_getCode = null;
		m_readElement = null;
		m_recordReader.Dispose();
		m_shapeReader.Dispose();
	}

	public BitStreamReader GetReader() {
		return m_reader;
	}

	public void SetReader(BitStreamReader r) {
		m_reader = r;
	}

	/// <summary>
	/// Returns the current scratch array. Array readers here may replace m_buf, so a caller holding
	/// this reference should fetch it again after such reads.
	/// </summary>
	internal byte[] GetBytes() {
		return m_buf;
	}

	internal void SetBuf(byte[] arr) {
		m_buf = arr;
	}

	public byte GetVersion() {
		return m_oldVer;
	}

	/// <summary>
	/// The version chooses the string encoding and the clip-action header widths for records read
	/// afterwards.
	/// </summary>
	public void SetVersion(byte b) {
		m_oldVer = b;
	}

	public Encoding GetEncoding() {
		return m_encoding;
	}

	/// <summary>
	/// Used for strings only while the version is below 6.
	/// </summary>
	public void SetEncoding(Encoding e) {
		m_encoding = e;
	}

	public ScriptDocument GetDocument() {
		return m_document;
	}

	public void SetDocument(ScriptDocument document) {
		m_document = document;
	}

	public RecordParser.ObjectResolver GetObjectResolver() {
		return m_getCode;
	}

	public void SetObjectResolver(RecordParser.ObjectResolver func) {
		m_getCode = func;
	}

	public RecordParser.ElementReader GetElementReader() {
		return m_readElement;
	}

	public void SetElementReader(RecordParser.ElementReader func) {
		m_readElement = func;
	}

	public RecordParser.ValueSink GetValueSink() {
		return m_valueSink;
	}

	public void SetValueSink(RecordParser.ValueSink func) {
		m_valueSink = func;
	}

	/// <summary>
	/// Reads 8 header bytes. Bytes 1 and 2 must match fixed values, and byte 0 must be one of two
	/// accepted values, which sets IsVisible to false or true. Byte 3 goes to Alpha and bytes 4-7
	/// to Color. A short read and a bad signature give different error keys.
	/// </summary>
	public string ReadHeader(ref GlyphRunInfo header) {
		if (m_reader.ReadRaw(m_buf, 0, 8) != 8) {
			return ManifestStrings.ResolveString(ErrHeaderRead);
		}
		if (m_buf[2] != 83 || m_buf[1] != 87) {
			return ManifestStrings.ResolveString(ErrHeaderSignature);
		}
		if (m_buf[0] == 70) {
			header.IsVisible = false;
		} else if (m_buf[0] == 67) {
			header.IsVisible = true;
		} else {
			return ManifestStrings.ResolveString(ErrHeaderSignature);
		}
		header.Alpha = m_buf[3];
		header.Color = BitStreamReader.GetUInt32LittleEndian(m_buf, 4);
		return null;
	}

	/// <summary>
	/// A packed rectangle, then two 16-bit fields; readBytes grows by the rectangle's size plus 4.
	/// </summary>
	public string ReadFrameInfo(ref GlyphRunInfo header, ref int readBytes) {
		if (!ReadRect(ref header.Brush, ref readBytes)) {
			return ManifestStrings.ResolveString(ErrFrameInfo);
		}
		if (m_reader.ReadRaw(m_buf, 0, 4) != 4) {
			return ManifestStrings.ResolveString(ErrFrameInfo);
		}
		readBytes += 4;
		header.Offset.Raw = BitStreamReader.GetUInt16LittleEndian(m_buf, 0);
		header.Weight = BitStreamReader.GetUInt16LittleEndian(m_buf, 2);
		return null;
	}

	/// <summary>
	/// Example: code 133 is kind 2 with length 5, and any code whose low six bits are all set reads
	/// a 32-bit length next. The length excludes this header, because the start position is taken
	/// after it. This relies on the stream supporting Position.
	/// </summary>
	public string ReadTag(ref ElementHolder data) {
		uint length;
		string err;
		ElementKind2 kind;
		long consumed;
		ushort code = 0;
		if (!ReadUInt16(ref code)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		kind = (ElementKind2)(code >> 6);
		length = code & 63u;
		if (length == 63u && !ReadUInt32(ref length)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		long start = m_reader.GetStream().Position;
		switch (kind) {
		case ElementKind2.End:
			err = ReadEnd(this, ref data, length);
			break;
		case ElementKind2.ShowFrame:
			err = ReadShowFrame(this, ref data, length);
			break;
		case ElementKind2.SetBackgroundColor:
			err = ReadBackgroundColor(this, ref data, length);
			break;
		case ElementKind2.DefineShape:
			err = ReadShape(this, ref data, length);
			break;
		case ElementKind2.DefineShape2:
			err = ReadShape2(this, ref data, length);
			break;
		case ElementKind2.DefineShape3:
			err = ReadShape3(this, ref data, length);
			break;
		case ElementKind2.DefineShape4:
			err = ReadShape4(this, ref data, length);
			break;
		case ElementKind2.DefineMorphShape:
			err = ReadMorphShape(this, ref data, length);
			break;
		case ElementKind2.DefineMorphShape2:
			err = ReadMorphShape2(this, ref data, length);
			break;
		case ElementKind2.PlaceObject:
			err = ReadPlaceObject(this, ref data, length);
			break;
		case ElementKind2.PlaceObject2:
			err = ReadPlaceObject2(this, ref data, length);
			break;
		case ElementKind2.PlaceObject3:
			err = ReadPlaceObject3(this, ref data, length);
			break;
		case ElementKind2.RemoveObject:
			err = ReadRemoveObject(this, ref data, length);
			break;
		case ElementKind2.RemoveObject2:
			err = ReadRemoveObject2(this, ref data, length);
			break;
		case ElementKind2.DefineFont:
			err = ReadFont(this, ref data, length);
			break;
		case ElementKind2.DefineFontInfo:
			err = ReadFontInfo(this, ref data, length);
			break;
		case ElementKind2.DefineFontInfo2:
			err = ReadFontInfo2(this, ref data, length);
			break;
		case ElementKind2.DefineFont2:
			err = ReadFont2(this, ref data, length);
			break;
		case ElementKind2.DefineFont3:
			err = ReadFont3(this, ref data, length);
			break;
		case ElementKind2.DefineText:
			err = ReadText(this, ref data, length);
			break;
		case ElementKind2.DefineText2:
			err = ReadText2(this, ref data, length);
			break;
		case ElementKind2.DefineEditText:
			err = ReadEditText(this, ref data, length);
			break;
		case ElementKind2.DefineSprite:
			err = ReadSprite(this, ref data, length);
			break;
		case ElementKind2.DefineBits:
			err = ReadBits(this, ref data, length);
			break;
		case ElementKind2.JpegTables:
			err = ReadJpegTables(this, ref data, length);
			break;
		case ElementKind2.DefineBitsJpeg2:
			err = ReadBitsJpeg2(this, ref data, length);
			break;
		case ElementKind2.DefineBitsJpeg3:
			err = ReadBitsJpeg3(this, ref data, length);
			break;
		case ElementKind2.DefineBitsJpeg4:
			err = ReadBitsJpeg4(this, ref data, length);
			break;
		case ElementKind2.DefineBitsLossless:
			err = ReadBitsLossless(this, ref data, length);
			break;
		case ElementKind2.DefineBitsLossless2:
			err = ReadBitsLossless2(this, ref data, length);
			break;
		case ElementKind2.DefineButton:
			err = ReadButton(this, ref data, length);
			break;
		case ElementKind2.DefineButtonCxform:
			err = ReadButtonColorTransform(this, ref data, length);
			break;
		case ElementKind2.DefineButton2:
			err = ReadButton2(this, ref data, length);
			break;
		case ElementKind2.DoAction:
			err = ReadDoAction(this, ref data, length);
			break;
		case ElementKind2.DoInitAction:
			err = ReadDoInitAction(this, ref data, length);
			break;
		case ElementKind2.FrameLabel:
			err = ReadFrameLabel(this, ref data, length);
			break;
		case ElementKind2.ExportAssets:
			err = ReadExportAssets(this, ref data, length);
			break;
		// Unknown kinds are skipped whole and set data to null.
		default:
			err = SkipTag(ref data, length, null);
			break;
		}
		if (err != null) {
			return err;
		}
		consumed = m_reader.GetStream().Position - start;
		// Readers that ignore len or stop early rely on this: a shortfall is skipped, while an
		// overrun or a backward move is reported as corrupted.
		if (consumed != length) {
			if (consumed < 0L || consumed > length) {
				return ManifestStrings.ResolveString(ErrCorrupted);
			}
			if (!m_reader.SkipOrReadBytes(ref m_buf, length - (uint)consumed)) {
				return ManifestStrings.ResolveString(ErrFile);
			}
		}
		return null;
	}

	public bool Skip(uint count) {
		return m_reader.SkipOrReadBytes(ref m_buf, count);
	}

	/// <summary>
	/// Skips length bytes and sets data to value, null for unknown kinds and a shared instance for
	/// end and show-frame records.
	/// </summary>
	private string SkipTag(ref ElementHolder data, uint length, ElementHolder value) {
		if (length > 0u && !m_reader.SkipOrReadBytes(ref m_buf, length)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		data = value;
		return null;
	}

	private static string ReadEnd(RecordParser ctx, ref ElementHolder data, uint len) {
		return ctx.SkipTag(ref data, len, NoneState.Instance);
	}

	private static string ReadShowFrame(RecordParser ctx, ref ElementHolder data, uint len) {
		return ctx.SkipTag(ref data, len, DefaultKindProvider.Instance);
	}

	/// <summary>
	/// A 3-byte colour decoded by DecodeRgb, so the first FromBytes argument is 255.
	/// </summary>
	private static string ReadBackgroundColor(RecordParser ctx, ref ElementHolder data, uint len) {
		var command = new OperatorCommand();
		if (!ctx.ReadRgb(ref command.Payload)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		data = command;
		return null;
	}

	private static string ReadShape(RecordParser ctx, ref ElementHolder data, uint len) {
		return ctx.ReadShapeBody(ref data, len, new ElementKind(), ctx.m_recordReader.GetPackedRecordReader());
	}

	private static string ReadShape2(RecordParser ctx, ref ElementHolder data, uint len) {
		return ctx.ReadShapeBody(ref data, len, new DefaultKindProvider2(), ctx.m_recordReader.GetPackedRecordReaderV2());
	}

	private static string ReadShape3(RecordParser ctx, ref ElementHolder data, uint len) {
		return ctx.ReadShapeBody(ref data, len, new FlagsOperation(), ctx.m_recordReader.GetWideRecordReader());
	}

	/// <summary>
	/// A 16-bit id, a bounds rectangle and the path records in the given format. The path reader is
	/// reset in finally, even on failure.
	/// </summary>
	private string ReadShapeBody(ref ElementHolder data, uint len, OpcodeBase shape, RecordReader.RecordReaderBase format) {
		if (!ReadUInt16(ref shape.Index)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		if (!ReadRect(ref shape.Bounds)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		try {
			string err = m_recordReader.ReadPaths(ref shape.Paths, format);
			if (err != null) {
				return err;
			}
		} finally {
			m_recordReader.Reset();
		}
		shape.Paths.TrimExcess();
		data = shape;
		return null;
	}

	/// <summary>
	/// Like ReadShapeBody, but with a second rectangle and a flag byte before the paths, and the
	/// wide indexed format.
	/// </summary>
	private static string ReadShape4(RecordParser ctx, ref ElementHolder data, uint len) {
		var shape = new ImageResources();
		if (!ctx.ReadUInt16(ref shape.Index)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		if (!ctx.ReadRect(ref shape.Bounds)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		if (!ctx.ReadRect(ref shape.Palette)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		byte flags = 0;
		if (!ctx.ReadByte(ref flags)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		shape.Filter.SetRawValue(flags);
		try {
			string err = ctx.m_recordReader.ReadPaths(ref shape.Paths, ctx.m_recordReader.GetWideIndexedReader());
			if (err != null) {
				return err;
			}
		} finally {
			ctx.m_recordReader.Reset();
		}
		shape.Paths.TrimExcess();
		data = shape;
		return null;
	}

	/// <summary>
	/// A 16-bit id, two rectangles and a 32-bit offset passed to ReadShapes. When no segment list
	/// comes back, data is not assigned and keeps the value the caller passed in.
	/// </summary>
	private static string ReadMorphShape(RecordParser ctx, ref ElementHolder data, uint len) {
		var morph = new MorphShapeTag();
		if (!ctx.ReadUInt16(ref morph.Index)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		if (!ctx.ReadRect(ref morph.LeftBound)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		if (!ctx.ReadRect(ref morph.RightBound)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		uint offset = 0u;
		if (!ctx.ReadUInt32(ref offset)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		try {
			string err = ctx.m_shapeReader.ReadShapes(ref morph.Segments, offset, ctx.m_shapeReader.GetWideFormat());
			if (err != null) {
				return err;
			}
		} finally {
			ctx.m_shapeReader.Reset();
		}
		if (morph.Segments != null) {
			morph.Segments.TrimExcess();
			data = morph;
		}
		return null;
	}

	/// <summary>
	/// Like ReadMorphShape, with two more rectangles and a flag byte before the offset, and the
	/// compact format.
	/// </summary>
	private static string ReadMorphShape2(RecordParser ctx, ref ElementHolder data, uint len) {
		var morph = new RecordDescriptor();
		if (!ctx.ReadUInt16(ref morph.Index)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		if (!ctx.ReadRect(ref morph.LeftBound)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		if (!ctx.ReadRect(ref morph.RightBound)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		if (!ctx.ReadRect(ref morph.PrimaryRef)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		if (!ctx.ReadRect(ref morph.SecondaryRef)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		byte flags = 0;
		if (!ctx.ReadByte(ref flags)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		morph.Stroke.SetRawValue(flags);
		uint offset = 0u;
		if (!ctx.ReadUInt32(ref offset)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		try {
			string err = ctx.m_shapeReader.ReadShapes(ref morph.Segments, offset, ctx.m_shapeReader.GetCompactFormat());
			if (err != null) {
				return err;
			}
		} finally {
			ctx.m_shapeReader.Reset();
		}
		if (morph.Segments != null) {
			morph.Segments.TrimExcess();
			data = morph;
		}
		return null;
	}

	/// <summary>
	/// A 16-bit id and a 16-bit frame count, then nested content handled by m_readElement with len
	/// minus these 4 bytes, at least 0.
	/// </summary>
	private static string ReadSprite(RecordParser ctx, ref ElementHolder data, uint len) {
		byte[] buf = ctx.m_buf;
		if (ctx.m_reader.ReadRaw(buf, 0, 4) != 4) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		var sprite = new StubResolver();
		sprite.Index = BitStreamReader.GetUInt16LittleEndian(buf, 0);
		int frameCount = BitStreamReader.GetUInt16LittleEndian(buf, 2);
		string err = ctx.m_readElement(ref sprite.Reader, ref frameCount, len <= 4u ? 0u : len - 4u);
		if (err != null) {
			return err;
		}
		sprite.Reader.Items.TrimExcess();
		sprite.Writer = ctx.m_document;
		data = sprite;
		return null;
	}

	private static string ReadBits(RecordParser ctx, ref ElementHolder data, uint len) {
		var bits = new ContentStreamSource();
		if (!ctx.ReadUInt16(ref bits.Index)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		// The uint length is cast to int, so a length above int.MaxValue goes negative and is
		// rejected with the other lengths of 2 or less.
		int size = (int)len - 2;
		if (size <= 0) {
			return ManifestStrings.ResolveString(ErrCorrupted);
		}
		byte[] bytes = new byte[size];
		if (ctx.m_reader.ReadRaw(bytes, 0, size) != size) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		bits.Data = bytes;
		bits.Buffer = ctx.GetDocument().GetGlobals().Profile;
		data = bits;
		return null;
	}

	private static string ReadJpegTables(RecordParser ctx, ref ElementHolder data, uint len) {
		// Zero length is allowed and gives an empty array; lengths that turn negative in the cast
		// are rejected.
		int size = (int)len;
		if (size < 0) {
			return ManifestStrings.ResolveString(ErrCorrupted);
		}
		byte[] bytes = new byte[size];
		if (size > 0 && ctx.m_reader.ReadRaw(bytes, 0, size) != size) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		var tables = new DataBuffer();
		tables.vec = bytes;
		data = tables;
		return null;
	}

	private static string ReadBitsJpeg2(RecordParser ctx, ref ElementHolder data, uint len) {
		var bits = new KindProvider2();
		if (!ctx.ReadUInt16(ref bits.Index)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		int size = (int)len - 2;
		if (size <= 0) {
			return ManifestStrings.ResolveString(ErrCorrupted);
		}
		byte[] bytes = new byte[size];
		if (ctx.m_reader.ReadRaw(bytes, 0, size) != size) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		bits.Data = bytes;
		data = bits;
		return null;
	}

	/// <summary>
	/// A 16-bit id and a 32-bit data size that must be positive and fit in len minus 6. The bytes
	/// after the data become a compressed stream only when HasInvalidSignature is true; otherwise
	/// ReadTag skips them. Example: len 100 with size 60 leaves 34 trailing bytes.
	/// </summary>
	private static string ReadBitsJpeg3(RecordParser ctx, ref ElementHolder data, uint len) {
		byte[] buf = ctx.m_buf;
		if (ctx.m_reader.ReadRaw(buf, 0, 6) != 6) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		var bits = new FixedKindSource();
		bits.Index = BitStreamReader.GetUInt16LittleEndian(buf, 0);
		int size = (int)BitStreamReader.GetUInt32LittleEndian(buf, 2);
		if (size <= 0 || size > len - 6L) {
			return ManifestStrings.ResolveString(ErrCorrupted);
		}
		byte[] bytes = new byte[size];
		if (ctx.m_reader.ReadRaw(bytes, 0, size) != size) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		bits.Data = bytes;
		size = (int)len - 6 - size;
		if (size < 0) {
			return ManifestStrings.ResolveString(ErrCorrupted);
		}
		if (bits.HasInvalidSignature()) {
			if (size <= 0) {
				return ManifestStrings.ResolveString(ErrCorrupted);
			}
			bytes = new byte[size];
			if (ctx.m_reader.ReadRaw(bytes, 0, size) != size) {
				return ManifestStrings.ResolveString(ErrFile);
			}
			bits.Operand = new CompressedStreamReader(bytes);
		}
		data = bits;
		return null;
	}

	/// <summary>
	/// Same as ReadBitsJpeg3 with an 8-byte head whose extra 16-bit field goes to Payload.Raw.
	/// </summary>
	private static string ReadBitsJpeg4(RecordParser ctx, ref ElementHolder data, uint len) {
		byte[] buf = ctx.m_buf;
		if (ctx.m_reader.ReadRaw(buf, 0, 8) != 8) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		var bits = new ObjectKind();
		bits.Index = BitStreamReader.GetUInt16LittleEndian(buf, 0);
		int size = (int)BitStreamReader.GetUInt32LittleEndian(buf, 2);
		if (size <= 0 || size > len - 8L) {
			return ManifestStrings.ResolveString(ErrCorrupted);
		}
		bits.Payload.Raw = BitStreamReader.GetUInt16LittleEndian(buf, 6);
		byte[] bytes = new byte[size];
		if (ctx.m_reader.ReadRaw(bytes, 0, size) != size) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		bits.Data = bytes;
		size = (int)len - 8 - size;
		if (size < 0) {
			return ManifestStrings.ResolveString(ErrCorrupted);
		}
		if (bits.HasInvalidSignature()) {
			if (size <= 0) {
				return ManifestStrings.ResolveString(ErrCorrupted);
			}
			bytes = new byte[size];
			if (ctx.m_reader.ReadRaw(bytes, 0, size) != size) {
				return ManifestStrings.ResolveString(ErrFile);
			}
			bits.Operand = new CompressedStreamReader(bytes);
		}
		data = bits;
		return null;
	}

	/// <summary>
	/// A 7-byte head (id, format byte, two 16-bit fields); the colour-mapped format adds a count
	/// byte and sizes Dash to count + 1, so 255 gives 256 entries. All remaining bytes become a
	/// compressed stream. Example: len 50, colour-mapped, leaves 42 bytes.
	/// </summary>
	private static string ReadBitsLossless(RecordParser ctx, ref ElementHolder data, uint len) {
		byte[] buf = ctx.m_buf;
		if (ctx.m_reader.ReadRaw(buf, 0, 7) != 7) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		var bitmap = new ColorBuffer2();
		bitmap.Index = BitStreamReader.GetUInt16LittleEndian(buf, 0);
		bitmap.Data = (ColorBuffer2.Payload)buf[2];
		bitmap.Flags = BitStreamReader.GetUInt16LittleEndian(buf, 3);
		bitmap.Mode = BitStreamReader.GetUInt16LittleEndian(buf, 5);
		int headerSize = 7;
		int size;
		byte[] bytes;
		if (bitmap.Data == ColorBuffer2.Payload.ColorMapped) {
			byte colors = 0;
			if (!ctx.ReadByte(ref colors)) {
				return ManifestStrings.ResolveString(ErrFile);
			}
			bitmap.Dash = new Color32[colors + 1];
			headerSize++;
		}
		size = (int)len - headerSize;
		if (size <= 0) {
			return ManifestStrings.ResolveString(ErrCorrupted);
		}
		bytes = new byte[size];
		if (ctx.m_reader.ReadRaw(bytes, 0, size) != size) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		bitmap.Graphics = new CompressedStreamReader(bytes);
		data = bitmap;
		return null;
	}

	/// <summary>
	/// Same as ReadBitsLossless with the ResourceElement format enum.
	/// </summary>
	private static string ReadBitsLossless2(RecordParser ctx, ref ElementHolder data, uint len) {
		byte[] buf = ctx.m_buf;
		if (ctx.m_reader.ReadRaw(buf, 0, 7) != 7) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		var bitmap = new ResourceElement();
		bitmap.Index = BitStreamReader.GetUInt16LittleEndian(buf, 0);
		bitmap.Loader = (ResourceElement.ImageFormat)buf[2];
		bitmap.Flags = BitStreamReader.GetUInt16LittleEndian(buf, 3);
		bitmap.Mode = BitStreamReader.GetUInt16LittleEndian(buf, 5);
		int headerSize = 7;
		int size;
		byte[] bytes;
		if (bitmap.Loader == ResourceElement.ImageFormat.ColorMapped8) {
			byte colors = 0;
			if (!ctx.ReadByte(ref colors)) {
				return ManifestStrings.ResolveString(ErrFile);
			}
			bitmap.Dash = new Color32[colors + 1];
			headerSize++;
		}
		size = (int)len - headerSize;
		if (size <= 0) {
			return ManifestStrings.ResolveString(ErrCorrupted);
		}
		bytes = new byte[size];
		if (ctx.m_reader.ReadRaw(bytes, 0, size) != size) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		bitmap.Graphics = new CompressedStreamReader(bytes);
		data = bitmap;
		return null;
	}

	/// <summary>
	/// A NUL-terminated caption, then a flag byte only if len is larger than the caption's bytes.
	/// Example: "AB" counts 3 bytes, so len 4 reads the flag.
	/// </summary>
	private static string ReadFrameLabel(RecordParser ctx, ref ElementHolder data, uint len) {
		int readBytes = 0;
		var label = new MarkerElement();
		if (!ctx.ReadStringInStream(ref label.Caption, ref readBytes)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		if (readBytes < len) {
			byte anchor = 0;
			if (!ctx.ReadByte(ref anchor)) {
				return ManifestStrings.ResolveString(ErrFile);
			}
			label.IsEnabled = anchor != 0;
		}
		data = label;
		return null;
	}

	/// <summary>
	/// A 16-bit count, then that many pairs of a 16-bit code and a NUL-terminated label; count 0
	/// gives an empty array.
	/// </summary>
	private static string ReadExportAssets(RecordParser ctx, ref ElementHolder data, uint len) {
		ushort count = 0;
		if (!ctx.ReadUInt16(ref count)) {
			return ManifestStrings.ResolveString(ErrFile);
		}
		NamedTag[] tags = new NamedTag[count];
		ShapeList list;
		for (ushort i = 0; i < count; i++) {
			if (!ctx.ReadUInt16(ref tags[i].Code)) {
				return ManifestStrings.ResolveString(ErrFile);
			}
			if (!ctx.ReadStringInStream(ref tags[i].Label)) {
				return ManifestStrings.ResolveString(ErrFile);
			}
		}
		list = new ShapeList();
		list.Items = tags;
		data = list;
		return null;
	}

	/// <summary>
	/// Signatures for the callbacks set through the setters above.
	/// </summary>
	internal delegate IndexedObjectBase ObjectResolver(ushort id);

	internal delegate void ValueSink(string name, GoToLabelStatement statement);

	internal delegate string ElementReader(ref LookupTable table, ref int count, uint length);
}
