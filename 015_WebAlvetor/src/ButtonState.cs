/*
 * Packs a button's four state bits and two feature markers into one byte. Each get/set pair tests,
 * sets or clears one bit of the private flags enum. ToByte and FromByte move the whole byte in and
 * out unchanged, so any bit pattern survives a round trip, including bits outside the named flags.
 */
using System;

#pragma warning disable

internal struct ButtonState {
	
	private StateFlags flags;
	
	/// <summary>
	/// Setting ORs the bit in, while clearing ANDs with its complement through byte casts. For
	/// flags 0b0011_0101, clearing ForDownState (4) leaves 0b0011_0001 and every other bit
	/// untouched.
	/// </summary>
	private void SetFlag(StateFlags flag, bool value) {
		if (value) {
			this.flags |= flag;
		} else {
			this.flags = (StateFlags)((byte)this.flags & ~(byte)flag);
		}
	}
	
	public override string ToString() {
		return this.flags.ToString();
	}
	
	public byte ToByte() {
		return (byte)this.flags;
	}
	
	public void FromByte(byte value) {
		this.flags = (StateFlags)value;
	}
	
	public bool GetUpState() {
		return (this.flags & StateFlags.ForUpState) != 0;
	}
	
	public void SetUpState(bool value) {
		this.SetFlag(StateFlags.ForUpState, value);
	}
	
	public bool GetOverState() {
		return (this.flags & StateFlags.ForOverState) != 0;
	}
	
	public void SetOverState(bool value) {
		this.SetFlag(StateFlags.ForOverState, value);
	}
	
	public bool GetDownState() {
		return (this.flags & StateFlags.ForDownState) != 0;
	}
	
	public void SetDownState(bool value) {
		this.SetFlag(StateFlags.ForDownState, value);
	}
	
	public bool GetHitTest() {
		return (this.flags & StateFlags.ForHitTest) != 0;
	}
	
	public void SetHitTest(bool value) {
		this.SetFlag(StateFlags.ForHitTest, value);
	}
	
	/// <summary>
	/// Masking with 15 (StateMask) keeps only the four state bits. For example, flags 37
	/// (HasBlendMode 32 + ForDownState 4 + ForUpState 1) give 5.
	/// </summary>
	public byte GetStateBits() {
		return (byte)((byte)this.flags & 15);
	}
	
	public bool GetFilters() {
		return (this.flags & StateFlags.HasFilters) != 0;
	}
	
	public void SetFilters(bool value) {
		this.SetFlag(StateFlags.HasFilters, value);
	}
	
	public bool GetBlendMode() {
		return (this.flags & StateFlags.HasBlendMode) != 0;
	}
	
	public void SetBlendMode(bool value) {
		this.SetFlag(StateFlags.HasBlendMode, value);
	}
	
	/// <summary>
	/// Values 1, 2, 4 and 8 are the states covered by StateMask 15, while 16 and 32 lie outside
	/// that mask.
	/// </summary>
	[Flags]
	private enum StateFlags : byte {
		
		ForUpState = 1,
		
		ForOverState = 2,
		
		ForDownState = 4,
		
		ForHitTest = 8,
		
		StateMask = 15,
		
		HasFilters = 16,
		
		HasBlendMode = 32,
	}
}
