internal partial struct FixedPoint3 {
	/// <summary>
	/// Unsigned 8.8 fixed point: the number is Raw / 256, so 256 means 1.0 and the range runs from
	/// 0 to 65535/256, about 255.996.
	/// </summary>
	public ushort Raw;

	private FixedPoint3(ushort raw) {
		Raw = raw;
	}

	public static FixedPoint3 One() {
		return new FixedPoint3(256);
	}

	public static FixedPoint3 FromInteger(ushort value) {
		return new FixedPoint3(ToRawInteger(value));
	}

	public static FixedPoint3 FromReal(float value) {
		return new FixedPoint3(ToRawReal(value));
	}

	public static FixedPoint3 FromReal(double value) {
		return new FixedPoint3(ToRawReal(value));
	}

	public static FixedPoint3 FromReal(decimal value) {
		return new FixedPoint3(ToRawReal(value));
	}

	public bool IsZero() {
		return Raw == 0;
	}

	public bool IsOne() {
		return Raw == 256;
	}

	public void SetZero() {
		Raw = 0;
	}

	public void SetOne() {
		Raw = 256;
	}

	public float ToSingle() {
		return Raw / 256f;
	}

	public float ToFloat() {
		return Raw / 256f;
	}

	public decimal ToDecimal() {
		return Raw / new decimal(256);
	}

	public void SetInteger(ushort value) {
		Raw = ToRawInteger(value);
	}

	public void SetReal(float value) {
		Raw = ToRawReal(value);
	}

	public void SetReal(double value) {
		Raw = ToRawReal(value);
	}

	public void SetReal(decimal value) {
		Raw = ToRawReal(value);
	}

	/// <summary>
	/// Values 0 through 255 move into the high byte, so 3 gives 768; 256 and above saturate to
	/// 65535 instead of wrapping.
	/// </summary>
	private static ushort ToRawInteger(ushort value) {
		if (value < 256) {
			return (ushort)(value * 256);
		}
		return 65535;
	}

	/// <summary>
	/// Zero, negatives and NaN give 0, because !(value &gt; 0) holds for NaN, and values from 256
	/// up saturate. Others round half up, and Min still caps the near-top case: 255.999 * 256 + 0.5
	/// = 65536.24 becomes 65535.
	/// </summary>
	private static ushort ToRawReal(float value) {
		if (!(value >= 256f)) {
			if (!(value > 0f)) {
				return 0;
			}
			return (ushort)System.Math.Min(value * 256f + 0.5, 65535.0);
		}
		return 65535;
	}

	private static ushort ToRawReal(double value) {
		if (!(value >= 256.0)) {
			if (!(value > 0.0)) {
				return 0;
			}
			return (ushort)System.Math.Min(value * 256.0 + 0.5, 65535.0);
		}
		return 65535;
	}

	private static ushort ToRawReal(decimal value) {
		if (!(value >= new decimal(256))) {
			if (!(value > decimal.Zero)) {
				return 0;
			}
			// With scale 1 the decimal constructor builds 0.5, the same round-half-up offset used
			// by the float and double overloads.
			return (ushort)System.Math.Min(value * new decimal(256) + new decimal(5, 0, 0, isNegative: false, 1), new decimal(65535));
		}
		return 65535;
	}

	public override string ToString() {
		return ToSingle().ToString();
	}

	public override bool Equals(object obj) {
		return base.Equals(obj);
	}

	public override int GetHashCode() {
		return base.GetHashCode();
	}

	/// <summary>
	/// Comparing Raw directly orders values the same way as the numbers they stand for, because
	/// scaling by 256 keeps order.
	/// </summary>
	public static bool operator ==(FixedPoint3 left, FixedPoint3 right) {
		return left.Raw == right.Raw;
	}

	public static bool operator !=(FixedPoint3 left, FixedPoint3 right) {
		return left.Raw != right.Raw;
	}

	public static bool operator <(FixedPoint3 left, FixedPoint3 right) {
		return left.Raw < right.Raw;
	}

	public static bool operator >(FixedPoint3 left, FixedPoint3 right) {
		return left.Raw > right.Raw;
	}

	public static bool operator <=(FixedPoint3 left, FixedPoint3 right) {
		return left.Raw <= right.Raw;
	}

	public static bool operator >=(FixedPoint3 left, FixedPoint3 right) {
		return left.Raw >= right.Raw;
	}
}
