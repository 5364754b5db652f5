using System;

// Restored for the build: the clipping path XImage.Draw attaches to the drawn image when
// DrawOptions.UseClippingPath is set (012/015 XImage.Draw: mImage.GetClippingPath()); read from the engine
// as the other engine getters of this class are (ManagedImage.Frame.cs).
internal partial class ManagedImage
{
	internal string GetClippingPath()
	{
		string result = this.Engine.GetClippingPath();
		GC.KeepAlive(this);
		return result;
	}
}
