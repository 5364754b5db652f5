/// <summary>
/// Sets up a PDF object whose router gets an annotation built from the settings, an element binding
/// with mode None, a scale of 1 and a zero three-value offset.
/// </summary>
internal sealed class AtomElementHost : ObjectBinding
{
	public AtomElementHost(PdfDocument pdfDocument, ConfigBag settings) : base(pdfDocument)
	{
		GetRouter().SetAnnotation(new AtomAnnotation((WebAlvetor.IG.Atoms.Atom)AtomConverter.ToAtom(settings), this));
		GetRouter().SetBinding(new ElementBinding((WebAlvetor.IG.Elements.Element)GetRouter(), BindingMode.None));
		GetRouter().GetMatrix().SetScale(new double[]
		{
			1
		});
		GetRouter().GetMatrix().SetOffset(new double[3]);
	}

	/// <summary>
	/// Wraps an existing native handle and skips the router setup done by the other constructor.
	/// </summary>
	internal AtomElementHost(NativeHandle2 handle, HandleWrapper wrapper) : base(handle, wrapper)
	{
	}
}
