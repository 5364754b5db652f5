using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
/// <summary>A simple rectangle class.</summary>
internal sealed partial class BoundsRect {

	#region Fields
	//[[Description("The left coordinate.")]]
	public double X;
	//[[Description("The top coordinate.")]]
	public double Y;
	//[[Description("The right coordinate.")]]
	public double Width;
	//[[Description("The bottom coordinate.")]]
	public double Height;
	#endregion Fields
	#region Common
	/// <summary>
	/// Create a rectangle.
	/// </summary>
	public BoundsRect() {}
	//[[Description("Create a rectangle.")]]
	public BoundsRect(double left,double top,double right,double bottom) { this.X=left; this.Y=top; this.Width=right; this.Height=bottom; }
	//[[Description("Valid rect.")]]
	public bool IsFinite() { return RuntimeSettings.IsValid(X) && RuntimeSettings.IsValid(Y) && RuntimeSettings.IsValid(Width) && RuntimeSettings.IsValid(Height); }
	#endregion Common
}
