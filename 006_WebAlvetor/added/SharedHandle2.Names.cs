partial struct SharedHandle2
{
	public bool IsTracking() { return IsShared(); }
	public void Unshare() { Release(); }
	public void CopyIfNeeded() { Release(); }
	public void MarkChanged() { Release(); }
}
