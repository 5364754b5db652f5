using System;

internal partial struct AtomHandle
{
    public int ReserveRange(int index, int count)
    {
        throw new NotSupportedException("AtomHandle.ReserveRange(index, count): the flags NAtom_AllocRotateRange takes are not part of this build.");
    }
}
