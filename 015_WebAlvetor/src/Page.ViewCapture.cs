/*
 * Wraps a native instance and function pointer. Invoke packs source, destination and index into
 * InvokeArgs, and InvokeNative turns the pointer into a NativeInvoke delegate once, calls it, and
 * reads the returned buffer into a RenderJob through NativeReader. The remaining members hold the
 * view settings given to the constructor (zoom, flags, two appearance boxes and projection
 * metrics) and expose them through getters that forward to those objects.
 */
using System;

internal sealed partial class NativeInvoker2 : IFileAccessPolicy
{
// ----- Fields -----
private Appearance primaryBox;
private Appearance secondaryBox;
private BoundsInfo zoom;
private ProjectionParameters metrics;
[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
private nint instance;
[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
private nint function;
[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
private NativeInvoke invoke;
[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
private FieldFlags flags;
[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
private Context context;
// ----- Constructor -----
internal NativeInvoker2( nint instance, nint function, BoundsInfo zoom, FieldFlags flags, Appearance primaryBox, ProjectionParameters metrics, Appearance secondaryBox, Context context )
{
	this.instance = instance;
	this.function = function;
	this.invoke = null;
	SetZoom( zoom );
	this.flags = flags;
	SetPrimaryBox( primaryBox );
	SetMetrics( metrics );
	SetSecondaryBox( secondaryBox );
	this.context = context;
}
// ----- Internal Types -----
internal struct InvokeArgs
{
	/// <summary>
	/// The struct is passed by reference to native code, so its sequential field layout has to
	/// match what the native function expects.
	/// </summary>
	public NativeInvoker2.Source Source;
	public NativeInvoker2.Destination Destination;
	public int Index;
	public InvokeArgs( NativeInvoker2.Source source, NativeInvoker2.Destination destination, int index = 0 )
	{
		Source = source;
		Destination = destination;
		// A negative index is clamped to 0, so -3 becomes 0.
		Index = index > 0 ? index : 0;
	}
}
[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Winapi)]
private delegate void NativeInvoke(nint instance, [System.Runtime.InteropServices.In] ref InvokeArgs args, out nint result, out int length);
// ----- Public Methods -----
public bool IsAllowed( string path )
{
	// Returns true whenever Validate returns, so the decision rests entirely on Validate.
	context.Validate( path );
	return true;
}
public RenderJob Invoke( Source source, Destination destination, int index )
{
	return InvokeNative( new InvokeArgs( source, destination, index ) );
}
internal RenderJob InvokeNative( InvokeArgs args )
{
	// The delegate is created on the first call and cached for later calls.
	if ( invoke == null )
	{
		invoke = (NativeInvoke)NativeMemory.GetDelegate( function, typeof( NativeInvoke ) );
	}
	// The guard check runs before every native call.
	NativeStateGuard.Check();
	nint result;
	int length;
	invoke.Invoke( instance, ref args, out result, out length );
	// The native call reports a result pointer and a length, which NativeReader decodes.
	NativeReader reader = new NativeReader( result, length );
	return reader.Read();
}
public bool IsFlagOneSet()
{
	// True only when every bit of the mask is set in flags.
	return (flags & FieldFlags.FlagOne) == FieldFlags.FlagOne;
}
public bool IsFlagTwoSet()
{
	return (flags & FieldFlags.FlagTwo) == FieldFlags.FlagTwo;
}
// ----- Properties -----
internal Appearance GetPrimaryBox()
{
	return primaryBox;
}
private void SetPrimaryBox( Appearance value )
{
	primaryBox = value;
}
internal Appearance GetSecondaryBox()
{
	return secondaryBox;
}
private void SetSecondaryBox( Appearance value )
{
	secondaryBox = value;
}
public GlyphRun GetPrimaryBounds()
{
	// Returns null when no box was supplied; the secondary getter does the same.
	if ( GetPrimaryBox() == null )
		return null;
	return GetPrimaryBox().GetGlyphRun();
}
public GlyphRun GetSecondaryBounds()
{
	if ( GetSecondaryBox() == null )
		return null;
	return GetSecondaryBox().GetGlyphRun();
}
public BoundsInfo GetZoom()
{
	return zoom;
}
private void SetZoom( BoundsInfo value )
{
	zoom = value;
}
internal double GetZoomFactor()
{
	// Without zoom data the factor is 1.0; otherwise it is the zoom object's right value.
	if ( GetZoom() == null )
		return 1.0;
	return GetZoom().GetRight();
}
internal int GetRotation()
{
	// Returns -1 when there is no zoom data; otherwise it is the zoom object's count.
	if ( GetZoom() == null )
		return -1;
	return GetZoom().GetCount();
}
internal ProjectionParameters GetMetrics()
{
	return metrics;
}
private void SetMetrics( ProjectionParameters value )
{
	metrics = value;
}
public AffineMatrix GetPageBox()
{
	// This getter and the ones below it forward directly to the metrics given to the constructor,
	// with no fallback value.
	return GetMetrics().GetSource();
}
public double GetWidth()
{
	return GetMetrics().GetWidth();
}
public double GetHeight()
{
	return GetMetrics().GetHeight();
}
public Offset GetOffset()
{
	return GetMetrics().GetProjection();
}
public Alignment GetAlignment()
{
	return GetMetrics().GetRule();
}
public double[] GetMatrix()
{
	return GetMetrics().GetCoefficients();
}
public double GetDpi()
{
	return GetMetrics().GetTolerance();
}
public double GetScale()
{
	return GetMetrics().GetThreshold();
}
public double GetRotationAngle()
{
	return GetMetrics().GetWeight();
}
}
