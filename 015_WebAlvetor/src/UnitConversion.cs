internal static class UnitConversion
{
#region Common routines.

	/// <summary>
	/// Returns true if the specified value is above the tolerance.
	/// </summary>
	public static bool IsSignificant(double value)
	{
		return value>1e-09;
	}
	/// <summary>
	/// Returns true if the specified value lies outside the tolerance around zero.
	/// </summary>
	public static bool IsNonZero(double value)
	{
		return value>1e-09 || value<-1e-09;
	}
	/// <summary>
	/// Returns true if the two values differ beyond the tolerance.
	/// </summary>
	public static bool AreEqual(double value,double value2)
	{
		// This returns true when the values differ by more than the tolerance, for example 1 and
		// 1.000001.
		return IsNonZero(value-value2);
	}
	private static void GetFactors(NativeGraphicsUnit unit,out int numeratorFactor,out int denominatorFactor)
	{
		switch(unit)
		{
			case NativeGraphicsUnit.World:
			case NativeGraphicsUnit.Display:
			// Each factor pair gives points per unit: 72/96 per pixel, 72 per inch, 6/25 per
			// document unit, and 360/127 per millimetre (72/25.4).
			case NativeGraphicsUnit.Pixel:		numeratorFactor=72;		denominatorFactor=96; break;
			case NativeGraphicsUnit.Inch:		numeratorFactor=72;		denominatorFactor=1; break;
			case NativeGraphicsUnit.Document:	numeratorFactor=6;		denominatorFactor=25; break;
			case NativeGraphicsUnit.Millimeter:	numeratorFactor=360;	denominatorFactor=127; break;
			default:							numeratorFactor=1;		denominatorFactor=1; break;	// Points.
		}
	}
	private static bool AreEquivalent(NativeGraphicsUnit a,NativeGraphicsUnit b)
	{
		// Treats display and pixel units as equivalent.
		return (a==b) || ((a==NativeGraphicsUnit.Display||a==NativeGraphicsUnit.Pixel)&&(b==NativeGraphicsUnit.Display||b==NativeGraphicsUnit.Pixel));
	}
	/// <summary>
	/// Converts a value from one unit to another.
	/// </summary>
	public static double ConvertValue(NativeGraphicsUnit sourceUnits,NativeGraphicsUnit destinationUnits,double sourceValue)
	{
		if(AreEquivalent(sourceUnits,destinationUnits))
			return sourceValue;
		// A destination of zero leaves the value unconverted.
		if(destinationUnits==0)
			return sourceValue;
		int num,den,num2,den2;

		GetFactors(sourceUnits,out num,out den);
		if(destinationUnits==NativeGraphicsUnit.Point)
		{
			return sourceValue*num/den;
		}

		GetFactors(destinationUnits,out num2,out den2);
		// The value is converted to points and then from points: 1 inch to mm is 1*72*127/(1*360),
		// which gives 25.4.
		return sourceValue*num*den2/(den*num2);
	}

	/// <summary>
	/// Converts a value from one unit to another, using the given resolution for display and pixel units.
	/// </summary>
	public static double ConvertWithReference(NativeGraphicsUnit sourceUnits,NativeGraphicsUnit destinationUnits,double resolution, double sourceValue)
	{
		if(AreEquivalent(sourceUnits,destinationUnits) || sourceUnits==0)
			return sourceValue;
		if(destinationUnits==0)
			return sourceValue;
		int num,den,num2,den2;
		if(destinationUnits==NativeGraphicsUnit.Point)
		{
			if(sourceUnits==NativeGraphicsUnit.Display || sourceUnits==NativeGraphicsUnit.Pixel)
			{
				// Pixels use the supplied resolution in place of 96; 300 px at 150 dpi gives 144
				// points.
				return sourceValue*72d/resolution;
			}
			GetFactors(sourceUnits,out num,out den);
			return sourceValue*num/den;
		}

		GetFactors(sourceUnits,out num,out den);
		if(destinationUnits==NativeGraphicsUnit.Display || destinationUnits==NativeGraphicsUnit.Pixel)
		{
			// Converting to pixels goes through points at the given resolution: 1 inch at 150 dpi
			// gives 1*72*150/72, which is 150.
			return sourceValue*num*resolution/(den*72);
		}

		GetFactors(destinationUnits,out num2,out den2);
		if(sourceUnits==NativeGraphicsUnit.Display || sourceUnits==NativeGraphicsUnit.Pixel)
			return sourceValue*72d*den2/(resolution*num2);
		return sourceValue*num*den2/(den*num2);
	}
#endregion
}
