// Restored for the build: TemplateRenderer's first render of an image tag, declared nowhere. ImageMapWriter.AddFilter
// builds the tag's key with ElementBase2.BuildSourceKey (which also resolves its colour settings), calls
// Prepare(tag, key, in settings, factory), then takes GetRenderer() and embeds it (SetTransform(in options)) and stores
// the element under GetDigest(), looked up later by the same key (then only Render(tag) runs): so Prepare makes the
// digest the key, makes the renderer and ends as Render. XmlExportWriter.Serialize makes the same call under the name
// RenderTag (same arguments from the same BuildSourceKey). Written after the older copy's image element (030 ABCpdf8
// Internal/Exporters/ImageObject.AddBitmap: the image cache asked by hash first, else the image made through the
// create callback under the hash and cached) with this copy's parts: the registry (`context`, which owns and disposes
// the contexts) is asked first; else the tag's image input is made as the codec builds one (ImageEncoderFactory.
// CreateParameters(tag, in settings) -> ICodec.NewImageInput, kept in `resource`, which Dispose releases) and turned
// into the GeometryOperation the factory takes as TiledImageEncoder.CreateOutput does (ICodec.Create over the image
// size, LoadFrom the owner's state for the clip, the placement as parent transform = Attach's filter x page matrix).
internal sealed partial class TemplateRenderer<T0, T1>
{
	public string Prepare(DeferredTag a, string key, in PdfImageSupport.ImageEncoderFactory.ColorSettings settings, ElementRegistry.ElementFactory factory)
	{
		SetDigest(key);
		Attach(a.GetFilter());
		renderer = context.Find(key);
		if (renderer == null)
		{
			T0 codec = new T0();
			PdfImageSupport.ImageParameters parameters = PdfImageSupport.ImageEncoderFactory.CreateParameters(a, in settings);
			resource = new PdfImageSupport.ImageEncoderFactory(codec.NewImageInput(in parameters));
			ValueHolder<T1> output = codec.Create(resource.Input, new Bounds3(0d, 0d, parameters.Width, parameters.Height));
			output.LoadFrom<T0>(Owner());
			output.SetParentTransform(transform);
			renderer = factory(output, key);
			context.Add(key, renderer);
		}
		return Render(a);
	}

	public string RenderTag(DeferredTag a, string key, in PdfImageSupport.ImageEncoderFactory.ColorSettings settings, ElementRegistry.ElementFactory factory)
	{
		return Prepare(a, key, in settings, factory);
	}
}
