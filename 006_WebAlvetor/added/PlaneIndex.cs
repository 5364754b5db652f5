internal enum PlaneIndex
{
    None = 0,
}
