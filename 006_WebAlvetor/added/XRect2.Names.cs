internal sealed partial class XRect2
{
	internal NativeRect agax { get { return nativeRect; } set { nativeRect = value; } }
	internal NativeRect Native { get { return nativeRect; } }
	internal NativeRect Handle { get { return nativeRect; } }
	public string String { get { return Text; } set { Text = value; } }
	public string RectText { get { return Text; } set { Text = value; } }
	public string RectString { get { return Text; } set { Text = value; } }
	internal NativeRect NativeRect { get { return nativeRect; } }
	public string anlr { get { return Text; } set { Text = value; } }
	public double anlw { get { return Width; } set { Width = value; } }
	public double anlx { get { return Height; } set { Height = value; } }
	public double bottom { get { return Bottom; } }
	public double anlt { get { return Left; } }
	public double anlu { get { return Bottom; } set { Bottom = value; } }
	public double anlv { get { return Right; } set { Right = value; } }
	public void Scale(double x, double y) { this.Magnify(x, y); }
}
