using System;

// Restored for the build: other code reads the 8.8 value under other names; these forward them. sph/Value = Raw (the
// raw value PackedBitWriter writes as signed bits and RecordParser fills from a little-endian Int16); spm() = IsOne()
// (a colour transform's multiplier bits are left out when all four multipliers are one, as its offset bits are when
// all four offsets are zero); SetIdentity() = SetOne() (RecordParser sets the multipliers to identity when the record
// has no multiplier terms); Set(double) = SetDouble (the Set* family by argument type).
internal partial struct FixedPoint {
    public Int16 sph { get { return Raw; } set { Raw = value; } }
    public Int16 Value { get { return Raw; } set { Raw = value; } }
    public bool spm() { return IsOne(); }
    public void SetIdentity() { SetOne(); }
    public void Set(double value) { SetDouble(value); }
}
