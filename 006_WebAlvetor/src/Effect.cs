/*
 * Wraps a native effect pointer in a value type that can be compared, described and released, and
 * computes the page rectangle and transforms used to fit a page at a given resolution.
 * EffectHandle sends each native call to the 32-bit or 64-bit library, chosen by
 * Product.Uses32Bit. Its referencing constructor pairs with the release in Commit. PageScaler
 * keeps scale, zoom and flip state. FitPage must run before Flip or before the image and transform
 * getters are used, since the constructor leaves those fields null.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using WebAlvetor.IG.Internal;

[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
internal partial struct EffectHandle : IStateCommittable, IValidatable {

	/// <summary>
	/// Native effect pointer; zero means no effect and makes IsSatisfied true. Equality and hashing
	/// use only this value, so two handles to the same native object compare equal.
	/// </summary>
	private IntPtr p;
	
	/// <summary>
	/// Each entry point is declared twice with the same export name, once per library bitness,
	/// because a process can load only the native library that matches its own bitness.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	private static class EffectNative {
		
		[DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true, EntryPoint="NEffect_NewFromString")]
		public static extern IntPtr NewFromString32(IntPtr font, string text);
		
		[DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true, EntryPoint="NEffect_NewFromString")]
		public static extern IntPtr NewFromString64(IntPtr font, string text);
		
		[DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true, EntryPoint="NEffect_Delete")]
		public static extern void Delete32(IntPtr p);
		
		[DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true, EntryPoint="NEffect_Delete")]
		public static extern void Delete64(IntPtr p);
		
		[DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true, EntryPoint="NEffect_get_Description")]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string GetDescription32(IntPtr p);
		
		[DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true, EntryPoint="NEffect_get_Description")]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string GetDescription64(IntPtr p);
		
		[DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true, EntryPoint="NEffect_get_Parameters")]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string GetParameters32(IntPtr p);
		
		[DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true, EntryPoint="NEffect_get_Parameters")]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string GetParameters64(IntPtr p);
		
		[DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true, EntryPoint="NEffect_ApplyParameter")]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string ApplyParameter32(IntPtr p, string parameter, string value);
		
		[DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true, EntryPoint="NEffect_ApplyParameter")]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string ApplyParameter64(IntPtr p, string parameter, string value);
		
		[DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true, EntryPoint="NEffect_Apply")]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string Apply32(IntPtr p, IntPtr bitmap);
		
		[DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true, EntryPoint="NEffect_Apply")]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string Apply64(IntPtr p, IntPtr bitmap);
		
		[DllImport("ImageGlue9-32.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true, EntryPoint="NEffect_GetNames")]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string GetNames32(IntPtr font);
		
		[DllImport("ImageGlue9-64.dll", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true, EntryPoint="NEffect_GetNames")]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string GetNames64(IntPtr font);
		
	}

	/// <summary>
	/// Registers the pointer with NativeHandleHolder, which gives the ReleaseReference call in
	/// Commit a matching reference.
	/// </summary>
	private EffectHandle(IntPtr P) {
		p = P;
		NativeHandleHolder.AddReference(p);
	}
	
	/// <summary>
	/// Wraps the pointer without registering it; the bool is never read and only selects this
	/// overload.
	/// </summary>
	internal EffectHandle(bool unreferenced, IntPtr P) {
		p = P;
	}
	
	public bool IsSatisfied() {
		return p == IntPtr.Zero;
	}
	
	public string GetDescription() {
		return Utilities.FormatPointer(p);
	}
	
    internal IntPtr GetHandle() {
    	return p;
    }
	
    /// <include file="_Comments.xml" path="Comments/Reference"/>
    public override bool Equals(Object obj) {
    	// Boxed comparison goes through operator ==, so only another EffectHandle with the same
    	// pointer matches; null or any other type gives false.
    	return obj is EffectHandle && this == (EffectHandle)obj;
    }
    
    /// <include file="_Comments.xml" path="Comments/Reference"/>
    public override int GetHashCode() {
    	return p.GetHashCode();
    }
    
	public static bool operator == (EffectHandle A, EffectHandle B) {
		return A.p == B.p;
	}
	
	public static bool operator != (EffectHandle A, EffectHandle B) {
		return A.p != B.p;
	}

	/// <summary>
	/// Deletes the native effect through the library that matches the process bitness, then drops
	/// the holder's reference to the pointer.
	/// </summary>
	public void Commit() {
		if (Product.Uses32Bit) {
			EffectNative.Delete32(p);
		}
		else { 
			EffectNative.Delete64(p);
		}
		NativeHandleHolder.ReleaseReference(p);
	}
	
	
}


/// <include file="_Comments.xml" path="Comments/Class" />
internal sealed class PageScaler 
{
	/// <summary>
	/// Page rectangle in output units, rebuilt by each FitPage call and null before the first one.
	/// </summary>
	private XRect2 m_image;
	private AffineMatrix3 m_transform;
	/// <summary>
	/// Snapshot of the transform taken before the source matrix is appended, so it holds only the
	/// scale, resolution and user-unit mapping.
	/// </summary>
	private AffineMatrix3 m_baseTransform;
	private double m_scale;
	private double m_zoom;
	private bool m_flip;

    /// <include file="_Comments.xml" path="Comments/Constructor" />
	public PageScaler() {
	    // Zoom and scale both start at 1, and the page starts unflipped.
	    double one;
		SetZoom(one = 1);
		SetScale(one);
		SetFlipped(false);
	}
	
	
    /// <include file="_Comments.xml" path="Comments/Method" />
	public bool FitPage(
		NativeStateWriter source,
		double resolution
		) 
	{
		PageRef page;
		PointD frame;
		AffineMatrix3 dimensions;

		page = source.GetSource();
		XRect2 box;
		// CropBox wins when present and MediaBox is the fallback; with neither, the method throws
		// before changing any field.
		box = page.CropBox ?? page.MediaBox;
		if (box == null) throw new InvalidOperationException("Unexpected frame state");
		SetImage(new XRect2());
		
		GetImage().Merge(LayoutHelpers.NormalizeBounds(box));
		
		// Resolution scales the box first; for example, a 612-wide box at resolution 2 becomes
		// 1224 wide.
		if (resolution != 1) GetImage().Magnify(resolution, resolution);
	
		double cw, ch, nw, nh, resX, resY;
		
		// Size after resolution but before the user unit, kept to detect whether the user unit
		// changed it.
		resX = GetImage().Width;
		resY = GetImage().Height;
		// The user unit is applied only to a box with positive size, so an empty page keeps its
		// dimensions.
		if (GetImage().Width > 0 && GetImage().Height > 0 ) {
			double gcd;
			gcd = page.GetUserUnit();
			GetImage().Magnify(gcd, gcd);
		}
		// Starts from a pure scale of scale times resolution, with no offset.
		SetTransform(new AffineMatrix3(GetScale() * resolution, 0, 0, 
			GetScale() * resolution, 0, 0));
		
		// The extra per-axis ratio is added only when the user unit changed the size: 1224
		// becoming 2448 under user unit 2 scales by 2.
		if (resX != GetImage().Width || resY != GetImage().Height) {
			GetTransform().ScaleWithOffset(GetImage().Width / resX, GetImage().Height / resY);
		}

		// Cloned so the base keeps this state while the live transform has the source matrix
		// appended below.
		SetBaseTransform(GetTransform().Clone());
		
		// Maps the image size through the source matrix, giving cw and ch to compare with the
		// matrix norm when deriving the translation.
		dimensions = new AffineMatrix3(source.GetMatrix().NativeMatrix, source.GetMatrix());
		dimensions.TransformVector(GetImage().Width, GetImage().Height, out cw, out ch);
		frame = source.GetMatrix().GetMatrixNorm();
		nw = System.Math.Abs(frame.X / cw);
		nh = System.Math.Abs(frame.Y / ch);
		// Each offset works out to the magnitude of the mapped size, with the sign of the frame
		// component: frame.X 10 and cw 200 give nw 0.05 and offset 200. A zero frame component
		// gives nw 0, and the guard sets the offset to 0.
		dimensions.OffsetX = nw != 0 ? frame.X / nw : 0;
		dimensions.OffsetY = nh != 0 ? frame.Y / nh : 0;
		GetTransform().Append(dimensions);
		
		int r;
		r = page.Rotation;
		// Only quarter-turn rotations reach this branch: the rectangle is added with x and y
		// exchanged and multiplied by resolution, and with width and height exchanged.
		if (r == 90 || r == 270) {
			PathCursor canvas;
			double x, y, w, h;
			
			x = 0;
			y = 0;
			w = 0;
			h = 0;
			
			canvas = GetImage().ToBuilder();
			canvas.NormalizeToOriginSize(ref x, ref y, ref w, ref h);
			canvas.AddRectangle(y * resolution, x * resolution, h, w);
		}

		// Every path that completes returns true; the missing-box case throws instead.
		return true;
	}
	
	
    /// <include file="_Comments.xml" path="Comments/Method" />
	public void Flip() {
		// Needs FitPage first, because image and transform are null until it runs. Each call
		// toggles the flag and applies another vertical mirror and height shift to the current
		// transform.
		SetFlipped(!IsFlipped());
		GetTransform().ScaleWithOffset(1, -1);
		GetTransform().Translate(0, GetImage().Height);
		
	}


    /// <include file="_Comments.xml" path="Comments/Member" />
	public XRect2 GetImage() { 
		return m_image; 
	}
	
	private void SetImage(XRect2 value) {
		m_image = value;
	}
	
	/// <include file="_Comments.xml" path="Comments/Member" />
	public AffineMatrix3 GetTransform() { 
		return m_transform; 
	}
	
	private void SetTransform(AffineMatrix3 value) {
		m_transform = value;
	}
	
	/// <include file="_Comments.xml" path="Comments/Member" />
	public AffineMatrix3 GetBaseTransform() { 
		return m_baseTransform; 
	}
	
	private void SetBaseTransform(AffineMatrix3 value) {
		m_baseTransform = value;
	}

	/// <include file="_Comments.xml" path="Comments/Member" />
	public double GetScale() {
		return m_scale; 
	}
	
	/// <summary>
	/// Only FitPage reads the scale, so a new value takes effect on the next FitPage call.
	/// </summary>
	public void SetScale(double value) {
		m_scale = value;
	}
	
	/// <include file="_Comments.xml" path="Comments/Member" />
	public double GetZoom() { 
		return m_zoom; 
	}
	
	public void SetZoom(double value) {
		m_zoom = value;
	}
	
	/// <include file="_Comments.xml" path="Comments/Member" />
	public bool IsFlipped() { 
		return m_flip; 
	}
	
	private void SetFlipped(bool value) {
		m_flip = value;
	}

}
