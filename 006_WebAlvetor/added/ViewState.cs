// Restored for the build: missing from every copy; its members follow from the callers.
// GraphicsCanvas's record of the graphics state written so far (outline; PushState saves a Clone of it, PopStates
// restores it): the current matrix (Transform, compared and set by ref), the clip document (Canvas: the
// SharedHandle compared with renderState.Document, which SyncClip AddRefs before storing it) and its region
// (GetBoundsRef, as RenderState2.GetPageRef reads its Document's: the handle's one ClipRegion, Target), the line state (Styles: width, cap, join,
// miter limit, dash array and phase), the fill/stroke alphas (HorizontalScale/VerticalScale) and colour keys
// (HorizontalText/VerticalText) the screen/print metric sources keep. Each state holds one reference on its clip
// document: a saved clone takes its own (PauseTracking), a dropped state gives it back (ResumeTracking: the
// canvas calls it where RenderState2.CommitDocument releases its document). A new record is PDF's initial
// graphics state: identity matrix, line width 1 and miter limit 10 (ColorConversionState.SetDefaults, used
// nowhere else), alpha 1.
// Layers: the text state written so far; its one field (ajsv, the name the code uses) is the text rendering mode
// PageRenderer2's text session compares with the session's draw mode (0 fill, 1 stroke, 2 fill and stroke, as
// GraphicsCanvas computes it) and writes as an int operand when it differs; 0 in a new record, PDF's initial text
// rendering mode. Part of the graphics state, so a saved clone keeps its own copy (a struct).
internal partial class ViewState
{
	public struct TextLayers
	{
		public int ajsv;
	}

	public TextLayers Layers;
	public AffineMatrix2 Transform;
	public SharedHandle Canvas;
	public ColorConversionState Styles;
	public double HorizontalScale;
	public double VerticalScale;
	public string HorizontalText;
	public string VerticalText;

	public ViewState()
	{
		Transform.SetIdentity();
		Styles.SetDefaults();
		HorizontalScale = 1d;
		VerticalScale = 1d;
	}

	public ViewState Clone()
	{
		return (ViewState)MemberwiseClone();
	}

	public ref ClipRegion GetBoundsRef()
	{
		return ref Canvas.Handle.Target;
	}

	public void PauseTracking()
	{
		if (Canvas != null)
			Canvas.AddRef();
	}

	public void ResumeTracking()
	{
		if (Canvas != null)
			Canvas.Release();
	}
}
