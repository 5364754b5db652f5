internal partial struct StateFlags
{
	public void SetRaw(byte value) { SetBits(value); }
	public byte GetPlaneMask() { return GetStateMask(); }
	public bool HasFilterList() { return GetHasFilters(); }
	public bool HasBlendMode() { return GetHasBlendMode(); }
	public bool GetStart() { return GetHasFilters(); }
	public bool GetEnd() { return GetHasBlendMode(); }
}
