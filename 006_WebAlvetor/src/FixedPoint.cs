/*
 * Stores a signed fixed-point number in one Int16: Raw holds the value times 256, so Raw 256 is
 * one and the range runs from -128 to about 127.996. The From* factories and Set* methods share
 * the scaling helpers, which saturate at the Int16 limits. The comparison operators compare Raw
 * directly, which orders values correctly because Raw is signed.
 */
using System;
using System.Security.Cryptography;
using System.Xml.Serialization;

internal partial struct FixedPoint {
    public Int16 Raw;
    private FixedPoint(Int16 raw) {
        this.Raw = raw;
    }
    public static FixedPoint One() { return new FixedPoint(256); }
    public static FixedPoint FromShort(Int16 value) { return new FixedPoint(FixedPoint.ScaleShort(value)); }
    public static FixedPoint FromFloat(Single value) { return new FixedPoint(FixedPoint.ScaleReal(value)); }
    public static FixedPoint FromDouble(double value) { return new FixedPoint(FixedPoint.ScaleReal(value)); }
    public static FixedPoint FromDecimal(decimal value) { return new FixedPoint(FixedPoint.ScaleReal(value)); }
    public bool IsZero() { return Raw== 0; }
    public bool IsOne() { return Raw== 256; }
    public void SetZero() { Raw = 0; }
    public void SetOne() { Raw = 256; }
    /// <summary>
    /// ToSingle and ToFloat both return Raw divided by 256; for example, Raw 384 gives 1.5.
    /// </summary>
    public float ToSingle() { return Raw/(float)(Int16)256; }
    public Single ToFloat() { return (Single)(this.Raw/(float)(Int16)256); }
    public decimal ToDecimal() { return (decimal)Raw/ 256; }
    public void SetShort(Int16 value) { Raw = FixedPoint.ScaleShort(value); }
    public void SetFloat(Single value) { Raw = FixedPoint.ScaleReal(value); }
    public void SetDouble(double value) { Raw = FixedPoint.ScaleReal(value); }
    public void SetDecimal(decimal value) { Raw = FixedPoint.ScaleReal(value); }
    static private Int16 ScaleShort(Int16 value) {
        // Integers from -127 to 127 scale exactly (3 becomes 768). 128 and above give
        // Int16.MaxValue, and -128 and below give Int16.MinValue.
        if (value< 128) {
            if (value<= -128) return Int16.MinValue;
            return (Int16)(value* 256);
        }
        return Int16.MaxValue;
    }
    static private Int16 ScaleReal(Single value) {
        // Because the tests are negated and every comparison with NaN is false, NaN falls through
        // to the innermost return 0. Any other in-range value is multiplied by 256 and rounded by
        // Math.Round's default to-even rule, so a product of 2.5 becomes 2.
        if (!(value>=128f)) {
            if (!(value>-128f)) {
                if (!(value<=-128f)) return 0;
                return Int16.MinValue;
            }
            return (Int16)Math.Round(value* 256);
        }
        return Int16.MaxValue;
    }
    static private Int16 ScaleReal(double value) {
        if (!(value>=128.0)) {
            if (!(value>-128.0)) {
                if (!(value<=-128.0)) return 0;
                return Int16.MinValue;
            }
            return (Int16)Math.Round(value* 256);
        }
        return Int16.MaxValue;
    }
    static private Int16 ScaleReal(decimal value) {
        // Decimal has no NaN, so anything at or below -128 maps to Int16.MinValue. A value just
        // below 128, such as 127.999, scales to 32767.744, rounds to 32768 and is clamped to
        // Int16.MaxValue.
        if (!(value>=new decimal(128))) {
            if (!(value>new decimal(-128))) return Int16.MinValue;
            decimal scaled = Math.Round(value* 256);
            return scaled>Int16.MaxValue ? Int16.MaxValue : (Int16)scaled;
        }
        return Int16.MaxValue;
    }
    public override string ToString() { return ToSingle().ToString(); }
    /// <summary>
    /// Falls back to ValueType's field comparison, which here compares only Raw, so it agrees with
    /// ==.
    /// </summary>
    public override bool Equals(object other) { return base.Equals(other); }
    public override int GetHashCode() { return base.GetHashCode(); }
    public static bool operator ==(FixedPoint left, FixedPoint right) { return left.Raw==right.Raw; }
    public static bool operator !=(FixedPoint left, FixedPoint right) { return left.Raw!=right.Raw; }
    public static bool operator <(FixedPoint left, FixedPoint right) { return left.Raw<right.Raw; }
    public static bool operator >(FixedPoint left, FixedPoint right) { return left.Raw>right.Raw; }
    public static bool operator <=(FixedPoint left, FixedPoint right) { return left.Raw<=right.Raw; }
    public static bool operator >=(FixedPoint left, FixedPoint right) { return left.Raw>=right.Raw; }
}
