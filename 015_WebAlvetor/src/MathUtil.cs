/*
 * Converts values to integer units by fixed factors, rounding with Math.Round, and offers a ±0.025
 * tolerance check. Math.Round rounds halves to even, so ToHalfPoints(1.25) gives 2, not 3.
 */
using System;

#pragma warning disable

internal sealed class MathUtil {
	
	public readonly double DefaultWidth = 792.0;
	
	public MathUtil() {
	}
	
	public MathUtil(double width) {
		this.DefaultWidth = width;
	}
	
	public static double Tolerance() {
		return 0.025;
	}
	
	public static bool IsWithinTolerance(double value) {
		return value <= 0.025 && value >= -0.025;
	}
	
	/// <summary>
	/// Multiplies by 12700, so 1.5 gives 19050.
	/// </summary>
	public static long ToEmu(double value) {
		return (long)Math.Round(value * 12700.0);
	}
	
	/// <summary>
	/// Negative results clamp to 0 before the ulong cast: 3.5 gives 70 and -1 gives 0.
	/// </summary>
	public static ulong ToTwipsClamped(double value) {
		return (ulong)Math.Max(0.0, Math.Round(value * 20.0));
	}
	
	public static long ToTwips(double value) {
		return (long)Math.Round(value * 20.0);
	}
	
	public static ulong ToHalfPointsClamped(double value) {
		return (ulong)Math.Max(0.0, Math.Round(value * 2.0));
	}
	
	public static long ToHalfPoints(double value) {
		return (long)Math.Round(value * 2.0);
	}
}
