using WebAlvetor.IG.Internal;

// Restored for the build: CompareContent(other) -> int, Atom.CompareTo's ordering of two atoms by content, over
// NAtom_Compare, the entry point ContentEquals calls with mode 1 ("any non-zero value" = equal). The code's native
// point makes the same split over its NPoint_Compare: mode 1 "asks the engine for a value match" (IsSamePoint), mode 0
// "returns the engine's ordering result unchanged" (CompareTo): mode 0 here.
internal partial struct AtomHandle
{
	public int CompareContent(AtomHandle other)
	{
		if (Product.Uses32Bit)
		{
			return NativeMethods.NAtom_Compare(handle, other.handle, 0);
		}
		return NativeMethods.NAtom_Compare_64(handle, other.handle, 0);
	}
}
