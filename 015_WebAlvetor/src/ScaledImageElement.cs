/// <summary>
/// Reads optional scale, label, width and height attributes, and during layout temporarily
/// overrides two document-level values before handing off to the base layout. ApplyLayout saves the
/// current anru.amzj and anrx.amym. It then installs a rectangle built from the page state and the
/// parsed width and height, and sets the scale only when it is positive. After the base call, it
/// writes both saved values back.
/// </summary>
internal sealed class ScaledImageElement : bew
{
	private string label;

	/// <summary>
	/// -1 marks the scale as unset. ApplyLayout only applies values above zero, so a parsed scale
	/// of 0 or below also keeps the document's current value.
	/// </summary>
	private double scale = -1.0;

	/// <summary>
	/// Both sizes stay at zero when their attribute is absent. They are converted to points against
	/// the page state's amzo and amzp in ApplyLayout.
	/// </summary>
	private Measurement width = new Measurement(0);

	private Measurement height = new Measurement(0);

	public ScaledImageElement(ElementBase2 parent)
		: base(parent, new bew.bex())
	{
		this.acsa = StringTable.adwg(1990285139);
	}

	public override void ReadAttributes()
	{
		this.agnk = -1;
		string attribute = this.acrv.GetAttribute(StringTable.adwg(1990285154));
		if (attribute != null)
		{
			this.scale = PointParser.ParseDouble(attribute);
		}
		this.label = this.acrv.GetAttribute(StringTable.adwg(1990285183));
		RenderSettings settings = this.GetContext().wae();
		string attribute2 = this.acrv.GetAttribute(StringTable.adwg(1990520115));
		if (attribute2 != null)
		{
			this.width = Measurement.Parse(attribute2, settings);
		}
		string attribute3 = this.acrv.GetAttribute(StringTable.adwg(1990520135));
		if (attribute3 != null)
		{
			this.height = Measurement.Parse(attribute3, settings);
		}
		base.ReadAttributes();
	}

	public sealed override void ApplyLayout(ContentStreamWriter writer, PageState pageState, DrawArgs args)
	{
		string savedValue = writer.GetDocument().anru.amzj;
		Rectangle2 rect = new Rectangle2();
		rect.amzl = tza.aeix(pageState.State.amzo);
		rect.amzm = tza.aeix(pageState.State.amzp);
		rect.amzo = this.width.ToPoints(pageState.State.amzo);
		rect.amzp = this.height.ToPoints(pageState.State.amzp);
		writer.GetDocument().anru.amzj = rect.amzj;
		double savedScale = writer.GetDocument().anrx.amym;
		if (this.scale > 0.0)
		{
			writer.GetDocument().anrx.amym = this.scale;
		}
		base.ApplyLayout(writer, pageState, args);
		writer.GetDocument().anru.amzj = savedValue;
		writer.GetDocument().anrx.amym = savedScale;
	}
}
