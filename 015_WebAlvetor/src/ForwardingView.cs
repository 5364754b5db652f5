/*
 * Keeps a ContentStream2 in akob plus a Source; Inner queries akob on every call.
 */
using WebAlvetor.IG.Elements; 

internal sealed class ForwardingView : vd
{
	public dbl Source;

	public ForwardingView(ContentStream2 a, dbl b)
	{
		akob = a;
		Source = b;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override ImageSource Inner()
	{
		return akob.__nb4afdc703846cad22502f90b();
	}
}
