internal enum CompositingNative
{
    Default = 0,
}
