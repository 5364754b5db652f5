// Restored for the build: the copy-on-write region handle under the names its four users give it. The twins
// ImageGlue9 Region ("a listener is handed to the change calls only while the handle is shared, and NotifyChanged then
// calls Unshare"), ImageGlue8 Region (… then calls CopyIfNeeded) and ScopedLock ("changes are reported back to the
// handle only while it is tracking"; NotifyChanged calls MarkChanged): IsTracking = IsShared, and Unshare/CopyIfNeeded/
// MarkChanged = Release, the one void() that drops the sharing (ClipRegion drops a shared piece list itself before
// notifying: "callers null their reference so the list is copied only once"). The region itself (Value/Region/aenv,
// taken by ref) is the field Target: those four reads are renamed at the call sites (a struct cannot return its own field
// by ref).
partial struct SharedHandle2
{
	public bool IsTracking() { return IsShared(); }
	public void Unshare() { Release(); }
	public void CopyIfNeeded() { Release(); }
	public void MarkChanged() { Release(); }
}
