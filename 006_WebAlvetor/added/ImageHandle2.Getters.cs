using System;
using WebAlvetor.IG.Internal;

internal partial struct ImageHandle2
	{
	public static ImageHandle2 Create ()
		{
		return new ImageHandle2 (Product.Uses32Bit ? NativeMethods.NImage_New (NativeHandleHolder.GetHandle ()) : NativeMethods.NImage_New2 (NativeHandleHolder.GetHandle ()));
		}

	public int GetFrameCount ()
		{
		return Product.Uses32Bit ? NativeMethods.NImage_get_FrameCount2 (handle) : NativeMethods.NImage_get_FrameCount (handle);
		}

	public int GetFrame ()
		{
		return Product.Uses32Bit ? NativeMethods.NImage_get_Frame2 (handle) : NativeMethods.NImage_get_Frame (handle);
		}

	public int GetWidth ()
		{
		return Product.Uses32Bit ? NativeMethods.NImage_get_Width2 (handle) : NativeMethods.NImage_get_Width (handle);
		}

	public int GetHeight ()
		{
		return Product.Uses32Bit ? NativeMethods.NImage_get_Height (handle) : NativeMethods.NImage_get_Height2 (handle);
		}

	public bool HasRealRes ()
		{
		return Product.Uses32Bit ? NativeMethods.NImage_get_HasRealRes2 (handle) : NativeMethods.NImage_get_HasRealRes (handle);
		}

	public double GetHRes ()
		{
		return Product.Uses32Bit ? NativeMethods.NImage_get_HRes (handle) : NativeMethods.NImage_get_HRes2 (handle);
		}

	public double GetVRes ()
		{
		return Product.Uses32Bit ? NativeMethods.NImage_get_VRes (handle) : NativeMethods.NImage_get_VRes2 (handle);
		}

	public String GetImageType ()
		{
		return Product.Uses32Bit ? NativeMethods.NImage_get_Type (handle) : NativeMethods.NImage_get_Type2 (handle);
		}

	public int GetRotation ()
		{
		return Product.Uses32Bit ? NativeMethods.NImage_get_Rotation2 (handle) : NativeMethods.NImage_get_Rotation (handle);
		}

	public bool HasTransparentColor ()
		{
		return Product.Uses32Bit ? NativeMethods.NImage_HasTransparentColor (handle) : NativeMethods.NImage_HasTransparentColor2 (handle);
		}

	public bool IsSameAs (ImageHandle2 other)
		{
		return Product.Uses32Bit ? NativeMethods.NImage_Diff (handle, other.handle) : NativeMethods.NImage_Diff2 (handle, other.handle);
		}

	public void SetOrientation (int flags)
		{
		if (Product.Uses32Bit)
			NativeMethods.NImage_ApplyOrientation2 (handle, flags);
		else
			NativeMethods.NImage_ApplyOrientation (handle, flags);
		}

	public String GetMetadataString (String tag)
		{
		return Product.Uses32Bit ? NativeMethods.NImage_GetInfo2 (handle, tag) : NativeMethods.NImage_GetInfo (handle, tag);
		}
	}
