// Restored for the build: SoupPointer (DocumentHandle.EnsureAttached: "attaches an object store only when the object has
// none and its stored pointer resolves to a non-empty handle"): the object's stored store pointer, written from that
// caller as state (zero until set); no copy and no NThing entry point reads an object's store.
partial class IndirectObject
{
	internal nint SoupPointer { get; set; }
}
