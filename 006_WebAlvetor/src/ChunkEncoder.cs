using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class ChunkEncoder {

	bool compressed;
	bool encrypted;
	string? name;
	bool wideOffsets;
	bool wideEntries;
	ushort count;

	public ChunkEncoder() {
	}

	public bool GetCompressed() { return compressed; }

	public void SetCompressed(bool value) { compressed = value; }

	public bool GetEncrypted() { return encrypted; }

	public void SetEncrypted(bool value) { encrypted = value; }

	public string? GetName() { return name; }

	public void SetName(string? value) { name = value; }

	public bool GetWideOffsets() { return wideOffsets; }

	public void SetWideOffsets(bool value) { wideOffsets = value; }

	public bool GetWideEntries() { return wideEntries; }

	public void SetWideEntries(bool value) { wideEntries = value; }

	public ushort GetCount() { return count; }

	public void SetCount(ushort value) { count = value; }

	#region Write

	/// <summary>
	/// Writes the record header with zero placeholders for the total size and the offset table;
	/// WriteOffsets later seeks back and fills both in, so this call must come first and
	/// state.Lengths must be filled in between.
	/// </summary>
	public void WriteHeader(PackedBitWriter writer, ushort id, out ChunkState state) {
		writer.WriteInt16WithOperand(0x3f, ElementKind2.Close);

		state = new ChunkState();
		state.Id = id;
		state.Offset = writer.GetPosition();
		// Fixed header bytes before the offset table; a non-empty name adds its byte count, so the
		// table always begins at Offset + HeaderLength.
		state.HeaderLength = 11; // Start of offset table
		state.Lengths = new uint[count];

		// Placeholder for the record size, overwritten at state.Offset by WriteOffsets.
		writer.WriteUInt32(0);
		writer.WriteUInt16(id);

		FontStyle2 flags = new FontStyle2();
		if(compressed) {
			flags.SetBold(true);
		}
		if(encrypted) {
			flags.SetItalic(true);
		}
		if(wideOffsets) {
			flags.SetWideCode(true);
		}
		if(wideEntries) {
			flags.SetWideOffset(true);
		}
		writer.WriteByte(flags.GetByte());
		writer.WriteByte(0);
		if(name == null) {
			writer.WriteByte(0);
		} else {
			byte[] nameBytes = Encoding.UTF8.GetBytes(name);
			if(nameBytes.Length == 0) {
				writer.WriteByte(0);
			} else {
				// Names longer than 255 bytes are cut to fit the one-byte length prefix, which can
				// split a multi-byte UTF-8 character.
				int nameLength = Math.Min(255, nameBytes.Length);
				state.HeaderLength += (uint)nameLength;
				writer.WriteByte((byte)nameLength);
				// The name bytes go straight to the base stream, so any partial bit byte must be
				// flushed first or the bytes land out of order.
				writer.FinishByte();
				writer.GetBaseStream().Write(nameBytes, 0, nameLength);
			}
		}
		writer.WriteUInt16(count);

		// Create the offset table
		uint size = (uint)(wideEntries ? (4 * (count + 1)) : (2 * (count + 1)));
		state.TableLength = size;
		// The 4 bytes of the size field are not counted in the size it holds.
		state.Size = state.HeaderLength + size - 4;
		writer.FinishByte();
		byte[] zeros = new byte[Math.Min(4096, size)];
		// The table is zero-filled in blocks of at most 4096 bytes, so a large table never needs a
		// buffer of its full size.
		while(size > 4096) {
			writer.GetBaseStream().Write(zeros, 0, 4096);
			size -= 4096;
		}
		if(size > 0) {
			writer.GetBaseStream().Write(zeros, 0, (int)size);
		}
	}

	/// <summary>
	/// Must be called after all glyph records are written: it reads state.Lengths to build the
	/// table, writes the code list at the current end, and returns to that end position.
	/// </summary>
	public CompactKey WriteOffsets(PackedBitWriter writer, ref ChunkState state, char[] codes) {
		writer.FinishByte();

		// Write the offset table
		long position = writer.GetBaseStream().Position;
		// Seeks back to the zeroed table; the original position is restored once the table and
		// size are patched.
		writer.GetBaseStream().Position = state.Offset + state.HeaderLength;
		uint offset = state.TableLength;
		if(wideEntries) {
			int i;
			for(i = 0; i < count; i++) {
				writer.WriteUInt32(offset);
				offset += state.Lengths[i];
			}
			writer.WriteUInt32(offset);
		} else {
			int j;
			for(j = 0; j < count; j++) {
				// Narrow entries truncate to 16 bits, so the offsets are only correct while the
				// table plus all records stay under 65536 bytes.
				writer.WriteUInt16((ushort)offset);
				offset += state.Lengths[j];
			}
			writer.WriteUInt16((ushort)offset);
		}

		writer.FinishByte();
		writer.GetBaseStream().Position = state.Offset;
		// Adds the trailing code list, two bytes per code when wide and one byte when narrow; for
		// example count 10 with narrow codes adds 10.
		uint size = state.Size + (wideOffsets ? 2u * count : count);
		writer.WriteUInt32(size);

		writer.FinishByte();
		writer.GetBaseStream().Position = position;

		if(wideOffsets) {
			int k;
			for(k = 0; k < count; k++) {
				writer.WriteUInt16(codes[k]);
			}
		} else {
			int l;
			for(l = 0; l < count; l++) {
				// A narrow code keeps only the low byte of each char.
				writer.WriteByte((byte)codes[l]);
			}
		}

		// Offset - 2 and the extra 6 bytes cover the 2-byte tag written before the header plus the
		// 4-byte size field.
		return new CompactKey(state.Id, state.Offset - 2, 6 + size);
	}

	/// <summary>
	/// Writes a fixed 3-byte record for a glyph with no outline and resets the pen to the origin
	/// for the next glyph.
	/// </summary>
	public void WriteEmptyRecord(PackedBitWriter writer, ref ChunkState state) {

		writer.WriteByte(0x10);
		ShapeRecordFlags flags = new ShapeRecordFlags();
		flags.SetHasFillStyle0(true);
		writer.WriteUInt16((ushort)(flags.GetByte() << 2 | 2));
		state.BitCount = 0;
		state.Cursor.First = 0;         // Reset X
		state.Cursor.Second = 0;        // Reset Y
		state.Point.X = 0;
		state.Point.Y = 0;
		// Each record stores its own byte length at Index, so Index must stay below count.
		state.Lengths[state.Index] = 3;
		state.Size += 3;
		state.Index++;
		state.Segment = null;
	}

	public void WriteCoordinates(PackedBitWriter writer, ref ChunkState state, PointD point) {

		writer.WriteByte(0x10);
		ShapeRecordFlags flags = new ShapeRecordFlags();

		if(point.X != 0 || point.Y != 0) {
			flags.SetHasMoveTo(true);
		}
		flags.SetHasFillStyle0(true);
		writer.WriteFixedBits(flags.GetByte(), 6);

		// Counts bits so EndRecord can derive the byte length; the move-to fields add to it only
		// when the point is not the origin.
		state.BitCount = 15;
		if(!flags.HasMoveTo2()) {
			state.Cursor.First = 0;     // Reset X
			state.Cursor.Second = 0;    // Reset Y
		} else {
			// Coordinates are scaled by 20 * 1024; for example 1.5 becomes 30720, and values out
			// of range are clamped.
			int x = NumericHelper.ClampToInt32(point.X * 20 * 1024);
			int y = NumericHelper.ClampToInt32(point.Y * 20 * 1024);
			state.BitCount += writer.WriteSignedPair(ref x, ref y);
			state.Cursor.First = x;
			state.Cursor.Second = y;
		}

		state.Point = point;
		state.Segment = new Rectangle2(point.X, point.Y, 0, 0);

		writer.WriteFixedBits(1, 1);
	}

	public void WriteDeltaCoordinates(PackedBitWriter writer, ref ChunkState state, PointD point) {
		int x = NumericHelper.ClampToInt32(point.X * 20 * 1024);
		int y = NumericHelper.ClampToInt32(point.Y * 20 * 1024);
		// A move to the current cursor position is skipped, which avoids writing a redundant move
		// record.
		if(NumericHelper.ClampToInt31(x) == state.Cursor.First && NumericHelper.ClampToInt31(y) == state.Cursor.Second) {
			return;
		}

		ShapeRecordFlags flags = new ShapeRecordFlags();
		flags.SetHasMoveTo(true);
		writer.WriteFixedBits(flags.GetByte(), 6);
		state.BitCount += 6 + writer.WriteSignedPair(ref x, ref y);
		state.Cursor.First = x;
		state.Cursor.Second = y;
		state.Point = point;
	}

	public void AppendOperator(PackedBitWriter writer, ref ChunkState state, PathSegment segment) {
		AffineMap scale = new AffineMap(20 * 1024, 0, 0);
		state.BitCount += segment.Write(writer, ref scale, ref state.Cursor);

		// Needs state.Segment, which is only set by WriteCoordinates, so a record must begin with
		// it before any operator is appended.
		state.Segment.ExpandToInclude(segment.GetBounds(state.Point));
		state.Point = segment.GetEndPoint();
	}

	public void EndRecord(PackedBitWriter writer, ref ChunkState state, out Rectangle2 bounds) {
		writer.WriteFixedBits(0, 6);
		writer.FlushPartialByte();
		// Adds 13 to cover the bits written before counting started, then rounds up to whole
		// bytes.
		uint length = (uint)(state.BitCount + 13) / 8;
		state.Lengths[state.Index] = length;
		state.Size += length;
		state.BitCount = 0;
		state.Index++;

		// Returns the accumulated outline bounds; the segment is then cleared so the next record
		// starts fresh.
		bounds = state.Segment;
		state.Segment = null;
	}

	#endregion

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	internal struct ChunkState {
		public ushort Id;
		public long Offset;
		public uint Size;
		public uint HeaderLength;
		public uint TableLength;
		public uint[] Lengths;
		public int Index;
		public int BitCount;
		public Rectangle2? Segment;
		public PointD Point;
		public IntPair Cursor;
	}
}
