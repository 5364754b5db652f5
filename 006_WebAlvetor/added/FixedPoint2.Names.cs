internal partial struct FixedPoint2
{
	public int aadm { get { return Raw; } }
	public bool aadq() { return IsZero(); }
	public bool aadr() { return IsOne(); }
	public void Set(double value) { SetNumber(value); }
	public void Clear() { SetZero(); }
}
