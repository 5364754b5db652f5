/*
 * Abstract combined snapshot built from two ISystemSnapshot values. It exposes a primary color
 * kind, a secondary numeric operation, twenty metrics, color normalization, four state flags, a
 * ratio and cloning. CreateFor is the only concrete code here: it switches on the first snapshot's
 * kind and then on the second's, casts each snapshot to the class that matches its kind, and
 * passes both to the constructor of the result type. The result type depends only on the pair of
 * kinds.
 */
using System;
#nullable disable
internal abstract class ElementPairFactory : ISystemSnapshot
{
	public abstract ColorKind GetPrimaryInfo();

	public abstract NumericOperation GetSecondaryInfo();

	/// <summary>
	/// Subclasses fill all twenty values, metric0 through metric19, in one call.
	/// </summary>
	public abstract void ReadMetrics(out double metric0, out double metric1, out double metric2, out double metric3, out double metric4, out double metric5, out double metric6, out double metric7, out double metric8, out double metric9, out double metric10, out double metric11, out double metric12, out double metric13, out double metric14, out double metric15, out double metric16, out double metric17, out double metric18, out double metric19);

	public abstract Color32 Normalize(Color32 color);

	public abstract bool IsEnabled();

	public abstract bool IsReady();

	public abstract bool IsConnected();

	public abstract bool IsActive();

	public abstract double GetRatio();

	public abstract ElementPairFactory Clone();

	protected ElementPairFactory()
	{
	}

