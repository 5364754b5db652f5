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
