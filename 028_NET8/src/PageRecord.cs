/*
 * Holds one page entry; auto layout lets the runtime reorder its fields in memory.
 */
using System.Runtime.InteropServices;
using Atom = WebAlvetor.IG.Atoms.Atom;
using WebAlvetor.IG.Atoms;

#pragma warning disable 1591

[StructLayout(LayoutKind.Auto)]
internal struct PageRecord
{
    public bool IsValid;
    public byte Level;
    public uint Offset;
    public bnk Owner;
    public ajo Source;
    public ushort Code;
}