	/// <summary>
	/// Across the table, if either kind is Transform or Matrix the result is ColorMatrix3.
	/// Otherwise, if either kind is Transform2 or Factors, the result is ChannelFactors. Only pairs
	/// of Transform4 and Transform3 give ColorTransform3. For example, a Transform3 first and a
	/// Factors second give ChannelFactors, while a Factors first and a Matrix second give
	/// ColorMatrix3. The result type is symmetric in the two kinds, and the argument order is kept.
	/// </summary>
	public static ElementPairFactory CreateFor(ISystemSnapshot a, ISystemSnapshot b)
	{
		// Each cast assumes the runtime type matches the reported kind. A snapshot that reports
		// Transform4 but is not a ColorTransform4 throws InvalidCastException.
		switch (a.GetPrimaryInfo())
		{
			case ColorKind.Transform4:
			{
				switch (b.GetPrimaryInfo())
				{
					case ColorKind.Transform4: return new ColorTransform3((ColorTransform4)a, (ColorTransform4)b);
					case ColorKind.Transform2: return new ChannelFactors((ColorTransform4)a, (ColorTransform2)b);
					case ColorKind.Transform: return new ColorMatrix3((ColorTransform4)a, (ColorTransform)b);
					case ColorKind.Transform3: return new ColorTransform3((ColorTransform4)a, (ColorTransform3)b);
					case ColorKind.Factors: return new ChannelFactors((ColorTransform4)a, (ChannelFactors)b);
					case ColorKind.Matrix: return new ColorMatrix3((ColorTransform4)a, (ColorMatrix3)b);
					// An unknown kind for the second snapshot throws ArgumentException with the
					// message that every inner default uses.
					default: throw new ArgumentException(ManifestStrings.ResolveString(-42046913));
				}
			}
			case ColorKind.Transform2:
			{
				switch (b.GetPrimaryInfo())
				{
					case ColorKind.Transform4: return new ChannelFactors((ColorTransform2)a, (ColorTransform4)b);
					case ColorKind.Transform2: return new ChannelFactors((ColorTransform2)a, (ColorTransform2)b);
					case ColorKind.Transform: return new ColorMatrix3((ColorTransform2)a, (ColorTransform)b);
					case ColorKind.Transform3: return new ChannelFactors((ColorTransform2)a, (ColorTransform3)b);
					case ColorKind.Factors: return new ChannelFactors((ColorTransform2)a, (ChannelFactors)b);
					case ColorKind.Matrix: return new ColorMatrix3((ColorTransform2)a, (ColorMatrix3)b);
					default: throw new ArgumentException(ManifestStrings.ResolveString(-42046913));
				}
			}
			// Transform with any known second kind yields ColorMatrix3.
			case ColorKind.Transform:
			{
				switch (b.GetPrimaryInfo())
				{
					case ColorKind.Transform4: return new ColorMatrix3((ColorTransform)a, (ColorTransform4)b);
					case ColorKind.Transform2: return new ColorMatrix3((ColorTransform)a, (ColorTransform2)b);
					case ColorKind.Transform: return new ColorMatrix3((ColorTransform)a, (ColorTransform)b);
					case ColorKind.Transform3: return new ColorMatrix3((ColorTransform)a, (ColorTransform3)b);
					case ColorKind.Factors: return new ColorMatrix3((ColorTransform)a, (ChannelFactors)b);
					case ColorKind.Matrix: return new ColorMatrix3((ColorTransform)a, (ColorMatrix3)b);
					default: throw new ArgumentException(ManifestStrings.ResolveString(-42046913));
				}
			}
			// Transform3 mirrors the Transform4 case: a Transform4 or Transform3 partner gives
			// ColorTransform3.
			case ColorKind.Transform3:
			{
				switch (b.GetPrimaryInfo())
				{
					case ColorKind.Transform4: return new ColorTransform3((ColorTransform3)a, (ColorTransform4)b);
					case ColorKind.Transform2: return new ChannelFactors((ColorTransform3)a, (ColorTransform2)b);
					case ColorKind.Transform: return new ColorMatrix3((ColorTransform3)a, (ColorTransform)b);
					case ColorKind.Transform3: return new ColorTransform3((ColorTransform3)a, (ColorTransform3)b);
					case ColorKind.Factors: return new ChannelFactors((ColorTransform3)a, (ChannelFactors)b);
					case ColorKind.Matrix: return new ColorMatrix3((ColorTransform3)a, (ColorMatrix3)b);
					default: throw new ArgumentException(ManifestStrings.ResolveString(-42046913));
				}
			}
			case ColorKind.Factors:
			{
				switch (b.GetPrimaryInfo())
				{
					case ColorKind.Transform4: return new ChannelFactors((ChannelFactors)a, (ColorTransform4)b);
					case ColorKind.Transform2: return new ChannelFactors((ChannelFactors)a, (ColorTransform2)b);
					case ColorKind.Transform: return new ColorMatrix3((ChannelFactors)a, (ColorTransform)b);
					case ColorKind.Transform3: return new ChannelFactors((ChannelFactors)a, (ColorTransform3)b);
					case ColorKind.Factors: return new ChannelFactors((ChannelFactors)a, (ChannelFactors)b);
					case ColorKind.Matrix: return new ColorMatrix3((ChannelFactors)a, (ColorMatrix3)b);
					default: throw new ArgumentException(ManifestStrings.ResolveString(-42046913));
				}
			}
			// Matrix, like Transform, yields ColorMatrix3 for every known second kind.
			case ColorKind.Matrix:
			{
				switch (b.GetPrimaryInfo())
				{
					case ColorKind.Transform4: return new ColorMatrix3((ColorMatrix3)a, (ColorTransform4)b);
					case ColorKind.Transform2: return new ColorMatrix3((ColorMatrix3)a, (ColorTransform2)b);
					case ColorKind.Transform: return new ColorMatrix3((ColorMatrix3)a, (ColorTransform)b);
					case ColorKind.Transform3: return new ColorMatrix3((ColorMatrix3)a, (ColorTransform3)b);
					case ColorKind.Factors: return new ColorMatrix3((ColorMatrix3)a, (ChannelFactors)b);
					case ColorKind.Matrix: return new ColorMatrix3((ColorMatrix3)a, (ColorMatrix3)b);
					default: throw new ArgumentException(ManifestStrings.ResolveString(-42046913));
				}
			}
			// An unknown first kind throws before the second snapshot is read, with a message
			// distinct from the one the inner defaults use.
			default: throw new ArgumentException(ManifestStrings.ResolveString(-42046879));
		}
	}
}
