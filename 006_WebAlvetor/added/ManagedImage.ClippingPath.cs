using System;

// The clipping path XImage.Draw attaches to the drawn image when DrawOptions.UseClippingPath is set.
internal partial class ManagedImage
{
	internal string GetClippingPath()
	{
		string result = this.Engine.GetClippingPath();
		GC.KeepAlive(this);
		return result;
	}
}
