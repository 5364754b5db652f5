/*
 * Wraps an atom handle flagged as a reference. The object number and generation of a target
 * IndirectObject are stored as two 32-bit properties on that handle, and ResolveIndirectObject
 * uses them to find the target in an ObjectCollection. Equality and ordering defer to the base
 * Atom.
 */
using System;
using System.ComponentModel;
using WebAlvetor.IG.Atoms;

[Category("Component")]
internal sealed partial class ReferenceAtom2 : Atom, IEquatable<ReferenceAtom2>, IComparable<ReferenceAtom2>
{
	internal ReferenceAtom2(AtomHandle handle) : base(handle)
	{
	}

	[Category("Settings")]
	[Description("Create a reference atom.")]
	public ReferenceAtom2()
	{
		Handle = AtomHandle.Create(AtomFlags.Reference);
	}

	[Category("Settings")]
	[Description("Create a reference atom pointing to a IndirectObject.")]
	public ReferenceAtom2(IndirectObject target)
	{
		Handle = AtomHandle.Create(AtomFlags.Reference);
		// A null target leaves both numbers unset on the new handle.
		if (target != null) {
			Handle.SetInt32Prop(LookupKeys.LookupKey36, 0, target.ObjectId);
			Handle.SetInt32Prop(LookupKeys.LookupKey37, 0, target.Generation);
		}
		// GC.KeepAlive keeps this instance reachable until the handle calls above have finished.
		GC.KeepAlive(this);
	}

	[Category("Settings")]
	[Description("The ID of the referenced IndirectObject.")]
	public int ObjectNumber {
		get { return Handle.GetInt32Prop(LookupKeys.LookupKey36, 0); } set {
			Handle.SetInt32Prop(LookupKeys.LookupKey36, 0, value);
			GC.KeepAlive(this);
		}
	}

	[Category("Settings")]
	[Description("The generation of the referenced IndirectObject.")]
	public int GenerationNumber {
		get { return Handle.GetInt32Prop(LookupKeys.LookupKey37, 0); } set {
			Handle.SetInt32Prop(LookupKeys.LookupKey37, 0, value);
			GC.KeepAlive(this);
		}
	}

	[Category("Settings")]
	public void SetTarget(IndirectObject target)
	{
		Handle.SetInt32Prop(LookupKeys.LookupKey36, 0, target.ObjectId);
		Handle.SetInt32Prop(LookupKeys.LookupKey37, 0, target.Generation);
		GC.KeepAlive(this);
	}

	[Category("Settings")]
	public IndirectObject ResolveIndirectObject(ObjectCollection objects)
	{
		// A null collection gives null without attempting a lookup.
		if (objects != null) {
			return objects.FindObject(this);
		}
		return null;
	}

	[Category("Settings")]
	[Description("Test whether the two RefAtoms are the same.")]
	public bool Equals(ReferenceAtom2 other)
	{
		return base.Equals(other);
	}

	public int CompareTo(ReferenceAtom2 other)
	{
		return base.CompareTo(other);
	}
}
