internal partial struct PlaceFlags
{
	public void ahpo(bool a) { SetHasMove(a); }
	public ObjectAction ahpr() { return GetObjectAction(); }
	public bool ahps() { return GetHasMatrix(); }
	public void ahpt(bool a) { SetHasMatrix(a); }
	public bool ahpu() { return GetHasColorTransform(); }
	public void ahpv(bool a) { SetHasColorTransform(a); }
	public bool ahpw() { return GetHasRatio(); }
	public void ahpx(bool a) { SetHasRatio(a); }
	public bool ahpy() { return GetHasName(); }
	public void ahpz(bool a) { SetHasName(a); }
	public bool ahqa() { return GetHasClipDepth(); }
	public void ahqb(bool a) { SetHasClipDepth(a); }
	public bool ahqc() { return GetHasClipActions(); }
	public void ahqd(bool a) { SetHasClipActions(a); }
	public bool ahqe() { return GetHasFilters(); }
	public void ahqf(bool a) { SetHasFilters(a); }
	public bool ahqg() { return GetHasBlendMode(); }
	public void ahqh(bool a) { SetHasBlendMode(a); }
	public bool ahqi() { return GetHasCacheAsBitmap(); }
	public void ahqj(bool a) { SetHasCacheAsBitmap(a); }

	public void SetRaw(byte a) { SetByte(a); }
	public void SetRaw(ushort a) { SetUShort(a); }
	public bool HasCharacter() { return GetHasCharacter(); }
	public bool HasMatrix() { return GetHasMatrix(); }
	public bool HasColorTransform() { return GetHasColorTransform(); }
	public bool HasRatio() { return GetHasRatio(); }
	public bool HasName() { return GetHasName(); }
	public bool HasClipDepth() { return GetHasClipDepth(); }
	public bool HasClipActions() { return GetHasClipActions(); }
	public bool HasFilterList() { return GetHasFilters(); }
	public bool HasBlendMode() { return GetHasBlendMode(); }
	public bool HasCacheAsBitmap() { return GetHasCacheAsBitmap(); }
	public bool HasClassName() { return GetHasClassName(); }
	public bool HasImage() { return GetHasImage(); }
	public bool IsSet() { return GetHasClipDepth(); }

	public void SetIndexSpecified(bool a) { SetHasCharacter(a); }
	public void SetLabelSpecified(bool a) { SetHasName(a); }
	public void SetActive(bool a) { SetHasCharacter(a); }
	public void SetVisible(bool a) { SetHasMatrix(a); }
	public void SetEnabled(bool a) { SetHasColorTransform(a); }
	public void SetStart(bool a) { SetHasFilters(a); }
	public void SetEnd(bool a) { SetHasBlendMode(a); }
}
