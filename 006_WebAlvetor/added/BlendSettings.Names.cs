// Restored for the build: the gradient brushes hand a blend's coefficients to the native brush as `a.agez`
// (PathGradientBrush) and `interpolation.Data` (LinearGradientBrush), both assigned to a TransferCoefficients slot:
// BlendSettings' one TransferCoefficients field, _coefficients.
internal sealed partial class BlendSettings
{
   internal TransferCoefficients agez { get { return _coefficients; } }

   internal TransferCoefficients Data { get { return _coefficients; } }
}
