/*
 * Pairs a value with start and end positions. Value cannot change after construction, while Start
 * and End remain writable fields.
 */
using System; using System.Collections; using System.Collections.Generic; using System.Collections.Specialized; using System.Globalization; using System.Diagnostics; using System.Threading; using WebAlvetor.IG.Atoms; using WebAlvetor.IG.Atomics; using WebAlvetor.IG.Cartesian; using WebAlvetor.IG.Elements; [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal struct TaggedValue<T>
{
	public readonly T Value;
	public int Start;
	public int End;
	public TaggedValue(T value,int start,int end)
	{
		Value=value;
		Start=start;
		End=end;
	}
}
