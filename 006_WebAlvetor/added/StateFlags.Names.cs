// Restored for the build: the button-record flags (StateFlags, ResourceRecord.Info; RecordParser's button readers
// fill them from the record's first byte) read under other names: SetRaw(byte) = SetBits; GetPlaneMask() =
// GetStateMask() (zsbnt adds the record to plane n for bit n, "only bits 0 to 3 are tested": the four state
// bits); HasFilterList/HasBlendMode = GetHasFilters/GetHasBlendMode (ReadButton2 reads the filter list and the
// blend mode under them); GetStart/GetEnd = the same two (zsbnt hands them to the placed record's filter and
// blend-mode flags, in the order it then copies the record's filters and blend mode).
internal partial struct StateFlags
{
	public void SetRaw(byte value) { SetBits(value); }
	public byte GetPlaneMask() { return GetStateMask(); }
	public bool HasFilterList() { return GetHasFilters(); }
	public bool HasBlendMode() { return GetHasBlendMode(); }
	public bool GetStart() { return GetHasFilters(); }
	public bool GetEnd() { return GetHasBlendMode(); }
}
