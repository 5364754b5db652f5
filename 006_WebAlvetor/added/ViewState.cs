internal partial class ViewState
{
	public struct TextLayers
	{
		public int Index;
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
