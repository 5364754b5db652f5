/*
 * Holds one DoubleArrayPair and exposes its Coefficients and Offsets arrays through getters and
 * setters that read and assign them on that stored pair.
 */
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using Atom = WebAlvetor.IG.Atoms.Atom;

internal sealed class SampleHolder
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal DoubleArrayPair Samples;
	internal SampleHolder( DoubleArrayPair a )
	{
		Samples = a;
	}
	/// <summary>
	/// Passes a size argument of 1.
	/// </summary>
	public SampleHolder() : this(1) {}
	public SampleHolder( int a )
	{
		Samples = new DoubleArrayPair( a );
	}
	public double[] GetFirstArray()
	{
		return Samples.Coefficients;
	}
	public void SetFirstArray( double[] a )
	{
		Samples.Coefficients = a;
	}
	public double[] GetSecondArray()
	{
		return Samples.Offsets;
	}
	public void SetSecondArray( double[] a )
	{
		Samples.Offsets = a;
	}
}
