/*
 * Parses a CFF font program from a seekable stream and can rewrite glyph outlines to make a
 * subset. The constructor reads the header and then the name, top dict, string and global
 * subroutine INDEX structures in sequence, each CffIndex leaving the stream just past itself.
 * LoadTopDict then parses one top dict and, from its offsets, loads the charstrings INDEX, the
 * charset and, for non-CID fonts, the encoding. Those lookup tables, together with GetStringById,
 * back the glyph-name queries and SubsetFontData. All methods share fontStream: ReadDicts,
 * ReadCharset and ReadEncoding seek it and leave it there, while CffIndex reads at an offset
 * restore the prior position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class CffFontReader
{
	/// <summary>
	/// Absolute byte range inside the font stream. Ordering compares Offset only, while equality
	/// and the hash use both Offset and Size, so two ranges can compare as 0 and still be unequal.
	/// </summary>
	internal sealed class CffDataRange : IComparable<CffDataRange>
	{
		public uint Offset;

		public uint Size;

		public CffDataRange()
		{
		}

		public CffDataRange(uint offset, uint size)
		{
			Offset = offset;
			Size = size;
		}

		public int CompareTo(CffDataRange other)
		{
			return Offset.CompareTo(other.Offset);
		}

		public bool EqualsRange(CffDataRange other)
		{
			if ((object)other == null)
			{
				return false;
			}
			if ((object)this == other)
			{
				return true;
			}
			if (!object.Equals(other.Offset, Offset))
			{
				return false;
			}
			if (!object.Equals(other.Size, Size))
			{
				return false;
			}
			return true;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if ((object)this == obj)
			{
				return true;
			}
			if (obj.GetType() != typeof(CffDataRange))
			{
				return false;
			}
			return EqualsRange((CffDataRange)obj);
		}

		public override int GetHashCode()
		{
			return Offset.GetHashCode() * 397 ^ Size.GetHashCode();
		}

		public static bool operator ==(CffDataRange left, CffDataRange right)
		{
			return object.Equals(left, right);
		}

		public static bool operator !=(CffDataRange left, CffDataRange right)
		{
			return !object.Equals(left, right);
		}
	}

	/// <summary>
	/// Reads a CFF INDEX, which holds a 2-byte count, a 1-byte offset size, count+1 offsets and
	/// then the data. Entries holds each element as an absolute range in the stream.
	/// </summary>
	internal sealed class CffIndex
	{
		public CffDataRange[] Entries;

		public CffIndex(Stream stream)
		{
			ReadIndex(stream);
		}

		/// <summary>
		/// Reads the INDEX at an absolute offset and then restores the caller's position, so it can
		/// be used in the middle of other parsing; LoadTopDict uses it for the charstrings.
		/// </summary>
		public CffIndex(Stream stream, long offset)
		{
			long position = stream.Position;
			stream.Position = offset;
			ReadIndex(stream);
			stream.Position = position;
		}

		public void ReadIndex(Stream stream)
		{
			// An empty INDEX is only this 2-byte count, with no offset size or offsets, so the
			// stream already sits past it.
			uint count = ReadBigEndian(stream, 2u);
			if (count == 0)
			{
				Entries = new CffDataRange[0];
				return;
			}
			uint offsetSize = ReadBigEndian(stream, 1u);
			// Rough size check: the offset table alone cannot be longer than the whole stream.
			if (count * offsetSize > (ulong)stream.Length)
			{
				throw new Exception(ManifestStrings.ResolveString(-42172731));
			}
			Entries = new CffDataRange[count];
			for (int i = 0; (ulong)i < count; i++)
			{
				CffDataRange range = new CffDataRange();
				range.Offset = ReadBigEndian(stream, offsetSize);
				Entries[i] = range;
			}
			// The extra final offset marks the end of the last element's data.
			uint endOffset = ReadBigEndian(stream, offsetSize);
			// Offsets are 1-based from the byte before the data, and after the offsets are read
			// the stream sits at the first data byte, so Position - 1 is the base. Example: an
			// INDEX at 100 with count 2, offset size 1 and offsets 1, 4, 6 has data from 106 and
			// base 105, so entry 0 becomes offset 106 size 3 and entry 1 becomes offset 109 size
			// 2.
			for (int j = 0; (ulong)j < count; j++)
			{
				// Entry j+1 has not been rebased yet when entry j is processed, so both offsets
				// compared here are still raw; rebasing the entries before this loop would break
				// the size computation.
				uint nextOffset = ((j + 1 < Entries.Length) ? Entries[j + 1].Offset : endOffset);
				if (nextOffset < Entries[j].Offset || (ulong)(stream.Position - 1) + nextOffset > (ulong)stream.Length)
				{
					throw new Exception(ManifestStrings.ResolveString(-42172731));
				}
				Entries[j].Size = nextOffset - Entries[j].Offset;
				Entries[j].Offset += (uint)stream.Position - 1;
			}
			if (Entries.Length != 0)
			{
				// Leaves the stream just past the data, where the next structure starts (111 in
				// the example above). The constructor's back-to-back INDEX reads rely on this.
				stream.Position = Entries[Entries.Length - 1].Offset + Entries[Entries.Length - 1].Size;
			}
		}

		public string ReadIndexString(Stream stream, uint index)
		{
			return Encoding.ASCII.GetString(ReadIndexBytes(stream, index));
		}

		/// <summary>
		/// Copies one element's bytes, calling Read again until the buffer is full or Read returns
		/// 0, then restores the stream position. The index must be below Entries.Length.
		/// </summary>
		public byte[] ReadIndexBytes(Stream stream, uint index)
		{
			long position = stream.Position;
			stream.Position = Entries[(int)index].Offset;
			byte[] array = new byte[Entries[(int)index].Size];
			int num;
			for (int read = (num = stream.Read(array, 0, array.Length)); read < array.Length && num > 0; num = stream.Read(array, read, array.Length - read), read += num)
			{
			}
			stream.Position = position;
			return array;
		}
	}

	/// <summary>
	/// Consumes exactly four single-byte fields from the current position.
	/// </summary>
	internal sealed class CffHeader
	{
		public byte MajorVersion;

		public byte MinorVersion;

		public byte HeaderSize;

		public byte OffsetSize;

		public CffHeader(Stream stream)
		{
			ReadHeader(stream);
		}

		public void ReadHeader(Stream stream)
		{
			MajorVersion = (byte)ReadBigEndian(stream, 1u);
			MinorVersion = (byte)ReadBigEndian(stream, 1u);
			HeaderSize = (byte)ReadBigEndian(stream, 1u);
			OffsetSize = (byte)ReadBigEndian(stream, 1u);
		}
	}

	/// <summary>
	/// Values from a font's top DICT. Each field starts at a default and keeps it when its operator
	/// is absent or the operand has the wrong kind. RegistryId and OrderingId are string IDs that
	/// GetFullFontName resolves through GetStringById.
	/// </summary>
	private sealed class CffTopDict
	{
		public int IsFixedPitch;

		public int ItalicAngle;

		public int PaintType;

		public int StrokeWidth;

		public List<CffDict.CffDictOperand> XuidList;

		public uint CharsetOffset;

		public uint EncodingOffset;

		public uint CharStringsOffset;

		public List<CffDict.CffDictOperand> BaseFontBlend;

		public bool IsCidFont;

		public int Version = -1;

		public int Notice = -1;

		public int Copyright = -1;

		public int FullName = -1;

		public int FamilyName = -1;

		public int Weight = -1;

		public int UnderlinePosition = -100;

		public int UnderlineThickness = 50;

		public int CharstringType = 2;

		public double[] FontMatrix = new double[6] { 0.001, 0.0, 0.0, 0.001, 0.0, 0.0 };

		public int UniqueId = -1;

		public double[] FontBBox = new double[4];

		public uint[] PrivateDictRange = new uint[2];

		public int SyntheticBase = -1;

		public int PostScriptName = -1;

		public int BaseFontName = -1;

		public int RegistryId = -1;

		public int OrderingId = -1;

		public int SupplementId = -1;

		public void ApplyEntries(List<CffDict> entries)
		{
			foreach (CffDict item in entries)
			{
				// OpCode packs the first operator byte in the low byte and, for escaped operators,
				// the second byte in the high byte. For example, bytes 12 7 give 0x070C, which
				// reaches case 12 and then inner case 7 (FontMatrix).
				int num = item.OpCode & 0xFF;
				int i = (item.OpCode >> 8) & 0xFF;
				switch (num)
				{
				case 0:
					item.TryGetInt(0, ref Version);
					break;
				case 1:
					item.TryGetInt(0, ref Notice);
					break;
				case 2:
					item.TryGetInt(0, ref FullName);
					break;
				case 3:
					item.TryGetInt(0, ref FamilyName);
					break;
				case 4:
					item.TryGetInt(0, ref Weight);
					break;
				case 5:
					// TryGetReals replaces the array with one sized to the operand count, so a
					// dict with fewer than four operands yields a shorter FontBBox.
					item.TryGetReals(ref FontBBox);
					break;
				case 13:
					item.TryGetInt(0, ref UniqueId);
					break;
				case 14:
					XuidList = item.Operands;
					break;
				case 15:
					item.TryGetUInt(0, ref CharsetOffset);
					break;
				case 16:
					item.TryGetUInt(0, ref EncodingOffset);
					break;
				case 17:
					item.TryGetUInt(0, ref CharStringsOffset);
					break;
				case 18:
					item.TryGetUInt(0, ref PrivateDictRange[0]);
					item.TryGetUInt(1, ref PrivateDictRange[1]);
					break;
				case 12:
					switch (i)
					{
					// These escaped operators are accepted and ignored.
					case 31:
					case 32:
					case 33:
					case 34:
					case 35:
					case 36:
					case 37:
					case 38:
						break;
					case 0:
						item.TryGetInt(0, ref Copyright);
						break;
					case 1:
						item.TryGetInt(0, ref IsFixedPitch);
						break;
					case 2:
						item.TryGetInt(0, ref ItalicAngle);
						break;
					case 3:
						item.TryGetInt(0, ref UnderlinePosition);
						break;
					case 4:
						item.TryGetInt(0, ref UnderlineThickness);
						break;
					case 5:
						item.TryGetInt(0, ref PaintType);
						break;
					case 6:
						item.TryGetInt(0, ref CharstringType);
						break;
					case 7:
						item.TryGetReals(ref FontMatrix);
						break;
					case 8:
						item.TryGetInt(0, ref StrokeWidth);
						break;
					case 20:
						item.TryGetInt(0, ref SyntheticBase);
						break;
					case 21:
						item.TryGetInt(0, ref PostScriptName);
						break;
					case 22:
						item.TryGetInt(0, ref BaseFontName);
						break;
					case 23:
						BaseFontBlend = item.Operands;
						break;
					// Operator 12 30 is what marks the font as CID-keyed; its three operands fill
					// the registry, ordering and supplement fields.
					case 30:
						IsCidFont = true;
						item.TryGetInt(0, ref RegistryId);
						item.TryGetInt(1, ref OrderingId);
						item.TryGetInt(2, ref SupplementId);
						break;
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// One DICT entry: the operands read up to and including a single operator.
	/// </summary>
	private sealed class CffDict
	{
		internal enum CffOperandKind
		{
			None,
			Integer,
			Real,
			Operator
		}

		internal sealed class CffDictOperand
		{
			public int IntValue;

			public double RealValue;

			public CffOperandKind Kind = CffOperandKind.None;

			public CffDictOperand()
			{
			}

			public CffDictOperand AsInt(int value)
			{
				IntValue = value;
				Kind = CffOperandKind.Integer;
				return this;
			}

			public CffDictOperand AsReal(double value)
			{
				RealValue = value;
				Kind = CffOperandKind.Real;
				return this;
			}

			public CffDictOperand AsOpCode(int value)
			{
				IntValue = value;
				Kind = CffOperandKind.Operator;
				return this;
			}
		}

		public int OpCode;

		public List<CffDictOperand> Operands;

		/// <summary>
		/// Returns false and leaves value untouched when the index is past the end or the operand
		/// is not an integer, which is how the CffTopDict defaults survive.
		/// </summary>
		public bool TryGetInt(int index, ref int value)
		{
			if (index >= Operands.Count)
			{
				return false;
			}
			if (Operands[index].Kind != CffOperandKind.Integer)
			{
				return false;
			}
			value = Operands[index].IntValue;
			return true;
		}

		/// <summary>
		/// Only non-negative integers are copied into value.
		/// </summary>
		public bool TryGetUInt(int index, ref uint value)
		{
			int intValue = 0;
			if (TryGetInt(index, ref intValue))
			{
				if (intValue < 0)
				{
					return false;
				}
				value = (uint)intValue;
			}
			return false;
		}

		/// <summary>
		/// Integers are widened to doubles. Any other kind leaves a 0 in its slot and makes the
		/// result false.
		/// </summary>
		public bool TryGetReals(ref double[] values)
		{
			bool result = true;
			values = new double[Operands.Count];
			for (int i = 0; i < Operands.Count; i++)
			{
				if (Operands[i].Kind == CffOperandKind.Integer)
				{
					values[i] = Operands[i].IntValue;
				}
				else if (Operands[i].Kind == CffOperandKind.Real)
				{
					values[i] = Operands[i].RealValue;
				}
				else
				{
					result = false;
				}
			}
			return result;
		}

		/// <summary>
		/// Operands accumulate until an operator byte ends the entry. If the stream ends first,
		/// OpCode stays 0 and the operands collected so far remain.
		/// </summary>
		public void ReadDict(Stream stream)
		{
			Operands = new List<CffDictOperand>();
			while (true)
			{
				CffDictOperand operand = ReadOperand(stream);
				if (operand == null)
				{
					break;
				}
				if (operand.Kind == CffOperandKind.Operator)
				{
					OpCode = operand.IntValue;
					break;
				}
				Operands.Add(operand);
			}
		}

		/// <summary>
		/// Decodes one DICT token from its first byte. Values 0 to 21 are operators (12 takes a
		/// second byte), 28 and 29 are 2- and 4-byte big-endian integers, 30 starts a real, and 32
		/// to 254 are compact integers.
		/// </summary>
		private static CffDictOperand ReadOperand(Stream stream)
		{
			int b0 = stream.ReadByte();
			if (b0 < 0)
			{
				return null;
			}
			CffDictOperand operand = new CffDictOperand();
			if (b0 < 0 || b0 > 21)
			{
				if (b0 == 30)
				{
					StringBuilder stringBuilder = new StringBuilder();
					// Each byte holds two nibbles, high first, and nibble 15 ends the number.
					// Example: bytes 0x2A 0x5F give 2, point, 5 and the terminator, so the text is
					// 2.5. At end of stream ReadByte returns -1, whose high nibble appends nothing
					// and whose low nibble is 15, so the loop stops.
					do
					{
						int nibbles = stream.ReadByte();
						if (!AppendNibble(nibbles >> 4, stringBuilder))
						{
							break;
						}
						if (!AppendNibble(nibbles & 0xF, stringBuilder))
						{
							break;
						}
					}
					while (true);
					// If parsing fails, TryParse yields 0, which becomes the real value.
					double.TryParse(stringBuilder.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out var result);
					return operand.AsReal(result);
				}
				if (b0 >= 32 && b0 <= 246)
				{
					// One-byte integers cover -107 to 107; for example, byte 139 decodes to 0.
					return operand.AsInt(b0 - 139);
				}
				int b1 = stream.ReadByte();
				if (b0 >= 247 && b0 <= 250)
				{
					// The two-byte positive form covers 108 to 1131; for example, 248 then 10
					// gives 256 + 10 + 108 = 374.
					return operand.AsInt((b0 - 247) * 256 + b1 + 108);
				}
				if (b0 >= 251 && b0 <= 254)
				{
					// The negative mirror of the form above: 252 then 10 gives -374.
					return operand.AsInt((int)(0 - (uint)(b0 - 251) * 256L - b1 - 108));
				}
				int b2 = stream.ReadByte();
				if (b0 == 28)
				{
					// Casting b1 to sbyte sign-extends the high byte, so 0xFF 0x38 gives -200.
					return operand.AsInt((sbyte)b1 << 8 | b2);
				}
				int b3 = stream.ReadByte();
				int b4 = stream.ReadByte();
				if (b0 == 29)
				{
					return operand.AsInt((sbyte)b1 << 24 | (b2 << 16) | (b3 << 8) | b4);
				}
				// Other byte values return an operand of kind None, which TryGetInt and
				// TryGetReals reject.
				return operand;
			}
			// 12 is the escape byte; the byte after it goes into the high byte of the op code.
			int escape = ((b0 == 12) ? stream.ReadByte() : 0);
			return operand.AsOpCode(escape << 8 | b0);
		}

		/// <summary>
		/// Maps one real-number nibble: 0 to 9 are digits, 10 is the point, 11 the exponent, 12 a
		/// resolved string and 14 a minus sign, while 13 and any other value append nothing.
		/// Returns false only for the terminator 15.
		/// </summary>
		private static bool AppendNibble(int nibble, StringBuilder builder)
		{
			if (nibble >= 0 && nibble <= 9)
			{
				builder.Append((char)(48 + nibble));
			}
			else if (nibble == 10)
			{
				builder.Append('.');
			}
			else if (nibble == 11)
			{
				builder.Append('E');
			}
			else if (nibble == 12)
			{
				builder.Append(ManifestStrings.ResolveString(-42172724));
			}
			else if (nibble == 14)
			{
				builder.Append('-');
			}
			return nibble != 15;
		}
	}

	private Stream fontStream;

	private CffHeader header;

	private CffIndex nameIndex;

	private CffIndex topDictIndex;

	private CffIndex stringIndex;

	private CffIndex globalSubrIndex;

	private CffTopDict topDict;

	private CffIndex charStringsIndex;

	/// <summary>
	/// Maps glyph id to glyph name from the charset. Glyph 0 always has an entry.
	/// </summary>
	private Dictionary<uint, string> glyphNames;

	/// <summary>
	/// Reverse of glyphNames. If two glyphs share a name, the later glyph id wins.
	/// </summary>
	private Dictionary<string, uint> glyphIds;

	/// <summary>
	/// Maps character code to glyph name, from a predefined encoding or from the encoding
	/// supplements. It stays null until a non-CID top dict is loaded.
	/// </summary>
	private Dictionary<uint, string> encodingNames;

	/// <summary>
	/// Maps character code to glyph id, from a custom encoding.
	/// </summary>
	private Dictionary<uint, uint> encodingGlyphIds;

	private string[] fontNames;

	/// <summary>
	/// Codes that LoadTopDict collects from glyph names found in EmptyHolder.aent. The set is never
	/// cleared, so loading several top dicts accumulates codes.
	/// </summary>
	private HashSet<ulong> usedCodes;

	private CffFontReader()
	{
	}

	/// <summary>
	/// The four INDEX reads must stay in this order because each starts where the previous one
	/// ended. fontNames gets one name per top dict entry, and only the first font is loaded.
	/// </summary>
	public CffFontReader(Stream stream)
	{
		usedCodes = new HashSet<ulong>();
		fontStream = stream;
		header = new CffHeader(stream);
		nameIndex = new CffIndex(stream);
		topDictIndex = new CffIndex(stream);
		stringIndex = new CffIndex(stream);
		globalSubrIndex = new CffIndex(stream);
		fontNames = new string[topDictIndex.Entries.Length];
		for (uint i = 0u; i < fontNames.Length; i++)
		{
			fontNames[i] = nameIndex.ReadIndexString(stream, i);
		}
		if (fontNames.Length != 0)
		{
			LoadTopDict(0);
		}
	}

	public string[] GetFontNames()
	{
		return fontNames;
	}

	/// <summary>
	/// The order of steps matters: the charset needs charStringsIndex for its glyph count, and the
	/// used-code loop needs glyphNames. The index must be within the top dict INDEX.
	/// </summary>
	public void LoadTopDict(int index)
	{
		List<CffDict> entries = ReadDicts(fontStream, topDictIndex.Entries[index].Offset, topDictIndex.Entries[index].Size);
		topDict = new CffTopDict();
		topDict.ApplyEntries(entries);
		// Reads at an absolute offset and restores the stream position. A top dict without the
		// charstrings operator leaves the offset at 0.
		charStringsIndex = new CffIndex(fontStream, topDict.CharStringsOffset);
		ReadCharset(out glyphNames, out glyphIds);
		if (!topDict.IsCidFont)
		{
			ReadEncoding(out encodingNames, out encodingGlyphIds);
		}
		for (uint glyphId = 0u; glyphId < charStringsIndex.Entries.Length; glyphId++)
		{
			string name = null;
			ulong code = 0uL;
			if (glyphNames.TryGetValue(glyphId, out name) && EmptyHolder.aent.TryGetValue(name, out code))
			{
				usedCodes.Add(code);
			}
		}
	}

	/// <summary>
	/// Each code is truncated to a 16-bit char, and the order follows the hash set's enumeration.
	/// </summary>
	public string GetUsedText()
	{
		StringBuilder stringBuilder = new StringBuilder();
		foreach (ulong item in usedCodes)
		{
			stringBuilder.Append((char)item);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Returns null for non-CID fonts. Otherwise it joins the registry, the ordering and the
	/// supplement number with the same separator string.
	/// </summary>
	public string GetFullFontName()
	{
		if (!topDict.IsCidFont)
		{
			return null;
		}
		string registry = GetStringById(topDict.RegistryId);
		string ordering = GetStringById(topDict.OrderingId);
		string supplement = topDict.SupplementId.ToString();
		return registry + ManifestStrings.ResolveString(-42056028) + ordering + ManifestStrings.ResolveString(-42056028) + supplement;
	}

	/// <summary>
	/// Does not use the loaded font: each character is looked up in EmptyHolder.NamesByHash, and
	/// all the listed names are merged.
	/// </summary>
	public HashSet<string> GetGlyphNamesForChars(string text)
	{
		HashSet<string> hashSet = new HashSet<string>();
		for (int i = 0; i < text.Length; i++)
		{
			EmptyHolder.NamesByHash.TryGetValue(text[i], out var names);
			if (names == null)
			{
				continue;
			}
			foreach (string item in names)
			{
				hashSet.Add(item);
			}
		}
		return hashSet;
	}

	/// <summary>
	/// For each character, the name comes from the first source that has one: a non-empty
	/// differences entry at the character's code, then encodingNames, then encodingGlyphIds through
	/// glyphNames. Characters without a name are skipped, and the result is empty when no encoding
	/// has been read.
	/// </summary>
	public HashSet<string> GetGlyphNamesForText(string text, string[] differences)
	{
		HashSet<string> hashSet = new HashSet<string>();
		if (encodingNames != null && encodingGlyphIds != null)
		{
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				string name = ((differences != null && c < differences.Length) ? differences[c] : null);
				if (string.IsNullOrEmpty(name))
				{
					name = null;
				}
				if (name != null)
				{
					hashSet.Add(name);
					continue;
				}
				encodingNames.TryGetValue(c, out name);
				if (name != null)
				{
					hashSet.Add(name);
					continue;
				}
				uint glyphId = 0u;
				encodingGlyphIds.TryGetValue(c, out glyphId);
				// Glyph 0 counts as no match, since a missing code also leaves glyphId at 0.
				if (glyphId != 0)
				{
					glyphNames.TryGetValue(glyphId, out name);
					if (name != null)
					{
						hashSet.Add(name);
					}
				}
			}
		}
		return hashSet;
	}

	/// <summary>
	/// Returns a copy of the whole font in which removed glyphs' charstrings are overwritten in
	/// place, so all offsets and the length stay the same. A null set means no filtering of that
	/// kind, and a CID font is returned unchanged unless cidsToKeep is given.
	/// </summary>
	public byte[] SubsetFontData(HashSet<string> namesToKeep, HashSet<uint> cidsToKeep)
	{
		byte[] array = new byte[fontStream.Length];
		fontStream.Position = 0L;
		int read;
		for (int total = (read = fontStream.Read(array, 0, array.Length)); total < array.Length && read > 0; total += read)
		{
			read = fontStream.Read(array, total, array.Length - total);
		}
		if (topDict.IsCidFont && cidsToKeep == null)
		{
			return array;
		}
		if (namesToKeep == null && cidsToKeep == null)
		{
			return array;
		}
		List<uint> kept = new List<uint>();
		List<uint> removed = new List<uint>();
		// Glyph 0 is never classified, so it is always kept. With namesToKeep, names found in
		// EmptyHolder.aent are kept only if requested, other names are always kept, and glyphs
		// without a charset name go on neither list.
		for (uint glyphId = 1u; glyphId < charStringsIndex.Entries.Length; glyphId++)
		{
			if (namesToKeep != null)
			{
				string name = null;
				if (glyphNames.TryGetValue(glyphId, out name))
				{
					bool keep = true;
					if (EmptyHolder.aent.ContainsKey(name))
					{
						keep = namesToKeep.Contains(name);
					}
					if (keep)
					{
						kept.Add(glyphId);
					}
					else
					{
						removed.Add(glyphId);
					}
				}
			}
			else
			{
				if (cidsToKeep == null)
				{
					continue;
				}
				string name = null;
				bool parsed = false;
				uint cid = 0u;
				if (glyphNames.TryGetValue(glyphId, out name))
				{
					// CID charsets name glyphs by their decimal CID. A name that does not parse is
					// kept.
					parsed = uint.TryParse(name, out cid);
				}
				if (!parsed || cidsToKeep.Contains(cid))
				{
					kept.Add(glyphId);
				}
				else
				{
					removed.Add(glyphId);
				}
			}
		}
		HashSet<int> accentCodes = new HashSet<int>();
		foreach (uint item in kept)
		{
			// Only Type 2 charstrings are parsed; with any other type, nothing is taken back off
			// the removal list.
			if (topDict.CharstringType != 2)
			{
				continue;
			}
			CharStringReader reader = new CharStringReader();
			CffDataRange range = charStringsIndex.Entries[item];
			// The reader parses a view of the in-memory copy at the glyph's absolute range.
			MemoryStream input = new MemoryStream(array, (int)range.Offset, (int)range.Size);
			reader.Parse(input);
			if (reader.hasResult)
			{
				accentCodes.Add(reader.firstValue);
				accentCodes.Add(reader.secondValue);
			}
		}
		// Each value the reader reports is used as an index into EmptyHolder.Tags, and the glyph
		// with that name is taken back off the removal list.
		foreach (int code in accentCodes)
		{
			uint glyphId = 0u;
			string key = EmptyHolder.Tags[code];
			if (glyphIds.TryGetValue(key, out glyphId))
			{
				removed.Remove(glyphId);
			}
		}
		CffDataRange notdefRange = charStringsIndex.Entries[0];
		foreach (uint item in removed)
		{
			CffDataRange range = charStringsIndex.Entries[item];
			// A removed charstring is replaced only when it has room for glyph 0's charstring. Its
			// bytes then become glyph 0's bytes followed by zeros; for example, a glyph 0 of size
			// 3 and a removed size of 5 give the three glyph 0 bytes and then 0, 0. Shorter
			// charstrings are left unchanged.
			if (range.Size >= notdefRange.Size)
			{
				for (uint i = 0u; i < range.Size; i++)
				{
					array[range.Offset + i] = ((i < notdefRange.Size) ? array[notdefRange.Offset + i] : ((byte)0));
				}
			}
		}
		return array;
	}

	/// <summary>
	/// Reads byteCount bytes as an unsigned big-endian number; for example, 0x01 0x02 gives 258. It
	/// throws EndOfStreamException if the stream ends first.
	/// </summary>
	public static uint ReadBigEndian(Stream stream, uint byteCount)
	{
		uint value = 0u;
		for (uint i = 0u; i < byteCount; i++)
		{
			int b = stream.ReadByte();
			if (b < 0)
			{
				throw new EndOfStreamException(ManifestStrings.ResolveString(-42172643));
			}
			value *= 256;
			value += (uint)b;
		}
		return value;
	}

	/// <summary>
	/// Leaves the stream after the last dict it read. A dict that crosses the end of the range is
	/// read whole before the loop stops.
	/// </summary>
	private List<CffDict> ReadDicts(Stream stream, long offset, long length)
	{
		List<CffDict> list = new List<CffDict>();
		stream.Position = offset;
		while (stream.Position < offset + length)
		{
			CffDict dict = new CffDict();
			dict.ReadDict(stream);
			list.Add(dict);
		}
		return list;
	}

	/// <summary>
	/// Charset offsets 0 to 3 name glyph i+1 from a built-in array (0 uses Titles, 1 uses Paths,
	/// otherwise aens), capped at glyphCount - 1. Other offsets point at charset data that gives
	/// names from glyph 1 on. Glyph 0 is set at the end and overrides any earlier entry.
	/// </summary>
	public void ReadCharset(out Dictionary<uint, string> namesById, out Dictionary<string, uint> idsByName)
	{
		namesById = new Dictionary<uint, string>();
		idsByName = new Dictionary<string, uint>();
		int charsetOffset = (int)topDict.CharsetOffset;
		int glyphCount = charStringsIndex.Entries.Length;
		if (charsetOffset >= 0 && charsetOffset <= 3)
		{
			string[] array = charsetOffset switch
			{
				1 => EmptyHolder.Paths, 
				0 => EmptyHolder.Titles, 
				_ => EmptyHolder.aens, 
			};
			for (uint i = 0u; i < Math.Min(glyphCount - 1, array.Length); i++)
			{
				namesById[i + 1] = array[i];
				idsByName[array[i]] = i + 1;
			}
		}
		else
		{
			fontStream.Position = charsetOffset;
			int format = (int)ReadBigEndian(fontStream, 1u);
			if (format == 0)
			{
				// Format 0 stores one 2-byte string ID for each glyph after glyph 0.
				for (uint glyphId = 1u; glyphId < glyphCount; glyphId++)
				{
					int sid = (int)ReadBigEndian(fontStream, 2u);
					string name = GetStringById(sid);
					namesById[glyphId] = name;
					idsByName[name] = glyphId;
				}
			}
			else if (format == 1 || format == 2)
			{
				uint glyphId = 1u;
				do
				{
					int first = (int)ReadBigEndian(fontStream, 2u);
					// Formats 1 and 2 list ranges, each made of a first ID and a count of further
					// IDs, and the count field is 1 or 2 bytes, equal to the format number.
					// Example with 5 glyphs: a range with first 100 and count 2 fills glyphs 1 to
					// 3 with IDs 100 to 102, and the next range starts at glyph 4.
					int left = (int)ReadBigEndian(fontStream, (uint)format);
					for (uint i = 0u; i <= left; i++)
					{
						// CID fonts use the number itself as the glyph name instead of a string
						// lookup.
						string name = ((!topDict.IsCidFont) ? GetStringById(first++) : first++.ToString());
						namesById[glyphId] = name;
						idsByName[name] = glyphId++;
						// Stops a range that runs past the last glyph, and the outer loop then
						// ends too.
						if (glyphId >= glyphCount)
						{
							break;
						}
					}
				}
				while (glyphId < glyphCount);
			}
		}
		namesById[0u] = ManifestStrings.ResolveString(-42039241);
		idsByName[ManifestStrings.ResolveString(-42039241)] = 0u;
	}

	/// <summary>
	/// Code 0 is preset to glyph 0 and its name. Offsets 0 and 1 select a built-in name array (0
	/// uses Tags, 1 uses aenn) that fills codes from 0 up, so only namesByCode is set; other
	/// offsets point at encoding data.
	/// </summary>
	public void ReadEncoding(out Dictionary<uint, string> namesByCode, out Dictionary<uint, uint> glyphIdsByCode)
	{
		int encodingOffset = (int)topDict.EncodingOffset;
		namesByCode = new Dictionary<uint, string>();
		glyphIdsByCode = new Dictionary<uint, uint>();
		namesByCode[0u] = ManifestStrings.ResolveString(-42039241);
		glyphIdsByCode[0u] = 0u;
		if (encodingOffset >= 0 && encodingOffset <= 1)
		{
			string[] array = ((encodingOffset != 0) ? EmptyHolder.aenn : EmptyHolder.Tags);
			for (uint i = 0u; i < array.Length; i++)
			{
				namesByCode[i] = array[i];
			}
			return;
		}
		fontStream.Position = encodingOffset;
		int format = (int)ReadBigEndian(fontStream, 1u);
		// The high bit of the format byte flags a supplements table after the main data.
		bool hasSupplements = (format & 0x80) != 0;
		format &= 0x7F;
		if (format == 0)
		{
			uint codeCount = ReadBigEndian(fontStream, 1u);
			for (uint i = 0u; i < codeCount; i++)
			{
				uint code = ReadBigEndian(fontStream, 1u);
				// Format 0 lists one code per glyph, with glyph ids starting at 1.
				glyphIdsByCode[code] = i + 1;
			}
		}
		else if (format == 1)
		{
			uint glyphId = 1u;
			uint rangeCount = ReadBigEndian(fontStream, 1u);
			for (uint i = 0u; i < rangeCount; i++)
			{
				uint first = ReadBigEndian(fontStream, 1u);
				uint left = ReadBigEndian(fontStream, 1u);
				// Format 1 gives ranges of consecutive codes, and glyph ids continue across
				// ranges. Example: ranges (65, 2) and (97, 0) map 65, 66 and 67 to glyphs 1, 2 and
				// 3, and 97 to glyph 4.
				for (uint j = 0u; j <= left; j++)
				{
					glyphIdsByCode[first + j] = glyphId++;
				}
			}
		}
		if (!hasSupplements)
		{
			return;
		}
		// Each supplement maps a code to a glyph name by string ID, alongside the glyph id
		// mapping.
		uint supplementCount = ReadBigEndian(fontStream, 1u);
		for (uint i = 0u; i < supplementCount; i++)
		{
			uint code = ReadBigEndian(fontStream, 1u);
			int sid = (int)ReadBigEndian(fontStream, 2u);
			namesByCode[code] = GetStringById(sid);
		}
	}

	/// <summary>
	/// IDs below EmptyHolder.Labels.Length come from that array. The rest index the font's string
	/// INDEX after subtracting that length, and any ID beyond it gives an empty string.
	/// </summary>
	public string GetStringById(int sid)
	{
		if (sid < EmptyHolder.Labels.Length)
		{
			return EmptyHolder.Labels[sid];
		}
		sid -= EmptyHolder.Labels.Length;
		if (sid < stringIndex.Entries.Length)
		{
			return stringIndex.ReadIndexString(fontStream, (uint)sid);
		}
		return string.Empty;
	}
}
