/*
 * Holds an optional boolean and reports it as a Boolean-kind atom. Every instance is built through
 * Create, which wraps the atom in a ColorSpaceWrapper together with a flag; the four static
 * presets and CreateFromContext all come from that path.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed partial class NullableBoolAtom:ColorSpaceBase2 {
	private NullableBoolAtom (SpecVersion a,string b,bool? c):base (a,b) {Value=c;}
	/// <summary>
	/// Copy constructor: the node array goes to the base while Value is carried over unchanged.
	/// </summary>
	private NullableBoolAtom (NullableBoolAtom a,NumberedNode[] b):base (a,b) {Value=a.Value;}
	public readonly bool? Value;
	/// <summary>
	/// All four presets share one version and name and differ only in flag and value.
	/// </summary>
	public static readonly ExpressionBuilder3 NullNone = Create (ColorSpaceBase2.CreateMinValue(), ManifestStrings.ResolveString(-42047675), AtomFlag.None, null);
	public static readonly ExpressionBuilder3 NullRequired = Create (ColorSpaceBase2.CreateMinValue(), ManifestStrings.ResolveString(-42047675), AtomFlag.Required, null);
	public static readonly ExpressionBuilder3 FalseValue = Create (ColorSpaceBase2.CreateMinValue(), ManifestStrings.ResolveString(-42047675), AtomFlag.None, new bool?(false));
	public static readonly ExpressionBuilder3 TrueValue = Create (ColorSpaceBase2.CreateMinValue(), ManifestStrings.ResolveString(-42047675), AtomFlag.Required, new bool?(true));
	[SpecialName] public override AtomKind CreateWriter() {return AtomKind.Boolean;}
	/// <summary>
	/// A null Value yields a null raw value rather than either string.
	/// </summary>
	[SpecialName] public override string GetRawValue() {return (Value.HasValue ? (Value.Value ? ManifestStrings.ResolveString(-42045803) : ManifestStrings.ResolveString(-42045799)) : null);}
	private static ExpressionBuilder3 Create (SpecVersion a,string b,AtomFlag c,bool? d) {return new ColorSpaceWrapper (new NullableBoolAtom (a,b,d),c);}
	/// <summary>
	/// Same as NullNone except that the version comes from the caller.
	/// </summary>
	public static ExpressionBuilder3 CreateFromContext (SpecVersion a) {return Create (a, ManifestStrings.ResolveString(-42047675), AtomFlag.None, null);}
}
