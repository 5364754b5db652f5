/*
 * Wraps a filter flag byte that has two named bits, PreserveAlpha (1) and Clamp (2). Each property
 * sets, clears or reads one bit through SetFlag. RawByte stores any byte unchanged, so unnamed
 * bits are kept and read back.
 */
namespace WebAlvetor.FlashEngine
{
	internal struct SwfConvolutionFilterFlags
	{
		[System.Flags]
		private enum FilterFlags : byte
		{
			PreserveAlpha = 1,
			Clamp = 2
		}
		private SwfConvolutionFilterFlags.FilterFlags _flags;
		/// <summary>
		/// Sets the bits of flag when v is true and clears them otherwise; every other bit is left
		/// as it was.
		/// </summary>
		private void SetFlag(SwfConvolutionFilterFlags.FilterFlags flag, bool v)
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
		public byte RawByte
		{
			get
			{
				return (byte)this._flags;
			}
			set
			{
				this._flags = (SwfConvolutionFilterFlags.FilterFlags)value;
			}
		}
		public bool PreserveAlpha
		{
			get
			{
				return (this._flags & SwfConvolutionFilterFlags.FilterFlags.PreserveAlpha) != 0;
			}
			set
			{
				this.SetFlag(SwfConvolutionFilterFlags.FilterFlags.PreserveAlpha, value);
			}
		}
		public bool Clamp
		{
			get
			{
				return (this._flags & SwfConvolutionFilterFlags.FilterFlags.Clamp) != 0;
			}
			set
			{
				this.SetFlag(SwfConvolutionFilterFlags.FilterFlags.Clamp, value);
			}
		}
	}
}
