[System.Flags]
internal enum ChangeFlags
{
    Convert1BitMonochromeImagesToGrayscale = 1 << 0,
}
