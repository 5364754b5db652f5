using System;
using WebAlvetor.IG.Atoms;

// ResolveObject, the colour pipe from one colour space atom to another.
partial class PageRef
{
    internal NativeHandle8 ResolveObject(ColorPipeMapHandle map, string name, Atom source, Atom target)
    {
        NativeHandle8 pipe = map.GetColorPipe(Handle.GetRawPointer(), name, 0, source.handle.GetHandle(), target.handle.GetHandle());
        GC.KeepAlive(this);
        GC.KeepAlive(source);
        GC.KeepAlive(target);
        return pipe;
    }
}
