namespace WebAlvetor.ImageGlue9;

public static partial class XSettings
{
	internal const string Iccrgb = "Default-SRGB";
}
