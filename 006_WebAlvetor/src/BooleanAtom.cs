/*
 * Wraps an atom handle holding one boolean, stored as an integer property under LookupKey9 at
 * index 0: 1 for true, 0 for false, with any nonzero value read back as true.
 */
using System;
using System.ComponentModel;
using WebAlvetor.IG.Atoms;

[Category("Component")]
internal sealed class BooleanAtom : Atom, IEquatable<BooleanAtom>, IComparable<BooleanAtom> {
	[Category("Settings")]
	[Description("Create a boolean atom.")]
	public BooleanAtom() {
		handle = AtomHandle.Create(AtomFlags.None);
	}

	[Category("Settings")]
	[Description("Create a boolean atom from a boolean value.")]
	public BooleanAtom(bool value) {
		handle = AtomHandle.Create(AtomFlags.None);
		handle.SetInt32Prop(LookupKeys.LookupKey9, 0, value ? 1 : 0);
		// Keeps this object reachable until the write on its handle has finished.
		GC.KeepAlive(this);
	}

	[Category("Settings")]
	[Description("Whether the boolean is true or false.")]
	public bool Value {
		get { return handle.GetInt32Prop(LookupKeys.LookupKey9, 0) != 0; } set {
			handle.SetInt32Prop(LookupKeys.LookupKey9, 0, value ? 1 : 0);
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// Wraps an existing handle instead of creating a new one.
	/// </summary>
	internal BooleanAtom(AtomHandle source)
		: base(source) {
	}

	[Category("Settings")]
	[Description("Test whether the two BoolAtoms are the same.")]
	public bool Equals(BooleanAtom other) {
		return base.Equals(other);
	}

	public int CompareTo(BooleanAtom other) {
		return base.CompareTo(other);
	}
}
