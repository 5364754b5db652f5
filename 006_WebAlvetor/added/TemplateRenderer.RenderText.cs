// TemplateRenderer's render of a text run as an image.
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
