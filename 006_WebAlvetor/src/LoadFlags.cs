/*
 * One byte of flags: bit 0 is load variables, bit 1 is load target, and the top two bits hold a
 * request method, with 0x40 for GET and 0x80 for POST. ToByte and SetByte move the raw byte, while
 * each setter changes only its own bits.
 */
using System;

struct LoadFlags {
	void SetFlag (FlagBits flag_, bool value_) {
		if (value_) {
			bits_ |= flag_;
		} else {
			bits_ = (FlagBits) ((int) bits_ & ~ (int) flag_);
		}
	}
	public override string ToString () {
		return bits_.ToString ();
	}
	public byte ToByte () {
		return (byte) bits_;
	}
	public void SetByte (byte value_) {
		bits_ = (FlagBits) value_;
	}
	public bool IsLoadVariables () {
		return (bits_ & FlagBits.LoadVariables) != 0;
	}
	public void SetLoadVariables (bool loadvars_) {
		SetFlag (FlagBits.LoadVariables, loadvars_);
	}
	public bool IsLoadTarget () {
		return (bits_ & FlagBits.LoadTarget) != 0;
	}
	public void SetLoadTarget (bool loadtarget_) {
		SetFlag (FlagBits.LoadTarget, loadtarget_);
	}
	public RequestMethod GetRequestMethod () {
		// 0xC0, with both method bits set, falls to the default and reads as None, the same as
		// 0x00.
		switch (bits_ & FlagBits.RequestMethodMask){
		case FlagBits.GetMethod:return RequestMethod.Get;
		case FlagBits.PostMethod:return RequestMethod.Post;
		default:return RequestMethod.None;
		}
	}
	/// <summary>
	/// Keeps the low six bits and replaces the top two; an unknown value returns without changing
	/// anything. For example, bits 0x43 set to Post become 0x03 | 0x80 = 0x83.
	/// </summary>
	public void SetRequestMethod (RequestMethod value_) {
		FlagBits t_;
		switch (value_) {
		case RequestMethod.None: t_ = FlagBits.NoMethod; break;
		case RequestMethod.Get: t_ = FlagBits.GetMethod; break;
		case RequestMethod.Post: t_ = FlagBits.PostMethod; break;
		default: return;
		}
		bits_ = (FlagBits) ((int) bits_ & 0x3F | (int) t_);
	}
	FlagBits bits_;
	[Flags]
	enum FlagBits:byte {
		LoadVariables = 1,
		LoadTarget = 2,
		NoMethod = 0,
		GetMethod = 0x40,
		PostMethod = 0x80,
		RequestMethodMask = 0xC0
	}
}
