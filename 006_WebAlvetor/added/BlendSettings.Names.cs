internal sealed partial class BlendSettings
{
   internal TransferCoefficients agez { get { return _coefficients; } }

   internal TransferCoefficients Data { get { return _coefficients; } }
}
