using System;
using WebAlvetor.IG.Internal;

// Restored for the build: the image's clipping path, which XImage.Draw reads (ManagedImage.GetClippingPath;
// the other copies' XImage.Draw calls mImage.GetClippingPath()). A wrapper of NImage_get_ClippingPath, which
// this struct declares and nothing wrapped; each branch takes the entry whose DllImport names the branch's
// library (here the 32-bit library is declared under the plain name).
internal partial struct ImageHandle2
	{
	public String GetClippingPath ()
		{
		return Product.Uses32Bit ? NativeMethods.NImage_get_ClippingPath (handle) : NativeMethods.NImage_get_ClippingPath2 (handle);
		}
	}
