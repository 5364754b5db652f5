using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// Auto layout lets the runtime reorder the fields. Code must not depend on X preceding Y in
/// memory, and the struct cannot be marshalled to native code.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct IntPoint5
{
	/// <summary>
	/// Horizontal value, in pixels
	/// </summary>
	public int X;
	/// <summary>
	/// Vertical value, in pixels
	/// </summary>
	public int Y;
	/// <summary>
	/// Constructs a new instance.
	/// </summary>
	/// <param name="args1">Horizontal value in pixels.</param>
	/// <param name="args2">Vertical value in pixels.</param>
	public IntPoint5(int args1, int args2) {
		X = args1;
		Y = args2; }
}
