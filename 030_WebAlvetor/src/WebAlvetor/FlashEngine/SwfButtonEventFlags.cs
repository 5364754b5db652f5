/*
 * Holds a button event word in 16 bits: the low nine bits each mark one mouse state transition,
 * and the upper seven bits hold a key code. Each boolean property reads or writes its own bit
 * through SetFlag. RawUInt16 loads or returns the whole word unchanged, so the word can be set
 * once and then queried through the properties. KeyCode shifts the upper bits down by nine, and
 * its setter replaces only those bits, keeping the transition bits.
 */
namespace WebAlvetor.FlashEngine
{
	internal struct SwfButtonEventFlags
	{
		/// <summary>
		/// The nine transitions are the single bits 1 to 256. NonKeyPressMask 511 is their union
		/// (1+2+...+256), and KeyCodeMask 65024 is the rest of the 16 bits (65535 - 511), which is
		/// bits 9 to 15.
		/// </summary>
		[System.Flags]
		private enum EventFlags : ushort
		{
			IdleToOverUp = 1,
			OverUpToIdle = 2,
			OverUpToOverDown = 4,
			OverDownToOverUp = 8,
			OverDownToOutDown = 16,
			OutDownToOverDown = 32,
			OutDownToIdle = 64,
			IdleToOverDown = 128,
			OverDownToIdle = 256,
			NonKeyPressMask = 511,
			KeyCodeMask = 65024
		}
		/// <summary>
		/// Equals the number of transition bits, so key code 1 sits at bit 9, value 512.
		/// </summary>
		private const ushort KeyCodeShiftCount = 9;
		private SwfButtonEventFlags.EventFlags _flags;
		/// <summary>
		/// Sets the bits of flag when v is true and clears them otherwise; every other bit keeps
		/// its value.
		/// </summary>
		private void SetFlag(SwfButtonEventFlags.EventFlags flag, bool v)
		{
			if (v)
			{
				this._flags |= flag;
				return;
			}
			this._flags &= ~flag;
		}
		/// <summary>
		/// Uses enum flag formatting, so a word with all nine transition bits set prints as
		/// NonKeyPressMask rather than as the nine separate names.
		/// </summary>
		public override string ToString()
		{
			return this._flags.ToString();
		}
		/// <summary>
		/// The setter does no checking: any 16-bit value is stored, key code bits included.
		/// </summary>
		public ushort RawUInt16
		{
			get
			{
				return (ushort)this._flags;
			}
			set
			{
				this._flags = (SwfButtonEventFlags.EventFlags)value;
			}
		}
		public bool IdleToOverUp
		{
			get
			{
				return (this._flags & SwfButtonEventFlags.EventFlags.IdleToOverUp) != 0;
			}
			set
			{
				this.SetFlag(SwfButtonEventFlags.EventFlags.IdleToOverUp, value);
			}
		}
		public bool OverUpToIdle
		{
			get
			{
				return (this._flags & SwfButtonEventFlags.EventFlags.OverUpToIdle) != 0;
			}
			set
			{
				this.SetFlag(SwfButtonEventFlags.EventFlags.OverUpToIdle, value);
			}
		}
		public bool OverUpToOverDown
		{
			get
			{
				return (this._flags & SwfButtonEventFlags.EventFlags.OverUpToOverDown) != 0;
			}
			set
			{
				this.SetFlag(SwfButtonEventFlags.EventFlags.OverUpToOverDown, value);
			}
		}
		public bool OverDownToOverUp
		{
			get
			{
				return (this._flags & SwfButtonEventFlags.EventFlags.OverDownToOverUp) != 0;
			}
			set
			{
				this.SetFlag(SwfButtonEventFlags.EventFlags.OverDownToOverUp, value);
			}
		}
		public bool OverDownToOutDown
		{
			get
			{
				return (this._flags & SwfButtonEventFlags.EventFlags.OverDownToOutDown) != 0;
			}
			set
			{
				this.SetFlag(SwfButtonEventFlags.EventFlags.OverDownToOutDown, value);
			}
		}
		public bool OutDownToOverDown
		{
			get
			{
				return (this._flags & SwfButtonEventFlags.EventFlags.OutDownToOverDown) != 0;
			}
			set
			{
				this.SetFlag(SwfButtonEventFlags.EventFlags.OutDownToOverDown, value);
			}
		}
		public bool OutDownToIdle
		{
			get
			{
				return (this._flags & SwfButtonEventFlags.EventFlags.OutDownToIdle) != 0;
			}
			set
			{
				this.SetFlag(SwfButtonEventFlags.EventFlags.OutDownToIdle, value);
			}
		}
		public bool IdleToOverDown
		{
			get
			{
				return (this._flags & SwfButtonEventFlags.EventFlags.IdleToOverDown) != 0;
			}
			set
			{
				this.SetFlag(SwfButtonEventFlags.EventFlags.IdleToOverDown, value);
			}
		}
		public bool OverDownToIdle
		{
			get
			{
				return (this._flags & SwfButtonEventFlags.EventFlags.OverDownToIdle) != 0;
			}
			set
			{
				this.SetFlag(SwfButtonEventFlags.EventFlags.OverDownToIdle, value);
			}
		}
		/// <summary>
		/// Returns only the transition bits. For example, a raw value of 1029 (1024 + 5) gives 5,
		/// which is IdleToOverUp plus OverUpToOverDown.
		/// </summary>
		public ushort NonKeyPressEventTypeFlags
		{
			get
			{
				return (ushort)(this._flags & SwfButtonEventFlags.EventFlags.NonKeyPressMask);
			}
		}
		public SwfKeyCode KeyCode
		{
			get
			{
				// Worked example: a raw value of 1029 is masked to 1024, then shifted right by
				// nine to give key code 2. At most seven bits remain after the shift, so the byte
				// cast keeps all of them.
				SwfButtonEventFlags.EventFlags eventFlags = this._flags & SwfButtonEventFlags.EventFlags.KeyCodeMask;
				return (SwfKeyCode)(byte)((ushort)eventFlags >> KeyCodeShiftCount);
			}
			set
			{
				// The code is shifted left past the nine transition bits and narrowed to 16 bits,
				// so code 2 becomes 1024.
				SwfButtonEventFlags.EventFlags eventFlags = (SwfButtonEventFlags.EventFlags)((ushort)((byte)value << KeyCodeShiftCount));
				// Masking with NonKeyPressMask clears the old key bits before the OR, so no bits
				// from the previous code are left mixed in.
				this._flags = ((this._flags & SwfButtonEventFlags.EventFlags.NonKeyPressMask) | eventFlags);
			}
		}
	}
}
