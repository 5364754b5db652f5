using System;

internal partial struct FixedPoint {
    public Int16 sph { get { return Raw; } set { Raw = value; } }
    public Int16 Value { get { return Raw; } set { Raw = value; } }
    public bool spm() { return IsOne(); }
    public void SetIdentity() { SetOne(); }
    public void Set(double value) { SetDouble(value); }
}
