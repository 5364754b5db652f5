/*
 * LayoutKind.Auto lets the runtime order the three reference fields, so this struct cannot be
 * marshalled to native code.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct RefTriple<TFirst, TThird>
	where TFirst : class
	where TThird : class
{
	public TFirst First;
	public TFirst Second;
	public TThird Third;
}
