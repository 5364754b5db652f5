// Restored for the build: TemplateRenderer's render of a text run as an image (ImageMapWriter.AddResource in the
// Image graphic-path mode: RenderText(codecResource, run, factory), then the element is stored under GetDigest(), and
// "identical rendered text shares one element" (a second renderer with the same digest is disposed); XmlExportWriter
// makes the same call as RenderRun(options.Page, run, factory), the same arguments). Declared nowhere; written after the
// older copy's image element for a path (030 ABCpdf8 Internal/Exporters/ImageObject.AddPath: the path filled/stroked
// with the path's alpha into a bitmap, the hash taken over the rendered pixels (not the position), the image cache
// asked by hash, else the image made through the create callback and cached; the element's info is "matrix|alpha|
// blend mode" with the alpha left at its default, as it is baked into the bitmap) with this copy's parts: the run's
// outline as ShapeLayout (this class's vector twin) takes it (LayoutRun(Rgb, Outline); no source: empty string;
// ValueWrapper(outline, page transform)), the codec's BuildResult (fill/stroke brushes, colours and line style, as
// ShapeLayout reads them from the run and the owner's frame; opacity = run.Scale(), as ShapeLayout's spacing), the clip
// of the owner's state (LoadFrom), the digest over the encoded image (CreateProxy(codecResource) - the reason the
// resource is passed), the registry (`context`) asked first, the element placed at the result's origin, the blend
// kind taken from the owner as Render takes it, and the state text made by RenderCore as Render makes it.
internal sealed partial class TemplateRenderer<T0, T1>
{
	public string RenderText(PdfImageSupport.DisposableResource codecResource, NativeTextRun run, ElementRegistry.ElementFactory factory)
	{
		PendingFontData pending = run.LayoutRun(new NativeTextRun.LayoutRequest(NativeTextRun.ColorSpace2.Rgb, LayoutOptions.Outline, 0));
		if (pending.GetSource() == 0)
		{
			return string.Empty;
		}
		T0 codec = new T0();
		T1 path = new PdfImageSupport.ValueWrapper<T0, T1>(pending, baseTransform).GetValue();
		ValueHolder<T1> output = codec.BuildResult(run.Scale(), run.StartAnchor(), m_owner.GetPrimaryItem(), run.EndAnchor(), m_owner.GetSecondaryItem(), run.Style(), path);
		output.LoadFrom<T0>(m_owner);
		using (ImageOutput encoded = output.CreateProxy(codecResource, false))
		{
			SetDigest(ComputeDigest(encoded.ToBytes()));
		}
		PointD origin = output.CreateResult();
		renderer = context.Find(GetDigest());
		if (renderer == null)
		{
			renderer = factory(output, GetDigest());
			context.Add(GetDigest(), renderer);
		}
		else
		{
			output.Dispose();
		}
		transform = new AffineMatrix3(1d, 0d, 0d, 1d, origin.X, origin.Y);
		kind = m_owner.GetPrimaryKind().Kind;
		return RenderCore();
	}

	public string RenderRun(PdfImageSupport.DisposableResource page, NativeTextRun run, ElementRegistry.ElementFactory factory)
	{
		return RenderText(page, run, factory);
	}
}
