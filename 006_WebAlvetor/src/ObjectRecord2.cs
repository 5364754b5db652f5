/// <summary>
/// Holds an annotation owner, a label and bounds, plus an integer code given at construction. As a
/// CodeResolver it reports that code as its default code, and 0 for both the alternate code and the
/// code.
/// </summary>
internal sealed class ObjectRecord2 : CodeResolver {
	int defaultCode ;
	public Annotation2 Owner ;
	public string Label ;
	public XRect2 Bounds ;
	private ObjectRecord2()
	{
    }
	public ObjectRecord2(Document2 doc, int code, Annotation2 owner, string label, XRect2 bounds){
		defaultCode = code;
		Owner = owner; 
		Label = label;
		Bounds = bounds;
	}
	[System.Runtime.CompilerServices.SpecialName]
    public override int GetDefaultCode() {
		return defaultCode;
	}
	[System.Runtime.CompilerServices.SpecialName]
    public override int GetAltCode() {
		return 0;
	}
	[System.Runtime.CompilerServices.SpecialName]
    public override int GetCode() {
		return 0;
	}
}
