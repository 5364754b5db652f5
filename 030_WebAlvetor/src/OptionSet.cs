/*
 * Holds typed option values in a sequential struct, next to a cjv bitmask that records which of
 * them were set. The SetValue overloads write a field and set or clear its bit together. ApplyTo
 * then pushes only the flagged fields to an mw target through its per-field setters. ReadFrom
 * fills the kind, the Flag field and one value that it picks by option kind from an mw source.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
struct OptionSet {
	public int Id;
	public cjv flags;
	public ib kind;
	public int FirstInt;
	public int SecondInt;
	public int ThirdInt;
	public int FourthInt;
	public double FirstDouble;
	public double SecondDouble;
	[MarshalAs(UnmanagedType.U1)]
	public bool Flag;
	public long FirstLong;
	public long SecondLong;
	public IntPtr Handle;

	public bool HasFlag(cjv flag) {
		return (flags & flag) != 0;
	}

	public void SetValue<T>(ref T target, T value, cjv flag) where T : struct {
		target = value;
		flags |= flag;
	}

	/// <summary>
	/// A null value resets the field to its default and clears its bit, so ApplyTo skips it; for
	/// example, a null int leaves 0 with the bit off.
	/// </summary>
	public void SetValue<T>(ref T target, T? value, cjv flag) where T : struct {
		T empty;
		if (value.HasValue) {
			target = value.Value;
			flags |= flag;
		} else {
			empty = default(T);
			target = empty;
			flags &= ~flag;
		}
	}

	public void ApplyTo(mw target) {
		if (HasFlag(cjv.FirstInt)) {
			target.hsz(FirstInt);
		}
		if (HasFlag(cjv.SecondInt)) {
			target.hta(SecondInt);
		}
		if (HasFlag(cjv.ThirdInt)) {
			target.htb(ThirdInt);
		}
		if (HasFlag(cjv.FourthInt)) {
			target.htc(FourthInt);
		}
		if (HasFlag(cjv.FirstDouble)) {
			target.htd(FirstDouble);
		}
		if (HasFlag(cjv.SecondDouble)) {
			target.hte(SecondDouble);
		}
		if (HasFlag(cjv.Flag)) {
			target.htf(Flag);
		}
		if (HasFlag(cjv.FirstLong)) {
			target.htg(FirstLong);
		}
		if (HasFlag(cjv.SecondLong)) {
			target.hth(SecondLong);
		}
		if (HasFlag(cjv.Handle)) {
			target.hti(MemoryHelper.mnv(Handle));
		}
	}

	public void ReadFrom(mw source) {
		kind = source.hsq();
		this.SetValue<bool>(ref Flag, source.hsv(), cjv.Flag);
		switch (source.hsq()) {
			case ib.IntOption: {
				this.SetValue<int>(ref ThirdInt, source.hst(), cjv.ThirdInt);
				break;
			}
			case ib.IndexOption: {
				this.SetValue<int>(ref FirstInt, source.hsr(), cjv.FirstInt);
				break;
			}
			// These five kinds all land in FirstLong. A kind not listed here leaves every value
			// field other than Flag, and its bit, as it was.
			case ib.LongOption:
			case ib.SizeOption:
			case ib.OffsetOption:
			case ib.LengthOption:
			case ib.PositionOption: {
				this.SetValue<long>(ref FirstLong, source.hsw(), cjv.FirstLong);
				break;
			}
		}
	}
}
