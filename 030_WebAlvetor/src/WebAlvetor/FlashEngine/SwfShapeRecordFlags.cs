/*
 * Packs a shape record's flags into one byte, with a bool property for each flag and RawByte for
 * the whole byte. Several names share bits. IsStraightEdge uses the same bit as HasNewStyles. The
 * four-bit EdgeBitCountMask overlaps HasMoveTo through HasLineStyle. So one byte reads differently
 * depending on which names are used.
 */
using System;

namespace WebAlvetor.FlashEngine {
	internal struct SwfShapeRecordFlags {
		private RecordFlags _flags;

		/// <summary>
		/// Sets or clears every bit of the given flag at once; a multi-bit value such as
		/// EdgeBitCountMask would be set or cleared whole.
		/// </summary>
		private void SetFlag(RecordFlags flag, bool v) {
			if (v) {
				_flags = (RecordFlags)((byte)_flags | (byte)flag);
				return;
			}
			_flags = (RecordFlags)((byte)_flags & ~(byte)flag);
		}

		public override string ToString() {
			return _flags.ToString();
		}

		public byte RawByte {
			get {
				return (byte)_flags;
			}
			set {
				_flags = (RecordFlags)value;
			}
		}

		public bool IsEdge {
			get {
				return (_flags & RecordFlags.IsEdge) != 0;
			}
			set {
				SetFlag(RecordFlags.IsEdge, value);
			}
		}

		public bool HasMoveTo {
			get {
				return (_flags & RecordFlags.HasMoveTo) != 0;
			}
			set {
				SetFlag(RecordFlags.HasMoveTo, value);
			}
		}

		public bool HasFillStyle0 {
			get {
				return (_flags & RecordFlags.HasFillStyle0) != 0;
			}
			set {
				SetFlag(RecordFlags.HasFillStyle0, value);
			}
		}

		public bool HasFillStyle1 {
			get {
				return (_flags & RecordFlags.HasFillStyle1) != 0;
			}
			set {
				SetFlag(RecordFlags.HasFillStyle1, value);
			}
		}

		public bool HasLineStyle {
			get {
				return (_flags & RecordFlags.HasLineStyle) != 0;
			}
			set {
				SetFlag(RecordFlags.HasLineStyle, value);
			}
		}

		public bool HasNewStyles {
			get {
				return (_flags & RecordFlags.HasNewStyles) != 0;
			}
			set {
				SetFlag(RecordFlags.HasNewStyles, value);
			}
		}

		public bool IsStraightEdge {
			get {
				return (_flags & RecordFlags.IsStraightEdge) != 0;
			}
			set {
				SetFlag(RecordFlags.HasNewStyles, value);
			}
		}

		public byte RawEdgeBitCount {
			get {
				return (byte)(_flags & RecordFlags.EdgeBitCountMask);
			}
			set {
				// Keeps the high four bits and ORs in the new count. For example, flags 0x20 with
				// count 5 give 0x25. A count above 15 would spill into the high bits.
				_flags = (RecordFlags)(((byte)_flags & 240) | value);
			}
		}

		[Flags]
		private enum RecordFlags : byte {
			HasMoveTo = 1,
			HasFillStyle0 = 2,
			HasFillStyle1 = 4,
			HasLineStyle = 8,
			HasNewStyles = 16,
			EdgeBitCountMask = 15,
			IsStraightEdge = 16,
			IsEdge = 32,
		}
	}
}
