/// <summary>
/// Reads dpi, href, width and height attributes and renders with temporary store settings. Render
/// measures position (aeih) and size against state.hjw, places the resulting anew in store.anjn
/// during base.Render and restores the previous value afterward. A positive dpi is also written to
/// store.anjq.amwx, which is not restored.
/// </summary>
internal sealed class ImageElement : ElementBase2
{
	private string reference;

	/// <summary>
	/// -1 marks an unset value; only values above zero are applied during Render.
	/// </summary>
	private double resolution = -1;

	private DashSegment widthValue = new DashSegment(0);
	private DashSegment heightValue = new DashSegment(0);

	public ImageElement(ElementOwner owner)
		: base(owner, new cnw())
	{
		iix = "image";
	}

	public override void ReadAttributes()
	{
		vux = -1;
		string targetAttr = iis.GetAttribute("dpi");
		if(targetAttr != null)
		{
			resolution = SizeParser.jzz(targetAttr);
		}

		reference = iis.GetAttribute("href");

		ResourceMap myRuleTable = ijr().hdy();

		targetAttr = iis.GetAttribute("width");
		if(targetAttr != null)
		{
			widthValue = DashSegment.agwp(targetAttr, myRuleTable);
		}

		targetAttr = iis.GetAttribute("height");
		if(targetAttr != null)
		{
			heightValue = DashSegment.agwp(targetAttr, myRuleTable);
		}

		base.ReadAttributes();
	}

	public sealed override void Render(PdfContentWriter writer, RenderState state, RenderSink sink)
	{
		string targetId = writer.GetStore().anjn.anew;
#pragma warning disable CA2000 // Call System.IDisposable.Dispose on object created by 'new PageGeometry()' before all references to it are out of scope.
		PageGeometry newMeas = new PageGeometry();
#pragma warning restore CA2000 // Call System.IDisposable.Dispose on object created by 'new PageGeometry()' before all references to it are out of scope.
		newMeas.aney = aeih.agwv(state.hjw.anfb);
		newMeas.anez = aeih.agwv(state.hjw.anfc);
		newMeas.anfb = widthValue.agwv(state.hjw.anfb);
		newMeas.anfc = heightValue.agwv(state.hjw.anfc);

		writer.GetStore().anjn.anew = newMeas.anew;

		if(resolution > 0)
		{
			writer.GetStore().anjq.amwx = resolution;
		}

		base.Render(writer, state, sink);

		writer.GetStore().anjn.anew = targetId;
	}
}
