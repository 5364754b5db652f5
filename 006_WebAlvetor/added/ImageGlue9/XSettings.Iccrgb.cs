// Restored for the build: the default RGB profile name ImageGlue9's EncoderParameters starts its IccRgb/IccCmyk/
// IccGray from (`= XSettings.Iccrgb`) and accepts as a known name; ImageGlue8's EncoderParameters, the same class
// of the other generation, writes the same three defaults as "Default-SRGB" (ImageGlue.DataTypes.cs).
namespace WebAlvetor.ImageGlue9;

public static partial class XSettings
{
	internal const string Iccrgb = "Default-SRGB";
}
