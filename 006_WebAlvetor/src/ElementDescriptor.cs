internal sealed partial class ElementDescriptor : CodeResolver
{
	private int defaultCode;

	private int altCode;

	private int code;

	public PixMap PixMap;

	public string Name;

	public XRect2 Bounds;

	private ElementDescriptor()
	{
	}

	public ElementDescriptor(Document2 document, int defaultCode, int altCode, int priority, PixMap pixMap, string name, XRect2 bounds)
	{
		this.defaultCode = defaultCode;
		this.altCode = altCode;
		// The active code becomes altCode only when the document has a bullet at that code;
		// otherwise it is 0. The default code is kept either way.
		code = (ListMarkers.IsBulletAt(document, this.altCode) ? this.altCode : 0);
		Priority = priority;
		PixMap = pixMap;
		Name = name;
		Bounds = bounds;
	}

	public override int GetDefaultCode()
	{
		return defaultCode;
	}

	public override int GetAltCode()
	{
		return altCode;
	}

	public override int GetCode()
	{
		return code;
	}
}
