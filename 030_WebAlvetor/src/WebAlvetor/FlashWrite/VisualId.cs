/*
 * Defines four value types, each carrying an id, a tag position, a tag length and a compressed
 * byte count that are set at construction and only read afterwards. CharacterId is the general
 * form. VisualId, DefineBitsId and FontId convert from it only through an explicit cast and
 * convert back implicitly, copying all four values. A general id must therefore be cast on purpose
 * into a specific kind, while any specific one can be passed where a CharacterId is expected.
 * Nothing here checks or interprets the values.
 */
using System.Runtime.InteropServices;

#nullable disable

namespace WebAlvetor.FlashWrite
{
	/// <summary>
	/// The type that each of the other three structs converts to and from.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct CharacterId
	{
		private ushort		_id;
		private long		_tagPosition;
		private uint		_tagLength;
		private uint		_compressedByteCount;

		/// <summary>
		/// The three-argument form sets the compressed byte count to 0.
		/// </summary>
		public CharacterId(ushort id, long tagPosition, uint tagLength)
			: this(id, tagPosition, tagLength, 0)
		{
		}

		public CharacterId(ushort id, long tagPosition, uint tagLength, uint compressedByteCount)
		{
			_id						= id;
			_tagPosition			= tagPosition;
			_tagLength				= tagLength;
			_compressedByteCount	= compressedByteCount;
		}

		public ushort Id
		{
			get
			{
				return _id;
			}
		}

		public long TagPosition
		{
			get
			{
				return _tagPosition;
			}
		}

		public uint TagLength
		{
			get
			{
				return _tagLength;
			}
		}

		public uint CompressedByteCount
		{
			get
			{
				return _compressedByteCount;
			}
		}
	}

	[StructLayout(LayoutKind.Auto)]
	internal struct VisualId
	{
		private ushort		_id;
		private long		_tagPosition;
		private uint		_tagLength;
		private uint		_compressedByteCount;

		public VisualId(ushort id, long tagPosition, uint tagLength)
			: this(id, tagPosition, tagLength, 0)
		{
		}

		public VisualId(ushort id, long tagPosition, uint tagLength, uint compressedByteCount)
		{
			_id						= id;
			_tagPosition			= tagPosition;
			_tagLength				= tagLength;
			_compressedByteCount	= compressedByteCount;
		}

		public ushort Id
		{
			get
			{
				return _id;
			}
		}

		public long TagPosition
		{
			get
			{
				return _tagPosition;
			}
		}

		public uint TagLength
		{
			get
			{
				return _tagLength;
			}
		}

		public uint CompressedByteCount
		{
			get
			{
				return _compressedByteCount;
			}
		}

		/// <summary>
		/// Explicit because it accepts any CharacterId without checking what it was created for.
		/// </summary>
		public static explicit operator VisualId(CharacterId id)
		{
			return new VisualId(id.Id, id.TagPosition, id.TagLength, id.CompressedByteCount);
		}

		/// <summary>
		/// Implicit, so a VisualId can be used wherever a CharacterId is wanted, with every field
		/// kept.
		/// </summary>
		public static implicit operator CharacterId(VisualId id)
		{
			return new CharacterId(id._id, id._tagPosition, id._tagLength, id._compressedByteCount);
		}
	}

	/// <summary>
	/// FillStyle writes only its Id, as a 16-bit value, into bitmap fills.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct DefineBitsId
	{
		private ushort		_id;
		private long		_tagPosition;
		private uint		_tagLength;
		private uint		_compressedByteCount;

		public DefineBitsId(ushort id, long tagPosition, uint tagLength)
			: this(id, tagPosition, tagLength, 0)
		{
		}

		public DefineBitsId(ushort id, long tagPosition, uint tagLength, uint compressedByteCount)
		{
			_id						= id;
			_tagPosition			= tagPosition;
			_tagLength				= tagLength;
			_compressedByteCount	= compressedByteCount;
		}

		public ushort Id
		{
			get
			{
				return _id;
			}
		}

		public long TagPosition
		{
			get
			{
				return _tagPosition;
			}
		}

		public uint TagLength
		{
			get
			{
				return _tagLength;
			}
		}

		public uint CompressedByteCount
		{
			get
			{
				return _compressedByteCount;
			}
		}

		/// <summary>
		/// The same explicit, unchecked conversion as VisualId.
		/// </summary>
		public static explicit operator DefineBitsId(CharacterId id)
		{
			return new DefineBitsId(id.Id, id.TagPosition, id.TagLength, id.CompressedByteCount);
		}

		public static implicit operator CharacterId(DefineBitsId id)
		{
			return new CharacterId(id._id, id._tagPosition, id._tagLength, id._compressedByteCount);
		}
	}

	/// <summary>
	/// Has the same fields and conversions as VisualId; its default value has all four fields at
	/// zero.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct FontId
	{
		private ushort		_id;
		private long		_tagPosition;
		private uint		_tagLength;
		private uint		_compressedByteCount;

		public FontId(ushort id, long tagPosition, uint tagLength)
			: this(id, tagPosition, tagLength, 0)
		{
		}

		public FontId(ushort id, long tagPosition, uint tagLength, uint compressedByteCount)
		{
			_id						= id;
			_tagPosition			= tagPosition;
			_tagLength				= tagLength;
			_compressedByteCount	= compressedByteCount;
		}

		public ushort Id
		{
			get
			{
				return _id;
			}
		}

		public long TagPosition
		{
			get
			{
				return _tagPosition;
			}
		}

		public uint TagLength
		{
			get
			{
				return _tagLength;
			}
		}

		public uint CompressedByteCount
		{
			get
			{
				return _compressedByteCount;
			}
		}

		public static explicit operator FontId(CharacterId id)
		{
			return new FontId(id.Id, id.TagPosition, id.TagLength, id.CompressedByteCount);
		}

		public static implicit operator CharacterId(FontId id)
		{
			return new CharacterId(id._id, id._tagPosition, id._tagLength, id._compressedByteCount);
		}
	}
}
