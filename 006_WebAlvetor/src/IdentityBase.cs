using System.Diagnostics.CodeAnalysis;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
/// <summary>Base class for objects that are compared by identity.</summary>
internal abstract class IdentityBase {
	protected IdentityBase() { }
	//[[Description("Compares to another style argument used by some functions.")]]
	public virtual bool IsEqualTo(IdentityBase style) { return style == this; }
}
