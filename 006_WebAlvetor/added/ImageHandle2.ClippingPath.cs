using System;
using WebAlvetor.IG.Internal;

// The image's clipping path, which XImage.Draw reads.
internal partial struct ImageHandle2
	{
	public String GetClippingPath ()
		{
		return Product.Uses32Bit ? NativeMethods.NImage_get_ClippingPath (handle) : NativeMethods.NImage_get_ClippingPath2 (handle);
		}
	}
