/*
 * Packs a bitmap filter's flag byte, with the low four bits holding a pass count and the top four
 * bits being single flags; every property reads and writes this one shared byte. Type derives one
 * of three filter kinds from the OnTop and Inner bits, checking OnTop first.
 */
using System;

namespace WebAlvetor.FlashEngine
{
	struct SwfFilterFlags
	{
		[Flags]
		private enum FilterFlags : byte
		{
			PassCountMask		= 0x0F,
			OnTop				= 0x10,
			CompositeSource		= 0x20,
			KnockOut			= 0x40,
			Inner				= 0x80
		}

		private FilterFlags _flags;

		private void SetFlag(FilterFlags flag, bool v)
		{
			if (v)
				_flags |= flag;
			else
				_flags &= ~flag;
		}

		public override string ToString()
		{
			return _flags.ToString();
		}

		public byte RawByte
		{
			get { return (byte)_flags; }
			set { _flags = (FilterFlags)value; }
		}

		public byte PassCount
		{
			get { return (byte)(_flags & FilterFlags.PassCountMask); }
			// Keeps the high four bits and replaces the low four with value; e.g. flags 0x93 with
			// PassCount = 5 becomes 0x95.
			set { _flags = (FilterFlags)(((byte)_flags & ~(byte)FilterFlags.PassCountMask) | value); }
		}

		public bool OnTop
		{
			get { return (_flags & FilterFlags.OnTop) != 0; }
			set { SetFlag(FilterFlags.OnTop, value); }
		}

		public bool CompositeSource
		{
			get { return (_flags & FilterFlags.CompositeSource) != 0; }
			set { SetFlag(FilterFlags.CompositeSource, value); }
		}

		public bool KnockOut
		{
			get { return (_flags & FilterFlags.KnockOut) != 0; }
			set { SetFlag(FilterFlags.KnockOut, value); }
		}

		public bool Inner
		{
			get { return (_flags & FilterFlags.Inner) != 0; }
			set { SetFlag(FilterFlags.Inner, value); }
		}

		public SwfBitmapFilterType Type
		{
			get
			{
				// OnTop wins over Inner, so a byte with both bits set (0x90) reads as Full.
				if ((_flags & FilterFlags.OnTop) != 0)
					return SwfBitmapFilterType.Full;
				if ((_flags & FilterFlags.Inner) != 0)
					return SwfBitmapFilterType.Inner;
				return SwfBitmapFilterType.Outer;
			}
			set
			{
				FilterFlags flag;
				switch (value)
				{
					case SwfBitmapFilterType.Inner: flag = FilterFlags.Inner; break;
					case SwfBitmapFilterType.Outer: flag = 0; break;
					case SwfBitmapFilterType.Full: flag = FilterFlags.OnTop; break;
					// Unknown values leave the flags unchanged.
					default: return;
				}
				// 0x90 is OnTop plus Inner. Both are cleared before the chosen bit is set, so
				// Outer leaves both clear while the pass count, CompositeSource and KnockOut are
				// kept.
				_flags = (FilterFlags)(((byte)_flags & ~0x90) | ((byte)flag));
			}
		}
	}
}
