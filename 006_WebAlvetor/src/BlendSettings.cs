/*
 * Exposes the Numerator and Denominator arrays of a TransferCoefficients object as blend factors
 * and blend positions. The parameterless constructor creates coefficients with a count of 1, and
 * the getters and setters read and assign those arrays directly.
 */
using System.Diagnostics;

internal sealed partial class BlendSettings
{
   [DebuggerBrowsable(DebuggerBrowsableState.Never)]
   internal TransferCoefficients _coefficients;

   internal BlendSettings(TransferCoefficients coefficients)
   {
      _coefficients = coefficients;
   }

   public BlendSettings()
      : this(1)
   {
   }

   public BlendSettings(int count)
   {
      _coefficients = new TransferCoefficients(count);
   }

   public double[] GetBlendFactors()
   {
      return _coefficients.Numerator;
   }

   public void SetBlendFactors(double[] factors)
   {
      _coefficients.Numerator = factors;
   }

   public double[] GetBlendPositions()
   {
      return _coefficients.Denominator;
   }

   public void SetBlendPositions(double[] positions)
   {
      _coefficients.Denominator = positions;
   }
}
