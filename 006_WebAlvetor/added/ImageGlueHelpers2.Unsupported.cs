using System;

internal static partial class ImageGlueHelpers2
{
    internal static string DescribeImage(NativeThingHandle page, ColorPipeMapHandle colorMap, NativeThingHandle image,
        int quality, int renderingIntent, Color32? background, out int num1, out int num2, out bool flag1, out bool flag2,
        out nint ptr1, out nint ptr2, out int num3, out bool flag3, out bool flag4)
    {
        throw new NotSupportedException("The native image-description entry point (ImageGlueHelpers2.DescribeImage) is not declared in this build.");
    }

    internal static void SetLayerBounds(NativeThingHandle layer, double left, double bottom, double width, double height)
    {
        throw new NotSupportedException("The native layer-bounds entry point (ImageGlueHelpers2.SetLayerBounds) is not declared in this build.");
    }
}
