// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
[System.Flags]
internal enum ChangeFlags
{
    Convert1BitMonochromeImagesToGrayscale = 1 << 0,
}
