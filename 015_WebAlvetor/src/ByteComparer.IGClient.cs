using System;
using System.Collections;

///<summary>
///Comparer for bytes.
///</summary>
internal sealed class ByteComparer : NumericComparer<Byte> {
	///<summary>
	///Constructor.
	///</summary>
	public ByteComparer() {
	}

	///<summary>
	///Compare.
	///</summary>
	public override Int32 Compare(Byte x, Byte y) {
		// The subtraction is done in Int32 and always stays in -255..255, so it cannot overflow;
		// for example 3 - 250 gives -247.
		return (x - y);
	}

	///<summary>
	///Compare.
	///</summary>
	public override Int32 CompareValues(Byte x, Byte y) {
		return (x - y);
	}

	///<summary>
	///Compare.
	///</summary>
	public override Int32 CompareDescending(Byte x, Byte y) {
		// This returns the same ascending difference as Compare; the order is not reversed.
		return (x - y);
	}

	///<summary>
	///Offsets a value.
	///</summary>
	public override Byte ElementAt(Byte value, Int32 offset) {
		// The cast wraps the sum modulo 256; for example 250 + 10 gives 4, and 5 + (-10) gives
		// 251.
		return ((Byte) (value + offset));
	}
}
