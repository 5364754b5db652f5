/// <summary>
/// Holds mutable drawing state. The constructor resets Context through ResetScale, sets Mode to
/// unit 1 and sets Scale to 1.0. GetPageRef returns a reference into Document's handle target, and
/// CommitDocument releases Document when it is set.
/// </summary>
sealed class RenderState2
{
  public AffineMatrix2 Context;
  public SharedHandle Document;
  public NativeGraphicsUnit Mode;
  public double Scale;
  public InterpolationKind Target;
  public LineJoinStyle Layout;
  public DashStyle Surface;

  public RenderState2()
  {
    this.Context.ResetScale();
    this.Mode = (NativeGraphicsUnit) 1;
    this.Scale = 1.0;
  }

  public ref ClipRegion GetPageRef() => ref this.Document.Handle.Target;

  public void CommitDocument()
  {
    if (this.Document == null)
      return;
    this.Document.Release();
  }
}
