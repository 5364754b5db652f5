using System;

// Restored for the build: ReserveRange(index, count) (ArrayAtom.InsertRange: "slots are reserved first and then filled
// in place; a reply other than index+count means the reservation failed"). NAtom_AllocRotateRange(atom, flags, index,
// count) -> int, declared and unwrapped, has this shape, but its flags value is shown nowhere (candidate: the array-item
// key LookupKeys.LookupKey17 the caller fills the slots under, against the parameter's name "flags"): it refuses plainly,
// naming the missing value, instead of guessing it.
internal partial struct AtomHandle
{
    public int ReserveRange(int index, int count)
    {
        throw new NotSupportedException("AtomHandle.ReserveRange(index, count): the flags NAtom_AllocRotateRange takes are shown in no copy of the library.");
    }
}
