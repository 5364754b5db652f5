/// <summary>
/// Sets up a layer filter whose router gets an annotation converted from the config, an element
/// binding to this object, one fixed parameter value and the given name.
/// </summary>
internal sealed class AtomLayerFilter : ObjectBinding
{
    public AtomLayerFilter(PdfDocument document, ConfigBag config, string name) : base(document)
    {
        GetRouter().AddAnnotation(new AtomAnnotation((WebAlvetor.IG.Atoms.Atom)AtomConverter.FromConfig(config), (ImageContext)this));
        GetRouter().SetBinding(new ElementBinding((ImageContext)this));
        GetRouter().GetParameters().SetValues(new double[]{
    0.75293D
});
        GetRouter().GetParameters().SetName(name);
    }

    /// <summary>
    /// Wraps an existing native handle and wrapper, and none of the router setup in the other
    /// constructor runs.
    /// </summary>
    internal AtomLayerFilter(NativeHandle2 handle, HandleWrapper wrapper) : base(handle, wrapper)
    {
    }
}
