using System;

// Restored for the build (OCIError.cs callers):
// FindItem(index, thing) (FindItem(thing) passes -2; ObjectCollection.AddObject: "FindItem stores the object and returns its
// index"; ImageGlueHelpers2 stores a thing TryAssign did not match) = SetItem, NSoup_put_Item, the one (soup, int, thing) -> int
// entry point; 030's NSoupHandle.FindItem forwards (-2, handle) to a FindItemIndex no copy declares.
// FromPointer(pointer) (EnsureAttached: a store made from the object's stored pointer, kept by a new ObjectCollection, empty
// when creation fails): judgement, NSoup_New(source), the one single-pointer constructor entry point, wrapped with the
// referencing constructor whose reference Commit balances; alternative NSoup_NewFromThing (030's AttachWrapper twin calls a
// one-argument NewFromThing that no copy declares; the entry point takes two pointers).
internal partial struct DocumentHandle
{
    public int FindItem(int index, NativeThingHandle thing)
    {
        return SetItem(index, thing);
    }

    public static DocumentHandle FromPointer(IntPtr source)
    {
        return new DocumentHandle(WebAlvetor.IG.Internal.Product.Uses32Bit ? NativeMethods.NSoup_New(source) : NativeMethods.NSoup_New2(source));
    }
}
