// Restored for the build: the page's native handle under the names the page operations read it by (RecolorOperation
// `page.Processor.Apply(…)`, VectorizeTextOperation `page.Engine.RunOperation(…)`: the older copy's Page calls
// InvokeMethod on its mIndirectObject for both, 030 ABCpdf8 Objects/Page.cs Recolor / VectorizeText).
partial class PageRef
{
    internal NativeThingHandle Processor { get { return Handle; } }
    internal NativeThingHandle Engine { get { return Handle; } }
}
