internal sealed partial class BlendSettings
{
   internal TransferCoefficients Data { get { return _coefficients; } }
}
