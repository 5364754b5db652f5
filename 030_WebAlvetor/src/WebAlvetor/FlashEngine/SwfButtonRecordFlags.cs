/*
 * Wraps a record's flag byte. The four low bits say which button states, or the hit test, the
 * record applies to, and two higher bits say whether filter and blend-mode data are present. Each
 * boolean property reads or writes one bit through SetFlag, and ButtonStateFlags returns the four
 * state bits together.
 */
namespace WebAlvetor.FlashEngine
{
	internal struct SwfButtonRecordFlags
	{
		/// <summary>
		/// StateMask 15 is the union of the four state bits (1+2+4+8). Bits 6 and 7 have no name
		/// and can only be set or read through RawByte.
		/// </summary>
		[System.Flags]
		private enum RecordFlags : byte
		{
			ForUpState = 1,
			ForOverState = 2,
			ForDownState = 4,
			ForHitTest = 8,
			StateMask = 15,
			HasFilters = 16,
			HasBlendMode = 32
		}
		private SwfButtonRecordFlags.RecordFlags _flags;
		/// <summary>
		/// Sets every bit of flag when v is true and clears them otherwise, leaving all other bits
		/// alone.
		/// </summary>
		private void SetFlag(SwfButtonRecordFlags.RecordFlags flag, bool v)
		{
			if (v)
			{
				this._flags |= flag;
				return;
			}
			this._flags &= ~flag;
		}
		public override string ToString()
		{
			return this._flags.ToString();
		}
		/// <summary>
		/// Stores any byte unchanged, so unnamed bits are kept and read back as they were.
		/// </summary>
		public byte RawByte
		{
			get
			{
				return (byte)this._flags;
			}
			set
			{
				this._flags = (SwfButtonRecordFlags.RecordFlags)value;
			}
		}
		public bool ForUpState
		{
			get
			{
				return (this._flags & SwfButtonRecordFlags.RecordFlags.ForUpState) != 0;
			}
			set
			{
				this.SetFlag(SwfButtonRecordFlags.RecordFlags.ForUpState, value);
			}
		}
		public bool ForOverState
		{
			get
			{
				return (this._flags & SwfButtonRecordFlags.RecordFlags.ForOverState) != 0;
			}
			set
			{
				this.SetFlag(SwfButtonRecordFlags.RecordFlags.ForOverState, value);
			}
		}
		public bool ForDownState
		{
			get
			{
				return (this._flags & SwfButtonRecordFlags.RecordFlags.ForDownState) != 0;
			}
			set
			{
				this.SetFlag(SwfButtonRecordFlags.RecordFlags.ForDownState, value);
			}
		}
		public bool ForHitTest
		{
			get
			{
				return (this._flags & SwfButtonRecordFlags.RecordFlags.ForHitTest) != 0;
			}
			set
			{
				this.SetFlag(SwfButtonRecordFlags.RecordFlags.ForHitTest, value);
			}
		}
		/// <summary>
		/// For example, a raw byte of 41 (32+8+1) yields 9: the up state plus the hit test, with
		/// the blend-mode bit masked off.
		/// </summary>
		public byte ButtonStateFlags
		{
			get
			{
				return (byte)(this._flags & SwfButtonRecordFlags.RecordFlags.StateMask);
			}
		}
		public bool HasFilters
		{
			get
			{
				return (this._flags & SwfButtonRecordFlags.RecordFlags.HasFilters) != 0;
			}
			set
			{
				this.SetFlag(SwfButtonRecordFlags.RecordFlags.HasFilters, value);
			}
		}
		public bool HasBlendMode
		{
			get
			{
				return (this._flags & SwfButtonRecordFlags.RecordFlags.HasBlendMode) != 0;
			}
			set
			{
				this.SetFlag(SwfButtonRecordFlags.RecordFlags.HasBlendMode, value);
			}
		}
	}
}
