internal enum IImageData
{
}
