/*
 * Pairs two integers in a mutable struct whose field order the runtime picks.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct IntPair
{
    public int First;
    public int Second;

    /// <summary>
    /// Stores a as First and b as Second.
    /// </summary>
    public IntPair(int a, int b)
    {
        this.First = a;
        this.Second = b;
        return;
    }
}
