using System;
using WebAlvetor.IG.Atoms;

// Restored for the build: ResolveObject(map, name, source, target), the colour pipe from one colour space atom to another
// (RecolorOperation.RecolorCache, ColorResolver, XpsDocumentWriter._GetColorPipe; the name is the pipe key
// RecolorOperation builds from profiles, intent and black flags). Twin: the older Page.GetColorPipe(pipeMap, flags, intent,
// src, dest) (030 ABCpdf8 Objects/Page.cs) = the page object's native GetColorPipe with the two atoms' handles, keeping the
// page and both atoms alive. Here the entry point is NColorPipeMap_GetColorPipe(owner, map, name, index, source, target):
// owner = this page's native object as in the twin. Judgement: index 0, because the intent now travels in the name and
// the older XPS exporter passes 0 in the flags place (`/*currentMcid*/0`); no caller here shows another value.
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
