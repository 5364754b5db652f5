/*
 * Holds a ResourceHandle guard over a clip region and its snapshot. The constructors copy the
 * guard from another lock or take it from a PathBuilder3's path, and clear it when the argument is
 * null. TryAcquire tests a point against the region, and SetValue releases the guard and unions a
 * path into the region. Dispose or the finalizer releases the guard.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;

using WebAlvetor.ImageGlue.Internal;

#pragma warning disable CS1591

internal sealed class ScopedLock : IDisposable,ClipRegion.IChangeListener {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ResourceHandle Guard;
	public ScopedLock() {
		Guard.Clear();
		}
	public ScopedLock(ScopedLock in_Source){
		if(in_Source!=null) Guard.CopyFrom(ref in_Source.Guard);
		else Guard.Clear();
		}
	public ScopedLock(PathBuilder3 in_Element){
		if(in_Element!=null) Guard.SetFrom(ref in_Element.path);
		else Guard.Clear();
		}
	/// <summary>
	/// The finalizer calls Dispose, which releases the guard and then suppresses further
	/// finalization.
	/// </summary>
	~ScopedLock(){Dispose();}
	public void Dispose(){
		Guard.Release();
		GC.SuppressFinalize(this); 
		}
	public ScopedLock Clone() {
		return new ScopedLock(this);
		}
	private ref ClipRegion GetRegion() {return ref this.Guard.Handle.Target;}
	private ref ClipRegion.RegionSnapshot GetSnapshot() {return ref this.Guard.Descriptor;}
	private ClipRegion.IChangeListener GetListener() {
		// This lock is offered as a change listener only while the handle is shared; a change
		// notification then releases the handle.
		if(!Guard.Handle.IsShared())return null;
		return this;
		}
	void ClipRegion.IChangeListener.NotifyChanged() {Guard.Handle.Release();}
	public bool TryAcquire(Point2D in_Point) {
		// Passes the snapshot by reference, so the region test reads the guard's current
		// descriptor.
		return GetRegion().ContainsPoint(ref GetSnapshot(), in_Point);
		}
	public void SetValue(PathBuilder3 in_Element){
		Guard.Release();
		GetRegion().UnionPath(ref this.Guard.Descriptor, ref in_Element.path, GetListener());
		}
	}
