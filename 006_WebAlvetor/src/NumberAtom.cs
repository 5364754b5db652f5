/*
 * Wraps an atom handle created with the Number flag and reads or writes its value through typed
 * property calls on that handle. The int and long forms go under LookupKey10 and the double form
 * under LookupKey11, all at index 0. Each write is followed by GC.KeepAlive(this) so the wrapper
 * stays reachable until the handle call returns. Equality and ordering are delegated to the Atom
 * base class, and FormatNumber turns a double into text using thresholds and a format string from
 * RuntimeSettings.
 */
using System;
using WebAlvetor.IG.Atoms;

[System.ComponentModel.Category("Component")]
sealed class NumberAtom : WebAlvetor.IG.Atoms.Atom, IEquatable<NumberAtom>, IComparable<NumberAtom>
{
	/// <summary>
	/// Wraps a handle that already exists instead of creating a new one.
	/// </summary>
	internal NumberAtom(
			AtomHandle handle)
			: base(handle)
	{
	}

	#region Constructors

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Create a number atom.")]
	public NumberAtom()
	{
		Handle = AtomHandle.Create(AtomFlags.Number);
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Create a number atom from an integer.")]
	public NumberAtom(
			int value)
	{
		Handle = AtomHandle.Create(AtomFlags.Number);
		// The int and long constructors and setters share LookupKey10 at index 0, while the double
		// form uses LookupKey11.
		Handle.SetInt32Prop(LookupKeys.LookupKey10, 0,
			value);
		GC.KeepAlive(this);
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Create a number atom from a long.")]
	public NumberAtom(
			long value)
	{
		Handle = AtomHandle.Create(AtomFlags.Number);
		Handle.SetInt64Prop(LookupKeys.LookupKey10, 0,
			value);
		GC.KeepAlive(this);
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Create a number atom from a floating point value.")]
	public NumberAtom(
			double value)
	{
		Handle = AtomHandle.Create(AtomFlags.Number);
		Handle.SetDoubleProp(LookupKeys.LookupKey11, 0,
			value);
		GC.KeepAlive(this);
	}

	#endregion Constructors

	#region Properties

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The integer value of the number.")]
	public int IntValue
	{
		get { return Handle.GetInt32Prop(LookupKeys.LookupKey10, 0); } set
		{
			Handle.SetInt32Prop(LookupKeys.LookupKey10, 0, value);
			GC.KeepAlive(this);
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The integer value of the number.")]
	public long LongValue
	{
		// Write-only; it targets the same key and index as IntValue.
		set
		{
			Handle.SetInt64Prop(LookupKeys.LookupKey10, 0, value);
			GC.KeepAlive(this);
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The floating point value of the number.")]
	public double RealValue
	{
		get { return Handle.GetDoubleProp(LookupKeys.LookupKey11, 0); } set
		{
			Handle.SetDoubleProp(LookupKeys.LookupKey11, 0, value);
			GC.KeepAlive(this);
		}
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Whether the number was last assigned in integer rather than real format.")]
	public bool IsIntegerFormat
	{ get; }

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Whether the number is representable as a 32 bit integer. Real numbers may not be representable if they have floating point values or if they are too large or small.")]
	public bool FitsInt32
	{ get; }

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Whether the number is representable as a 64 bit integer. Real numbers may not be representable if they have floating point values or if they are too large or small.")]
	public bool FitsInt64
	{ get; }

	#endregion Properties

	#region Methods

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Test whether the two NumAtoms are the same.")]
	public bool Equals(NumberAtom other)
	{
		// Comparison is left entirely to the Atom base implementation.
		return base.Equals(other);
	}

	public int CompareTo(NumberAtom other)
	{
		return base.CompareTo(other);
	}
	#endregion Methods

	#region Formatting

	[System.ComponentModel.Category("Settings")]
	public static string FormatNumber(
			double value)
	{
		// NaN and infinities are formatted as 0.
		if (double.IsNaN(value) || !double.IsFinite(value))
		{
			value = 0;
		}

		// Values strictly between the negated and the positive GetOffsetX setting return a fixed
		// resolved string instead of digits.
		if (value > -RuntimeSettings.GetOffsetX() && value < RuntimeSettings.GetOffsetX())
		{
			return ManifestStrings.ResolveString(-42046743);
		}

		// A second range, from GetOffsetY inclusive to GetTolerance exclusive, returns another
		// resolved string; this check runs only after the first range has failed.
		if (value >= RuntimeSettings.GetOffsetY() && value < RuntimeSettings.GetTolerance())
		{
			return ManifestStrings.ResolveString(-42061333);
		}

		// Everything else uses the format string from GetLabel with invariant culture, so the
		// output does not depend on the current thread's culture.
		return value.ToString(RuntimeSettings.GetLabel(), System.Globalization.NumberFormatInfo.InvariantInfo);
	}
	#endregion
}
