/*
 * Packs the play and scene-bias switches of a frame-jump action into one byte. RawByte reads or
 * writes the whole byte as stored, and each bool property tests or changes a single bit.
 */
using System;

using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	// bit flags
	internal struct SwfGoToFrame2ActionFlags {
		[Flags]
		enum ActionFlags : byte {
			Play = 1, 
			HasSceneBias = 2, 
		}
		ActionFlags _flags;

		/// <summary>
		/// Sets or clears only the given bit. Other bits stay as they were, including any unnamed
		/// bits loaded through RawByte.
		/// </summary>
		void SetFlag(ActionFlags flag, bool v) {
			if (v) {
				_flags |= flag;
			}
			else {
				_flags &= ~flag;
			}
		}
		public override string ToString() {
			return _flags.ToString();
		}

		public byte RawByte { get { return (byte)_flags; } set { _flags = (ActionFlags)value; } }
		public bool Play { get { return (_flags & ActionFlags.Play) != 0; } set { SetFlag(ActionFlags.Play, value); } }
		public bool HasSceneBias { get { return (_flags & ActionFlags.HasSceneBias) != 0; } set { SetFlag(ActionFlags.HasSceneBias, value); } }
	}
}
